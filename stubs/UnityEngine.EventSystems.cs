// Stand-in for the engine's UnityEngine.EventSystems namespace: just enough for the scripts'
// pointer-over-UI check to build. The scenes here have no UI raycasters, so nothing is found.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current;
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult { }
}
