// Stand-in of Unity (not Unity itself): the UI parts and events the game's scripts use, written
// from their calls. Nothing is drawn; each part keeps its state, and clicks come from the host.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        protected bool Clickable { get { return interactable && enabled && gameObject.activeInHierarchy; } }
    }

    /// <summary>A click calls onClick only while it is interactable.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick { get; } = new UnityEvent();
        /// <summary>
        /// Unlike Unity's Button, this stub does not check which pointer button was pressed, since
        /// this PointerEventData has no such field, so any click counts.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (Clickable) onClick.Invoke(); }
    }

    /// <summary>Setting isOn to a new value raises onValueChanged; a click flips it.</summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField] private bool _isOn;
        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData) { if (Clickable) isOn = !isOn; }
    }

    /// <summary>Setting value to a new one, within its range, raises onValueChanged.</summary>
    public class Slider : Selectable
    {
        [SerializeField] private float _value;
        public float minValue;
        public float maxValue = 1f;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get { return _value; }
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                // Unity's Slider also rounds the value when wholeNumbers is set. This stub has no
                // such option and only clamps.
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
    }
}

namespace UnityEngine.Advertisements
{
    using System;

    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>No ad is shown: the callback gets the stand-in's answer, Finished unless the host or a test sets another.</summary>
    public static class Advertisement
    {
        public static ShowResult answer = ShowResult.Finished;

        public static void Show(string placementId, ShowOptions options)
        {
            // The callback runs at once inside Show with the fixed answer. The Unity Ads call
            // shows an ad first and reports the result only after the ad closes.
            if (options != null && options.resultCallback != null) options.resultCallback(answer);
        }
    }
}
