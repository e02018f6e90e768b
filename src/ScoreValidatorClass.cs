/// <summary>
/// Told by the leaderboard service (LeaderboardsManager) when a submitted score has been accepted.
/// </summary>
public interface ScoreValidatorClass
{
    void scoreSuccessfullySubmitted(ScoreValidationObject score);
}
