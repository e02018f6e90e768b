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

    [Fact]
    public void RepeatedKeyKeepsTheLast()
    {
        Assert.Equal("second", Start("k=first\nk=second").getString("k", ""));
    }

    [Fact]
    public void TextAfterASecondEqualsIsDropped()
    {
        Assert.Equal("a", Start("k=a=b").getString("k", ""));
    }

    [Fact]
    public void LineWithoutEqualsIsSkipped()
    {
        ServerSettingsManager s = Start("no value here\nk=v");
        Assert.Equal("v", s.getString("k", ""));
        Assert.Equal("d", s.getString("no value here", "d"));
    }
}
