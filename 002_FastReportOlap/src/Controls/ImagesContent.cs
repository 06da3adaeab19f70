/*
 * Owner-drawn grid for picking one image from an ImageList: a full-width no-image cell on the top
 * row, then the images laid out ColCount per row. Cell indices are -1 for the no-image cell, 0 and
 * up for images, and -2 for no cell. GetIndexRectangle maps an index to its rectangle and
 * GetIndexAt maps a point back to an index. Mouse moves track the hovered cell, and a left or
 * right press selects a cell and raises SelectionChanged. Layout setters raise ResizeRequired so
 * the host can resize to GetRequiredSize, and selection or hover changes repaint only the affected
 * cells.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using FastReport.Olap.Styling;
using System.Drawing.Design;

namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Represents image holder.
    /// </summary>
    [ToolboxItem(false)]
    public class ImagesContent : Control
    {
        private ImageList images;
        /// <summary>
        /// -1 selects the no-image cell at start.
        /// </summary>
        private int imageIndex = -1;
        /// <summary>
        /// Layout defaults: 8 columns, 4 px horizontal and 3 px vertical padding on each side of an
        /// image, and a 4 px frame.
        /// </summary>
        private int colCount = 8;
        private int hSpacing = 4;
        private int vSpacing = 3;
        private int frameSize = 4;
        private string noText = "No image";
        private Drawer drawer = UIStyleUtils.NewDrawer();
        /// <summary>
        /// Hovered cell; -2 means none, so no cell shows the hover look at start.
        /// </summary>
        private int activeIndex = -2;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesContent"/> class.
        /// </summary>
        public ImagesContent()
        {
            // Together these make OnPaint do all drawing, double-buffered and with no background
            // erase, and repaint the whole control on resize.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Returns required size for control.
        /// </summary>
        /// <returns>Required size for control.</returns>
        public Size GetRequiredSize()
        {
            // Without an image list the required size is zero.
            if (Images == null)
                return new Size(0, 0);
            int count = Images.Images.Count;
            // Width covers at most ColCount columns, and height adds one row for the no-image
            // cell. Example with 16x16 images, 10 images and the defaults: width (16+8)*8+8 = 200;
            // height (16+6)*(1+1+1)+8 = 74, the rows being 10/8 = 1, one more for the remainder
            // and one for no-image. With 3 images the width shrinks to 24*3+8 = 80; with none it
            // is 8 wide and 30 high.
            return new Size((Images.ImageSize.Width + HSpacing * 2) * Math.Min(ColCount, count) + frameSize * 2,
                (Images.ImageSize.Height + VSpacing * 2) * (count / ColCount + Convert.ToInt32(count % ColCount != 0) + 1) + frameSize * 2);
        }

        /// <summary>
        /// Only notifies the host; the control itself is not invalidated here.
        /// </summary>
        private void ReloadImages()
        {
            EventArgs e = new EventArgs();
            if (ResizeRequired != null)
                ResizeRequired(this, e);
        }

        private void DoSelectionChange()
        {
            EventArgs e = new EventArgs();
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        /// <summary>
        /// Occurs when resize is required.
        /// </summary>
        public event EventHandler ResizeRequired;
        /// <summary>
        /// Occurs when selection changes.
        /// </summary>
        public event EventHandler SelectionChanged;

        #region Images properties
        /// <summary>
        /// Gets or sets image list.
        /// </summary>
        public ImageList Images
        {
            get { return images; }
            set
            {
                // Raises ResizeRequired on every assignment, even when the same list is set again.
                images = value;
                ReloadImages();
            }
        }

        /// <summary>
        /// Gets or sets image index.
        /// </summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set
            {
                if (imageIndex != value)
                {
                    // Invalidates only the old and the new cell, so a selection change repaints
                    // two cells.
                    InvalidateIndex(imageIndex);
                    imageIndex = value;
                    InvalidateIndex(imageIndex);
                }
            }
        }

        /// <summary>
        /// Gets or sets count of columns.
        /// </summary>
        public int ColCount
        {
            get { return colCount; }
            set
            {
                // Like the other layout setters, this raises ResizeRequired only on an actual
                // change.
                if (colCount != value)
                {
                    colCount = value;
                    ReloadImages();
                }
            }
        }

        /// <summary>
        /// Gets or sets image horizontal spacing.
        /// </summary>
        public int HSpacing
        {
            get { return hSpacing; }
            set
            {
                if (hSpacing != value)
                {
                    hSpacing = value;
                    ReloadImages();
                }
            }
        }

        /// <summary>
        /// Gets or sets image vertical spacing.
        /// </summary>
        public int VSpacing
        {
            get { return vSpacing; }
            set
            {
                if (vSpacing != value)
                {
                    vSpacing = value;
                    ReloadImages();
                }
            }
        }

        /// <summary>
        /// Gets or sets frame size.
        /// </summary>
        public int FrameSize
        {
            get { return frameSize; }
            set
            {
                if (frameSize != value)
                {
                    frameSize = value;
                    ReloadImages();
                }
            }
        }

        /// <summary>
        /// Gets or sets no-image text.
        /// </summary>
        public string NoText
        {
            get { return noText; }
            set 
            {
                // The text sits in the no-image cell, whose size depends on the client width, so a
                // repaint suffices without a resize.
                if (noText != value)
                {
                    noText = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region Content
        private Rectangle GetIndexRectangle(int Index)
        {
            // Each cell is the image size plus spacing on both sides.
            int cy = Images.ImageSize.Height + VSpacing * 2;
            int cx = Images.ImageSize.Width + HSpacing * 2;
            // -1 spans the whole first row inside the frame.
            if (Index == -1)
                return new Rectangle(frameSize, 
                    frameSize, 
                    ClientSize.Width - frameSize * 2, 
                    cy);
            // Images start on the second row. Example with 24x22 cells and 8 columns: index 9 is
            // column 1, row 2, so its rectangle starts at (4+24, 4+44) = (28, 48).
            return new Rectangle(frameSize + (Index % ColCount) * cx, 
                frameSize + ((Index / ColCount) + 1) * cy, 
                cx, 
                cy);
        }

        private int GetIndexAt(Point pt)
        {
            // Points on or beyond the border band give -2.
            if (pt.X <= FrameSize ||
                pt.Y <= FrameSize ||
                pt.X >= ClientSize.Width - FrameSize * 2 ||
                pt.Y >= ClientSize.Height - FrameSize * 2)
                return -2;
            
            int cy = Images.ImageSize.Height + VSpacing * 2;
            int cx = Images.ImageSize.Width + HSpacing * 2;
            // Row and column come from the raw coordinates. Example: (30, 50) with 24x22 cells
            // gives row 2 and column 1, so the index is (2-1)*8+1 = 9. Any point on row 0 is the
            // no-image cell.
            int y = pt.Y / cy;
            int x = pt.X / cx;
            if (y == 0)
                return -1;
            int result = (y - 1) * ColCount + x;
            // Positions past the last image in the final row return -2.
            if (result >= Images.Images.Count)
                return -2;
            return result;
        }

        private DrawerState GetIndexState(int Index)
        {
            // Selection wins over hover when both refer to the same cell.
            if (ImageIndex == Index)
                return DrawerState.Pressed;
            if (ActiveIndex == Index)
                return DrawerState.MouseOver;
            return DrawerState.Default;
        }

        private void InvalidateIndex(int Index)
        {
            // -2 has no rectangle, so it is skipped; -1 and image indices invalidate their cell.
            if (Index < -1)
                return;
            Invalidate(GetIndexRectangle(Index));
        }

        private int ActiveIndex 
        { 
            get { return activeIndex; }
            set 
            {
                // As with ImageIndex, only the old and new hover cells are repainted.
                if (activeIndex != value)
                {
                    InvalidateIndex(activeIndex); 
                    activeIndex = value;
                    InvalidateIndex(activeIndex);
                }
            } 
        }


        private void UpdateActiveIndex(Point pt)
        {
            ActiveIndex = GetIndexAt(pt);
        }
        #endregion

        #region Base overrides
        /// <summary>
        /// Process Paint event.
        /// </summary>
        /// <param name="e">Paint Event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // With the Opaque style nothing clears the background, so the clip area is filled
            // first.
            Rectangle r = e.ClipRectangle;
            e.Graphics.FillRectangle(SystemBrushes.Window, r);
            Rectangle vr = GetIndexRectangle(-1);
            var vr2 = vr;
            // The cell frame is drawn one pixel inside the rectangle, leaving a gap between
            // neighbouring cells.
            vr2.Inflate(-1, -1);
            drawer.DrawImageCell(e.Graphics, vr2, GetIndexState(-1));
            Drawer.DrawText(e.Graphics, Font, SystemColors.WindowText, vr, NoText, 
                TextFormatFlags.HorizontalCenter | 
                TextFormatFlags.SingleLine |
                TextFormatFlags.VerticalCenter);
            // Images must be set before painting, since every rectangle and the count read it.
            for (int i = 0; i < Images.Images.Count; ++i)
            {
                vr = GetIndexRectangle(i);
                vr2 = vr;
                vr2.Inflate(-1, -1);
                drawer.DrawImageCell(e.Graphics, vr2, GetIndexState(i));
                // The image is placed at the padding offset inside its cell.
                Images.Draw(e.Graphics, vr.Left + HSpacing, vr.Top + VSpacing, i);
            }
        }

        /// <summary>
        /// Process MouseLeave event.
        /// </summary>
        /// <param name="e">Event Arguments.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Clearing hover on leave removes the hover look from the last cell.
            ActiveIndex = -2;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Process MouseDown event.
        /// </summary>
        /// <param name="e">Mouse Event arguments.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            UpdateActiveIndex(e.Location);
            // The left or right button selects; a press outside any cell (-2) changes nothing.
            // Picking the already selected cell still raises SelectionChanged.
            if (((e.Button & MouseButtons.Left) | (e.Button & MouseButtons.Right)) != 0)
                if (ActiveIndex != -2)
                {
                    ImageIndex = ActiveIndex;
                    DoSelectionChange();
                }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Process MouseUp event.
        /// </summary>
        /// <param name="e">Mouse Event arguments.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Keeps hover in step with the pointer after a press.
            UpdateActiveIndex(e.Location);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Process MouseMove event.
        /// </summary>
        /// <param name="e">Mouse Event arguments.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            UpdateActiveIndex(e.Location);
            base.OnMouseMove(e);
        }
        #endregion
    }
}
