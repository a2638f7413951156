/*
 * Drives the game's main flows through EngineHost: the intro cut scene and its skip, the hideout's
 * gaze-driven weapon, joystick-setup and level choice, a level's stages, and the ways back to the
 * hideout. It also covers the stage conditions and toggle groups those flows rely on. Each test
 * wires its scene inside EngineHost.Build, then advances simulated time with Run and Frame and
 * checks state at fixed moments. The shared player field is assigned by each build and read by the
 * Gaze and Kill helpers, so those helpers need a build that sets it first.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.FibrumAPI.Scripts;
using Assets.SyranexAPI.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameFlowTests : GameTest
{
    /// <summary>
    /// Assigned anew inside each test's build; Gaze and Kill read its head, hero and weapons from
    /// here.
    /// </summary>
    private PlayerRig player;

    /// <summary>A gaze switch on the UI layer, with the animator whose "Active" state ends its fill.</summary>
    private static T Switch<T>(string name, Vector3 position) where T : SightSwitch
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.layer = LayerMask.NameToLayer("UI");
        go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.1f);
        // Gaze plays this animator's Active state directly, which ends the fill without waiting
        // for it.
        go.AddComponent<Animator>();
        return go.AddComponent<T>();
    }

    /// <summary>Looks at a gaze switch until its fill ends (the engine plays "Active"), then away.</summary>
    private void Gaze(GameObject target)
    {
        // Turns the head at the target and holds one second so the switch starts filling before
        // the fill is ended.
        player.Head.LookAt(target.transform);
        EngineHost.Run(1f);
        target.GetComponent<Animator>().Play("Active");
        EngineHost.Run(0.2f);
        // Unity's overloaded null check is true once the head object has been destroyed, as after
        // a switch whose action loads another scene.
        if (player.Head != null)
        {
            // Resetting to the hero's rotation turns the gaze off the switch, and one frame lets
            // that take effect before the next Gaze call.
            player.Head.rotation = player.Hero.transform.rotation;
            EngineHost.Frame();
        }
    }

    /// <summary>The zombie sounds every zombie asks for when it wakes, and the blood effects.</summary>
    private static void Sounds()
    {
        // J4 and J5 call this before any zombie exists; each array holds a single sound.
        SoundController sounds = new GameObject("Sounds").AddComponent<SoundController>();
        sounds.zombieWalk = Scenes.Sound(EngineHost.Prefab("Walk"), 1f);
        sounds.RoarsSound = new[] { Scenes.Sound(EngineHost.Prefab("Roar"), 1f) };
        sounds.ZombieHit = new[] { Scenes.Sound(EngineHost.Prefab("Bite"), 0.5f) };
        sounds.ZombieFallDown = new[] { Scenes.Sound(EngineHost.Prefab("Fall"), 0.5f) };
        Scenes.Effects();
    }

    /// <summary>Pistol shots to the head until the zombie dies.</summary>
    private void Kill(SimpleAI zombie)
    {
        HitArea head = zombie.transform.Find("Head").GetComponent<HitArea>();
        // No frame runs between shots; the loop ends only once noAttackIAmDead turns true.
        while (!zombie.noAttackIAmDead)
        {
            head.OnFire(player.Weapons[WeaponType.Pistol], new RaycastHit());
        }
        // One frame after the last shot lets per-frame code react to the death before the test
        // asserts.
        EngineHost.Frame();
    }

    [Fact]
    public void J1_IntroCutSceneEndsWithHeroAtNewPointArmed()
    {
        // Shotgun differs from the pistol GameTest sets, so the final check shows the configured
        // weapon is the one armed.
        GameConfig.CurrentWeapon = WeaponType.Shotgun;
        StartGame intro = null;
        EngineHost.Build(() =>
        {
            player = Scenes.Player(Vector3.zero);
            intro = new GameObject("Intro").AddComponent<StartGame>();
            Transform t = intro.transform;
            intro.hero = player.Hero;
            intro.crossHair = player.Eye.crosshairGo;
            intro.eyes = Scenes.Child(t, "Eyes", Vector3.zero).AddComponent<Image>();
            intro.zombie = Scenes.Child(t, "Zombie", Vector3.forward);
            intro.zombie.AddComponent<Animator>();
            intro.wagon = Scenes.Child(t, "Wagon", Vector3.zero);
            intro.train = Scenes.Sound(Scenes.Child(t, "Train", Vector3.zero), 30f);
            intro.Explosion = Scenes.Sound(Scenes.Child(t, "Boom", Vector3.zero), 10f);
            intro.ZombieRoar = Scenes.Sound(Scenes.Child(t, "Roar", Vector3.zero), 2f);
            intro.ambient = Scenes.Sound(Scenes.Child(t, "Ambient", Vector3.zero), 30f);
            intro.Humans = new List<GameObject> { Scenes.Child(t, "Human", Vector3.right) };
            intro.Zombies = new List<GameObject> { Scenes.Child(t, "Passenger", -Vector3.right) };
            intro.newPoint = Scenes.Child(t, "NewPoint", new Vector3(5, 0, 7)).transform;
        });
        // Timeline checked below: at 1 s the eyes are black, the zombie hidden, the train running
        // and the player disarmed and unable to move; at 5 s the eyes are clear; at 8 s black
        // again; at 11 s the passenger has turned, the human is gone and the roar plays; at 15 s
        // wagon, zombie and train are gone and the explosion plays; at 17.2 s the hero stands at
        // newPoint, armed.
        EngineHost.Run(1f);
        Assert.Equal(1f, intro.eyes.color.a);
        Assert.False(intro.zombie.activeSelf);
        Assert.True(intro.train.isPlaying);
        Assert.False(player.Eye.crosshairGo.activeSelf);
        Assert.DoesNotContain(player.Weapons.Values, w => w.gameObject.activeSelf);
        Assert.False(player.Move.enabled);
        EngineHost.Run(4f);
        Assert.Equal(0f, intro.eyes.color.a);
        EngineHost.Run(3f);
        // A precision of 3 decimals tolerates a fade that ends a hair off 1.
        Assert.Equal(1f, intro.eyes.color.a, 3);
        EngineHost.Run(3f);
        Assert.True(intro.zombie.activeSelf && intro.Zombies[0].activeSelf);
        Assert.False(intro.Humans[0].activeSelf);
        Assert.True(intro.ZombieRoar.isPlaying);
        EngineHost.Run(4f);
        Assert.False(intro.wagon.activeSelf || intro.zombie.activeSelf || intro.train.isPlaying);
        Assert.True(intro.Explosion.isPlaying);
        Assert.Equal(1f, intro.eyes.color.a);
        // At 15 s the hero has not moved yet; the move to newPoint is checked only after the next
        // 2.2 s.
        Assert.NotEqual(intro.newPoint.position, player.Hero.transform.position);

        EngineHost.Run(2.2f);
        Assert.Equal(intro.newPoint.position, player.Hero.transform.position);
        Assert.True(player.Weapons[WeaponType.Shotgun].gameObject.activeSelf);
        Assert.True(player.Eye.crosshairGo.activeSelf);
        Assert.True(player.Move.enabled && player.Agent.enabled && player.Hero.enabled);
        Assert.True(intro.ambient.isPlaying);
        Assert.False(intro.Explosion.isPlaying || intro.eyes.enabled);
    }

    [Fact]
    public void J1_NoCutSceneMovesHeroStraightToNewPoint()
    {
        StartGame intro = null;
        EngineHost.Build(() =>
        {
            player = Scenes.Player(Vector3.zero);
            intro = new GameObject("Intro").AddComponent<StartGame>();
            intro.hero = player.Hero;
            // Only hero, eyes and newPoint are wired, so the skip path is expected to need none of
            // the cut scene's objects.
            intro.eyes = intro.gameObject.AddComponent<Image>();
            intro.newPoint = Scenes.Child(intro.transform, "NewPoint", new Vector3(5, 0, 7)).transform;
            intro.noCutScene = true;
        });
        // With noCutScene set, a single frame suffices for the move, for the agent and movement to
        // be on, and for the intro to disable itself and its eyes image.
        EngineHost.Frame();
        Assert.Equal(intro.newPoint.position, player.Hero.transform.position);
        Assert.True(player.Agent.enabled && player.Move.enabled);
        Assert.False(intro.enabled || intro.eyes.enabled);
    }

    [Fact]
    public void J2_HideoutPicksWeaponOpensJoystickSetupAndLoadsLevel()
    {
        GameConfig.finishLevel = true;
        HideoutRig hideout = null;
        BoxCollider rack = null;
        GameObject blocker = null;
        SightSwitch settings = null;
        EngineHost.Build(() =>
        {
            player = Scenes.Player(Vector3.zero);
            hideout = Scenes.Hideout(player);
            rack = new GameObject("Rack").AddComponent<BoxCollider>();
            // The rack starts disabled and the blocker active, so the asserts after the first
            // frame show the controller flipped each list's entry.
            rack.enabled = false;
            blocker = new GameObject("Blocker");
            hideout.Controller.enableWeapons.Add(rack);
            hideout.Controller.disableGO.Add(blocker);
            settings = Switch<SightSwitch>("Settings", new Vector3(0, 1.7f, -3));
            hideout.Controller.ChangeSettingControllerButton = settings;
            hideout.Controller.ControllerSettings = new GameObject("Joystick").AddComponent<SettingsJoystickInput>();
            hideout.Controller.ControllerSettings.enabled = false;
        });
        // After one frame the rack is enabled and the blocker, the HUD and movement are off.
        EngineHost.Frame();
        Assert.True(rack.enabled);
        Assert.False(blocker.activeSelf);
        Assert.False(player.Hud.gameObject.activeSelf);
        Assert.False(player.Move.enabled);

        // The shotgun toggle sets the configured weapon, swaps the visible weapon and plays the
        // pick sound.
        Gaze(hideout.WeaponToggles[WeaponType.Shotgun]);
        Assert.Equal(WeaponType.Shotgun, GameConfig.CurrentWeapon);
        Assert.True(player.Weapons[WeaponType.Shotgun].gameObject.activeSelf);
        Assert.False(player.Weapons[WeaponType.Pistol].gameObject.activeSelf);
        Assert.True(hideout.Cabinet.pickWeaponAudio.isPlaying);

        // The settings switch starts FibrumInput's joystick setup with three controls, the
        // vertical and horizontal axes and then button A, and turns itself back off.
        Gaze(settings.gameObject);
        Assert.True(FibrumInput.joystickSetupGO.Started);
        Assert.Equal(new FibrumInput.Axis?[] { FibrumInput.Axis.Vertical1, FibrumInput.Axis.Horizontal1, null },
            FibrumInput.joystickSetupGO.Controls.Select(c => c.Axis));
        Assert.Equal(FibrumInput.Button.A, FibrumInput.joystickSetupGO.Controls[2].Button);
        Assert.False(settings.Active);

        // Choosing a level loads nothing; loadedLevelName stays empty until the load button is
        // gazed at.
        Gaze(hideout.LevelToggle.gameObject);
        Assert.Equal("", Application.loadedLevelName);
        Gaze(hideout.LoadButton.gameObject);
        // Single also checks that exactly one FibrumAPIEvents event went out: LevelStart with the
        // level name, an empty value and the weapon name.
        FibrumAPIEvents.SentEvent sent = FibrumAPIEvents.Instance.Events.Single();
        Assert.Equal(FibrumAPIEvents.EventType.LevelStart, sent.Type);
        Assert.Equal(new[] { Scenes.FirstLevel, "", "Shotgun" }, sent.Values);
        Assert.Equal(Scenes.FirstLevel, Application.loadedLevelName);
    }

    /// <summary>
    /// Runs once returning home through the gaze button and once through the hero's death.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J3_LevelWalksStagesWaitsForKillsAndGoesHome(bool byDeath)
    {
        LevelRig level = null;
        SightSwitch home = null;
        EngineHost.Build(() =>
        {
            player = Scenes.Player(Vector3.zero);
            level = Scenes.Level(player, Scenes.ZombiePrefab(), 2);
            level.Wave.transform.position = new Vector3(0, 0, 40);
            level.EndStage.defaultSpeed = 4;
            // EndStage leads back to FirstStage and its destination sits 12 units behind it; the
            // exit is moved 100 units away.
            level.EndStage.next = level.FirstStage;
            level.EndStage.destination = Scenes.Child(level.EndStage.transform, "End", new Vector3(0, 0, -12)).transform;
            level.Exit.transform.position = new Vector3(0, 0, 100);
            home = Switch<SightSwitch>("Home", new Vector3(3, 1.7f, -8));
            level.Controller.buttonExitHome = home;
        });
        // After 6 s the wave holds two zombies and the hero waits within 0.5 of the first stage's
        // destination.
        EngineHost.Run(6f);
        Assert.Equal(2, level.Wave.zombieList.Count);
        Vector3 waiting = player.Hero.transform.position;
        Assert.True(Vector3.Distance(waiting, level.FirstStage.destination.position) <= 0.5f);

        // Killing one of two zombies must not release the hero: a second later the position is
        // unchanged.
        Kill(level.Wave.zombieList[0]);
        EngineHost.Run(1f);
        Assert.Equal(waiting, player.Hero.transform.position);
        Kill(level.Wave.zombieList[1]);
        // With both dead, the hero reaches the end stage's destination within 4 s and the agent's
        // speed is 0.
        EngineHost.Run(4f);
        Assert.True(Vector3.Distance(player.Hero.transform.position, level.EndStage.destination.position) <= 0.5f);
        Assert.Equal(0f, player.Agent.speed);

        // A second LevelGameController built into the running level is expected to remove its own
        // object within a frame while the first one stays.
        GameObject second = Make("Second", go => go.AddComponent<LevelGameController>().Player = player.Hero);
        EngineHost.Frame();
        // Unity's == null is true for a destroyed object, so this checks that the second
        // controller is gone.
        Assert.True(second == null);
        Assert.True(level.Controller != null);

        if (byDeath)
        {
            // Health 0 leads to the hideout scene within one frame, the same scene the home button
            // loads.
            player.Hero.Health = 0;
            EngineHost.Frame();
        }
        else
        {
            Gaze(home.gameObject);
        }
        Assert.Equal(GameConfig.HideoutScene, Application.loadedLevelName);
    }

    [Fact]
    public void J4_ExitWaitsForNearZombieThenLoadsHideout()
    {
        ExitToHideOut exit = null;
        GameObject zombie = null;
        EngineHost.Build(() =>
        {
            player = Scenes.Player(Vector3.zero);
            Sounds();
            // The trigger sphere of radius 3 at (0, 0, 6) holds the zombie at (1, 0, 8), about
            // 2.24 away, and the hero's target (0, 0, 5), 1 away.
            GameObject area = new GameObject("Exit");
            area.transform.position = new Vector3(0, 0, 6);
            SphereCollider trigger = area.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = 3;
            exit = area.AddComponent<ExitToHideOut>();
            exit.finishLevel = true;
            zombie = (GameObject)Object.Instantiate(Scenes.ZombiePrefab(), new Vector3(1, 0, 8), Quaternion.identity);
        });
        EngineHost.Frame();
        player.Hero.ResetHealth();
        player.Agent.SetDestination(new Vector3(0, 0, 5));
        // Two seconds inside the area with a live zombie nearby load nothing and leave finishLevel
        // false.
        EngineHost.Run(2f);
        Assert.Equal("", Application.loadedLevelName);
        Assert.False(GameConfig.finishLevel);

        // Half a second after the zombie dies, the hideout loads and finishLevel is true.
        Kill(zombie.GetComponent<SimpleAI>());
        EngineHost.Run(0.5f);
        Assert.Equal(GameConfig.HideoutScene, Application.loadedLevelName);
        Assert.True(GameConfig.finishLevel);
        // Exactly one SyranexAPIEvents event is sent, a LevelFinish whose second value is Success.
        SyranexAPIEvents.SentEvent end = SyranexAPIEvents.Instance.Events.Single();
        Assert.Equal(SyranexAPIEvents.EventType.LevelFinish, end.Type);
        Assert.Equal("Success", end.Values[1]);
    }

    [Fact]
    public void J5_HideoutLoadsAfter28ZombieDeaths()
    {
        List<GameObject> zombies = new List<GameObject>();
        EngineHost.Build(() =>
        {
            player = Scenes.Player(Vector3.zero);
            Sounds();
            new GameObject("KillCount").AddComponent<GoHideOutAfterKillAll>();
            GameObject prefab = Scenes.ZombiePrefab();
            for (int i = 0; i < 28; i++)
            {
                // A row at z 60 with x running from -28 (i = 0) to 26 (i = 27) in steps of 2, far
                // from the hero at the origin.
                zombies.Add((GameObject)Object.Instantiate(prefab, new Vector3(i * 2 - 28, 0, 60), Quaternion.identity));
            }
        });
        // 1.1 s lets the zombies wake before the kills start.
        EngineHost.Run(1.1f);
        // 27 kills leave the scene unloaded; the 28th loads the hideout, seen right after Kill's
        // trailing frame.
        foreach (GameObject zombie in zombies.Take(27))
        {
            Kill(zombie.GetComponent<SimpleAI>());
        }
        Assert.Equal("", Application.loadedLevelName);
        Kill(zombies[27].GetComponent<SimpleAI>());
        Assert.Equal(GameConfig.HideoutScene, Application.loadedLevelName);
    }

    /// <summary>
    /// Cases: 2 spawned with 1 dead stays shut; 2 dead but 1 still to spawn stays shut; 2 dead and
    /// none left opens.
    /// </summary>
    [Theory]
    [InlineData(2, 1, 0, false)]
    [InlineData(2, 2, 1, false)]
    [InlineData(2, 2, 0, true)]
    public void KillAllConditionOpensOnlyWhenEveryWaveIsDeadAndSpent(int spawned, int dead, int left, bool open)
    {
        KillAllCondition condition = null;
        StageTriggerWave wave = null;
        Make("Stage", go =>
        {
            StageController stage = go.AddComponent<StageController>();
            // A wave with count 0 and no zombies, so the stage holds a spent wave besides the one
            // under test.
            StageTriggerWave done = Scenes.Child(go.transform, "Done", Vector3.zero).AddComponent<StageTriggerWave>();
            done.count = 0;
            wave = Scenes.Child(go.transform, "Wave", Vector3.zero).AddComponent<StageTriggerWave>();
            stage.ztwList = new List<StageTriggerWave> { done, wave };
            condition = go.AddComponent<KillAllCondition>();
            condition.stageCont = stage;
        });
        // The list holds nulls; only its length matters here.
        wave.zombieList.AddRange(new SimpleAI[spawned]);
        wave.deadZombie = dead;
        wave.count = left;
        int raised = 0;
        condition.onCondition += () => raised++;
        EngineHost.Frame();
        // StartCondition is called after the first frame, then one second is given; onCondition
        // must be raised exactly once when open and never otherwise.
        condition.StartCondition();
        EngineHost.Run(1f);
        Assert.Equal(open, condition.OpenRequest());
        Assert.Equal(open ? 1 : 0, raised);
    }

    [Fact]
    public void BossConditionOpensOnKillBoss()
    {
        BossCondition boss = Make("Boss", go => go.AddComponent<BossCondition>()).GetComponent<BossCondition>();
        int raised = 0;
        boss.onCondition += () => raised++;
        EngineHost.Frame();
        boss.StartCondition();
        EngineHost.Run(1f);
        Assert.False(boss.OpenRequest());
        // KillBoss goes through the static inst, which the test expects to be this condition once
        // it has woken.
        BossCondition.inst.KillBoss();
        Assert.True(boss.OpenRequest());
        Assert.Equal(1, raised);
    }

    [Fact]
    public void ToggleGroupActivatesDefaultAndIgnoresDuplicateIds()
    {
        ToggleGroup group = null;
        SightToggle a = null, b = null, copy = null;
        EngineHost.Build(() =>
        {
            group = new GameObject("Group").AddComponent<ToggleGroup>();
            group.DefaultToggleId = "B";
            a = Switch<SightToggle>("A", Vector3.zero);
            b = Switch<SightToggle>("B", Vector3.up);
            // copy reuses id A from toggle a.
            copy = Switch<SightToggle>("A2", -Vector3.up);
            a.Id = copy.Id = "A";
            b.Id = "B";
            a.ToggleGroup = b.ToggleGroup = copy.ToggleGroup = group;
        });
        // The first frame activates the default toggle B.
        EngineHost.Frame();
        Assert.True(b.Active);
        Assert.Equal("B", group.CurrentId);

        // Activating copy, whose id A is already taken by a, leaves B active and current.
        copy.Active = true;
        Assert.True(b.Active);
        Assert.Equal("B", group.CurrentId);

        // Activating a itself deactivates B and makes A current.
        a.Active = true;
        Assert.False(b.Active);
        Assert.Equal("A", group.CurrentId);
    }
}
