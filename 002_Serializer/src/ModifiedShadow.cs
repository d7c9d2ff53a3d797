using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ModifiedShadow : Shadow
{
	public ModifiedShadow()
	{}

	protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
	{
		// Capacity is grown once up front so the Add calls below do not reallocate the list
		// several times while copying vertices.
		var neededCpacity = verts.Count + (end - start) * 4;
		if (verts.Capacity < neededCpacity)
			verts.Capacity = neededCpacity;

		// The bound c is read once, so only the original vertices from start onward are copied and
		// the copies just appended are never shifted again.
		for (int i = start, c = verts.Count; i < c; i++)
		{
			UIVertex vt = verts[i];

			var v = vt.position;
			v.x += x;
			v.y += y;

			var newColor = color;
			// Scales the shadow alpha by the source vertex alpha, so a vertex at half alpha gives
			// a shadow at half the set alpha (255 and 128 give 128).
			if (useGraphicAlpha)
				newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);

			vt.position = v;
			vt.color = newColor;

			verts.Add (vt);
		}

		// When vertex 0 and vertex 8 sit at the same position, six entries from start onward are
		// reordered; the index reads reach start plus 14 inside the list, which the count check
		// guards.
		if (start + 14 < verts.Count && verts [start + 0].position == verts [start + 8].position) {
			verts [start + 8] = verts [start + 1];
			verts [start + 1] = verts [start + 2];
			verts [start + 2] = verts [start + 7];

			verts [start + 9] = verts [start + 10];
			verts [start + 10] = verts [start + 11];
			verts [start + 11] = verts [start + 14];
		}
	}

	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive())
			return;

		List<UIVertex> output = new List<UIVertex>();
		vh.GetUIVertexStream(output);

		// Subclasses do their vertex edits in ModifyVertices; the base version leaves the stream
		// unchanged.
		ModifyVertices (output);

		vh.AddUIVertexTriangleStream(output);
	}

	public virtual void ModifyVertices(List<UIVertex> verts)
	{}
}
