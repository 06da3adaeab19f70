using FastReport.BG.Utils;
using System.Collections.ObjectModel;
using System.Linq;

namespace FastReport.BG.Data
{
    /// <summary>
    /// Represents a collection of <see cref="HierarchicalRecord"/> objects.
    /// </summary>
    public class HierarchicalRecords : ObservableCollection<HierarchicalRecord>
    {
        private HierarchicalRecord owner;
        
        /// <summary>
        /// Initializes a new HierarchicalRecords.
        /// </summary>
        public HierarchicalRecords(HierarchicalRecord owner)
        {
            this.owner = owner;
        }

        /// <summary/>
        public void Serialize(XmlItem item)
        {
            foreach (HierarchicalRecord r in this)
            {
                r.Serialize(item.Add());
            }
        }

        /// <summary/>
        public void Deserialize(XmlItem item)
        {
            for (int i = 0; i < item.Count; i++)
            {
                Add(new HierarchicalRecord()).Deserialize(item[i]);
            }
        }

        /// <summary>
        /// Adds a record to this collection.
        /// </summary>
        public HierarchicalRecord Add(HierarchicalRecord record)
        {
            // Index is the position at the time of adding, set before the collection raises its
            // change. Removals or inserts through the base collection do not renumber the
            // remaining records.
            record.index = Count;
            record.parent = owner;
            base.Add(record);
            return record;
        }

        /// <summary>
        /// Raises the collection change, then reports it as a change of the owner record.
        /// </summary>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            owner?.DoChange();
        }

        /// <summary>
        /// Gets the minimum value of all records.
        /// </summary>
        public double Min()
        {
            // Enumerable.Min and Max throw on an empty collection. Sum returns 0 when there are no
            // records.
            return this.Min(r => r.Value);
        }

        /// <summary>
        /// Gets the maximum value of all records.
        /// </summary>
        public double Max()
        {
            return this.Max(r => r.Value);
        }

        /// <summary>
        /// Gets the sum value of all records.
        /// </summary>
        public double Sum()
        {
            return this.Sum(r => r.Value);
        }

        /// <summary>
        /// Searches the record with specified text (caption).
        /// </summary>
        /// <returns>
        /// The search result. Returns null if nothing was found.
        /// </returns>
        public HierarchicalRecord Find(string text)
        {
            // Returns the first match only, so duplicate captions after it are never found.
            foreach (HierarchicalRecord r in this)
            {
                if (r.Text == text)
                    return r;
            }

            return null;
        }

        /// <summary>
        /// Gets the nesting level of these records.
        /// </summary>
        public int Level
        {
            get
            {
                // A collection with no owner, or owned by the root record, holds the top-level
                // records at level 0 in either source. One owned by another record is that
                // record's level plus one.
                if (owner == null || owner is HierarchicalRootRecord)
                    return 0;
                else
                    return owner.Level + 1;
            }
        }
    }
}
