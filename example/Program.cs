// The example plays the Unity engine's part for the game's scripts: it builds each scene's objects, reads
// one host event a line from standard input and prints what the loaded scene shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds of game time that each simulated frame covers; a wait of s seconds runs s /
    /// FrameTime frames, so "wait 4" runs 40 frames.
    /// </summary>
    private const float FrameTime = 0.1f;

    // The scenes, with the names that the scripts load, and their objects as the Unity editor would set them.
    private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
    {
        ["00Menu"] = () =>
        {
            // The popup object is built active here; whether it shows after the scene starts is up
            // to the menu controller's scripts, and the tests expect it hidden.
            Add<AnimationController>("MenuController").pnl_ExitPopup = new GameObject("pnl_ExitPopup");
            // Each menu item holds its own Animator, and both of its scripts point back at that
            // same object, so a script on one item is handed only that item.
            foreach (string item in new[] { "Jugar", "Creditos", "Ranking", "Salir" })
            {
                GameObject menuItem = new GameObject(item);
                menuItem.AddComponent<Animator>();
                menuItem.AddComponent<MenuAnimController>().MenuGO = menuItem;
                menuItem.AddComponent<MenuAnimExit>().MenuGO = menuItem;
            }
        },
        ["02Credits"] = () => Add<CreditController>("CreditController"),
        ["01Nivel1"] = () =>
        {
            // The level's fields are all set here, before any script starts, because Engine.Run
            // calls Start only after the scene builder returns.
            Nivel1Controller level = Add<Nivel1Controller>("Nivel1Controller");
            level.pnl_Menu = new GameObject("pnl_Menu");
            level.pnl_SureMenu = new GameObject("pnl_SureMenu");
            level.pnl_Puzzle = new GameObject("pnl_Puzzle");
            level.pnl_Puzzle.SetActive(false);
            // Five boilers and five stoves are all built active, as triggers tagged "Boiler";
            // which of them stay active is left to the level's scripts, and the tests expect one
            // of each.
            level.pnl_Boiler = Enumerable.Range(0, 5).Select(i => Boiler("Boiler" + i)).ToArray();
            level.pnl_Estufas = Enumerable.Range(0, 5).Select(i => Boiler("Estufa" + i)).ToArray();
            // Four timer sprites named time0 to time3; the timer image is reported by the sprite's
            // name.
            level.pnl_Time = Enumerable.Range(0, 4).Select(i => new Sprite { name = "time" + i }).ToArray();
            level.txt_score = Add<Text>("txt_score");
            level.spt_time = Add<Image>("spt_time");
            // Game length in seconds; the tests expect the lose scene once 60 seconds of frames
            // have passed.
            level.timeGame = 60;
            GameObject player = new GameObject("Player");
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<Animator>();
            // The player gets a body that sums forces, an Animator for its movement flags and a
            // link back to the level controller.
            player.AddComponent<PlayerController>().N1Controller = level;
            // The ground is a plain collider, not a trigger, so Touch reports it to the player as
            // a collision.
            Add<Collider2D>("ground").gameObject.tag = "ground";
        },
        ["03Win"] = () =>
        {
            // The score text, next button and name field sit on separate active objects, so host
            // events can find each one by name.
            WinController win = Add<WinController>("WinController");
            win.Txt_score = Add<Text>("Txt_score");
            win.btn_next = Add<Button>("btn_next");
            win.inp_name = Add<InputField>("inp_name");
        },
        ["04Lose"] = () => Add<LoseController>("LoseController"),
        ["05Ranking"] = () => Add<RankingController>("RankingController").rankingArray = Enumerable.Range(1, 6).Select(Row).ToArray(),
    };

    /// <summary>
    /// Events are read until standard input ends or a script calls Application.Quit.
    /// </summary>
    public static void Main()
    {
        Begin();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Handle(line);
        }
    }

    /// <summary>
    /// Boot clears saved values, time scale and held input, then loads the menu; the scene is
    /// printed once before any event.
    /// </summary>
    public static void Begin()
    {
        Engine.Boot(Scenes, "00Menu");
        Show();
    }

    public static void Handle(string line)
    {
        // The first word is the command and the trimmed rest is the argument: "click NextScene
        // 02Credits" gives click and "NextScene 02Credits".
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                string[] button = argument.Split(' ', 2);
                // The argument splits again into method and hand-on string, so "NextScene
                // 02Credits" calls NextScene with "02Credits", while a bare "ActivatePopup" passes
                // an empty string.
                Engine.Run(() => Click(button[0], button.Length > 1 ? button[1] : ""));
                break;
            case "type":
                Engine.Run(() =>
                {
                    // The typed text, empty when none is given, goes into the active name field
                    // before ValidateName runs; with no such field the text is dropped but
                    // ValidateName still runs, with a null argument.
                    Active("inp_name")?.GetComponent<InputField>().text = argument;
                    Click("ValidateName", null);
                });
                break;
            case "hover":
            case "out":
                Engine.Run(() => Point(Active(argument), words[0] == "hover"));
                break;
            case "axis":
                // The axis stays held for later frames until the next axis event; one frame runs
                // at once so the new value is read.
                Input.SetAxis("Horizontal", float.Parse(argument, CultureInfo.InvariantCulture));
                Engine.Frame(FrameTime);
                break;
            case "press":
                // The key is down for this one frame only, because each frame ends by clearing
                // pressed keys; the whole rest of the line is the key name, as in "joystick button
                // 0".
                Input.PressKey(argument);
                Engine.Frame(FrameTime);
                break;
            case "touch":
            case "leave":
                Engine.Run(() => Touch(Active(argument)?.GetComponent<Collider2D>(), words[0] == "touch"));
                break;
            case "wait":
                // No argument waits one second; the frame count is rounded to the nearest whole
                // frame, so "wait 43.9" runs 439 frames, and each frame is its own Run, so a scene
                // loaded mid-wait gets the remaining frames.
                float seconds = argument == "" ? 1 : float.Parse(argument, CultureInfo.InvariantCulture);
                for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Frame(FrameTime);
                break;
            default:
                Console.WriteLine("unknown event: " + line);
                break;
        }
        // After a quit nothing more is printed, so an ExitGame event outputs only what the game
        // itself logged.
        if (!Application.quitRequested) Show();
    }

    // A button: the first script of the scene that has this public method runs it, with the string that it hands on.
    private static void Click(string method, string argument)
    {
        // GetMethod without flags finds public methods only, though Engine.Call could reach
        // private ones; Any stops at the first script that has the method, so one click runs at
        // most one script.
        if (!Engine.Scripts().Any(script => script.GetType().GetMethod(method) != null && Engine.Call(script, method, argument)))
        {
            Console.WriteLine("no button runs " + method + " in " + Engine.sceneName);
        }
    }

    private static void Point(GameObject item, bool entering)
    {
        // One empty event data object serves every handler on the item; a missing item gives an
        // empty list, so nothing runs.
        PointerEventData data = new PointerEventData();
        foreach (Component part in item?.components ?? new List<Component>())
        {
            if (entering && part is IPointerEnterHandler enter) enter.OnPointerEnter(data);
            if (!entering && part is IPointerExitHandler exit) exit.OnPointerExit(data);
        }
    }

    // The player touches a trigger (a boiler or a stove) or collides (the ground), or stops touching it.
    private static void Touch(Collider2D target, bool touching)
    {
        // With no active Player, or a target that is missing or has no Collider2D, the event does
        // nothing beyond what Active printed.
        GameObject player = GameObject.Find("Player");
        if (target == null || player == null) return;
        // Trigger messages carry the collider itself, collision messages a Collision2D wrapping
        // the touched object, as Unity's 2D message signatures do.
        if (target.isTrigger) player.SendMessage(touching ? "OnTriggerEnter2D" : "OnTriggerExit2D", target);
        else player.SendMessage(touching ? "OnCollisionEnter2D" : "OnCollisionExit2D", new Collision2D(target.gameObject));
    }

    private static GameObject Active(string name)
    {
        // Find skips inactive objects, so a hidden panel or boiler cannot be clicked, hovered or
        // touched.
        GameObject found = GameObject.Find(name);
        if (found == null) Console.WriteLine("nothing active is named " + name);
        return found;
    }

    /// <summary>
    /// Prints the scene name in brackets, then one line per active object: its name followed by
    /// what its components show, for example: txt_score  "0".
    /// </summary>
    private static void Show()
    {
        Console.WriteLine("[" + Engine.sceneName + "]");
        foreach (GameObject shown in Engine.objects.Where(o => o.activeSelf))
        {
            IEnumerable<string> parts = shown.components.Select(Describe).Where(part => part != null);
            Console.WriteLine("  " + string.Join("  ", parts.Prepend(shown.name)));
        }
    }

    /// <summary>
    /// Only these component kinds are described; Transform, Collider2D and scripts give null and
    /// are left off the line, and an Animator is listed only while some flag is true, naming just
    /// those flags.
    /// </summary>
    private static string Describe(Component part) => part switch
    {
        Text text => "\"" + text.text + "\"",
        Image image => "sprite " + image.sprite?.name,
        Button button => "interactable " + button.interactable,
        InputField field => "input \"" + field.text + "\"",
        Animator animator when animator.bools.ContainsValue(true) => "flags " + string.Join(",", animator.bools.Where(flag => flag.Value).Select(flag => flag.Key)),
        Rigidbody2D body => "at " + body.transform.position + "  force " + body.force,
        _ => null,
    };

    /// <summary>
    /// The GameObject constructor registers the new object with the scene being built; the
    /// component, not the object, is returned.
    /// </summary>
    private static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    // Boilers and stoves alike: the player opens a puzzle at either.
    private static GameObject Boiler(string name)
    {
        // A trigger, so touching it sends trigger messages; the shared tag is what the tests count
        // as puzzle spots.
        Collider2D trigger = Add<Collider2D>(name);
        trigger.isTrigger = true;
        trigger.gameObject.tag = "Boiler";
        return trigger.gameObject;
    }

    // A ranking row: five children, the name Text at child 2 and the score Text at child 4.
    private static GameObject Row(int number)
    {
        // Cells are named after row and index, such as Row4.2, so the ranking texts can be found
        // by name; only cells 2 and 4 get a Text, and SetParent makes each cell reachable through
        // GetChild.
        GameObject row = new GameObject("Row" + number);
        for (int i = 0; i < 5; i++)
        {
            GameObject cell = new GameObject(row.name + "." + i);
            cell.transform.SetParent(row.transform);
            if (i == 2 || i == 4) cell.AddComponent<Text>();
        }
        return row;
    }
}
