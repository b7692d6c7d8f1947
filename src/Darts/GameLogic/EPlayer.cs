namespace RALTADEX.Darts.GameLogic
{
    /// <summary>
    /// The side of a match: the human player or the computer opponent.
    /// </summary>
    public enum EPlayer
    {
        Player,
        AI,
    }
}
