/// <summary>
/// Names the game's stages; the underlying values run from FirstStart (0) to Completed (5).
/// </summary>
public enum GamePhase
{
    FirstStart,
    Phase1,
    Phase2,
    Phase3,
    Drago,
    Completed,
}
