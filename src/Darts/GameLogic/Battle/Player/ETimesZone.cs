namespace RALTADEX.Darts.GameLogic.Battle.Player
{
    /// <summary>
    /// The ring multiplier. Single, Double and Tripple are 1, 2 and 3, so multipliers cast to it.
    /// </summary>
    public enum ETimesZone
    {
        All = 0,
        Single = 1,
        Double = 2,
        Tripple = 3,
    }
}
