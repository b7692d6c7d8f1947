namespace RALTADEX.Darts.GameLogic.Battle.Player
{
    /// <summary>
    /// A board number. Each value is the number itself, so rules cast numbers to it.
    /// </summary>
    public enum EScoreZone
    {
        Score_01 = 1,
        Score_02 = 2,
        Score_03 = 3,
        Score_04 = 4,
        Score_05 = 5,
        Score_06 = 6,
        Score_07 = 7,
        Score_08 = 8,
        Score_09 = 9,
        Score_10 = 10,
        Score_11 = 11,
        Score_12 = 12,
        Score_13 = 13,
        Score_14 = 14,
        Score_15 = 15,
        Score_16 = 16,
        Score_17 = 17,
        Score_18 = 18,
        Score_19 = 19,
        Score_20 = 20,
        Score_Bullseye = 25,
    }
}
