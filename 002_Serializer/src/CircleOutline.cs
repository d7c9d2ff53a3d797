/*
 * A UI outline effect that copies the graphic's vertices onto concentric rings around it. Ring k
 * sits at k / circleCount of effectDistance and holds firstSample + (k - 1) * sampleIncrement
 * copies at evenly spaced angles. Odd rings are rotated by half a step. The property setters clamp
 * their values and mark the vertices dirty so the mesh rebuilds.
 */
using System.Collections.Generic;
using UnityEngine;

public class CircleOutline : ModifiedShadow
{
    [SerializeField]
    private int m_circleCount = 2;
    [SerializeField]
    private int m_firstSample = 4;
    [SerializeField]
    private int m_sampleIncrement = 2;

    public int circleCount
    {
        get { return m_circleCount; }
        set
        {
            m_circleCount = Mathf.Max(value, 1);
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public int firstSample
    {
        get { return m_firstSample; }
        set
        {
            m_firstSample = Mathf.Max(value, 2);
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public int sampleIncrement
    {
        get { return m_sampleIncrement; }
        set
        {
            m_sampleIncrement = Mathf.Max(value, 1);
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        // Sums the ring sizes as an arithmetic series. With the defaults (2 rings, 4 samples, +2)
        // that is (8 + 2) * 2 / 2 = 10 copies, and capacity reserves room for the original
        // vertices plus all copies.
        int totalVertCount = (m_firstSample * 2 + m_sampleIncrement * (m_circleCount - 1)) * m_circleCount / 2;
        verts.Capacity = verts.Count * (totalVertCount + 1);

        var end = verts.Count;

        int uniqueVertCount = 0;
        int verticesInCircle = m_firstSample;
        // Spacing the rings by effectDistance / circleCount puts the outermost ring exactly at
        // effectDistance.
        float xStep = effectDistance.x / circleCount;
        float yStep = effectDistance.y / circleCount;

        for (int circle = 1; circle <= m_circleCount; circle++)
        {
            float xDistance = xStep * circle;
            float yDistance = yStep * circle;

            float angle = Mathf.PI * 2 / verticesInCircle;
            // With the defaults, ring 1 has 4 samples at 45, 135, 225 and 315 degrees, and ring 2
            // has 6 samples starting at 0 degrees.
            float offsetAngle = (circle % 2) * angle * 0.5f;

            for (int i = 0; i < verticesInCircle; i++)
            {
                // Each call gets the range from uniqueVertCount to next, and each range is one
                // original vertex count long, so successive copies follow one another in the list.
                int next = uniqueVertCount + end;

                ApplyShadow(verts, effectColor, uniqueVertCount, next, xDistance * Mathf.Cos(offsetAngle), yDistance * Mathf.Sin(offsetAngle));
                uniqueVertCount = next;
                offsetAngle += angle;
            }
            verticesInCircle += m_sampleIncrement;
        }
    }
}
