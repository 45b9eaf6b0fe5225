// The host program: plays the part of the Unity player. It builds the scenes, loads the one named
// on the command line and runs frames as the typed commands ask (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // The platform is set before any scene is registered or loaded, so everything built during
        // the first load already sees Android.
        if (args.Contains("--android")) Application.platform = RuntimePlatform.Android;
        // The scene is the first argument that does not start with "--", so "--android MainGame"
        // loads MainGame; with no such argument the menu loads.
        string scene = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "GameMenu";
        // The builders are registered under their names first, because LoadScene below and the
        // "scene" command find a scene by that name.
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Console.WriteLine("scene " + Engine.SceneName + " loaded; commands: wait S, press a|b, release a|b, key escape, click NAME, slider NAME V, toggle NAME, focus off|on, scene NAME, show, quit");
        string line;
        // Reads one command per line until input ends or "quit" arrives, and prints each command's
        // result.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Console.WriteLine(Execute(line));
        }
        return 0;
    }

    /// <summary>Carries out one typed command, as the player, the UI or the OS would.</summary>
    public static string Execute(string line)
    {
        // Empty entries are dropped, so extra spaces between words are ignored; a blank line
        // returns an empty string.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                // Parsed with the invariant culture, so "wait 1.5" uses a dot as the decimal
                // separator whatever the machine's locale is.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return "ok";
            case "press":
            case "release":
                // "press a" looks for the object ButtonA; the argument is upper-cased, so "a" and
                // "A" both work.
                var pad = Find("Button" + arg.ToUpperInvariant());
                // Press and release use the handlers Scenes registered for the button object, not
                // its Button component.
                if (pad == null) return "no button " + arg + " is showing";
                (words[0] == "press" ? Scenes.PointerDown : Scenes.PointerUp)[pad]();
                return "ok";
            case "key":
                // The argument is not read, so every "key" command presses Escape; one frame then
                // runs so that the press is seen.
                Engine.PressKey(KeyCode.Escape);
                Engine.Step();
                return "ok";
            case "click":
                var button = Find(arg)?.GetComponent<Button>();
                // A disabled button is refused just like a missing one.
                if (button == null || !button.interactable) return "no clickable " + arg;
                // This calls the listeners directly; no pointer events are simulated.
                button.onClick.Invoke();
                return "ok";
            case "slider":
                var slider = Find(arg)?.GetComponent<Slider>();
                if (slider == null) return "no slider " + arg;
                // The value comes from the third word, for example "slider DelaySlider 0.5" sets
                // 0.5.
                slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                // The value is set first and then the handler Scenes registered for the object is
                // called, so only sliders that have an entry in ValueChanged can be moved.
                Scenes.ValueChanged[slider.gameObject]();
                return "ok";
            case "toggle":
                var toggle = Find(arg)?.GetComponent<Toggle>();
                if (toggle == null) return "no toggle " + arg;
                // The toggle is flipped before its registered handler runs, so the handler reads
                // the new state.
                toggle.isOn = !toggle.isOn;
                Scenes.ValueChanged[toggle.gameObject]();
                return "ok";
            case "focus":
                // Any argument other than "on" takes focus away.
                Engine.Focus(arg == "on");
                return "ok";
            case "scene":
                SceneManager.LoadScene(arg);
                return "ok";
            case "show":
                return Show();
            default:
                return "unknown command " + words[0];
        }
    }

    /// <summary>The active object of that name, last built first.</summary>
    public static GameObject Find(string name)
    {
        // When several active objects share a name, the last one built wins; inactive ones,
        // including everything under the Prefabs root, are skipped.
        return Engine.Objects.LastOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    /// <summary>The scene name and every active object with what it shows.</summary>
    public static string Show()
    {
        var text = new StringBuilder("scene " + Engine.SceneName + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "\n");
        // Only active root objects are walked, and Describe reaches their children. The list is
        // copied first, so the walk runs over a fixed set.
        foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy && o.transform.parent == null).ToArray())
            Describe(go.transform, "", text);
        return text.ToString().TrimEnd();
    }

    static void Describe(Transform t, string indent, StringBuilder text)
    {
        // What returns null for components it does not describe, and those are dropped, so an
        // object may print with its name only.
        var parts = t.gameObject.GetComponents<Component>().Select(What).Where(s => s != null).ToList();
        // Notes also print their world position.
        if (t.GetComponent<NoteControllerBase>() != null) parts.Add("at " + t.position);
        text.Append(indent + t.name + (parts.Count > 0 ? ": " + string.Join(", ", parts) : "") + "\n");
        // Only direct children recurse here, so each object prints once, indented two spaces
        // deeper than its parent.
        foreach (var child in t.GetComponentsInChildren<Transform>().Where(c => c.parent == t))
            Describe(child, indent + "  ", text);
    }

    static string What(Component c)
    {
        switch (c)
        {
            // Alpha is printed only below 1, so a fully opaque image shows just its sprite name,
            // or "-" if it has no sprite.
            case Image i: return "image " + (i.sprite != null ? i.sprite.name : "-") + (i.color.a < 1 ? " alpha " + i.color.a.ToString("0.00", CultureInfo.InvariantCulture) : "");
            case Text x: return "text \"" + x.text + "\"";
            case Button b: return b.interactable ? "button" : "button (disabled)";
            case Toggle g: return "toggle " + (g.isOn ? "on" : "off");
            case Slider s: return "slider " + s.value.ToString("0.00", CultureInfo.InvariantCulture);
            case SpriteRenderer r: return "sprite " + (r.sprite != null ? r.sprite.name : "-");
            // Particle renderers print nothing; the particle system itself reports its rain rate
            // below.
            case ParticleSystemRenderer _: return null;
            // Prints the name of the material's _MainTex texture; with no material or no texture
            // the renderer prints nothing.
            case MeshRenderer m: return m.sharedMaterial?.GetTexture("_MainTex") is Texture tex ? "texture " + tex.name : null;
            case Camera cam: return "field of view " + cam.fieldOfView.ToString("0.0", CultureInfo.InvariantCulture);
            case ParticleSystem p: return "rain rate " + p.emission.rateOverTime;
            // Each clip name of the controller is tested against the current state on layer 0, and
            // the first match is printed; if none matches, nothing is printed.
            case Animator a: return a.runtimeAnimatorController.animationClips.Select(clip => clip.name).FirstOrDefault(a.GetCurrentAnimatorStateInfo(0).IsName) is string state ? "state " + state : null;
            // A silent source prints nothing.
            case AudioSource s: return s.isPlaying ? "playing " + s.clip.name : null;
            default: return null;
        }
    }
}
