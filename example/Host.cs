// The start: does the engine's part. It builds the Launch scene's objects (GameEntry with the framework's and the
// project's components, the camera, the ground) from the view Assets/GameMain/Launch.json, runs the frame loop and
// takes typed commands, one a line, running one frame after each.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;

namespace RepairMachine.Example
{
    public class Host
    {
        readonly TextWriter output;
        GameObject pointed;

        public Host(TextWriter output) { this.output = output; }

        public static string FindRoot()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets", "GameMain"))) return d.FullName;
            return Environment.CurrentDirectory;
        }

        public void Start()
        {
            Application.dataPath = Path.Combine(FindRoot(), "Assets");
            // the project's assembly is loaded before its views name its types
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(GameEntry).TypeHandle);
            var launch = Object.Instantiate(Views.Load("Assets/GameMain/Launch.json"));
            foreach (Transform child in launch.transform) child.SetParent(null);
            Object.Destroy(launch);
            EngineLoop.RunFor(0.2f); // the launch procedure loads the config and tables, then opens LoginForm
        }

        /// <summary>Runs one typed command and then one frame; false once the program has quit.</summary>
        public bool Exec(string line)
        {
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return !Application.IsQuitting;
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            EngineLoop.StartPending();
            try
            {
                switch (parts[0])
                {
                    case "show": Show(arg); break;
                    case "click": Pointer(arg, PointerInput.Click); break;
                    case "press": Pointer(arg, PointerInput.Down); break;
                    case "release": Pointer(arg, PointerInput.Up); break;
                    case "point":
                        var target = Resolve(arg);
                        if (pointed) PointerInput.Exit(pointed);
                        pointed = target; PointerInput.Enter(target); break;
                    case "drag":
                        var ends = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        PointerInput.Drag(Resolve(ends[0]), Resolve(ends[1])); break;
                    case "type":
                        var pt = arg.Split(' ', 2);
                        Type(Resolve(pt[0]), pt.Length > 1 ? pt[1] : ""); break;
                    case "scroll": Input.SetAxis("Mouse ScrollWheel", Number(arg)); break;
                    case "key": Input.Press(Key(arg)); break;
                    case "hold": Input.Hold(Key(arg)); break;
                    case "up": Input.Release(Key(arg)); break;
                    case "worldclick": WorldClick(arg); break;
                    case "say": SpeechStub.Heard = arg; break;
                    case "wait": EngineLoop.RunFor(Number(arg)); return !Application.IsQuitting;
                    case "quit": Application.Quit(); return false;
                    default: output.WriteLine("unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                output.WriteLine(e is ArgumentException ? e.Message : "cannot read: " + line);
            }
            EngineLoop.Frame();
            return !Application.IsQuitting;
        }

        static float Number(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

        static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

        void Pointer(string path, Action<GameObject> send)
        {
            var go = Resolve(path);
            EventSystem.pointerOverUI = go.GetComponent<RectTransform>() != null;
            Input.SetMouse(go.transform.position);
            if (send == PointerInput.Click || send == PointerInput.Down) Input.PressMouse(0);
            send(go);
        }

        void WorldClick(string arg)
        {
            var p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var go = Resolve(p[0]);
            Physics.PointedObject = go;
            Physics.PointedPoint = p.Length >= 4
                ? new Vector3(Number(p[1]), Number(p[2]), Number(p[3])) : go.transform.position;
            EventSystem.pointerOverUI = false;
            Input.PressMouse(0);
        }

        static void Type(GameObject go, string text)
        {
            var field = go.GetComponent<UnityEngine.UI.InputField>();
            if (field == null) throw new ArgumentException("not an input field: " + go.name);
            field.ActivateInputField(); field.text = text; field.DeactivateInputField(); // click, type, Enter
        }

        /// <summary>The open forms and shown entities, then any other scene root.</summary>
        static GameObject[] Roots() =>
            Object.FindObjectsOfType<UIFormLogic>().Select(f => f.gameObject)
                .Concat(Object.FindObjectsOfType<EntityLogic>().Select(e => e.gameObject))
                .Concat(GameObject.RootObjects.Where(r => r.activeInHierarchy)).Distinct().ToArray();

        static string Plain(string name) => name.Replace("(Clone)", "");

        static GameObject Resolve(string path)
        {
            var parts = path.Split('/', 2);
            var root = Roots().LastOrDefault(r => Plain(r.name) == parts[0]);
            var t = root == null ? null : parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
            if (t == null) throw new ArgumentException("no object at " + path);
            return t.gameObject;
        }

        void Show(string path)
        {
            var sb = new StringBuilder();
            if (path != "") Describe(Resolve(path).transform, 0, sb);
            else
            {
                foreach (var r in Object.FindObjectsOfType<UIFormLogic>()) Describe(r.transform, 0, sb);
                foreach (var r in Object.FindObjectsOfType<EntityLogic>()) Describe(r.transform, 0, sb);
            }
            output.Write(sb.ToString());
        }

        static void Describe(Transform t, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(Plain(t.name));
            if (!t.gameObject.activeSelf) { sb.AppendLine(" (inactive)"); return; }
            if (depth == 0 && !(t is RectTransform)) sb.Append(" at ").Append(t.position);
            foreach (var c in t.GetComponents<Component>())
            {
                var s = State(c);
                if (s != null) sb.Append(" [").Append(s).Append(']');
            }
            sb.AppendLine();
            foreach (Transform child in t) Describe(child, depth + 1, sb);
        }

        static string State(Component c)
        {
            switch (c)
            {
                case UnityEngine.UI.InputField f: return $"input \"{f.text}\"" + (f.interactable ? "" : " disabled");
                case UnityEngine.UI.Toggle g: return (g.isOn ? "on" : "off") + (g.interactable ? "" : " disabled");
                case UnityEngine.UI.Slider s: return $"slider {s.value:0.##}" + (s.interactable ? "" : " disabled");
                case UnityEngine.UI.Dropdown d: return $"dropdown {d.value}" + (d.options.Count > d.value ? " " + d.options[d.value].text : "");
                case UnityEngine.UI.Selectable b: return b.interactable ? "button" : "button disabled";
                case UnityEngine.UI.Text x: return $"\"{x.text}\"" + (x.color == Color.white || x.color == Color.black ? "" : " " + ColorName(x.color));
                case TMPro.TMP_Text x: return $"\"{x.text}\"";
                case TextMesh x: return $"\"{x.text}\"";
                case Camera x: return $"camera fov {x.fieldOfView:0.#}";
                case UnityEngine.UI.Image i when i.fillAmount < 1: return $"fill {i.fillAmount:0.##}";
                case UnityEngine.UI.Image i when i.sprite != null: return "image " + i.sprite.name;
            }
            return null;
        }

        static string ColorName(Color c) =>
            c == Color.red ? "red" : c == Color.green ? "green" : c == Color.yellow ? "yellow" : c == Color.gray ? "gray" : c.ToString();
    }

    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            Console.InputEncoding = Encoding.UTF8;
            var host = new Host(Console.Out);
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!host.Exec(line)) break;
            }
        }
    }
}
