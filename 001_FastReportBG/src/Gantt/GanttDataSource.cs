using System;
using System.Collections.Generic;

namespace FastReport.BG.Gantt
{
    /// <summary>
    /// Task records of a Gantt chart and the names of the resources their Index values refer to.
    /// </summary>
    public class GanttDataSource
    {
        private IEnumerable<GanttRecord> records = new List<GanttRecord>();
        private Dictionary<string, int> resourceIndexes = new Dictionary<string, int>();

        /// <summary>
        /// Occurs when Records is replaced.
        /// </summary>
        public event EventHandler DataSourceChanged;

        /// <summary>
        /// Gets or sets the task records; setting them makes the charts reload their nodes.
        /// </summary>
        public IEnumerable<GanttRecord> Records
        {
            get { return records; }
            set
            {
                records = value ?? new List<GanttRecord>();
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the resource indexes by resource name.
        /// </summary>
        public Dictionary<string, int> ResourceIndexes
        {
            get { return resourceIndexes; }
            set { resourceIndexes = value ?? new Dictionary<string, int>(); }
        }

        /// <summary>
        /// Gets the index of the named resource, adding the name with the next free index when it
        /// is new.
        /// </summary>
        public int GetResourceIndex(string resourceName)
        {
            if (!resourceIndexes.TryGetValue(resourceName, out int index))
            {
                index = resourceIndexes.Count;
                resourceIndexes.Add(resourceName, index);
            }
            return index;
        }
    }
}
