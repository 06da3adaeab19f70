using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace FastReport.BG.Data
{
    /// <summary>
    /// Represents the hierarchical data source that creates records from list. 
    /// </summary>
    /// <example>This example shows how to use the <b>HierarchicalListSource</b> to load records from 
    /// a <see cref="T:System.Data.DataSet"/>.
    /// <code>
    /// BarGraphObject graph = new BarGraphObject();
    /// graph.Location = new PointF(3, 3);
    /// graph.Size = new SizeF(9, 7);
    /// report1.Pages[0].AddChild(graph);
    /// report1.Prepare();
    /// 
    /// HierarchicalListSource source = new HierarchicalListSource();
    /// source.DataSource = report1.Dictionary.Connections[0].Tables[0];
    /// source.ValueMember = "StockLevel";
    /// source.LevelTextMembers.Add("ProductName");
    /// 
    /// graph.DataSource = source;
    /// </code>
    /// </example>
    [ToolboxItem(true)]
    [ComplexBindingProperties("DataSource", "DataMember")]
    public class HierarchicalListSource : HierarchicalDataSourceBase
    {
        private readonly ObservableCollection<string> levelTextMembers = new ObservableCollection<string>();
        private readonly HierarchicalRootRecord root = new HierarchicalRootRecord();
        private readonly BindingSource source = new BindingSource();
        private readonly ObservableCollection<string> valueMembers = new ObservableCollection<string>();
        private string valueMember = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalListSource"/> class with default settings.
        /// </summary>
        public HierarchicalListSource()
        {
            root.Change += Root_Change;
            source.DataMemberChanged += Source_DataMemberChanged;
            source.DataSourceChanged += Source_DataSourceChanged;
            source.ListChanged += Source_ListChanged;
            levelTextMembers.CollectionChanged += LevelFields_CollectionChanged;
            valueMembers.CollectionChanged += ValueFields_CollectionChanged;
        }

        /// <summary>
        /// Returns the child collection of the group with this text, creating the group at the end
        /// of the level if it is missing. Text matching uses ordinal equality.
        /// </summary>
        private HierarchicalRecords GetLevelRecord(HierarchicalRecords level, string text)
        {
            HierarchicalRecord record = level.Find(text);
            if (record == null)
            {
                record = new HierarchicalRecord(text);
                level.Add(record);
            }

            return record.Children;
        }

        private void LevelFields_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            LoadRecords();
        }

        private void LoadRecords()
        {
            // Rebuilding is skipped while an update batch is open; EndInit calls LoadRecords once
            // the batch closes.
            if (updateCount != 0)
                return;

            // A suspended binding is not read. Records are rebuilt on the next list or member
            // change.
            if (source.IsBindingSuspended)
                return;

            // With no level members, or when the value member or any level member is not a
            // property of the list items, the previous records stay in place.
            var count = levelTextMembers.Count;
            if (count == 0)
                return;

            var props = source.GetItemProperties(null);
            var valueProp = props.Find(valueMember, true);
            if (valueProp == null)
                return;

            var levelProps = new PropertyDescriptor[count];
            for (var i = 0; i < count; i++)
            {
                levelProps[i] = props.Find(levelTextMembers[i], true);
                if (levelProps[i] == null)
                    return;
            }

            // The tree is built in a separate collection and swapped in whole, so readers of Root
            // never see a half-built tree. Its owner is null, so top-level records get a null
            // Parent and Level 0.
            var records = new HierarchicalRecords(null);
            foreach (var v in source)
            {
                var level = records;
                // Every level member except the last becomes a group, and rows with equal text
                // share that group. For example, with levels Region and Product, rows (East, A, 5)
                // and (East, B, 3) give one group East holding A=5 and B=3, and East reports 8.
                for (var i = 0; i < count - 1; i++)
                {
                    level = GetLevelRecord(level, Convert.ToString(levelProps[i].GetValue(v)));
                }

                // If the value cannot be converted to double, the row is dropped without error.
                // Groups already created for that row stay in the tree.
                try
                {
                    level.Add(new HierarchicalRecord(Convert.ToString(levelProps[count - 1].GetValue(v)),
                        Convert.ToDouble(valueProp.GetValue(v))));
                }
                catch (Exception)
                {
                }
            }

            // DoChange is raised once per rebuild, not once per row.
            root.SetChildren(records);
            DoChange();
        }

        private void Root_Change(object sender, EventArgs e)
        {
            DoChange();
        }

        private void Source_DataMemberChanged(object sender, EventArgs e)
        {
            LoadRecords();
        }

        private void Source_DataSourceChanged(object sender, EventArgs e)
        {
            LoadRecords();
        }

        private void Source_ListChanged(object sender, ListChangedEventArgs e)
        {
            LoadRecords();
        }

        private void ValueFields_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            DoValueMembersChange();
        }

        /// <summary>
        /// Gets or sets the data source to use for when binding data.
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public string DataMember
        {
            get { return source.DataMember; }
            set { source.DataMember = value; }
        }

        /// <summary>
        /// Gets or sets the data object that this data component reads from.
        /// </summary>
        [Category("Data")]
        [AttributeProvider(typeof(IListSource))]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public object DataSource
        {
            get { return source.DataSource; }
            set { source.DataSource = value; }
        }

        /// <summary>
        /// Gets the collection of level fields.
        /// </summary>
        /// <remarks>
        /// <b>Level fields</b> are used to produce the records hierarchy.
        /// </remarks>
        [Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<string> LevelTextMembers
        {
            get { return levelTextMembers; }
        }

        /// <summary>
        /// Gets the hierarchical records.
        /// </summary>
        /// <remarks>
        /// Usually, you don't need to use this property. The records collection is filled according to the 
        /// <see cref="LevelTextMembers"/> collection and the <see cref="ValueMember"/> property.
        /// </remarks>
        [Browsable(false)]
        public override HierarchicalRecords Records
        {
            get
            {
                // The tree is built lazily when the root has no children.
                if (root.Children == null) 
                    LoadRecords();
                return root.Children;
            }
        }

        /// <summary>
        /// Gets the root record.
        /// </summary>
        /// <remarks>
        /// Usually, you don't need to use this property. The root record contains the <see cref="Records"/> as children.
        /// </remarks>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public override HierarchicalRootRecord Root
        {
            get
            {
                if (root.Children == null)
                    LoadRecords();
                return root;
            }
        }

        /// <summary>
        /// Gets or sets the value member.
        /// </summary>
        [Browsable(true)]
        [Category("Data")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string ValueMember
        {
            get { return valueMember; }
            set
            {
                if (valueMember != value)
                {
                    valueMember = value;
                    // Records are rebuilt before listeners hear of the new value member, so they
                    // read the new tree.
                    LoadRecords();
                    DoValueMemberChange();
                }
            }
        }

        /// <summary>
        /// Gets the collection of value fields.
        /// </summary>
        [Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<string> ValueMembers
        {
            get { return valueMembers; }
        }

        /// <inheritdoc/>
        public override void EndInit()
        {
            base.EndInit();
            // Runs the rebuild that was skipped while initialization was open.
            LoadRecords();
        }

        /// <inheritdoc/>
        public override System.Collections.Generic.IEnumerable<string> GetValueMembers()
        {
            // These members are only listed. The chart values come from ValueMember alone.
            return valueMembers;
        }

        protected override void Dispose(bool disposing)
        {
            // The inner BindingSource belongs to this component and is disposed with it.
            if (disposing)
                source.Dispose();

            base.Dispose(disposing);            
        }
    }
}
