/// <summary>
/// Holds a leaderboard id, family, user id and score together.
/// </summary>
public class ScoreValidationObject {
  public string leaderboard_id;
  public string leaderboard_family;
  public string user_id;
  public int score;
}
