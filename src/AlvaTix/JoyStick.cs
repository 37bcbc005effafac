using UnityEngine;
using UnityEngine.EventSystems;

namespace AlvaTix
{
    /// <summary>
    /// The on-screen stick (scene object "Joystick"). A press fixes the centre, a drag moves the
    /// stick relative to it, a release centres it again. TouchedAxis is the stick position with a
    /// length of at most 1, and (0,0) while released; MainGameManager.getInputInfo turns it into
    /// a move action in the logic step.
    /// </summary>
    public class JoyStick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        // Pointer travel from the centre, in screen pixels, that gives a full push.
        public float fRadius = 100f;

        private Vector2 startPos;
        private Vector2 touchedAxis = Vector2.zero;

        public Vector2 TouchedAxis
        {
            get { return touchedAxis; }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            startPos = eventData.position;
            moveStick(Vector2.zero);
        }

        public void OnDrag(PointerEventData eventData)
        {
            moveStick(eventData.position - startPos);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            resetJoyStick();
        }

        public void resetJoyStick()
        {
            touchedAxis = Vector2.zero;
        }

        // The one place a drag sets the stick: clamped to fRadius, then scaled to 1.
        private void moveStick(Vector2 offset)
        {
            if (offset.magnitude > fRadius)
            {
                offset = offset.normalized * fRadius;
            }
            touchedAxis = offset / fRadius;
        }
    }
}
