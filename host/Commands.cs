// The host's commands, read from standard input: click, slide, key, axis, gui, move, wait, show, prefs, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Commands
    {
        /// <summary>What a button's OnClick points at, where that is a script on another object.</summary>
        public static readonly Dictionary<GameObject, MonoBehaviour> Targets = new Dictionary<GameObject, MonoBehaviour>();

        /// <summary>A button whose OnClick points at another GameObject's SetActive, such as a dialog's close button.</summary>
        public static readonly Dictionary<GameObject, GameObject> Switches = new Dictionary<GameObject, GameObject>();

        /// <summary>What a slider's OnValueChanged calls on the script in Targets.</summary>
        public static readonly Dictionary<GameObject, string> OnValueChanged = new Dictionary<GameObject, string>();

        /// <summary>Runs one command line; false on quit.</summary>
        public static bool Run(string line)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (w[0])
                {
                    case "click": Click(w[1], w[2], w.Length > 3 ? w[3] : null); break;
                    case "slide": Slide(w[1], Number(w[2])); break;
                    case "key": Loop.PressKey(Enum.Parse<KeyCode>(w[1])); Loop.Step(); break;
                    case "axis": Loop.HoldAxis(w[1], Number(w[2])); break;
                    case "gui": Loop.ClickGui(line.Trim().Substring(4)); Loop.Step(); break;
                    case "move": Find(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4])); break;
                    case "wait": Loop.Run(Number(w[1])); break;
                    case "show": Show(w.Length > 1 ? w[1] : null); break;
                    case "prefs":
                        foreach (var kv in PlayerPrefs.All) Console.WriteLine($"  {kv.Key} = {Convert.ToString(kv.Value, CultureInfo.InvariantCulture)}");
                        break;
                    case "quit": return false;
                    default: Console.WriteLine("unknown command: " + w[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
            {
                Console.WriteLine($"bad command: {line.Trim()} ({e.Message})");
            }
            return true;
        }

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static GameObject Find(string name) => Loop.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>Calls a public method of a script on the named object, or of the script its button points at; never the store's purchase answers.</summary>
        public static void Click(string objectName, string method, string arg = null)
        {
            if (typeof(IGSSInAppPurchases).GetMethod(method) != null)
            {
                Console.WriteLine($"click refused: {method} is the store's answer, not a button");
                return;
            }
            GameObject go = Find(objectName);
            if (go == null)
            {
                Console.WriteLine($"click refused: no active object {objectName}");
                return;
            }
            if (go.GetComponent<Button>() is Button button && !button.interactable)
            {
                Console.WriteLine($"click refused: {objectName} is not interactable");
                return;
            }
            var scripts = Loop.Components(go).OfType<MonoBehaviour>().ToList();
            if (Targets.TryGetValue(go, out MonoBehaviour target) && target) scripts.Add(target);
            int args = arg == null ? 0 : 1;
            foreach (MonoBehaviour script in scripts)
            {
                MethodInfo m = script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args);
                if (m == null) continue;
                object[] values = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                try { m.Invoke(script, values); }
                catch (TargetInvocationException e) { Loop.LogException(e.InnerException); }
                Loop.Settle();
                return;
            }
            if (method == "SetActive" && Switches.TryGetValue(go, out GameObject switched))
            {
                switched.SetActive(bool.Parse(arg));
                Loop.Settle();
                return;
            }
            Console.WriteLine($"click refused: {objectName} has no method {method}");
        }

        /// <summary>Drags a slider: sets its value, then calls what its OnValueChanged points at.</summary>
        public static void Slide(string objectName, float value)
        {
            GameObject go = Find(objectName);
            if (go == null || !OnValueChanged.TryGetValue(go, out string method))
            {
                Console.WriteLine($"slide refused: no active slider {objectName}");
                return;
            }
            go.GetComponent<Slider>().value = value;
            Click(objectName, method);
        }

        static void Show(string name)
        {
            GameObject named = name == null ? null : Find(name);
            if (name != null && named == null)
            {
                Console.WriteLine($"no active object {name}");
                return;
            }
            if (named != null) Console.WriteLine($"{name} at {named.transform.position} rotation {named.transform.eulerAngles}");
            var roots = named != null ? new List<GameObject> { named }
                : Loop.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy).ToList();
            foreach (GameObject root in roots) ShowTree(root.transform, "  ");
            if (name == null)
                foreach (string line in Loop.GuiLines) Console.WriteLine("  gui: " + line);
        }

        static void ShowTree(Transform t, string indent)
        {
            var parts = new List<string> { t.gameObject.name };
            foreach (Component c in Loop.Components(t.gameObject))
            {
                if (c is Text text) parts.Add($"\"{text.text}\"");
                else if (c is Image image)
                {
                    if (image.sprite) parts.Add("sprite " + image.sprite.name);
                    if (image.fillAmount != 1f) parts.Add($"fill {image.fillAmount:0.00}");
                    if (image.color.a != 1f) parts.Add($"alpha {image.color.a:0.00}");
                }
                else if (c is Slider slider) parts.Add($"value {slider.value:0.00}");
                else if (c is Button button && !button.interactable) parts.Add("(locked)");
                else if (c is TrailRenderer trail) parts.Add($"trail {trail.time:0.00}");
                else if (c is Renderer renderer)
                {
                    if (!renderer.enabled) parts.Add("(hidden)");
                    foreach (Material m in renderer.sharedMaterials) if (m.mainTexture) parts.Add("texture " + m.mainTexture.name);
                }
                else if (c is Animator animator && animator.enabled) parts.Add("(animating)");
                else if (c is FlightSystem flight) parts.Add($"speed {flight.Speed:0}");
                else if (c is Rigidbody body && !body.isKinematic && body.velocity != Vector3.zero) parts.Add($"velocity {body.velocity}");
                else if (c is UnityEngine.PostProcessing.PostProcessingBehaviour post && post.profile.chromaticAberration.enabled) parts.Add("(chromatic aberration)");
                else if (c is AudioSource audio && audio.isPlaying) parts.Add($"(playing {audio.clip.name})");
                else if (c is Behaviour b && c.GetType().Assembly.GetName().Name == "Game") parts.Add(b.enabled ? $"<{c.GetType().Name}>" : $"<{c.GetType().Name} off>");
            }
            Console.WriteLine(indent + string.Join(" ", parts));
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf) ShowTree(t.GetChild(i), indent + "  ");
        }
    }
}
