/*
 * Builds small world scenes through EngineHost.Build and checks the game's world components:
 * destructibles, traps, barrels, explosions, object triggers, timed objects and captures, the
 * radar, effects, movers, localisation, gaze buttons, the device report, level-end and trial
 * events, and debug tools. The helpers at the end place named objects, send ReceiveDamage
 * messages, add collider-backed components, run localisation over a small CSV table, read animator
 * parameters by reflection and compare vectors within 0.01. The system language is captured when
 * the instance is created and restored on Dispose, since Localized changes that global.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Assets.FibrumAPI.Scripts;
using Assets.SyranexAPI.Scripts;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest, IDisposable
{
    /// <summary>
    /// This is read when each test instance is created, before any Localized call changes the
    /// global language.
    /// </summary>
    private readonly SystemLanguage _language = EngineHost.SystemLanguage;

    /// <summary>
    /// Restores the language first, then runs the Dispose() the test class inherits.
    /// </summary>
    void IDisposable.Dispose()
    {
        EngineHost.SystemLanguage = _language;
        Dispose();
    }

    [Fact]
    public void J24_DestructiblesTakeDamageDefeatDropSwapAndTeleport()
    {
        PlayerRig p = null;
        DefaultObject box = null, crate = null;
        ExplosingBarrel barrel = null;
        Teleport tp = null;
        BreakingGlass glass = null;
        EngineHost.Build(() =>
        {
            p = Scenes.Player(Vector3.zero);
            // Box is 5 m to the right. Crate is 5 m to the left, with a HeadShotObject child aimed
            // at it. Chest is 5 m ahead with a certain ammo drop. The scene also holds an
            // explosive barrel, a teleport and a window whose glass swaps to a hidden broken
            // child.
            box = Solid<DefaultObject>("Box", 5, 0);
            box.animator = box.gameObject.AddComponent<Animator>();
            crate = Solid<DefaultObject>("Crate", -5, 0);
            At("Head", 0, 1, 0, crate.transform).AddComponent<HeadShotObject>().target = crate;
            var chest = Solid<ContainerObject>("Chest", 0, 5);
            GameObject ammo = EngineHost.Prefab("Ammo");
            ammo.AddComponent<Rigidbody>();
            chest.itemsCanGet = new List<GameObject> { ammo };
            chest.getItemChance = 1;
            barrel = Barrel("Barrel", -8);
            barrel.explosionTime = 1;
            tp = Solid<Teleport>("Teleport", 8, 8);
            GameObject window = At("Window", -8, 1, 8);
            window.AddComponent<ViewCapturer>();
            glass = At("Glass", 0, 0, 0, window.transform).AddComponent<BreakingGlass>();
            glass.next = At("Broken", 0, 0, 0, window.transform);
            glass.next.SetActive(false);
        });
        EngineHost.Frame();
        // Damage 1 brings the box to 2 health and sets its Hit parameter. Damage 5 more kills it:
        // its collider is disabled and its dead parameter is set.
        Damage(box, 1f);
        Assert.Equal(2f, box.health);
        Assert.Equal(true, Param(box.animator, "Hit"));
        Damage(box, 5f);
        Assert.False(box.GetComponent<Collider>().enabled);
        Assert.Equal(true, Param(box.animator, "dead"));
        // Only 0.1 damage goes to the crate's head child, yet the crate is destroyed within a
        // frame, so the hit reaches the crate through HeadShotObject.
        Damage(crate.transform.GetChild(0), 0.1f);
        Damage(GameObject.Find("Chest").transform, 3f);
        // The dropped ammo appears 1 m above the chest's spot at (0, 0, 5).
        Assert.Equal(new Vector3(0, 1, 5), GameObject.Find("Ammo(Clone)").transform.position);
        Damage(barrel, 3f);
        Assert.True(barrel.fireObject.activeSelf);
        // Even zero damage sets off the teleport and moves the player onto it.
        Damage(tp, 0f);
        Assert.Equal(new Vector3(8, 0, 8), p.Hero.transform.position);
        glass.OnFire(p.Weapons[WeaponType.Pistol], new RaycastHit());
        Assert.True(glass.next.activeSelf);
        // Destroyed Unity objects compare equal to null. So after one frame the crate, teleport
        // and glass are gone, while the dead box lingers until some time before 3.1 s. By then the
        // barrel has finished burning and shows only its damaged state.
        EngineHost.Frame();
        Assert.True(crate == null && tp == null && glass == null && box != null);
        EngineHost.Run(3.1f);
        Assert.True(box == null);
        Assert.True(barrel.damagedState.activeSelf && !barrel.defaultState.activeSelf && !barrel.fireObject.activeSelf);
    }

    [Fact]
    public void J25_TrapHurtsOnceNetFallsToShotsDoorBlocksDamageRepeats()
    {
        PlayerRig p = null;
        Trap trap = null;
        NetTrap net = null;
        NavMeshObstacle door = null;
        DefaultObject crate = null;
        EngineHost.Build(() =>
        {
            p = Scenes.Player(Vector3.zero);
            trap = Solid<Trap>("BearTrap", 0, 3);
            trap.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            trap.bearTrapOpen = At("Open", 0, 0, 0, trap.transform);
            trap.bearTrapClosed = At("Closed", 0, 0, 0, trap.transform);
            net = Solid<NetTrap>("Net", 10, 0);
            net.maxHealth = 2;
            net.usePhysics = true;
            net.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            net.Locker = At("Locker", 10, 2, 0).AddComponent<Rigidbody>();
            net.Locker.isKinematic = true;
            net.fallDown = Scenes.Sound(net.gameObject, 1);
            net.listEmitters = new List<ParticleSystem> { net.gameObject.AddComponent<ParticleSystem>() };
            door = At("Door").AddComponent<NavMeshObstacle>();
            door.enabled = false;
            door.gameObject.AddComponent<NetDoor>().obst = door;
            crate = Solid<DefaultObject>("Crate", -10, 0);
            crate.maxHealth = 5;
            var burn = crate.gameObject.AddComponent<AutoDamage>();
            burn.damage = 1;
            burn.frequency = 2;
            burn.duration = 1.2f;
        });
        // The net's emitter is started here so the test can see it stop when the net falls.
        net.listEmitters[0].Play();
        EngineHost.Frame();
        p.Hero.ResetHealth();
        Assert.False(trap.bearTrapClosed.activeSelf);
        // Stepping onto the trap, off it and back on costs only one health point, and the trap
        // stays closed after the first contact.
        foreach (float z in new[] { 3f, 0f, 3f })
        {
            p.Hero.transform.position = new Vector3(0, 0, z);
            EngineHost.Frame();
        }
        Assert.Equal(4, p.Hero.Health);
        Assert.True(trap.bearTrapClosed.activeSelf && !trap.bearTrapOpen.activeSelf);
        // StopAllZombies, sent with the player, enables the NavMeshObstacle that the NetDoor
        // holds.
        door.gameObject.SendMessage("StopAllZombies", p.Hero.gameObject);
        Assert.True(door.enabled);

        // The net has maxHealth 2. The first shot leaves the locker kinematic and the net still
        // able to hurt the player. The second shot releases the locker, disarms the net and stops
        // its emitter, and the fall sound plays within 0.6 s.
        net.OnFire(p.Weapons[WeaponType.Pistol], new RaycastHit());
        Assert.True(net.Locker.isKinematic && net.canDamagePlayer);
        net.OnFire(p.Weapons[WeaponType.Pistol], new RaycastHit());
        Assert.False(net.Locker.isKinematic || net.canDamagePlayer || net.listEmitters[0].isPlaying);
        EngineHost.Run(0.6f);
        Assert.True(net.fallDown.isPlaying);
        // AutoDamage has taken the crate from 5 to 3 by about 2.6 s and has removed itself by
        // then.
        EngineHost.Run(1);
        Assert.Equal(3f, crate.health);
        Assert.True(crate.GetComponent<AutoDamage>() == null);
    }

    [Fact]
    public void J25_BarrelBurnsThenReloadsWithItsBar()
    {
        PlayerRig p = null;
        Barrel barrel = null;
        EngineHost.Build(() =>
        {
            p = Scenes.Player(Vector3.zero);
            GameObject go = At("FireBarrel", 0, 0, 5);
            barrel = go.AddComponent<Barrel>();
            barrel.fire = go.AddComponent<ParticleSystem>();
            barrel.viewTrigger = go.AddComponent<ObjectViewTrigger>();
            barrel.bar = At("Health", 0, 0, 0, At("Bar", 0, 2, 0, go.transform).transform).AddComponent<HealthBar>();
            barrel.bar.fill = At("Fill", 0, 0, 0, barrel.bar.transform).AddComponent<SpriteRenderer>();
            barrel.fireTime = 2;
            barrel.reloadTime = 2;
        });
        EngineHost.Frame();
        Transform fill = barrel.bar.fill.transform;
        // The player sets the barrel off. For fireTime 2 the fire plays and the view trigger is
        // on. The bar's fill is near half after 1 s, and both are off after 2.1 s.
        barrel.OnFireTrigger(p.Hero.gameObject);
        Assert.True(barrel.fire.isPlaying && barrel.viewTrigger.enabled);
        EngineHost.Run(1);
        Assert.InRange(fill.localScale.x, 0.45f, 0.55f);
        EngineHost.Run(1.1f);
        Assert.False(barrel.fire.isPlaying || barrel.viewTrigger.enabled);
        // A trigger during the 2 s reload is ignored while the fill climbs back through half.
        // After reloadTime has passed, the next trigger lights the barrel again.
        barrel.OnFireTrigger(p.Hero.gameObject);
        Assert.False(barrel.fire.isPlaying);
        EngineHost.Run(0.9f);
        Assert.InRange(fill.localScale.x, 0.4f, 0.6f);
        EngineHost.Run(1.1f);
        barrel.OnFireTrigger(p.Hero.gameObject);
        Assert.True(barrel.fire.isPlaying);
    }

    [Fact]
    public void J25_ExplosionReachesBarrelsInItsRadius()
    {
        ExplosingBarrel near = null, far = null;
        Explosion blast = null;
        GameObject zombie = null;
        EngineHost.Build(() =>
        {
            // Two barrels sit 2 m and 6 m from the grenade at the origin, whose blast has radius 3
            // and damage 5.
            near = Barrel("Near", 2);
            far = Barrel("Far", 6);
            blast = At("Grenade").AddComponent<Explosion>();
            blast.damage = 5;
            blast.hitRadius = 3;
            blast.fireMask = 1 << LayerMask.NameToLayer("Fireable");
            zombie = At("Zombie");
            zombie.tag = "Zombie";
        });
        EngineHost.Frame();
        // Hitting a Zombie-tagged object sets off the blast. The near barrel's health drops to
        // zero or below and it ignites, the far barrel keeps 3 health and no fire, and the grenade
        // object is destroyed.
        blast.Hit(zombie);
        EngineHost.Frame();
        Assert.True(near.health <= 0 && near.fireObject.activeSelf);
        Assert.True(far.health == 3 && !far.fireObject.activeSelf);
        Assert.True(blast == null);
    }

    [Fact]
    public void J26_ObjectTriggersPassWhatTouchedSawOrShotThem()
    {
        PlayerRig p = null;
        ObjectFireTrigger target = null;
        var got = new List<string>();
        // A local helper that makes a sphere trigger at height 1, whose list records "name:other"
        // for each object passed to it.
        T Listen<T>(string name, float x, float z) where T : ObjectTrigger
        {
            T t = At(name, x, 1, z).AddComponent<T>();
            t.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            t.triggerList.Add(g => got.Add(name + ":" + g.name));
            return t;
        }
        EngineHost.Build(() =>
        {
            p = Scenes.Player(Vector3.zero);
            Listen<ObjectCollisionTrigger>("Gate", 0, 4);
            // The clock fires at 0.5 s and is destroyed at 1.2 s. The two Clock entries expected
            // within 2 s fit firing at 0.5 s and 1.0 s.
            var clock = Listen<ObjectTimerTrigger>("Clock", -10, 0);
            clock.triggerTime = 0.5f;
            clock.destroyTime = 1.2f;
            // The eye at x 10 faces its default +z with a 20° field and a 5 m radius. Seen, 3 m
            // straight ahead, is inside the cone; Aside, 3 m along +x, is 90° off and outside it.
            var eye = At("Eye", 10, 1, 0).AddComponent<ViewAction>();
            eye.fieldOfViewRange = 20;
            eye.fieldOfViewRadius = 5;
            eye.viewMask = ~0;
            Listen<ObjectViewTrigger>("Seen", 10, 3);
            Listen<ObjectViewTrigger>("Aside", 13, 0);
            target = Listen<ObjectFireTrigger>("Target", -5, 5);
        });
        EngineHost.Frame();
        // Moving the player into Gate passes the Player object. Shooting Target passes the weapon
        // object named Pistol.
        p.Hero.transform.position = new Vector3(0, 0, 4);
        target.OnFire(p.Weapons[WeaponType.Pistol], new RaycastHit());
        EngineHost.Run(2);
        Assert.Contains("Gate:Player", got);
        Assert.Contains("Target:Pistol", got);
        Assert.Contains("Seen:Eye", got);
        Assert.Equal(2, got.Count(s => s == "Clock:Clock"));
        Assert.DoesNotContain("Aside:Eye", got);
    }

    [Fact]
    public void J26_TimedObjectsCapturesAndStartersDoTheirPart()
    {
        PlayerRig p = null;
        GameObject horde = null, zone = null, flash = null, shell = null, body = null, smoke = null, intact = null, taken = null;
        ViewCapturer bonus = null;
        EngineHost.Build(() =>
        {
            p = Scenes.Player(Vector3.zero);
            horde = At("Horde", 0, 0, 10);
            horde.SetActive(false);
            zone = At("ZombieZone", 0, 1, 4);
            zone.AddComponent<SphereCollider>().isTrigger = true;
            zone.AddComponent<ZombieOn>().objectOn = new[] { horde };
            flash = At("Flash");
            flash.AddComponent<ShowForSecond>();
            shell = At("Shell");
            shell.AddComponent<AutoDestroy>().destroyTime = 1;
            body = At("Body");
            body.AddComponent<RemoveFromTime>();
            smoke = At("Smoke");
            smoke.AddComponent<SelfDestruct>().liveTime = 2;
            bonus = At("Bonus", 0, 1.7f, -5).AddComponent<ViewCapturer>();
            // With life 0, a single gazed frame captures the bonus. The collector holds it in its
            // list, and on capture the timeouter's objects are meant to show Taken and hide
            // Intact.
            bonus.life = 0;
            bonus.tag = "Bonus";
            bonus.gameObject.AddComponent<BoxCollider>();
            var swap = bonus.gameObject.AddComponent<ReplaceDeleteTimeouter>();
            swap.Timeout = 1;
            swap.ToggleOff = intact = At("Intact", 0, 0, 0, bonus.transform);
            swap.ToggleOn = taken = At("Taken", 0, 0, 0, bonus.transform);
            taken.SetActive(false);
            At("Collector").AddComponent<BonusCollector>().list = new List<ViewCapturer> { bonus };
            GameObject crate = EngineHost.Prefab("Crate");
            crate.transform.position = new Vector3(1, 2, 3);
            At("Starter").AddComponent<StarterScript>().prefabsList = new List<GameObject> { crate };
            p.Eye.interestedViewTags.Add("Bonus");
        });
        EngineHost.Frame();
        // In one frame the test looks at the bonus, 5 m behind, and steps into the zombie zone.
        // That captures the bonus and wakes the horde, and StarterScript has already spawned the
        // crate prefab at the prefab's own position.
        p.Head.LookAt(bonus.transform);
        p.Hero.transform.position = new Vector3(0, 0, 4);
        EngineHost.Frame();
        Assert.True(taken.activeSelf && !intact.activeSelf && horde.activeSelf);
        Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Crate(Clone)").transform.position);
        // By 1.5 s the zone, the shell (1 s) and the bonus (1 s timeout) are destroyed and Flash
        // is hidden, while Smoke lasts its 2 s. RemoveFromTime destroys the body at some point
        // between 2.5 s and 10.1 s.
        EngineHost.Run(1.5f);
        Assert.True(zone == null && !flash.activeSelf && shell == null && bonus == null && smoke != null);
        EngineHost.Run(1);
        Assert.True(smoke == null && body != null);
        EngineHost.Run(7.6f);
        Assert.True(body == null);
    }

    [Fact]
    public void J27_RadarDotsAppearFollowAndGoWithTheirItems()
    {
        Radar radar = null;
        GameObject item = null;
        EngineHost.Build(() =>
        {
            // Scale 0.1 maps the item's x/z offset from the player at the origin to the dot's
            // local x/y. The zombie at (2, 0, 4) gives (0.2, 0.4), and after it moves to (-3, 0,
            // 1) the dot follows to (-0.3, 0.1).
            radar = At("Radar").AddComponent<Radar>();
            radar.player = At("Me").transform;
            radar.cameras = At("Cam", 0, 0, 0, radar.player).transform;
            radar.dotPrefab = EngineHost.Prefab("Dot");
            radar.dotPrefab.AddComponent<MeshRenderer>();
            radar.scale = 0.1f;
            item = At("Zombie", 2, 0, 4);
            item.AddComponent<RadarInterestItem>();
            At("Skin", 0, 0, 0, item.transform).AddComponent<SkinnedMeshRenderer>();
        });
        EngineHost.Frame();
        Transform dot = radar.transform.GetChild(0);
        Near(new Vector3(0.2f, 0.4f, 0), dot.localPosition);
        item.transform.position = new Vector3(-3, 0, 1);
        EngineHost.Frame();
        Near(new Vector3(-0.3f, 0.1f, 0), dot.localPosition);
        // Destroying the item is expected to remove its dot, leaving the radar with no children
        // within 0.05 s.
        UnityEngine.Object.Destroy(item);
        EngineHost.Run(0.05f);
        Assert.Equal(0, radar.transform.childCount);
    }

    [Fact]
    public void J28_EffectsShowAndClearUp()
    {
        FXManager fx = null;
        Transform hips = null;
        GameObject sign = null, close = null, meter = null, disc = null;
        EngineHost.Build(() =>
        {
            Scenes.Player(new Vector3(0, 0, -7));
            fx = Scenes.Effects();
            // The first splat's lifetime is cut to 1 s, so the blood under the hips has stopped
            // emitting by the 1.05 s check and is gone by the end.
            fx.splates[0].startLifetime = 1;
            hips = At("Hips", 3, 1, 0).transform;
            // The main camera is at z 20. Sign, 5 m beyond it, turns so its forward is (0, 0, -1).
            // Close, only 1.5 m away, has its renderer switched off.
            At("Camera", 0, 1, 20).tag = "MainCamera";
            sign = At("Sign", 0, 1, 25);
            close = At("Close", 0, 1, 21.5f);
            foreach (GameObject go in new[] { sign, close })
            {
                go.AddComponent<MeshRenderer>();
                go.AddComponent<LookAtCamera>();
            }
            // With the player at z -7, between FogA and FogB, and maxCoef 1, the fog density is
            // expected to be 0.5.
            var fog = At("FogA", 0, 0, -10).AddComponent<FogController>();
            fog.otherPoint = At("FogB", 0, 0, 10).transform;
            fog.maxCoef = 1;
            At("Lights").AddComponent<LightMapManager>();
            disc = At("Disc");
            disc.AddComponent<MeshFilter>();
            disc.AddComponent<ScrollRadialImage>();
            meter = At("Fps");
            meter.AddComponent<TextMesh>();
            meter.AddComponent<Fps>();
        });
        EngineHost.Frame();
        LightmapData[] dark = LightmapSettings.lightmaps;
        fx.MakeRandomBlood(hips, new Vector3(3, 1.5f, 0));
        // ScrollRadialImage rebuilds the fan mesh from range. At 0.5 vertex 4 sits at (0, -0.5),
        // at 140/360 vertex 3 sits at (0.5, -0.5), and at 100/360 the mesh has 5 vertices with the
        // first uv at (0.5, 0).
        disc.GetComponent<ScrollRadialImage>().range = 0.5f;
        EngineHost.Frame();
        Near(new Vector3(0, 0, -1), sign.transform.forward);
        Assert.False(close.GetComponent<Renderer>().enabled);
        Assert.Equal(0.5f, RenderSettings.fogDensity, 0.01f);
        Mesh mesh = disc.GetComponent<MeshFilter>().mesh;
        Vector3[] fan = mesh.vertices;
        Near(new Vector3(0, -0.5f, 0), fan[4]);
        disc.GetComponent<ScrollRadialImage>().range = 140 / 360f;
        EngineHost.Frame();
        Near(new Vector3(0.5f, -0.5f, 0), mesh.vertices[3]);
        disc.GetComponent<ScrollRadialImage>().range = 100 / 360f;
        EngineHost.Frame();
        Assert.Equal(5, mesh.vertices.Length);
        Assert.Equal(new Vector2(0.5f, 0), mesh.uv[0]);
        EngineHost.Run(1.05f);
        Assert.False(hips.GetChild(0).GetComponent<ParticleSystem>().enableEmission);
        // About a second in, the Fps text reads 59 or 60 with a trailing newline.
        Assert.Matches("Current FPS: (59|60)\n", meter.GetComponent<TextMesh>().text);
        // The array reference captured before is compared each frame, so LightMapManager must
        // assign a new lightmaps array at least once within 240 frames.
        bool flashed = false;
        for (int i = 0; i < 240; i++)
        {
            EngineHost.Frame();
            flashed |= LightmapSettings.lightmaps != dark;
        }
        Assert.True(flashed);
        Assert.Equal(0, hips.childCount);
    }

    [Fact]
    public void J28_MoversTurnSlideShakeFollowAndHit()
    {
        Transform blink = null, tunnel = null, vr = null, room = null, hips = null, shadow = null, bolt = null;
        JustMovement runner = null;
        ZombiBrain brain = null;
        EngineHost.Build(() =>
        {
            blink = At("Blink").AddComponent<Blink>().transform;
            tunnel = At("Tunnel", 0, 0, 69.9f).transform;
            At("Tunnels").AddComponent<MovingTunnels>().tunnels = new List<GameObject> { tunnel.gameObject };
            At("Shaker").AddComponent<ShakeIt>();
            vr = At("VR_Camera", 0, 1.7f, 0).transform;
            room = At("Room", 0, 0, 0, At("Pivot").transform).AddComponent<Room>().transform;
            hips = At("Hips", 0, 1, 0).transform;
            var under = At("Shadow", 0, 0.1f, 0).AddComponent<UnderHips>();
            under.Hips = hips.gameObject;
            shadow = under.transform;
            var attack = At("AttackSingle", 0, 1, 0).AddComponent<AttackSingle>();
            attack.direction = Vector3.forward;
            attack.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            bolt = attack.transform;
            runner = At("Runner").AddComponent<JustMovement>();
            runner.dir = Vector3.right;
            runner.turbo = true;
            At("Dive FPS Player Game 1(Clone)");
            brain = At("Brute", 0, 1, 5).AddComponent<ZombiBrain>();
            brain.gameObject.AddComponent<BoxCollider>();
        });
        EngineHost.Frame();
        // After one frame: Blink has turned to 30°, and the tunnel at 69.9 has jumped to between
        // -30 and -29. The shaker sits above 0.5 up, and the Room is at (5, 0, 0) with the VR
        // camera at 15° yaw. The shadow is under the moved hips at its own 0.1 height, and the
        // brute's speed is 4.5.
        ShakeIt.inst.Shake(Vector3.up, 1);
        hips.position = new Vector3(2, 1, 3);
        vr.localEulerAngles = new Vector3(0, 15, 0);
        EngineHost.Frame();
        Assert.Equal(30f, blink.eulerAngles.y, 0.01f);
        Assert.InRange(tunnel.position.z, -30f, -29f);
        Assert.True(ShakeIt.inst.transform.localPosition.y > 0.5f);
        Near(new Vector3(5, 0, 0), room.localPosition);
        Near(new Vector3(2, 0.1f, 3), shadow.position);
        Assert.Equal(4.5f, brain.speed);
        vr.localEulerAngles = new Vector3(0, 60, 0);
        // Console output is captured during the 1.1 s run so the test can check that the brute's
        // name is logged, and the attack object is destroyed by the end of the run.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        EngineHost.Run(1.1f);
        Console.SetOut(console);
        Assert.Contains("Brute", log.ToString());
        Assert.True(bolt == null);
        // With the camera at 60° yaw the room reaches (9, 0, 0), the shake has died out, and the
        // turbo runner's speed is expected to be 1 + 10 * Time.time.
        Near(new Vector3(9, 0, 0), room.localPosition);
        Near(Vector3.zero, ShakeIt.inst.transform.localPosition);
        Assert.Equal(4.5f, brain.speed);
        Assert.Equal(1 + 10 * Time.time, runner.speed, 0.1f);
    }

    [Fact]
    public void J29_TableTextsShowInTheSystemLanguage()
    {
        // The system language is Russian and the type is systemLanguage, so "Exit" is looked up in
        // the Russian column.
        Assert.Equal("Выход", Localized(SystemLanguage.Russian, "Exit", Localization.LanguageType.systemLanguage));
    }

    /// <summary>
    /// "Quit" has no row. Korean is not among the node's languages. definedLanguage uses Russian
    /// whatever the system language is. The "Back" row has no Russian value.
    /// </summary>
    [Theory]
    [InlineData(SystemLanguage.Russian, "Quit", Localization.LanguageType.systemLanguage, "Quit")]
    [InlineData(SystemLanguage.Korean, "Start", Localization.LanguageType.systemLanguage, "Start")]
    [InlineData(SystemLanguage.Korean, "Start", Localization.LanguageType.definedLanguage, "Старт")]
    [InlineData(SystemLanguage.Russian, "Back", Localization.LanguageType.systemLanguage, "Back")]
    public void J29_UnknownKeyOrLanguageKeepsTheTextAndDefinedLanguageWins(SystemLanguage system, string authored, Localization.LanguageType type, string shown)
    {
        Assert.Equal(shown, Localized(system, authored, type));
    }

    [Fact]
    public void J30_GazeFillsWorldButtonsThenRunsTheirActionOnce()
    {
        PlayerRig p = null;
        MainMenuButton menu = null;
        InGameButton pause = null;
        int actions = 0;
        var loaded = new List<string>();
        EngineHost.Build(() =>
        {
            p = Scenes.Player(Vector3.zero);
            // Play is 3 m ahead with a 2 s fill time and a label child. Pause is 3 m to the right
            // and counts its actions.
            menu = Button<MainMenuButton>("Play", 0, 3);
            menu.gameObject.AddComponent<MeshRenderer>();
            At("Label", 0, 0, 0, menu.transform).AddComponent<MeshRenderer>();
            menu.LoadLevelName = "Menu";
            menu.fillTime = 2;
            pause = Button<InGameButton>("Pause", 3, 0);
            pause.onButtonAction = () => actions++;
        });
        EngineHost.LevelLoaded += loaded.Add;
        // Half a second of gaze on Play lowers its cutoff into 0.2–0.3. Looking at Pause for 1.5 s
        // resets Play's cutoff to 0 and runs Pause's action once. A full 2.1 s on Play then loads
        // "Menu" exactly once.
        p.Head.LookAt(menu.transform);
        EngineHost.Run(0.5f);
        Material cutoff = menu.GetComponent<Renderer>().material;
        Assert.InRange(cutoff.GetFloat("_Cutoff"), 0.2f, 0.3f);
        p.Head.LookAt(pause.transform);
        EngineHost.Run(1.5f);
        Assert.Equal(0f, cutoff.GetFloat("_Cutoff"));
        Assert.Equal(1, actions);
        p.Head.LookAt(menu.transform);
        EngineHost.Run(2.1f);
        EngineHost.LevelLoaded -= loaded.Add;
        Assert.Equal(new[] { "Menu" }, loaded);
    }

    [Fact]
    public void J31_DeviceReportReachesTheStoreServer()
    {
        // Binding port 0 lets the OS pick a free loopback port, which is released again for the
        // server to use.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        // The store's own certificate can't be had: one for its host name, trusted by this user
        // while the test runs, serves the report over TLS.
        var request = new CertificateRequest("CN=api.vrstore.example", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("api.vrstore.example");
        request.CertificateExtensions.Add(names.Build());
        X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        // The server takes the PFX with its private key through --cert. Only the public
        // certificate goes into the current user's Root store, and it is removed again in finally.
        string pfx = Path.Combine(DataPath, "store.pfx");
        File.WriteAllBytes(pfx, certificate.Export(X509ContentType.Pfx));
        X509Certificate2 trusted = X509CertificateLoader.LoadCertificate(certificate.RawData);
        var roots = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
        roots.Open(OpenFlags.ReadWrite);
        roots.Add(trusted);
        var start = new ProcessStartInfo("dotnet", "run --project stubs/StoreServer -- " + port + " --once --cert " + pfx);
        // Four levels above the test binaries is used as the working directory, so the relative
        // stubs/StoreServer path resolves from there.
        start.WorkingDirectory = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
        start.RedirectStandardOutput = true;
        Process server = Process.Start(start);
        try
        {
            // Server output is read until a line contains "listening". If the stream ends, the
            // null is treated as "listening", so the loop cannot spin forever.
            while (!(server.StandardOutput.ReadLine() ?? "listening").Contains("listening"))
            {
            }
            // WWW's one HttpClient takes the default proxy (https_proxy) at its first request.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
            // The device script sends its report on the first frame. The server runs with --once,
            // so ReadToEndAsync completes when the server exits after its single request, allowing
            // 30 s.
            Make("Device", go => go.AddComponent<SendDeviceIDScript>().bundleName = "zombie");
            EngineHost.Frame();
            Task<string> report = server.StandardOutput.ReadToEndAsync();
            Assert.True(report.Wait(30000), "no device report");
            // Through the proxy the server sees a CONNECT tunnel to the store host on 443, then
            // the POST whose data carries the device id and the bundle name.
            Assert.Contains("Tunnel to api.vrstore.example:443", report.Result);
            Assert.Contains("POST /storeauth/auth/deviceinfo", report.Result);
            Assert.Contains("data = {\"device_id\":\"" + SystemInfo.deviceUniqueIdentifier, report.Result);
            Assert.Contains("\"application_name\":\"zombie\"", report.Result);
        }
        finally
        {
            // If the server is still running, it is killed along with its child processes, and the
            // trusted root is removed either way.
            if (!server.HasExited)
            {
                server.Kill(true);
            }
            roots.Remove(trusted);
            roots.Close();
        }
    }

    [Fact]
    public void J31_LevelEndEventsAreRecorded()
    {
        PlayerRig p = null;
        EngineHost.Build(() =>
        {
            p = Scenes.Player(Vector3.zero);
            var exit = At("Exit").AddComponent<SphereCollider>();
            exit.isTrigger = true;
            exit.radius = 3;
            exit.gameObject.AddComponent<ExitToHideOut>();
        });
        EngineHost.Frame();
        // Health 1 and one hit kill the player, which records "Fail". The player is standing
        // inside the exit's 3 m trigger, which within 0.5 s records "Success" and loads the
        // hideout scene.
        p.Hero.Health = 1;
        p.Hero.Hit(null);
        EngineHost.Run(0.5f);
        Assert.Equal(new[] { "Fail", "Success" }, SyranexAPIEvents.Instance.Events.Select(e => e.Values[1]));
        Assert.Equal(GameConfig.HideoutScene, Application.loadedLevelName);
    }

    [Fact]
    public void J31_TrialEndIsMarkedOnlyForThePlayerAndStaysUnpaid()
    {
        GameObject window = null, zombie = null, player = null;
        EngineHost.Build(() =>
        {
            window = At("BuyWindow", 0, 0, 5);
            window.AddComponent<SphereCollider>().isTrigger = true;
            window.AddComponent<ShowBuyWindow>();
            zombie = At("Zombie", 0, 0, -5);
            zombie.AddComponent<SphereCollider>();
            player = At("PlayerPrefab", 0, 0, -10);
            player.AddComponent<SphereCollider>();
        });
        // A zombie entering the buy window's trigger leaves the trial flag unset and the window in
        // place. Only the object named PlayerPrefab marks the trial end, and then the full version
        // stays unbought and the window is destroyed.
        zombie.transform.position = window.transform.position;
        EngineHost.Frame();
        Assert.False(FibrumAPI.Instance.TrialLevelEndReached);
        Assert.True(window != null);
        player.transform.position = window.transform.position;
        EngineHost.Frame();
        Assert.True(FibrumAPI.Instance.TrialLevelEndReached);
        Assert.False(FibrumAPI.Instance.FullVersionBought);
        Assert.True(window == null);
    }

    [Fact]
    public void J32_DebugToolsAnswerTheirInputs()
    {
        Transform look = null, gauge = null, tester = null;
        int downs = 0, ups = 0, quits = 0;
        Action down = () => downs++, up = () => ups++, quit = () => quits++;
        EngineHost.Build(() =>
        {
            At("Exit").AddComponent<ExitGame>();
            At("Joy").AddComponent<JoyTest>();
            var mouseLook = At("Look").AddComponent<MouseLook>();
            mouseLook.mouse_on = true;
            look = mouseLook.transform;
            At("Mouse").AddComponent<MouseInput>();
            var num = At("Gauge").AddComponent<AccelerTestNum>();
            num.setX = true;
            gauge = num.transform;
            tester = At("Tester").AddComponent<AccelerTester>().transform;
            GameObject actor = At("Actor");
            actor.AddComponent<AnimatorIK>();
            EngineHost.SetIKPass(actor.AddComponent<Animator>(), 0, 2);
        });
        MouseInput.onMouseDown += down;
        MouseInput.onMouseUp += up;
        EngineHost.QuitRequested += quit;
        PlayerPrefs.SetInt("Best", 3);
        EngineHost.Acceleration = new Vector3(0.5f, -0.2f, 0.1f);
        EngineHost.SetAxis("Mouse X", 2);
        EngineHost.SetAxis("Mouse Y", 1);
        KeyCode[] keys = { KeyCode.Space, KeyCode.Escape, KeyCode.C, KeyCode.T };
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // Keys and the mouse are down for one frame and up for two, which should give one down
        // event and one up event each.
        foreach (bool pressed in new[] { true, false, false })
        {
            Array.ForEach(keys, k => EngineHost.SetKey(k, pressed));
            EngineHost.SetMouseButton(0, pressed);
            EngineHost.Frame();
        }
        Console.SetOut(console);
        // Exactly three console lines reading "2" are expected over these frames.
        Assert.Equal(3, log.ToString().Split('\n').Count(line => line.Trim() == "2"));
        MouseInput.onMouseDown -= down;
        MouseInput.onMouseUp -= up;
        EngineHost.QuitRequested -= quit;
        // One quit request is expected, along with one mouse down and one up. The "Best" pref is
        // cleared, timeScale ends at 0, and MouseLook ends at (345, 30, 0) from Mouse X 2 and Y 1.
        // The gauge's x scale matches the 0.5 acceleration, and the tester moves to (2, 0, 0).
        Assert.Equal(new[] { 1, 1, 1 }, new[] { quits, downs, ups });
        Assert.False(PlayerPrefs.HasKey("Best"));
        Assert.Equal(0f, Time.timeScale);
        Near(new Vector3(345, 30, 0), look.localEulerAngles);
        Assert.Equal(0.5f, gauge.localScale.x);
        Near(new Vector3(2, 0, 0), tester.position);
    }

    /// <summary>
    /// Creates a named object at (x, y, z) through Scenes.Child, under parent when one is given.
    /// The defaults put it at the origin.
    /// </summary>
    private static GameObject At(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
    {
        return Scenes.Child(parent, name, new Vector3(x, y, z));
    }

    /// <summary>
    /// SendMessage calls ReceiveDamage on every component of the target's GameObject, so any
    /// handler receives the damage whatever its type.
    /// </summary>
    private static void Damage(Component target, float damage)
    {
        target.gameObject.SendMessage("ReceiveDamage", damage);
    }

    /// <summary>
    /// Each solid object gets a default BoxCollider before its component, so rays, triggers and
    /// damage have a collider to reach.
    /// </summary>
    private static T Solid<T>(string name, float x, float z) where T : Component
    {
        GameObject go = At(name, x, 0, z);
        go.AddComponent<BoxCollider>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The ObjectFireTrigger calls OnFireTrigger on the barrel itself. The intact state starts
    /// visible, and the fire and damaged states start hidden.
    /// </summary>
    private static ExplosingBarrel Barrel(string name, float x)
    {
        var b = Solid<ExplosingBarrel>(name, x, 0);
        var t = b.gameObject.AddComponent<ObjectFireTrigger>();
        t.triggerObjList.Add(b.gameObject);
        t.triggerMethod = "OnFireTrigger";
        b.defaultState = At("Intact", 0, 0, 0, b.transform);
        b.fireObject = At("Fire", 0, 0, 0, b.transform);
        b.damagedState = At("Damaged", 0, 0, 0, b.transform);
        b.fireObject.SetActive(false);
        b.damagedState.SetActive(false);
        return b;
    }

    /// <summary>
    /// The button is on the UI layer, with a 0.5 by 0.5 face 0.1 thick at height 1.7, the same eye
    /// height the other gaze targets use.
    /// </summary>
    private static T Button<T>(string name, float x, float z) where T : World3DButton
    {
        GameObject go = At(name, x, 1.7f, z);
        go.layer = LayerMask.NameToLayer("UI");
        go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.1f);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Sets the global system language, then builds a Localization whose defined language is
    /// Russian, with one node. The node's CSV has the header Key;Russian, a Start row, a bare Back
    /// row and an Exit row with an extra column. A Text with LocalizeUItext shows the result after
    /// one frame.
    /// </summary>
    private static string Localized(SystemLanguage system, string authored, Localization.LanguageType type)
    {
        EngineHost.SystemLanguage = system;
        Text text = null;
        EngineHost.Build(() =>
        {
            var loc = At("Localization").AddComponent<Localization>();
            loc.languageType = type;
            loc.definedLanguage = SystemLanguage.Russian;
            var node = new Localization.LocalizationNode();
            node.name = "SyranexTrial";
            node.csvFile = new TextAsset("Key;Russian\nStart;Старт\nBack\nExit;Выход;Exit\n");
            node.languages = new[] { SystemLanguage.English, SystemLanguage.Russian };
            loc.localizationNodes = new[] { node };
            text = At("Label").AddComponent<Text>();
            text.text = authored;
            text.gameObject.AddComponent<LocalizeUItext>();
        });
        EngineHost.Frame();
        return text.text;
    }

    /// <summary>An animator parameter as the game set it (the stand-in keeps them private).</summary>
    private static object Param(Animator animator, string name)
    {
        // The parameters dictionary is read by reflection. If the parameter was never set,
        // TryGetValue leaves value null.
        FieldInfo field = typeof(Animator).GetField("parameters", BindingFlags.NonPublic | BindingFlags.Instance);
        ((Dictionary<string, object>)field.GetValue(animator)).TryGetValue(name, out object value);
        return value;
    }

    /// <summary>
    /// Passes when the two vectors are less than 0.01 apart, and reports the actual vector on
    /// failure.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString());
    }
}
