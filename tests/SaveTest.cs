/*
 * Round-trips lists through PlayerPrefsSerializer, once with encryption and once without. xUnit
 * builds a new instance for each test, so the constructor gives every test a fresh data folder.
 * Reload forces the prefs to be read back from disk, so a passing check shows that the value
 * really was written.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveTest
{
    readonly string data = Play.NewDataFolder();

    public SaveTest()
    {
        Application.persistentDataPath = data;
    }

    // PlayerPrefs re-reads its file when the folder changes, so only what was saved comes back.
    void Reload()
    {
        // Pointing at a throwaway folder and then back makes the prefs drop what they hold in
        // memory.
        Application.persistentDataPath = Play.NewDataFolder();
        Application.persistentDataPath = data;
    }

    [Fact]
    public void RoundTripThroughObscuredPrefs()
    {
        PlayerPrefsSerializer.Save("list", new List<string> { "a", "b" });
        Reload();
        Assert.Equal(new List<string> { "a", "b" }, PlayerPrefsSerializer.Load<List<string>>("list"));
    }

    [Fact]
    public void RoundTripThroughPlayerPrefs()
    {
        // The flag is static, so the finally block restores it; if it were left false, every later
        // test would save differently.
        PlayerPrefsSerializer.encryptMe = false;
        try
        {
            PlayerPrefsSerializer.Save("list", new List<int> { 3, 1 });
            Reload();
            Assert.Equal(new List<int> { 3, 1 }, PlayerPrefsSerializer.Load<List<int>>("list"));
        }
        finally
        {
            PlayerPrefsSerializer.encryptMe = true;
        }
    }
}
