// Stand-in of the Unity engine: UnityEngine.UI's texts, images and buttons, and the UnityEvent a button calls.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
    }

    public class Button : Behaviour
    {
        /// <summary>
        /// Nothing in this stub reads interactable or fires onClick, unlike Unity, where a
        /// non-interactable Button ignores clicks.
        /// </summary>
        public bool interactable = true;

        public UnityEvent onClick = new UnityEvent();
    }
}
