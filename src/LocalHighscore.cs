/// <summary>
/// One entry of a LocalHighscoreList; posted turns true once the cloud board has accepted it.
/// </summary>
[System.Serializable]
public class LocalHighscore
{
    public int score;
    public string name;
    public string platform;
    public bool posted;

    public LocalHighscore(int score, string name, string platform, bool posted)
    {
        this.score = score;
        this.name = name;
        this.platform = platform;
        this.posted = posted;
    }
}
