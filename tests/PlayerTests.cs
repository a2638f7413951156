/*
 * Drives a player rig with simulated input and time to check health loss, regeneration and death
 * events, gaze and button firing, bursts, clips and reloads, punches, sight focus, slow time,
 * movement and the input-mode buttons. Player builds a rig at the origin with a chosen weapon and
 * runs one frame before returning. Put places a box-collided Dummy that logs each weapon hit, and
 * Press, PressB and Click hold one input for a single frame and then release it. The constructor
 * clears the static joystick, so only tests that call Joystick have one.
 */
using System;
using System.Collections.Generic;
using Assets.SyranexAPI.Scripts;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    public PlayerTests()
    {
        // The joystick is a static of the level controller: no stale one from another test.
        LevelGameController.JousticController = null;
    }

    /// <summary>A shootable target that records the type of each weapon that hit it.</summary>
    private class Dummy : MonoBehaviour, IFireable
    {
        /// <summary>
        /// Hits are appended in order, so comparing with an array checks both the count and the
        /// weapon types.
        /// </summary>
        public List<WeaponType> Shots = new List<WeaponType>();

        public void OnFire(SimpleWeapon wpn, RaycastHit hit)
        {
            Shots.Add(wpn.Type);
        }
    }

    /// <summary>The player standing at the origin with the weapon in hand and full health.</summary>
    private static PlayerRig Player(WeaponType weapon = WeaponType.Pistol, Action<PlayerRig> wire = null)
    {
        PlayerRig p = null;
        // This is set before Build runs, so it is already in place for anything that reads it
        // while the rig is built.
        GameConfig.CurrentWeapon = weapon;
        EngineHost.Build(() =>
        {
            p = Scenes.Player(Vector3.zero);
            // Whatever weapon is requested is placed in the Pistol slot, which is why every test
            // looks up Weapons[WeaponType.Pistol], even for a rifle.
            p.Weapons[WeaponType.Pistol].Type = weapon;
            p.Hero.StandaloneDebug = true;
            wire?.Invoke(p);
        });
        // One frame after building lets the rig's components start up before the test acts.
        EngineHost.Frame();
        return p;
    }

    /// <summary>
    /// The tag decides how gaze treats the target: gaze-firing tests use "Zombie", and the
    /// button-only tests use "Untagged".
    /// </summary>
    private static Dummy Put(Vector3 at, string tag)
    {
        return Make("Target", go =>
        {
            go.tag = tag;
            go.transform.position = at;
            go.AddComponent<BoxCollider>();
            go.AddComponent<Dummy>();
        }).GetComponent<Dummy>();
    }

    private static void Joystick()
    {
        Make("Joystick", go => go.AddComponent<JoysticController>());
    }

    /// <summary>
    /// B is down for exactly one frame. Unlike Press, no frame runs after the release, so callers
    /// check the effect right away.
    /// </summary>
    private static void PressB()
    {
        FibrumInput.SetButton(FibrumInput.Button.B, true);
        EngineHost.Frame();
        FibrumInput.SetButton(FibrumInput.Button.B, false);
    }

    /// <summary>
    /// The button is down for one frame and up for one frame, so back-to-back calls count as
    /// separate presses, not one held button.
    /// </summary>
    private static void Press(string button)
    {
        EngineHost.SetButton(button, true);
        EngineHost.Frame();
        EngineHost.SetButton(button, false);
        EngineHost.Frame();
    }

    /// <summary>
    /// Same pattern as Press, but for the left mouse button at a screen position, with a released
    /// frame after the click.
    /// </summary>
    private static void Click(float x, float y)
    {
        EngineHost.MousePosition = new Vector3(x, y, 0);
        EngineHost.SetMouseButton(0, true);
        EngineHost.Frame();
        EngineHost.SetMouseButton(0, false);
        EngineHost.Frame();
    }

    [Fact]
    public void J6_TrapTakesHealthThatComesBackAfterRegenTime()
    {
        PlayerRig p = Player();
        Make("Trap", go =>
        {
            go.AddComponent<BoxCollider>();
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<Trap>();
        });
        // One frame with the kinematic trap overlapping the player at the origin costs one of five
        // health. The expected blood alpha of 0.2 equals one lost point out of five.
        EngineHost.Frame();
        Assert.Equal(4, p.Hero.Health);
        Assert.Equal("4/5", p.Hud.HealthText.text);
        Assert.Equal(0.2f, p.Hero.bloodImage.color.a, 3);
        // Health is still 4 after 14.8 s and back to 5 after 0.3 s more, which puts regeneration
        // at about 15 s after the hit.
        EngineHost.Run(14.8f);
        Assert.Equal(4, p.Hero.Health);
        EngineHost.Run(0.3f);
        Assert.Equal(5, p.Hero.Health);
        Assert.Equal("5/5", p.Hud.HealthText.text);
    }

    [Fact]
    public void RegenTimerStartsOnFirstHitAtFullHealthAndDeathComesAtZero()
    {
        PlayerRig p = Player();
        int deaths = 0;
        p.Hero.onPlayerDeath += () => deaths++;
        // The first hit comes at full health and starts the timer, and the hit 10 s later does not
        // restart it. So 5.2 s later (15.2 s in) one point has returned: 5 - 1 - 1 + 1 = 4.
        p.Hero.OnHit();
        EngineHost.Run(10f);
        p.Hero.OnHit();
        EngineHost.Run(5.2f);
        Assert.Equal(4, p.Hero.Health);
        // Three more hits take health from 4 to 1 with no death and no event. The fourth reaches
        // zero, raises onPlayerDeath once and records a single LevelFinish event whose second
        // value is "Fail".
        for (int i = 0; i < 3; i++)
        {
            p.Hero.OnHit();
        }
        Assert.Equal(0, deaths);
        Assert.Empty(SyranexAPIEvents.Instance.Events);
        p.Hero.OnHit();
        Assert.Equal(1, deaths);
        SyranexAPIEvents.SentEvent end = Assert.Single(SyranexAPIEvents.Instance.Events);
        Assert.Equal(SyranexAPIEvents.EventType.LevelFinish, end.Type);
        Assert.Equal("Fail", end.Values[1]);
        // After 16 s at zero health the count stays 0, so regeneration does not bring back a dead
        // player.
        EngineHost.Run(16f);
        Assert.Equal(0, p.Hero.Health);
    }

    [Fact]
    public void J7_GazeAtFireTaggedTargetShootsIt()
    {
        // The test keeps this material so it can see ShootLightTest recolour it red when the
        // weapon fires.
        Material light = new Material(Shader.Find("Standard"));
        PlayerRig p = Player(WeaponType.Pistol, r =>
        {
            ShootLightTest flash = r.Weapons[WeaponType.Pistol].gameObject.AddComponent<ShootLightTest>();
            flash.material = light;
            flash.ColorToChange = Color.red;
            r.Weapons[WeaponType.Pistol].View.shootTest = flash;
        });
        WeaponView view = p.Weapons[WeaponType.Pistol].View;
        Dummy target = Put(new Vector3(0, 1.7f, 4), "Zombie");
        int noises = 0;
        target.gameObject.AddComponent<SoundHitArea>().onHit += t => noises++;
        // There is no shot at 0.15 s but one by 0.25 s, so gaze firing waits an aim delay that
        // ends between those times.
        EngineHost.Run(0.15f);
        Assert.Empty(target.Shots);
        EngineHost.Run(0.1f);
        Assert.Equal(new[] { WeaponType.Pistol }, target.Shots);
        // One round has left the 17-round clip, and there was one hit noise, one muzzle particle
        // and the fire sound.
        Assert.Equal("16/17", p.Hud.AmmoText.text);
        Assert.Equal(1, noises);
        Assert.Equal(1, view.psList[0].particleCount);
        Assert.True(view.fire.isPlaying);
        Assert.Equal(Color.red, light.color);
    }

    [Fact]
    public void BurstWeaponFiresItsBurstAtInBurstIntervalThenWaitsShotsInterval()
    {
        Player(WeaponType.AutomaticRifle);
        Dummy target = Put(new Vector3(0, 1.7f, 4), "Zombie");
        // The cumulative times are 0.27, 0.37, 0.47, 1.58 and 1.68 s, and they expect 1, 2, 3, 3
        // and 4 hits. That is a burst of three shots 0.1 s apart, a pause, and the first shot of
        // the next burst.
        float[] times = { 0.27f, 0.1f, 0.1f, 1.11f, 0.1f };
        int[] shots = { 1, 2, 3, 3, 4 };
        for (int i = 0; i < times.Length; i++)
        {
            EngineHost.Run(times[i]);
            Assert.Equal(shots[i], target.Shots.Count);
        }
    }

    [Fact]
    public void Fire1DuringTheAimDelayTakesThePlaceOfThatShot()
    {
        Player();
        Dummy target = Put(new Vector3(0, 1.7f, 4), "Zombie");
        // Fire1 is pressed 0.1 s into the aim delay, and the next check still sees one hit, not
        // one extra next to the gaze shot. A second hit only shows up by the later check.
        EngineHost.Run(0.1f);
        Press("Fire1");
        EngineHost.Run(0.1f);
        Assert.Single(target.Shots);
        EngineHost.Run(0.2f);
        Assert.Equal(2, target.Shots.Count);
    }

    [Fact]
    public void PressingAgainMidBurstKeepsOneBurstRunning()
    {
        Player(WeaponType.AutomaticRifle);
        Dummy target = Put(new Vector3(0, 1.7f, 4), "Untagged");
        // Pressing down, up and down on consecutive frames presses again during the burst. Six
        // hits after 0.45 s is the count expected when one burst sequence keeps running rather
        // than a second starting beside it.
        foreach (bool down in new[] { true, false, true })
        {
            EngineHost.SetButton("Fire1", down);
            EngineHost.Frame();
        }
        EngineHost.Run(0.45f);
        Assert.Equal(6, target.Shots.Count);
    }

    [Fact]
    public void Fire1EmptiesClipWhichReloadsForReloadTimeThenIsFull()
    {
        PlayerRig p = Player(WeaponType.Rifle);
        WeaponView view = p.Weapons[WeaponType.Pistol].View;
        // Five presses empty the rifle's five-round clip. The HUD shows "R" while reloading, and
        // one particle is emitted per shot.
        for (int i = 0; i < 5; i++)
        {
            Press("Fire1");
        }
        Assert.Equal(5, view.psList[0].particleCount);
        Assert.Equal("R", p.Hud.AmmoText.text);
        Assert.True(view.reload.isPlaying);
        // The HUD still shows "R" at 0.85 s and shows "5/5" after 1.05 s, so the reload time falls
        // between the two, and the reload sound has stopped by then.
        EngineHost.Run(0.85f);
        Assert.Equal("R", p.Hud.AmmoText.text);
        EngineHost.Run(0.2f);
        Assert.Equal("5/5", p.Hud.AmmoText.text);
        Assert.False(view.reload.isPlaying);
        // Reload on a full clip changes nothing. Reload after one shot starts a reload, so the
        // next Fire1 leaves "R" and emits no particle: 5 + 1 = 6.
        p.Hero.Reload();
        EngineHost.Frame();
        Assert.Equal("5/5", p.Hud.AmmoText.text);
        Press("Fire1");
        Assert.Equal("4/5", p.Hud.AmmoText.text);
        p.Hero.Reload();
        Press("Fire1");
        Assert.Equal("R", p.Hud.AmmoText.text);
        Assert.Equal(6, view.psList[0].particleCount);
    }

    [Fact]
    public void J8_JoystickBPunchesAlongGazeThenWaitsCooldown()
    {
        Player();
        Dummy target = Put(new Vector3(0, 1.7f, 1.5f), "Untagged");
        PressB();
        Assert.Equal(new[] { WeaponType.Punch }, target.Shots);
        // A second B at 0.8 s is ignored and a third at 1.1 s lands, so the punch cooldown lies
        // between those times.
        EngineHost.Run(0.8f);
        PressB();
        Assert.Single(target.Shots);
        EngineHost.Run(0.3f);
        PressB();
        Assert.Equal(2, target.Shots.Count);
    }

    [Fact]
    public void J9_NearestSightTriggerGetsFocusAndViewTagGetsOnView()
    {
        PlayerRig p = Player();
        int ui = LayerMask.NameToLayer("UI");
        // Trigger 0 is 5 m ahead on the UI layer and trigger 1 is 3 m ahead on Default, both at
        // eye height 1.7.
        BaseSightTrigger[] triggers = new BaseSightTrigger[2];
        for (int i = 0; i < 2; i++)
        {
            triggers[i] = Make("Sight" + i, go =>
            {
                go.layer = i == 0 ? ui : 0;
                go.transform.position = new Vector3(0, 1.7f, 5 - 2 * i);
                go.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.1f);
            }).AddComponent<BaseSightTrigger>();
        }
        // Only the nearer trigger takes focus. 2.95 is the front face of trigger 1, whose
        // 0.1-thick collider is centred at z 3.
        EngineHost.Frame();
        Assert.True(triggers[1].Focus);
        Assert.False(triggers[0].Focus);
        Assert.Equal(2.95f, p.Eye.crosshairGo.transform.localPosition.z, 3);

        List<GameObject> viewers = new List<GameObject>();
        p.Eye.interestedViewTags.Add("Finish");
        Make("Viewed", go =>
        {
            go.tag = "Finish";
            go.transform.position = new Vector3(4, 1.7f, 0);
            go.AddComponent<BoxCollider>();
            go.AddComponent<ObjectViewTrigger>().triggerList.Add(viewers.Add);
        });
        // Turning the head 90° to +x moves the gaze off trigger 1 and onto the Finish-tagged box
        // at x 4, which passes the head object to its trigger list. 3.5 is that box's near face: 4
        // - 0.5.
        p.Head.rotation = Quaternion.Euler(0, 90, 0);
        EngineHost.Frame();
        Assert.False(triggers[1].Focus);
        Assert.Equal(new[] { p.Head.gameObject }, viewers);
        Assert.Equal(3.5f, p.Eye.crosshairGo.transform.localPosition.z, 3);
    }

    [Fact]
    public void J10_SpaceSlowsTimeAndSoundsForTheKillsBudget()
    {
        PlayerRig p = Player();
        AudioSource sound = p.Weapons[WeaponType.Pistol].View.fire;
        Material sprite = p.SlowTime.GetComponent<SpriteRenderer>().material;
        // The test adds two kills' worth of slow time. Space held for one frame starts it, setting
        // timeScale and the fire sound's pitch to 0.1.
        p.Hero.AddSlowTime();
        p.Hero.AddSlowTime();
        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.Frame();
        EngineHost.SetKey(KeyCode.Space, false);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.Equal(0.1f, sound.pitch);
        // The overlay alpha is above 0.9 early on and fades into 0.1–0.5 near the end. The budget
        // runs out between 0.5 s and 0.65 s, and then timeScale, pitch and alpha all return to
        // normal.
        EngineHost.Run(0.3f);
        Assert.True(sprite.color.a > 0.9f);
        EngineHost.Run(0.2f);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.InRange(sprite.color.a, 0.1f, 0.5f);
        EngineHost.Run(0.15f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, sound.pitch);
        Assert.Equal(0f, sprite.color.a);
    }

    [Fact]
    public void SlowTimeBudgetAddsUpPerKillAndIsSpentOnlyWhileSlowed()
    {
        PlayerRig p = Player();
        Joystick();
        EngineHost.Frame();
        // After three kills, Button8 is held 0.4 s (slowed), released (normal at once), and held
        // again after 1 s at normal speed. It stays slowed for 0.4 s more and ends within 0.15 s,
        // so the budget drains only while time is slowed.
        for (int i = 0; i < 3; i++)
        {
            p.Hero.AddSlowTime();
        }
        EngineHost.SetButton("Button8", true);
        EngineHost.Run(0.4f);
        Assert.Equal(0.1f, Time.timeScale);
        EngineHost.SetButton("Button8", false);
        EngineHost.Frame();
        Assert.Equal(1f, Time.timeScale);
        EngineHost.Run(1f);
        EngineHost.SetButton("Button8", true);
        EngineHost.Run(0.4f);
        Assert.Equal(0.1f, Time.timeScale);
        EngineHost.Run(0.15f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PausedFrameCountsAsStandingStill()
    {
        // moveSound is a fresh AudioSource. A frame with timeScale 0 must leave it stopped, as if
        // the player stood still.
        PlayerRig p = Player(WeaponType.Pistol, r => r.Hero.moveSound = Scenes.Sound(r.Hero.gameObject, 1f));
        Time.timeScale = 0;
        EngineHost.Frame();
        Assert.False(p.Hero.moveSound.isPlaying);
    }

    [Fact]
    public void J11_AxesMoveRelativeToGazeAndRightStickTurnsWeaponThenPlayer()
    {
        Joystick();
        PlayerRig p = Player();
        // The head is yawed 90° to +x, so Horizontal 1 for 1 s moves the hero 2 units toward -z
        // (the gaze's right side) with no drift in x.
        p.Head.localRotation = Quaternion.Euler(0, 90, 0);
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.Run(1f);
        EngineHost.SetAxis("Horizontal", 0);
        Assert.Equal(-2f, p.Hero.transform.position.z, 1);
        Assert.Equal(0f, p.Hero.transform.position.x, 3);

        // Axis3 held for 1 s turns the weapon holder 20° locally and the hero 40° in world yaw.
        EngineHost.SetAxis("Axis3", 1);
        EngineHost.Run(1f);
        Assert.Equal(20f, p.Holder.transform.localEulerAngles.y, 1);
        Assert.Equal(40f, p.Hero.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void LockersBlockTheirAxisSlowAimFollowsAndModeButtonsSwitch()
    {
        Joystick();
        PlayerRig p = Player(WeaponType.Pistol, r => r.Hero.gameObject.AddComponent<ChangeInputTypes>());
        Transform weapon = p.Holder.transform;
        SlowAimModeController aim = weapon.parent.GetComponent<SlowAimModeController>();
        // With the left axis locked, the move axes leave the hero at the origin, but Axis3 still
        // turns the weapon past 5°.
        p.Move.AddLocker(MoveController.Loker.LockLeftAxis);
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.SetAxis("Vertical", 1);
        EngineHost.SetAxis("Axis3", 1);
        EngineHost.Run(0.1f);
        EngineHost.SetAxis("Horizontal", 0);
        Assert.Equal(Vector3.zero, p.Hero.transform.position);
        float yaw = weapon.localEulerAngles.y;
        Assert.True(yaw > 5);
        p.Move.RemoveLocker(MoveController.Loker.LockLeftAxis);
        // Swapping to a right-axis lock frees movement, so the hero reaches z -1 in 0.5 s, while
        // the weapon's yaw stays exactly where it was.
        p.Move.AddLocker(MoveController.Loker.LockRightAxis);
        EngineHost.Run(0.5f);
        EngineHost.SetAxis("Vertical", 0);
        Assert.Equal(-1f, p.Hero.transform.position.z, 1);
        Assert.Equal(yaw, weapon.localEulerAngles.y);

        // With the head turned 90°, the slow-aim pivot reaches a world yaw of 45° within 0.5 s.
        p.Head.localRotation = Quaternion.Euler(0, 90, 0);
        EngineHost.Run(0.5f);
        Assert.Equal(45f, aim.transform.eulerAngles.y, 0);
        // The mode buttons: Input_3 top right, Input_4 bottom left, Input_2 top left.
        Click(1850, 1050);
        // The top-right click turns slow aim off and resets its pivot to 0. The bottom-left click
        // then sets goToWeaponDirrection, and the top-left click turns slow aim back on and clears
        // that flag.
        Assert.False(aim.enabled);
        Assert.Equal(0f, aim.transform.eulerAngles.y);
        Click(50, 25);
        Assert.True(p.Move.goToWeaponDirrection);
        Click(50, 1050);
        Assert.True(aim.enabled);
        Assert.False(p.Move.goToWeaponDirrection);
    }
}
