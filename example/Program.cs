// The example host standing in for Unity's player: starts the game (or the ShootTest rig) and runs
// the commands typed on standard input, one a line, until the input ends.
using System;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefs = "playerprefs.txt";
            bool shootTest = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else if (args[i] == "ShootTest") shootTest = true;
            }
            if (shootTest) Host.BootShootTest();
            else Host.Boot(prefs);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    Host.Run(line);
                }
                catch (Exception e)
                {
                    Host.Print("error: " + e);
                }
            }
        }
    }
}
