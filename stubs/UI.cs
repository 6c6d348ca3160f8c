// Stand-in for Unity's UI (UnityEngine.UI) and UnityEngine.Events: Text, InputField and Button hold
// their values and run their listeners; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }

    public class UnityEvent<T>
    {
        List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T value) => listeners.ForEach(call => call(value));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
        /// <summary>The height of its lines, 20 a line.</summary>
        public float preferredHeight => text.Split('\n').Length * 20;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        bool focused;
        public bool isFocused => focused && gameObject.activeInHierarchy;
        public void Select() => focused = true;
        public void ActivateInputField() => focused = true;
        /// <summary>
        /// This does nothing here, whereas Unity's InputField moves the caret to the end of the
        /// text.
        /// </summary>
        public void MoveTextEnd(bool shift) { }
    }
}
