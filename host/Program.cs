// The host: builds the scene, then reads one typed command a line (see README) and steps the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        SceneBuilder.Build(args.Length > 0 ? args[0] : SceneBuilder.FindAssets());
        Console.WriteLine("ready: type commands, one a line (quit ends)");
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                break;
            }
            try
            {
                Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }
    }

    public static void Run(string[] w)
    {
        switch (w[0])
        {
            case "call": Call(Find(w[1]), w[2], w.Skip(3).ToArray()); break;
            case "click": Click(Find(w[1])); break;
            case "mouse":
                Vector3 to = new Vector3(F(w[1]), F(w[2]), 0);
                if (dragged != null)
                {
                    PointerEventData d = new PointerEventData(EventSystem.current) { position = to, delta = to - Input.mousePosition };
                    foreach (IDragHandler h in dragged.GetComponents<IDragHandler>())
                    {
                        h.OnDrag(d);
                    }
                }
                else
                {
                    EventSystem.current.PointerOverUI = false;
                    Over(null);
                }
                Input.SetMousePosition(to);
                break;
            case "down": case "up":
                Press(w.Length > 1 ? w[1] : "0", w[0] == "down");
                if (w.Length == 1 || w[1] == "0")
                {
                    dragged = w[0] == "down" && over != null && over.GetComponent<IDragHandler>() != null ? over : null;
                }
                break;
            case "scroll":
                Input.SetAxis("Mouse ScrollWheel", F(w[1])); // lasts one frame
                break;
            case "key":
                KeyCode[] keys = w[1].Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
                foreach (KeyCode k in keys)
                {
                    Input.SetKey(k, true);
                }
                EngineLoop.Step();
                foreach (KeyCode k in keys.Reverse())
                {
                    Input.SetKey(k, false); // let go of the last key first, as a hand does (Ctrl+/ acts on the / going up)
                    EngineLoop.Step();
                }
                break;
            case "type":
                GameObject go = Find(w[1]);
                string text = string.Join(" ", w.Skip(2));
                if (go.GetComponent<InputField>() != null)
                {
                    go.GetComponent<InputField>().text = text;
                    go.GetComponent<InputField>().onEndEdit.Invoke(text);
                }
                else if (go.GetComponent<Slider>() != null)
                {
                    go.GetComponent<Slider>().value = F(text);
                }
                else
                {
                    go.GetComponent<Dropdown>().value = int.Parse(text);
                }
                break;
            case "frames": Steps(int.Parse(w[1])); break;
            case "wait": Steps((int)(F(w[1]) * 60)); break;
            case "show": Show(); return;
            default: Console.WriteLine("unknown command: " + w[0]); return;
        }
        Steps(2);
    }

    static void Steps(int n)
    {
        for (int i = 0; i < n; i++)
        {
            EngineLoop.Step();
        }
    }

    // a mouse button by number, else a key held down until its "up" (e.g. Ctrl held for a Ctrl-click)
    static void Press(string what, bool down)
    {
        if (int.TryParse(what, out int button))
            Input.SetMouseButton(button, down);
        else
            Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), what, true), down);
    }

    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // a scene object by name (active ones first, then inactive UI below the scene roots); "A/B/C" is a path below A;
    // "A#n" is the n-th object named A (e.g. the rows a list made from one template)
    public static GameObject Find(string name)
    {
        string[] path = name.Split(new[] { '/' }, 2), nth = path[0].Split('#');
        GameObject go = nth.Length == 1 ? GameObject.Find(path[0]) : null;
        if (go == null)
        {
            go = SceneBuilder.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).Where(g => g.name == nth[0]).ElementAtOrDefault(nth.Length > 1 ? int.Parse(nth[1]) - 1 : 0);
        }
        if (go != null && path.Length > 1)
        {
            Transform t = go.transform.Find(path[1]);
            go = t != null ? t.gameObject : null;
        }
        if (go == null)
        {
            throw new ArgumentException("no object " + name);
        }
        return go;
    }

    // what a scene button wired to that public method does
    static void Call(GameObject go, string method, string[] args)
    {
        foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && Fits(x.GetParameters(), args));
            if (m != null)
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] values = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    string a = i == ps.Length - 1 ? string.Join(" ", args.Skip(i)) : args[i];
                    values[i] = Arg(ps[i].ParameterType, a);
                }
                object result = m.Invoke(c, values);
                if (result != null)
                {
                    Console.WriteLine(result);
                }
                return;
            }
        }
        throw new ArgumentException("no method " + method + " on " + go.name);
    }

    static bool Fits(ParameterInfo[] ps, string[] args)
    {
        return ps.Length == args.Length || (ps.Length > 0 && ps.Length < args.Length && ps[ps.Length - 1].ParameterType == typeof(string));
    }

    static object Arg(Type type, string a)
    {
        if (type == typeof(string)) return a;
        if (type.IsEnum) return Enum.Parse(type, a, true);
        if (type == typeof(GameObject)) return Find(a);
        if (typeof(Component).IsAssignableFrom(type)) return Find(a).GetComponent(type);
        return Convert.ChangeType(a, type, CultureInfo.InvariantCulture);
    }

    // the UI element under the pointer (the last one clicked; "mouse x y" leaves it) and the one the held left button drags
    static GameObject over, dragged;

    static void Over(GameObject go)
    {
        PointerEventData e = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
        if (over != null && over != go)
        {
            foreach (IPointerExitHandler h in over.GetComponents<IPointerExitHandler>())
            {
                h.OnPointerExit(e);
            }
        }
        if (go != null && over != go)
        {
            foreach (IPointerEnterHandler h in go.GetComponents<IPointerEnterHandler>())
            {
                h.OnPointerEnter(e);
            }
        }
        over = go;
    }

    // a click on a UI element: the pointer enters it, pointer down, up and click to its handlers; a Toggle flips, a Button fires
    static void Click(GameObject go)
    {
        EventSystem.current.PointerOverUI = true;
        Over(go);
        PointerEventData e = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = Input.mousePosition };
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
        {
            h.OnPointerDown(e);
        }
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
        {
            h.OnPointerUp(e);
        }
        foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
        {
            h.OnPointerClick(e);
        }
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
        {
            toggle.isOn = !toggle.isOn;
        }
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.Invoke();
        }
    }

    // the blocks, the current state and the camera
    static void Show()
    {
        Creator creator = Creator.Instance;
        Camera cam = Camera.main;
        foreach (BlockInstance b in creator.Blocks.Values)
        {
            Bounds bb = b.AABB;
            Vector3 p = b.transform.position;
            Vector3 s = cam.WorldToScreenPoint(bb.size == Vector3.zero ? p : new Vector3(bb.center.x, bb.max.y, bb.center.z));
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "block {0} id {1} colour {2} at ({3:0.##}, {4:0.##}, {5:0.##}) turned {10:0}{6}{7} top on screen {8:0} {9:0}",
                b.InstanceID, b.Ref.ID, b.MaterialId, p.x, p.y, p.z, b.Visible ? "" : " hidden", creator.SelectedBlocks.ContainsKey(b.InstanceID) ? " selected" : "", s.x, s.y, b.transform.eulerAngles.y));
        }
        object state = typeof(ByTheTale.StateMachine.MachineBehaviour).GetField("currentState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(creator);
        Vector3 c = cam.transform.position, f = cam.transform.forward;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} blocks, {1} selected, state {2}, camera at ({3:0.##}, {4:0.##}, {5:0.##}) looking ({6:0.##}, {7:0.##}, {8:0.##})",
            creator.Blocks.Count, creator.SelectedBlocks.Count, state != null ? state.GetType().Name : "none", c.x, c.y, c.z, f.x, f.y, f.z));
    }
}
