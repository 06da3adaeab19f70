using System.Collections.Generic;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
    /// <summary>
    /// The charts bound to a slice, kept in its schema when <see cref="Types.SliceSaveExtras.Charts"/> is asked. This part
    /// of the slice belongs to the WinForms library: the engine alone has no charts.
    /// </summary>
    public partial class Slice
    {
        internal readonly List<Chart.Chart> charts = new List<Chart.Chart>();

        partial void SaveCharts(XmlItem item)
        {
            foreach (Chart.Chart chart in charts)
                chart.Save(item.Add("CHART"));
        }

        // The saved settings go to the charts bound to the slice in the order they were saved.
        partial void LoadCharts(XmlItem item)
        {
            for (int i = 0; i < item.Count && i < charts.Count; i++)
                charts[i].Load(item[i]);
        }
    }
}
