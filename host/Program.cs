// The start: does what the Unity player does for the game's scripts. It sets the save folder, loads
// the sheet data, creates the objects the first scene holds and steps frames for a while.
// dotnet run --project host -- [--data DIR] [--server URI] [--offerwall URI] [--seconds N]
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Elite.Data;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = 3f;
        string server = "http://127.0.0.1:9943/1943/";
        string offerWall = RestAPIClient.uri;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": Application.persistentDataPath = args[i + 1]; break;
                case "--server": server = args[i + 1]; break;
                case "--offerwall": offerWall = args[i + 1]; break;
                case "--seconds": seconds = float.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture); break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        Debug.Log("data folder: " + Application.persistentDataPath);

        var set = Resources.Load<SerializableSet>("SerializableSet");
        var boot = new GameObject("Boot");
        boot.SetActive(false);
        var init = boot.AddComponent<InitUnitGame>();
        typeof(InitUnitGame).GetField("serializableSet", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(init, set);
        boot.AddComponent<GameStatistic>();
        boot.SetActive(true);
        // the persistent handlers, which read the sheets as they wake
        foreach (Type handler in new[] { typeof(DogTagHandler), typeof(SettingHandler), typeof(PowerUpHandler), typeof(AirCraftHandler),
                     typeof(DailyQuestHandler), typeof(AchievementHandler), typeof(EndlessQuestHandler), typeof(OnlineReWardControl) })
            new GameObject(handler.Name, handler);
        // the store's boot objects and the live event (its dropped item a prefab kept off-scene)
        new GameObject("InitFirebase").AddComponent<InitFirebase>();
        new GameObject("InitIronSource").AddComponent<InitIronSource>();
        var eventItem = new GameObject("EventItem");
        eventItem.SetActive(false);
        eventItem.AddComponent<EventItemInGame>();
        Object.DontDestroyOnLoad(eventItem);
        var live = new GameObject("EventInit");
        live.SetActive(false);
        live.AddComponent<EventInit>().eventItemPrefab = eventItem.transform;
        live.SetActive(true);
        // sound and music, kept across scenes
        new GameObject("SoundBase").AddComponent<SoundBase>();
        var music = new GameObject("Music");
        music.SetActive(false);
        music.AddComponent<MusicBase>().music = new[] { Resources.Load<AudioClip>("Music/Menu") };
        music.SetActive(true);
        // the session with the game server, which opens at the first step
        new GameObject("LanleFenMain").AddComponent<LanleFenMain>().uri = server;
        // the offer wall and the cross-promotion catalogue, both on the offer wall server
        RestAPIClient.uri = offerWall;
        Resources.Load<GameSDK.CrossPromotion.Setting>(GameSDK.CrossPromotion.Const.SETTING_RESOURCES_PATH).jsonUrl = offerWall + "crosspromotion.json";
        foreach (Type offerWallPart in new[] { typeof(RestAPIClient), typeof(OfferWallController), typeof(MissionInClientsController) })
            new GameObject(offerWallPart.Name, offerWallPart);

        // frames at 60 a second of the wall clock, as the player runs them
        var clock = Stopwatch.StartNew();
        while (Time.unscaledTime < seconds)
        {
            Engine.Step();
            double ahead = Time.unscaledTime - clock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
        Debug.Log($"ran {Time.frameCount} frames; wallet: {GameUnit.Instance.StarNumber} gold, {GameUnit.Instance.GemNumber} gems, " +
                  $"{DogTagHandler.Instance.NumberOfDogTag} dog tags; flying {AirCraftHandler.Instance.GetChoosingAirCraft()}");
        return 0;
    }
}
