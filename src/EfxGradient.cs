/*
 * Recolours each vertex of a UI graphic's mesh by where it sits inside the mesh's bounding box,
 * then replaces the old mesh with the recoloured triangle stream.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours a UI mesh with a diagonal gradient: m_colorBottomLeft at its bottom-left corner,
/// m_colorTopRight at its top-right.
/// </summary>
public class EfxGradient : BaseMeshEffect
{
    public Color32 m_colorBottomLeft = new Color32(255, 255, 255, 255);
    public Color32 m_colorTopRight = new Color32(255, 255, 255, 255);

    public override void ModifyMesh(VertexHelper vh)
    {
        var verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        if (verts.Count == 0)
        {
            return;
        }
        // Bounding box of all vertices, so the gradient spans exactly the drawn shape.
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        foreach (var v in verts)
        {
            minX = Math.Min(minX, v.position.x);
            minY = Math.Min(minY, v.position.y);
            maxX = Math.Max(maxX, v.position.x);
            maxY = Math.Max(maxY, v.position.y);
        }
        for (int i = 0; i < verts.Count; i++)
        {
            UIVertex v = verts[i];
            // A mesh with zero width or height gets 0 on that axis instead of a division by zero.
            float tx = maxX > minX ? (v.position.x - minX) / (maxX - minX) : 0;
            float ty = maxY > minY ? (v.position.y - minY) / (maxY - minY) : 0;
            // Both axes are averaged: bottom-left gives 0, top-right 1, and top-left (tx 0, ty 1)
            // gives 0.5, halfway between the two colours.
            v.color = Lerp(m_colorBottomLeft, m_colorTopRight, (tx + ty) / 2);
            verts[i] = v;
        }
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }

    static Color32 Lerp(Color32 a, Color32 b, float t)
    {
        // Each channel is truncated to a byte: going from 0 to 255 at t 0.5 gives 127.
        return new Color32((byte)(a.r + (b.r - a.r) * t), (byte)(a.g + (b.g - a.g) * t),
            (byte)(a.b + (b.b - a.b) * t), (byte)(a.a + (b.a - a.a) * t));
    }
}
