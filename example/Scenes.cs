// The example's scenes, built in code as the engine's scene files would hold them: the player, the
// zombie prefab, the hideout and the first level, made of the game's own components. The tests
// build their scenes from these too. Call the builders inside EngineHost.Build, so that every field
// is set before anything wakes, as a scene load does.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class PlayerRig
{
    public PlayerHero Hero;
    public NavMeshAgent Agent;
    public Transform Head;
    public FireColliderSystem Eye;
    public WeaponHolder Holder;
    public Dictionary<WeaponType, SimpleWeapon> Weapons = new Dictionary<WeaponType, SimpleWeapon>();
    public HUDManager Hud;
    public TimeTriggerUI SlowTime;
    public CircleAimAlphaController Aim;
    public MoveController Move;
}

public class HideoutRig
{
    public HideoutGameController Controller;
    public GunCabinet Cabinet;
    public Dictionary<WeaponType, GameObject> WeaponToggles = new Dictionary<WeaponType, GameObject>();
    public SightToggle LevelToggle;
    public SightSwitch LoadButton;
}

public class LevelRig
{
    public LevelGameController Controller;
    public StageController FirstStage;
    public StageController EndStage;
    public StageTriggerWave Wave;
    public ExitToHideOut Exit;
}

public static class Scenes
{
    public const string FirstLevel = "Level1";

    public static GameObject Child(Transform parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    public static AudioSource Sound(GameObject go, float seconds)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = AudioClip.Create(go.name, (int)(seconds * 44100), 1, 44100, false);
        return source;
    }

    /// <summary>
    /// The player: a nav agent with a body, the head whose gaze aims and fires, the slow aim with
    /// the weapons (pistol and shotgun), the HUD, the slow-time sprite and the aim circle.
    /// </summary>
    public static PlayerRig Player(Vector3 position)
    {
        PlayerRig rig = new PlayerRig();
        GameObject root = new GameObject("Player");
        root.tag = "Player";
        root.transform.position = position;
        rig.Agent = root.AddComponent<NavMeshAgent>();
        CharacterController body = root.AddComponent<CharacterController>();
        body.center = new Vector3(0, 0.9f, 0);
        body.height = 1.8f;
        body.radius = 0.4f;

        rig.Head = Child(root.transform, "Head", new Vector3(0, 1.7f, 0)).transform;
        rig.Eye = rig.Head.gameObject.AddComponent<FireColliderSystem>();
        rig.Eye.RaycastLayermask = ~0;
        rig.Eye.ShootingLayerMask = ~0;
        rig.Eye.crosshairGo = Child(rig.Head, "Crosshair", Vector3.forward).gameObject;
        rig.Eye.interestedFireTags.Add("Zombie");
        rig.Aim = Child(rig.Head, "AimCircle", Vector3.forward).AddComponent<CircleAimAlphaController>();
        GameObject slowTime = Child(rig.Head, "SlowTime", Vector3.forward);
        slowTime.AddComponent<SpriteRenderer>();
        rig.SlowTime = slowTime.AddComponent<TimeTriggerUI>();

        SlowAimModeController slowAim = Child(root.transform, "SlowAim", new Vector3(0, 1.5f, 0)).AddComponent<SlowAimModeController>();
        slowAim.Camera = rig.Head.gameObject;
        slowAim.speed = 90;
        GameObject holder = Child(slowAim.transform, "Weapons", Vector3.zero);
        holder.AddComponent<Animator>();
        rig.Holder = holder.AddComponent<WeaponHolder>();
        foreach (WeaponType type in new[] { WeaponType.Pistol, WeaponType.Shotgun })
        {
            GameObject gun = Child(holder.transform, type.ToString(), new Vector3(0.2f, -0.2f, 0.4f));
            WeaponView view = gun.AddComponent<WeaponView>();
            view.psList = new List<ParticleSystem> { gun.AddComponent<ParticleSystem>() };
            view.fire = Sound(gun, 0.3f);
            view.reload = Sound(gun, 1f);
            SimpleWeapon weapon = gun.AddComponent<SimpleWeapon>();
            weapon.Type = type;
            weapon.View = view;
            rig.Weapons[type] = weapon;
        }

        GameObject hud = Child(root.transform, "HUD", new Vector3(0, 1.7f, 0.5f));
        rig.Hud = hud.AddComponent<HUDManager>();
        rig.Hud.AmmoText = Child(hud.transform, "AmmoText", Vector3.zero).AddComponent<Text>();
        rig.Hud.AmmoFill = Child(hud.transform, "AmmoFill", Vector3.zero).AddComponent<Image>();
        rig.Hud.HealthText = Child(hud.transform, "HealthText", Vector3.zero).AddComponent<Text>();
        rig.Hud.HealthFill = Child(hud.transform, "HealthFill", Vector3.zero).AddComponent<Image>();
        rig.Hud.AmmoHealthPanel = Child(hud.transform, "Panel", Vector3.zero);

        rig.Hero = root.AddComponent<PlayerHero>();
        rig.Hero.weaponHolder = rig.Holder;
        rig.Hero.trigger = rig.SlowTime;
        rig.Hero.bloodImage = Child(hud.transform, "Blood", Vector3.zero).AddComponent<Image>();

        rig.Move = root.AddComponent<MoveController>();
        rig.Move.navAgent = rig.Agent;
        rig.Move.rotatorPlayer = root.transform;
        rig.Move.rotatorWeapon = holder.transform;
        rig.Move.weaponContainer = holder.transform;
        rig.Move.dirrectionObject = rig.Head;
        rig.Move.slowAimMide = slowAim;
        rig.Move.speed = 2;
        rig.Move.rotationSpeed = 60;
        return rig;
    }

    /// <summary>
    /// A zombie prefab: AI, movement, ragdoll, animation events, hit areas on hips and head, the
    /// shadow under the hips and the health bar.
    /// </summary>
    public static GameObject ZombiePrefab()
    {
        GameObject root = EngineHost.Prefab("Zombie");
        root.tag = "Zombie";
        root.AddComponent<NavMeshAgent>();
        root.AddComponent<Animator>();
        root.AddComponent<RagdollHelper>();
        root.AddComponent<ZombieControllerAnimationEvents>();
        root.AddComponent<SimpleMove>();

        GameObject hips = Child(root.transform, "Hips", new Vector3(0, 1f, 0));
        hips.tag = "Zombie";
        hips.AddComponent<SphereCollider>().radius = 0.35f;
        hips.AddComponent<HitArea>().AreaType = HitArea.Type.Chest;
        GameObject head = Child(root.transform, "Head", new Vector3(0, 1.6f, 0));
        head.tag = "Zombie";
        head.AddComponent<SphereCollider>().radius = 0.15f;
        head.AddComponent<HitArea>().AreaType = HitArea.Type.Head;
        Child(root.transform, "Shadow", Vector3.zero).AddComponent<UnderHips>().Hips = hips;
        GameObject bar = Child(Child(root.transform, "Bar", new Vector3(0, 2.1f, 0)).transform, "Health", Vector3.zero);
        bar.AddComponent<HealthBar>().fill = Child(bar.transform, "Fill", Vector3.zero).AddComponent<SpriteRenderer>();

        root.AddComponent<SimpleAI>();
        return root;
    }

    /// <summary>
    /// The blood effects every hit area asks for.
    /// </summary>
    public static FXManager Effects()
    {
        FXManager fx = new GameObject("FX").AddComponent<FXManager>();
        GameObject blood = EngineHost.Prefab("Blood");
        blood.AddComponent<ParticleSystem>();
        fx.splates.Add(blood.GetComponent<ParticleSystem>());
        return fx;
    }

    /// <summary>
    /// A gaze switch on the UI layer (the gaze looks for sight triggers on any layer but the first):
    /// a collider to look at and the animator whose "Active" state ends its fill.
    /// </summary>
    private static GameObject GazeTarget(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.layer = LayerMask.NameToLayer("UI");
        go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.1f);
        go.AddComponent<Animator>();
        return go;
    }

    /// <summary>
    /// The hideout: its controller with the player, the gun cabinet with a toggle for each weapon,
    /// the level toggle group with the first level, and the load-level button.
    /// </summary>
    public static HideoutRig Hideout(PlayerRig player)
    {
        HideoutRig rig = new HideoutRig();
        GameObject cabinet = new GameObject("GunCabinet");
        rig.Cabinet = cabinet.AddComponent<GunCabinet>();
        rig.Cabinet.pickWeaponAudio = Sound(cabinet, 0.5f);
        float x = -1;
        foreach (WeaponType type in player.Weapons.Keys)
        {
            GameObject toggle = GazeTarget("Toggle" + type, new Vector3(x, 1.7f, 3));
            WeaponToggle weaponToggle = toggle.AddComponent<WeaponToggle>();
            weaponToggle.GunCabinet = rig.Cabinet;
            weaponToggle.WeaponType = type;
            rig.WeaponToggles[type] = toggle;
            x += 1;
        }

        ToggleGroup levels = new GameObject("LevelSelect").AddComponent<ToggleGroup>();
        rig.LevelToggle = GazeTarget("Toggle" + FirstLevel, new Vector3(3, 1.7f, 0)).AddComponent<SightToggle>();
        rig.LevelToggle.ToggleGroup = levels;
        rig.LevelToggle.Id = FirstLevel;
        rig.LoadButton = GazeTarget("LoadLevel", new Vector3(-3, 1.7f, 0)).AddComponent<SightSwitch>();

        rig.Controller = new GameObject("GameController").AddComponent<HideoutGameController>();
        rig.Controller.Player = player.Hero;
        rig.Controller.GunCabinet = rig.Cabinet;
        rig.Controller.LevelSelectToggleGroup = levels;
        rig.Controller.LoadLevelButton = rig.LoadButton;
        rig.Controller.enableWeapons = new List<Collider>();
        rig.Controller.disableGO = new List<GameObject>();
        return rig;
    }

    /// <summary>
    /// The first level: its controller with sounds, a first stage whose wave spawns zombies and
    /// whose kill-all condition holds the player there, and an end stage with the exit home.
    /// </summary>
    public static LevelRig Level(PlayerRig player, GameObject zombiePrefab, int zombies)
    {
        LevelRig rig = new LevelRig();
        Effects();
        GameObject controller = new GameObject("GameController");
        SoundController sounds = controller.AddComponent<SoundController>();
        sounds.zombieWalk = Sound(EngineHost.Prefab("Walk"), 1f);
        sounds.RoarsSound = new[] { Sound(EngineHost.Prefab("Roar"), 1f) };
        sounds.ZombieHit = new[] { Sound(EngineHost.Prefab("Bite"), 0.5f) };
        sounds.ZombieFallDown = new[] { Sound(EngineHost.Prefab("Fall"), 0.5f) };
        rig.Controller = controller.AddComponent<LevelGameController>();
        rig.Controller.Player = player.Hero;

        rig.FirstStage = Stage("Stage1", Vector3.zero, new Vector3(0, 0, 4));
        rig.Wave = new GameObject("Wave1").AddComponent<StageTriggerWave>();
        rig.Wave.transform.position = new Vector3(0, 0, 13);
        rig.Wave.ZombiePrefab = new List<GameObject> { zombiePrefab };
        rig.Wave.StartPoints = new List<Transform> { rig.Wave.transform };
        rig.Wave.minTime = 1;
        rig.Wave.maxTime = 1;
        rig.Wave.createOnKill = 0;
        rig.FirstStage.ztwList.Add(rig.Wave);
        rig.FirstStage.zombiesToCreate = zombies;
        rig.FirstStage.conditionOnActivate = false;
        rig.FirstStage.gameObject.AddComponent<KillAllCondition>().stageCont = rig.FirstStage;

        rig.EndStage = Stage("Stage2", new Vector3(0, 0, 4), new Vector3(0, 0, -4));
        rig.EndStage.endPoint = true;
        rig.FirstStage.next = rig.EndStage;
        SphereCollider exitArea = rig.EndStage.destination.gameObject.AddComponent<SphereCollider>();
        exitArea.isTrigger = true;
        exitArea.radius = 3;
        rig.Exit = exitArea.gameObject.AddComponent<ExitToHideOut>();
        rig.Exit.finishLevel = true;
        rig.Controller.FirstStage = rig.FirstStage;
        return rig;
    }

    private static StageController Stage(string name, Vector3 position, Vector3 destination)
    {
        StageController stage = new GameObject(name).AddComponent<StageController>();
        stage.transform.position = position;
        stage.destination = Child(stage.transform, name + "Point", destination - position).transform;
        stage.ztwList = new List<StageTriggerWave>();
        return stage;
    }
}
