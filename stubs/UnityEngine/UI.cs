/*
 * A stand-in for the Unity engine (the engine itself is not rebuilt): the UI, event-system and
 * TextMesh Pro types that the game's scripts call. A tap reaches them through the player loop
 * (Player.cs), which keeps the object under the pointer.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void RemoveListener(Action call) => listeners.Remove(call);

            public void RemoveAllListeners() => listeners.Clear();

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray()) call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class EventSystem : Behaviour
    {
        /// <summary>The object a tap rests on, or null.</summary>
        internal static GameObject pointerOver;

        public EventSystem() => current = this;

        public static EventSystem current { get; private set; }

        /// <summary>True while the pointer rests on a UI object.</summary>
        public bool IsPointerOverGameObject() => pointerOver != null && pointerOver.transform is RectTransform;
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>Text in the world, such as a tile's number.</summary>
    public class TextMeshPro : TMP_Text { }

    /// <summary>Text on the UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text { }
}
