using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Runs the game as Unity would and reads the commands of the shared JOBS list. Names are
    /// GameObject names among the active objects; NAME#N takes the Nth of that name.
    /// </summary>
    public class Host
    {
        private string scene;
        private bool suspended;

        /// <summary>A start: the save kept, the scenes registered, "Menu" loaded.</summary>
        public void Start()
        {
            PlayerLoop.Reset();
            Game.Objects.Clear();
            Advertisement.answer = ShowResult.Finished;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Scenes.Register();
            SceneManager.LoadScene("Menu");
            Frame();
        }

        /// <summary>One frame, unless the application is paused (in the background).</summary>
        public void Frame()
        {
            if (suspended) return;
            PlayerLoop.Frame();
            string active = SceneManager.GetActiveScene().name;
            if (active != scene) Console.WriteLine("scene: " + active);
            scene = active;
        }

        public void Wait(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += PlayerLoop.step) Frame();
        }

        public GameObject Find(string name)
        {
            int hash = name.LastIndexOf('#');
            int index = hash > 0 ? int.Parse(name.Substring(hash + 1)) - 1 : 0;
            if (hash > 0) name = name.Substring(0, hash);
            GameObject found = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ElementAtOrDefault(index);
            if (found == null) throw new ArgumentException("no active object named " + name);
            return found;
        }

        /// <summary>Runs one command, then one frame (wait runs as many as its seconds take).</summary>
        public void Run(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            try
            {
                if (words[0] == "wait") { Wait(Number(words[1])); return; }
                Command(words, string.Join(" ", words.Skip(1)));
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + e.Message);
                return;
            }
            Frame();
        }

        private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        private void Command(string[] words, string rest)
        {
            switch (words[0])
            {
                case "load": SceneManager.LoadScene(rest); break;
                case "click":
                    Pointer<IPointerDownHandler>(Find(rest), (h, d) => h.OnPointerDown(d));
                    Pointer<IPointerUpHandler>(Find(rest), (h, d) => h.OnPointerUp(d));
                    Pointer<IPointerClickHandler>(Find(rest), (h, d) => h.OnPointerClick(d));
                    break;
                case "press": Pointer<IPointerDownHandler>(Find(rest), (h, d) => h.OnPointerDown(d)); break;
                case "release": Pointer<IPointerUpHandler>(Find(rest), (h, d) => h.OnPointerUp(d)); break;
                case "hover": Pointer<IPointerEnterHandler>(Find(rest), (h, d) => h.OnPointerEnter(d)); break;
                case "leave": Pointer<IPointerExitHandler>(Find(rest), (h, d) => h.OnPointerExit(d)); break;
                case "drag":
                    GameObject stick = Find(words[1]);
                    Vector2 offset = new Vector2(Number(words[2]), Number(words[3]));
                    Pointer<IPointerDownHandler>(stick, (h, d) => h.OnPointerDown(d));
                    Pointer<IDragHandler>(stick, (h, d) => h.OnDrag(d), offset);
                    break;
                case "slider": Find(words[1]).GetComponent<Slider>().value = Number(words[2]); break;
                case "key": Input.Tap(rest); break;
                case "gui": Gui(words); break;
                case "call": Call(Find(words[1]), words[2]); break;
                case "ad": Advertisement.answer = (ShowResult)Enum.Parse(typeof(ShowResult), rest, true); break;
                case "apppause":
                    suspended = rest == "on";
                    PlayerLoop.Broadcast("OnApplicationPause", suspended);
                    break;
                case "show": Console.Write(Show(words.Length > 1 ? Find(rest) : null)); break;
                default: throw new ArgumentException("unknown command " + words[0]);
            }
        }

        /// <summary>A pointer event on the object's screen point (plus an offset), sent to every part that takes it.</summary>
        private void Pointer<T>(GameObject target, Action<T, PointerEventData> send, Vector2 offset = default(Vector2))
        {
            CameraUI ui = Game.Get<CameraUI>();
            Vector2 screen = ui ? (Vector2)ui.component.WorldToScreenPoint(target.transform.position) : Vector2.zero;
            PointerEventData data = new PointerEventData { position = screen + offset };
            foreach (T handler in target.GetComponents<T>())
            {
                try { send(handler, data); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        private void Gui(string[] words)
        {
            bool ctrl = words.Contains("ctrl"), alt = words.Contains("alt");
            Event e = new Event { control = ctrl, alt = alt };
            switch (words[1])
            {
                case "click":
                case "drag":
                    e.mousePosition = new Vector2(Number(words[2]), Number(words[3]));
                    e.type = words[1] == "click" ? EventType.MouseDown : EventType.MouseDrag;
                    PlayerLoop.SendGUI(e);
                    if (words[1] == "click") PlayerLoop.SendGUI(new Event { type = EventType.MouseUp, mousePosition = e.mousePosition, control = ctrl, alt = alt });
                    return;
                case "char": e.type = EventType.KeyDown; e.character = words[2][0]; break;
                case "key": e.type = EventType.KeyDown; e.keyCode = (KeyCode)Enum.Parse(typeof(KeyCode), words[2]); break;
                default: throw new ArgumentException("unknown gui event " + words[1]);
            }
            PlayerLoop.SendGUI(e);
        }

        /// <summary>As the editor would: a ContextMenu item or a public method without parameters.</summary>
        private void Call(GameObject target, string method)
        {
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 0 && (x.IsPublic || x.IsDefined(typeof(ContextMenu))));
                if (m != null) { m.Invoke(script, null); return; }
            }
            throw new ArgumentException(target.name + " has no method " + method);
        }

        /// <summary>The active objects under the target, or in the whole scene, with what their parts show.</summary>
        public string Show(GameObject target)
        {
            StringBuilder text = new StringBuilder();
            Transform[] roots = target != null ? new[] { target.transform }
                : Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToArray();
            foreach (Transform root in roots) Show(root, 0, text);
            text.AppendFormat("cursor: {0}, {1}; paused: {2}\n", Cursor.lockState, Cursor.visible ? "shown" : "hidden", Game.pause);
            return text.ToString();
        }

        private static void Show(Transform t, int depth, StringBuilder text)
        {
            if (!t.gameObject.activeInHierarchy) return;
            text.Append(' ', depth * 2).Append(t.name).Append(' ').Append(t.position);
            if (t.rotation != Quaternion.identity) text.Append(" rot=").Append(t.eulerAngles);
            foreach (Component c in t.GetComponents<Component>())
            {
                if (c is Text label) text.AppendFormat(" text=\"{0}\"", label.text);
                if (c is Image image) text.AppendFormat(" fill={0:0.00}{1}", image.fillAmount, image.enabled ? "" : " hidden");
                if (c is Toggle toggle) text.AppendFormat(" isOn={0}", toggle.isOn);
                if (c is Slider slider) text.AppendFormat(" value={0:0.00}", slider.value);
                if (c is Selectable selectable && !selectable.interactable) text.Append(" interactable=False");
                if (c is AudioSource audio)
                    text.AppendFormat(" clip={0} volume={1:0.00} playing={2}", audio.clip ? audio.clip.name : "-", audio.volume, audio.isPlaying);
                if (c is ParticleSystem particles && particles.particleCount > 0) text.AppendFormat(" emitted={0}", particles.particleCount);
                if (c is Entity entity) text.AppendFormat(" health={0}", entity.health);
            }
            text.Append('\n');
            for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, text);
        }
    }
}
