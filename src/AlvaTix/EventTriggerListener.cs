/*
 * Turns Unity pointer click, down and up events on one object into delegate calls that pass that
 * object. Get attaches the listener once and returns it, so callers assign onClick, onDown or onUp
 * afterwards.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlvaTix
{
    /// <summary>
    /// 点击/按下/抬起回调, 参数是被点的物体
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public delegate void VoidDelegate(GameObject go);
        public VoidDelegate onClick;
        public VoidDelegate onDown;
        public VoidDelegate onUp;

        /// <summary>
        /// Reuses an existing listener, so repeated calls share one set of delegates, and assigning
        /// a delegate replaces the earlier handler.
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // An unset delegate makes the event a no-op.
            if (onClick != null)
            {
                onClick(gameObject);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null)
            {
                onDown(gameObject);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null)
            {
                onUp(gameObject);
            }
        }
    }
}
