using UnityEngine;

/// <summary>
/// The prefabs that the game instantiates: the level box, the pack and bundle rows of the shop,
/// the favourite word row and the letter tile. Their buttons are TWButtons, so a copy sends its
/// message to itself.
/// </summary>
public static class Prefabs
{
    public static void Register()
    {
        Resources.RegisterPrefab("LevelBox", Make<LevelBox>("LevelBox", "loadLevel"));
        Resources.RegisterPrefab("PuzzlePackInfo", Make<PuzzlePackInfo>("PuzzlePackInfo", "clickPack"));
        Resources.RegisterPrefab("BundleInfo", Make<BundleInfo>("BundleInfo", "clickBundle"));
        GameObject word = Make<FavoritedWord>("FavoritedWord", "lookupWord");
        GameScene.Button("toggleFav", word.transform, word);
        // A listed word is a favourite: its heart starts full ("w"; "x" is the empty heart).
        word.GetComponent<FavoritedWord>().icon.text = "w";
        Resources.RegisterPrefab("FavoritedWord", word);
    }

    static GameObject Make<T>(string name, string message) where T : Component
    {
        GameObject go = EngineHost.MakePrefab(name);
        go.AddComponent<BoxCollider>();
        TWButton button = go.AddComponent<TWButton>();
        button.target = go;
        button.message = message;
        GameScene.Wire(go.AddComponent<T>());
        return go;
    }

    /// <summary>The letter tile: a SafeWordsTile with its four texts and a collider tagged Tile.</summary>
    public static GameObject Tile()
    {
        GameObject tile = EngineHost.MakePrefab("Tile");
        tile.tag = "Tile";
        tile.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
        SafeWordsTile t = tile.AddComponent<SafeWordsTile>();
        GameScene.Wire(t);
        t.letter_hilight.gameObject.SetActive(false);
        t.backgroundAnim.gameObject.SetActive(false);
        return tile;
    }
}
