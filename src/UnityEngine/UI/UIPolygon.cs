/*
 * Draws a filled polygon in Graphic.color as a fan of triangles around the first point of
 * m_VertexList, whose points are in this graphic's local space. OnPopulateMesh lends its
 * VertexHelper to Refresh for the rebuild. Calling Refresh outside a rebuild only marks the
 * vertices dirty, and editing the list by itself does neither.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI

{
    public class UIPolygon : Graphic
    {
        private VertexHelper m_VertexHelper;

        public List<Vector2> m_VertexList = new List<Vector2>();

        public void Refresh()
        {
            // Outside a rebuild there is no mesh to fill: the graphic is marked, and its next
            // rebuild fills the mesh through OnPopulateMesh.
            if (m_VertexHelper == null)
            {
                SetVerticesDirty();
                return;
            }

            // Clearing removes the default rectangle quad that base.OnPopulateMesh placed in the
            // helper.
            m_VertexHelper.Clear();

            List<UIVertex> vertexs = new List<UIVertex>();

            // Builds Count - 1 triangles (v[i+1], v[i+2], v[0]), and an index past the end wraps
            // to v[1]. For 4 points this gives (v1,v2,v0), (v2,v3,v0) and (v3,v1,v0).
            int length = m_VertexList.Count - 1;
            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    UIVertex vertex = new UIVertex();
                    if (j == 2)
                    {
                        vertex.position = m_VertexList[0];
                    }
                    else
                    {
                        int index = i + j + 1;
                        if (index > length)
                        {
                            vertex.position = m_VertexList[1];
                        }
                        else
                        {
                            vertex.position = m_VertexList[index];
                        }
                    }

                    vertex.color = color;
                    vertexs.Add(vertex);
                }
            }
            m_VertexHelper.AddUIVertexTriangleStream(vertexs);
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            base.OnPopulateMesh(vh);

            if (m_VertexList == null)
            {
                return;
            }
            // With fewer than three points, the base rectangle quad stays in the mesh.
            if (m_VertexList.Count < 3)
            {
                return;
            }

            // The helper belongs to this rebuild only.
            m_VertexHelper = vh;
            Refresh();
            m_VertexHelper = null;
        }

    }
}
