/*
 * Gives buttons ways to show Game Center leaderboards and achievements or to reset achievements.
 * It also starts Game Center sign-in once per session. Start registers OnAuth and calls init only
 * when no object tagged GameCenterAuthenticated exists. A successful sign-in creates that tagged
 * object and keeps it across scene loads, so helpers in later scenes skip init.
 */
using UnityEngine;

public class IosNativeHelper : MonoBehaviour {

    //For buttons and such
    void ShowLeaderboards()
    {
        Debug.Log("Showing leaderboards!");
        GameCenterManager.ShowLeaderboards();
    }

    //For buttons and such
    void ShowAchievements()
    {
        Debug.Log("Showing achievements!");
        GameCenterManager.ShowAchievements();
    }

    void ResetIosAchievements()
    {
        Debug.Log("Resetting achievements!");
        GameCenterManager.ResetAchievements();
    }


	void Start () {
		//Ensure we don't have any more than one
		if (GameObject.FindGameObjectWithTag("GameCenterAuthenticated") == null) { 
            Debug.Log("***Initializing GameCenterManager");
            GameCenterManager.Dispatcher.addEventListener("game_center_player_authenticated", OnAuth);
			GameCenterManager.init();
		}
	}

	/// <summary>
	/// This runs whether or not Start registered the listener.
	/// </summary>
	void OnDestroy() {
		GameCenterManager.Dispatcher.removeEventListener("game_center_player_authenticated", OnAuth);
	}

	/// <summary>
	/// Receives the result that init's sign-in attempt dispatches. On failure it only logs, so a
	/// later Start will try init again.
	/// </summary>
	void OnAuth(UnionAssets.FLE.CEvent e){
		ISN_Result result = e.data as ISN_Result;
		if (result.IsSucceeded) {
            Debug.Log("***Player Authed");
            GameObject flag = new GameObject();
            flag.name = "GameCenterAuthenticated";
            flag.tag = "GameCenterAuthenticated";
            DontDestroyOnLoad(flag);
		} else {
		    Debug.LogWarning("***Player Authed Failed");
		}
		
	}
}
