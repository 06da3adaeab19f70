using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FastReport.BG.Utils;

namespace FastReport.BG.Data
{
    /// <summary>
    /// Represents the hierarchical record used in bar graph.
    /// </summary>
    /// <remarks>
    /// The record can be a <see cref="HierarchicalRecordType.Value"/> or a 
    /// <see cref="HierarchicalRecordType.Group"/> record.
    /// The first type creates a single bar in the chart, the last one - a group of bars.
    /// </remarks>
    /// <example>This example shows how to add records to graph. In this example records has no group/value type,
    /// so they are all have the <b>Value</b> type. 
    /// <code>
    /// HierarchicalRecordsSource source = new HierarchicalRecordsSource();
    /// source.Records.Add(new HierarchicalRecord("Record 1", 100));
    /// source.Records.Add(new HierarchicalRecord("Record 2", 200));
    /// source.Records.Add(new HierarchicalRecord("Record 3", 150));
    /// 
    /// graph.DataSource = source;
    /// </code>
    /// This example shows how to add a group of records to graph:
    /// <code>
    /// HierarchicalRecordsSource source = new HierarchicalRecordsSource();
    /// 
    /// HierarchicalRecord r1 = new HierarchicalRecord("All companies");
    /// r1.RecordType = HierarchicalRecordType.Group;
    /// r1.Children.Add(new HierarchicalRecord("Value1", 100));
    /// r1.Children.Add(new HierarchicalRecord("Value2", 200));
    /// 
    /// HierarchicalRecord r2 = new HierarchicalRecord("My company");
    /// r2.RecordType = HierarchicalRecordType.Group;
    /// r2.Children.Add(new HierarchicalRecord("Value1", 100));
    /// r2.Children.Add(new HierarchicalRecord("Value2", 200));
    /// 
    /// source.Records.Add(r1);
    /// source.Records.Add(r2);
    /// 
    /// graph.DataSource = source;
    /// </code>
    /// </example>
    public class HierarchicalRecord : RecordBase , IHierarchicalRecord
    {
        internal int index;
        internal HierarchicalRecord parent;
        private HierarchicalRecordType recordType;
        private object tag;
        private string text = "";
        private double value;
        /// <summary/>
        protected HierarchicalRecords children;

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalRecord"/> class with default settings.
        /// </summary>
        public HierarchicalRecord()
        {
            children = new HierarchicalRecords(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalRecord"/> class with specified settings.
        /// </summary>
        public HierarchicalRecord(string text, double value):this()
        {
            this.text = text;
            this.value = value;
        }

        /// <summary>
        /// Initializes a new instance of <b>HierarchicalRecord</b> class with specified text (caption).
        /// </summary>
        public HierarchicalRecord(string text):this()
        {
            this.text = text;
            recordType = HierarchicalRecordType.Group;
        }

        /// <summary/>
        public void Serialize(XmlItem item)
        {
            item.Name = "Record";
            item.SetProp("Type", System.Enum.GetName(typeof(HierarchicalRecordType), RecordType));
            item.SetIntProp("Index", Index);
            if (!string.IsNullOrEmpty(Text))
                item.SetProp("Text", Text);
            // Group values are not written, since they are recomputed from the children on load.
            if (RecordType != HierarchicalRecordType.Group)
                item.SetFloatProp("Value", Value);
            if (Children != null)
                Children.Serialize(item);
        }

        /// <summary/>
        public void Deserialize(XmlItem item)
        {
            if (item.Name != "Record")
                return;

            // Enum.Parse throws if Type is missing or holds an unknown name.
            RecordType = (HierarchicalRecordType)System.Enum.Parse(typeof (HierarchicalRecordType), item.GetProp("Type"));
            // Index is taken from the XML, overriding the position that Add assigned.
            index = item.GetIntProp("Index");
            Text = item.GetProp("Text");
            if (RecordType != HierarchicalRecordType.Group)
                Value = item.GetFloatProp("Value");
            // Children are replaced only when the item has sub-items. Otherwise the existing
            // collection is kept.
            if (item.Count > 0)
            {
                children = new HierarchicalRecords(this);
                children.Deserialize(item);
            }
        }

        /// <summary>
        /// Gets or sets the text (caption) of this record.
        /// </summary>
        /// <remarks>
        /// For Value type of records, usually you don't need to set the Text property: the record
        /// value is displayed near the bar. For Group type of records, you need to set the Text property:
        /// this is a group caption displayed near the group.
        /// </remarks>
        [DefaultValue("")]
        public override string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    DoChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of this record.
        /// </summary>
        /// <remarks>
        /// In case of <see cref="HierarchicalRecordType.Group"/> record type, the Value property returns a sum
        /// of all child records values.
        /// </remarks>
        public override double Value
        {
            // Any type other than Value reports the sum of its children, recursively. The stored
            // value is kept, but it is not used while the record is a group.
            get
            {
                if (recordType != HierarchicalRecordType.Value)
                    return children.Sum();
                else
                    return value;
            }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    DoChange();
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="Value"/> property should be persisted.
        /// </summary>
        public bool ShouldSerializeValue()
        {
            // Only Value records with a nonzero value are persisted, because for groups the value
            // is derived.
            return recordType == HierarchicalRecordType.Value && value != 0;
        }

        /// <summary>
        /// Resets the <see cref="Value"/> property to its default value.
        /// </summary>
        public void ResetValue()
        {
            Value = 0;
        }

        /// <summary>
        /// Raises Change on this record and on each of its ancestors, so a change anywhere in the
        /// tree reaches the root and the source that listens to it.
        /// </summary>
        protected internal override void DoChange()
        {
            base.DoChange();
            parent?.DoChange();
        }

        /// <summary>
        /// Gets or sets the tag object.
        /// </summary>
        /// <remarks>
        /// You can use arbitrary object for this property.
        /// </remarks>
        [DefaultValue(null)]
        public override object Tag
        {
            get { return tag; }
            set
            {
                if (tag != value)
                {
                    tag = value;
                    DoChange();
                }
            }
        }

        /// <summary>
        /// Gets a zero-based index of this record.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Index
        {
            get { return index; }
        }

        /// <summary>
        /// Gets a nesting level of this record.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Level
        {
            get
            {
                // The level is the one the parent's Children report: one deeper than the parent,
                // and 0 for the top-level records under the root record.
                if (parent != null)
                    return parent.Children.Level;
                else 
                    return 0;
            }
        }

        /// <summary>
        /// Gets a parent record.
        /// </summary>
        /// <remarks>
        /// All records in the <see cref="HierarchicalDataSourceBase.Records"/> collection have null parent value.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HierarchicalRecord Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Gets the child records (for group records only).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual HierarchicalRecords Children
        {
            get { return children; }
        }

        /// <summary>
        /// Gets or sets the type of this record.
        /// </summary>
        [DefaultValue(HierarchicalRecordType.Value)]
        public virtual HierarchicalRecordType RecordType
        {
            get { return recordType; }
            // Changing the type raises no Change event, although it switches Value between stored
            // and summed.
            set { recordType = value; }
        }

        IHierarchicalRecord IHierarchicalRecord.Parent {
            get { return Parent; }
        }

        IEnumerable<IHierarchicalRecord> IHierarchicalRecord.Children
        {
            get { return Children; }
        }
    }
}
