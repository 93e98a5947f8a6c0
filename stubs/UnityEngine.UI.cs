// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): the widgets keep
// their values and draw nothing; the event system sends select and deselect to the scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float maxValue = 1f;
        /// <summary>
        /// Unity's Slider clamps value to its range; this stub keeps whatever is assigned.
        /// </summary>
        public float value;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public interface ISelectHandler { void OnSelect(BaseEventData eventData); }

    public interface IDeselectHandler { void OnDeselect(BaseEventData eventData); }

    public class EventSystem
    {
        /// <summary>
        /// Always present here, whereas Unity's EventSystem.current is null until an EventSystem
        /// exists in the scene.
        /// </summary>
        public static EventSystem current = new EventSystem();
        GameObject selected;

        /// <summary>Selecting the selected object again sends nothing.</summary>
        public void SetSelectedGameObject(GameObject selection)
        {
            if (selection == selected) return;
            if (selected != null)
                foreach (IDeselectHandler handler in selected.components.OfType<IDeselectHandler>().ToList()) handler.OnDeselect(new BaseEventData());
            selected = selection;
            if (selection != null)
                foreach (ISelectHandler handler in selection.components.OfType<ISelectHandler>().ToList()) handler.OnSelect(new BaseEventData());
        }
    }
}
