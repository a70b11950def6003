/*
 * Builds a unit ProBuilder cube and gives each shared-index group, the vertices at one position,
 * its own hue spaced evenly round the colour wheel. It then writes the colours back and refreshes
 * the mesh.
 */
using UnityEngine;
using ProBuilder2.Common;

namespace ProBuilder2.Examples
{
	// This component demonstrates the capability to manipulate vertex colors to produce a simple 3d prism.
	public class HueCube : MonoBehaviour
	{
		pb_Object pb;

		void Start()
		{
			pb = pb_ShapeGenerator.CubeGenerator(Vector3.one);

			int len = pb.sharedIndices.Length;

			Color[] cols = new Color[len];

			// Hue i/len*360 stays below 360; with 8 groups the hues step by 45 degrees.
			for(int i = 0; i < len; i++)
				cols[i] = HSVtoRGB((float)i / len * 360f, 1f, 1f);

			Color[] col = pb.colors;

			// Every vertex in a group gets the same colour, so a corner shows one hue on all its
			// faces.
			for(int i = 0; i < pb.sharedIndices.Length; i++)
			foreach(int ind in pb.sharedIndices[i].array)
				col[ind] = cols[i];

			pb.SetColors(col);
			pb.Refresh();
		}

		// http://en.wikipedia.org/wiki/HSL_and_HSV#From_HSV
		private static Color HSVtoRGB(float h, float s, float v)
		{
			if(s == 0) return new Color(v,v,v,1);

			h /= 60f;
			// After dividing, h is in [0,6). For h=90 this gives 1.5, so i=1 and f=0.5, which
			// yields r=0.5, g=1, b=0.
			int i = (int)Mathf.Floor(h);
			float f = h - i;
			float p = v * (1-s);
			float q = v * (1 - s*f);
			float t = v * (1 - s*(1-f) );
			float r, g, b;
			switch(i)
			{
				case 0: r = v; g = t; b = p; break;
				case 1: r = q; g = v; b = p; break;
				case 2: r = p; g = v; b = t; break;
				case 3: r = p; g = q; b = v; break;
				case 4: r = t; g = p; b = v; break;
				default: r = v; g = p; b = q; break;
			}
			return new Color(r,g,b,1);
		}	
	}
}
