// Stand-in for UnityEngine.EventSystems.Physics2DRaycaster: pointer hits on the 2D colliders under the screen
// point, seen through the Camera on its object, nearest to the camera first.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class Physics2DRaycaster : BaseRaycaster
    {
        public override Camera eventCamera => GetComponent<Camera>();

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var cam = eventCamera;
            if (cam == null || !cam.isActiveAndEnabled) return;
            var world = cam.ScreenToWorldPoint(eventData.position);
            var hits = Physics2D.OverlapPointAll(world)
                .Select(c => (collider: c, distance: Vector3.Dot(c.transform.position - cam.transform.position, cam.transform.forward)))
                .OrderBy(h => h.distance).ToList();
            foreach (var h in hits)
                resultAppendList.Add(new RaycastResult { gameObject = h.collider.gameObject, module = this, distance = h.distance, index = resultAppendList.Count, worldPosition = world, screenPosition = eventData.position });
        }
    }
}
