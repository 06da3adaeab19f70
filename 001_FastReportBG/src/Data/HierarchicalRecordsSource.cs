using System;
using System.ComponentModel;

namespace FastReport.BG.Data
{
    /// <summary>
    /// Represents the simple hierarchical data source that stores records within itself. 
    /// </summary>
    /// <remarks>
    /// This source is perfect if you don't need to load records from your data. In this case, you can
    /// add the records directly.
    /// </remarks>
    /// <example>This example shows how to add records to data source. 
    /// <code>
    /// HierarchicalRecordsSource source = new HierarchicalRecordsSource();
    /// source.Records.Add(new HierarchicalRecord("Record 1", 100));
    /// source.Records.Add(new HierarchicalRecord("Record 2", 200));
    /// source.Records.Add(new HierarchicalRecord("Record 3", 150));
    /// 
    /// graph.DataSource = source;
    /// </code>
    /// </example>
    public class HierarchicalRecordsSource : HierarchicalDataSourceBase
    {
        private readonly HierarchicalRootRecord root = new HierarchicalRootRecord();

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalRecordsSource"/> class with default settings.
        /// </summary>
        public HierarchicalRecordsSource()
        {
            // Changes raised by the root are forwarded as changes of this source. The records
            // report their own changes and those of their children up to the root, so a change
            // anywhere in the tree arrives here.
            root.Change += Root_Change;
        }

        private void Root_Change(object sender, EventArgs e)
        {
            DoChange();
        }

        /// <summary>
        /// Gets the collection of child records.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override HierarchicalRecords Records
        {
            // Returns the root's own child collection, so records added here get the root as Parent.
            get { return root.Children; }
        }

        /// <summary>
        /// Gets the root record.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public override HierarchicalRootRecord Root
        {
            get { return root; }
        }
    }
}
