/*
 * Draws and hit-tests a strip of item buttons, laid side by side or stacked, starting at
 * FirstVisibleItem, with left and right scroll buttons when the items do not fit. Derived zones
 * supply the items through the virtual ItemCount, GetItem, GetItemWidth, GetItemText and related
 * hooks, while this class handles layout, painting and the mouse. Each mouse event goes through
 * GetPointInfo, which sorts the point into scroller, splitter, item body or drop-down button;
 * LastPointInfo stores that result, repaints the old and new regions and sets the cursor.
 * Mouse-down then starts width sizing through ZoneOwner.sizing, opens a popup, or arms a drag that
 * OnMouseMove starts once the pointer moves far enough. UpdateLayout must run after items or
 * widths change, because it sets requiredScrollers, which GetItemsRectangle, OnPaint and
 * GetPointInfo all read.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Controls
{
    [ToolboxItem(false)]
    public class ItemsZone : CustomZone
    {
        #region Static & Constant
        /// <summary>
        /// Pixel distance from an item's right or bottom edge within which GetPointInfo reports a
        /// splitter; with 1, the edge pixel and one pixel on each side of it count.
        /// </summary>
        private static readonly int splitThreshold = 1;
        /// <summary>
        /// Smallest width MoveSizing lets an item shrink to while it is being sized.
        /// </summary>
        private static readonly int sizingThreshold = 1;
        #endregion

        #region Private Fields
        /// <summary>
        /// Gap in pixels between items and between the items and the edges of the items area.
        /// </summary>
        private int spacing = 2;
        private int firstVisibleItem;
        /// <summary>
        /// The open drop-down popup, or null; OnMouseDown checks it so that only one popup opens at
        /// a time.
        /// </summary>
        protected PopupWindow popupWindow;
        /// <summary>
        /// Index of the item whose popup is open, or -1; asyncPopupClosed repaints that item and
        /// then resets it.
        /// </summary>
        private int dropDownIndex = -1;
        private ImageList images;
        /// <summary>
        /// Hit-test result for the last pointer position; Index -1 with Type None means nothing is
        /// under the pointer.
        /// </summary>
        private PointInfo lastPointInfo = new PointInfo(-1);
        /// <summary>
        /// Where the left button went down on a draggable item; an X of -1 means no drag is
        /// pending.
        /// </summary>
        private Point downPos = new Point(-1, -1);
        private int dragIndex = -1;
        /// <summary>
        /// Drop marker drawn in OnPaint; Empty while nothing is dragged over the zone.
        /// </summary>
        private Rectangle dragIndicator = Rectangle.Empty;
        /// <summary>
        /// Set by UpdateLayout. Any non-None value makes room for both scroller strips, and each
        /// flag decides whether its scroller is enabled.
        /// </summary>
        private FastReport.Olap.Styling.Scrollers requiredScrollers;
        private Direction itemDirection;
        /// <summary>
        /// When true, a left click on an item body opens its popup and does not arm a drag.
        /// </summary>
        protected bool dropDownFromItem;
        #endregion

        #region Private Types
        /// <summary>
        /// Hit-test result. Equals compares both fields, so LastPointInfo repaints only when the
        /// kind of target or the item changes.
        /// </summary>
        protected struct PointInfo
        {
            public PointType Type;
            public int Index;
            
            public PointInfo(int Index)
            {
                Type = PointType.None;
                this.Index = Index;
            }
            
            public override int GetHashCode()
            {
                return 23 + Type.GetHashCode() + Index.GetHashCode() * 23; 
            }

            public override bool Equals(object obj)
            {
                if (!(obj is PointInfo))
                    return false;
                
                PointInfo info = (PointInfo)obj;
                return info.Type == Type && info.Index == Index;
            }
        }
        #endregion Private Types

        #region Protected Types
        protected enum PointType
        {
            None,
            LeftScroll,
            RightScoll,
            HorzSplit,
            VertSplit,
            Item,
            DropDownButton
        }
        
        /// <summary>
        /// Returned by GetDragIndexAt to say which side of the item a drop lands on.
        /// </summary>
        protected enum DragPosition
        {
            Before,
            After
        }

        protected enum Direction
        {
            Horizontal,
            Vertical
        }
        /// <summary>
        /// Lets popupClosed post asyncPopupClosed through BeginInvoke.
        /// </summary>
        private delegate void AsynDelegate();

        #endregion

        #region Public Events
        /// <summary>
        /// Raised by GetItemImageIndex; a handler sets ImageIndex on the args it receives.
        /// </summary>
        public event ImageIndexEventHandler OnGetImageIndex;      
        #endregion Public Events
        
        #region Constructors
        /// <summary>
        /// With Opaque set the background is not erased, so OnPaint must fill the whole client
        /// area, which DrawGridBody does first; ResizeRedraw repaints everything after a resize.
        /// </summary>
        public ItemsZone(CustomZoneOwner zoneOwner) : base(zoneOwner)
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }
        #endregion Constructors

        #region Private Properties
        /// <summary>
        /// Changing the direction only repaints; requiredScrollers is not recomputed here.
        /// </summary>
        protected Direction ItemDirection
        {
            get { return itemDirection; }
            set 
            {
                if (itemDirection != value)
                {
                    itemDirection = value;
                    Invalidate();
                }
            }
        }
        #endregion Private Properties
        
        #region Private Methods
        /// <summary>
        /// Reserves one scroller width on each side whenever any scroller is needed. Example:
        /// client width 300 and scroller width 16 give X = 16 and Width = 268.
        /// </summary>
        protected Rectangle GetItemsRectangle()
        {
            Rectangle r = ClientRectangle;
            if (requiredScrollers == FastReport.Olap.Styling.Scrollers.None)
                return r;
            Size scrollerSize = ZoneOwner.drawer.GetScrollerSize();
            r.X += scrollerSize.Width;
            r.Width -= scrollerSize.Width * 2;
            return r;
        }

        /// <summary>
        /// Walks the visible items, giving each a box of its width minus spacing (horizontal)
        /// clipped to the items area, and returns -1 for gaps. Example: spacing 2 and widths 100
        /// and 80 give item 0 at X 2 to 99 and item 1 at X 102 to 179, so X 100 and 101 fall in the
        /// gap.
        /// </summary>
        protected int GetIndexAt(Point pt)
        {
            Rectangle r = GetItemsRectangle();
            Rectangle dr = r;
            dr.Inflate(-spacing, -spacing);
            for (int i = firstVisibleItem; i < ItemCount; i++)
            {
                dr.Width = GetItemWidth(i) - (itemDirection == Direction.Horizontal ? spacing : 0);
                dr.Height = GetItemHeight(i) - (itemDirection == Direction.Vertical ? spacing : 0);
                dr.Intersect(r);
                if (dr.Contains(pt))
                    return i;
                dr.X += itemDirection == Direction.Horizontal ? dr.Width + spacing : 0;
                dr.Y += itemDirection == Direction.Vertical ? dr.Height + spacing : 0;
            }
            return -1;
        }

        /// <summary>
        /// Uses the same walk as GetIndexAt but stops at Index, and the result is clipped, so a
        /// partly visible item returns only its visible part. For an Index below firstVisibleItem,
        /// such as -1, the loop does not run and the whole inset items area is returned; MoveDrag
        /// takes its height from that.
        /// </summary>
        protected Rectangle GetItemRect(int Index)
        {
            Rectangle r = GetItemsRectangle();
            Rectangle dr = r;
            dr.Inflate(-spacing, -spacing);
            for (int i = firstVisibleItem; i <= Index; i++)
            {
                dr.Width = GetItemWidth(i) - (itemDirection == Direction.Horizontal ? spacing : 0);
                dr.Height = GetItemHeight(i) - (itemDirection == Direction.Vertical ? spacing : 0);
                if (i == Index)
                    break;
                dr.X += itemDirection == Direction.Horizontal ? dr.Width + spacing : 0;
                dr.Y += itemDirection == Direction.Vertical ? dr.Height + spacing : 0;
            }
            dr.Intersect(r);
            return dr;
        }
        
        protected void InvalidateItem(int Index)
        {
            // This bound keeps Index within the visible items. GetItemRect then never walks past
            // the last item.
            if (Index < firstVisibleItem || Index >= ItemCount)
                return;
            Invalidate(GetItemRect(Index));
        }
        
        /// <summary>
        /// Repaints the full-height strip of a single scroller; a combined Left and Right value
        /// matches neither test and repaints nothing.
        /// </summary>
        protected void InvalidateScroll(FastReport.Olap.Styling.Scrollers scroll)
        {
            if (scroll == FastReport.Olap.Styling.Scrollers.None)
                return;
            Size scrollerSize = ZoneOwner.drawer.GetScrollerSize();
            Rectangle r = ClientRectangle;
            if (scroll == FastReport.Olap.Styling.Scrollers.Left)
                Invalidate(new Rectangle(r.X, r.Y, scrollerSize.Width, r.Height));
            if (scroll == FastReport.Olap.Styling.Scrollers.Right)
                Invalidate(new Rectangle(r.Right - scrollerSize.Width, r.Y, scrollerSize.Width, r.Height));
        }

        /// <summary>
        /// Splitter, item and drop-down hits repaint through the item index; for None the index is
        /// -1, which InvalidateItem ignores.
        /// </summary>
        protected void InvalidatePointInfo()
        {
            switch (lastPointInfo.Type)
            {
                case PointType.LeftScroll:
                    InvalidateScroll(FastReport.Olap.Styling.Scrollers.Left);
                    break;
                case PointType.RightScoll:
                    InvalidateScroll(FastReport.Olap.Styling.Scrollers.Right);
                    break;
                default:
                    InvalidateItem(lastPointInfo.Index);
                    break;
            }
        }

        /// <summary>
        /// Virtual hooks for derived zones; these defaults describe an empty zone with no items.
        /// </summary>
        public virtual object GetItem(int Index)
        {
            return null;
        }
        
        protected virtual int ItemCount
        {
            get { return 0; }
        }

        protected virtual int GetItemWidth(int Index)
        {
            return 0;
        }

        /// <summary>
        /// By default each item fills the control's full height.
        /// </summary>
        protected virtual int GetItemHeight(int Index)
        {
            return Height;
        }

        protected virtual void SetItemWidth(int Index, int NewWidth)
        { }
        
        protected virtual string GetItemText(object item)
        {
            return "?";
        }
        
        protected virtual SortDirection GetItemSortDirection(object item)
        {
            return SortDirection.None;
        }
        
        /// <summary>
        /// Without a handler, the ImageIndex that the args were built with is returned unchanged.
        /// </summary>
        protected virtual int GetItemImageIndex(int Index)
        {
            ImageIndexEventArgs args = new ImageIndexEventArgs(Index);
            if (OnGetImageIndex != null)
                OnGetImageIndex(this, args);
            return args.ImageIndex;
        }
        
        protected virtual PopupWindow CreatePopupWindow(object item)
        {
            return null;
        }
        
        protected virtual FastReport.Olap.Styling.ItemOptions GetItemOptions(object item)
        {
            return FastReport.Olap.Styling.ItemOptions.None;
        }
        
        protected virtual string GetEmptyText()
        {
            return "";
        }

        /// <summary>
        /// Uses widths only, as in a horizontal layout. A point up to the middle of an item gives
        /// Before, and up to its right edge gives After. Example: x starts at 2 and the first width
        /// is 100, so pt.X 52 gives Before, pt.X 53 to 102 give After, and the next item starts at
        /// x 104. A point past every item gives the last index with After, or -1 when there are no
        /// items.
        /// </summary>
        protected DragPosition GetDragIndexAt(Point pt, out int index)
        {
            int x = GetItemsRectangle().X + spacing;
            for (int i = firstVisibleItem; i < ItemCount; i++)
            {
                int w = GetItemWidth(i);
                index = i;
                if (pt.X - x - w / 2 <= 0)
                    return DragPosition.Before;
                if (pt.X - x - w <= 0)
                    return DragPosition.After;
                x += w + spacing;
            }
            index = ItemCount - 1;
            return DragPosition.After;
        }
        
        /// <summary>
        /// Adds up widths from firstVisibleItem and needs the right scroller only if the width is
        /// exceeded before the last item. Example: client width 300 and widths 120, 120, 120 give
        /// no right scroller, so the last item is clipped; a fourth item makes the sum exceed 300
        /// at i = 2 and the right scroller is set. A vertical layout leaves requiredScrollers as it
        /// was.
        /// </summary>
        protected virtual void UpdateLayout()
        {
            if (itemDirection == Direction.Horizontal)
            {
                int width = ClientSize.Width;
                int curWidth = 0;
                requiredScrollers = FastReport.Olap.Styling.Scrollers.None;
                
                int i, count;
                for (i = firstVisibleItem, count = ItemCount; i < count; i++)
                {
                    curWidth += GetItemWidth(i);
                    if (curWidth > width && i < count - 1)
                    {
                        requiredScrollers |= FastReport.Olap.Styling.Scrollers.Right;
                        break;
                    }
                }
                    
                if (firstVisibleItem > 0)
                    requiredScrollers |= FastReport.Olap.Styling.Scrollers.Left;
            }
            Invalidate();
        }
        
        /// <summary>
        /// No bounds are checked here; OnMouseUp calls this only when the matching scroller flag is
        /// set. Going through the property reruns UpdateLayout.
        /// </summary>
        protected void Scroll(FastReport.Olap.Styling.Scrollers scroller)
        {
            if (scroller == FastReport.Olap.Styling.Scrollers.Left)
                FirstVisibleItem--;
            else
                FirstVisibleItem++;
        }
        
        /// <summary>
        /// Disabled when the scroller's flag is off, Pressed or MouseOver when the pointer is on
        /// that scroller, and Default otherwise; the button is inset vertically by spacing.
        /// </summary>
        protected void PaintScroller(Graphics g, Rectangle r, FastReport.Olap.Styling.Scrollers scroller, bool IsEnabled)
        {
            FastReport.Olap.Styling.DrawerState state;
            
            if (!IsEnabled)
                state = FastReport.Olap.Styling.DrawerState.Disabled;
            else if ((lastPointInfo.Type == PointType.LeftScroll && scroller == FastReport.Olap.Styling.Scrollers.Left) ||
                     (lastPointInfo.Type == PointType.RightScoll && scroller == FastReport.Olap.Styling.Scrollers.Right))
            {
                if ((MouseButtons & MouseButtons.Left) != 0)
                    state = FastReport.Olap.Styling.DrawerState.Pressed;
                else
                    state = FastReport.Olap.Styling.DrawerState.MouseOver;
            } else
                state = FastReport.Olap.Styling.DrawerState.Default;
            r.Inflate(0, -spacing);
            ZoneOwner.drawer.DrawScroll(g, r, state, scroller);
        }
        
        /// <summary>
        /// Item highlight compares only the index, so pointing at an item's splitter or drop-down
        /// part also highlights the item. Pressed comes from the current MouseButtons, not from an
        /// event. The drop-down part is drawn over the button with its own state.
        /// </summary>
        protected virtual void PaintItem(Graphics g, Rectangle r, int Index)
        {
            object item = GetItem(Index);
            string text = GetItemText(item);
            var options = GetItemOptions(item);
            SortDirection sort = GetItemSortDirection(item);
            
            FastReport.Olap.Styling.DrawerState state;
            if (lastPointInfo.Index == Index)
            {
                if ((MouseButtons & MouseButtons.Left) != 0)
                    state = FastReport.Olap.Styling.DrawerState.Pressed;
                else
                    state = FastReport.Olap.Styling.DrawerState.MouseOver;
            } else
                state = FastReport.Olap.Styling.DrawerState.Default;
            
            int imageIndex = GetItemImageIndex(Index);
            
            ZoneOwner.drawer.DrawItemButton(g, Font, r, text, Images, imageIndex, options, sort, state);
            
            if ((options & FastReport.Olap.Styling.ItemOptions.DropDown) == FastReport.Olap.Styling.ItemOptions.DropDown)
            {
                Rectangle dropButton = ZoneOwner.drawer.GetItemButtonDropRect(r, options);
                if (lastPointInfo.Index == Index && lastPointInfo.Type == PointType.DropDownButton)
                {
                    if ((MouseButtons & MouseButtons.Left) != 0)
                        state = FastReport.Olap.Styling.DrawerState.Pressed;
                    else
                        state = FastReport.Olap.Styling.DrawerState.MouseOver;
                } else
                    state = FastReport.Olap.Styling.DrawerState.Default;
                ZoneOwner.drawer.DrawDropDownButton(g, dropButton, options, sort, state);
            }
        }
        #endregion Private Methods

        #region Protected Methods
        /// <summary>
        /// Paints in layers: background, left scroller, items, right scroller, empty text, sizing
        /// line, drop indicator, so later layers draw on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            Rectangle ir = GetItemsRectangle();
            Rectangle dr = r;
            
            ZoneOwner.drawer.DrawGridBody(e.Graphics, r);
            // Both scroller strips are drawn whenever any flag is set, and the one without a flag
            // is drawn disabled.
            if (requiredScrollers != 0)
            {
                Size scrollerSize = ZoneOwner.drawer.GetScrollerSize();
                PaintScroller(e.Graphics, 
                    new Rectangle(r.X, r.Y, scrollerSize.Width, r.Height),
                    FastReport.Olap.Styling.Scrollers.Left,
                    (requiredScrollers & FastReport.Olap.Styling.Scrollers.Left) != 0);
                dr.X += scrollerSize.Width;
                dr.Width -= scrollerSize.Width;
            }
            
            // Each item is clipped to the items area and then narrowed by spacing. An item wholly
            // outside the area clips to Empty, its width becomes negative, and the loop stops.
            // Example: width 100 at X 2 draws 98 pixels, and the next item starts at 102, which
            // matches GetIndexAt.
            dr.Inflate(-spacing, -spacing);
            if (itemDirection == Direction.Horizontal)
            {
                int i, count;
                for (i = firstVisibleItem, count = ItemCount; i < count; i++)
                {
                    dr.Width = GetItemWidth(i);
                    dr.Intersect(ir);
                    dr.Width -= spacing;
                    if (dr.Width <= 0)
                        break;
                    PaintItem(e.Graphics, dr, i);
                    dr.X = dr.Right + spacing;
                }
            } else
            {
                int i, count;
                for (i = firstVisibleItem, count = ItemCount; i < count; i++)
                {
                    dr.Height = GetItemHeight(i);
                    dr.Intersect(ir);
                    dr.Height -= spacing;
                    if (dr.Height <= 0)
                        break;
                    PaintItem(e.Graphics, dr, i);
                    dr.Y = dr.Bottom + spacing;
                }
            }

            if (requiredScrollers != 0)
            {
                Size scrollerSize = ZoneOwner.drawer.GetScrollerSize();
                PaintScroller(e.Graphics, 
                    new Rectangle(r.Right - scrollerSize.Width, r.Y, scrollerSize.Width, r.Height),
                    FastReport.Olap.Styling.Scrollers.Right,
                    (requiredScrollers & FastReport.Olap.Styling.Scrollers.Right) != 0);
            }
            
            // The empty text is centred in the whole client area, and an empty string draws
            // nothing.
            if (ItemCount == 0)
            {
                string emptyText = GetEmptyText();
                if (emptyText != "")
                    FastReport.Olap.Styling.Drawer.DrawText(e.Graphics, 
                        Font, SystemColors.WindowText, r, emptyText, 
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
            }
            DrawSizingLine(e.Graphics);
            if (!dragIndicator.IsEmpty)
                ZoneOwner.drawer.DrawDropIndicator(e.Graphics, dragIndicator);
        }

        /// <summary>
        /// Tests in this order: left scroller strip, right scroller strip, then for each item its
        /// splitter edge, its body and the drop-down rectangle inside the body. Because the edge
        /// test comes first, the pixel at an item's edge counts as a splitter. Scroller strips are
        /// reported even when disabled. Example: with scroller width 16, X 0 to 16 is the left
        /// scroller.
        /// </summary>
        protected virtual PointInfo GetPointInfo(Point pt)
        {
            PointInfo result = new PointInfo(-1);
            Rectangle r = ClientRectangle;
            Size scrollerSize = ZoneOwner.drawer.GetScrollerSize();
            
            if (requiredScrollers != 0)
            {
                if (pt.X - r.X <= scrollerSize.Width)
                {
                    result.Type = PointType.LeftScroll;
                    return result;
                }
                r.X += scrollerSize.Width;
                r.Width -= scrollerSize.Width;
                if (r.Right - pt.X <= scrollerSize.Width)
                {
                    result.Type = PointType.RightScoll;
                    return result;
                }
                r.Width -= scrollerSize.Width;
            }
            
            Rectangle dr = r;
            dr.Inflate(-spacing, -spacing);
            for (int i = FirstVisibleItem; i < ItemCount; i++)
            {
                dr.Width = GetItemWidth(i) - (itemDirection == Direction.Horizontal ? spacing : 0);
                dr.Height = GetItemHeight(i) - (itemDirection == Direction.Vertical ? spacing : 0);
                dr.Intersect(r);
                // Only the X distance is tested, so the whole height next to a horizontal edge
                // acts as a splitter.
                if ((itemDirection == Direction.Horizontal) && (Math.Abs(dr.Right - pt.X) <= splitThreshold))
                {
                    result.Index = i;
                    result.Type = PointType.HorzSplit;
                    return result;
                }
                if ((itemDirection == Direction.Vertical) && (Math.Abs(dr.Bottom - pt.Y) <= splitThreshold))
                {
                    result.Index = i;
                    result.Type = PointType.VertSplit;
                    return result;
                }
                if (dr.Contains(pt))
                {
                    result.Index = i;
                    object item = GetItem(i);
                    var options = GetItemOptions(item);
                    if ((options & FastReport.Olap.Styling.ItemOptions.DropDown) == FastReport.Olap.Styling.ItemOptions.DropDown)
                        if (ZoneOwner.drawer.GetItemButtonDropRect(dr, options).Contains(pt))
                        {
                            result.Type = PointType.DropDownButton;
                            // Leaving the loop returns the result with both Index and the
                            // DropDownButton type set.
                            break;
                        }
                    result.Type = PointType.Item;
                    return result;
                }
                dr.X += itemDirection == Direction.Horizontal ? dr.Width + spacing : 0;
                dr.Y += itemDirection == Direction.Vertical ? dr.Height + spacing : 0;
            }
            return result;
        }

        public void DropDown(int Index)
        {
            // A negative index means there is nothing to drop down. DontShowPopupMenu blocks popups
            // entirely.
            if (Index < 0 || (Restrictions & ZoneRestrictions.DontShowPopupMenu) != 0)
                return;
            // The popup opens at the item's bottom-left corner. popupClosed is attached so the
            // zone can clear its state once the popup closes.
            dropDownIndex = Index;
            Rectangle r = GetItemRect(Index);
            object item = GetItem(Index);
            popupWindow = CreatePopupWindow(item);
            if (popupWindow != null)
            {
                popupWindow.FormClosed += new FormClosedEventHandler(popupClosed);
                popupWindow.UIStyle = ZoneOwner.UIStyle;
                popupWindow.Options = PopupOptions.Default | PopupOptions.CloseOnMouseDown | PopupOptions.CloseOnMouseWheel;
                popupWindow.PopupAt(this, new Point(r.Left, r.Bottom));
            }
        }

        /// <summary>
        /// Clears popupWindow so a later click can open a popup again, and repaints the item that
        /// owned it.
        /// </summary>
        private void asyncPopupClosed()
        {
            popupWindow = null;
            InvalidateItem(dropDownIndex);
            dropDownIndex = -1;
        }

        /// <summary>
        /// BeginInvoke queues the cleanup, so it runs only after the FormClosed handlers have
        /// returned.
        /// </summary>
        private void popupClosed(Object sender, FormClosedEventArgs e)
        {
            BeginInvoke(new AsynDelegate(this.asyncPopupClosed));
        }
        
        /// <summary>
        /// A horizontal split sits on a vertical edge between items, so it uses VSplit; a vertical
        /// split uses HSplit.
        /// </summary>
        protected void UpdateCursor()
        {
            switch (LastPointInfo.Type)
            {
                case PointType.HorzSplit:
                    Cursor = Cursors.VSplit;
                    break;
                case PointType.VertSplit:
                    Cursor = Cursors.HSplit;
                    break;
                case PointType.DropDownButton:
                    Cursor = Cursors.Hand;
                    break;
                default:
                    Cursor = Cursors.Default;
                    break;
            }
        }
        #endregion Protected Methods

        #region Public Methods
        public virtual void FullUpdate()
        {
            needsUpdate = false;
            UpdateLayout();
        }
        
        /// <summary>
        /// The splitter hit left the item index in lastPointInfo; storing it in info.Data tells
        /// MoveSizing and StopSizing which item to size.
        /// </summary>
        public override void StartSizing(SizingInfo info)
        {
            info.Data = lastPointInfo.Index;
        }
        
        /// <summary>
        /// Keeps the dragged width from dropping below sizingThreshold. Example: oldWidth 80 and
        /// StartPoint.X 200, dragged to X 110, give -10 &lt; 1, so CurrentPoint.X becomes 121, a
        /// width of 1.
        /// </summary>
        public override void MoveSizing(SizingInfo info)
        {
            if (info.Type == SizingType.Horizontal)
            {
                int oldWidth = GetItemWidth(info.Data);
                if (info.CurrentPoint.X - info.StartPoint.X + oldWidth < sizingThreshold)
                    info.CurrentPoint.X = info.StartPoint.X - oldWidth + sizingThreshold;
            }
        }
        
        /// <summary>
        /// New width = old width + drag distance. Example: old 80, start 200, current 230 give 110,
        /// which is passed to SetItemWidth.
        /// </summary>
        public override void StopSizing(SizingInfo info)
        {
            if (info.Type == SizingType.Horizontal)
            {
                int oldWidth = GetItemWidth(info.Data);
                int delta = info.CurrentPoint.X - info.StartPoint.X;
                int newWidth = oldWidth + delta;
                SetItemWidth(info.Data, newWidth);
            }
        }

        protected virtual void PrepareContextMenuFor(ContextMenuStrip menu, int index)
        { }

        /// <summary>
        /// Returns false when it declines, and true once a menu is shown. A menu other than the
        /// zone's own contextMenuStrip is prepared for the item under the point, which may be -1.
        /// </summary>
        protected override bool HandleContextPopup(Point pt)
        {
            if (pt.X == -1 && pt.Y == -1)
                return false;
            if ((Restrictions & ZoneRestrictions.DontShowPopupMenu) != 0)
                return false;
            ContextMenuStrip itemMenu = ContextMenuNeeded();
            if (itemMenu != contextMenuStrip)
                PrepareContextMenuFor(itemMenu, GetIndexAt(pt));
            itemMenu.Show(this, pt);
            return true;
        }
        
        /// <summary>
        /// The marker is 4 pixels wide, one pixel above the item and 2 taller. Example: an item at
        /// X 102 with width 78 puts a Before marker at X 99 to 102 and an After marker at X 179 to
        /// 182. The old marker is invalidated before it is replaced, so it does not stay on screen.
        /// </summary>
        protected override void MoveDrag(bool accepted, Point location)
        {
            if (accepted)
            {
                DragPosition position;
                int index;
                position = GetDragIndexAt(location, out index);
                Rectangle r = GetItemRect(index);
                int left;
                if (index == -1)
                    left = GetItemsRectangle().X + spacing;
                else if (position == DragPosition.Before)
                    left = r.X - spacing;
                else
                    left = r.Right;
                r.Y--;
                r.X = left - 1;
                r.Width = 4;
                r.Height += 2;
                if (!dragIndicator.IsEmpty)
                    Invalidate(dragIndicator);
                dragIndicator = r;
                Invalidate(dragIndicator);
            } else
            {
                if (!dragIndicator.IsEmpty)
                {
                    Invalidate(dragIndicator);
                    dragIndicator = Rectangle.Empty;
                }
            }
        }

        /// <summary>
        /// Starts a Copy drag of the item at dragIndex; DoDragDrop returns only when the drag ends.
        /// </summary>
        protected virtual void InitDrag()
        {
            DoDragDrop(GetItem(dragIndex), DragDropEffects.Copy);
        }
        #endregion Public Methods

        #region Protected Properties
        /// <summary>
        /// With false, OnMouseDown never arms a drag.
        /// </summary>
        protected virtual bool AllowDrag
        {
            get { return false; }
        } 

        /// <summary>
        /// No bounds are checked; any change reruns UpdateLayout, which recomputes the scrollers
        /// and repaints.
        /// </summary>
        public int FirstVisibleItem 
        {
            get { return firstVisibleItem; } 
            set
            {
                if (firstVisibleItem != value)
                {
                    firstVisibleItem = value;
                    UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Invalidates the old region before assigning and the new one after, so the old highlight
        /// is erased and the new one drawn; equal values do nothing.
        /// </summary>
        protected PointInfo LastPointInfo
        {
            get { return lastPointInfo; }
            set
            {
                if (!lastPointInfo.Equals(value))
                {
                    InvalidatePointInfo();
                    lastPointInfo = value;
                    InvalidatePointInfo();
                    UpdateCursor();
                }
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Hit-tests first so the pressed state paints on the current target. Only a horizontal
        /// splitter starts sizing. On an item, dropDownFromItem takes priority over arming a drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            LastPointInfo = GetPointInfo(e.Location);
            if (e.Button == MouseButtons.Left)
            {
                InvalidatePointInfo();
                switch (lastPointInfo.Type)
                {
                    case PointType.DropDownButton:
                        if (popupWindow == null)
                            DropDown(lastPointInfo.Index);
                        break;
                    case PointType.HorzSplit:
                        ZoneOwner.sizing.Start(this, SizingType.Horizontal, e.Location);
                        break;
                    case PointType.Item:
                        if (this.dropDownFromItem && popupWindow == null)
                            DropDown(lastPointInfo.Index);
                        else if (AllowDrag)
                        {
                            downPos = e.Location;
                            dragIndex = lastPointInfo.Index;
                            Capture = true;
                        }
                        break;
                }    
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // While this zone is sizing, release handling is left to the sizing code.
            if (!Object.ReferenceEquals(ZoneOwner.sizing.ActiveZone, this))
            {
                // Releasing the button cancels a drag that never passed the drag threshold.
                if (downPos.X != -1 && dragIndex != -1)
                    downPos.X = -1;
                Capture = false;
                LastPointInfo = GetPointInfo(e.Location);
                if (e.Button == MouseButtons.Left)
                {
                    InvalidatePointInfo();
                    // Scrolling happens on release, and only over a scroller whose flag is set.
                    switch (lastPointInfo.Type)
                    {
                        case PointType.LeftScroll:
                            if ((requiredScrollers & FastReport.Olap.Styling.Scrollers.Left) != 0)
                                Scroll(FastReport.Olap.Styling.Scrollers.Left);
                            break;
                        case PointType.RightScoll:
                            if ((requiredScrollers & FastReport.Olap.Styling.Scrollers.Right) != 0)
                                Scroll(FastReport.Olap.Styling.Scrollers.Right);
                            break;
                    }
                }
            }
            base.OnMouseUp(e);
        }
        
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!Object.ReferenceEquals(ZoneOwner.sizing.ActiveZone, this))
            {
                LastPointInfo = GetPointInfo(e.Location);
                if (downPos.X != -1 && dragIndex != -1)
                {
                    // The drag starts once the pointer moves more than SystemInformation.DragSize
                    // from the press point; downPos.X is reset first, so InitDrag runs once per
                    // press.
                    if (Math.Abs(downPos.X - e.Location.X) > SystemInformation.DragSize.Width ||
                        Math.Abs(downPos.Y - e.Location.Y) > SystemInformation.DragSize.Height)
                    {
                        downPos.X = -1;
                        InitDrag();
                    }
                }
            }
            base.OnMouseMove(e);
        }
        
        protected override void OnMouseLeave(EventArgs e)
        {
            // Clears the hover target so the last highlighted item or scroller is repainted plain.
            LastPointInfo = new PointInfo(-1);
            base.OnMouseLeave(e);
        }
        
        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // A width change can add or remove scrollers.
            UpdateLayout();
        }
        #endregion

        /// <summary>
        /// The menu is kept in contextMenuStrip and not passed to Control's own property;
        /// HandleContextPopup compares against it.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return contextMenuStrip; }
            set { contextMenuStrip = value; }
        }

        public ImageList Images
        {
            get { return images; }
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
        /// Counts all items, not just the visible ones: spacing plus each width plus spacing.
        /// Example: spacing 2 and widths 100 and 80 give 186. With no items, DefaultColumnWidth is
        /// used instead.
        /// </summary>
        public virtual Size RequiredSize
        {
            get 
            {
                int w = spacing;
                if (ItemCount == 0)
                    w += ZoneOwner.DefaultColumnWidth;
                else
                    for (int i = 0; i < ItemCount; i++)
                        w += GetItemWidth(i) + spacing;
                return new Size(w, 18 + spacing * 2 + FastReport.Olap.Styling.Drawer.ItemButtonThemeSpacing.Height * 2);
            }
        }    
        public int Spacing
        {
            get { return spacing; }
        }
    }
}
