// The host's part, in place of the Unity engine's scene and frame loop, the mouse and touch devices
// and the web page that sends messages: it builds the scene in code, then reads one line a frame
// from standard input and prints the state after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

public static class Host
{
    static readonly string[] uiNames = { "lab_titul", "lab_popis", "lab_podpisy", "but_lang_cz", "but_lang_de", "but_lang_en", "but_show_skut", "but_show_proj", "but_full" };

    /// <summary>Builds the scene with the pitch child at the given angle, runs its first frame (the Starts) and returns the controller.</summary>
    public static GameObject Build(float pitchDeg = 20)
    {
        Engine.NewScene();
        Screen.fullScreen = false;
        Time.deltaTime = 0.02f;
        GameObject camTree = new GameObject("camTree");
        GameObject pitch = Child("pitch", camTree);
        Child("camera", Child("pan", pitch)).AddComponent<Camera>();
        camTree.transform.localRotation = Quaternion.Euler(0, 180, 0);
        pitch.transform.localRotation = Quaternion.Euler(pitchDeg, 0, 0);
        // Blank placeholders for the two views' models: 0 as built, 1 the 1888 proposal.
        GameObject rootPart = new GameObject("rootPart");
        Child("asBuilt", rootPart);
        Child("proposal1888", rootPart);
        new GameObject("UIDoc").AddComponent<UIDocument>().visualTreeAsset = new VisualTreeAsset(Path.Combine(AppContext.BaseDirectory, "UI", "panel.uxml"));
        GameObject controller = new GameObject("controller");
        controller.AddComponent<camSc_cs03>().camTreeTr = camTree.transform;
        controller.AddComponent<contrNRK>();
        controller.AddComponent<uiSc>().rootPart = rootPart.transform;
        Engine.Frame();
        return controller;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    public static VisualElement Ui(string name) => GameObject.Find("UIDoc").GetComponent<UIDocument>().rootVisualElement.Q<VisualElement>(name);

    /// <summary>Sets the devices as one input line says, sends its event or message, and runs its frames.</summary>
    public static void Run(GameObject controller, string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
        Input.touches = new Touch[0];
        Input.mouseButton = -1;
        Input.axes.Clear();
        int frames = 1;
        switch (w[0])
        {
            case "mouse": Input.mouseButton = (int)n[0]; Input.axes["Mouse X"] = n[1]; Input.axes["Mouse Y"] = n[2]; break;
            case "wheel": Input.axes["Mouse ScrollWheel"] = n[0]; break;
            case "touch":
                Input.touches = Enumerable.Range(0, n.Length / 4).Select(i => new Touch { position = new Vector2(n[4 * i], n[4 * i + 1]), deltaPosition = new Vector2(n[4 * i + 2], n[4 * i + 3]),
                    phase = n[4 * i + 2] == 0 && n[4 * i + 3] == 0 ? TouchPhase.Stationary : TouchPhase.Moved }).ToArray();
                break;
            case "frames": frames = (int)n[0]; break;
            case "click": Ui(w[1]).SendEvent(new ClickEvent { isPrimary = true }); break;
            case "down": Ui(w[1]).SendEvent(new PointerDownEvent { isPrimary = true }); break;
            case "up": Ui(w[1]).SendEvent(new PointerUpEvent { isPrimary = true }); break;
            case "send": controller.SendMessage(w[1], w.Length < 3 ? null : bool.TryParse(w[2], out bool b) ? b : int.Parse(w[2])); break;
        }
        for (int i = 0; i < frames; i++) { Engine.Frame(); }
    }

    public static string State(GameObject controller)
    {
        Transform camTree = controller.GetComponent<camSc_cs03>().camTreeTr, rootPart = controller.GetComponent<uiSc>().rootPart;
        string s = $"yaw {camTree.eulerAngles.y:F2} pitch {camTree.GetChild(0).localEulerAngles.x:F2} position {camTree.position}"
            + $" fov {camTree.GetChild(0).GetChild(0).GetChild(0).GetComponent<Camera>().fieldOfView:F2}\n"
            + $"active view {(rootPart.GetChild(0).gameObject.activeSelf ? 0 : 1)} fullScreen {Screen.fullScreen}\n";
        foreach (string name in uiNames)
        {
            VisualElement e = Ui(name);
            s += $"  {name} \"{((TextElement)e).text}\" [{string.Join(" ", e.GetClasses())}]\n";
        }
        return s;
    }

    static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        GameObject controller = args.Length > 0 ? Build(float.Parse(args[0])) : Build();
        Console.Write(State(controller));
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.Trim() == "") { continue; }
            Run(controller, line);
            Console.Write("> " + line + "\n" + State(controller));
        }
    }
}
