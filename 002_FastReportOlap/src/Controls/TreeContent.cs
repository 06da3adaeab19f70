/*
 * A scrollable, owner-drawn Windows Forms control that paints rows supplied by a
 * CustomNodeProvider: tree connectors, expand buttons, check or radio boxes and text. Provider
 * events call UpdateNodes, which resizes the scroll range and marks a cache of painted row bounds
 * as stale. OnPaint then rebuilds that cache, and all hit-testing goes through it. Mouse and
 * keyboard handlers set the hovered node and part, the focused node and the incremental search
 * text. Toggles go back to the provider, which raises events that start the cycle again.
 * CustomNodePopup hosts one of these controls in a popup window, sizes it by row count and
 * forwards popup open and close to the provider.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using FastReport.Olap.Types;
using FastReport.Olap.Styling;
using CheckState = FastReport.Olap.Types.CheckState;

namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Represents control that draws tree-like structure with custom data.
    /// </summary>
    [ToolboxItem(false)]
    public class TreeContent : Control
    {
        #region private
        /// <summary>
        /// Source of every node, level, text and state. Most members call it without a null check,
        /// so it must be set before the control paints or takes input.
        /// </summary>
        private CustomNodeProvider dataProvider;
        /// <summary>
        /// Rows painted in the last full rebuild, each with its bounds. Once Valid is false, the
        /// next OnPaint rebuilds it, and GetNodeRect or GetNodeAt answer from stale data until
        /// then.
        /// </summary>
        private NodeCache nodeCache = new NodeCache();
        public enum NodePart
        {
            None,
            Tree,
            Expand,
            Check,
            Item
        };
        /// <summary>
        /// Node under the mouse. It and activePart decide the hover and pressed look of the expand
        /// button and check box.
        /// </summary>
        private object activeNode;
        private object focusedNode;
        /// <summary>
        /// Index, among visible rows, of the row drawn at the top of the client area.
        /// </summary>
        private int firstVisibleRow;
        private NodePart activePart;
        private VScrollBar VerticalScroll;
        /// <summary>
        /// Incremental search text typed so far. The matching prefix is drawn selected on the
        /// focused row.
        /// </summary>
        private String searchString = "";
        private Drawer drawer = UIStyleUtils.NewDrawer();
        private static readonly Size expandSize = new Size(8, 8);
        private static readonly int expandMargin = 2;
        private static readonly Size checkSize = new Size(12, 12);
        private static readonly int checkMargin = 2;
        private Point downPos = new Point(-1, -1);
        private object dragNode;
        #endregion

        public TreeContent() : 
            base()
        {
            // Opaque together with UserPaint means no background is erased for us, which is why
            // OnPaint fills the clip with the window brush itself. Selectable lets the control
            // take keyboard focus for navigation and search.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, true);

            VerticalScroll = UIStyleUtils.NewVScrollBar();
            VerticalScroll.Width = SystemInformation.VerticalScrollBarWidth;
            VerticalScroll.Visible = false;
            VerticalScroll.Scroll += VScrollBarScroll;
            Controls.Add(VerticalScroll);
        }

        #region eventhandlers

        private void VScrollBarScroll(Object sender, ScrollEventArgs e)
        {
            OnScroll(e);
        }
        #endregion

        /// <summary>
        /// Hides the base member so all layout and hit-testing use the area left of the scroll bar.
        /// </summary>
        public Rectangle ClientRectangle
        {
            get
            {
                return new Rectangle(new Point(0, 0), ClientSize);
            }
        }

        public Size ClientSize
        {
            // The scroll bar width is subtracted even while the bar is hidden, so row width stays
            // the same whether or not it shows.
            get { return new Size(base.ClientSize.Width - VerticalScroll.Width, base.ClientSize.Height); }
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // Uses base.ClientSize, the full area, to pin the scroll bar to the right edge at full
            // height.
            VerticalScroll.Location = new Point(base.ClientSize.Width - VerticalScroll.Width, 0);
            VerticalScroll.Height = base.ClientSize.Height;
        }

        [DefaultValue(UIStyle.Office2007Blue)]
        public UIStyle UIStyle
        {
            get { return drawer.UIStyle; }
            set { drawer.UIStyle = value; }
        }

        #region data handling
        protected void DoExpandChanged(object sender, NodeEventArgs e)
        {
            UpdateNodes();
        }

        protected void DoStateChanged(object sender, NodeEventArgs e)
        {
            // A null node means the whole control needs a refresh; otherwise only that node's
            // cached row is repainted.
            if (e.Node == null)
            {
                UpdateNodes();
            }
            else
            {
                InvalidateNode(e.Node);
            }
        }

        public void UpdateNodes()
        {
            UpdateScrolls();
            InvalidateNodes();
        }

        protected void UpdateScrolls()
        {
            // Only fully visible rows count toward the page, so the last row can always be
            // scrolled fully into view. Example: 30 rows with 10 fitting fully gives a range of
            // 20; if the top row was 25 it is clamped to 20.
            int pageRows = GetVisibleRowCount(true);
            int rangeRows = RowCount - pageRows;
            VerticalScroll.Visible = rangeRows > 0;
            if (VerticalScroll.Visible)
            {
                VerticalScroll.Minimum = 0;
                VerticalScroll.Maximum = rangeRows;
                VerticalScroll.LargeChange = 1;
                VerticalScroll.Value = Math.Min(rangeRows, FirstVisibleRow);
                // Reads the clamped value back so firstVisibleRow matches the scroll bar; the
                // FirstVisibleRow setter invalidates only if it actually changes.
                FirstVisibleRow = VerticalScroll.Value;
            }
            else
            {
                VerticalScroll.Minimum = 0;
                VerticalScroll.Maximum = 0;
                VerticalScroll.LargeChange = 0;
                VerticalScroll.Value = 0;
                FirstVisibleRow = 0;
            }
        }

        protected void InvalidateNode(object Node)
        {
            if (Node != null)
            {
                // Bounds come from the node cache, so a node not painted in the last rebuild gives
                // an empty rectangle and nothing is invalidated.
                Rectangle r = GetNodeRect(Node);
                if (!r.IsEmpty)
                {
                    Invalidate(r);
                }
            }
        }

        protected void InvalidateNodes()
        {
            nodeCache.Valid = false;
            Invalidate();
        }

        private object GetParentAtLevel(object node, int level)
        {
            object res = node;
            // Climbs one parent per level until the requested depth is reached; a node already at
            // or above that level is returned unchanged.
            for (int i = dataProvider.GetNodeLevel(res); i > level; i--)
            {
                res = dataProvider.GetParent(res);
            }
            return res;
        }

        #endregion

        #region visual handling
        public Rectangle GetNodeRect(object Node)
        {
            return nodeCache.GetBounds(Node);
        }

        public object GetNodeAt(Point p)
        {
            // Searches only the cached rows, so a point below the last painted row, or any point
            // before the first paint, gives null.
            NodeInfo node = nodeCache.FindByPosition(p);
            if (node != null)
                return node.Node;
            else
                return null;
        }

        private Rectangle GetNodePartRect(object Node, Rectangle r, NodePart part)
        {

            switch (part)
            {
                case NodePart.Tree:
                    if (dataProvider.IsTreeLike())
                    {
                        // Width starts as r.X plus one row height, so with rows starting at X 0
                        // the box is square before the inset. Example, row height 20, level 1, row
                        // at (0,40): (0,40,25,20), width minus 5 gives 20, inset 3 gives
                        // (3,43,14,14), shifted by 20 gives (23,43,14,14).
                        Rectangle treeRect = new Rectangle(
                            r.X,
                            r.Y,
                            r.X + r.Height + (r.Height >> 2),
                            r.Height);
                        treeRect.Width -= r.Height >> 2;
                        treeRect.Inflate(-3, -3);
                        treeRect.X += dataProvider.GetNodeLevel(Node) * r.Height;
                        return treeRect;
                    }
                    else
                        return Rectangle.Empty;
                case NodePart.Expand:
                    Rectangle temp = GetNodePartRect(Node, r, NodePart.Tree);
                    if (temp.IsEmpty)
                        return temp;
                    // Centres the fixed 8x8 button in the tree box; the shift applies to the whole
                    // sum. With the box above, (23+37-8)>>1 = 26 and (43+57-8)>>1 = 46, giving
                    // (26,46,8,8).
                    return new Rectangle(
                        new Point(temp.Left + temp.Right - expandSize.Width >> 1, temp.Top + temp.Bottom - expandSize.Height >> 1),
                        expandSize);
                case NodePart.Check:
                    NodeKind kind = DataProvider.GetNodeKind(Node);
                    // Only check and radio nodes get a box. In tree mode it starts just past the
                    // tree box, at the same X where PaintNode starts the row text.
                    if ((kind == NodeKind.Check) || (kind == NodeKind.Radio))
                    {
                        Rectangle checkHost = r;
                        Rectangle treeRect = GetNodePartRect(Node, r, NodePart.Tree);
                        if (!treeRect.IsEmpty)
                            checkHost.X = treeRect.Right + (r.Height >> 2) + 6;
                        int h = checkHost.Height;
                        return new Rectangle(
                            new Point(
                                checkHost.Left + checkMargin,
                                checkHost.Top + (h - checkSize.Height >> 1)
                            ),
                            checkSize
                        );
                    }
                    else
                        return Rectangle.Empty;

                default:
                    return r;
            }
        }

        private void PaintNode(object Node, Graphics g, Rectangle bounds)
        {
            int height = bounds.Height;
            Rectangle RowRect = bounds;
            if (DataProvider.IsTreeLike())
            {
                int level = dataProvider.GetNodeLevel(Node);
                // For each ancestor level whose ancestor has a later sibling, a vertical line
                // crosses the whole row, so an open branch continues through its descendants.
                for (int i = 0; i < level; i++)
                {
                    if (dataProvider.GetNextSibling(GetParentAtLevel(Node, i)) != null)
                    {
                        Point p1 = new Point(RowRect.Left + (height >> 1), RowRect.Top);
                        Point p2 = new Point(p1.X, RowRect.Bottom);
                        // When the row top is even, both ends move down one pixel, so connector
                        // segments always start on an odd pixel row.
                        if (p1.Y % 2 == 0)
                        {
                            p1.Y++;
                            p2.Y++;
                        }
                        drawer.DrawConnector(g, p1, p2);
                    }
                    RowRect.X += height;
                }

                Rectangle treeRect = GetNodePartRect(Node, bounds, NodePart.Tree);
                RowRect.X = treeRect.Right + (height >> 2) + 6;

                Size expandArea;
                if (dataProvider.GetFirstChild(Node) != null)
                {
                    drawer.DrawExpandButton(
                        g,
                        GetNodePartRect(Node, bounds, NodePart.Expand),
                        dataProvider.GetNodeExpanded(Node),
                        (activeNode == Node) && (activePart == NodePart.Expand)
                    );
                    // With a button present, the connector lines above, below and to the right of
                    // the node stop short of the button by its size plus margins instead of
                    // crossing it.
                    expandArea = new Size(expandSize.Width + expandMargin * 2, expandSize.Height + expandMargin * 2);
                }
                else
                    expandArea = new Size(0, 0);                

                // The first node gets no line coming down from above; every other node is joined
                // to the row above.
                if (Node != dataProvider.GetFirstNode())
                {
                        Point p1 = new Point((treeRect.Left + treeRect.Right) >> 1, RowRect.Top);
                        Point p2 = new Point(p1.X, (treeRect.Top + treeRect.Bottom - expandArea.Height) >> 1);
                        if (p1.Y % 2 == 0)
                        {
                            p1.Y++;
                            p2.Y++;
                        }
                        drawer.DrawConnector(g, p1, p2);
                }

                if (dataProvider.GetNextSibling(Node) != null)
                {
                    Point p1 = new Point((treeRect.Left + treeRect.Right) >> 1, (treeRect.Top + treeRect.Bottom + expandArea.Height) >> 1);
                    Point p2 = new Point(p1.X, RowRect.Bottom);
                    drawer.DrawConnector(g, p1, p2);
                }
                Point p = new Point(((treeRect.Left + treeRect.Right + expandArea.Width) >> 1), (RowRect.Top + RowRect.Bottom) >> 1);
                drawer.DrawConnector(g, p, new Point(treeRect.Right + (height >> 2) + 1, p.Y));
            }

            // After the tree part, RowRect covers only the rest of the row, so the highlight and
            // text start past the connectors.
            RowRect.Width = bounds.Width - (RowRect.X - bounds.X);
            Rectangle itemRect = RowRect;
            if (Node == focusedNode)
            {
                Rectangle hi = RowRect;
                hi.Inflate(-1, -1);
                hi.Offset(-1, 0);
                drawer.PaintHighlight(g, hi, Focused);
            }
            Rectangle check = GetNodePartRect(Node, bounds, NodePart.Check);
            if (!check.IsEmpty)
            {
                NodeKind kind = DataProvider.GetNodeKind(Node);
                // The text starts past the box, leaving the same gap on the right that the box has
                // on its left.
                itemRect.X = check.Right + (check.Left - RowRect.Left);
                DrawerState state;
                if ((activeNode == Node) && (activePart == NodePart.Check))
                {
                    // Pressed is shown only while the left button is held over the check part;
                    // otherwise hovering shows MouseOver.
                    if ((Control.MouseButtons & MouseButtons.Left) != MouseButtons.None)
                        state = DrawerState.Pressed;
                    else
                        state = DrawerState.MouseOver;
                }
                else
                    state = DrawerState.Default;
                drawer.PaintCheckBox(g, check, dataProvider.GetNodeState(Node), kind == NodeKind.Radio, state);
            }
            const TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;
            String Text = dataProvider.GetNodeText(Node);
            String SubText = "";
            if (Node == focusedNode)
                SubText = searchString;
            itemRect.Intersect(RowRect);
            // Passes the search text length as the selection length, so on the focused row the
            // typed prefix is drawn selected; other rows select nothing.
            drawer.DrawSelText(g, Font, itemRect, Text, flags, 2, 0, SubText.Length);
        }

        public int RowHeight
        {
            get
            {
                // The result is always even: an odd base gets 5 and an even one gets 4. Example:
                // text height 15 gives 20 and 16 gives 20. The minimum is 16, from the 12-pixel
                // check box.
                int v = Math.Max(checkSize.Height, TextRenderer.MeasureText("Wj", Font).Height);
                if (v % 2 == 0)
                    return v + 4;
                return v + 5;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Rectangle clip = e.ClipRectangle;
                e.Graphics.FillRectangle(SystemBrushes.Window, clip);
                // With a valid cache, only the recorded rows are repainted, with no provider
                // traversal.
                if (nodeCache.Valid)
                {
                    foreach (NodeInfo node in nodeCache)
                    {
                        PaintNode(node.Node, e.Graphics, node.Bounds);
                    }
                }
                else
                {
                    // A rebuild walks visible nodes from the top, skipping rows above
                    // FirstVisibleRow and stopping once a row would start below the client area;
                    // only rows painted here are cached.
                    int CurRow = 0;
                    int RowHeight = this.RowHeight;
                    // Rows are measured from the client top, so cached bounds hold for any clip.
                    Rectangle RowRect = ClientRectangle;
                    nodeCache.Clear();
                    dataProvider.TraverseVisible(dataProvider.GetFirstNode(), delegate (object TraverseNode)
                    {
                        // Returning true stops the traversal; that happens at the first row whose
                        // top is at or below the client bottom.
                        if (RowRect.Top < ClientRectangle.Bottom)
                        {
                            if (CurRow >= FirstVisibleRow)
                            {
                                RowRect.Height = RowHeight;
                                var node = nodeCache.AddNodeInfo();
                                node.Node = TraverseNode;
                                node.Bounds = RowRect;
                                PaintNode(TraverseNode, e.Graphics, RowRect);
                                RowRect.Y = RowRect.Bottom;
                            }
                            CurRow++;
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    });
                    // Set only after the whole walk, so a paint that throws leaves the cache
                    // marked stale for the next paint.
                    nodeCache.Valid = true;
                }
            }
            finally
            {
                base.OnPaint(e);
            }
        }

        private int GetVisibleRowCount(bool FullyVisible)
        {
            int RowHeight = this.RowHeight;
            // Counts whole rows and adds one for a partly shown row when asked. Example: height
            // 205, row 20 gives 10 fully visible, 11 otherwise.
            int Result = ClientSize.Height / RowHeight;
            if (!FullyVisible)
                Result += Convert.ToInt32(ClientSize.Height % RowHeight != 0);
            return Result;
        }

        private bool IncSearch(String NewSearchString)
        {
            // An empty string clears the search and repaints the focused row to drop the selected
            // prefix; it returns false.
            if (NewSearchString == "")
            {
                searchString = NewSearchString;
                InvalidateNode(focusedNode);
                return false;
            }
            else
            {
                // If no node matches, the search text is left as it was and false is returned, so
                // a typed character that matches nothing is dropped.
                Object Node = DataProvider.SearchNode(NewSearchString);
                bool Result = Node != null;
                if (Result)
                {
                    searchString = NewSearchString;
                    if (Node != focusedNode)
                    {
                        // Walks the found node's Parent chain, with each step cast to Node, and
                        // expands every ancestor so the match is visible before it gets focus.
                        for (Object p = ((Node)Node).Parent; p != null; p = ((Node)p).Parent)
                            DataProvider.SetNodeExpanded(p, true);
                        FocusedNode = Node;
                    }
                    else
                        InvalidateNode(Node);
                }
                return Result;
            }
        }
        #endregion

        #region properties
        public CustomNodeProvider DataProvider
        {
            get { return dataProvider; }
            set
            {
                // Event handlers move from the old provider to the new one, so a replaced provider
                // no longer triggers repaints here; the scroll range is then rebuilt.
                if (dataProvider != value)
                {
                    if (dataProvider != null)
                    {
                        dataProvider.DataChanged -= DoDataChanged;
                        dataProvider.ExpandChanged -= DoExpandChanged;
                        dataProvider.StateChanged -= DoStateChanged;
                    }
                    dataProvider = value;
                    if (dataProvider != null)
                    {
                        dataProvider.DataChanged += DoDataChanged;
                        dataProvider.ExpandChanged += DoExpandChanged;
                        dataProvider.StateChanged += DoStateChanged;
                    }
                    UpdateNodes();
                }
            }
        }

        protected void DoDataChanged(object sender, EventArgs e)
        {
            UpdateNodes();
        }

        private int RowCount
        {
            get
            {
                if (dataProvider == null)
                    return 0;
                else
                    return dataProvider.GetVisibleNodeCount();
            }
        }

        public int FirstVisibleRow
        {
            get { return firstVisibleRow; }
            set
            {
                if (firstVisibleRow != value)
                {
                    firstVisibleRow = value;
                    // Keeps the scroll bar in step when the top row is set in code, and marks the
                    // cache stale because every row moves.
                    VerticalScroll.Value = value;
                    InvalidateNodes();
                }
            }
        }

        public int LastVisibleRow
        {
            // Counts a partly shown bottom row and is capped at the last existing row.
            get { return Math.Min(FirstVisibleRow + GetVisibleRowCount(false) - 1, RowCount - 1); }
        }

        public Object ActiveNode
        {
            get { return activeNode; }
            set
            {
                if (activeNode != value)
                {
                    // The old node's row and the new node's row are both invalidated so the hover
                    // look moves; clearing the node also resets the part to None.
                    InvalidateNode(activeNode);
                    activeNode = value;
                    if (activeNode == null)
                    {
                        activePart = NodePart.None;
                    }
                    InvalidateNode(activeNode);
                }
            }
        }

        public Object FocusedNode
        {
            get { return focusedNode; }
            set
            {
                if (focusedNode != value)
                {
                    InvalidateNode(focusedNode);
                    focusedNode = value;
                    if (focusedNode != null)
                    {
                        InvalidateNode(value);
                        // Scrolls only as far as needed to show the focused row. Example: index
                        // 25, top row 10, 10 full rows: 25 > 19, so the top row becomes 16, making
                        // 25 the last full row.
                        if (DataProvider.GetVisibleIndex(value) < FirstVisibleRow)
                            FirstVisibleRow = DataProvider.GetVisibleIndex(value);
                        else if (DataProvider.GetVisibleIndex(value) > FirstVisibleRow + GetVisibleRowCount(true) - 1)
                            FirstVisibleRow = DataProvider.GetVisibleIndex(value) - GetVisibleRowCount(true) + 1;
                    }
                }
            }
        }

        protected NodePart ActivePart
        {
            get { return activePart; }
            set
            {
                if (activePart != value)
                {
                    activePart = value;
                    InvalidateNode(ActiveNode);
                }
            }
        }
        #endregion

        protected void UpdateActiveNode(Point p)
        {
            ActiveNode = GetNodeAt(p);
            if (ActiveNode != null)
            {
                Rectangle r = GetNodeRect(activeNode);
                // Tests the expand button before the check box; any other point in the row counts
                // as Item. Empty part rectangles never contain the point.
                if (GetNodePartRect(activeNode, r, NodePart.Expand).Contains(p))
                    ActivePart = NodePart.Expand;
                else if (GetNodePartRect(activeNode, r, NodePart.Check).Contains(p))
                    ActivePart = NodePart.Check;
                else
                    ActivePart = NodePart.Item;
            }
            else
                ActivePart = NodePart.None;
        }

        protected void ClickNodeCheck(Object Node, bool ForceSingleCheck)
        {
            // A radio click always checks and never unchecks. Ctrl on a check box calls the
            // provider's single-check, which may change other rows, so all rows are invalidated. A
            // plain click toggles between checked and unchecked.
            if (dataProvider.GetNodeKind(Node) == NodeKind.Radio)
            {
                dataProvider.SetNodeState(Node, CheckState.Checked);
            } else if (ForceSingleCheck)
            {
                dataProvider.SetSingleCheck(Node);
                InvalidateNodes();
            } else if (dataProvider.GetNodeState(Node) == CheckState.Checked)
            {
                dataProvider.SetNodeState(Node, CheckState.Unchecked);
            } else
            {
                dataProvider.SetNodeState(Node, CheckState.Checked);
            }
        }

        protected Object GetDragItem()
        {
            return dataProvider.GetDragItem(dragNode);
        }

        protected virtual void InitDrag()
        {
            DoDragDrop(GetDragItem(), DragDropEffects.Copy);            
        }

        #region events
        public event ContextPopupEventHandler OnContextPopup;
        #endregion

        #region custom event handling
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ActiveNode = null;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            UpdateActiveNode(e.Location);
            dataProvider.PerformNodeDblClick(ActiveNode);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // downPos.X of -1 means no drag is pending. Once the pointer moves past the system
            // drag threshold, it is reset before the drag starts so the drag begins only once.
            if ((downPos.X != -1) && (dragNode != null))
            {
                if ((Math.Abs(downPos.X - e.Location.X) > SystemInformation.DragSize.Width) ||
                    (Math.Abs(downPos.Y - e.Location.Y) > SystemInformation.DragSize.Height))
                {
                    downPos.X = -1;
                    InitDrag();
                }
            }
            UpdateActiveNode(e.Location);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!Focused)
                Focus();
            UpdateActiveNode(e.Location);
            // Both left and right clicks move the focus to the clicked node before the context
            // popup is raised.
            if (((e.Button & (MouseButtons.Left | MouseButtons.Right)) != MouseButtons.None) && 
                (ActiveNode != null))
                FocusedNode = ActiveNode;
            if (e.Button == MouseButtons.Right)
            {
                if (DoContextPopup(e.Location))
                    return;
            }
            if ((e.Button == MouseButtons.Left) && (e.Clicks == 1))
            {
                // Only a single left click on a node starts a possible drag, and only when the
                // provider allows it. The mouse is captured so the move and release are still seen
                // outside the control.
                if ((ActiveNode != null) && (dataProvider.AllowDrag))
                {
                    downPos = e.Location;
                    dragNode = ActiveNode;
                    Capture = true;
                }
            }

        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if ((downPos.X != -1) && (dragNode != null))
            {
                downPos.X = -1;            
            }

            UpdateActiveNode(e.Location);
            if ((e.Button == MouseButtons.Left) && (ActiveNode != null))
            {
                // The release position decides the action: Item does nothing, Expand toggles
                // expansion and Check toggles the box. A release off the pressed part therefore
                // acts on whatever part is under the pointer.
                switch (ActivePart)
                {
                    case NodePart.Item:
                        break;

                    case NodePart.Expand:
                        dataProvider.SetNodeExpanded(ActiveNode, !dataProvider.GetNodeExpanded(ActiveNode));
                        break;

                    case NodePart.Check:
                        ClickNodeCheck(ActiveNode, ModifierKeys == Keys.Control);
                        break;
                }
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            int oldValue = VerticalScroll.Value;
            // Each wheel notch of 120 moves the top row by SmallChange, and integer division drops
            // partial notches. Example: delta -240 with SmallChange 1 moves down two rows; the
            // value is then clamped to the scroll range.
            int newValue = oldValue - e.Delta / 120 * VerticalScroll.SmallChange;
            VerticalScroll.Value = Math.Min(Math.Max(VerticalScroll.Minimum, newValue), VerticalScroll.Maximum);
            OnScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, oldValue, VerticalScroll.Value, ScrollOrientation.VerticalScroll));
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Only printable characters above space extend the search; space is handled in
            // ProcessCmdKey.
            if (e.KeyChar > ' ')
                IncSearch(searchString + e.KeyChar);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Object OldFocusedNode = focusedNode;
            Object ActFocusedNode = focusedNode;

            if (keyData == (Keys.Apps))
            {
                // (-1,-1) marks a keyboard request; the popup handler then places the menu at the
                // active node's row.
                if (DoContextPopup(new Point(-1, -1)))
                    return true;
            }
            if ((keyData & Keys.Shift) != 0)
            {
                switch ((keyData & ~Keys.Shift))
                {
                    case Keys.PageDown:
                    case Keys.PageUp:
                        break;

                    case Keys.Home:
                        ActFocusedNode = dataProvider.GetFirstNode();
                        break;

                    case Keys.End:
                        ActFocusedNode = dataProvider.GetVisibleByIndex(RowCount - 1);
                        break;

                    // Shift+Space on a check or radio node acts like a Ctrl-click and asks for
                    // single-check.
                    case Keys.Space:
                        if ((dataProvider.GetNodeKind(focusedNode) & NodeKind.ClickMask)!=0)
                            ClickNodeCheck(focusedNode, true);
                        break;

                    case Keys.Insert:
                        IncSearch(Clipboard.GetText());
                        break;
                }
            }
            else if ((keyData & Keys.Control) != 0)
            {
                if (((keyData & ~Keys.Control) == Keys.V) == true)
                    IncSearch(Clipboard.GetText());
            }
            else
            {
                switch (keyData)
                {
                    case Keys.End:
                        break;
                    case Keys.Home:
                        break;
                    case Keys.Up:
                        // Up and Down move one visible row, clamped to the first and last rows.
                        ActFocusedNode = dataProvider.GetVisibleByIndex(Math.Max(0, dataProvider.GetVisibleIndex(focusedNode) - 1));
                        break;
                    case Keys.Down:
                        ActFocusedNode = dataProvider.GetVisibleByIndex(Math.Min(RowCount - 1, dataProvider.GetVisibleIndex(focusedNode) + 1));
                        break;
                    case Keys.Left:
                        dataProvider.SetNodeExpanded(focusedNode, false);
                        break;
                    case Keys.Right:
                        dataProvider.SetNodeExpanded(focusedNode, true);
                        break;
                    case Keys.Next:
                        // Page Down and Page Up move by the partial-row count minus one, so one
                        // row from the old page stays on screen.
                        ActFocusedNode = dataProvider.GetVisibleByIndex(Math.Min(RowCount - 1, dataProvider.GetVisibleIndex(focusedNode) + GetVisibleRowCount(false) - 1));
                        break;
                    case Keys.Prior:
                        ActFocusedNode = dataProvider.GetVisibleByIndex(Math.Max(0, dataProvider.GetVisibleIndex(focusedNode) - GetVisibleRowCount(false) + 1));
                        break;
                    case Keys.Back:
                        if (searchString.Length > 0)
                            IncSearch(searchString.Substring(0, searchString.Length - 1));
                        break;
                    case Keys.Space:
                        // Space first tries to extend the search; it toggles the focused node's
                        // box only when no node matches the text with a space added.
                        if (!IncSearch(searchString + " "))
                            if ((dataProvider.GetNodeKind(focusedNode) & NodeKind.ClickMask) != 0)
                                ClickNodeCheck(focusedNode, false);
                        break;
                }
            }
            // Any focus change from keys clears the search before the new focus is set, so the
            // selected prefix does not carry over to another node.
            if (OldFocusedNode != ActFocusedNode)
            {
                IncSearch("");
                FocusedNode = ActFocusedNode;
            }
            // Always defers to the base class, even for keys handled above, so those keys are not
            // reported as consumed here.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateNodes();
        }

        protected virtual void OnScroll(ScrollEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                FirstVisibleRow = e.NewValue;
            }
        }

        private bool DoContextPopup(Point location)
        {
            ContextPopupEventArgs Args;
            if (OnContextPopup != null)
            {
                Args = new ContextPopupEventArgs(location);
                OnContextPopup(this, Args);
                return Args.Handled;
            }
            else
                return false;
        }
        #endregion
    }

    public class CustomNodePopup : PopupWindow
    {
        protected override void UpdateConstraints()
        {
            // The height fits exactly dropDownCount rows, plus the footer when shown. Example: 10
            // rows of 20 pixels give 200. The same value becomes the minimum height.
            int RequiredHeight = dropDownCount * content.RowHeight;
            if ((Options & PopupOptions.ShowFooter) != 0)
                RequiredHeight += statusBar.MinimumSize.Height;
            this.ClientSize = new Size(this.ClientSize.Width, RequiredHeight);
            this.MinimumSize = new Size(this.MinimumSize.Width, RequiredHeight);
            base.UpdateConstraints();
        }

        private int dropDownCount = 10;
        protected TreeContent content = new TreeContent();

        protected override void InitializeComponent()
        {
            content.Parent = this;
            content.Dock = DockStyle.Fill;
            content.OnContextPopup += Content_OnContextPopup;
            base.InitializeComponent();
        }

        private void Content_OnContextPopup(object sender, ContextPopupEventArgs e)
        {
            // Without the context menu option, the event is left unhandled, so TreeContent goes on
            // with normal mouse-down handling.
            if ((Options & PopupOptions.HasContextMenu) == 0)
            {
                e.Handled = false;
                return;
            }
            ContextMenuStrip menu = CreateContextMenu();
            Point Location = e.Location;
            if ((Location.X == -1) && (Location.Y == -1))
            {
                PrepareContextMenuFor(menu, content.ActiveNode);
                Rectangle r = content.GetNodeRect(content.ActiveNode);
                Location = new Point(r.Right, r.Bottom);
            }
            else
                PrepareContextMenuFor(menu, content.GetNodeAt(Location));
            menu.Show(this, Location);
            e.Handled = true;
        }

        public CustomNodePopup(Form ownerForm) :
            base(ownerForm)
        {
        }

        protected override void UpdateUIStyle()
        {
            base.UpdateUIStyle();
            content.UIStyle = UIStyle;
        }

        public int DropDownCount
        {
            get { return dropDownCount; }
            set { if (dropDownCount != value) { dropDownCount = value; UpdateConstraints(); } }
        }

        public CustomNodeProvider DataProvider
        {
            get { return content.DataProvider; }
            set { content.DataProvider = value; }
        }

        public override void PopupAt(Point pt)
        {
            // The provider is notified before the window opens, and after it has closed, with the
            // cancel flag.
            DataProvider.DoBeforePopup();
            base.PopupAt(pt);
        }

        public override void PopupAt(Control ctl, Point pt)
        {
            DataProvider.DoBeforePopup();
            base.PopupAt(ctl, pt);
        }

        public override void CloseUp(bool Cancel)
        {
            base.CloseUp(Cancel);
            DataProvider.DoAfterCloseUp(Cancel);
        }

        public void ExpandAll()
        {
            // Expanding or collapsing everything is supported only by tree providers; with any
            // other provider these calls do nothing.
            if (DataProvider is CustomTreeProvider)
                (DataProvider as CustomTreeProvider).SetAllNodeExpanded(true);
        }

        public void CollapseAll()
        {
            if (DataProvider is CustomTreeProvider)
                (DataProvider as CustomTreeProvider).SetAllNodeExpanded(false);
        }
    }
}
