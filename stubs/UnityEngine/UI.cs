// Stand-in for the Unity engine: UI widgets (UnityEngine.UI), pointer events (UnityEngine.EventSystems)
// and listener events (UnityEngine.Events). Nothing is drawn; the widgets hold their state.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // A copy made by Instantiate holds the same listeners in its own list; remap points those
        // on objects of the copied tree at their copies, as a prefab's saved listeners are.
        internal abstract UnityEventBase Copy(Func<Delegate, Delegate> remap);
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> mCalls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            mCalls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            // In this stub only the first equal entry goes; Unity removes every runtime listener
            // with the same target and method.
            mCalls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            mCalls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in mCalls.ToArray())
            {
                call();
            }
        }

        internal override UnityEventBase Copy(Func<Delegate, Delegate> remap)
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy.mCalls = mCalls.ConvertAll(c => (UnityAction)remap(c));
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> mCalls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            mCalls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            // As in the parameterless event, only the first equal entry goes here, unlike Unity.
            mCalls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            mCalls.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in mCalls.ToArray())
            {
                call(arg0);
            }
        }

        internal override UnityEventBase Copy(Func<Delegate, Delegate> remap)
        {
            UnityEvent<T0> copy = (UnityEvent<T0>)MemberwiseClone();
            copy.mCalls = mCalls.ConvertAll(c => (UnityAction<T0>)remap(c));
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // As Unity's: a click runs the listeners of an active, enabled and interactable button.
        public void OnPointerClick(PointerEventData eventData)
        {
            // This stub skips two checks Unity makes: the click must come from the left button,
            // and every parent CanvasGroup must allow interaction.
            if (IsActiveAndEnabled() && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        float mMinValue;
        float mMaxValue = 1;
        float mValue;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue
        {
            get { return mMinValue; }
            set
            {
                mMinValue = value;
                Set(mValue);
            }
        }

        public float maxValue
        {
            get { return mMaxValue; }
            set
            {
                mMaxValue = value;
                Set(mValue);
            }
        }

        public float value
        {
            get { return mValue; }
            set { Set(value); }
        }

        void Set(float input)
        {
            float clamped = Mathf.Clamp(input, mMinValue, mMaxValue);
            if (clamped != mValue)
            {
                mValue = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>
        /// A stored value in this stub; Unity computes it from the content and viewport bounds and
        /// moves the content when it is set.
        /// </summary>
        public float verticalNormalizedPosition { get; set; } = 1;
    }

    public class CanvasScaler : MonoBehaviour
    {
    }
}
