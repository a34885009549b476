// The start: the host's part that the engine would do for the six scripts. It lays out the scenes in
// code (placeholders, no art), runs the frames, takes typed commands and prints what a screen would
// show. The game's rules all run in src/.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    static void Main(string[] args)
    {
        // The device: an Android phone with a gyroscope.
        Application.platform = RuntimePlatform.Android;
        SystemInfo.supportsGyroscope = true;
        // With no arguments only the usage line is printed; nothing is laid out and no frame runs.
        if (args.Length == 0)
        {
            System.Console.WriteLine("usage: 3D | AR | VR | Planet N");
            return;
        }
        // Open builds the scene and runs its first frame, so the first View already shows the
        // state after Start has run.
        Open(args);
        System.Console.Write(View());
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            // Blank or all-space lines are skipped, with no echo and no new view.
            if (line.Trim() == "") continue;
            System.Console.WriteLine("> " + line.Trim());
            // The scene's first object before the command. If the command made Engine.Load run,
            // that object is destroyed, and its bool conversion then gives false.
            GameObject shown = Engine.objects.Count > 0 ? Engine.objects[0] : null;
            // A known word without its number, as "wait", fails on w[1] with
            // IndexOutOfRangeException. A number that won't parse, as "wait x", or an unknown word
            // fails with FormatException. Both print the command list and then the view.
            try
            {
                Run(line);
                // A scene loaded by the command is first seen after its first frame.
                if (shown != null && !shown) Engine.Frame();
            }
            catch (System.Exception e) when (e is System.FormatException || e is System.IndexOutOfRangeException)
            {
                System.Console.WriteLine("commands: wait S, click, jump, keys H V S, stick H V S, gyro Y S, trigger, tilt, back, next");
            }
            System.Console.Write(View());
        }
    }

    /// <summary>"3D", "AR" or "VR" starts a round; "Planet", "N" opens the planet view on planet N.</summary>
    public static void Open(params string[] args)
    {
        // Must be set before Load, which calls it to build the named scene.
        Engine.layout = Layout;
        if (args[0] == "Planet")
        {
            // PlayerPrefs is left in place by Engine.Load, so the value is still there once the
            // new scene is up.
            PlayerPrefs.SetInt("Planet", int.Parse(args[1]));
            Engine.Load("SinglePlanet");
        }
        else
        {
            // Layout reads this back, and only "VR" gets the Cardboard layout; "3D", "AR" or any
            // other word gets the flat one.
            PlayerPrefs.SetString("GameMode", args[0]);
            Engine.Load("GameScene");
        }
        // One frame, so every behaviour in the new scene has had Start before anything is shown.
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Runs of spaces give no empty words, so "keys  1 0  2" reads as keys, 1, 0, 2.
        string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // InvariantCulture makes "0.5" parse the same under any machine locale.
        float a(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "wait": frames(a(1)); break;
            // Engine.Frame clears the click, jump, trigger, tilt and back flags at its end, so
            // each of these commands is seen by exactly one frame.
            case "click": Input.mouseButtonDown = true; Engine.Frame(); break;
            case "jump": CrossPlatformInputManager.buttonDown = "Jump"; Engine.Frame(); break;
            case "keys": hold(Input.axes, a(1), a(2), a(3)); break;
            case "stick": hold(CrossPlatformInputManager.axes, a(1), a(2), a(3)); break;
            case "gyro":
                // Only the y rate is set, for the given seconds, and it is then put back to zero
                // so the turning stops.
                Input.gyro.rotationRateUnbiased = new Vector3(0, a(1), 0);
                frames(a(2));
                Input.gyro.rotationRateUnbiased = new Vector3();
                break;
            case "trigger": Cardboard.SDK.Triggered = true; Engine.Frame(); break;
            case "tilt": Cardboard.SDK.Tilted = true; Engine.Frame(); break;
            case "back": Input.keyUp = KeyCode.Escape; Engine.Frame(); break;
            case "next":
                // Find gives null while the flat menu or one of its parents is inactive, and then
                // the command only runs a frame.
                GameObject next = GameObject.Find("Canvas/nonVRMenu/btnNext");
                if (next) next.GetComponent<Button>().onClick();
                Engine.Frame();
                break;
            default: throw new System.FormatException();
        }
    }

    static void frames(float seconds)
    {
        // Seconds become whole frames of 1/60 s. For "wait 0.5", Round(30) gives 30 frames;
        // anything under half a frame, or negative, runs none.
        for (int i = (int)System.Math.Round(seconds / Time.deltaTime); i > 0; i--) Engine.Frame();
    }

    static void hold(Dictionary<string, float> axes, float horizontal, float vertical, float seconds)
    {
        // Both axes stay held for the whole wait. Clear then drops every key, so GetAxis gives 0
        // from the next frame on.
        axes["Horizontal"] = horizontal;
        axes["Vertical"] = vertical;
        frames(seconds);
        axes.Clear();
    }

    public static string View()
    {
        StringBuilder s = new StringBuilder($"[{Engine.sceneName} at {Time.time:0.00} s]\n");
        foreach (RotateCamera look in Object.FindObjectsOfType<RotateCamera>())
        {
            Vector3 e = look.transform.rotation.eulerAngles;
            // Both angles go through signed into -180..180. Pitch is negated because a positive x
            // angle turns forward downwards, so looking up reads positive. The format's third
            // section prints a value such as -0.3 as "0", not "-0".
            s.Append($"{look.name}: yaw {signed(e.y):0;-0;0} pitch {-signed(e.x):0;-0;0}\n");
            foreach (EnemyScript enemy in Object.FindObjectsOfType<EnemyScript>())
            {
                Vector3 d = enemy.transform.position - look.transform.position;
                // Atan2(d.x, d.z) is the enemy's direction from +z toward +x, and subtracting the
                // yaw makes it relative to the view. For example, an enemy at (10, 1, 0) seen from
                // (0, 1, 0) has bearing 90 at yaw 0 and bearing 0 at yaw 90.
                float bearing = signed((float)(System.Math.Atan2(d.x, d.z) * 180 / System.Math.PI) - e.y);
                s.Append($"  {enemy.tag} at {Vector3.Distance(enemy.transform.position, look.transform.position):0.0} bearing {bearing:0;-0;0}\n");
            }
        }
        // Only texts on active objects are found, and disabled ones are dropped as well.
        foreach (Text t in Object.FindObjectsOfType<Text>())
            if (t.enabled) s.Append($"{t.name}: \"{t.text}\" {colour(t.color)}\n");
        foreach (Button b in Object.FindObjectsOfType<Button>()) s.Append($"{b.name} shown\n");
        foreach (TextMesh t in Object.FindObjectsOfType<TextMesh>()) s.Append($"{t.name}: \"{t.text}\" {colour(t.color)}\n");
        foreach (SinglePlanet planet in Object.FindObjectsOfType<SinglePlanet>())
        {
            // Lists the indices of the AudioSources that are playing, in the order they were
            // added.
            s.Append($"{planet.name}: material {planet.GetComponent<Renderer>().material.name}, playing sound");
            AudioSource[] sounds = planet.GetComponents<AudioSource>();
            for (int i = 0; i < sounds.Length; i++)
                if (sounds[i].isPlaying) s.Append(" " + i);
            s.Append('\n');
        }
        return s.ToString();
    }

    /// <summary>
    /// Wraps any angle into -180..180, and 180 itself gives -180. For example, 350 gives (350 +
    /// 540) % 360 - 180 = -10. C# % keeps the dividend's sign, so -400 % 360 is -40; adding 540
    /// keeps the second % positive, and the result is -40.
    /// </summary>
    static float signed(float degrees) => (degrees % 360 + 540) % 360 - 180;

    /// <summary>
    /// Color has no Equals of its own, so its fields are compared exactly. Any colour other than
    /// exact red, green or yellow prints as white.
    /// </summary>
    static string colour(Color c) =>
        c.Equals(Color.red) ? "red" : c.Equals(Color.green) ? "green" : c.Equals(Color.yellow) ? "yellow" : "white";

    /// <summary>Lays out GameScene and the planet view; other scenes are not in the project and stay empty.</summary>
    public static void Layout(string scene)
    {
        // Any other scene name builds nothing, so the scene stays empty after Load.
        if (scene == "SinglePlanet") layoutPlanet();
        if (scene == "GameScene") layoutGame(PlayerPrefs.GetString("GameMode") == "VR");
    }

    static GameObject make(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject o = new GameObject(name) { tag = tag };
        if (parent)
        {
            o.transform.SetParent(parent.transform);
            // A child starts at its parent's world position, but later moves of the parent don't
            // carry it along.
            o.transform.position = parent.transform.position;
        }
        return o;
    }

    static T with<T>(GameObject o, int count = 1) where T : Component, new()
    {
        // Adds count components and returns the last. With count 3, the first two can only be
        // reached through GetComponents.
        for (int i = 1; i < count; i++) o.AddComponent<T>();
        return o.AddComponent<T>();
    }

    static GameObject enemyPrefab(float x, float z)
    {
        GameObject enemy = make("Enemy", tag: "enemy");
        enemy.transform.position = new Vector3(x, 1, z);
        with<EnemyScript>(enemy);
        with<Animator>(enemy);
        with<Collider>(enemy).radius = 1;
        with<AudioSource>(enemy, 3);
        with<ParticleSystem>(make("ParticleBurst", enemy));
        return enemy;
    }

    /// <summary>The turning head or camera, the player object, and the death particle and model under modelParent.</summary>
    static void player(GameObject head, GameObject mainPlayer, GameObject modelParent)
    {
        // Head and player both start at (0, 1, 0), the same height as the enemies.
        head.transform.position = mainPlayer.transform.position = new Vector3(0, 1, 0);
        with<RotateCamera>(head);
        with<AudioSource>(mainPlayer, 2);
        // modelParent is the head in VR and the player object in the flat layout.
        with<ParticleSystem>(make("PlayerDeadParticle", modelParent));
        make("PlayerModel", modelParent);
    }

    static Text text(string name, GameObject parent, string value = "")
    {
        Text t = with<Text>(make(name, parent));
        t.text = value;
        return t;
    }

    static void layoutGame(bool vr)
    {
        // The prefabs are assets: made first, then taken out of the scene.
        GameObject front = enemyPrefab(0, 10), right = enemyPrefab(10, 0), left = enemyPrefab(-10, 0), back = enemyPrefab(0, -10);
        // Clear only takes them out of the scene list without destroying them. Find and
        // FindObjectsOfType stop seeing them, but Instantiate can still copy them.
        Engine.objects.Clear();

        if (vr)
        {
            GameObject cardboard = make("CardboardMain", make("EnvironmentVR"));
            GameObject head = make("Head", cardboard);
            with<CardboardHead>(head);
            GameObject camera = make("Main Camera", head, "MainCamera");
            with<Camera>(camera);
            with<StereoController>(camera);
            make("Target", head).transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            player(head, make("MainPlayer", cardboard, "mainplayer"), head);
            GameObject menu = make("VRMenu", cardboard);
            // The menu is placed before its children are made, so each child takes (0, 1, 4), four
            // units ahead of the head.
            menu.transform.position = new Vector3(0, 1, 4);
            with<TextMesh>(make("txtScoreCV", menu));
            with<TextMesh>(make("txtScorePV", menu));
            GameObject next = make("btnNextV", menu);
            with<TextMesh>(next).text = "Play Again";
            // The default radius of 0.5 gives the gaze ray something to hit on Play Again.
            with<Collider>(next);
            with<Renderer>(next);
        }
        else
        {
            GameObject camera = make("Camera", make("Environment"), "MainCamera");
            with<Camera>(camera);
            GameObject mainPlayer = make("MainPlayer", camera, "mainplayer");
            // In the flat layout the camera itself gets RotateCamera, and the player, its child,
            // holds the model.
            player(camera, mainPlayer, mainPlayer);
            make("MobileSingleStickControl");
        }

        // The canvas is built in every mode, so the flat texts and menu exist in VR too.
        GameObject canvas = make("Canvas");
        text("txtTotalKilled", canvas, "Enemies Killed : 0");
        text("txtLife", canvas, "||||||||||||||||||||");
        // These names form the Canvas/nonVRMenu/btnNext path that the next command looks up.
        GameObject menuFlat = make("nonVRMenu", canvas);
        text("txtScoreC", menuFlat);
        text("txtScoreP", menuFlat);
        Button btnNext = with<Button>(make("btnNext", menuFlat));
        // The game sound is started during layout, before any frame runs.
        with<AudioSource>(make("GameSounds")).Play();

        GameObject scripts = make("Scripts");
        btnNext.onClick = with<backAndOtherScript>(scripts).btnPlayAgain;
        EnemyCreateScript spawner = with<EnemyCreateScript>(scripts);
        spawner.enemyPrefabFront = front;
        spawner.enemyPrefabRight = right;
        spawner.enemyPrefabLeft = left;
        spawner.enemyPrefabBack = back;
    }

    static void layoutPlanet()
    {
        GameObject planet = make("Planet");
        with<Renderer>(planet);
        Material[] materials = new Material[8];
        // Eight materials, Planet0 to Planet7, with one AudioSource added for each.
        for (int i = 0; i < materials.Length; i++) materials[i] = new Material { name = "Planet" + i };
        with<SinglePlanet>(planet).myMaterials = materials;
        with<AudioSource>(planet, materials.Length);
        with<SinglePlanetBack>(planet);
    }
}
