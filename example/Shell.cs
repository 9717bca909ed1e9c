// The host's console part: starts the engine stand-in on scene 0, runs the typed commands and the
// frames in real time, and prints the active hierarchy.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Shell {
    public static void Start() {
        Player.Reset();
        // The builder is set before LoadScene, so loading scene 0 runs Scenes.Build(0); Frames(0)
        // then runs the minimum two frames.
        Player.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene(0);
        Frames(0);
    }

    /// <summary>
    /// Runs frames in real time for the given seconds, at least two, so that a scene loaded at the
    /// end of the first has started.
    /// </summary>
    public static void Frames(float seconds) {
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        // At least two frames run even for 0 seconds, then frames run until the elapsed time
        // reaches seconds, and a quit request stops them at once; e.g. wait 0.5 runs about 50
        // frames of at least 10 ms each.
        for (int frame = 0; (frame < 2 || last < seconds) && !Player.QuitRequested; frame++) {
            Thread.Sleep(10);
            double now = clock.Elapsed.TotalSeconds;
            // Each frame's delta is the real time since the previous frame, so the deltas add up
            // to the total elapsed time.
            Player.Frame((float)(now - last));
            last = now;
        }
    }

    /// <summary>
    /// Runs one command: click, type, key, wait or show. Returns the seconds of frames it asks for.
    /// </summary>
    public static float Execute(string line, TextWriter output) {
        // Splits at the first space only: "type Name Ann Lee" gives "type" and "Name Ann Lee"; an
        // empty line gives an empty command, which prints the help.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        try {
            switch (words[0]) {
                case "click":
                    // Searches active objects depth-first and takes the first interactable button
                    // whose name, or the text of a direct child, equals the rest; deeper texts
                    // don't count.
                    Button button = Walk(Player.Roots, 0).Select(n => n.Node.GetComponent<Button>()).FirstOrDefault(b => b != null && b.interactable &&
                        (b.name == rest || Children(b.gameObject).Any(c => c.GetComponent<Text>() != null && c.GetComponent<Text>().text == rest)));
                    if (button == null) {
                        output.WriteLine("No button " + rest);
                    }
                    else {
                        // Invokes the listeners directly, with no pointer event.
                        button.onClick.Invoke();
                    }
                    break;
                case "type":
                    // The second split keeps the rest as the text, spaces included; with no text
                    // the field is emptied.
                    string[] field = rest.Split(' ', 2);
                    InputField input = Walk(Player.Roots, 0).Select(n => n.Node.GetComponent<InputField>()).FirstOrDefault(f => f != null && f.name == field[0]);
                    if (input == null) {
                        output.WriteLine("No field " + field[0]);
                    }
                    else {
                        input.text = field.Length > 1 ? field[1] : "";
                    }
                    break;
                case "key":
                    // An unknown key name makes Enum.Parse throw, and the catch below prints the
                    // exception.
                    Player.Press(Enum.Parse<KeyCode>(rest));
                    break;
                case "wait":
                    // Wait is the only command that asks for frames, and the caller runs Frames
                    // for these seconds; invariant culture reads "0.5" with a dot whatever the
                    // system locale.
                    return float.Parse(rest, CultureInfo.InvariantCulture);
                case "show":
                    Show(output);
                    break;
                default:
                    output.WriteLine("Commands: click <label>, type <field> <text>, key Escape, wait <seconds>, show");
                    break;
            }
        }
        catch (Exception e) {
            // A failing command prints its exception and asks for no frames.
            output.WriteLine(e);
        }
        return 0;
    }

    /// <summary>
    /// One line per active object: name, texts, sprites, colours, materials, buttons, inputs,
    /// GUIAnim in or out, and outside the Canvas the position and rotation.
    /// </summary>
    public static void Show(TextWriter output) {
        // Indents two spaces per depth; inactive objects and their children are left out.
        foreach ((GameObject node, int depth) in Walk(Player.Roots, 0)) {
            StringBuilder line = new StringBuilder(new string(' ', depth * 2) + node.name);
            Text text = node.GetComponent<Text>();
            if (text != null) {
                line.Append(" \"" + text.text + "\"" + (text.color.Equals(Color.white) ? "" : " color=" + text.color));
            }
            Image image = node.GetComponent<Image>();
            if (image != null) {
                // The sprite test uses Unity's object truth test, so a missing or destroyed sprite
                // prints none.
                line.Append(" sprite=" + (image.sprite ? image.sprite.name : "none") + " color=" + image.color);
            }
            Button button = node.GetComponent<Button>();
            if (button != null) {
                line.Append(button.interactable ? " [button]" : " [button off]");
            }
            InputField input = node.GetComponent<InputField>();
            if (input != null) {
                line.Append(" [input \"" + input.text + "\"]");
            }
            MeshRenderer meshRenderer = node.GetComponent<MeshRenderer>();
            if (meshRenderer != null) {
                line.Append(" material=" + meshRenderer.material);
            }
            GUIAnim anim = node.GetComponent<GUIAnim>();
            if (anim != null) {
                line.Append(anim.IsIn ? " (in)" : " (out)");
            }
            // Objects under a root named Canvas are UI, so only the others get a position and
            // rotation.
            if (!InCanvas(node.transform)) {
                line.Append(" pos=" + node.transform.position + " rot=" + node.transform.eulerAngles);
            }
            output.WriteLine(line);
        }
    }

    private static bool InCanvas(Transform t) {
        // Climbs to the root and tests its name, e.g. a Label under Next under Canvas counts as
        // inside.
        return t.parent == null ? t.name == "Canvas" : InCanvas(t.parent);
    }

    private static List<GameObject> Children(GameObject node) {
        // ToList takes the children as they are at the time of the call.
        return Enumerable.Range(0, node.transform.childCount).Select(x => node.transform.GetChild(x).gameObject).ToList();
    }

    private static IEnumerable<(GameObject Node, int Depth)> Walk(IEnumerable<GameObject> nodes, int depth) {
        // Preorder: a node is yielded before its children, and an inactive node hides its whole
        // subtree.
        foreach (GameObject node in nodes.Where(n => n.activeInHierarchy)) {
            yield return (node, depth);
            foreach ((GameObject, int) child in Walk(Children(node), depth + 1)) {
                yield return child;
            }
        }
    }
}
