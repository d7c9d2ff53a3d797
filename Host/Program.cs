// The start of the program: what the engine does with the game's first scene. That scene is not
// in the tree; the code shows what it holds: the persistent GameManager and the loader that
// starts the managers. The player loop then runs, a frame each 1/60 s, until the game quits or
// the frame count given on the command line is reached. The servers the game talks to are stood
// in for on this machine, so a run does not leave it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : -1;
        if (Environment.GetEnvironmentVariable("SERIALIZER_NTP_SERVER") == null)
        {
            Environment.SetEnvironmentVariable("SERIALIZER_NTP_SERVER", "127.0.0.1");
            try
            {
                new NtpServer();
            }
            catch (SocketException e)
            {
                Console.WriteLine("The NTP stand-in could not start (" + e.Message + "); the game runs on device time.");
            }
        }
        var geo = new GeoLocationServer(0, new Dictionary<string, string> { { "127.0.0.1", Environment.GetEnvironmentVariable("SERIALIZER_COUNTRY") ?? "US" } });
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + geo.Port);
        OpenFirstScene();
        var clock = Stopwatch.StartNew();
        for (int frame = 1; frames < 0 || frame <= frames; frame++)
        {
            if (!PlayerLoop.RunFrame()) break;
            int wait = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
        Console.WriteLine("Quit after " + Time.frameCount + " frames in scene '" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "'.");
        PlayerLoop.Quit();
        return 0;
    }

    /// <summary>
    /// Creates what the first scene holds: the GameManager, the data the managers read (each data
    /// asset in its plainest form, with its defaults) and the loader. Their settings are set before
    /// the objects wake, as a scene load does.
    /// </summary>
    public static void OpenFirstScene()
    {
        var scene = new List<GameObject>();
        GameManager gameManager = Hold<GameManager>(scene);
        gameManager.ntpServer = Environment.GetEnvironmentVariable("SERIALIZER_NTP_SERVER") ?? gameManager.ntpServer;
        gameManager.gameObject.AddComponent<NetworkConnector>();
        DDDatabase database = Hold<DDDatabase>(scene);
        var tournament = ScriptableObject.CreateInstance<TournamentData>();
        var opponents = ScriptableObject.CreateInstance<TournamentLeaderboardAIOpponents>();
        Set(opponents, "_opponents", new List<TournamentLeaderboardAIOpponents.LeaderboardAIOpponent>
        {
            new TournamentLeaderboardAIOpponents.LeaderboardAIOpponent { name = "Opponent", scoreOverLifetime = AnimationCurve.Linear(0f, 0f, 1f, 1000f) }
        });
        foreach (string suffix in new[] { "", "Debug" })
        {
            Set(database, "_tournamentData" + suffix, tournament);
            Set(database, "_adData" + suffix, ScriptableObject.CreateInstance<AdData>());
            Set(database, "_offerData" + suffix, ScriptableObject.CreateInstance<OfferData>());
            Set(database, "_aiLeaderboardData" + suffix, opponents);
        }
        HoldSkins(Hold<SkinManager>(scene));
        // The rounds' levels, in the order the older league start plays them.
        Set(Hold<MatchSettingsManager>(scene), "_tournamentLevels", new[] { LevelID.soccerfield, LevelID.rotators1, LevelID.rotators2, LevelID.pinball, LevelID.pinball2, LevelID.gapNoCentral }
            .Select(id => Asset<LevelData>(new Dictionary<string, object> { { "_levelId", id }, { "_backgroundName", "ArenaBackgroundPractice" } })).ToArray());
        var prize = Asset<TournamentPrize>(new Dictionary<string, object> { { "_id", tournament.Id + "_1000" }, { "_contentPackage", new List<IAPContent> { Content(500, 0, 0) } } });
        var tier = new TournamentPrizeTier();
        Set(tier, "_requiredPoints", 1000);
        Set(tier, "_prizes", new List<TournamentPrize> { prize });
        Set(Hold<TournamentPrizeManager>(scene), "SeasonPrizes", new List<SeasonTournamentPrizes>
        {
            Asset<SeasonTournamentPrizes>(new Dictionary<string, object> { { "_id", tournament.Id }, { "_maxmimumPrizePoints", 1000 }, { "_tiers", new List<TournamentPrizeTier> { tier } } })
        });
        Set(Hold<NewSportsMissionManager>(scene), "SportsMissions", new List<SportsMissionTemplate>
        {
            Asset<SportsMissionTemplate>(new Dictionary<string, object> { { "_missionID", 1 }, { "level", ((int)LevelID.soccerfield).ToString() } })
        });
        Set(Hold<NewIAPSetup.IAPManager>(scene), "_iapInfos", Catalog());
        var defaultTheme = ScriptableObject.CreateInstance<ThemeDataScriptableObject>();
        Set(defaultTheme, "_id", "default");
        Set(Hold<ThemeManager>(scene), "_defaultThemeData", defaultTheme);
        Hold<UpdateManager>(scene);
        Hold<ManagerLoader>(scene);
        PlayerLoop.ActivateTogether(scene);
    }

    // One skin set for the formula car, the car the league plays: its parts in every group are empty.
    static void HoldSkins(SkinManager skins)
    {
        var formula = Asset<SkinGroup>(new Dictionary<string, object> { { "character", CarID.formula } });
        var parts = formula.SkinGroupTypes.SelectMany(t => t.partKeys).Select(key => new SkinSet.SkinPartGroup { PartName = key, Parts = new List<SkinPart>() }).ToList();
        var set = Asset<SkinSet>(new Dictionary<string, object> { { "id", "DefaultformulaSkin" }, { "character", CarID.formula }, { "skinParts", parts } });
        Set(skins, "CharacterSkinGroups", new List<SkinGroup> { formula });
        foreach (object entry in (IEnumerable)Get(skins, "AllSkinsets"))
            if ((CarID)Get(entry, "Character") == CarID.formula) ((List<SkinSet>)Get(entry, "Skinsets")).Add(set);
    }

    // One pack for each product of the store: coins, tickets or energy as its name says; the
    // character and skin packs unlock the skin set of their name.
    static List<IAPInfo> Catalog()
    {
        var catalog = new List<IAPInfo>();
        foreach (SKUEnum sku in Enum.GetValues(typeof(SKUEnum)))
        {
            if (sku == SKUEnum.sku_custom) continue;
            string name = sku.ToString();
            IAPContent content = name.StartsWith("sku_coin_pack") ? Content(500 << (int)sku, 0, 0)
                : name.Contains("tickets") ? Content(0, 0, sku == SKUEnum.sku_20_max_tickets ? 20 : 5)
                : name.Contains("energy") ? Content(0, 30, 0)
                : name.Contains("starter") ? Content(500, 30, 0) : Content(0, 0, 0);
            bool unlocks = name.Contains("character") || name.Contains("skin");
            if (unlocks) Set(content, "_skinIDs", new List<string> { name });
            catalog.Add(Asset<IAPInfo>(new Dictionary<string, object> { { "_sku", name }, { "_skuEnum", sku }, { "_nonConsumable", unlocks }, { "_contentPackage", new[] { content } } }));
        }
        return catalog;
    }

    static IAPContent Content(int coins, int energy, int tickets)
    {
        var content = new IAPContent();
        Set(content, "_coins", coins);
        Set(content, "_energy", energy);
        Set(content, "_tickets", tickets);
        return content;
    }

    static T Asset<T>(Dictionary<string, object> fields) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        foreach (var field in fields) Set(asset, field.Key, field.Value);
        return asset;
    }

    static T Hold<T>(List<GameObject> scene) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        scene.Add(go);
        return go.AddComponent<T>();
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static object Get(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }
}
