// Stand-in for Unity's layout components and LayoutRebuilder: plain, not the engine (there is no layout pass).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
    }

    public class HorizontalLayoutGroup : UIBehaviour
    {
    }

    public class VerticalLayoutGroup : UIBehaviour
    {
    }

    public static class LayoutRebuilder
    {
        // No layout is computed here: rects keep the sizes and positions they were given (nothing reads them back).
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
