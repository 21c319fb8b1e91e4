// Stand-in for the Flash-clip UI library (namespaces pumpkin.*) and its MovieClipOverlayCameraBehaviour:
// a display list with events, clips built from the placeholder art FlashRes/NAME.swf.txt beside the
// program, and a tweener. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using pumpkin.display;
using pumpkin.events;

namespace pumpkin.events
{
    public class CEvent
    {
        public readonly string type;
        public readonly bool bubbles;
        public object target;
        public object currentTarget;

        public CEvent(string type, bool bubbles = false) { this.type = type; this.bubbles = bubbles; }
    }

    /// <summary>Mouse down, up and click bubble up to the stage; MOUSE_ENTER and MOUSE_LEAVE don't.</summary>
    public class MouseEvent : CEvent
    {
        public const string CLICK = "click", MOUSE_DOWN = "mouseDown", MOUSE_UP = "mouseUp", MOUSE_ENTER = "mouseEnter", MOUSE_LEAVE = "mouseLeave";

        public MouseEvent(string type) : base(type, type != MOUSE_ENTER && type != MOUSE_LEAVE) {}
    }

    public class FocusEvent : CEvent
    {
        public const string FOCUS_IN = "focusIn", FOCUS_OUT = "focusOut";

        public FocusEvent(string type) : base(type) {}
    }

    public class EventDispatcher
    {
        public delegate void EventCallback(CEvent e);

        private readonly Dictionary<string, List<EventCallback>> listeners = new Dictionary<string, List<EventCallback>>();

        internal virtual EventDispatcher bubbleParent => null;

        public void addEventListener(string type, EventCallback listener)
        {
            if (!listeners.ContainsKey(type)) listeners[type] = new List<EventCallback>();
            listeners[type].Add(listener);
        }

        public bool dispatchEvent(CEvent e)
        {
            e.target = this;
            for (EventDispatcher d = this; d != null; d = e.bubbles ? d.bubbleParent : null)
            {
                e.currentTarget = d;
                if (d.listeners.TryGetValue(e.type, out List<EventCallback> list))
                    foreach (EventCallback listener in list.ToList()) listener(e);
            }
            return true;
        }
    }
}

namespace pumpkin.display
{
    public class DisplayObject : EventDispatcher
    {
        public string name;
        public float x, y, scaleX = 1, scaleY = 1, rotation, alpha = 1;
        public bool visible = true;
        public DisplayObjectContainer parent;
        internal float artWidth, artHeight;

        /// <summary>The art's size times the scale.</summary>
        public float width => artWidth * scaleX;
        public float height => artHeight * scaleY;

        public Stage stage => this as Stage ?? parent?.stage;

        internal override EventDispatcher bubbleParent => parent;
    }

    public class DisplayObjectContainer : DisplayObject
    {
        public readonly List<DisplayObject> children = new List<DisplayObject>();

        public DisplayObject addChild(DisplayObject child)
        {
            child.parent?.removeChild(child);
            children.Add(child);
            child.parent = this;
            return child;
        }

        public DisplayObject removeChild(DisplayObject child)
        {
            children.Remove(child);
            child.parent = null;
            return child;
        }

        public DisplayObject getChildByName(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public class MovieClip : DisplayObjectContainer
    {
        public int currentFrame = 1;

        /// <summary>Builds "FlashRes/FILE.swf:symbol" from its placeholder art, named after the symbol.</summary>
        public MovieClip(string symbolPath)
        {
            string[] parts = symbolPath.Split(':');
            name = parts[1];
            Art.Build(this, parts[0], parts[1]);
        }

        internal MovieClip() {}

        /// <summary>
        /// Only records the frame number: the children stay as the placeholder art built them,
        /// whereas a real clip shows that frame's content.
        /// </summary>
        public void gotoAndStop(int frame) => currentFrame = frame;
    }

    public class Stage : DisplayObjectContainer
    {
        private DisplayObject focused;

        public float mouseX { get; set; }
        public float mouseY { get; set; }

        /// <summary>Changing it sends FOCUS_OUT to the old field first, then FOCUS_IN to the new.</summary>
        public DisplayObject focus
        {
            get => focused;
            set
            {
                if (value == focused) return;
                DisplayObject old = focused;
                focused = value;
                old?.dispatchEvent(new FocusEvent(FocusEvent.FOCUS_OUT));
                value?.dispatchEvent(new FocusEvent(FocusEvent.FOCUS_IN));
            }
        }
    }

    /// <summary>
    /// Placeholder art, one text file a .swf: a symbol is a line "NAME WIDTH HEIGHT"; each of its
    /// children follows on an indented line "clip|text NAME X Y WIDTH HEIGHT". # starts a comment.
    /// </summary>
    internal static class Art
    {
        private static readonly Dictionary<string, Dictionary<string, List<string[]>>> files = new Dictionary<string, Dictionary<string, List<string[]>>>();

        internal static void Build(MovieClip clip, string file, string symbol)
        {
            if (!files.TryGetValue(file, out var symbols)) files[file] = symbols = Read(file);
            List<string[]> lines = symbols[symbol];
            Size(clip, lines[0], 1);
            foreach (string[] line in lines.Skip(1))
            {
                DisplayObject child = line[0] == "text" ? new pumpkin.text.TextField() : new MovieClip();
                child.name = line[1];
                child.x = float.Parse(line[2], System.Globalization.CultureInfo.InvariantCulture);
                child.y = float.Parse(line[3], System.Globalization.CultureInfo.InvariantCulture);
                Size(child, line, 4);
                clip.addChild(child);
            }
        }

        private static void Size(DisplayObject o, string[] line, int at)
        {
            o.artWidth = float.Parse(line[at], System.Globalization.CultureInfo.InvariantCulture);
            o.artHeight = float.Parse(line[at + 1], System.Globalization.CultureInfo.InvariantCulture);
        }

        private static Dictionary<string, List<string[]>> Read(string file)
        {
            var symbols = new Dictionary<string, List<string[]>>();
            List<string[]> current = null;
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, file + ".txt")))
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (char.IsWhiteSpace(line[0])) current.Add(words);
                else symbols[words[0]] = current = new List<string[]> { words };
            }
            return symbols;
        }
    }
}

namespace pumpkin.text
{
    public static class TextFieldType
    {
        public const string DYNAMIC = "dynamic", INPUT = "input";
    }

    /// <summary>An INPUT field takes the stage's focus when the mouse goes down on it.</summary>
    public class TextField : DisplayObject
    {
        public string text = string.Empty;
        public string type = TextFieldType.DYNAMIC;

        public TextField()
        {
            addEventListener(MouseEvent.MOUSE_DOWN, e => { if (type == TextFieldType.INPUT && stage != null) stage.focus = this; });
        }
    }
}

namespace pumpkin.tweener
{
    /// <summary>Moves each named numeric property of a display object to its value over "time" seconds, a step each frame.</summary>
    public static class Tweener
    {
        private class Tween
        {
            public DisplayObject target;
            public float time, elapsed;
            public string transition;
            public List<(System.Reflection.FieldInfo field, float from, float to)> properties;
        }

        private static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// Only time and transition are read as options; every other key is taken as a
        /// DisplayObject field to tween, so Tweener options such as delay or onComplete are not
        /// handled here.
        /// </summary>
        public static void addTween(object target, Hashtable args)
        {
            var tween = new Tween { target = (DisplayObject)target, time = Convert.ToSingle(args["time"]), transition = (string)args["transition"] };
            tween.properties = args.Keys.Cast<string>().Where(k => k != "time" && k != "transition")
                .Select(k => typeof(DisplayObject).GetField(k))
                .Select(f => (f, (float)f.GetValue(target), Convert.ToSingle(args[f.Name]))).ToList();
            tweens.Add(tween);
        }

        internal static void step(float deltaTime)
        {
            foreach (Tween tween in tweens.ToList())
            {
                tween.elapsed += deltaTime;
                float p = Math.Min(tween.elapsed / tween.time, 1);
                // Only easeOutElastic is told apart: any other name, linear included, gives a
                // cubic ease-out (half the time gone moves 0.875 of the way), whereas Tweener
                // applies the curve named.
                float eased = tween.transition == "easeOutElastic"
                    ? (p >= 1 ? 1 : 1 - (float)(Math.Pow(2, -10 * p) * Math.Cos(p * 20.94)))
                    : 1 - (1 - p) * (1 - p) * (1 - p);
                foreach (var property in tween.properties)
                    property.field.SetValue(tween.target, property.from + (property.to - property.from) * eased);
                if (p >= 1) tweens.Remove(tween);
            }
        }
    }
}

/// <summary>Holds the scene's stage and steps the tweens each frame.</summary>
public class MovieClipOverlayCameraBehaviour : UnityEngine.MonoBehaviour
{
    public static MovieClipOverlayCameraBehaviour instance;
    public Stage stage = new Stage { name = "stage" };

    public void Awake() => instance = this;

    public void Update() => pumpkin.tweener.Tweener.step(UnityEngine.Time.deltaTime);
}
