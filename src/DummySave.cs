/*
 * Stub save backend: never authenticated, ignores load, save and init calls, and only stores what
 * is assigned to p_loadedGamestate.
 */
using UnityEngine;

public class DummySave : MonoBehaviour,ISavedGames {
    //property
    public bool p_IsAuthenticated
    {
        get { return false;  }
    }

    public string p_loadedGamestate
    {
        get;  set;
    }

    public void StartLoadingSavedGames(ConflictResolver res)
    {
    }

    public void SaveGame(string gamestate)
    {
    }

    public  void Init(){
    }
}
