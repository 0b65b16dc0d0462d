/*
 * Drives the game's scripts through the stub scene and asserts what they leave: texts, tagged
 * objects, Steam's scores, screen size and transforms. The constructor resets the shared scene and
 * redirects Console into log, where Count matches Debug output by whole lines. Scene.Reset leaves
 * static state such as Input.gyro, Screen, SteamAPI's lists and GameCenterManager.Dispatcher as
 * the previous test left it. StartSteam adds the SteamManager before the SteamCallbackHelper, so
 * in each frame Steam's callbacks run before the helper's Update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Steamworks;
using UnionAssets.FLE;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene is shared: one test at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// SlayFromDemo is private; the stub's SendMessage still reaches it because its lookup includes
/// non-public methods.
/// </summary>
public class Hero : MonoBehaviour {
    public int slain;
    void SlayFromDemo() { slain++; }
}

public class JobTests {
    static readonly string[] Boards = { "StandardRoomsCleared", "10RoomSpeedrun", "20RoomSpeedrun", "30RoomSpeedrun",
        "40RoomSpeedrun", "50RoomSpeedrun", "60RoomSpeedrun", "MonthlyLeaderboard_2015-05" };
    readonly StringWriter log = new StringWriter();

    public JobTests() {
        Scene.Reset();
        Console.SetOut(log);
    }

    static void Play(float seconds) {
        // Runs seconds / 0.25 frames, rounded up: Play(0.75) runs 3 and Play(2) runs 8; quarter
        // steps add exactly in float.
        for (float t = 0; t < seconds; t += 0.25f) Scene.PlayFrame(0.25f);
    }

    int Count(string line) => log.ToString().Split('\n').Count(l => l == line);

    /// <summary>
    /// Components added here get no Awake or OnEnable until SetActive(true), so tests fill their
    /// fields first.
    /// </summary>
    static GameObject Inactive() {
        GameObject o = new GameObject();
        o.SetActive(false);
        return o;
    }

    static SteamCallbackHelper StartSteam(params string[] boards) {
        SteamAPI.Leaderboards = new List<string>(boards);
        SteamAPI.Scores = new Dictionary<string, int>();
        new GameObject { tag = "SteamManager" }.AddComponent<SteamManager>();
        return new GameObject { tag = "SteamCallbackHelper" }.AddComponent<SteamCallbackHelper>();
    }

    [Fact]
    public void DemoTimerCountsDownThenSlaysOnce() {
        // 127 seconds less 2 played leaves 125, shown as 2:05; after 130 more, the hero is slain
        // once only. neverEnds, sharing the hero with secondsAllowed unset, stays enabled.
        GameObject demo = Inactive();
        Text text = demo.AddComponent<Text>();
        DemoManager manager = demo.AddComponent<DemoManager>();
        manager.secondsAllowed = 127;
        manager.heroObject = new GameObject();
        Hero hero = manager.heroObject.AddComponent<Hero>();
        demo.SetActive(true);
        DemoManager neverEnds = new GameObject().AddComponent<DemoManager>();
        neverEnds.heroObject = manager.heroObject;
        neverEnds.gameObject.AddComponent<Text>();
        Play(2);
        Assert.Equal("DEMO\n<size=16>2:05</size>", text.text);
        Play(130);
        Assert.Equal(1, hero.slain);
        Assert.False(manager.enabled);
        Assert.True(neverEnds.enabled);
    }

    [Fact]
    public void GyroscopeReadoutShowsAttitudeY() {
        // attitude is zero until Input.gyro.enabled is set, so "0.5" shows the readout switched
        // the gyroscope on.
        Input.gyro = new Gyroscope { reading = new Quaternion { y = 0.5f } };
        Text text = new GameObject().AddComponent<Text>();
        text.gameObject.AddComponent<GyroscopeInfo>();
        Scene.PlayFrame(0.25f);
        Assert.Equal("0.5", text.text);
    }

    [Fact]
    public void SpawnerSpawnsOnlyWithoutInControlManagerAndRemovesItself() {
        // NewPrefab keeps the prefab out of Scene.objects, so the one InControlManager found must
        // be a single spawned copy, though two spawners ran; each spawner removes its own object.
        GameObject prefab = Scene.NewPrefab();
        prefab.tag = "InControlManager";
        for (int i = 0; i < 2; i++) {
            GameObject spawner = Inactive();
            spawner.AddComponent<InControlManagerSpawner>().prefab = prefab;
            spawner.SetActive(true);
            Assert.False(spawner);
        }
        Assert.Single(GameObject.FindGameObjectsWithTag("InControlManager"));
    }

    [Fact]
    public void GameCenterSignInInitsOnceAndFailureLogsWarning() {
        GameCenterManager.Dispatcher = new EventDispatcherBase();
        new GameObject().AddComponent<IosNativeHelper>();
        Scene.PlayFrame(0.25f);
        GameObject flag = GameObject.FindWithTag("GameCenterAuthenticated");
        new GameObject().AddComponent<IosNativeHelper>();
        Scene.PlayFrame(0.25f);
        Assert.Equal(1, Count("***Initializing GameCenterManager"));
        // With the flag object destroyed, an ISN_Result whose IsSucceeded is left false is
        // expected to log one warning and create no new flag.
        UnityEngine.Object.Destroy(flag);
        GameCenterManager.Dispatcher.dispatch("game_center_player_authenticated", new ISN_Result());
        Assert.Equal(1, Count("Warning: ***Player Authed Failed"));
        Assert.Null(GameObject.FindWithTag("GameCenterAuthenticated"));
    }

    [Fact]
    public void GameCenterScreensAreReachedBySendMessage() {
        GameObject helper = new GameObject();
        helper.AddComponent<IosNativeHelper>();
        foreach (string screen in new[] { "ShowLeaderboards", "ShowAchievements", "ResetIosAchievements" }) helper.SendMessage(screen);
        Assert.Equal(3, log.ToString().Split('\n').Count(l => l.StartsWith("Game Center ")));
    }

    [Fact]
    public void LeaderboardLookupFindsBoardsInOrderAndStopsAtMissingOne() {
        // One board after three frames and two after four: lookups finish one per frame, and
        // handles 1 to 8, each name's position + 1, show they go in list order.
        SteamCallbackHelper helper = StartSteam(Boards);
        Play(0.75f);
        Assert.Single(helper.leaderboards);
        Scene.PlayFrame(0.25f);
        Assert.Equal(2, helper.leaderboards.Count);
        Play(5);
        Assert.Equal(Enumerable.Range(1, 8), helper.leaderboards.Select(board => (int)board.m_SteamLeaderboard));
        Scene.Reset();
        // 10RoomSpeedrun is missing, so the second lookup fails and fetching stops at one board.
        helper = StartSteam("StandardRoomsCleared", "20RoomSpeedrun");
        Play(5);
        Assert.Single(helper.leaderboards);
        Assert.Equal(1, Count("Warning: Leaderboard not found :("));
        Scene.Reset();
        // The destroyed SteamManager leaves Initialized false, and this helper is expected to
        // queue no names.
        SteamCallbackHelper withoutSteam = new GameObject { tag = "SteamCallbackHelper" }.AddComponent<SteamCallbackHelper>();
        Assert.Empty(withoutSteam.leaderboardNamesToFetch);
    }

    [Fact]
    public void ScoresUploadOneAtATimeKeepingEachBoardsBest() {
        // The 99 queued before any helper exists never reaches Steam, nor does board 7, and the
        // second helper removes itself. Of the seven entries queued later, two leave within a
        // second, with one board-0 upload, and one more in the next half second. Each board keeps
        // its best: 30 of 12, 30, 20 and 60 of 24, 60, 40.
        LeaderboardSubmissionHelper.AddScoreToSubmit(0, 99);
        StartSteam(Boards);
        LeaderboardSubmissionHelper helper = new GameObject().AddComponent<LeaderboardSubmissionHelper>();
        GameObject second = new GameObject();
        second.AddComponent<LeaderboardSubmissionHelper>();
        Play(1);
        Assert.False(second);
        LeaderboardSubmissionHelper.AddScoreToSubmit(7, 5);
        foreach (int score in new[] { 12, 30, 20 }) {
            LeaderboardSubmissionHelper.AddScoreToSubmit(0, score);
            LeaderboardSubmissionHelper.AddScoreToSubmit(1, score * 2);
        }
        Play(1);
        Assert.Equal(5, helper.scoresToSubmit.Count);
        Assert.Equal(1, Count("Score submitted to Leaderboard #0 okay!"));
        Play(0.5f);
        Assert.Equal(4, helper.scoresToSubmit.Count);
        Play(10);
        Assert.Equal(3, Count("Score submitted to Leaderboard #1 okay!"));
        Assert.Equal(new Dictionary<string, int> { ["StandardRoomsCleared"] = 30, ["10RoomSpeedrun"] = 60 }, SteamAPI.Scores);
    }

    [Fact]
    public void OverlayShowsThePage() {
        new GameObject().AddComponent<SteamOverlayHelper>().OpenURL("https://example.com/");
        Assert.Equal(1, Count("Steam overlay shows https://example.com/"));
    }

    [Fact]
    public void MobileResizeHalvesOnlyAbove2074000Pixels() {
        // 2560 × 1440 = 3,686,400 pixels exceeds 2,074,000 and is halved to 1280 × 720; 1920 ×
        // 1080 = 2,073,600 does not and stays. MONO_REFLECTION_SERIALIZER is also expected to be
        // "yes".
        Screen.SetResolution(2560, 1440, true);
        new GameObject().AddComponent<MobileScreenResizer>();
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        Screen.SetResolution(1920, 1080, true);
        new GameObject().AddComponent<MobileScreenResizer>();
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        Assert.Equal("yes", Environment.GetEnvironmentVariable("MONO_REFLECTION_SERIALIZER"));
    }

    [Fact]
    public void CanvasWidthFollowsInnerWidthsEachFrame() {
        // Width is the inner widths plus padding.x on both sides, redone each frame: 100 + 50 + 2
        // × 10 = 170, then 100 + 20 = 120.
        NewCanvasImageResizer canvas = new GameObject().AddComponent<NewCanvasImageResizer>();
        canvas.rectTransform = canvas.gameObject.AddComponent<RectTransform>();
        canvas.innerGraphics = new List<MaskableGraphic>();
        canvas.padding = new Vector2 { x = 10 };
        foreach (float width in new[] { 100f, 50f }) {
            GameObject graphic = new GameObject();
            graphic.AddComponent<RectTransform>().sizeDelta = new Vector2 { x = width };
            canvas.innerGraphics.Add(graphic.AddComponent<Text>());
        }
        Scene.PlayFrame(0.25f);
        Assert.Equal(170, canvas.rectTransform.sizeDelta.x);
        canvas.innerGraphics.RemoveAt(1);
        Scene.PlayFrame(0.25f);
        Assert.Equal(120, canvas.rectTransform.sizeDelta.x);
    }

    [Fact]
    public void TitleSoulIsPinnedAndTurns() {
        // orthographicSize 360 on a 720-pixel-high screen makes a pixel one world unit around the
        // centre (640, 360), so (580, -300) is screen point (1220, 60), with z 7. Eight frames at
        // 90 degrees per second turn z to 180.
        Screen.SetResolution(1280, 720, true);
        new GameObject { tag = "MainCamera" }.AddComponent<Camera>().orthographicSize = 360;
        TitleSoulRotator rotator = new GameObject().AddComponent<TitleSoulRotator>();
        rotator.transform.position = new Vector3(0, 0, 7);
        rotator.speed = 90;
        rotator.soul = Inactive();
        Play(2);
        Vector3 position = rotator.transform.position;
        Assert.Equal((580f, -300f, 7f), (position.x, position.y, position.z));
        Assert.True(rotator.soul.activeSelf);
        Assert.Equal(180, rotator.transform.eulerAngles.z);
    }
}
