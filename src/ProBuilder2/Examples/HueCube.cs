using UnityEngine;
using ProBuilder2.Common;

namespace ProBuilder2.Examples
{
	public class HueCube : MonoBehaviour
	{

		pb_Object pb;

		// Cube, initialized to a rainbow pattern.
		void Start ()
		{
			// The cube is built at runtime, so its colors have to be set here.
			pb = pb_ShapeGenerator.CubeGenerator(Vector3.one);

			// because this is a dynamically created cube, let's make some colors. we'll initialize it to a rainbow.
			int ind = pb.sharedIndices.Length;
			// Each shared index groups the vertices at one corner. Hues are spaced evenly around
			// the wheel, so 8 groups get 0, 45, …, 315.
			Color[] hues = new Color[ind];
			for(int i = 0; i < ind; i++)
				hues[i] = HSVtoRGB((float)i/(float)ind * 360f, 1f, 1f);

			// now get a set of colors for the mesh (a color for each vertex - keep in mind this is an indexed set, so some verts share the same )
			Color[] i_colors = pb.colors;

			// Every vertex in a group takes the same color, so faces meeting at a corner agree.
			for(int i = 0; i < pb.sharedIndices.Length; i++)
			{
				// get each index in the shared indices array
				foreach(int t in pb.sharedIndices[i].array)
				{
					// and set the corresponding vertex color here.
					i_colors[t] = hues[i];
				}
			}

			// apply colors to the object
			pb.SetColors(i_colors);

			// call Refresh after making draw calls to apply proper normals, etc.
			// doesn't need to be called for every change, if you'd rather batch process then apply
			// to mesh / prevent lag, when possible.
			pb.Refresh((RefreshMask)0xFF);
		}

		/// <summary>
		/// Convert HSV to RGB
		/// h is from 0-360
		/// s,v values are 0-1
		/// </summary>
		static Color HSVtoRGB(float h, float s, float v)
		{
			if (s == 0f)
				// gray
				return new Color(v,v,v, 1f);

			h /= 60f;			// sector 0 to 5
			float fr, fg, fb;
			
			// The hue stays below 360 here, so i is 0 to 5, one sector of 60 degrees.
			int i = (int) Mathf.Floor(h);
			float f = h - i;			// fractional part of h
			
			float p = v * (1 - s);
			// For h=90 with s=v=1: h becomes 1.5, i=1, f=0.5 and q=0.5, giving (0.5, 1, 0).
			float q = v * (1 - s * f);
			float t = v * (1 - s * (1 - f));
			
			switch( i )
			{
				case 0:			fr = v;	fg = t;	fb = p;	break;
				case 1:			fr = q;	fg = v;	fb = p;	break;
				case 2:			fr = p;	fg = v;	fb = t;	break;
				case 3:			fr = p;	fg = q;	fb = v;	break;
				case 4:			fr = t;	fg = p;	fb = v;	break;
				default:		fr = v;	fg = p;	fb = q;	break;
			}
			
			return new Color(fr, fg, fb, 1f);
		}
	}
}
