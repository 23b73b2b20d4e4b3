// Stand-in for Unity's UnityEngine.RectTransformUtility (engine not available here): screen space is the canvas's world space (overlay).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            localPoint = new Vector2(p.x, p.y);
            return true;
        }
    }
}
