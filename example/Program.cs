/*
 * Runs the game as a text console: it registers a builder for each scene, loads the main menu,
 * then reads one command per line until input ends or the application quits. Each builder creates
 * objects through GameObject constructors, which add them to Engine.scene, and wires the scripts
 * together with field initializers. Run finds the menu, level and item-placer scripts in the
 * current scene and maps a command onto them or onto simulated frames, and Screen prints a
 * one-line summary after every accepted command.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds simulated per frame; Wait turns seconds into frames with it, so Wait(1) runs 50
    /// frames, while Click always runs exactly one.
    /// </summary>
    public const float Step = 0.02f;
    /// <summary>
    /// Order matters: Sign reads the materials by index as vertical, horizontal and transporter,
    /// and Run accepts only these exact names for equip.
    /// </summary>
    static readonly string[] items = { "Vertical", "Horizontal", "Transporter" };

    public static void Main()
    {
        bool quit = false;
        // The lambda captures the local quit, so once anything calls Application.Quit the loop
        // stops and no summary is printed for that command.
        Application.quitting += () => quit = true;
        Register();
        SceneManager.LoadScene("Main Menu");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Run returns false for an unknown word, a wrong word count, unparsable numbers, or a
            // command whose script is absent from the current scene; all of these print usage.
            if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                Console.WriteLine("usage: play|quit|equip Vertical|Horizontal|Transporter|click X Y|wait S|retry|next|menu");
            else if (!quit)
                Console.WriteLine(Screen());
        }
    }

    public static void Register()
    {
        SceneManager.builders["Main Menu"] = () => new GameObject("Menu", Vector3.zero, new MenuControlScript());
        SceneManager.builders["Level 1"] = () => BuildLevel(1);
        SceneManager.builders["Level 2"] = () => BuildLevel(2);
    }

    static void BuildLevel(int levelNum)
    {
        new GameObject("Main Camera", new Vector3(0, 10, 0), new Camera());
        new GameObject("Item Placer", Vector3.zero, new ItemPlacingScript { maxPortals = 2 });
        GameObject control = new GameObject("Level Control", Vector3.zero, new LevelControlScript
        {
            levelNum = levelNum,
            finalLevelNum = 2,
            greensNeeded = 2,
            purpsNeeded = 2,
            greensGotText = Ui(new Text { text = "0" }),
            purpsGotText = Ui(new Text { text = "0" }),
            winText = Ui(new Text { text = "Level Complete!", enabled = false }),
            winBG = Ui(new Image { enabled = false }),
            nextButton = Ui(new Image { enabled = false }),
            nextButtonText = Ui(new Text { text = "Next", enabled = false }),
        });
        new GameObject("Spawner", Vector3.zero, new SpawnerScript
        {
            spawnCooldown = 1,
            spawnPoint = new GameObject("Spawn Point", Vector3.zero),
            greenCubeFab = Lemming("Green"),
            purpCubeFab = Lemming("Purp"),
        }) { tag = "Spawner" };
        Material[] mats = items.Select(item => new Material { name = item }).ToArray();
        Sign("Sign A", new Vector3(0, 0, 5), mats);
        Sign("Sign B", new Vector3(-5, 0, -3), mats);
        new GameObject("Green Goal", new Vector3(-5, 0, 7), Box(2, 2, 2), new PortalScript { levelController = control }) { tag = "Green" };
        new GameObject("Purp Goal", new Vector3(5, 0, 7), Box(2, 2, 2), new PortalScript { levelController = control }) { tag = "Purp" };
        foreach (int side in new[] { -12, 12 })
        {
            new GameObject("Kill Wall", new Vector3(0, 0, side), Box(30, 4, 1), new KillWallScript());
            new GameObject("Kill Wall", new Vector3(side, 0, 0), Box(1, 4, 30), new KillWallScript());
        }
    }

    static GameObject Ui(Component component)
    {
        return new GameObject("UI", Vector3.zero, component);
    }

    /// <summary>
    /// The constructor adds the prefab to the scene, so it is removed at once: Find and Frame then
    /// never see it, it never updates or collides, and it serves only as the template that
    /// Instantiate copies, tag included.
    /// </summary>
    static GameObject Lemming(string tag)
    {
        GameObject prefab = new GameObject(tag + " Cube", Vector3.zero, new CharacterController(), new LemmingScript()) { tag = tag };
        Engine.scene.Remove(prefab);
        return prefab;
    }

    static void Sign(string name, Vector3 position, Material[] mats)
    {
        new GameObject(name, position, Box(2, 4, 2), new SignScript
        {
            signifier = new GameObject(name + " Signifier", position, new MeshRenderer()),
            verticalMat = mats[0],
            horiMat = mats[1],
            transMat = mats[2],
            portalPositionObj = new GameObject(name + " Portal Position", position),
        }) { tag = "Sign" };
    }

    static Collider Box(float x, float y, float z)
    {
        return new Collider { size = new Vector3(x, y, z), isTrigger = true };
    }

    /// <summary>
    /// Commands are keyed by first word plus word count, so "click 3 4" becomes click3 and "equip
    /// Vertical" becomes equip2; an empty line gives "0", which matches no case. The when clauses
    /// reject commands whose script is not in the current scene.
    /// </summary>
    static bool Run(string[] words)
    {
        MenuControlScript menu = Engine.Find<MenuControlScript>().FirstOrDefault();
        LevelControlScript level = Engine.Find<LevelControlScript>().FirstOrDefault();
        ItemPlacingScript placer = Engine.Find<ItemPlacingScript>().FirstOrDefault();
        float x = 0, y = 0;
        bool numbers = words.Length > 1 && float.TryParse(words[1], out x) && (words.Length < 3 || float.TryParse(words[2], out y));
        switch (words.FirstOrDefault() + words.Length)
        {
            case "play1" when menu != null:
                menu.playGame();
                return true;
            case "quit1" when menu != null:
                menu.quitGame();
                return true;
            case "equip2" when placer != null && items.Contains(words[1]):
                placer.newItem(words[1]);
                return true;
            case "click3" when numbers:
                Click(x, y);
                return true;
            case "wait2" when numbers:
                Wait(x);
                return true;
            case "retry1" when level != null:
                level.retryLevel();
                return true;
            case "next1" when level != null && level.nextButton.GetComponent<Image>().enabled:
                level.nextLevel();
                return true;
            case "menu1" when level != null:
                level.backToMenu();
                return true;
        }
        return false;
    }

    /// <summary>
    /// Camera.ScreenPointToRay turns the mouse x and y into world x and z, and Engine.Frame clears
    /// leftClick when it ends, so each call is exactly one click.
    /// </summary>
    public static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.leftClick = true;
        Engine.Frame(Step);
    }

    public static void Wait(float seconds)
    {
        // Frames are rounded from seconds, e.g. 1.1 / 0.02 = 55 frames; 0.01 seconds or less runs
        // none, as Math.Round sends 0.5 to the even 0.
        for (int frame = 0; frame < Math.Round(seconds / Step); frame++)
            Engine.Frame(Step);
    }

    /// <summary>
    /// Builds the summary from the scene name and, only inside a level, the two counter texts, the
    /// win text while it is shown, each sign's material name (blank when none is set) and each
    /// lemming's tag and position to two decimals.
    /// </summary>
    static string Screen()
    {
        string shown = SceneManager.GetActiveScene().name;
        LevelControlScript level = Engine.Find<LevelControlScript>().FirstOrDefault();
        if (level == null)
            return shown;
        shown += " | greens " + level.greensGotText.GetComponent<Text>().text + ", purps " + level.purpsGotText.GetComponent<Text>().text;
        shown += level.winText.GetComponent<Text>().enabled ? " | " + level.winText.GetComponent<Text>().text : "";
        foreach (SignScript sign in Engine.Find<SignScript>())
            shown += " | " + sign.gameObject.name + ": " + sign.signifier.GetComponent<MeshRenderer>().material?.name;
        foreach (LemmingScript lemming in Engine.Find<LemmingScript>())
            shown += " | " + lemming.tag + " " + lemming.transform.position;
        return shown;
    }
}
