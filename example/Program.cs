// The start: does the engine's part for a short play-through. It loads the hideout by its scene
// name, builds each scene the game loads, runs frames on the engine stand-in and turns the
// player's gaze as a player would: the shotgun, the level, the load button, then every zombie of
// the level until the exit takes the player home. The game's own log goes to the console too when
// the program is started with --verbose.
using System;
using System.IO;
using System.Linq;
using Assets.SyranexAPI.Scripts;
using UnityEngine;

public static class Program
{
    private static TextWriter Report;
    private static string _loading;
    private static int _kills;

    public static int Main(string[] args)
    {
        Report = Console.Out;
        if (!args.Contains("--verbose"))
        {
            Console.SetOut(TextWriter.Null);
            Console.SetError(TextWriter.Null);
        }
        EngineHost.LevelLoaded += name => _loading = name;

        Application.LoadLevel(GameConfig.HideoutScene);
        EngineHost.Frame();
        HideoutRig hideout = null;
        PlayerRig player = null;
        EngineHost.Build(() =>
        {
            player = Scenes.Player(Vector3.zero);
            hideout = Scenes.Hideout(player);
        });
        Report.WriteLine("Hideout loaded, holding the " + GameConfig.CurrentWeapon);

        Gaze(player, hideout.WeaponToggles[WeaponType.Shotgun]);
        Report.WriteLine("Weapon picked: " + GameConfig.CurrentWeapon);
        Gaze(player, hideout.LevelToggle.gameObject);
        Report.WriteLine("Level chosen: " + hideout.Controller.LevelSelectToggleGroup.CurrentId);
        Gaze(player, hideout.LoadButton.gameObject);
        if (_loading != Scenes.FirstLevel)
        {
            Report.WriteLine("The load button did not load the level");
            return 1;
        }

        Report.WriteLine("Level loaded: " + _loading);
        _loading = null;
        LevelRig level = null;
        EngineHost.Build(() =>
        {
            player = Scenes.Player(Vector3.zero);
            level = Scenes.Level(player, Scenes.ZombiePrefab(), 2);
        });
        player.Hero.toCheckPointArrived += () => Report.WriteLine("Stage reached: " + new[] { level.FirstStage, level.EndStage }.OrderBy(s => Vector3.Distance(s.destination.position, player.Hero.transform.position)).First().name);
        int seen = 0;
        for (float time = 0; time < 120 && _loading == null; time += Time.deltaTime)
        {
            foreach (SimpleAI zombie in level.Wave.zombieList.Skip(seen))
            {
                zombie.OnDeadEvent += dead => Report.WriteLine("Killed " + dead.name + " (" + ++_kills + ")");
            }
            seen = level.Wave.zombieList.Count;
            SimpleAI target = level.Wave.zombieList.Where(z => z != null).OrderBy(z => Vector3.Distance(z.transform.position, player.Head.position)).FirstOrDefault();
            if (target != null)
            {
                player.Head.LookAt(target.transform.Find("Hips"));
            }
            else
            {
                player.Head.rotation = player.Hero.transform.rotation;
            }
            EngineHost.Frame();
        }
        if (_loading != GameConfig.HideoutScene)
        {
            Report.WriteLine("The level did not end");
            return 1;
        }

        SyranexAPIEvents.SentEvent end = SyranexAPIEvents.Instance.Events.Last();
        Report.WriteLine("Hideout loaded again: weapon " + GameConfig.CurrentWeapon + ", " + _kills + " zombies killed, level end " + end.Type + " " + end.Values[1]);
        return 0;
    }

    /// <summary>
    /// Looks at a gaze switch until it is active; when its fill would have ended, the switch's
    /// animator reaches its "Active" state, as the engine plays it.
    /// </summary>
    private static void Gaze(PlayerRig player, GameObject target)
    {
        player.Head.LookAt(target.transform);
        EngineHost.Run(1f);
        target.GetComponent<Animator>().Play("Active");
        EngineHost.Run(0.2f);
        if (_loading == null)
        {
            player.Head.rotation = player.Hero.transform.rotation;
            EngineHost.Frame();
        }
    }
}
