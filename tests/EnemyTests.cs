using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests : GameTest
{
    /// <summary>
    /// The rig of the last build. Shoot takes its weapons from here, so it stays null until Arena
    /// or the wave test's build runs.
    /// </summary>
    private PlayerRig player;
    /// <summary>
    /// Zombie prefab of the last build, the template that Zombie instantiates.
    /// </summary>
    private GameObject prefab;

    /// <summary>
    /// A level's fixed parts: the player at full health with the pistol, the blood effects, the
    /// zombie sounds and the zombie prefab. The player looks up, so its gaze shoots nothing.
    /// </summary>
    private void Arena(Action more = null)
    {
        // The optional step runs last inside the build, after the prefab is made, so it can change
        // the prefab before any zombie is copied from it; the passive-zombie test adds a component
        // to its Hips this way.
        EngineHost.Build(() =>
        {
            player = Scenes.Player(Vector3.zero);
            player.Head.localRotation = Quaternion.Euler(-90, 0, 0);
            Scenes.Effects();
            SoundController sounds = new GameObject("Sounds").AddComponent<SoundController>();
            sounds.zombieWalk = Scenes.Sound(EngineHost.Prefab("Walk"), 1f);
            prefab = Scenes.ZombiePrefab();
            more?.Invoke();
        });
        player.Hero.ResetHealth();
        player.Hero.SetWeapon(WeaponType.Pistol);
    }

    private SimpleAI Zombie(Vector3 position, bool aggressive)
    {
        // Instantiate yields a plain Object, hence the cast. Aggression is set at once, before any
        // frame lets the AI act.
        SimpleAI ai = ((GameObject)Object.Instantiate(prefab, position, Quaternion.identity)).GetComponent<SimpleAI>();
        ai.setAgressive(aggressive);
        return ai;
    }

    /// <summary>A shot of the weapon at one part of the zombie, as the weapon's ray brings it.</summary>
    private void Shoot(SimpleAI zombie, string part, WeaponType weapon = WeaponType.Pistol)
    {
        // The ray starts half a unit on the part's −X side and looks along +X for at most 1 unit,
        // so the test fails unless some collider crosses that span. Whatever collider the ray
        // meets first gets the OnFire call, with the weapon's component and the real hit.
        Transform area = zombie.transform.Find(part);
        RaycastHit hit;
        Assert.True(Physics.Raycast(new Ray(area.position - Vector3.right * 0.5f, Vector3.right), out hit, 1f));
        hit.collider.GetComponent<HitArea>().OnFire(player.Weapons[weapon], hit);
    }

    /// <summary>An animator parameter (the engine's state machine reads them; the stand-in keeps them private).</summary>
    private static object Param(Component owner, string name)
    {
        // Works for any component on the animator's object, including the Animator itself, as the
        // enemy test passes it. A parameter never set gives null, which the tests' Equals(...,
        // true) checks treat as false.
        Animator animator = owner.GetComponent<Animator>();
        var values = (Dictionary<string, object>)typeof(Animator).GetField("parameters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(animator);
        object value;
        return values.TryGetValue(name, out value) ? value : null;
    }

    [Fact]
    public void J18_ZombieChasesBitesAndDiesLeavingABody()
    {
        Arena();
        // Starting 6 units behind the player, the zombie has 5 s to close within 1.6 and bite
        // exactly once.
        SimpleAI zombie = Zombie(new Vector3(0, 0, -6), true);
        SimpleAI dead = null;
        // Records which zombie the death event reports; it is checked after the killing shot.
        zombie.OnDeadEvent += z => dead = z;
        EngineHost.Run(5f);
        Assert.True(Vector3.Distance(zombie.transform.position, Vector3.zero) < 1.6f);
        Assert.Equal(GameConfig.PlayerStats.MaxHealth - 1, player.Hero.Health);

        // Kept because the object must outlive its SimpleAI: after death it carries
        // DeadBodiesControl and a ragdoll instead.
        GameObject body = zombie.gameObject;
        Shoot(zombie, "Hips", WeaponType.Shotgun);
        EngineHost.Frame();
        Assert.Same(zombie, dead);
        Assert.Null(body.GetComponent<SimpleAI>());
        Assert.NotNull(body.GetComponent<DeadBodiesControl>());
        Assert.True(body.GetComponent<RagdollHelper>().ragdolled);
        // Space held in the frame after the death is expected to set the time scale to 0.1.
        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.Frame();
        Assert.Equal(0.1f, Time.timeScale);
    }

    [Fact]
    public void WaveTimerTakingTheTargetMidSwingLetsTheZombieBiteAgain()
    {
        Arena();
        SimpleAI zombie = Zombie(new Vector3(0, 0, -3), true);
        StageTriggerWave wave = Make("Wave", go => go.AddComponent<StageTriggerWave>()).GetComponent<StageTriggerWave>();
        wave.zombieList.Add(zombie);
        // The first bite comes at 3.8 s, the second at 5.1 s, when the next swing begins.
        EngineHost.Run(5.5f);
        float health = player.Hero.Health;
        Assert.Equal(GameConfig.PlayerStats.MaxHealth - 2, health);
        // Called while the zombie is in the wave's list. The health must still drop within the
        // next 4.5 s, so taking the target mid-swing may not leave the zombie stuck without
        // biting.
        wave.OnTimerDone();
        EngineHost.Run(4.5f);
        Assert.True(player.Hero.Health < health);
    }

    [Fact]
    public void PunchOnTheRagdollTurnHitsEveryPartInReachPushesItAwayAndCoolsDown()
    {
        Arena();
        // Placed 1.2 units in front of the player along +Z, within reach; below, the head is
        // turned level so the player faces it.
        SimpleAI zombie = Zombie(new Vector3(0, 0, 1.2f), true);
        EngineHost.Frame();
        // Sets the shared static nextDown to 1, so that this punch is the one that ragdolls the
        // zombie, as asserted below.
        SetStatic(typeof(SimpleAI), "nextDown", 1);
        player.Head.localRotation = Quaternion.identity;
        Make("Joystick", go => go.AddComponent<JoysticController>());
        float health = zombie.Health;
        // Each press lasts one frame (set, one frame, released), so the joystick controller sees a
        // single punch.
        FibrumInput.SetButton(FibrumInput.Button.B, true);
        EngineHost.Frame();
        FibrumInput.SetButton(FibrumInput.Button.B, false);
        Assert.True(zombie.GetComponent<RagdollHelper>().ragdolled);
        // Punch damage 3 on the head (times 3) and on the hips (times 1).
        Assert.Equal(health - 12f, zombie.Health);
        // An identical press in the next frame costs no health, because the punch is still cooling
        // down.
        FibrumInput.SetButton(FibrumInput.Button.B, true);
        EngineHost.Frame();
        FibrumInput.SetButton(FibrumInput.Button.B, false);
        Assert.Equal(health - 12f, zombie.Health);
        // Some ragdoll body moves along +Z, away from the player at the origin.
        Assert.Contains(zombie.GetComponentsInChildren<Rigidbody>(), body => body.velocity.z > 0);
    }

    [Theory]
    [InlineData(HitArea.Type.Head, 5f, "HeadHit")]
    [InlineData(HitArea.Type.Chest, 15f, "RightHit")]
    [InlineData(HitArea.Type.Leg, 17.5f, "LegHit")]
    public void HitCostsWeaponDamageTimesAreaCoefficientAndPlaysItsReaction(HitArea.Type type, float health, string reaction)
    {
        Arena();
        // Far out at x 60, the aggressive zombie cannot reach the player; one frame sets it up
        // before its Hips area type is swapped.
        SimpleAI zombie = Zombie(new Vector3(60, 0, 0), true);
        EngineHost.Frame();
        zombie.transform.Find("Hips").GetComponent<HitArea>().AreaType = type;
        Shoot(zombie, "Hips");
        // Only the results are fixed: a head hit leaves 10 less health than a chest hit, and a leg
        // hit leaves 2.5 more.
        Assert.Equal(health, zombie.Health);
        Assert.Equal(true, Param(zombie, reaction));
    }

    [Theory]
    [InlineData(HitArea.Type.ArmLeft, 0f, "RightHit")]
    [InlineData(HitArea.Type.ArmRight, 0f, "LeftHit")]
    [InlineData(HitArea.Type.Chest, 1f, "LeftHit")]
    [InlineData(HitArea.Type.Chest, -1f, "RightHit")]
    public void ArmsReactOnTheOtherSideAndTheChestBySide(HitArea.Type type, float side, string reaction)
    {
        // A lone part with no zombie. getHit is fed a point offset from it by side along X, 0.2 up
        // and 0.3 forward. Arms answer with the opposite side whatever the offset. The chest picks
        // by the sign of X, +1 giving LeftHit and −1 RightHit, as Shoot's ray entering from −X
        // gave RightHit above.
        HitArea area = Make("Part", go => go.AddComponent<HitArea>().AreaType = type).GetComponent<HitArea>();
        Assert.Equal(reaction, area.getHit(area.transform.position + new Vector3(side, 0.2f, 0.3f)));
    }

    [Fact]
    public void EveryNextDownShotAtAnyZombieRagdollsItAndItGetsUp()
    {
        Arena();
        // Both zombies are far out on ±X, so neither reaches the player; their Hips become legs,
        // the cheapest hit above.
        SimpleAI a = Zombie(new Vector3(-60, 0, 0), true);
        SimpleAI b = Zombie(new Vector3(60, 0, 0), true);
        EngineHost.Frame();
        foreach (SimpleAI z in new[] { a, b })
        {
            z.transform.Find("Hips").GetComponent<HitArea>().AreaType = HitArea.Type.Leg;
        }
        RagdollHelper fallen = a.GetComponent<RagdollHelper>();
        // The count is shared by every zombie: a and then b each take a shot without falling, and
        // the third shot, on a again, fells it while b stays up.
        Shoot(a, "Hips");
        EngineHost.Run(1f);
        Shoot(b, "Hips");
        EngineHost.Run(1f);
        Assert.False(fallen.ragdolled);
        Shoot(a, "Hips");
        Assert.True(fallen.ragdolled);
        Assert.False(a.GetComponent<Animator>().enabled);
        Assert.False(b.GetComponent<RagdollHelper>().ragdolled);
        // Two seconds later, a is expected to be up again and playing GetUpFromBelly.
        EngineHost.Run(2f);
        Assert.False(fallen.ragdolled);
        Assert.True(a.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GetUpFromBelly"));

        // The next count is 2 to 4 shots.
        int shots = 0;
        // Each round waits 2 s, long enough for a fall to end as seen above, then shoots b. The
        // cap of 5 makes a count that never fells b end at 5 and fail InRange instead of looping
        // on.
        while (!b.GetComponent<RagdollHelper>().ragdolled && shots < 5)
        {
            EngineHost.Run(2f);
            Shoot(b, "Hips");
            shots++;
        }
        Assert.InRange(shots, 2, 4);
    }

    [Theory]
    [InlineData("distance")]
    [InlineData("noise")]
    [InlineData("shot")]
    public void PassiveZombiesEatUntilRoused(string by)
    {
        // SoundHitArea goes on the prefab's Hips inside the build, so all 16 copies carry it.
        Arena(() =>
        {
            GameObject hips = prefab.transform.Find("Hips").gameObject;
            hips.AddComponent<SoundHitArea>();
        });
        // 16 zombies in a line at x 15, z from 0 to 7.5 in steps of 0.5, all made passive.
        List<SimpleAI> zombies = Enumerable.Range(0, 16).Select(i => Zombie(new Vector3(15, 0, i * 0.5f), false)).ToList();
        EngineHost.Frame();
        // About 30% start aggressive at random; of 16 some are passive.
        List<SimpleAI> passive = zombies.Where(z => Equals(Param(z, "Eat"), true)).ToList();
        Assert.NotEmpty(passive);
        // Four seconds with the player at least 15 away rouse none of the eating ones.
        EngineHost.Run(4f);
        Assert.All(passive, z => Assert.Equal(true, Param(z, "Eat")));

        if (by == "distance")
        {
            // From (12, 0, 4), each zombie is at most 5 away: the farthest, at z 0, is √(3² + 4²)
            // = 5.
            player.Hero.transform.position = new Vector3(12, 0, 4);
        }
        else if (by == "noise")
        {
            // A ping radius of 20 reaches the whole line, whose farthest zombie is √(15² + 7.5²) ≈
            // 16.8 from the origin.
            player.Hero.soundPingRadius = 20;
        }
        else
        {
            passive.ForEach(z => Shoot(z, "Hips"));
        }
        EngineHost.Run(4.5f);
        Assert.All(passive, z => Assert.Equal(false, Param(z, "Eat")));
        // The eat outro is called by hand; only after it are the zombies expected to move.
        passive.ForEach(z => z.GetComponent<ZombieControllerAnimationEvents>().OnEatOutro());
        EngineHost.Run(0.5f);
        Assert.All(passive, z => Assert.True(z.GetComponent<SimpleMove>().CanMove));
    }

    [Fact]
    public void ZombieWokenTowardAnAimGoesThereAndStopsOnNoTarget()
    {
        Arena();
        Transform aim = Make("Aim", go => go.transform.position = new Vector3(30, 0, 0)).transform;
        // Eight zombies at x 15, z 0 to 7. First picks one that is eating and throws if none is.
        List<SimpleAI> zombies = Enumerable.Range(0, 8).Select(i => Zombie(new Vector3(15, 0, i), false)).ToList();
        EngineHost.Frame();
        SimpleAI zombie = zombies.First(z => Equals(Param(z, "Eat"), true));
        // The zombie is woken toward the aim at (30, 0, 0); after the outro, its agent must be
        // heading there.
        zombie.upZombieAndGoToNewAim(aim);
        EngineHost.Run(1.1f);
        zombie.GetComponent<ZombieControllerAnimationEvents>().OnEatOutro();
        EngineHost.Run(0.5f);
        Assert.Equal(aim.position, zombie.GetComponentInChildren<NavMeshAgent>().destination);
        SimpleMove move = zombie.GetComponent<SimpleMove>();
        // A null target stops movement.
        move.MoveTo(null);
        Assert.False(move.CanMove);
    }

    [Fact]
    public void J19_WaveSpawnsItsShareEverySecondAndKillsRefillIt()
    {
        LevelRig level = null;
        EngineHost.Build(() =>
        {
            player = Scenes.Player(Vector3.zero);
            player.Head.localRotation = Quaternion.Euler(-90, 0, 0);
            prefab = Scenes.ZombiePrefab();
            level = Scenes.Level(player, prefab, 3);
            // Each kill is to add 2 to the wave's count.
            level.Wave.createOnKill = 2;
        });
        StageTriggerWave wave = level.Wave;
        EngineHost.Run(0.5f);
        // Half a second in, exactly one zombie exists, parented to the wave and spawned 1.6 from
        // it.
        SimpleAI first = Assert.Single(wave.zombieList);
        Assert.Same(wave.transform, first.transform.parent);
        Assert.Equal(1.6f, Vector3.Distance(first.transform.position, wave.transform.position), 3);
        // By 2.5 s three exist and the count is spent.
        EngineHost.Run(2f);
        Assert.Equal(3, wave.zombieList.Count);
        Assert.Equal(0f, wave.count);

        Shoot(wave.zombieList[0], "Hips", WeaponType.Shotgun);
        // The shotgun kill raises the count to createOnKill, 2.
        Assert.Equal(2f, wave.count);
        EngineHost.Run(2f);
        // 3 + 2 = 5: both refills are added, and the killed zombie still counts in the list.
        Assert.Equal(5, wave.zombieList.Count);
        Assert.Equal(0f, wave.count);
    }

    [Fact]
    public void StageSplitsItsZombiesAmongWavesWithoutTheirOwnCount()
    {
        StageTriggerWave[] waves = Enumerable.Range(0, 3).Select(i => Make("Wave" + i, go => go.AddComponent<StageTriggerWave>()).GetComponent<StageTriggerWave>()).ToArray();
        waves[2].myCountOfZombie = true;
        waves[2].count = 9;
        StageController stage = Make("Stage", go =>
        {
            StageController s = go.AddComponent<StageController>();
            s.ztwList = waves.ToList();
            // 7 zombies over the two waves without their own count give 3 each (7 / 2 rounded
            // down); the third wave keeps its own 9.
            s.zombiesToCreate = 7;
        }).GetComponent<StageController>();
        stage.Activate();
        Assert.Equal(new[] { 3f, 3f, 9f }, waves.Select(w => w.count));
        Assert.All(waves, w => Assert.True(w.bornZombies));
    }

    [Fact]
    public void KillRefillsTheCallingWaveAndOnlyWhileBorn()
    {
        StageTriggerWave[] waves = Enumerable.Range(0, 2).Select(i => Make("Wave" + i, go => go.AddComponent<StageTriggerWave>()).GetComponent<StageTriggerWave>()).ToArray();
        waves[0].count = 0;
        // Before Activate the wave is not born, so the report changes nothing.
        waves[0].Report(null);
        Assert.Equal(0f, waves[0].count);
        waves[0].Activate(1);
        waves[1].Activate(0);
        waves[0].WhoCalling = waves[1];
        // A report on waves[0] whose WhoCalling is waves[1] raises waves[1] to 2 and leaves
        // waves[0] at 1.
        waves[0].Report(null);
        Assert.Equal(new[] { 1f, 2f }, waves.Select(w => w.count));
    }

    [Fact]
    public void J20_ZombiesFarOrBehindTheViewAreRemoved()
    {
        Arena();
        // Head level, looking along +Z, so behind means negative Z.
        player.Head.localRotation = Quaternion.identity;
        GameObject wave = Make("Wave", go => go.AddComponent<StageTriggerWave>().ZombiePrefab = new List<GameObject> { prefab });
        // Each body is a child of the wave with an agent and one removal component.
        Func<string, Vector3, Type, GameObject> body = (name, at, kind) => Make(name, go =>
        {
            go.transform.position = at;
            go.AddComponent<NavMeshAgent>();
            go.AddComponent(kind);
        }, wave.transform);
        GameObject behind = body("Behind", new Vector3(0, 0, -12), typeof(RemoveFromLook));
        GameObject ahead = body("Ahead", new Vector3(0, 0, 15), typeof(RemoveFromLook));
        GameObject farAhead = body("FarAhead", new Vector3(0, 0, 22), typeof(RemoveFromLook));
        GameObject near = body("Near", new Vector3(15, 0, 0), typeof(DestroyfromBigDistance));
        GameObject far = body("Far", new Vector3(25, 0, 0), typeof(DestroyfromBigDistance));
        EngineHost.Run(1f);
        // The positions bracket the cut-offs: RemoveFromLook keeps a body 15 ahead but not one 22
        // ahead or 12 behind, and DestroyfromBigDistance keeps one 15 away but not 25. Destroyed
        // objects compare equal to null.
        Assert.True(behind == null && farAhead == null && far == null);
        Assert.True(ahead != null && near != null);
    }

    [Fact]
    public void DeadBodiesStaySolidUpToTheMaximumAndSinkAfterTheTime()
    {
        Arena();
        List<GameObject> bodies = new List<GameObject>();
        // i runs through deadBodiesMax, making one body more than allowed. The zombies stand 3
        // units apart, so each 1-unit ray meets only its own zombie.
        for (int i = 0; i <= GameConfig.deadBodiesMax; i++)
        {
            SimpleAI zombie = Zombie(new Vector3(40 + 3 * i, 0, 0), false);
            EngineHost.Frame();
            Shoot(zombie, "Hips", WeaponType.Shotgun);
            bodies.Add(zombie.gameObject);
            EngineHost.Frame();
        }
        // Only the oldest body turns all its colliders into triggers.
        Assert.True(bodies[0].GetComponentsInChildren<Collider>().All(c => c.isTrigger));
        Assert.All(bodies.Skip(1), b => Assert.False(b.GetComponentsInChildren<Collider>().Any(c => c.isTrigger)));
        // After the time limit, every body is gone.
        EngineHost.Run(GameConfig.deadBodiesTimeMax + 1);
        Assert.All(bodies, b => Assert.True(b == null));
    }

    [Fact]
    public void BodiesOfALoadedOutSceneLeaveTheCountOfSolidBodies()
    {
        Func<Collider> body = () => Make("Body", go =>
        {
            go.AddComponent<BoxCollider>();
            go.AddComponent<DeadBodiesControl>();
        }).GetComponent<Collider>();
        // Fills the scene with the maximum number of bodies before the load.
        for (int i = 0; i < GameConfig.deadBodiesMax; i++)
        {
            body();
        }
        EngineHost.Frame();
        Application.LoadLevel(GameConfig.HideoutScene);
        EngineHost.Frame();
        // Had the first batch still counted, more than the first new body would turn into a
        // trigger; only bodies[0] does.
        List<Collider> bodies = Enumerable.Range(0, GameConfig.deadBodiesMax + 1).Select(i => body()).ToList();
        EngineHost.Frame();
        Assert.True(bodies[0].isTrigger);
        Assert.All(bodies.Skip(1), b => Assert.False(b.isTrigger));
    }

    [Fact]
    public void J21_EnemyFollowsInterestTakesPartDamageAndComesBackUnlessFatal()
    {
        Arena();
        // Builds an EnemyAI with its animation parts, one interest type, a 1 s reborn time and two
        // 1-health hit parts, of which only the head kills on a hit.
        Func<Vector3, ObjectOfInterest.Type, EnemyAI> enemy = (at, cares) => Make("Enemy", go =>
        {
            go.transform.position = at;
            go.AddComponent<SphereCollider>();
            EnemyAnimation animation = go.AddComponent<EnemyAnimation>();
            animation.nav = go.AddComponent<NavMeshAgent>();
            animation.anim = Scenes.Child(go.transform, "Model", Vector3.zero).AddComponent<Animator>();
            animation.ai = go.AddComponent<EnemyAI>();
            animation.ai.interestList.Add(cares);
            animation.ai.rebornTime = 1;
            foreach (string name in new[] { "Body", "Head" })
            {
                HitPart part = Scenes.Child(go.transform, name, Vector3.up).AddComponent<HitPart>();
                part.maxHealth = part.health = 1;
                part.root = animation.ai;
                part.dieOnHit = name == "Head";
            }
        }).GetComponent<EnemyAI>();
        EnemyAI hearing = enemy(new Vector3(10, 0, 0), ObjectOfInterest.Type.Sound);
        EnemyAI looking = enemy(new Vector3(0, 0, -10), ObjectOfInterest.Type.Visuial);
        Make("Noise", go =>
        {
            ObjectOfInterest noise = go.AddComponent<ObjectOfInterest>();
            noise.type = ObjectOfInterest.Type.Sound;
            noise.alertRadius = 12;
            noise.interestTime = 0.5f;
        });
        // In 2 s, the sound-driven enemy walks to between 7 and 9.5 on X, while the one interested
        // only in sights does not move.
        EngineHost.Run(2f);
        Assert.InRange(hearing.transform.position.x, 7f, 9.5f);
        Assert.Equal(-10f, looking.transform.position.z);
        // Animator speed stays 1 while the Speed parameter carries the walk, about 1.3; with time
        // stopped, it reads 0.
        Assert.Equal(1f, hearing.GetComponentInChildren<Animator>().speed);
        Assert.Equal(1.3f, (float)Param(hearing.GetComponentInChildren<Animator>(), "Speed"), 1);
        Time.timeScale = 0;
        EngineHost.Frame();
        Assert.Equal(0f, (float)Param(hearing.GetComponentInChildren<Animator>(), "Speed"));
        // Time scale is static, so it is restored before the rest of the test.
        Time.timeScale = 1;

        // The body part does not kill on a hit: the enemy goes down, then is reborn after its 1 s.
        hearing.transform.Find("Body").GetComponent<HitPart>().Hit(player.Weapons[WeaponType.Shotgun].gameObject);
        Assert.True(hearing.IsDead);
        EngineHost.Run(1.5f);
        Assert.False(hearing.IsDead);
        // The head part kills on a hit, so 1.5 s later the enemy is still dead.
        hearing.transform.Find("Head").GetComponent<HitPart>().Hit(player.Weapons[WeaponType.Pistol].gameObject);
        EngineHost.Run(1.5f);
        Assert.True(hearing.IsDead);

        // A box with 20 damage kills the looking enemy outright.
        Make("Box", go => go.AddComponent<HeavyBox>().damage = 20).GetComponent<HeavyBox>().killZombie(looking.gameObject);
        Assert.True(looking.IsDead);
    }

    private FatBossController Boss(int points, GameObject girl, float life = 10)
    {
        return Make("Boss", go =>
        {
            // The boss stands 8 behind the player; its points lie at (3i, 0, -10) with no parent.
            go.transform.position = new Vector3(0, 0, -8);
            FatBossController boss = go.AddComponent<FatBossController>();
            boss._agent = go.AddComponent<NavMeshAgent>();
            boss._animator = go.AddComponent<Animator>();
            boss.points = Enumerable.Range(0, points).Select(i => Scenes.Child(null, "Point" + i, new Vector3(3 * i, 0, -10))).ToList();
            boss.girlPrefab = girl;
            boss.life = life;
        }).GetComponent<FatBossController>();
    }

    [Fact]
    public void J22_BossStopsToSpawnAFollowerAndItsDeathOpensTheStage()
    {
        Arena();
        GameObject follower = EngineHost.Prefab("Follower");
        follower.AddComponent<NavMeshAgent>();
        follower.AddComponent<EnemyAI>();
        GameObject girl = EngineHost.Prefab("Girl");
        girl.AddComponent<GirlBorn>().girlPrefab = follower;
        girl.GetComponent<GirlBorn>().timeBorn = 1;
        BossCondition condition = Make("Stage", go => go.AddComponent<BossCondition>()).GetComponent<BossCondition>();
        bool opened = false;
        condition.onCondition += () => opened = true;
        FatBossController boss = Boss(2, girl, 2);
        // By 2.5 s the boss has stopped and spawned a girl; a second later she has turned into a
        // follower heading to 2 above the player.
        EngineHost.Run(2.5f);
        Assert.NotNull(Object.FindObjectOfType<GirlBorn>());
        EngineHost.Run(1f);
        Assert.Null(Object.FindObjectOfType<GirlBorn>());
        EnemyAI born = Object.FindObjectOfType<EnemyAI>();
        Assert.Equal(PlayerHero.instance.transform.position + Vector3.up * 2, born.GetComponent<NavMeshAgent>().destination);
        // Ten seconds on, the boss is walking to its second point.
        EngineHost.Run(10f);
        Assert.Equal(boss.points[1].transform.position, boss._agent.destination);

        // With life 2, the first hit leaves the stage shut and the second opens it.
        boss.OnFireBoss();
        Assert.False(opened);
        boss.OnFireBoss();
        Assert.True(opened && condition.OpenRequest());
    }

    [Theory]
    [InlineData(3)]
    [InlineData(5)]
    public void BossWalksEveryPointAndWrapsToTheFirst(int points)
    {
        Arena();
        FatBossController boss = Boss(points, EngineHost.Prefab("Girl"));
        List<int> visited = new List<int>();
        // Up to 2000 frames of 0.05 s, 100 s in all. The loop ends once visited holds one more
        // entry than there are points, the wrap back; for 3 points the list must read 0, 1, 2, 0.
        for (int frame = 0; frame < 2000 && visited.Count <= points; frame++)
        {
            EngineHost.Frame(0.05f);
            // Points are matched by the approximate ==. A destination matching none gives -1,
            // which breaks the expected order.
            int goal = boss.points.FindIndex(p => p.transform.position == boss._agent.destination);
            if (visited.Count == 0 || visited.Last() != goal)
            {
                visited.Add(goal);
            }
        }
        Assert.Equal(Enumerable.Range(0, points).Concat(new[] { 0 }), visited);
    }

    private static GameObject Rat(GameObject rat)
    {
        // Works on a prefab or a scene object: it adds an agent, a 0.2 collider, the Rat script,
        // an animated model and one inactive, kinematic trigger part that a shot is expected to
        // burst into a loose body.
        rat.AddComponent<NavMeshAgent>();
        rat.AddComponent<SphereCollider>().radius = 0.2f;
        Rat script = rat.AddComponent<Rat>();
        script.animatedRat = Scenes.Child(rat.transform, "Model", Vector3.zero);
        script.animatedRat.AddComponent<Animation>();
        GameObject part = Scenes.Child(rat.transform, "Part", Vector3.zero);
        part.AddComponent<SphereCollider>().isTrigger = true;
        script.RatParts = new[] { part.AddComponent<Rigidbody>() };
        script.RatParts[0].isKinematic = true;
        part.SetActive(false);
        return rat;
    }

    private static Vector3[] Holes(params Vector3[] holes)
    {
        // Hole objects under holes_rooms at the given places; the positions are returned for
        // checking destinations.
        Make("holes_rooms", go =>
        {
            foreach (Vector3 hole in holes)
            {
                Scenes.Child(go.transform, "Hole", hole);
            }
        });
        return holes;
    }

    [Fact]
    public void J23_ShotRatBurstsNeighbourFleesAndControllerRefills()
    {
        Arena();
        Vector3[] holes = Holes(new Vector3(20, 0, 0), new Vector3(22, 0, 2), new Vector3(50, 0, 0), new Vector3(52, 0, 0));
        GameObject ratPrefab = Rat(EngineHost.Prefab("Rat"));
        Rat[] rats = new Rat[2];
        RatController controller = Make("Rats", go =>
        {
            // Both rats start on the first two holes and are listed in the controller, which
            // spawns replacements at (30, 0, 0).
            rats[0] = Rat(Scenes.Child(null, "Rat0", new Vector3(20, 0, 0))).GetComponent<Rat>();
            rats[1] = Rat(Scenes.Child(null, "Rat1", new Vector3(22, 0, 2))).GetComponent<Rat>();
            RatController c = go.AddComponent<RatController>();
            c.AllRats = rats.ToList();
            c.RatPrefab = ratPrefab;
            c.spawnPoints = new List<Transform> { Scenes.Child(go.transform, "Spawn", new Vector3(30, 0, 0)).transform };
        }).GetComponent<RatController>();
        EngineHost.Run(3f);
        // After 3 s, each rat is heading to one of the holes.
        Assert.All(rats, r => Assert.Contains(r.GetComponent<NavMeshAgent>().destination, holes));

        Rigidbody part = rats[0].RatParts[0];
        // An empty hit is enough for the rat to take the shot.
        rats[0].OnFire(player.Weapons[WeaponType.Pistol], new RaycastHit());
        EngineHost.Frame();
        Assert.True(part.gameObject.activeSelf && !part.isKinematic && !part.GetComponent<Collider>().isTrigger);
        Assert.True(rats[0].animatedRat == null);
        NavMeshAgent fleeing = rats[1].GetComponent<NavMeshAgent>();
        Assert.Equal(3f, fleeing.speed);
        // The neighbour, about 2.8 from the shot rat, flees at speed 3 to one of the far holes, 50
        // or 52.
        Assert.True(fleeing.destination.x >= 50);

        // 7.5 s later the shot rat is gone, and a new one stands at the spawn as the last listed.
        EngineHost.Run(7.5f);
        Assert.True(rats[0] == null);
        Assert.Equal(2, controller.AllRats.Count(r => r != null));
        Assert.Equal(new Vector3(30, 0, 0), controller.AllRats.Last().transform.position);
    }

    [Fact]
    public void RatWalksToTheLastHoleToo()
    {
        Arena();
        Holes(new Vector3(20, 0, 0), new Vector3(23, 0, 0));
        GameObject rat = Make("Rat", go => Rat(go).transform.position = new Vector3(20, 0, 0));
        // Half-second steps up to 60 s. Reaching x 22.5 means the rat came within 0.5 of the hole
        // at 23, the last one.
        for (float time = 0; time < 60 && rat.transform.position.x < 22.5f; time += 0.5f)
        {
            EngineHost.Run(0.5f);
        }
        Assert.True(rat.transform.position.x >= 22.5f);
    }

    [Fact]
    public void RatWithEveryHoleNearTheShotStillFlees()
    {
        Arena();
        Vector3[] holes = Holes(new Vector3(20, 0, 0), new Vector3(23, 0, 0));
        Rat[] rats = new Rat[2];
        Make("Rats", go =>
        {
            rats[0] = Rat(Scenes.Child(null, "Rat0", new Vector3(20, 0, 0))).GetComponent<Rat>();
            rats[1] = Rat(Scenes.Child(null, "Rat1", new Vector3(23, 0, 0))).GetComponent<Rat>();
        });
        EngineHost.Run(3f);
        // Both holes are within 3 of the shot rat, so none is far; the neighbour still flees at
        // speed 3 to one of them.
        rats[0].OnFire(player.Weapons[WeaponType.Pistol], new RaycastHit());
        EngineHost.Frame();
        NavMeshAgent fleeing = rats[1].GetComponent<NavMeshAgent>();
        Assert.Equal(3f, fleeing.speed);
        Assert.Contains(fleeing.destination, holes);
    }

    [Fact]
    public void J21_MovingObjectWalksItsAgentToTheTargetAndReportsArrival()
    {
        Arena();
        Transform target = Make("Target", go => go.transform.position = new Vector3(0, 0, -6)).transform;
        MovingObject mover = Make("Mover", go =>
        {
            go.transform.position = new Vector3(0, 0, -12);
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<NavMeshObstacle>();
            Scenes.Child(go.transform, "Model", Vector3.zero).AddComponent<Animator>();
            go.AddComponent<MovingObject>();
        }).GetComponent<MovingObject>();
        GameObject arrived = null;
        // The arrival event is to report the mover's own object.
        mover.OnDestinationReachedBy += go => arrived = go;
        // Init with the default zombie stats precedes MoveTo.
        mover.Init(GameConfig.DefaultZombieStats);
        mover.MoveTo(target);
        // The mover has 6 units to cover. It has not arrived after 1 s, arrives by 4 s, and stops
        // up to 1.5 short of the target at z -6.
        EngineHost.Run(1f);
        Assert.Null(arrived);
        EngineHost.Run(3f);
        Assert.Same(mover.gameObject, arrived);
        Assert.InRange(mover.transform.position.z, -7.5f, -6f);
    }
}
