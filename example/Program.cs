// The start: plays Unity's part. Builds the scenes, starts one (menu unless named), then reads one command a
// line from standard input and steps frames of 1/60 s; the commands are listed in README.md.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Scenes must be registered before Engine.Load is given a scene name. One frame is stepped before
// the first command is read. Each command is split on spaces and dispatched by its first word. If
// an object is not found, a number or key name does not parse, or an argument is missing, the
// error is printed as "bad command" and the loop goes on.
Scenes.Register();
Engine.Load(args.Length > 0 ? args[0] : "menu");
Engine.Step();
string line;
// quitRequested is tested before each read, so a quit raised during a frame ends the loop without
// waiting for another line.
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    // Empty entries are dropped, so a blank line gives an empty array, FirstOrDefault returns null
    // and case null does nothing.
    var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
    // GameObject.Find matches only objects active in the hierarchy, so a child of an inactive
    // parent is reported here as missing.
    GameObject O(int i) => GameObject.Find(a[i]) ?? throw new ArgumentException("no active object " + a[i]);
    try
    {
        switch (a.FirstOrDefault())
        {
            case null: break;
            case "frames":
                // Without a count, one frame is stepped. "frames 120" steps up to 120 frames and
                // stops early once quit is requested.
                for (int n = a.Length > 1 ? int.Parse(a[1]) : 1; n > 0 && !Application.quitRequested; n--) Engine.Step();
                break;
            case "press": Engine.Press(Enum.Parse<KeyCode>(a[1])); break;
            case "release": Engine.Release(Enum.Parse<KeyCode>(a[1])); break;
            case "axis": Engine.axis = F(1); break;
            case "tilt": Engine.tilt = F(1); break;
            case "touch": Engine.pointer = new Vector2(F(1), F(2)); break;
            case "lift": Engine.Lift(); break;
            case "click": O(1).SendMessage(a[2], a.Length > 3 ? int.Parse(a[3]) : null); break;
            case "speed":
                // Body2D exists in tractorRacer and Body in car3D, so Body2D is tried first.
                var body = GameObject.Find("Body2D") ?? GameObject.Find("Body") ?? throw new ArgumentException("no car body in this scene");
                var velocity = new Vector3(F(1), F(2), 0);
                if (body.GetComponent<Rigidbody2D>() is Rigidbody2D body2D) body2D.velocity = velocity;
                else body.GetComponent<Rigidbody>().velocity = velocity;
                break;
            case "contact": Engine.Contact(O(1), O(2)); break;
            case "part": Engine.Part(O(1), O(2)); break;
            case "trigger": Engine.Trigger(O(1), O(2)); break;
            case "show": Show(); break;
            case "quit": return;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }
    catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("bad command: " + e.Message);
    }
}
// Only reached when the loop ended, so the "quit" command, which returns, prints nothing.
if (Application.quitRequested) Console.WriteLine("Application.Quit");

// PlayerPrefs print in key order because values is a SortedDictionary.
static void Show()
{
    Console.WriteLine("scene " + Application.loadedLevelName);
    foreach (var drawn in Engine.screen) Console.WriteLine("  gui " + drawn);
    foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
    {
        string shown = "  " + o.name + " " + o.transform.position;
        if (o.GetComponent<Text>() is Text t) shown += " text \"" + t.text + "\"";
        if (o.GetComponent<Image>() is Image i) shown += " sprite " + i.sprite?.name;
        if (o.GetComponent<AudioSource>() is AudioSource s) shown += " pitch " + s.pitch.ToString("F2");
        if (o.GetComponent<Rigidbody2D>() is Rigidbody2D r2) shown += " velocity " + r2.velocity + " angular " + r2.angularVelocity.ToString("F2");
        if (o.GetComponent<Rigidbody>() is Rigidbody r) shown += " velocity " + r.velocity + " angular " + r.angularVelocity;
        Console.WriteLine(shown);
    }
    Console.WriteLine("  PlayerPrefs " + string.Join(" ", PlayerPrefs.values.Select(p => p.Key + "=" + p.Value)));
    Console.WriteLine("  AudioListener.volume " + AudioListener.volume);
}
