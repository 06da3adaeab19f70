#region usings



using FastReport.Olap.Cube;
using FastReport.Olap.Slice;

#endregion

namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Represents a detail data zone of the <see cref="DetailGrid">detail grid</see>.
    /// </summary>
    public class DetailDataZone: CubeDataZone
    {
        #region Public Properties

        /// <summary>
        /// Gets the DetailGrid that hosts this zone.
        /// </summary>
        public DetailGrid Grid
        {
            get
            {
                return (DetailGrid)OwnerGrid;
            }
        }

        #endregion // Public Properties

        #region Protected Properties

        /// <summary>
        /// Gets a value indicating wether this zone is correctly initialized and is ready for use.
        /// </summary>
        protected override bool ValidData
        {
            get
            {
                // Position (-1, -1) is the unset value, so the zone has no data until both a slice
                // and a real position are assigned.
                return (Grid.Slice != null) && (Grid.Position.X != -1) && (Grid.Position.Y != -1);
            }
        }

        #endregion // Protected Properties

        #region Protected Methods

        /// <summary>
        /// Creates the ordered records set that is used for content calculation.
        /// </summary>
        /// <returns>An instance of the <see cref="OrderedRecordSet"/> class.</returns>
        protected override OrderedRecordSet CreateOrderedRecordSet()
        {
            // The record set is bound to the slice and the cell position at creation; FullUpdate
            // rebinds both later, so the same instance is reused across updates.
            DetailOrderedRecordSet result = new DetailOrderedRecordSet(Grid.Slice);
            result.SetPosition(Grid.Position.X, Grid.Position.Y);
            return result;
        }

        #endregion // Protected Methods

        #region Internal Methods

        /// <summary>
        /// Handles internal data needed to perform full update; prepares this zone for subsequent drawing.
        /// </summary>
        /// <remarks>
        /// The implementing class overrides this method to implement proper handling.
        /// </remarks>
        internal override void FullUpdate()
        {
            // With invalid data the slice is cleared rather than the record set being initialized,
            // so the row count drops to the empty state instead of reading a stale position.
            if (ValidData)
            {
                ((DetailOrderedRecordSet)this.orderedRecordSet).Slice = Grid.Slice;
                ((DetailOrderedRecordSet)this.orderedRecordSet).SetPosition(Grid.Position.X, Grid.Position.Y);
                orderedRecordSet.Initialize();
                UpdateRowCount();
            }
            else
            {
                ((DetailOrderedRecordSet)orderedRecordSet).Slice = null;
                UpdateRowCount();
            }


            // Scrolls and repaint run on both branches, so clearing the data also shrinks the
            // scroll range and erases old rows.
            UpdateScrolls(true, true);
            Invalidate();
        }

        #endregion // Internal Methods

        #region Constructors

        /// <summary>
        /// The class constructor.
        /// </summary>
        /// <param name="Grid">Specifies the <see cref="DetailGrid">detail grid</see> that hosts this zone.</param>
        public DetailDataZone(CustomGrid Grid) : base(Grid)
        {
        }

        #endregion // Constructors
    }
}
