using System;
using System.Drawing;
using System.Linq;
using FastReport.BG.Common;
using FastReport.BG.Data;
using FastReport.BG.Styling;

namespace FastReport.BG.Icicle
{
	/// <summary>
	/// A node of an Icicle: one band whose length along the side follows its value.
	/// </summary>
	public class IcicleNode : HierarchicalNode
	{
		private IcicleGeometry geometry;
		private RectangleF rect;

		/// <summary>
		/// The Icicle that owns this node.
		/// </summary>
		protected Icicle icicle;

		/// <summary>
		/// Creates the node and, recursively, the nodes of the record's children.
		/// </summary>
		public IcicleNode(IcicleNode parent, HierarchicalRecord record, Icicle icicle) : base(parent, record)
		{
			this.icicle = icicle;
			icicle.Styles.Changed += Styles_Changed;
			icicle.Palette.Changed += Palette_Changed;
			UpdateStyle();

			if (record != null && record.Children != null && record.Children.Count() > 0)
			{
				children = new HierarchicalNodes();
				foreach (HierarchicalRecord child in record.Children)
					children.Add(new IcicleNode(this, child, icicle));
			}
		}

		/// <summary>
		/// Gets the parent node, or null for the root.
		/// </summary>
		public new IcicleNode Parent { get { return (IcicleNode)parent; } }

		/// <summary>
		/// Gets the geometry of the level the node was built on.
		/// </summary>
		public IcicleGeometry Geometry { get { return geometry; } }

		public override Rectangle Bounds { get { return Rectangle.Round(rect); } }

		/// <summary>
		/// Gets the style to draw with: the node style with the hover or selected look merged in.
		/// </summary>
		protected virtual Style DrawStyle
		{
			get
			{
				Style s = new Style();
				s.Assign(style);
				if (Selected)
					s.MergeWith(icicle.Styles.RecordSelected);
				else if (Hover)
					s.MergeWith(icicle.Styles.RecordHover);
				return s;
			}
		}

		private void Palette_Changed(object sender, EventArgs e)
		{
			UpdateStyle();
		}

		private void Styles_Changed(object sender, EventArgs e)
		{
			UpdateStyle();
		}

		internal void DetachEvents()
		{
			icicle.Styles.Changed -= Styles_Changed;
			icicle.Palette.Changed -= Palette_Changed;
			if (children != null)
				foreach (IcicleNode n in children)
					n.DetachEvents();
		}

		/// <summary>
		/// Takes the record style and the colour from the parent, which a GetNodeColor handler may
		/// replace.
		/// </summary>
		protected virtual void UpdateStyle()
		{
			style.Assign(icicle.Styles.Record);
			var args = new GetNodeColorEventArgs(this, Parent.GetPaletteColor(Record.Index));
			icicle.DoGetNodeColor(args);
			style.FillColor = args.Color;
		}

		/// <summary>
		/// Gets the colour of a child: this node's colour made lighter.
		/// </summary>
		public virtual Color GetPaletteColor(int index)
		{
			return Utils.ColorUtils.GetFillColor(Parent.GetPaletteColor(Record.Index));
		}

		/// <summary>
		/// Lays out the node in the band and its children in the next level's band.
		/// </summary>
		/// <remarks>
		/// At level 0 the root is given the band just outside the bounds, so that the levels below
		/// it fill the whole chart; a drill-down node takes the first band, where a double click
		/// takes the chart back up.
		/// </remarks>
		public void Build(IcicleGeometry geometry, RectangleF rect)
		{
			if (geometry.Level == 0 && Parent != null)
			{
				geometry = new IcicleGeometry(geometry.Bounds, geometry.Direction, geometry.Depth + 1, 0);
				rect = geometry.Rect(geometry.SideStart, geometry.SideSize);
			}
			this.geometry = geometry;
			if (geometry.Level == 0 && Parent == null)
			{
				float size = geometry.LevelSize;
				switch (geometry.Direction)
				{
					case IcicleDirection.Down: rect = new RectangleF(rect.X, rect.Top - size, rect.Width, size); break;
					case IcicleDirection.Up: rect = new RectangleF(rect.X, rect.Bottom, rect.Width, size); break;
					case IcicleDirection.Right: rect = new RectangleF(rect.Left - size, rect.Y, size, rect.Height); break;
					case IcicleDirection.Left: rect = new RectangleF(rect.Right, rect.Y, size, rect.Height); break;
				}
			}
			this.rect = rect;

			if (children != null && children.Count > 0)
				icicle.NewLayoutBuilder(new IcicleGeometry(geometry, geometry.Level + 1, geometry.OffsetRect(rect)), this).BuildLayout();
		}

		public override void Draw(Graphics g)
		{
			if (!Visible)
				return;

			if (Parent != null && !rect.IsEmpty)
				icicle.DoDrawRecord(new IcicleRecordDrawEventArgs(g, rect, DrawStyle, Record, geometry));

			if (children != null)
				foreach (IcicleNode child in children)
					child.Draw(g);
		}

		public override HierarchicalNode GetNodeAt(Point pt)
		{
			if (!Visible)
				return null;
			if (Parent != null && rect.Contains(pt))
				return this;
			if (children != null)
				foreach (IcicleNode child in children)
				{
					HierarchicalNode node = child.GetNodeAt(pt);
					if (node != null)
						return node;
				}
			return null;
		}
	}
}
