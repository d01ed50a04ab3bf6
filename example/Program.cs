// The start: does the engine's part for the game's scripts. It lays out the build's scenes, turns typed lines
// into keys, axes, contacts and button clicks, runs frames and prints a status line after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;

public static class Game
{
    /// <summary>
    /// Words are split on spaces, and everything after the first word is joined back as NAME or
    /// METHOD, so a name with spaces such as Enemy 1 still matches.
    /// </summary>
    const string usage = "Typed lines: frames N [KEY ...] [AXIS=VALUE ...] | hit NAME | touch NAME | click METHOD";
    /// <summary>
    /// These three arrays run in parallel: index i pairs a menu object's name with the GameSession
    /// field that receives the menu and the field that receives its button, and LayOut hides
    /// indices 2 and 3.
    /// </summary>
    static readonly string[] menuNames = { "Pause Menu", "Game Over Menu", "Confirmation Main Menu", "Confirmation Quit Game" };
    static readonly string[] menuFields = { "pauseMenu", "gameOverMenu", "confirmationMainMenu", "confirmationQuitGame" };
    static readonly string[] buttonFields = { "pauseMenuButtonActive", "gameOverMenuButtonActive", "mainMenuButtonActive", "quitGameButtonActive" };

    /// <summary>
    /// Set by the Application.quitting handler; it ends the input loop in Main and also cuts short
    /// a frames run already under way.
    /// </summary>
    public static bool quit;
    // What the current level holds, for the status line.
    public static GameObject ship, folder;
    /// <summary>
    /// These are assigned only when a level is laid out, so in a menu scene they keep whatever the
    /// last level left in them.
    /// </summary>
    public static GameObject[] menus;
    public static ParticleSystem[] lasers;
    public static Text score;
    public static Material water;

    /// <summary>
    /// The static constructor runs once per process, so repeated calls to Start, as the tests make,
    /// don't stack handlers; Engine.Reset leaves this event untouched.
    /// </summary>
    static Game() => Application.quitting += () => quit = true;

    static void Main()
    {
        Start();
        Console.WriteLine(usage);
        Console.WriteLine(Status());
        for (string line; !quit && (line = Console.ReadLine()) != null;)
            Console.WriteLine(Do(line));
    }

    public static void Start()
    {
        // Reset comes first, and layout is assigned before LoadScene because loading calls layout
        // at once to build scene 0, the Main Menu.
        Engine.Reset();
        quit = false;
        // Indices 0 and 1 are menu scenes and 2 upward are levels, which the buildIndex < 2 checks
        // in LayOut and Status rely on.
        SceneManager.scenes = new[] { "Main Menu", "Rules", "Level 1", "Level 2" };
        SceneManager.layout = LayOut;
        SceneManager.LoadScene(0);
    }

    public static string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var name = string.Join(" ", words.Skip(1));
        // Keys and axes last only for the line that names them; a key named again on the next line
        // is pressed anew, so GetKeyDown is true again.
        Input.ReleaseAll();
        switch (words.FirstOrDefault())
        {
            case "frames":
                // Word 1 is the frame count. InvariantCulture makes 0.5 parse with a dot on any
                // machine; a word without exactly one = is taken as a KeyCode name such as Space
                // or Escape.
                foreach (var word in words.Skip(2))
                {
                    var axis = word.Split('=');
                    if (axis.Length == 2)
                        Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
                    else
                        Input.Press(Enum.Parse<KeyCode>(word));
                }
                // Keys are pressed before the first frame and Engine.Frame clears presses at its
                // end, so in frames 10 Space GetKeyDown holds only in frame 1 while GetKey holds
                // in all 10.
                for (int frame = int.Parse(words[1]); frame > 0 && !quit; frame--)
                    Engine.Frame();
                break;
            case "hit":
            case "touch":
                var target = GameObject.Find(name);
                // Both must test as existing; ship stays null until a level has been laid out.
                if (!target || !ship)
                    return $"Nothing to {words[0]} named {name} here.";
                if (words[0] == "hit")
                    Engine.Frame(() => target.SendMessage("OnParticleCollision", lasers[0].gameObject));
                else
                    Engine.Frame(() => ship.SendMessage("OnTriggerEnter", target.GetComponent<Collider>()));
                break;
            case "click":
                // The method name is sent to the object of the first active Sceneloader; in a
                // level that object also carries GameSession and ScoreControl, so a click reaches
                // whichever of the three defines the method.
                Engine.Frame(() => UnityEngine.Object.FindObjectOfType<Sceneloader>().gameObject.SendMessage(name));
                break;
            default:
                return usage;
        }
        return quit ? "The game has quit." : Status();
    }

    public static string Status()
    {
        var scene = SceneManager.GetActiveScene();
        var displacement = Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON") ? "ON"
            : Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF") ? "OFF" : "unset";
        var status = $"{scene.name} | time scale {Time.timeScale} | cursor {(Cursor.visible ? "shown" : "hidden")}"
            + $" | music players {UnityEngine.Object.FindObjectsOfType<MusicPlayer>().Length} | water displacement {displacement}";
        if (scene.buildIndex < 2)
            return status;
        var shown = menus.Where(m => m.activeInHierarchy).Select(m => m.name);
        return status + $" | ship at {ship.transform.localPosition} rotation {ship.transform.localRotation.eulerAngles}"
            + $" {(ship.GetComponent<MeshRenderer>().enabled ? "shown" : "hidden")}"
            + $", steering {(ship.GetComponent<PlayerController>().enabled ? "on" : "off")}"
            + $" | lasers emitting {lasers.Count(l => l.emission.enabled)} | score {score.text}"
            + $" | menus: {string.Join(", ", shown.DefaultIfEmpty("none"))}"
            + $" | selected {EventSystem.current.currentSelectedGameObject?.name ?? "none"}"
            + $" | enemies {UnityEngine.Object.FindObjectsOfType<Enemy>().Length} | explosions {folder.transform.childCount}"
            + $" | _WaveOffset {water.GetVector("_WaveOffset")} _WorldLightDir {water.GetVector("_WorldLightDir")}";
    }

    static void LayOut(Scene scene)
    {
        Make("Music Player", null, typeof(MusicPlayer));
        Make("EventSystem", null, typeof(EventSystem));
        if (scene.buildIndex < 2)
        {
            Make("Scene Loader", null, typeof(Sceneloader));
            return;
        }

        var session = Make("Game Session", null, typeof(GameSession), typeof(Sceneloader), typeof(ScoreControl));
        var canvas = Make("Canvas", null);
        menus = menuNames.Select(n => Make(n, canvas)).ToArray();
        for (int i = 0; i < menus.Length; i++)
        {
            SetField(session.GetComponent<GameSession>(), menuFields[i], menus[i]);
            SetField(session.GetComponent<GameSession>(), buttonFields[i], Make(menus[i].name + " Button", menus[i]));
        }
        menus[2].SetActive(false);
        menus[3].SetActive(false);
        score = Make("Score Text", canvas, typeof(Text)).GetComponent<Text>();
        SetField(session.GetComponent<ScoreControl>(), "scoreText", score);

        ship = Make("Player Ship", null, typeof(PlayerController), typeof(CollisionHandler), typeof(MeshRenderer), typeof(AudioSource));
        lasers = new[] { "Left Laser", "Right Laser" }.Select(n => Make(n, ship, typeof(ParticleSystem)).GetComponent<ParticleSystem>()).ToArray();
        SetField(ship.GetComponent<PlayerController>(), "lasers", lasers);
        SetField(ship.GetComponent<CollisionHandler>(), "explosionVFX", Make("Ship Explosion VFX", ship, typeof(ParticleSystem)).GetComponent<ParticleSystem>());

        var enemyExplosion = Make("Enemy Explosion VFX", null, typeof(ParticleSystem));
        foreach (var (enemyName, x) in new[] { ("Enemy 1", -10f), ("Enemy 2", 10f) })
        {
            var enemy = Make(enemyName, null, typeof(Enemy));
            enemy.transform.localPosition = new Vector3(x, 5f, 40f);
            SetField(enemy.GetComponent<Enemy>(), "explosionVFX", enemyExplosion);
        }
        folder = Make("Enemy Explosion VFX Folder", null);
        folder.tag = folder.name;
        Make("Terrain", null, typeof(Collider));
        Make("Finish", null, typeof(Collider)).tag = "Finish";

        var light = Make("Directional Light", null).transform;
        light.localRotation = Quaternion.Euler(50f, -30f, 0f);
        water = new Material();
        water.SetVector("WaveSpeed", new Vector4(19f, 9f, -16f, -7f));
        water.SetFloat("_WaveScale", 0.063f);
        var waterObject = Make("Water", null, typeof(MeshRenderer), typeof(WaterBase), typeof(WaterBasic), typeof(GerstnerDisplace), typeof(SpecularLighting));
        // The material is assigned after the water scripts are added, so it is in place by their
        // Start on the first frame but not during their Awake and OnEnable, which run inside
        // AddComponent.
        waterObject.GetComponent<MeshRenderer>().sharedMaterial = water;
        waterObject.GetComponent<WaterBase>().sharedMaterial = water;
        waterObject.GetComponent<SpecularLighting>().specularLight = light;
    }

    /// <summary>
    /// A null parent makes a root object; components are added in order, and each script on an
    /// active object gets Awake and OnEnable before the next one is added.
    /// </summary>
    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var made = new GameObject(name);
        made.transform.parent = parent ? parent.transform : null;
        foreach (var type in components)
            made.AddComponent(type);
        return made;
    }

    // Private [SerializeField] fields are set by reflection, as the engine's scene loader sets them.
    static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
