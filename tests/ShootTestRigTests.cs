// Job 19: the trajectory rig (ShootTest): F throws its dart, R puts it back.
using System.Linq;
using Example;
using Xunit;

namespace Darts.Tests
{
    public class ShootTestRigTests
    {
        static string DartPosition()
        {
            return Host.Show().Single(l => l.StartsWith("ShootTestDart: position"));
        }

        [Fact]
        public void FThrowsTheDartAndRResetsIt()
        {
            Game.BootShootTest();
            string start = DartPosition();
            Host.Run("key F");
            Host.Run("wait 0.2");
            Assert.NotEqual(start, DartPosition());
            Host.Run("key R");
            Assert.Equal(start, DartPosition());
        }
    }
}
