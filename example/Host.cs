// The start: a console host that does Unity's part. It registers the scenes, loads "MainMenu",
// runs frames of 1/60 s and takes one command a line from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        // Output uses UTF-8, so any non-ASCII text the game puts into Text components prints
        // unchanged.
        Console.OutputEncoding = Encoding.UTF8;
        Start();
        string line;
        // The loop stops for three reasons: the game sets Engine.quit, standard input ends
        // (ReadLine gives null), or Execute returns false for "quit".
        while (!Engine.quit && (line = Console.ReadLine()) != null && Execute(line)) { }
    }

    /// <summary>Registers the scenes, loads "MainMenu" and runs its first frame.</summary>
    public static void Start()
    {
        Scenes.Register();
        // Resetting quit and the held keys lets Start run again after an earlier run.
        // Scenes.Register ignores repeat calls, so the second run does not register the scenes
        // twice.
        Engine.quit = false;
        Engine.heldKeys.Clear();
        Engine.Load("MainMenu");
        // The scene gets its first frame before any command is read.
        Engine.Frame();
    }

    /// <summary>Runs one command; false when the host should stop.</summary>
    public static bool Execute(string line)
    {
        // Splitting into at most two parts keeps everything after the first space as one argument.
        // "click Level 1" gives the name "Level 1", and "key w 30" gives the argument "w 30".
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                // A blank or whitespace-only line trims to "" and is ignored.
                case "": return true;
                case "quit": return false;
                case "show": Console.Write(Show()); return true;
                // The argument is in seconds and becomes a frame count at 60 per second. "wait
                // 0.5" runs 30 frames, and "wait 0.01" rounds 0.6 up to 1. Parsing with the
                // invariant culture means a dot is the decimal separator under any locale.
                case "wait": Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60)); return true;
                case "click": Click(arg); return true;
                case "hit": Hit(arg); return true;
                // The key name is held in lowercase for the given number of frames (1 if none is
                // given). It is then released, and one more frame runs so the game sees the key
                // up. "key W 30" holds "w" for 30 frames and ends with 31 frames run.
                case "key":
                    string[] k = arg.Split(' ');
                    Engine.heldKeys.Add(k[0].ToLowerInvariant());
                    Frames(k.Length > 1 ? int.Parse(k[1]) : 1);
                    Engine.heldKeys.Remove(k[0].ToLowerInvariant());
                    Frames(1);
                    return true;
                case "rtb":
                    string[] r = arg.Split(' ');
                    // The arguments are format, scene index and placeholder. Enum names are
                    // matched ignoring case, so "rtb rewarded 2 default" is accepted.
                    RTBNetworkManager.Instance.SendPostRequest(Enum.Parse<AdFormat>(r[0], true), int.Parse(r[1]), Enum.Parse<PlaceholderName>(r[2], true));
                    return true;
                default: Console.WriteLine("unknown command: " + words[0]); return true;
            }
        }
        catch (Exception e)
        {
            // Any exception, from a bad argument or from game code, is printed, and the host keeps
            // reading commands.
            Console.WriteLine("error: " + e.Message);
            return true;
        }
    }

    /// <summary>Runs frames; a scene loaded at the end of the last one gets its first frame too.</summary>
    static void Frames(int count)
    {
        // The loop checks Engine.quit before each frame, so a quit inside the loop stops the
        // remaining frames. A count of zero or below runs no frame in the loop.
        for (int i = 0; i < count && !Engine.quit; i++) Engine.Frame();
        if (Engine.loadedThisFrame && !Engine.quit) Engine.Frame();
    }

    /// <summary>
    /// An object counts as visible only if it is active in the hierarchy and no Canvas on it or any
    /// ancestor is disabled. A disabled window canvas therefore hides every button and text under
    /// it.
    /// </summary>
    static bool Visible(GameObject go)
    {
        if (!go.activeInHierarchy) return false;
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() is Canvas c && !c.enabled) return false;
        return true;
    }

    static void Click(string name)
    {
        // The first object in Engine.objects order wins if it has the name, is visible and carries
        // an enabled Button. In Gameplay several windows hold a "Home" button, and this picks the
        // one in the window currently shown.
        Button button = Engine.objects.Where(o => o.name == name && Visible(o))
            .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled);
        if (button == null) throw new ArgumentException("no button " + name + " to click");
        button.onClick.Invoke();
        // One frame runs after the click so the handler's effects are settled before the next
        // command.
        Frames(1);
    }

    static void Hit(string name)
    {
        // Unlike Click, this needs only activeInHierarchy and ignores canvases, because targets
        // are scene objects, not UI.
        GameObject target = Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        if (target == null) throw new ArgumentException("no object " + name);
        // A collision is imitated by sending OnCollisionEnter to the character's object with a
        // Collision whose gameObject is the target.
        Character().gameObject.SendMessage("OnCollisionEnter", new Collision(target));
        Frames(1);
    }

    static PlayerControl Character() => UnityEngine.Object.FindObjectOfType<PlayerControl>();

    /// <summary>The screen as text: the scene, each window shown with its texts and buttons, the character.</summary>
    public static string Show()
    {
        // Every visible canvas yields one "window" line listing its own objects in Engine.objects
        // order. Texts appear as name="text", and buttons as [name] plus " disabled" and " sprite
        // N" when those apply.
        StringBuilder s = new StringBuilder("scene " + Engine.sceneName + "\n");
        foreach (GameObject window in Engine.objects.Where(o => o.GetComponent<Canvas>() != null && Visible(o)))
        {
            s.Append("window " + window.name + ":");
            // Comparing against the nearest canvas ancestor keeps nested canvases apart. Attack1
            // sits under Panel under the canvas named "Canvas", so it is listed there and not
            // under any outer window.
            foreach (GameObject o in Engine.objects.Where(o => o.GetComponent<Canvas>() == null && Visible(o) && Window(o) == window))
            {
                if (o.GetComponent<Text>() is Text t) s.Append(" " + o.name + "=\"" + t.text + "\"");
                // Every button made by Scenes.Btn carries an Image, which this line reads for the
                // sprite.
                if (o.GetComponent<Button>() is Button b)
                    s.Append(" [" + o.name + (b.enabled ? "" : " disabled") + (o.GetComponent<Image>().sprite is Sprite p ? " sprite " + p.name : "") + "]");
            }
            s.Append("\n");
        }
        // Only active objects from the scene's shown list appear, and the line is left out when
        // none is active.
        string shown = string.Join(", ", Scenes.shown.Where(o => o.activeInHierarchy).Select(o => o.name));
        if (shown != "") s.Append("shown: " + shown + "\n");
        // The character line appears only when a PlayerControl exists. A missing animation clip
        // prints an empty name.
        if (Character() is PlayerControl pc)
            s.Append("character " + pc.gameObject.name + " at " + pc.transform.position + " facing " + pc.transform.forward
                + " clip " + pc.GetComponent<Animation>().clip?.name + "\n");
        return s.ToString();
    }

    static GameObject Window(GameObject o)
    {
        // The search starts at the parent, so a window is never its own window. Objects with no
        // canvas above them get null and fall under no window.
        Transform t = o.transform.parent;
        while (t != null && t.GetComponent<Canvas>() == null) t = t.parent;
        return t?.gameObject;
    }
}
