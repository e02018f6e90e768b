using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class ServerSettingsTest
{
    // The settings saved by an earlier run are applied in Start; the download itself fails.
    static ServerSettingsManager Start(string saved)
    {
        EngineHost.Reset();
        Application.persistentDataPath = Play.NewDataFolder();
        ObscuredPrefs.SetString("serverSettings", saved);
        EngineHost.StartScene();
        ServerSettingsManager settings = new GameObject("settings").AddComponent<ServerSettingsManager>();
        EngineHost.Frame();
        EngineHost.Reset();
        return settings;
    }

    [Fact]
    public void OnlyOneIsTrue()
    {
        ServerSettingsManager s = Start("on=1\r\noff=true\n");
        Assert.True(s.getBool("on", false));
        Assert.False(s.getBool("off", true));
        Assert.True(s.getBool("missing", true));
    }

    [Fact]
    public void BadNumberGivesTheDefault()
    {
        ServerSettingsManager s = Start("n=12\nbad=12x\n");
        Assert.Equal(12, s.getInt("n", 0));
        Assert.Equal(7, s.getInt("bad", 7));
        Assert.Equal(7, s.getInt("missing", 7));
    }

    // A repeated key keeps the last value, text after a second '=' is dropped, a line without '=' is skipped.
    [Fact]
    public void KeyValueLines()
    {
        ServerSettingsManager s = Start("k=first\nno value here\nk=second\nj=a=b");
        Assert.Equal("second", s.getString("k", ""));
        Assert.Equal("a", s.getString("j", ""));
        Assert.Equal("d", s.getString("no value here", "d"));
    }
}
