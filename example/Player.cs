/*
 * Runs the game's three scenes from typed commands and prints what is active after each. Begin
 * registers the scene builders by build index and loads the title, and Run turns each command into
 * one or more SceneManager frames. The builders create GameObjects in the shared GameObject.scene
 * list and wire them into the scripts' fields.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It builds the three scenes as the editor would, takes typed
/// key presses and clicks and prints the screen after each.
/// </summary>
public static class Player
{
    /// <summary>How many photos database.db unlocks; one gallery button each.</summary>
    const int photos = 4;

    public static void Main()
    {
        Begin();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    /// <summary>Registers the scenes the scripts load by index and loads the title.</summary>
    public static void Begin()
    {
        // Array position is the build index the scripts pass to LoadScene: 0 title, 1 game, 2
        // ending.
        SceneManager.scenes = new Action[] { TitleScene, GameScene, EndingScene };
        // LoadScene only records the request. The next Frame builds the title at its end and
        // starts it, so 0.125 s pass before the title exists.
        SceneManager.LoadScene(0);
        SceneManager.Frame();
    }

    /// <summary>
    /// One typed command: "key", "wait N" (seconds) or a button click "NAME [ARG]"; answers with
    /// the screen, or with a line saying the command is not known.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ');
        if (line == "key")
        {
            // The flag is up for exactly one frame, so Update sees a single key press.
            Input.anyKey = true;
            SceneManager.Frame();
            Input.anyKey = false;
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
        {
            // Frames step by Time.deltaTime until the span is covered: "wait 1" runs eight frames
            // and "wait 4.875" runs 39. A span of zero or less runs none.
            for (float t = 0; t < seconds; t += Time.deltaTime)
                SceneManager.Frame();
        }
        else
        {
            // Searches hidden and shown objects in scene order for a behaviour that declares a
            // public instance method named by the first word, with as many parameters as words
            // follow it. So "answer 1" matches a one-parameter answer and "galeria" a
            // parameterless one. The second word is converted to the parameter's type.
            var clicks = from o in GameObject.scene
                         from b in o.components.OfType<MonoBehaviour>()
                         let m = b.GetType().GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                         where m != null && m.GetParameters().Length == words.Length - 1
                         select (Action)(() => m.Invoke(b, m.GetParameters().Select(p => Convert.ChangeType(words[1], p.ParameterType)).ToArray()));
            Action click = clicks.FirstOrDefault();
            if (click == null)
                return "unknown command: " + line;
            // The click runs inside a frame, after any due Start and before every Update, as an
            // engine input event would.
            SceneManager.Frame(click);
        }
        return Screen();
    }

    /// <summary>The loaded scene's index, then each shown object with its text, sprite or clip.</summary>
    public static string Screen() =>
        "scene " + SceneManager.loaded + string.Concat(
            from o in GameObject.scene
            where o.activeInHierarchy
            let shown = o.GetComponent<Text>()?.text ?? o.GetComponent<Image>()?.sprite?.name ?? o.GetComponent<AudioSource>()?.clip?.name
            select "\n" + o.name + (shown == null ? "" : ": " + shown));

    /// <summary>
    /// The object joins the loaded scene. A hidden object also hides its children through
    /// activeInHierarchy.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, bool shown = true) where T : Component, new()
    {
        GameObject o = new GameObject(name, parent);
        o.SetActive(shown);
        return o.AddComponent<T>();
    }

    static GameObject Panel(string name) => Make<Image>(name, null, false).gameObject;

    static Sprite Art(string name) => new Sprite { name = name };

    static void TitleScene()
    {
        MainMenu menu = Make<MainMenu>("MainMenu");
        Text title = Make<Text>("panel"), intro = Make<Text>("panel_intro", null, false);
        title.text = "Press any key";
        intro.text = "A week of messages from two new friends.";
        menu.panel = title.gameObject;
        menu.panel_intro = intro.gameObject;
        // Parented to the intro, so the loading line stays hidden until the intro shows.
        menu.loading = Make<Text>("loading", menu.panel_intro);
    }

    static void GameScene()
    {
        // GameLogic and CambiarMenuses share this object, and the tests find both through its
        // name.
        GameObject main = new GameObject("GameLogic");
        GameLogic logic = main.AddComponent<GameLogic>();
        CambiarMenuses menus = main.AddComponent<CambiarMenuses>();
        main.AddComponent<AudioSource>();
        logic.bgm = Make<AudioSource>("bgm");
        logic.bgm.clip = new AudioClip { name = "calm" };
        logic.bgm.Play();
        logic.epic = new AudioClip { name = "epic" };
        logic.sad = new AudioClip { name = "sad" };
        logic.diatexto = Make<Text>("day");
        logic.basura = Make<Text>("pending");
        logic.red_circle_pending = Make<Image>("red_circle_pending", null, false);
        logic.red_circle_pending.sprite = Art("red circle");
        menus.exclamation_mark = Make<Image>("exclamation_mark", null, false);
        menus.exclamation_mark.sprite = Art("exclamation mark");

        // The message controls are children of panelmsg and show or hide with it.
        menus.panelmsg = Panel("panelmsg");
        menus.image_avatar = Make<Image>("image_avatar", menus.panelmsg);
        menus.text_avatar = Make<Text>("text_avatar", menus.panelmsg);
        menus.pregunta = Make<Text>("pregunta", menus.panelmsg);
        menus.answ1 = Make<Text>("answ1", menus.panelmsg);
        menus.answ2 = Make<Text>("answ2", menus.panelmsg);
        menus.sonichuavatar = Art("sonichu avatar");
        menus.rosechuavatar = Art("rosechu avatar");

        menus.panelgaleria = Panel("panelgaleria");
        menus.fotos = Enumerable.Range(1, photos).Select(i => Art("foto " + i)).ToArray();
        // One hidden button per photo. Each button object also carries the Image whose sprite an
        // unlocked photo fills.
        menus.botonesgaleria = Enumerable.Range(1, photos).Select(i => Make<Image>("boton " + i, menus.panelgaleria, false)
            .gameObject.AddComponent<Button>()).ToArray();
        menus.panel_big_image = Panel("panel_big_image");
        menus.bigimage = Make<Image>("bigimage", menus.panel_big_image).gameObject.AddComponent<Button>();
        menus.panel_agenda = Panel("panel_agenda");
        menus.panel_agenda.GetComponent<Image>().sprite = Art("agenda");
    }

    static void EndingScene()
    {
        Make<Image>("Image");
        Make<Text>("Text");
        Ending ending = Make<Ending>("Ending");
        // Sprites and texts line up by index 0 to 4, the ending number chosen from the scores.
        ending.fotos = new[] { "sonichu", "rosechu", "both gone", "both friends", "tie" }.Select(Art).ToArray();
        ending.textendings = new[]
        {
            "Sonichu is yours.",
            "Rosechu is yours.",
            "Both of them walked away.",
            "Both of them love you.",
            "A tie: neither could choose.",
        };
    }
}
