// Stand-in for IOS Native's Game Center player: id, alias, display name.
public class GK_Player
{
    public GK_Player(string id, string alias, string displayName)
    {
        Id = id;
        Alias = alias;
        DisplayName = displayName;
    }

    public string Id { get; private set; }
    public string Alias { get; private set; }
    public string DisplayName { get; private set; }
}
