// Stand-in for Unity's Graphic and BaseMeshEffect (color, material, raycast target, mesh building): plain, not the engine.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        // The pointer pipeline only has something to hit once a Graphic exists.
        static Graphic()
        {
            Player.EarlyFrame += PointerInput.Frame;
        }

        [SerializeField] Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [NonSerialized] VertexHelper m_Mesh;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The default mesh: the rect as a quad of two triangles in the graphic's color.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Color32 c = m_Color;
            vh.Clear();
            vh.AddVert(new UIVertex { position = new Vector3(r.x, r.y), color = c });
            vh.AddVert(new UIVertex { position = new Vector3(r.x, r.y + r.height), color = c });
            vh.AddVert(new UIVertex { position = new Vector3(r.x + r.width, r.y + r.height), color = c });
            vh.AddVert(new UIVertex { position = new Vector3(r.x + r.width, r.y), color = c });
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        // The canvas rebuilds a marked graphic before it draws; with no canvas here, it is rebuilt at once.
        public void SetVerticesDirty()
        {
            Rebuild();
        }

        // Stand-in only (Unity's canvas does this before drawing): builds this graphic's mesh now, OnPopulateMesh
        // followed by ModifyMesh of each enabled BaseMeshEffect on the object in component order, and returns it.
        // The same VertexHelper is reused by every rebuild of this graphic.
        public VertexHelper Rebuild()
        {
            if (m_Mesh == null)
            {
                m_Mesh = new VertexHelper();
            }
            m_Mesh.Clear();
            OnPopulateMesh(m_Mesh);
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
            {
                if (effect.enabled)
                {
                    effect.ModifyMesh(m_Mesh);
                }
            }
            return m_Mesh;
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
