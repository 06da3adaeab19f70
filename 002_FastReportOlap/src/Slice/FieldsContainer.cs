using FastReport;
using FastReport.Olap.Slice;

namespace FastReport.Olap.Slice
{
    public abstract class FieldsContainer : SliceContainer
    {
        #region Fields
        bool bindCaptionWidth;
        protected ContainerFields fields;
        #endregion // Fields

        #region Properties
        public ContainerFields Fields
        {
            get { return fields; }
        }
        /// <summary>
        /// Return <see langword="true"/> if this field container has measures field.
        /// </summary>
        public bool HasMeasuresField
        {
            // Casting both sides to object forces a reference comparison, so this is true only
            // when the measures items container is this very instance. A missing measures
            // container gives false.
            get { return slice.MeasuresContainer != null && (object)slice.MeasuresContainer.ItemsContainer == (object)this; }
        }

        /// <summary>
        /// Gets or sets a value indicates that the width of captions columns should equals width of columns. Default value is false.
        /// </summary>
        public bool BindCaptionWidth
        {
            get { return bindCaptionWidth; }
            set
            {
                bindCaptionWidth = value;
                // The value is copied to every field currently in the list, even when it equals
                // the stored one.
                for (int i = 0; i < fields.Count; i++)
                {
                    fields.GetFieldByIndex(i).BindCaptionWidth = bindCaptionWidth;
                }
            }
        }
        #endregion // Properties

        internal FieldsContainer(Slice slice, SliceContainerType sliceContainerType)
            : base(slice, sliceContainerType) { }
    }
}
