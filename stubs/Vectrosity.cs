// Stand-in for the Vectrosity plug-in: a VectorLine is a GameObject "Vector NAME" whose points are
// drawn by the stand-in camera as a thick line with round joins, once Draw3D has been called.
using System;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }
	public enum Joins { Fill, Weld, None }
	public enum EndCap { Front, Back, Both, Mirror, None }

	public class VectorLine
	{
		internal Vector3[] points;
		internal Color color;
		internal float width;
		internal bool drawn;
		readonly GameObject vectorObject;
		readonly VectorRenderer vectorRenderer;

		public float maxWeldDistance;
		public string endCap;
		public float textureScale;
		public bool smoothColor;
		public int minDrawIndex;
		public int maxDrawIndex;

		/// <summary>
		/// This stub ignores the material, line type and joins and always draws a continuous line
		/// with round joins, unlike Vectrosity, which uses them.
		/// </summary>
		public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType, Joins joins)
		{
			this.points = points;
			this.color = color;
			this.width = width;
			maxDrawIndex = points.Length - 1;
			vectorObject = new GameObject("Vector " + name);
			vectorRenderer = vectorObject.AddComponent<VectorRenderer>();
			vectorRenderer.line = this;
		}

		public int sortingLayerID { get { return vectorRenderer.sortingLayerID; } set { vectorRenderer.sortingLayerID = value; } }
		public int sortingOrder { get { return vectorRenderer.sortingOrder; } set { vectorRenderer.sortingOrder = value; } }

		/// <summary>
		/// This stub does nothing here, unlike Vectrosity, which registers the named end cap for
		/// lines to use.
		/// </summary>
		public static void SetEndCap(string name, EndCap capType, Material material, Texture2D texture) { }
		public void SetColor(Color c) { color = c; }
		public void Resize(Vector3[] newPoints) { points = newPoints; }
		public void Draw3D() { drawn = true; }

		public static void Destroy(ref VectorLine line)
		{
			if (line != null) UnityEngine.Object.Destroy(line.vectorObject);
			line = null;
		}
	}

	internal class VectorRenderer : Renderer
	{
		internal VectorLine line;

		internal override void Draw(RenderView view)
		{
			if (line == null || !line.drawn || line.points.Length == 0) return;
			int last = Math.Min(line.maxDrawIndex, line.points.Length - 1), first = Math.Max(0, line.minDrawIndex);
			float radius = line.width / 2 * Math.Abs(transform.lossyScale.x);
			Vector3 prev = transform.TransformPoint(line.points[first]);
			for (int i = Math.Min(first + 1, last); i <= last; i++)
			{
				Vector3 next = transform.TransformPoint(line.points[i]);
				Segment(view, prev, next, radius);
				prev = next;
			}
		}

		void Segment(RenderView view, Vector3 a, Vector3 b, float radius)
		{
			int x0 = view.FirstPixelX(Math.Min(a.x, b.x) - radius), x1 = view.LastPixelX(Math.Max(a.x, b.x) + radius);
			int y0 = view.FirstPixelY(Math.Min(a.y, b.y) - radius), y1 = view.LastPixelY(Math.Max(a.y, b.y) + radius);
			float dx = b.x - a.x, dy = b.y - a.y, length2 = dx * dx + dy * dy;
			for (int py = y0; py <= y1; py++)
				for (int px = x0; px <= x1; px++)
				{
					float wx = view.WorldX(px) - a.x, wy = view.WorldY(py) - a.y;
					float t = length2 == 0 ? 0 : Mathf.Clamp((wx * dx + wy * dy) / length2, 0, 1);
					float ex = wx - t * dx, ey = wy - t * dy;
					if (ex * ex + ey * ey <= radius * radius) view.Blend(py * view.width + px, line.color);
				}
		}
	}
}
