// The start: does Unity's part. It registers the scenes, loads Splash and plays commands read one
// a line from standard input; the README lists them.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Registering must come before Load, which looks the name up. Run(0.1f) plays round(0.1 /
    /// (1/30)) = 3 frames, so Splash is built in the first frame and its scripts wake and start
    /// before any command is read.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Host.Load("Splash");
        Host.Run(0.1f);
        string line;
        // ReadLine gives null at the end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
            Do(line);
    }

    /// <summary>The object of that name, an active one first.</summary>
    public static GameObject Find(string name) =>
        Host.Objects.Where(o => o.name == name).OrderBy(o => !o.activeSelf).FirstOrDefault()
        ?? throw new ArgumentException("no object " + name);

    /// <summary>
    /// Invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    public static void Do(string line)
    {
        Console.WriteLine("> " + line);
        // An empty line leaves no words, so words[0] throws IndexOutOfRangeException, which the
        // catch below prints.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            bool contact = new[] { "enter", "exit", "stay", "hit" }.Contains(words[0]);
            // Find throws ArgumentException for an unknown name, so a contact or click command
            // with a bad name stops here, before the switch does anything.
            var target = contact || words[0] == "click" ? Find(words[1]) : null;
            var other = contact ? Find(words[2]) : null;
            // The command still goes ahead, but SendMessage drops every message to an inactive
            // object.
            if (target != null && !target.activeSelf) Console.WriteLine(words[1] + " is not active");
            switch (words[0])
            {
                case "load": Host.Load(words[1]); break;
                case "set": PlayerPrefs.SetInt(words[1], int.Parse(words[2])); break;
                case "click":
                    // A fourth word becomes a bool if it reads true or false, else a float. For
                    // example, "click X M 2" sends 2f, which Host.Call converts to M's parameter
                    // type. A method is matched only if its parameter count fits the argument
                    // given.
                    target.SendMessage(words[2], words.Length < 4 ? null : bool.TryParse(words[3], out var flag) ? flag : Number(words[3]));
                    break;
                case "enter": target.SendMessage("OnTriggerEnter", other.GetComponent<Collider>()); break;
                case "exit": target.SendMessage("OnTriggerExit", other.GetComponent<Collider>()); break;
                // The trigger message is sent before each frame, so "stay A B 0.5" gives 15 frames
                // and 15 calls.
                case "stay": Host.Run(Number(words[3]), () => target.SendMessage("OnTriggerStay", other.GetComponent<Collider>())); break;
                case "hit": target.SendMessage("OnCollisionEnter", new Collision(other)); break;
                case "wait": Host.Run(Number(words[1])); break;
                case "show": Show(words.Length > 1 ? Find(words[1]) : null); break;
                default: Console.WriteLine("commands: load, set, click, enter, exit, stay, hit, wait, show"); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            // Only these three kinds are printed; any other exception leaves Do.
            Console.WriteLine(e.Message);
        }
    }

    static void Show(GameObject o)
    {
        if (o != null)
        {
            Console.WriteLine(o.name + ": position " + o.transform.position + ", rotation "
                + o.transform.rotation.eulerAngles + ", active " + o.activeSelf);
            return;
        }
        Console.WriteLine("scene " + Host.SceneName(Host.ActiveScene) + ", time scale " + Time.timeScale + ", gold " + PlayerPrefs.GetInt("gold")
            + ", level " + PlayerPrefsHandler.GetCurrentLevel() + ", levels open " + PlayerPrefsHandler.GetLevelsOpen());
        var active = Host.Objects.Where(x => x.activeSelf).ToList();
        // Objects that share a name are counted once: two active "Shell(Clone)" objects show as
        // "Shell(Clone) x2".
        Console.WriteLine("active: " + string.Join(", ", active.GroupBy(x => x.name).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
        // Texts are listed from inactive objects too; images below come only from active ones.
        foreach (var text in Host.Objects.Select(x => x.GetComponent<Text>()).Where(t => t != null))
            Console.WriteLine(text.gameObject.name + ": \"" + text.text + "\"");
        foreach (var image in active.Select(x => x.GetComponent<Image>()).Where(i => i != null))
            Console.WriteLine(image.gameObject.name + ": fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
    }
}
