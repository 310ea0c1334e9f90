// Helpers that build scene objects in code, as a scene file would hold them; missing art is a blank placeholder with a name.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Kit
    {
        public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            if (tag != null) go.tag = tag;
            go.SetActive(active);
            return go;
        }

        public static GameObject Obj(string name, GameObject parent, Vector3 position, bool active = true, string tag = null)
        {
            GameObject go = Obj(name, parent, active, tag);
            go.transform.position = position;
            return go;
        }

        public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
        {
            var c = go.AddComponent<T>();
            init?.Invoke(c);
            return c;
        }

        /// <summary>A button whose OnClick points at a script on another object.</summary>
        public static GameObject Button(string name, GameObject parent, MonoBehaviour target, bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            go.AddComponent<Button>();
            if (target != null) Commands.Targets[go] = target;
            return go;
        }

        public static BoxCollider Box(GameObject go, float size, bool trigger = false) =>
            Add<BoxCollider>(go, b => { b.size = Vector3.one * size; b.isTrigger = trigger; });

        public static AudioSource Sound(GameObject parent, string clip, bool loop = false, bool playOnAwake = false)
        {
            var source = Obj(clip, parent).AddComponent<AudioSource>();
            source.clip = new AudioClip(clip, loop ? 30f : 1f);
            source.loop = loop;
            source.playOnAwake = playOnAwake;
            return source;
        }

        public static Texture2D Texture(string name) => new Texture2D(64, 64) { name = name };

        /// <summary>Fills a script's unset public object fields with new objects named after the fields, under the given parent.</summary>
        public static void Fill(MonoBehaviour script, GameObject under, bool active = false)
        {
            foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(script) is Object set && set) continue;
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(GameObject)) value = Obj(f.Name, under, active);
                else if (t == typeof(Transform)) value = Obj(f.Name, under, active).transform;
                else if (t == typeof(AudioSource)) value = Sound(under, f.Name);
                else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) value = Obj(f.Name, under, active).AddComponent(t);
                else if (t == typeof(AudioClip)) value = new AudioClip(f.Name);
                else if (t == typeof(Sprite)) value = new Sprite(f.Name);
                else if (t == typeof(Texture) || t == typeof(Texture2D)) value = Texture(f.Name);
                else if (t == typeof(Material)) value = new Material(f.Name);
                if (value != null) f.SetValue(script, value);
            }
        }
    }
}
