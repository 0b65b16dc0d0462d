// Stand-in for the iOS Native plug-in's GameCenterManager and ISN_Result, and for Game Center, a
// sign-in service and screens of the device that can't run here: only the members the scripts call.
using UnionAssets.FLE;
using UnityEngine;

public class ISN_Result { public bool IsSucceeded; }

public static class GameCenterManager {
    public static EventDispatcherBase Dispatcher = new EventDispatcherBase();

    public static void init() {
        Debug.Log("Game Center signs the player in");
        Dispatcher.dispatch("game_center_player_authenticated", new ISN_Result { IsSucceeded = true });
    }

    public static void ShowLeaderboards() => Debug.Log("Game Center shows the leaderboards");
    public static void ShowAchievements() => Debug.Log("Game Center shows the achievements");
    public static void ResetAchievements() => Debug.Log("Game Center resets the achievements");
}
