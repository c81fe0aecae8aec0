/// <summary>
/// Chooses between the local and the cloud game state when the two differ.
/// </summary>
public delegate string ConflictResolver(string localGamestate, string cloudGamestate);

/// <summary>
/// A saved-games backend.
/// </summary>
public interface ISavedGames
{
    bool p_IsAuthenticated { get; }
    string p_loadedGamestate { get; set; }

    void StartLoadingSavedGames(ConflictResolver res);
    void SaveGame(string gamestate);
    void Init();
}
