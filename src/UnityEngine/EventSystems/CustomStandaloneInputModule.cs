using UnityEngine;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Exposes StandaloneInputModule's protected pointer lookups to other scripts.
    /// </summary>
    public class CustomStandaloneInputModule : StandaloneInputModule
    {
        public PointerEventData GetPointerData()
        {
            try
            {
                // kMouseLeftId (-1) is the mouse left-button pointer id. The dictionary lookup throws until that
                // pointer has data, and null is returned then.
                return m_PointerData[kMouseLeftId];
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        public PointerEventData GetTouchPointerData(Touch inputTouch)
        {

            bool pressed = false;
            bool released = false;

            try
            {
                // The pressed and released flags are discarded; only the event data is returned.
                return GetTouchPointerEventData(inputTouch, out pressed, out released);
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
