using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FastReport.BG.Common;
using FastReport.BG.Data;
using FastReport.BG.Utils;

namespace FastReport.BG.Icicle
{
	/// <summary>
	/// Represents a Icicle chart.	
	/// </summary>
	[ToolboxItem(true)]
	public class Icicle : HierarchicalChartBase, System.ComponentModel.ISupportInitialize
	{
		#region Fields

		private readonly IcicleStyles styles;
		private IcicleDirection direction;
		#endregion Fields

		#region Constructors

		/// <summary>
		/// Creates a new Icicle.
		/// </summary>
		public Icicle()
		{
			styles = new IcicleStyles();
			styles.Changed += Styles_Changed;
			Palette.Changed += Palette_Changed;
			// The root starts with an empty record so that drawing and hit testing work before any
			// data source is set.
			rootNode = new IcicleRootNode(this, new HierarchicalRecord());
			drillDownNode = rootNode;
		}
		#endregion Constructors

		#region Events

		/// <summary>
		/// Occurs when draws a node.
		/// </summary>
		public event IcicleRecordDrawEventHandler DrawRecord;

		/// <summary>
		/// Occurs when a <see cref="LayoutBuilder">LayoutBuilder</see> is required for a node.
		/// </summary>
		public event IcicleGetLayoutBuilderEventHandler GetLayoutBuilder;
		#endregion Events

		#region Properties

		/// <summary>
		/// Gets or sets the direction in which the icicle levels are laid out.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(IcicleDirection.Down)]
		public IcicleDirection Direction
		{
			get { return direction; }
			set
			{
				if (direction != value)
				{
					direction = value;
					UpdateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets a styles collection.
		/// </summary>
		[Category("Appearance")]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public IcicleStyles Styles
		{
			get { return styles; }
			set
			{
				styles.Assign(value);
			}
		}
		#endregion Properties

		#region Public Methods

		/// <summary>
		/// Draws a chart.
		/// </summary>
		public override void Draw(Graphics g)
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.CompositingMode = CompositingMode.SourceOver;
			g.CompositingQuality = CompositingQuality.HighQuality;

			(DrillDownNode ?? rootNode).Draw(g);
		}

		/// <summary>
		/// Creates a context menu for this instance.
		/// </summary>
		/// <returns>New instance of ContextMenuStrip.</returns>
		protected override ContextMenuStrip CreateContextMenu()
		{
			string[] items = {
                       "Strings,MaxDepth", "Strings,Properties"
                     };

			ContextMenuStrip menu = base.CreateContextMenu();
			foreach (string item in items)
			{
				if (item == "-")
				{
					menu.Items.Add(item);
				}
				else
				{
					menu.Items.Add(Res.Get(item), null, ContextItemClick);
				}
			}

			// This relies on MaxDepth being the first menu item, which means the base menu must
			// add no items of its own.
			var maxDepthItem = menu.Items[0] as ToolStripMenuItem;

			ToolStripMenuItem unlimitedItem = maxDepthItem.DropDownItems.Add(Res.Get("Strings,Unlimited"), null, MaxDepthItemClick) as ToolStripMenuItem;
			unlimitedItem.Checked = MaxDepth == 0;

			int count = rootNode.GetDepth();
			if (count > 1)
			{
				string levelItem = Res.Get("Strings,Levels");
				maxDepthItem.DropDownItems.Add("-");
				// Levels run from 1 to count - 2, so menu entry k (from 2 on) means MaxDepth k -
				// 1, which matches MaxDepthItemClick.
				for (int i = 1; i < count - 1; i++)
				{
					ToolStripMenuItem level = maxDepthItem.DropDownItems.Add(string.Format(levelItem, i), null, MaxDepthItemClick) as ToolStripMenuItem;
					level.Checked = MaxDepth == i;
				}
			}

			return menu;
		}

		/// <summary>
		/// A handler for DataSourceChanged events. 
		/// </summary>
		protected override void DataSourceChanged(object sender, System.EventArgs e)
		{
			// The drill-down is cleared before the record is replaced so that no node from the old
			// hierarchy stays current, and it is reset to the root after the rebuild.
			DrillDownNode = null;
			rootNode.SetRecord(DataSource != null ? DataSource.Root : null);
			(rootNode as IcicleRootNode).RebuildNodeHierarchy();
			FullUpdate();
			DrillDownNode = rootNode;
		}

		/// <summary>
		/// Raises the DrillDownChanged event.
		/// </summary>
		protected override void DrillDownChanged()
		{
			FullUpdate();
			base.DrillDownChanged();
		}

		#endregion Protected Methods

		#region Non-Public Methods

		/// <summary>
		/// Raises the DrawRecord event, or draws the record in the default way when there is no handler.
		/// </summary>
		internal void DoDrawRecord(IcicleRecordDrawEventArgs e)
		{
			if (DrawRecord != null)
				DrawRecord(this, e);
			else
			{
				e.DrawBackground();
				e.DrawBorder();
				e.DrawText();
			}
		}

		/// <summary>
		/// Returns a node at the specified position.
		/// </summary>
		/// <param name="pt">Point to get.</param>
		protected override NodeBase GetNodeAt(Point pt)
		{
			return (DrillDownNode ?? rootNode).GetNodeAt(pt);
		}

		/// <summary>
		/// Shows the context menu at the specified point.
		/// </summary>
		protected override bool HandleContextPopup(Point pt)
		{
			ContextMenuStrip menu = ContextMenuNeeded();
			// A point of (-1, -1) means the menu was opened from the keyboard, so it is shown at
			// the bottom-right corner of the display area.
			if (pt.X == -1 && pt.Y == -1)
			{
				Rectangle r = DisplayRectangle;
				pt = new Point(r.Right, r.Bottom);
			}

			menu.Show(this, pt);
			return true;
		}

		/// <summary>
		/// Raises the MaxDepthChanged event.
		/// </summary>
		protected override void MaxDepthChanged()
		{
			UpdateLayout();
			base.MaxDepthChanged();
		}

		/// <summary>
		/// Raises the ClientSizeChanged event.
		/// </summary>
		protected override void OnClientSizeChanged(System.EventArgs e)
		{
			base.OnClientSizeChanged(e);
			UpdateLayout();
		}

		/// <summary>
		/// Raises the MouseClick event.
		/// </summary>
		protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
		{
			LastHitTestInfo = HitTest(e.Location);
			if (e.Button == MouseButtons.Left)
			{
				IcicleNode clickedNode = LastHitTestInfo.Node as IcicleNode;
				// Clicking the root or an empty area passes null, which clears the selection;
				// clicking any other node toggles its selection.
				if (clickedNode == rootNode)
					clickedNode = null;
				SetNodeSelected(clickedNode, clickedNode == null || !clickedNode.Selected);
			}

			base.OnMouseClick(e);
		}

		/// <summary>
		/// Raises the MouseDoubleClick event.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			LastHitTestInfo = HitTest(e.Location);
			if (LastHitTestInfo.Node != null)
			{
				IcicleNode newDrillDownNode = LastHitTestInfo.Node as IcicleNode;
				// Double-clicking the current drill-down node goes back up to its parent; any
				// other node becomes the new drill-down target.
				if (newDrillDownNode == DrillDownNode && DrillDownNode != rootNode)
					DrillDownNode = newDrillDownNode.Parent;
				else
					DrillDownNode = newDrillDownNode;
			}

			base.OnMouseDoubleClick(e);
		}

		/// <summary>
		/// Raises the PaddingChanged event.
		/// </summary>
		protected override void OnPaddingChanged(System.EventArgs e)
		{
			base.OnPaddingChanged(e);
			UpdateLayout();
		}

		/// <summary>
		/// For descenders calls
		/// GetLayoutBuilder event and returns either member returned from it, or a new instance of
		/// IcicleLayoutBuilder.
		/// </summary>
		internal IcicleLayoutBuilderBase NewLayoutBuilder(IcicleGeometry geometry, IcicleNode node)
		{
			IcicleGetLayoutBuilderEventArgs e = new IcicleGetLayoutBuilderEventArgs(geometry, node);
			if (GetLayoutBuilder != null)
				GetLayoutBuilder(this, e);
			// A handler that leaves LayoutBuilder null falls back to the default
			// value-proportional builder.
			if (e.LayoutBuilder == null)
				return new IcicleLayoutBuilder(geometry, node);
			else
				return e.LayoutBuilder;
		}

		/// <summary>
		/// Updates a chart on next paint.
		/// </summary>
		protected override void FullUpdate()
		{
			if (UpdateCount != 0)
				return;

			ClearSelection();
			UpdateLayout();
			DoChange();
		}

		private void BuildNodes()
		{
			IcicleNode node = (DrillDownNode ?? rootNode) as IcicleNode;
			Rectangle clientRect = DisplayRectangle;
			int depth = node.GetDepth();
			// A MaxDepth of N shows N + 1 bands, the drill-down node and N levels below it; a
			// MaxDepth of 0 shows the full depth.
			node.Build(new IcicleGeometry(clientRect, direction,
				MaxDepth == 0 ? depth : Math.Min(depth, MaxDepth + 1), 0), clientRect);
		}

		/// <summary>
		/// Handles the Click event of ContextMenuStrip.
		/// </summary>
		private void ContextItemClick(object sender, System.EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if (item != null)
			{
				ContextMenuStrip menu = item.Owner as ContextMenuStrip;
				if (menu.Items.IndexOf(item) == 1)
					Forms.SunburstEditorForm.Edit(this);
			}
		}

		/// <summary>
		/// Handles the Click event of ContextMenuStrip.
		/// </summary>
		private void MaxDepthItemClick(object sender, System.EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if (item != null)
			{
				ToolStripMenuItem maxDepthItem = item.OwnerItem as ToolStripMenuItem;
				int itemIndex = maxDepthItem.DropDownItems.IndexOf(item);
				// Index 1 is the separator and is ignored; index k greater than 1 sets MaxDepth to
				// k - 1.
				switch (itemIndex)
				{
					case 0:
						MaxDepth = 0;
						return;
					case 1:
						break;
					default:
						MaxDepth = itemIndex - 1;
						break;
				}
			}
		}

		private void Palette_Changed(object sender, System.EventArgs e)
		{
			Invalidate();
		}

		private void Styles_Changed(object sender, System.EventArgs e)
		{
			Invalidate();
		}

		private void UpdateLayout()
		{
			// The geometry is rebuilt before visibility is updated, because UpdateVisible works on
			// the nodes that BuildNodes has just laid out.
			BuildNodes();
			(DrillDownNode ?? rootNode).UpdateVisible(0, MaxDepth);
			Invalidate();
		}
		#endregion Methods
	}
}
