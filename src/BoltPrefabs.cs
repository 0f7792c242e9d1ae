/// <summary>
/// Bolt prefab ids (generated from the game's Bolt assets).
/// </summary>
public static class BoltPrefabs
{
    public static readonly Bolt.PrefabId Goober = new Bolt.PrefabId(1);
}
