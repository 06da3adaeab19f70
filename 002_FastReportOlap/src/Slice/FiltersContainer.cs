namespace FastReport.Olap.Slice
{
    /// <summary>
    /// Represents a slice container of filters.
    /// </summary>
    public class FiltersContainer : ItemsContainer
    {
        #region Internal Methods  

        internal FiltersContainer(Slice slice, SliceContainerType sliceContainerType) : base(slice, sliceContainerType)
        {
        }

        #endregion

        #region Public Methods 

        /// <summary>
        /// Gets index in the container of the container of the measurements.
        /// </summary>
        public override int MeasuresLevel => HasMeasuresField ? 0 : -1;

        /// <summary>
        /// Adds the measurements to the beginning of container and returns its index.
        /// </summary>
        public override int AddMeasuresField()
        {
            return InsertMeasuresField(0);
        }

        /// <summary>
        /// Deliberately empty, so a measures field placed here stays in place and MeasuresLevel
        /// keeps returning 0.
        /// </summary>
        public override void DeleteMeasuresField()
        {
        }

        /// <summary>
        /// Inserts the measurements at the beginning of container.
        /// </summary>
        public override int InsertMeasuresField(int index)
        {
            // The index argument is ignored and the measures field always goes to position 0,
            // which is what MeasuresLevel assumes when it reports 0.
            return InsertAxisField(slice.MeasuresContainer.MeasuresField, 0);
        }

        /// <summary>
        /// Returns <see langword="true"/> if it is an axis, otherwise <see langword="false"/>.
        /// </summary>
        public override bool IsAxis { get { return false; } }

        #endregion
    }
}
