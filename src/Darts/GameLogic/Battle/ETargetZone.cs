namespace RALTADEX.Darts.GameLogic.Battle
{
    /// <summary>
    /// The board area a dart lands in.
    /// </summary>
    public enum ETargetZone
    {
        /// <summary>
        /// The inner bull, worth 50.
        /// </summary>
        Bullseye,
        /// <summary>
        /// Another name for Bullseye: the same zone, used by the rules that count it as a double.
        /// </summary>
        DoubleBull = Bullseye,
        /// <summary>
        /// The outer bull, worth 25.
        /// </summary>
        SingleBull,
        InnerZone,
        OutterZone,
        TrippleZone,
        DoubleZone,
        Miss,
    }
}
