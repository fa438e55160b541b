/// <summary>
/// Reasons a run can end; OUTOFTIME is the only one.
/// </summary>
public enum GameOverCause
{
    OUTOFTIME
}
