#region usings

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;


using FastReport.Olap.Cube;
using FastReport.Olap.Types;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;
using FastReport.Olap.Styling;

#endregion

namespace FastReport.Olap.Controls
{
    using Slice = FastReport.Olap.Slice.Slice;

    /// <summary>
    /// Represents a data grid that displays detailed slice data.
    /// </summary>
    [ToolboxItem(false)]
    public class DetailGrid: CubeGrid
    {
        #region Private Variables

        private Slice slice;
        /// <summary>
        /// (-1, -1) marks "no position"; DetailDataZone.ValidData treats either coordinate at -1 as
        /// not ready.
        /// </summary>
        private Point position = new Point(-1, -1);

        #endregion // Private Variables

        #region Private Methods

        /// <summary>
        /// Creates the <see cref="DetailDataZone">detail data zone</see> that displays data for this grid.
        /// </summary>
        /// <remarks>
        /// The derived classes should override this method to create a descendant of the <see cref="CubeDataZone"/> class.
        /// </remarks>
        protected override CubeDataZone CreateDataZone()
        {
            return new DetailDataZone(this);
        }

        #endregion // Private Methods

        #region Public Properties

        /// <summary>
        /// Gets or sets a <see cref="Slice"/> object used as a data source for this grid.
        /// </summary>
        public Slice Slice
        {
            get
            {
                return slice;
            }
            set
            {
                // Reassigning the same slice does nothing; only a real change updates Cube, and a
                // null slice also clears Cube.
                if (slice != value)
                {

                    slice = value;
                    if (slice != null)
                    {
                        Cube = slice.Cube;
                    }
                    else
                    {
                        Cube = null;
                    }

                }
            }
        }

        /// <summary>
        /// Gets or sets the position of the traversed record set.
        /// </summary>
        public Point Position
        {
            get
            {
                return position;
            }
            set
            {
                // Setting an equal point skips FullUpdate, so assigning the same position twice
                // does not rebuild the record set.
                if (!value.Equals(position))
                {
                    position = value;
                    FullUpdate();
                }
            }
        }

        #endregion // Public Properties

        #region Public Methods

        /// <summary>
        /// Creates a new window and shows detailed information for the set of data located at the specified position.
        /// </summary>
        /// <param name="slice">Contains the data source used to produce output.</param>
        /// <param name="position">Specifies the position of the data set for which to show detailed information.</param>
        /// <param name="columns">Specifies a collection that will be used in the newly created window.</param>
        /// <param name="uiStyle">Specifies a style of the UI for empty areas of the control.</param>
        public static void ShowDetails(Slice slice, Point position, CubeDataColumns columns, UIStyle uiStyle)
        {
            Form f = new Form();
            f.Text = Res.Get("Strings,sDetailGridCaption");
            f.StartPosition = FormStartPosition.CenterScreen;
            f.Width = 500;
            f.MinimumSize = new Size(70, 30);

            DetailGrid grid = new DetailGrid();
            // Slice is assigned before Position, because the Position setter runs FullUpdate and
            // that reads the slice.
            grid.Slice = slice;
            grid.Position = position;
            grid.UIStyle = uiStyle;
            grid.Parent = f;
            grid.Dock = DockStyle.Fill;
            // The caller's column collection is used as is, so column changes made in this window
            // persist in the caller's collection.
            grid.DataZone.Columns = columns;


            CubeGridToolbar tb = new CubeGridToolbar();
            tb.Dock = DockStyle.Top;
            tb.Parent = f;
            tb.Grid = grid;

            // The dialog blocks until closed; the form is disposed right after, since ShowDialog
            // does not dispose it.
            f.ShowDialog();
            f.Dispose();
        }

        #endregion // Public Methods
    }
}
