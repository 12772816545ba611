// The start plays the host's part: it builds the scenes, runs frames and holds keys on typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Pathfinding;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Program
{
    const int WallLayer = 8;
    static string[] level;
    static bool grid;

    public static void Main(string[] args)
    {
        // The first argument other than --grid names the level file, example/level.txt by default;
        // --grid anywhere picks the grid controller.
        Console.WriteLine(Open(File.ReadAllLines(args.FirstOrDefault(a => a != "--grid") ?? "example/level.txt"), args.Contains("--grid")));
        // Stops at the end of standard input or once Application.Quit has set quitRequested.
        for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Do(line));
        }
    }

    public static string Open(string[] levelLines, bool gridMovement)
    {
        (level, grid, SceneManager.build) = (levelLines, gridMovement, Build);
        // LoadScene only records the index; the frame run next builds the menu through Build at
        // its end and sends Awake, so Show already sees it.
        SceneManager.LoadScene(0);
        Play(1, "", 0);
        return Show();
    }

    public static string Do(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing or non-numeric count means one frame; zero or less runs none.
        int frames = words.Length > 1 && int.TryParse(words[1], out var n) ? n : 1;
        // Find skips inactive objects and the when clauses use Object's bool conversion, so start
        // and quit work only in the menu scene; elsewhere they fall to the help text, which runs
        // no frame.
        var menu = GameObject.Find("Menu")?.GetComponent<MainMenu>();
        switch (words.FirstOrDefault())
        {
            case "left" or "right": Play(frames, "Horizontal", words[0] == "left" ? -1 : 1); break;
            case "up" or "down": Play(frames, "Vertical", words[0] == "up" ? 1 : -1); break;
            case "wait": Play(frames, "", 0); break;
            case "esc": Play(1, "", 0, KeyCode.Escape); break;
            // If StartGame asks for a scene load, the first frame builds that scene at its end and
            // the second runs its scripts' Start and Update.
            case "start" when menu: menu.StartGame(); Play(2, "", 0); break;
            case "quit" when menu: menu.QuitGame(); break;
            default: return "commands: left, right, up, down [frames]; wait frames; esc; in the menu start, quit";
        }
        return Show();
    }

    static void Play(int frames, string axis, float value, KeyCode? key = null)
    {
        (Input.axes[axis], Input.keyDown) = (value, key);
        // Input holds for every frame of this call; the axes are then cleared and the next call
        // overwrites keyDown, so nothing carries over between commands.
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
        Input.axes.Clear();
    }

    static void Build(int index)
    {
        if (index == 0)
        {
            new GameObject("Camera").AddComponent<CameraRes>();
            new GameObject("Menu").AddComponent<MainMenu>();
            return;
        }
        // Only Life5 starts active; Show lists the indices of active Life objects.
        var lives = Enumerable.Range(0, 6).Select(i => new GameObject("Life" + i) { activeSelf = i == 5 }).ToArray();
        var score = new GameObject("Score").AddComponent<Text>();
        // Starting inactive, the status text stays out of Show until its object is activated.
        var status = new GameObject("Status") { activeSelf = false }.AddComponent<Text>();
        (score.text, status.enabled) = ("Score\n0", false);
        Set(new GameObject("UIManager").AddComponent<UIManager>(), ("lives_sprite", lives), ("score_text", score), ("status_text", status));

        var floors = new GameObject("Floors").AddComponent<Tilemap>();
        var player = Boxed("Player", 0.8f);
        // The first 'E' is the origin (0,0): x grows rightwards and lower rows get lower y, so in
        // "E#.P#" the player stands at (3,0). Without an 'E', FindIndex gives -1 and the indexing
        // throws.
        int originRow = Array.FindIndex(level, row => row.Contains('E')), originColumn = level[originRow].IndexOf('E');
        foreach (var (tile, row, column) in level.SelectMany((line, row) => line.Select((tile, column) => (tile, row, column))))
        {
            var cell = new Vector3Int(column - originColumn, originRow - row, 0);
            // Other characters leave their cell empty; a second 'P' moves the one player again.
            switch (tile)
            {
                case '#': Boxed("Wall", 1).transform.position = cell; break;
                case 'P': player.transform.position = cell; floors.SetTile(cell); break;
                case '.' or 'E': floors.SetTile(cell); break;
            }
        }
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        var anim = player.AddComponent<Animator>();
        if (grid)
        {
            // The target, a separate scene object, starts on the player's cell, and 1 << 8 = 256
            // masks the wall layer.
            var movement = player.AddComponent<Movement>();
            (movement.target, movement.stopMove) = (new GameObject("Target").transform, 1 << WallLayer);
            (movement.target.position, movement.target.parent) = (player.transform.position, player.transform);
        }
        else
        {
            var script = player.AddComponent<Player>();
            script.walls = 1 << WallLayer;
            Set(script, ("anim", anim));
        }

        // Prefabs stay out of the scene; on Instantiate, EnemyGFX.path, pointing at the prefab's
        // AIPath, is redirected to the copy's, while AIPath.target keeps the player.
        var coin = Boxed("Coin", 0.5f, true);
        coin.AddComponent<Coin>();
        var enemy = Boxed("Enemy", 0.8f, true);
        enemy.AddComponent<Enemy>();
        var path = enemy.AddComponent<AIPath>();
        (path.target, enemy.AddComponent<EnemyGFX>().path) = (player.transform, path);
        Set(new GameObject("GameManager").AddComponent<GameManager>(), ("coinPrefab", coin), ("enemyPrefab", enemy), ("floors", floors));
    }

    // Sets [SerializeField] fields, as Unity's serializer does.
    static void Set(object script, params (string name, object value)[] fields)
    {
        foreach (var field in fields)
        {
            script.GetType().GetField(field.name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, field.value);
        }
    }

    // The prefabs, coin and enemy, are triggers; walls stand on their own layer.
    static GameObject Boxed(string name, float size, bool prefab = false)
    {
        var obj = new GameObject(name, prefab) { layer = name == "Wall" ? WallLayer : 0 };
        var box = obj.AddComponent<Collider2D>();
        (box.size, box.isTrigger) = (new Vector2(size, size), prefab);
        return obj;
    }

    static string Show()
    {
        var line = $"scene {(GameObject.Find("Menu") ? 0 : 1)} | screen {Screen.width}x{Screen.height} {(Screen.fullScreen ? "full" : "windowed")}";
        var player = GameObject.Find("Player")?.transform;
        // Prefabs are not counted; each enemy shows its sprite's x scale, and newlines become \n
        // so the status stays on one line.
        return !player ? line : line + $" | player {Round(player.position.x)},{Round(player.position.y)} rot {player.eulerAngles.y % 360}"
            + $" speed {player.GetComponent<Animator>().GetFloat("moveSpeed")} | lives {string.Join(",", Enumerable.Range(0, 6).Where(i => GameObject.Find("Life" + i)))}"
            + $" | coins {GameObject.FindObjectsOfType<Coin>().Length}"
            + $" | enemies {string.Join(",", GameObject.FindObjectsOfType<EnemyGFX>().Select(e => e.transform.localScale.x))}"
            + $" | time {Time.timeScale} | {string.Join(" | ", GameObject.FindObjectsOfType<Text>().Select(text => text.text.Replace("\n", "\\n")))}";
    }

    /// <summary>
    /// Adding 0f turns negative zero into positive, so -0.001 prints as 0, not -0.
    /// </summary>
    static float Round(float f) => MathF.Round(f, 2) + 0f;
}
