using System.Drawing;
using FastReport.BG.Common;

namespace FastReport.BG.Icicle
{
	/// <summary>
	/// Default layout builder for an Icicle.
	/// </summary>
	public class IcicleLayoutBuilder : IcicleLayoutBuilderBase
	{
		private int allocations;

		private int count;
		private float curPos;

		/// <summary>
		/// Creates a new IcicleLayoutBuilder.
		/// <param name="geometry">An IcicleGeometry that specifies a geometry of current LevelBand.</param>
		/// <param name="root">An IcicleNode to be laid.</param>
		/// </summary>
		public IcicleLayoutBuilder(IcicleGeometry geometry, IcicleNode root) : base(geometry, root)
		{
			count = root.Children.Count;
		}

		private void Layout(IcicleNode node)
		{
			float start = curPos;
			// Each child's size along the side is in proportion to its value; for example with a
			// SideSize of 200, a parent value of 50 and a child value of 10, the child gets 40.
			float size = (float) (node.Record.Value * ratio);
			RectangleF rect = geometry.Rect(start, size);
			node.Build(geometry, rect);
			// Children are placed one after another from SideStart with no gaps, in the order they
			// appear in the collection.
			curPos += size;
			allocations++;
		}

		/// <summary>
		/// Calculates a logical bounds for each node.
		/// </summary>
		public override void BuildLayout()
		{
			allocations = 0;
			curPos = geometry.SideStart;

			foreach (IcicleNode node in root.Children)
			{
				Layout(node);
			}
		}
	}
}
