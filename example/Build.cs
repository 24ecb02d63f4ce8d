// Scene building helpers of the start: what the editor does when it loads a scene (objects,
// components, inspector values and wired events). Art and sound are blank named placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static class Build
    {
        /// <summary>
        /// Cache of sprites by name, static so every scene built in the same process gets the same
        /// sprite for the same name; Spr fills it on demand.
        /// </summary>
        private static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// SetParent with worldPositionStays false keeps the new object's local values, so it
        /// starts at the parent's origin. A tag is set only when one is given, and an inactive
        /// object is created active and then switched off.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            if (tag != null) go.tag = tag;
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>
        /// The position is set after parenting and in world space, with y always 0, so x and z are
        /// world coordinates whatever the parent's offset.
        /// </summary>
        public static GameObject Obj(string name, Transform parent, float x, float z, string tag = null)
        {
            GameObject go = Obj(name, parent, tag);
            go.transform.position = new Vector3(x, 0, z);
            return go;
        }

        public static GameObject Ui(string name, Transform parent, bool active = true)
        {
            // The RectTransform is passed to the constructor, so the object is a UI element from
            // the start and never carries a plain Transform.
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            Text t = Ui(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>
        /// The Image is added before the Button so the button has a graphic. Listeners run in the
        /// order given, and passing no actions leaves a bare button.
        /// </summary>
        public static Button Btn(string name, Transform parent, params UnityAction[] onClick)
        {
            GameObject go = Ui(name, parent);
            go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            foreach (UnityAction a in onClick) b.onClick.AddListener(a);
            return b;
        }

        public static Toggle Tog(string name, Transform parent, UnityAction<bool> onChange)
        {
            Toggle t = Ui(name, parent).AddComponent<Toggle>();
            t.onValueChanged.AddListener(onChange);
            return t;
        }

        public static Slider Sld(string name, Transform parent, float max, UnityAction<float> onChange = null)
        {
            // Only maxValue is set, so the range runs from the slider's own minimum up to max.
            Slider s = Ui(name, parent).AddComponent<Slider>();
            s.maxValue = max;
            // The fill is a child named "Fill" with its own Image, and the slider's fill rect
            // points at it.
            s.fillRect = Ui("Fill", s.transform).GetComponent<RectTransform>();
            s.fillRect.gameObject.AddComponent<Image>();
            if (onChange != null) s.onValueChanged.AddListener(onChange);
            return s;
        }

        public static Dropdown Drop(string name, Transform parent, string[] options, UnityAction<int> onChange = null)
        {
            Dropdown d = Ui(name, parent).AddComponent<Dropdown>();
            d.AddOptions(new List<string>(options));
            if (onChange != null) d.onValueChanged.AddListener(onChange);
            return d;
        }

        public static Image Img(string name, Transform parent, string sprite = null)
        {
            Image i = Ui(name, parent).AddComponent<Image>();
            if (sprite != null) i.sprite = Spr(sprite);
            return i;
        }

        public static SpriteRenderer Rend(GameObject go, string sprite)
        {
            SpriteRenderer r = go.AddComponent<SpriteRenderer>();
            r.sprite = Spr(sprite);
            return r;
        }

        /// <summary>
        /// A blank placeholder sprite, one per name.
        /// </summary>
        public static Sprite Spr(string name)
        {
            // The sprite is rebuilt when the name is missing or when the cached one compares equal
            // to null (Unity's test for a destroyed object), so a destroyed sprite is never handed
            // out.
            if (!sprites.TryGetValue(name, out Sprite s) || s == null) sprites[name] = s = Sprite.Create(name);
            return s;
        }

        public static Sprite[] Sprs(string prefix, int count)
        {
            // Names run from prefix+0 to prefix+(count-1); Sprs("TitlePotion", 3) gives
            // TitlePotion0, TitlePotion1 and TitlePotion2. A count of 0 gives an empty array.
            var list = new Sprite[count];
            for (int i = 0; i < count; i++) list[i] = Spr(prefix + i);
            return list;
        }

        /// <summary>
        /// An object with a trigger box, the way stations, items and characters meet.
        /// </summary>
        public static BoxCollider Box(GameObject go, bool trigger = true)
        {
            // Trigger defaults to true; the lobby's player bodies pass false to get solid boxes.
            BoxCollider c = go.AddComponent<BoxCollider>();
            c.isTrigger = trigger;
            return c;
        }

        public static ParticleSystem Particles(string name, Transform parent)
        {
            // The holder is created inactive, so the particle system stays off until something
            // activates it.
            return Obj(name, parent, active: false).AddComponent<ParticleSystem>();
        }
    }
}
