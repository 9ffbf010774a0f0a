// Stand-in for Unity's UIVertex (one vertex of a UI mesh: position and color): plain, not the engine.
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
