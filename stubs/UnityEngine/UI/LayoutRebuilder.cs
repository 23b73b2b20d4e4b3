// Stand-in for Unity's UnityEngine.UI.LayoutRebuilder: there is no layout pass, so rebuilding does nothing.
namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
        }
    }
}
