using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FastReport.Olap.Controls;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Chart
{
    /// <summary>
    /// Represents the toolbar of a <see cref="Chart"/>: the series style, frozen, data properties and marks buttons.
    /// </summary>
    public class ChartToolbar : Toolbar
    {
        private Chart chart;

        /// <inheritdoc/>
        internal override ImageList GetImageList()
        {
            return Res.GetImages("chart");
        }

        /// <inheritdoc/>
        public override List<MetaItem> ToolItems
        {
            get
            {
                List<MetaItem> items = new List<MetaItem>();
                items.Add(new StyleToolbarItem());
                items.Add(new FrozenToolbarItem());
                items.Add(new DataPropertyToolbarItem());
                items.Add(new MarksToolbarItem());
                return DoGetMetaItems(items);
            }
        }

        private void chartChange(object sender, EventArgs e)
        {
            UpdateState();
        }

        /// <summary>
        /// Gets or sets the chart the toolbar belongs to.
        /// </summary>
        public Chart Chart
        {
            get { return chart; }
            set
            {
                if (chart != value)
                {
                    if (chart != null)
                        chart.Change -= chartChange;
                    chart = value;
                    if (chart != null)
                        chart.Change += chartChange;
                    UpdateState();
                }
            }
        }
    }
}
