// The stand-in engine's host API (not part of the engine's API): what the example and the tests use
// to drive the engine stand-in. Run frames, build a scene's objects before they wake, make
// prefabs, feed input, set the machine's answers, and hear of level loads and quits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static string[] levels = new string[0];

        /// <summary>Raised when Application.LoadLevel takes effect (end of frame), with the level's name.</summary>
        public static event Action<string> LevelLoaded;

        /// <summary>Raised when the game calls Application.Quit (not in the editor).</summary>
        public static event Action QuitRequested;

        /// <summary>
        /// Runs one frame: input read, time advanced by deltaTime (scaled by Time.timeScale),
        /// physics step, Start of new scripts, Update, coroutines, LateUpdate, the engine's own
        /// components, OnGUI, the end-of-frame destroys, then a pending level load.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            EngineScene.RunFrame(deltaTime);
        }

        /// <summary>
        /// Runs frames of deltaTime until `seconds` of scaled time have passed (while
        /// Time.timeScale is 0, unscaled time is counted so that it ends).
        /// </summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            if (deltaTime <= 0f)
            {
                throw new ArgumentOutOfRangeException(nameof(deltaTime), "deltaTime must be positive.");
            }
            double elapsed = 0;
            while (elapsed + deltaTime * 1e-3 < seconds)
            {
                float scale = Time.timeScale;
                Frame(deltaTime);
                elapsed += scale > 0f ? (double)deltaTime * scale : deltaTime;
            }
        }

        /// <summary>
        /// Destroys everything (scene, DontDestroyOnLoad objects and prefabs; scripts get their
        /// OnDisable and OnDestroy), sets time back to 0 and timeScale to 1, clears input, drops a
        /// pending level load, sets loadedLevelName back to "", resets physics and reads the
        /// PlayerPrefs file again. The host's settings (levels, data path, language, platform,
        /// editor flag) and event handlers stay.
        /// </summary>
        public static void Reset()
        {
            EngineScene.Reset();
            Time.Reset();
            Input.Reset();
            Application.loadedLevelName = "";
            Physics.EngineReset();
            PlayerPrefs.Reload();
        }

        /// <summary>
        /// Runs `build`. Objects created and components added inside it do not wake until it
        /// returns; then every component of an active object wakes (Awake, then OnEnable) in the
        /// order the components were created. This is how a scene load sets fields before Awake.
        /// </summary>
        public static void Build(Action build)
        {
            EngineScene.Build(build);
        }

        /// <summary>
        /// A new GameObject outside the scene: its components never run, finds and physics do not
        /// see it; Instantiate of it puts an active copy into the scene. Children put under it
        /// belong to the prefab too.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefabRoot = true;
            return go;
        }

        /// <summary>
        /// The animator controller asset's setting: the layers whose IK pass is on. Each frame after
        /// the animator's update the engine sends OnAnimatorIK(layer) for each of them to the scripts
        /// on the animator's object; no layers turns the pass off.
        /// </summary>
        public static void SetIKPass(Animator animator, params int[] layers)
        {
            animator.ikLayers = layers ?? new int[0];
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
        }

        /// <summary>A virtual button such as "Fire1" or "Jump".</summary>
        public static void SetButton(string buttonName, bool down)
        {
            Input.SetButton(buttonName, down);
        }

        /// <summary>An axis such as "Horizontal" or "Mouse X"; it keeps the value until set again.</summary>
        public static void SetAxis(string axisName, float value)
        {
            Input.SetAxis(axisName, value);
        }

        /// <summary>Mouse button 0 is the left one.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            Input.SetMouseButton(button, down);
        }

        /// <summary>In pixels, y counted from the bottom of the screen.</summary>
        public static Vector3 MousePosition
        {
            get { return Input.mousePosition; }
            set { Input.mousePosition = value; }
        }

        public static Vector3 Acceleration
        {
            get { return Input.hostAcceleration; }
            set { Input.hostAcceleration = value; }
        }

        public static Quaternion GyroAttitude
        {
            get { return Input.GyroAttitude; }
            set { Input.SetGyroAttitude(value); }
        }

        /// <summary>
        /// The build's level list: Application.loadedLevel is the loaded level's index in it. When
        /// it is not empty, loading a level not in it fails as in the engine. Empty by default.
        /// </summary>
        public static string[] Levels
        {
            get { return levels; }
            set { levels = value ?? new string[0]; }
        }

        /// <summary>
        /// Where Application.persistentDataPath points (null: the GAME_PERSISTENT_DATA_PATH
        /// environment variable, else a folder under the temp directory). Setting it reads the
        /// PlayerPrefs file found there.
        /// </summary>
        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
            set
            {
                Application.hostDataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static SystemLanguage SystemLanguage
        {
            get { return Application.systemLanguage; }
            set { Application.hostLanguage = value; }
        }

        public static RuntimePlatform Platform
        {
            get { return Application.platform; }
            set { Application.hostPlatform = value; }
        }

        public static bool IsEditor
        {
            get { return Application.isEditor; }
            set { Application.hostIsEditor = value; }
        }

        /// <summary>Every game object of the current scene that is not destroyed (active or not), prefabs excluded.</summary>
        internal static IEnumerable<GameObject> SceneObjects
        {
            get { return EngineScene.SceneObjects(); }
        }

        internal static void RaiseLevelLoaded(string name)
        {
            LevelLoaded?.Invoke(name);
        }

        internal static void RaiseQuitRequested()
        {
            QuitRequested?.Invoke();
        }
    }
}
