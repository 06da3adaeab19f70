using System;
using System.Drawing;
using FastReport.BG.Data;
using FastReport.BG.Styling;

namespace FastReport.BG.Icicle
{
	/// <summary>
	/// Contains data for the <see cref="Icicle.DrawRecord">Icicle.DrawRecord</see> event: the band
	/// of one record with its style.
	/// </summary>
	public class IcicleRecordDrawEventArgs : EventArgs
	{
		private readonly Graphics g;
		private readonly RectangleF bounds;
		private readonly Style style;
		private readonly HierarchicalRecord record;
		private readonly IcicleGeometry geometry;

		/// <summary>
		/// Creates a new IcicleRecordDrawEventArgs.
		/// </summary>
		public IcicleRecordDrawEventArgs(Graphics g, RectangleF bounds, Style style, HierarchicalRecord record, IcicleGeometry geometry)
		{
			this.g = g;
			this.bounds = bounds;
			this.style = style;
			this.record = record;
			this.geometry = geometry;
		}

		public Graphics Graphics { get { return g; } }

		/// <summary>
		/// Gets the band of the record.
		/// </summary>
		public RectangleF Bounds { get { return bounds; } }

		public Style Style { get { return style; } }

		public HierarchicalRecord Record { get { return record; } }

		/// <summary>
		/// Gets the geometry of the level the record is drawn on.
		/// </summary>
		public IcicleGeometry Geometry { get { return geometry; } }

		/// <summary>
		/// Fills the band with the style's brush.
		/// </summary>
		public void DrawBackground()
		{
			using (Brush brush = style.CreateBrush(bounds))
				g.FillRectangle(brush, bounds);
		}

		public void DrawBorder()
		{
			using (Pen pen = style.CreatePen())
				g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		/// <summary>
		/// Draws the record text centred in the band, cut with an ellipsis when it does not fit.
		/// </summary>
		public void DrawText()
		{
			using (StringFormat sf = new StringFormat())
			{
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				Drawer.DrawText(g, bounds, style, record.Text, sf);
			}
		}
	}
}
