// Stand-in for Unity's UI, events and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): images and texts keep their values, events call their listeners.
using System.Collections.Generic;

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour {
        public string text;
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase {
        readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke() {
            foreach (UnityAction call in _listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase {
        readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);

        public void Invoke(T0 arg0) {
            foreach (UnityAction<T0> call in _listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : Behaviour { }

    public class PointerEventData {
        /// <summary>
        /// The event system is dropped and no pointer position or button is kept, unlike Unity's
        /// PointerEventData, which carries them.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
