/*
 * Checks the joystick mapping file, the joystick setup steps, the tutorial's stick patterns, HUD
 * widgets, score text and ammo storage, all through EngineHost's simulated axes, buttons, time and
 * PlayerPrefs. Components are built with Make so their fields are wired before they wake.
 * EngineHost.Reset between two builds acts as a restart: the mapping file and PlayerPrefs written
 * before it are read back after it. Stick sets both stick pairs and runs a frame, so each call is
 * one input sample.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XmlUtil;
using Xunit;
using Key = JoysticController.buttonAndAxisKeys;
using Step = SettingsJoystickInput.StackButtonSettings;

public class InputAndHudTests : GameTest
{
    /// <summary>
    /// Lives in the temporary folder GameTest gives EngineHost as its persistent data path, so each
    /// test starts without a mapping file.
    /// </summary>
    private string MapFile => Path.Combine(DataPath, "JoysticButtonsAndAxis.sv");

    private static JoysticController Pad()
    {
        return Make("Joystick", go => go.AddComponent<JoysticController>()).GetComponent<JoysticController>();
    }

    /// <summary>
    /// Axes 1 and 3 take x and axes 2 and 4 take y, which covers the default mapping's move and aim
    /// axes alike.
    /// </summary>
    private static void Stick(float x, float y)
    {
        EngineHost.SetAxis("Axis1", x);
        EngineHost.SetAxis("Axis3", x);
        EngineHost.SetAxis("Axis2", y);
        EngineHost.SetAxis("Axis4", y);
        EngineHost.Frame();
    }

    private static JoysticPattern Running(JoysticRandomPaterns tutorial)
    {
        // Single throws unless exactly one pattern is enabled, so each call also checks that the
        // tutorial runs one pattern at a time.
        return tutorial.patterns.Single(p => p.enabled);
    }

    private static MoveController.Loker LockOf(JoysticPattern pattern)
    {
        // A left-axis pattern is expected to lock MoveController's left axis, a right-axis pattern
        // its right axis.
        return ((JoysticLeftRightPattern)pattern).axis == JoysticLeftRightPattern.Axis.left
            ? MoveController.Loker.LockLeftAxis
            : MoveController.Loker.LockRightAxis;
    }

    private static TaskUI Panel()
    {
        return Make("Task", go =>
        {
            TaskUI task = go.AddComponent<TaskUI>();
            task.taskText = go.AddComponent<TextMesh>();
            task.restartButton = Scenes.Child(go.transform, "Restart", Vector3.zero);
            // Restart starts hidden so SetFinishText can be seen showing it.
            task.restartButton.SetActive(false);
        }).GetComponent<TaskUI>();
    }

    private static AmmoStorage Storage(bool usePrefs, params AmmoStorage.AmmoType[] types)
    {
        return Make("Ammo", go =>
        {
            AmmoStorage storage = go.AddComponent<AmmoStorage>();
            storage.usePlayerPrefs = usePrefs;
            // Every listed type starts at 10, the count kept when prefs are not used.
            storage.list = types.Select(t => new AmmoStorageItem { type = t, count = 10 }).ToList();
        }).GetComponent<AmmoStorage>();
    }

    [Fact]
    public void J12_MappingFromFileReachesDelegatesEachFrame()
    {
        // The first pad saves a custom mapping, then Reset drops it, so the second pad can learn
        // that mapping only from the file.
        JoysticController saved = Pad();
        saved.inputButtonsAndAxis = new Dictionary<Key, string> { { Key.LeftRightMove, "Axis5" }, { Key.UpDownAim, "Axis9" }, { Key.Fire, "Button3" } };
        saved.Save();
        EngineHost.Reset();
        JoysticController pad = Pad();
        float x = 0, aim = 0;
        int down = 0, up = 0;
        pad.onAxisLX += f => x = f;
        pad.onAxisY += f => aim = f;
        pad.onFireDownKey += () => down++;
        pad.onFireUpKey += () => up++;
        // Axis1 holds 0.2 only to differ from Axis5: with left-right move mapped to Axis5,
        // onAxisLX must report 0.7.
        EngineHost.SetAxis("Axis1", 0.2f);
        EngineHost.SetAxis("Axis5", 0.7f);
        EngineHost.SetAxis("Axis9", -0.4f);
        EngineHost.SetButton("Button3", true);
        EngineHost.Frame();
        // Pressing Button3 raises the fire-down event once and no fire-up event.
        Assert.Equal((0.7f, -0.4f, 1, 0), (x, aim, down, up));
        // Releasing the button raises fire-up once, leaves fire-down at 1, and x follows Axis5 to
        // -1.
        EngineHost.SetAxis("Axis5", -1f);
        EngineHost.SetButton("Button3", false);
        EngineHost.Frame();
        Assert.Equal((-1f, 1, 1), (x, down, up));
    }

    /// <summary>
    /// null writes no file; the other case writes truncated XML.
    /// </summary>
    [Theory]
    [InlineData(null)]
    [InlineData("<InputJoystic><keys>")]
    public void MissingOrCorruptMappingFallsBackToDefaultAndWritesIt(string content)
    {
        if (content != null)
        {
            File.WriteAllText(MapFile, content);
        }
        JoysticController pad = Pad();
        EngineHost.Frame();
        // The default mapping both cases must fall back to.
        var expected = new Dictionary<Key, string>
        {
            { Key.ForwardBackMove, "Axis2" }, { Key.LeftRightMove, "Axis1" }, { Key.UpDownAim, "Axis4" },
            { Key.LeftRightAim, "Axis3" }, { Key.Fire, "Button7" }, { Key.TimeTrigger, "Button8" },
        };
        Assert.Equal(expected, pad.inputButtonsAndAxis);
        // Reads the written file back as InputJoystic and zips its parallel key and value lists
        // into a dictionary.
        var written = XmlUtility.XmlStr2Obj<JoysticController.InputJoystic>(File.ReadAllText(MapFile));
        Assert.Equal(expected, written.keys.Zip(written.values).ToDictionary(p => p.First, p => p.Second));
    }

    [Fact]
    public void J13_SettingsButtonOpensSetupAndButtonsStackSavesBindings()
    {
        PlayerRig player = null;
        SightSwitch button = null;
        SettingsJoystickInput settings = null;
        JoysticController pad = null;
        GameObject vizual = null;
        EngineHost.Build(() =>
        {
            pad = new GameObject("Joystick").AddComponent<JoysticController>();
            player = Scenes.Player(Vector3.zero);
            HideoutRig hideout = Scenes.Hideout(player);
            // Built by hand the same way as a gaze switch: UI layer, a thin panel collider and an
            // animator.
            GameObject target = Scenes.Child(null, "ControllerSettings", new Vector3(0, 1.7f, -3));
            target.layer = LayerMask.NameToLayer("UI");
            target.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.1f);
            target.AddComponent<Animator>();
            button = target.AddComponent<SightSwitch>();
            vizual = new GameObject("JoystickVizual");
            GameObject firePicture = Scenes.Child(vizual.transform, "Fire", Vector3.zero);
            firePicture.AddComponent<SpriteRenderer>();
            settings = vizual.AddComponent<SettingsJoystickInput>();
            settings.jController = pad;
            settings.joysticVizual = vizual;
            settings.text = new GameObject("Prompt").AddComponent<TextMesh>();
            // Two steps: an axis step for left-right move with a rightward MoveCoef, then the fire
            // button.
            settings.ButtonsStack = new List<Step>
            {
                new Step { Button = Key.LeftRightMove, axis = true, MoveCoef = Vector3.right, picture = Scenes.Child(vizual.transform, "Stick", Vector3.zero), text = "Move right" },
                new Step { Button = Key.Fire, picture = firePicture, text = "Press fire" },
            };
            hideout.Controller.ChangeSettingControllerButton = button;
            hideout.Controller.ControllerSettings = settings;
        });
        // Gazes at the settings button and ends its fill by playing Active, then checks that the
        // joystick setup started and the button turned off.
        player.Head.LookAt(button.transform);
        EngineHost.Run(1f);
        button.GetComponent<Animator>().Play("Active");
        EngineHost.Run(0.2f);
        Fibrum.Input.JoystickSetup setup = FibrumInput.joystickSetupGO;
        Assert.True(setup.Started);
        Assert.Equal(new FibrumInput.Axis?[] { FibrumInput.Axis.Vertical1, FibrumInput.Axis.Horizontal1, null }, setup.Controls.Select(c => c.Axis));
        Assert.Equal(FibrumInput.Button.A, setup.Controls[2].Button);
        Assert.False(button.Active);

        // Axis6 at -0.8 completes the axis step, and the prompt switches to Ready to next button.
        EngineHost.SetAxis("Axis6", -0.8f);
        EngineHost.Frame();
        Assert.Equal("Ready to next button", settings.text.text);
        // With the axis released, 1.6 s moves the prompt on to the fire step's text.
        EngineHost.SetAxis("Axis6", 0f);
        EngineHost.Run(1.6f);
        Assert.Equal("Press fire", settings.text.text);
        // A Button5 press binds Fire; another 1.6 s ends setup with Finish and hides the joystick
        // visual.
        EngineHost.SetButton("Button5", true);
        EngineHost.Frame();
        EngineHost.Run(1.6f);
        Assert.Equal("Finish", settings.text.text);
        Assert.False(vizual.activeSelf);
        // The mapping holds just the two stepped keys, none of the defaults.
        var expected = new Dictionary<Key, string> { { Key.LeftRightMove, "Axis6" }, { Key.Fire, "Button5" } };
        Assert.Equal(expected, pad.inputButtonsAndAxis);
        // A fresh pad after Reset reads the same two bindings from the file.
        EngineHost.Reset();
        pad = Pad();
        EngineHost.Frame();
        Assert.Equal(expected, pad.inputButtonsAndAxis);
    }

    [Fact]
    public void J14_RandomPatternLocksShowsAcceptsMovesInOrderAndStartsNext()
    {
        PlayerRig player = null;
        VagonDemo vagon = null;
        JoysticRandomPaterns tutorial = null;
        GameObject stick = null, shown = null;
        EngineHost.Build(() =>
        {
            new GameObject("Joystick").AddComponent<JoysticController>();
            player = Scenes.Player(Vector3.zero);
            stick = new GameObject("DemoStick");
            shown = new GameObject("DemoJoystick");
            vagon = new GameObject("Vagon").AddComponent<VagonDemo>();
            // Normal speed 2; each round drops it to 0.5 and expects a finished pattern to restore
            // 2.
            vagon.speed = 2;
            tutorial = new GameObject("Tutorial").AddComponent<JoysticRandomPaterns>();
            tutorial.vagonDemo = vagon;
            tutorial.patterns = new List<JoysticPattern>();
            foreach (var axis in new[] { JoysticLeftRightPattern.Axis.left, JoysticLeftRightPattern.Axis.right })
            {
                JoysticLeftRightPattern pattern = new GameObject("Pattern" + axis).AddComponent<JoysticLeftRightPattern>();
                pattern.enabled = false;
                pattern.axis = axis;
                pattern.MoveController = player.Move;
                pattern.joysticToMove = stick;
                pattern.joyscticToShow = shown;
                pattern.PatternConditionals = new List<JoysticLeftRightPattern.Condional> { JoysticLeftRightPattern.Condional.right, JoysticLeftRightPattern.Condional.up };
                tutorial.patterns.Add(pattern);
            }
        });
        // Two frames let the tutorial start one pattern, which locks only its own axis.
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.Equal(new[] { LockOf(Running(tutorial)) }, player.Move.lockers);
        // 0.15 s into the demo the stick sits at local x -0.3 and the demo joystick is shown.
        EngineHost.Run(0.15f);
        Assert.Equal(-0.3f, stick.transform.localPosition.x, 3);
        Assert.True(shown.activeSelf);
        // The next pattern is random: finish patterns until each one was followed by the other.
        var switched = new HashSet<JoysticPattern>();
        // Capped at 60 rounds; ends early once both patterns have been seen handing over to the
        // other.
        for (int i = 0; i < 60 && switched.Count < 2; i++)
        {
            JoysticPattern running = Running(tutorial);
            // 0.7 s more hides the demo joystick before any input is given.
            EngineHost.Run(0.7f);
            Assert.False(shown.activeSelf);
            vagon.speed = 0.5f;
            // A partial push and a move out of order do not count.
            Stick(0.9f, 0);
            Stick(0, -1);
            Stick(1, 0);
            Assert.Equal(0.5f, vagon.speed);
            // y at -1 counts as up; this completes the sequence, and the release frame ends the
            // pattern, restoring speed 2 and locking the next pattern's axis.
            Stick(0, -1);
            Stick(0, 0);
            Assert.Equal(2f, vagon.speed);
            Assert.Equal(new[] { LockOf(Running(tutorial)) }, player.Move.lockers);
            // Records the finished pattern only when a different pattern has taken over.
            if (Running(tutorial) != running)
            {
                switched.Add(running);
            }
        }
        Assert.Equal(2, switched.Count);
    }

    [Fact]
    public void PatternWithoutDemoStickEndsAndReleasesItsAxis()
    {
        PlayerRig player = null;
        JoysticLeftRightPattern pattern = null;
        EngineHost.Build(() =>
        {
            new GameObject("Joystick").AddComponent<JoysticController>();
            player = Scenes.Player(Vector3.zero);
            // No demo stick, demo joystick or tutorial are set; the pattern still has to run from
            // StartPattern.
            pattern = new GameObject("Pattern").AddComponent<JoysticLeftRightPattern>();
            pattern.MoveController = player.Move;
            pattern.PatternConditionals = new List<JoysticLeftRightPattern.Condional> { JoysticLeftRightPattern.Condional.right };
        });
        int ends = 0;
        EngineHost.Frame();
        pattern.StartPattern(() => ends++);
        // One full right and a release end the pattern once and leave MoveController with no
        // locks.
        Stick(1, 0);
        Stick(0, 0);
        Assert.Equal(1, ends);
        Assert.Empty(player.Move.lockers);
    }

    [Fact]
    public void J15_HudShowsAmmoHealthReloadIconsBarsFlashAndAim()
    {
        PlayerRig player = null;
        IconState icons = null;
        BarSection bar = null;
        GUIHighLight flash = null;
        EngineHost.Build(() =>
        {
            player = Scenes.Player(Vector3.zero);
            icons = new GameObject("Icons").AddComponent<IconState>();
            icons.bulletIconPrefab = EngineHost.Prefab("Icon");
            bar = new GameObject("Bar").AddComponent<BarSection>();
            bar.black = Scenes.Child(bar.transform, "Black", Vector3.zero);
            bar.red = Scenes.Child(bar.transform, "Red", Vector3.zero);
            bar.yellow = Scenes.Child(bar.transform, "Yellow", Vector3.zero);
            bar.yellow.SetActive(false);
            bar.green = Scenes.Child(bar.transform, "Green", Vector3.zero);
            flash = new GameObject("Flash").AddComponent<GUIHighLight>();
            flash.textField = flash.gameObject.AddComponent<GUIText>();
            flash.defaultColor = Color.white;
            flash.highLightColor = Color.red;
        });
        // 0.6 s pass before any value is set.
        EngineHost.Run(0.6f);
        HUDManager hud = player.Hud;
        hud.SetAmmo(10, 20);
        hud.SetHealth(3, 10);
        flash.SetText("Wave 2");
        player.Aim.Shrink(1f, CircleAimAlphaController.StateAim.AfterShoot);
        bar.state = BarSection.State.Yellow;
        icons.SetValue(0);
        // Everything below is read 0.5 s after the values were set.
        EngineHost.Run(0.5f);
        Assert.Equal(("10/20", "3/10"), (hud.AmmoText.text, hud.HealthText.text));
        // Fill reads for 10/20 ammo and 3/10 health, compared to three decimals.
        Assert.Equal(0.51f, hud.AmmoFill.fillAmount, 3);
        Assert.Equal(0.31f, hud.HealthFill.fillAmount, 3);
        Assert.Equal(Color.red, flash.textColor);
        // Shrink(1, AfterShoot) has brought the aim to a scale near 0.5 after 0.5 s; 2.1 s later
        // it is zero.
        Assert.Equal(0.5f, player.Aim.transform.localScale.x, 1);
        // State Yellow shows only the yellow part, which started hidden, and hides the other
        // three.
        Assert.Equal(new[] { false, false, true, false }, new[] { bar.black, bar.red, bar.yellow, bar.green }.Select(g => g.activeSelf));
        // SetValue(0) still makes one icon from the prefab, hidden; SetValue(1) shows it.
        Assert.Equal(1, icons.transform.childCount);
        Assert.False(icons.transform.GetChild(0).gameObject.activeSelf);
        icons.SetValue(1);
        Assert.True(icons.transform.GetChild(0).gameObject.activeSelf);
        // DisplayReload puts R in the ammo text; the fill still reads 0.51 half a second in and
        // 0.99 after 2.1 s in all, past the 2 s reload.
        hud.DisplayReload(2f);
        Assert.Equal("R", hud.AmmoText.text);
        EngineHost.Run(0.5f);
        Assert.Equal(0.51f, hud.AmmoFill.fillAmount, 3);
        EngineHost.Run(1.6f);
        Assert.Equal(0.99f, hud.AmmoFill.fillAmount, 3);
        Assert.Equal(Color.white, flash.textColor);
        Assert.Equal(Vector3.zero, player.Aim.transform.localScale);
    }

    /// <summary>
    /// Cases: 0.4 shows the bar at fill 0.4; 1.5 clamps to fill 1 and hides it; 0 hides it; -0.5
    /// with disableParent hides the holder and leaves the bar shown at 1; -0.5 without it hides the
    /// bar at fill 0.
    /// </summary>
    [Theory]
    [InlineData(0.4f, true, 0.4f, true, true)]
    [InlineData(1.5f, true, 1f, false, true)]
    [InlineData(0f, true, 0f, false, true)]
    [InlineData(-0.5f, true, 1f, true, false)]
    [InlineData(-0.5f, false, 0f, false, true)]
    public void HealthBarClampsAndHidesAtFullEmptyOrBelow(float value, bool disableParent, float fill, bool shown, bool parentShown)
    {
        GameObject holder = Make("Bar");
        HealthBar bar = null;
        Make("Health", go =>
        {
            bar = go.AddComponent<HealthBar>();
            bar.disableParent = disableParent;
            bar.fill = Scenes.Child(go.transform, "Fill", Vector3.zero).AddComponent<SpriteRenderer>();
        }, holder.transform);
        bar.SetHealthCoefValue(value);
        Assert.Equal(fill, bar.fill.transform.localScale.x);
        Assert.Equal((shown, parentShown), (bar.gameObject.activeSelf, holder.activeSelf));
    }

    [Fact]
    public void J16_FinishTextSumsScoresStoresLastGameForStartText()
    {
        int before = PlayerState.Score;
        TaskUI panel = Panel();
        panel.zombiesKilled = 5;
        panel.headShots = 2;
        panel.grenadeKills = 1;
        // 1.5 s pass before the finish; the text reports them as Time: 1.5 sec.
        EngineHost.Run(1.5f, 0.25f);
        panel.SetFinishText();
        // Score lines give 5 + 6 + 1 = 12, which PlayerState.Score and the stored last game gain,
        // while Total and the later Killed show 8 = 5 + 2 + 1.
        Assert.Equal("Results. \nKilled: 5; Score: +5\nHeadshot: 2; Score: +6\nGranade kills: 1; Score: +1\nTotal: 8\nTime: 1.5 sec.", panel.taskText.text);
        Assert.True(panel.restartButton.activeSelf);
        Assert.Equal(before + 12, PlayerState.Score);
        Assert.Equal(before + 12, PlayerPrefs.GetInt("Score"));
        // After Reset a fresh panel reads the stored last game back; the best game then equals it
        // and b_score is 12.
        EngineHost.Reset();
        panel = Panel();
        panel.SetStartText();
        Assert.Equal("Last game.\nKilled: 8\nScore:12\nTime:1.5\n\nBest game.\nKilled: 8\nScore:12\nTime:1.5", panel.taskText.text);
        Assert.Equal(12, PlayerPrefs.GetInt("b_score"));
    }

    /// <summary>
    /// Best is stored at 20: a last score of 20 ties and keeps it, 25 replaces best score, kills
    /// and time with the last game's 25, 1 and 1.
    /// </summary>
    [Theory]
    [InlineData(20, false)]
    [InlineData(25, true)]
    public void BestScoreIsReplacedOnlyWhenBeaten(int last, bool replaced)
    {
        PlayerPrefs.SetInt("l_score", last);
        PlayerPrefs.SetInt("l_kills", 1);
        PlayerPrefs.SetFloat("l_time", 1f);
        PlayerPrefs.SetInt("b_score", 20);
        PlayerPrefs.SetInt("b_kills", 2);
        PlayerPrefs.SetFloat("b_time", 2f);
        TaskUI panel = Panel();
        panel.SetStartText();
        int kills = replaced ? 1 : 2;
        int score = replaced ? last : 20;
        // Time is printed equal to kills in both cases because each stored time matches its kills,
        // 1 and 2.
        Assert.EndsWith("Best game.\nKilled: " + kills + "\nScore:" + score + "\nTime:" + kills, panel.taskText.text);
        Assert.Equal((score, kills, (float)kills), (PlayerPrefs.GetInt("b_score"), PlayerPrefs.GetInt("b_kills"), PlayerPrefs.GetFloat("b_time")));
    }

    [Fact]
    public void J17_AmmoCountsLoadFromPrefsWhenEnabledAndSaveOnDestroy()
    {
        // Keys are the type name, a colon and count; b5_56 has 99 stored, but its storage does not
        // use prefs and keeps 10.
        PlayerPrefs.SetInt("b9:count", 40);
        PlayerPrefs.SetInt("b5_56:count", 99);
        AmmoStorage off = Storage(false, AmmoStorage.AmmoType.b5_56);
        // b9 loads its stored 40; s12, with nothing stored, keeps 10.
        AmmoStorage on = Storage(true, AmmoStorage.AmmoType.b9, AmmoStorage.AmmoType.s12);
        Assert.Equal(10, off.list[0].count);
        Assert.Equal(new[] { 40, 10 }, on.list.Select(i => i.count));
        on.list[1].count = 8;
        // Unity's Destroy takes effect at the end of the frame, when the storage saves both
        // counts, including s12 changed to 8.
        Object.Destroy(on.gameObject);
        EngineHost.Frame();
        Assert.Equal((40, 8), (PlayerPrefs.GetInt("b9:count"), PlayerPrefs.GetInt("s12:count")));
    }
}
