#region usings

using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;


using FastReport.Olap.Slice;
using FastReport.Olap.Utils;
using FastReport.Olap.Types;
using FastReport.Olap.Cube;
using FastReport.Olap.Styling;
using FastReport.Olap.Forms;
using FastReport.Olap.Highlight;

#endregion

namespace FastReport.Olap.Controls
{
    using Slice = FastReport.Olap.Slice.Slice;

    /// <summary>
    /// Represents the handler method that will handle 'CellDoubleClick' event.
    /// </summary>
    public delegate void DataCellDoubleClickEventHandler(object sender, DataCellDoubleClickEventArgs e);

    /// <summary>
    /// Represents the handler method that will handle 'GetCellText' event.
    /// </summary>
    public delegate void DataCellTextEventHandler(object sender, DataCellTextEventArgs e);

    /// <summary>
    /// Represents the handler method that will handle 'GetCellImageIndex' event.
    /// </summary>
    public delegate void DataCellImageIndexEventHandler(object sender, DataCellImageIndexEventArgs e);

    /// <summary>
    /// Represents the handler method that will handle 'GetCellStyle' event.
    /// </summary>
    public delegate void DataCellStyleEventHandler(object sender, DataCellStyleEventArgs e);

    /// <summary>
    /// Represents the handler method that will handle 'DrawCell' event.
    /// </summary>
    public delegate void DataCellDrawEventHandler(object sender, DataCellDrawEventArgs e);

    /// <summary>
    /// Represents a <see cref="Slice">slice</see> data zone of the <see cref="SliceGrid">slice grid</see>.
    /// </summary>
    /// <remarks>
    /// Data zone contains slice data. Use the <see cref="CubeDataZone.Columns"/> property
    /// to get an access to columns in this zone.
    /// </remarks>
    public class SliceDataZone: DataZone
    {
        #region Private Variables

        private MeasureCell popupCell;
        private CubeDataColumns detailColumns;
        private ImageList images;

        #endregion // Private Variables

        #region Private Methods

        /// <summary>
        /// Carries the cell and its custom-drawn highlights into the drawer callback
        /// DoDrawHighlight.
        /// </summary>
        private class HighlightDrawData
        {
            public MeasureCell Cell;
            public List<CustomHighlight> Highlights = new List<CustomHighlight>();
        }

        #endregion // Private Methods

        #region Private Properties

        private Slice GetSlice()
        {
            return Grid.Slice;
        }

        private SliceGrid Grid
        {
            get
            {
                return (SliceGrid)OwnerGrid;
            }
        }

        #endregion // Private Properties

        #region Constructors

        /// <summary>
        /// Constructs the class.
        /// </summary>
        /// <param name="Grid">Specifies the <see cref="SliceGrid">slice grid</see> that hosts this zone.</param>
        public SliceDataZone(CustomGrid Grid) : base(Grid)
        {
        }

        #endregion // Constructors

        #region Protected Methods

        /// <summary>
        /// Called to determine whether the cell should accept a drag and drop object.
        /// </summary>
        /// <param name="dragItem">An object to drag and drop.</param>
        /// <returns><b>true</b> if the cell accepts an object; otherwise, <b>false</b>.</returns>
        protected override bool AcceptDrag(object dragItem)
        {
            // Measures can be added by drop only when DontCreateMeasure is not set and the item is
            // one of the four field kinds handled in OnDragDrop.
            return ((int)Restrictions & (int)ZoneRestrictions.DontCreateMeasure) == 0 &&
                   ((dragItem is SliceField)||
                    (dragItem is AxisField)||
                    (dragItem is VirtualField) ||
                    (dragItem is MeasureField));
        }

        /// <summary>
        /// Called when the drag-and-drop operation has been completed.
        /// </summary>
        /// <param name="drgevent">Event data.</param>
        protected override void OnDragDrop(System.Windows.Forms.DragEventArgs drgevent)
        {
            Point p = PointToClient(new Point(drgevent.X, drgevent.Y));
            LastPointInfo = GetPointInfo(p);
            object dragObject = GetDragObject(drgevent);

            Slice slice = GetSlice();
            if (dragObject is VirtualField)
            {
                // A virtual field becomes a measure with its own aggregate function and no base
                // field.
                slice.MeasuresContainer.AddMeasure(new MeasureField(slice, ((VirtualField)dragObject).AggregateFunction, null, null, null, "", ((VirtualField)dragObject).Caption, false));
            }
            else
            {
                // Every other accepted kind is reduced to its SliceField and added as a Sum
                // measure; if no SliceField results, nothing is added.
                SliceField sf = null;
                if (dragObject is SliceField)
                    sf = (SliceField)dragObject;
                else if (dragObject is AxisField)
                    sf = ((AxisField)dragObject).SliceField;
                else if (dragObject is MeasureField)
                    sf = ((MeasureField)dragObject).BaseSliceField;
                if (sf != null)
                    slice.MeasuresContainer.AddMeasure(new MeasureField(
                    slice, AggregateFunction.Sum, sf, null, null, sf.Name, sf.Caption, false));
            }

            // The base handler runs after the measure is added, so any base processing sees the
            // new measure.
            base.OnDragDrop(drgevent);
        }

        internal int GetBaseHorzScrollMax()
        {
            return base.GetHorzScrollMax();
        }

        internal int GetBaseVertScrollMax()
        {
            return base.GetVertScrollMax();
        }

        /// <summary>
        /// Gets the maximum posible value of horizontal scroll bar.
        /// </summary>
        protected override int GetHorzScrollMax()
        {
            // With a host grid the scroll limits come from the grid, which can take the header
            // zones into account; otherwise the zone's own limits apply.
            if (OwnerGrid != null)
                return Grid.GetHorzScrollMax();
            return GetBaseHorzScrollMax();
        }

        /// <summary>
        /// Gets the maximum posible value of vertical scroll bar.
        /// </summary>
        protected override int GetVertScrollMax()
        {
            if (OwnerGrid != null)
                return Grid.GetVertScrollMax();
            return GetBaseVertScrollMax();
        }

        #endregion // Protected Methods

        #region Internal Methods
        internal virtual void FullUpdate(SliceAlerts alerts)
        {
            // The flag is cleared first so that a repaint caused by the updates below does not
            // start another update.
            needsUpdate = false;
            UpdateScrolls(true, true);

            StartSelectionUpdate(); //prepare for plotting selection
            // After a load the saved slice selection is restored; after an axis change the
            // selection is swapped instead, since rows and columns trade places.
            if ((alerts & SliceAlerts.Load) != 0)
                SelectCell(Grid.Slice.SelectedCol, Grid.Slice.SelectedRow, true); //restore selection
            else if ((alerts & SliceAlerts.ChangeAxis) != 0)
                Selection.Swap(); //restore selection
            StopSelectionUpdate();

            Invalidate();
        }

        #endregion // Internal Methods

        #region Public Properties

        /// <summary>
        /// Gets the number of columns, in a grid. (From CustomGrid)
        /// </summary>
        public override int ColCount
        {
            get
            {
                if (GetSlice() != null)
                    return GetSlice().ColCount;
                return 0;
            }
        }

        /// <summary>
        /// Gets the number of rows, in a grid. (From CustomGrid)
        /// </summary>
        public override int RowCount
        {
            get
            {
                if (GetSlice() != null)
                    return GetSlice().RowCount;
                return 0;
            }
        }

        /// <summary>
        /// Returns size of the specified column. (From CustomGrid)
        /// </summary>
        /// <param name="Index">Zero-based index of the column.</param>
        /// <returns>Actual width of the column.</returns>
        public override int GetColWidth(int Index)
        {
            if (GetSlice() != null)
                return Grid.XAxisZone.GetItemSize(Index);
            // Without a slice the grid's default size is used, since the axis zones have no items
            // to measure.
            return OwnerGrid.DefaultColumnWidth;
        }

        /// <summary>
        /// Returns size of the specified row. (From CustomGrid)
        /// </summary>
        /// <param name="Index">Zero-based index of the row.</param>
        /// <returns>Actual height of the row.</returns>
        public override int GetRowHeight(int Index)
        {
            if (GetSlice() != null)
                return Grid.YAxisZone.GetItemSize(Index);
            return OwnerGrid.DefaultRowHeight;
        }

        /// <summary>
        /// Changes the width of the specified column. (From CustomGrid)
        /// </summary>
        /// <param name="Index">Zero-based index of the column.</param>
        /// <param name="Width">New width of the column.</param>
        public override void SetColWidth(int Index, int Width)
        {
            Slice slice = GetSlice();
            // The size is stored in the slice too, so it survives a rebuild of the zone from the
            // slice.
            if (slice != null)
                slice.SetColWidth(Index, Width);
            base.SetColWidth(Index, Width);
        }

        /// <summary>
        /// Changes the height of the specified row. (From CustomGrid)
        /// </summary>
        /// <param name="Index">Zero-based index of the row.</param>
        /// <param name="Height">New height of the row.</param>
        public override void SetRowHeight(int Index, int Height)
        {
            Slice slice = GetSlice();
            if (slice != null)
                slice.SetRowHeight(Index, Height);
            base.SetRowHeight(Index, Height);
        }

        internal void SelectionChanged(CustomZone sender)
        {
            if (GetSlice() != null)
            {
                // A start X of -1 means nothing is selected, so the slice gets an empty selection.
                if (Selection.Start.X == -1)
                    Grid.Slice.selection = new Slice.Selection();
                else
                    Grid.Slice.SetVisibleSelection(Selection.Start.X, Selection.Start.Y, SelectedMeasure);
            }
        }

        /// <summary>
        /// Gets the text for the specified cell. To get text, this method actually calls RowOrderedRecordSet.
        /// </summary>
        /// <param name="Col">Zero-based index of the column.</param>
        /// <param name="RowIndex">Zero-based index of the row.</param>
        /// <returns>The text for cell.</returns>
        protected override string GetText(int Col, int RowIndex)
        {
            // GetSlice() is not checked for null here, so this must only be called while a slice
            // is assigned.
            MeasureCell mc = GetSlice().GetMeasureCell(Col, RowIndex);

            string result;
            DoGetCellText(mc, out result);

            return result;
        }

        #endregion // Public Properties
        #region Public Events

        /// <summary>
        /// Occurs when user double clicks on data cell.
        /// </summary>
        public event DataCellDoubleClickEventHandler OnCellDoubleClick;

        /// <summary>
        /// Occurs when a cell is ready to display.
        /// </summary>
        public event DataCellTextEventHandler OnGetCellText;

        /// <summary>
        /// Occurs when a cell is ready to display.
        /// </summary>
        public event DataCellImageIndexEventHandler OnGetCellImageIndex;

        /// <summary>
        /// Occurs when a cell is ready to display.
        /// </summary>
        public event DataCellStyleEventHandler OnGetCellStyle;

        /// <summary>
        /// Used to override drawing of a cell.
        /// </summary>
        public event DataCellDrawEventHandler OnDrawCell;

        #endregion // Public Events

        #region Slice-specific Methods
        /// <summary>
        /// Calls <see cref="OnGetCellText">GetCellText</see> event handlers.
        /// </summary>
        protected void DoGetCellText(MeasureCell cell, out string text)
        {
            // The cell's own text is the default; handlers receive it and may replace it.
            text = cell.Text;
            if (OnGetCellText != null)
            {
                DataCellTextEventArgs args = new DataCellTextEventArgs(cell, text);
                OnGetCellText(this, args);
                text = args.Text;
            }
        }
        /// <summary>
        /// Calls <see cref="OnGetCellImageIndex">GetCellImageIndex</see> event handlers.
        /// </summary>
        protected void DoGetCellImageIndex(MeasureCell cell, out int imageIndex)
        {
            if (OnGetCellImageIndex != null)
            {
                DataCellImageIndexEventArgs args = new DataCellImageIndexEventArgs(cell);
                OnGetCellImageIndex(this, args);
                imageIndex = args.ImageIndex;
            }
            else
                imageIndex = -1;
        }
        /// <summary>
        /// Calls <see cref="OnGetCellStyle">GetCellStyle</see> event handlers.
        /// </summary>
        protected void DoGetCellStyle(MeasureCell cell, CellState cs, out Style style)
        {
            style = new Style(null);

            // Totals get the light fill unless the cell is selected without focus, so the
            // selection colour still shows on unfocused totals.
            if (cell.IsTotal && ((cs & (CellState.Focused | CellState.Selected)) != CellState.Selected))
                style.FillColor = Color.FromArgb(255, 255, 255, 240);

            // Trial cells return early with red text, skipping the style handlers so they cannot
            // change it.
            if (cell.IsTrial)
            {
                style.TextColor = Color.Red;
                return;
            }

            if (OnGetCellStyle != null)
            {
                DataCellStyleEventArgs args = new DataCellStyleEventArgs(cell, cs, style);
                OnGetCellStyle(this, args);
            }

        }

        private void DoDrawHighlight(Graphics g, Rectangle r, ref bool canDrawImage, ref bool canDrawText, object data)
        {
            HighlightDrawData draw = data as HighlightDrawData;
            // Custom highlights draw only for cells that have a value.
            if ((draw.Highlights.Count == 0) || (draw.Cell.Value == null))
                return;
            foreach (CustomHighlight h in draw.Highlights)
                ((GraphicHighlight)h).DrawValue(g, r, draw.Cell, ref canDrawImage, ref canDrawText);
        }

        /// <summary>
        /// Calls <see cref="OnDrawCell">DrawCell</see> event handlers.
        /// </summary>
        /// <param name="cell">Measure cell object to draw.</param>
        protected void DoDrawCell(Graphics g, Rectangle r, MeasureCell cell, CellState cs)
        {
            // A DrawCell handler replaces all default drawing, including text, style, image and
            // highlights.
            if (OnDrawCell != null)
            {
                DataCellDrawEventArgs args = new DataCellDrawEventArgs(g, r, cell, cs);
                OnDrawCell(this, args);
            }
            else
            {
                string cellText;
                DoGetCellText(cell, out cellText);

                int imageIndex;
                Style cellStyle;
                DoGetCellStyle(cell, cs, out cellStyle);
                DoGetCellImageIndex(cell, out imageIndex);

                HighlightDrawData additionalData = new HighlightDrawData();
                additionalData.Cell = cell;
                // A negative measure index means the cell has no measure field, so highlights are
                // skipped.
                if (cell.MeasureIndex >= 0)
                {
                    CustomHighlights Highlights = GetSlice().MeasuresContainer.MeasureFields.GetMeasureFieldByIndex(cell.MeasureIndex).Highlights;
                    if (Highlights.Count > 0)
                    {
                        HighlightApply apply;
                        // Grand total is tested before total, since a grand total cell may also
                        // report IsTotal.
                        if (cell.IsGrandTotal) 
                            apply = HighlightApply.GrandTotal;
                        else if (cell.IsTotal)
                            apply = HighlightApply.Totals;
                        else
                            apply = HighlightApply.Cells;
                        for (int i = 0; i < Highlights.Count; i++)
                        {
                            GraphicHighlight hl = Highlights[i] as GraphicHighlight;
                            // A highlight applies only if its ApplyTo covers this cell kind and it
                            // accepts the cell; custom-drawn ones are deferred to the drawer
                            // callback, and the rest merge into the style.
                            if ((hl.ApplyTo & apply) != 0)
                                if (hl.AcceptCell(cell))
                                    if (hl.IsCustomDrawn)
                                        additionalData.Highlights.Add(hl);
                                    else
                                        cellStyle.MergeWith(hl.GetStyleFor(cell));
                        }
                    }
                }

                OwnerGrid.drawer.DrawDataCell(
                    g,
                    Font,
                    r,
                    cellText,
                    cs,
                    DrawerState.Default,
                    cell.Alignment,
                    Images,
                    imageIndex,
                    cellStyle,
                    new HighlightDrawHandler(DoDrawHighlight),
                    additionalData);
            }
        }

        #endregion // Slice-specific Methods

        #region Overriden Methods

        /// <summary>
        /// Called when a control should paint.
        /// </summary>
        /// <remarks>
        /// This method draws a background, headers, selection and data into a client rectangle.
        /// </remarks>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (GetSlice() == null)
                return;

            Rectangle clipRect, dataRect;
            MeasureCell cell;
            clipRect = ClientRectangle;
            dataRect = clipRect;
            CellState cs;
            e.Graphics.SetClip(clipRect);
            for (int i = FirstVisibleRow; i <= LastVisibleRow; i++)
            {
                // The X start is passed in the width slot; only the height matters here, because
                // each column sets the width before drawing.
                dataRect = new Rectangle(clipRect.Left, dataRect.Top, clipRect.Left, GetRowHeight(i));
                for (int j = FirstVisibleCol; j <= LastVisibleCol; j++)
                {
                    dataRect.Width = GetColWidth(j);
                    cell = GetSlice().GetMeasureCell(j, i);
                    cs = CellState.None;
                    if (cell.IsTotal) cs |= CellState.Total;
                    if (IsCellFocused(j, i)) cs |= CellState.Focused;
                    if (IsCellSelected(j, i)) cs |= CellState.Selected;
                    DoDrawCell(e.Graphics, dataRect, cell, cs);
                    // Cells are laid out left to right by accumulating widths, then each row moves
                    // down by its height.
                    dataRect.X += dataRect.Width;
                }
                dataRect.Y += dataRect.Height;
            }
            DrawSizingLine(e.Graphics);
            e.Graphics.ResetClip();
        }

        /// <summary>
        /// Gets or sets the image list used to display cell images.
        /// </summary>
        public ImageList Images
        {
            get
            {
                return images;
            }
            set
            {
                if (images != value)
                {
                    images = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Creates a context menu.
        /// </summary>
        /// <remarks>
        /// This method also creates a submenu, that allows user to set a cell layout.
        /// </remarks>
        protected override ContextMenuStrip CreateContextMenu()
        {
            ContextMenuStrip popup = base.CreateContextMenu();
            popup.ImageList = Res.GetImages("grid");

            // Menu item positions are fixed: ContextItemClick and PrepareContextMenuFor use
            // indices 0, 2, 3, 4, 6, 7, 9 and 10, so adding or reordering entries here must be
            // matched there.
            string[] items = new string[]
            {
                "Strings,sCopy",
                "-",
                "Strings,sAlignment",
                "Strings,sDisplayAs",
                "Strings,sSelect",
                "-",
                "Strings,sSortByYSelection",
                "Strings,sSortByXSelection",
                "-",
                "Strings,sDeleteMeasure",
                "Highlight,Default,DataHighlight",
                "Strings,sProperties"
            };
            string[] alignments = new string[]
            {
                "Strings,sLeftJustify",
                "Strings,sRightJustify",
                "Strings,sCenter"
            };
            int[] alignmentImages = new int[]
            {
                14,16,15
            };
            // Image indices match displays entry by entry; the group-percent modes reuse the
            // total-percent images.
            int[] displayImages = new int[]
            {
                17, 18, 19, 18,19,20,21,22
            };
            // Order must follow the DisplayValueAs enum values, because the handlers map a submenu
            // index to Enum.GetValues by position.
            string[] displays = new string[]
            {
                "Strings,sOriginalValue",
                "Strings,sRowPercentTotal",
                "Strings,sColPercentTotal",
                "Strings,sRowPercentGroup",
                "Strings,sColPercentGroup",
                "Strings,sGrandTotalPercent",
                "Strings,sRowRank",
                "Strings,sColRank"
            };
            string[] selectItems = new string[]
            {
                "Strings,sSelectRow",
                "Strings,sSelectCol",
                "Strings,sSelectAll",
            };
            foreach (string item in items)
                if (item == "-")
                    popup.Items.Add(item);
                else
                    popup.Items.Add(Res.Get(item), null, new EventHandler(ContextItemClick));
            popup.Items[0].ImageIndex = 24; // Copy image
            popup.Items[10].ImageIndex = 10;

            ToolStripMenuItem ToolItem = (ToolStripMenuItem)popup.Items[2];
            for (int i = 0; i < alignments.Length; i++)
                ToolItem.DropDownItems.Add(Res.Get(alignments[i]), null, new EventHandler(AlignmentItemClick)).Image = popup.ImageList.Images[alignmentImages[i]];

            ToolItem = (ToolStripMenuItem)popup.Items[3];
            for (int i = 0; i < displays.Length; i++)
                ToolItem.DropDownItems.Add(Res.Get(displays[i]), null, new EventHandler(DisplayAsItemClick)).Image = popup.ImageList.Images[displayImages[i]];

            ToolItem = (ToolStripMenuItem)popup.Items[4];
            for (int i = 0; i < selectItems.Length; i++)
                ToolItem.DropDownItems.Add(Res.Get(selectItems[i]), null, new EventHandler(SelectItemClick));

            return popup;
        }

        private void ContextItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // The action is chosen by the item's position among the menu items, separators
                // included.
                switch (((ToolStripDropDown)item.Owner).Items.IndexOf(item))
                {
                    case 0:
                        Grid.CopyToClipboard();
                        break;
                    case 6:
                        Grid.Slice.YAxisContainer.AxisSortType = AxisSortType.BySelected;
                        break;
                    case 7:
                        Grid.Slice.XAxisContainer.AxisSortType = AxisSortType.BySelected;
                        break;
                    case 9:
                        Grid.Slice.MeasuresContainer.DeleteMeasure(popupCell.MeasureIndex);
                        break;
                    case 10:
                        MeasureEditorForm.Edit(GetSlice().MeasuresContainer.GetMeasureField(popupCell.MeasureIndex), 2);
                        break;
                    case 11:
                        MeasureEditorForm.Edit(GetSlice().MeasuresContainer.GetMeasureField(popupCell.MeasureIndex), 0);
                        break;
                    default:
                        break;
                }
            }
        }
        private void AlignmentItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                int index = (((ToolStripMenuItem)item.OwnerItem).DropDownItems).IndexOf(item);
                // The submenu index is cast to Alignment directly, so alignments must follow the
                // Alignment enum order.
                GetSlice().MeasuresContainer.GetMeasureField(popupCell.MeasureIndex).Alignment = (Alignment)index;
            }
        }

        private void DisplayAsItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                int index = ((ToolStripMenuItem)item.OwnerItem).DropDownItems.IndexOf(item);
                DisplayValueAs d = ((DisplayValueAs[])Enum.GetValues(typeof(DisplayValueAs)))[index];
                MeasureField field = GetSlice().MeasuresContainer.GetMeasureField(popupCell.MeasureIndex);
                // Checked shows the mode is already on, so a click toggles that flag of the
                // display modes.
                if (!item.Checked)
                    field.DisplayValueAs |= d;
                else
                    field.DisplayValueAs = field.DisplayValueAs & ~d;
            }
        }

        private void SelectItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                int index = ((ToolStripMenuItem)item.OwnerItem).DropDownItems.IndexOf(item);
                switch (index)
                {
                    case 0:
                        SelectRow(Selection.Rect.Top);
                        break;
                    case 1:
                        SelectCol(Selection.Rect.Left);
                        break;
                    case 2:
                        SelectAll();
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Called when the context menu is about to appear.
        /// </summary>
        /// <param name="menu">Menu that will be shown.</param>
        /// <param name="pt">Position of the cursor, or –1/-1 if the context menu appears via the keyboard.</param>
        protected virtual void PrepareContextMenuFor(ContextMenuStrip menu, Point pt)
        {
            // A negative X or Y from GetDataPoint is passed as is; cells without a measure leave
            // the menu items hidden.
            if (Grid.Slice != null)
                popupCell = Grid.Slice.GetMeasureCell(pt.X, pt.Y);
            else
                popupCell.MeasureIndex = -1;

            for (int i = 0; i < menu.Items.Count; i++)
            {
                ToolStripItem item = menu.Items[i];
                if (!(item is ToolStripSeparator))
                {
                    for (int j = 0; j < ((ToolStripMenuItem)item).DropDownItems.Count; j++)
                    {
                        ToolStripItem si = ((ToolStripMenuItem)menu.Items[i]).DropDownItems[j];
                        if (!(si is ToolStripSeparator))
                            ((ToolStripMenuItem)si).Checked = false;
                    }
                    // Every non-separator item is hidden when the cell has no measure, and submenu
                    // checks are reset before being set again below.
                    item.Visible = (popupCell.MeasureIndex != -1);
                }
            }
            if (popupCell.MeasureIndex != -1)
            {
                // Delete and Properties are hidden separately by their restriction flags.
                menu.Items[9].Visible = ((ZoneRestrictions.DontCreateMeasure & Restrictions) == 0);
                menu.Items[10].Visible = ((ZoneRestrictions.DontModifyProperties & Restrictions) == 0);

                MeasureField mf = GetSlice().MeasuresContainer.GetMeasureField(popupCell.MeasureIndex);
                ((ToolStripMenuItem)((ToolStripMenuItem)menu.Items[2]).DropDownItems[Convert.ToInt32(mf.Alignment)]).Checked = true;

                DisplayValueAs[] a = (DisplayValueAs[])Enum.GetValues(typeof(DisplayValueAs));
                for (int i = 0; i < a.Length; i++)
                {
                    ((ToolStripMenuItem)((ToolStripMenuItem)menu.Items[3]).DropDownItems[i]).Checked = (a[i] & mf.DisplayValueAs) != 0;
                }
            }
        }

        /// <summary>
        /// Handles the WM_CONTEXTMENU message and shows a context menu.
        /// </summary>
        protected override bool HandleContextPopup(Point pt)
        {
            if ((Restrictions & ZoneRestrictions.DontShowPopupMenu) != 0)
                return false;

            ContextMenuStrip menu = ContextMenuNeeded();
            // (-1, -1) means the menu was opened from the keyboard, so it is shown at the
            // bottom-right corner of the selected cell.
            if (pt.X == -1 && pt.Y == -1)
            {
                Rectangle r = GetDataRect(Selection.Start);
                pt = new Point(r.Right, r.Bottom);
            }
            // The menu is prepared only when it differs from contextMenuStrip.
            if (menu != contextMenuStrip)
                PrepareContextMenuFor(menu, GetDataPoint(pt));
            menu.Show(this, pt);
            return true;
        }

        /// <summary>
        /// Called when cell is double clicked.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            Point p = GetDataPoint(e.Location);

            if (OnCellDoubleClick != null)
            {
                DataCellDoubleClickEventArgs args = new DataCellDoubleClickEventArgs(p.X, p.Y);
                OnCellDoubleClick(this, args);
            }
            else
            {
                if (detailColumns == null)
                    detailColumns = new CubeDataColumns();
                // Without a handler a modal detail window opens; the column collection is created
                // once and reused, so column setup carries over between windows.
                DetailGrid.ShowDetails(Grid.Slice, p, detailColumns, Grid.UIStyle);
            }
            base.OnDoubleClick(e);
        }

        #endregion // Overriden Methods

        #region Public Properties

        /// <summary>
        /// Gets the measure index of the selected cell.
        /// </summary>
        public int SelectedMeasure
        {
            get
            {
                // The selection start is read as a cell position on the slice, which must be
                // assigned.
                return Grid.Slice.GetMeasureCell(Selection.Start.X, Selection.Start.Y).MeasureIndex;
            }
        }

        #endregion // Public Properties
    }
    /// <summary>
    /// Represents a caption zone of the <see cref="SliceGrid">slice grid</see>.
    /// </summary>
    /// <remarks>
    /// The caption zone has the same width as the <see cref="SliceRowZone">row header zone</see>. 
    /// The caption zone displays the cube name and let user to open and close the 
    /// <see cref="FieldsListZone">toolbox</see>.
    /// </remarks>
    public class SliceCaptionZone: CustomZone
    {
        #region Public Methods

        /// <summary>
        /// Constructs the class.
        /// </summary>
        /// <param name="Grid">Specifies the <see cref="SliceGrid">slice grid</see> that hosts this zone.</param>
        public SliceCaptionZone(CustomGrid Grid) : base(Grid)
        {
        }

        internal virtual void FullUpdate()
        {
            needsUpdate = false;
            Invalidate();
        }
        /// <summary>
        /// Occurs when the control should paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            string caption = "";
            // Without a slice or cube, placeholder text is shown instead of the cube caption.
            if (((SliceGrid)ZoneOwner).Slice != null && ((SliceGrid)ZoneOwner).Slice.Cube != null)
                caption = ((SliceGrid)ZoneOwner).Slice.Cube.Caption;
            else
                caption = "<cube is not assigned>";
            ZoneOwner.drawer.DrawRowHeaderCell(e.Graphics, Font, ClientRectangle, caption, DrawerState.Default, false);
        }
        #endregion // Public Methods
    }
}
