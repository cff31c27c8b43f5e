// Stand-in for Unity's player (the host's part): the screen in text. It finds objects by '/'-separated paths
// and writes the active tree, one line per object, with what its UI components show.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class SceneText
    {
        /// <summary>
        /// The object at a path such as "Canvas/Panel/OK": the first name is a root object's, or else that of
        /// the first active object of that name found depth-first; then child by child. "Name" also matches
        /// "Name(Clone)", and "Name[n]" is the n-th active object of that name (from 0) among the siblings of
        /// the one found. Null when nothing is there.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (names.Length == 0) return null;
            IList<GameObject> roots = EngineHost.SceneRoots();
            int index;
            string first = Indexed(names[0], out index);
            IEnumerable<GameObject> starts = Named(roots, first).Concat(
                roots.SelectMany(DepthFirst).Where(go => go.activeInHierarchy && Matches(go, first)));
            foreach (GameObject start in starts)
            {
                GameObject current = index < 0 ? start
                    : Pick(start.transform.parent == null ? roots : Children(start.transform.parent.gameObject), first, index);
                for (int i = 1; i < names.Length && current != null; i++)
                {
                    string name = Indexed(names[i], out index);
                    current = Pick(Children(current), name, index);
                }
                if (current != null) return current;
            }
            return null;
        }

        // The name without a trailing "[n]", and n (-1 without one).
        static string Indexed(string element, out int index)
        {
            int open = element.LastIndexOf('[');
            if (open > 0 && element.EndsWith("]") && int.TryParse(element.Substring(open + 1, element.Length - open - 2),
                NumberStyles.None, CultureInfo.InvariantCulture, out index)) return element.Substring(0, open);
            index = -1;
            return element;
        }

        // Of the objects of that name, the first (active ones first), or the index-th active one.
        static GameObject Pick(IEnumerable<GameObject> objects, string name, int index)
        {
            IEnumerable<GameObject> named = Named(objects, name);
            return index < 0 ? named.FirstOrDefault() : named.Where(go => go.activeInHierarchy).Skip(index).FirstOrDefault();
        }

        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        /// <summary>The active tree from go down, indented two spaces a level.</summary>
        public static void Write(TextWriter output, GameObject go, int depth)
        {
            if (!go.activeInHierarchy) return;
            output.WriteLine(new string(' ', 2 * depth) + go.name + Describe(go));
            foreach (GameObject child in Children(go)) Write(output, child, depth + 1);
        }

        // What the object's enabled UI components show: a Text's text, a Button marker, a Toggle's state, an
        // InputField's text, a Slider's or Scrollbar's value, a Dropdown's choice, a graphic's colour other than
        // white, and interactable=false.
        static string Describe(GameObject go)
        {
            string shown = "";
            foreach (Component c in go.GetComponents<Component>())
            {
                Behaviour behaviour = c as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled) continue;
                Text text = c as Text;
                Dropdown dropdown = c as Dropdown;
                if (text != null && text.text.Length > 0) shown += " " + Quote(text.text);
                else if (c is Button) shown += " [button]";
                else if (c is Toggle) shown += ((Toggle)c).isOn ? " [on]" : " [off]";
                else if (c is InputField) shown += " [input " + Quote(((InputField)c).text) + "]";
                else if (c is Slider) shown += " [slider " + Number(((Slider)c).value) + "]";
                else if (c is Scrollbar) shown += " [scrollbar " + Number(((Scrollbar)c).value) + "]";
                else if (dropdown != null)
                    shown += " [dropdown " + dropdown.value + (dropdown.value < dropdown.options.Count ? " " + Quote(dropdown.options[dropdown.value].text) : "") + "]";
                Graphic graphic = c as Graphic;
                if (graphic != null && graphic.color != Color.white) shown += " " + Hex(graphic.color);
                Selectable selectable = c as Selectable;
                if (selectable != null && !selectable.IsInteractable()) shown += " interactable=false";
            }
            return shown;
        }

        // A colour as #RRGGBB, with the alpha when it isn't opaque.
        static string Hex(Color color)
        {
            Color32 c = color;
            return "#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + (c.a < 255 ? c.a.ToString("X2") : "");
        }

        static string Quote(string text)
        {
            return "\"" + (text ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
        }

        static string Number(float value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        // Objects of that name, active ones first.
        static IEnumerable<GameObject> Named(IEnumerable<GameObject> objects, string name)
        {
            List<GameObject> named = objects.Where(go => Matches(go, name)).ToList();
            return named.Where(go => go.activeInHierarchy).Concat(named.Where(go => !go.activeInHierarchy));
        }

        static bool Matches(GameObject go, string name)
        {
            return go.name == name || go.name == name + "(Clone)";
        }

        static IEnumerable<GameObject> Children(GameObject go)
        {
            for (int i = 0; i < go.transform.childCount; i++) yield return go.transform.GetChild(i).gameObject;
        }

        static IEnumerable<GameObject> DepthFirst(GameObject go)
        {
            return new[] { go }.Concat(Children(go).SelectMany(DepthFirst));
        }
    }
}
