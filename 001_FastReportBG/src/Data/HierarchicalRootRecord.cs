using System.ComponentModel;

namespace FastReport.BG.Data
{
    /// <summary>
    /// Represents a root record, an invisible record that holds a child records.
    /// </summary>
    public class HierarchicalRootRecord : HierarchicalRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalRootRecord"/> class with default settings.
        /// </summary>
        public HierarchicalRootRecord()
        {
        }

        /// <summary>
        /// Replaces the child records of this record.
        /// </summary>
        public void SetChildren(HierarchicalRecords records)
        {
            // The collection is stored as given. Its owner is not changed, and no change event is
            // raised here.
            children = records;
        }

        /// <inheritdoc/>
        [Browsable(false)]
        public override double Value
        {
            get
            {
                // Reports 0 while there are no children, instead of summing.
                if (children == null)
                    return 0;
                else
                    return children.Sum();
            }

            // Assignments are ignored, because the root's value is always derived.
            set
            {
            }
        }

        /// <inheritdoc/>
        [Browsable(false)]
        [DefaultValue(HierarchicalRecordType.Group)]
        public override HierarchicalRecordType RecordType
        {
            // The root is always a group, whatever is assigned.
            get { return HierarchicalRecordType.Group; }
            set
            {
            }
        }

        /// <inheritdoc/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override HierarchicalRecords Children
        {
            get { return children; }
        }
    }
}
