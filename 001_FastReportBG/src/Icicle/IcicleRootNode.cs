using System.Drawing;
using FastReport.BG.Common;
using FastReport.BG.Data;

namespace FastReport.BG.Icicle
{
	/// <summary>
	/// The invisible root of an Icicle; its children take their colours from the palette.
	/// </summary>
	internal class IcicleRootNode : IcicleNode
	{
		public IcicleRootNode(Icicle icicle, HierarchicalRecord record) : base(null, record, icicle)
		{
			children = new HierarchicalNodes();
		}

		/// <summary>
		/// The root has no colour of its own.
		/// </summary>
		protected override void UpdateStyle()
		{
		}

		public override Color GetPaletteColor(int index)
		{
			return icicle.Palette[index];
		}

		/// <summary>
		/// Recreates the top-level nodes from the current record.
		/// </summary>
		internal void RebuildNodeHierarchy()
		{
			foreach (IcicleNode n in children)
				n.DetachEvents();
			children.Clear();
			if (Record?.Children == null)
				return;
			foreach (HierarchicalRecord record in Record.Children)
				children.Add(new IcicleNode(this, record, icicle));
		}
	}
}
