// Stand-in for the Unity engine's UI Toolkit (UnityEngine.UIElements), not the engine: a tree of
// elements read from a UXML file, their style classes and their event callbacks. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
    public delegate void EventCallback<T>(T evt);
    public enum TrickleDown { NoTrickleDown, TrickleDown }

    public class EventBase { public VisualElement target; public bool isPrimary; }
    public class ClickEvent : EventBase { }
    public class PointerDownEvent : EventBase { }
    public class PointerUpEvent : EventBase { }

    public class VisualElement
    {
        public string name;
        internal readonly List<VisualElement> children = new List<VisualElement>();
        readonly List<string> classes = new List<string>();
        readonly List<(Type type, Action<EventBase> call)> callbacks = new List<(Type, Action<EventBase>)>();

        /// <summary>The first element of type T with this name, this one or below it.</summary>
        public T Q<T>(string name) where T : VisualElement => this is T t && this.name == name ? t : children.Select(c => c.Q<T>(name)).FirstOrDefault(f => f != null);
        public void ClearClassList() => classes.Clear();
        public void AddToClassList(string className) { if (!classes.Contains(className)) { classes.Add(className); } }
        public void RemoveFromClassList(string className) => classes.Remove(className);
        public bool ClassListContains(string className) => classes.Contains(className);
        public IEnumerable<string> GetClasses() => classes;
        public void RegisterCallback<T>(EventCallback<T> callback, TrickleDown useTrickleDown = TrickleDown.NoTrickleDown) where T : EventBase => callbacks.Add((typeof(T), e => callback((T)e)));
        /// <summary>Calls this element's callbacks for the event's type, with this element as its target.</summary>
        public void SendEvent(EventBase e)
        {
            e.target = this;
            foreach ((Type type, Action<EventBase> call) c in callbacks.Where(c => c.type == e.GetType()).ToList()) { c.call(e); }
        }
    }

    public class TextElement : VisualElement { public string text; }
    public class Button : TextElement { }
    public class Label : TextElement { }

    public class VisualTreeAsset
    {
        readonly XElement uxml;
        public VisualTreeAsset(string path) { uxml = XElement.Load(path); }
        public VisualElement CloneTree() => Make(uxml);

        /// <summary>Button and Label by their tag, any other tag as a plain VisualElement; Style is skipped.</summary>
        static VisualElement Make(XElement x)
        {
            VisualElement e = (VisualElement)Activator.CreateInstance(Type.GetType("UnityEngine.UIElements." + x.Name.LocalName) ?? typeof(VisualElement));
            e.name = (string)x.Attribute("name");
            if (e is TextElement t) { t.text = (string)x.Attribute("text"); }
            foreach (string c in ((string)x.Attribute("class") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries)) { e.AddToClassList(c); }
            e.children.AddRange(x.Elements().Where(c => c.Name.LocalName != "Style").Select(Make));
            return e;
        }
    }

    public class UIDocument : MonoBehaviour
    {
        VisualElement root;
        public VisualTreeAsset visualTreeAsset;
        public VisualElement rootVisualElement => root ??= visualTreeAsset.CloneTree();
    }
}
