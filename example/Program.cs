// The host's part: builds the scene as Unity would, plays six seconds of frames, prints the Texts.
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

// Sets tag and active state right after construction; an object made inactive gets no Awake or
// OnEnable until SetActive(true), so its fields can be filled first.
GameObject Make(string tag = "Untagged", bool active = true) {
    GameObject o = new GameObject { tag = tag };
    o.SetActive(active);
    return o;
}

Screen.SetResolution(2560, 1440, true);
Make("MainCamera").AddComponent<Camera>();
Make().AddComponent<MobileScreenResizer>();

// Inactive until its fields are set, so DemoManager wakes with secondsAllowed and heroObject
// already in place.
GameObject demo = Make(active: false);
Text demoText = demo.AddComponent<Text>();
DemoManager demoManager = demo.AddComponent<DemoManager>();
demoManager.secondsAllowed = 4;
demoManager.heroObject = Make();
demo.SetActive(true);

// Input.gyro.attitude returns this reading only once the gyroscope's enabled flag is set.
Input.gyro.reading = new Quaternion { y = 0.25f, w = 0.97f };
Text gyroText = Make().AddComponent<Text>();
gyroText.gameObject.AddComponent<GyroscopeInfo>();

// Kept out of the scene's objects, so the prefab is neither found by tag nor updated; only the
// copies made from it are.
GameObject prefab = Scene.NewPrefab();
prefab.tag = "InControlManager";
GameObject spawner = Make(active: false);
spawner.AddComponent<InControlManagerSpawner>().prefab = prefab;
spawner.SetActive(true);

NewCanvasImageResizer canvas = Make().AddComponent<NewCanvasImageResizer>();
canvas.rectTransform = canvas.gameObject.AddComponent<RectTransform>();
canvas.innerGraphics = new List<MaskableGraphic>();
canvas.padding = new Vector2 { x = 10 };
foreach (float width in new[] { 100f, 50f }) {
    GameObject graphic = Make();
    graphic.AddComponent<RectTransform>().sizeDelta = new Vector2 { x = width };
    canvas.innerGraphics.Add(graphic.AddComponent<Text>());
}

TitleSoulRotator rotator = Make().AddComponent<TitleSoulRotator>();
rotator.speed = 90;
rotator.soul = Make(active: false);

SteamAPI.Leaderboards.AddRange(new[] { "StandardRoomsCleared", "10RoomSpeedrun", "20RoomSpeedrun", "30RoomSpeedrun",
    "40RoomSpeedrun", "50RoomSpeedrun", "60RoomSpeedrun", "MonthlyLeaderboard_2015-05" });
Make("SteamManager").AddComponent<SteamManager>();
Make("SteamCallbackHelper").AddComponent<SteamCallbackHelper>();
Make().AddComponent<LeaderboardSubmissionHelper>();
Make().AddComponent<SteamOverlayHelper>().OpenURL("https://example.com/");
GameObject gameCenter = Make();
gameCenter.AddComponent<IosNativeHelper>();

// 48 frames of 0.125 s make six seconds; frame 8 ends at t = 1, and the Texts print at t = 2, 4
// and 6.
for (int frame = 1; frame <= 48; frame++) {
    Scene.PlayFrame(0.125f);
    if (frame == 8) {
        foreach (string screen in new[] { "ShowLeaderboards", "ShowAchievements", "ResetIosAchievements" }) gameCenter.SendMessage(screen);
        Make().AddComponent<IosNativeHelper>();
        // Queues 12, 30, 20 on board 0 and 24, 60, 40 on board 1; the tests expect 30 and 60 to be
        // kept.
        foreach (int score in new[] { 12, 30, 20 }) {
            LeaderboardSubmissionHelper.AddScoreToSubmit(0, score);
            LeaderboardSubmissionHelper.AddScoreToSubmit(1, score * 2);
        }
    }
    if (frame % 16 == 0) Console.WriteLine("t=" + Time.time + " demo: " + demoText.text.Replace("\n", " ") + " | gyro: " + gyroText.text);
}
// The tests expect the resizer to halve 2560 × 1440 to 1280 × 720 and the canvas to be 100 + 50 +
// 2 × 10 = 170 wide.
Console.WriteLine("Screen " + Screen.width + "x" + Screen.height + ", canvas width " + canvas.rectTransform.sizeDelta.x
    + ", soul at " + rotator.transform.position.x + "," + rotator.transform.position.y + " turned " + rotator.transform.eulerAngles.z);
foreach (var board in SteamAPI.Scores) Console.WriteLine("Steam keeps " + board.Value + " on " + board.Key);
