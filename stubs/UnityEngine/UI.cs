// Stand-in for the Unity engine: sprites, canvas groups, UI images, attributes and pointer events.
using System;

namespace UnityEngine
{
    // A named blank placeholder: there is no art.
    public class Sprite : Object
    {
    }

    public class CanvasGroup : Behaviour
    {
        float _alpha = 1;
        /// <summary>
        /// Never read by this stub; in Unity, a false value makes the group's UI elements
        /// non-interactive.
        /// </summary>
        public bool interactable = true;
        public bool blocksRaycasts = true;

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp(value, 0, 1); }
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
