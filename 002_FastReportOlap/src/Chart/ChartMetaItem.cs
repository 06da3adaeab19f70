/*
 * Defines chart toolbar items, each reading or writing a property of the Chart held by the
 * ChartToolbar it receives. The base class enables an item only when that chart and its Slice
 * exist. StyleToolbarItem is a drop-down whose sub-item position doubles as the SeriesType value.
 * The other items toggle Frozen or the marks style, or open ChartEditorForm for the data settings.
 */
using System.Windows.Forms;
using FastReport.Olap.Utils;
using FastReport.Olap.Chart.TeeChart.Chart.Styles;
using FastReport.Olap.Forms;
using FastReport.Olap.Types;
using FastReport.Olap.Controls;

namespace FastReport.Olap.Chart
{
    /// <summary>
    /// Represents the base chart metaitem.
    /// </summary>
    public class ChartMetaItem : MetaItem
    {
		/// <inheritdoc/>
        public override bool GetEnabled(Toolbar toolbar)
        {
            ChartToolbar tb = toolbar as ChartToolbar;
            return tb.Chart != null && tb.Chart.Slice != null;
        }
    }

    internal class StyleToolbarItem : ChartMetaItem
    {
        /// <summary>
        /// Position i here corresponds to SeriesType value i, and menuImage holds the matching icon
        /// at the same position.
        /// </summary>
        private static string[] menuStr = {
            "Strings,sChartStyleBar", 
            "Strings,sChartStyleLine", 
            "Strings,sChartStylePoint", 
            "Strings,sChartStyleArea", 
            "Strings,sChartStylePie", 
            "Strings,sChartStyleHorizBar" 
        };
        
        private static int[] menuImage = {
            7, 8, 9, 10, 11, 13
        };

        #region Public Methods
        public override string Tooltip
        {
            get { return Res.Get("Strings,sChartStyle"); }
        }

        /// <summary>
        /// Finds the child's position in subItems and reports it checked when it equals the current
        /// SeriesType; a child not in the list gets index -1.
        /// </summary>
        public override bool GetChildChecked(Toolbar toolbar, MetaItem child)
        {
            ChartToolbar tb = toolbar as ChartToolbar;
            int index = -1;
            for (int i = 0; i < subItems.Count; i++)
            {
                if (child == subItems[i])
                {
                    index = i;
                    break;
                }
            }
            return (int)tb.Chart.SeriesType == index;
        }

        /// <summary>
        /// Clicking the fifth entry, for example, sets SeriesType 4 and gives the parent button
        /// image 11, so the button shows the current style.
        /// </summary>
        public override void DoChildClick(Toolbar toolbar, MetaItem child)
        {
            ChartToolbar tb = toolbar as ChartToolbar;
            int index = -1;
            for (int i = 0; i < subItems.Count; i++)
            {
                if (child == subItems[i])
                {
                    index = i;
                    break;
                }
            }
            tb.Chart.SeriesType = (SeriesType)index;
            child.Parent.ImageIndex = menuImage[index];
        }
		#endregion Public Methods

        public StyleToolbarItem()
        {
            Options = ItemOption.Drop | ItemOption.SubItems;
            // Image 7 is menuImage[0], shown until a style is picked.
            ImageIndex = 7;
            for (int i = 0; i < menuStr.Length; i++)
                AddSubItem(new MetaItem(Res.Get(menuStr[i]), ItemOption.None, this, menuImage[i], "", null));
        }
    }

    internal class FrozenToolbarItem : ChartMetaItem
    {
        #region Public Methods
        public override int ImageIndex
        {
            get { return 5; }
        }

        public override string Tooltip
        {
            get { return Res.Get("Strings,sChartFrozen"); }
        }

        public override ItemOption Options
        {
            get { return ItemOption.Check | ItemOption.Drop; }
        }

        public override bool GetChecked(Toolbar toolbar)
        {
            // DoClick flips this same flag, so the checked state tracks it.
            return ((ChartToolbar)toolbar).Chart.Frozen;
        }

        public override void DoClick(Toolbar toolbar)
        {
            ((ChartToolbar)toolbar).Chart.Frozen = !((ChartToolbar)toolbar).Chart.Frozen;
        }
		#endregion Public Methods
    }

    internal class DataPropertyToolbarItem : ChartMetaItem
    {
        #region Public Methods
        public override int ImageIndex
        {
            get { return 6; }
        }

        public override string Tooltip
        {
            get { return Res.Get("Strings,sChartDataProperty"); }
        }

        /// <summary>
        /// In real-time mode the form has already written each edit, so OK matters only for
        /// deferred edits, which UpdateChart applies. The form is disposed after either result.
        /// </summary>
        public override void DoClick(Toolbar toolbar)
        {
            ChartEditorForm dlg = new ChartEditorForm();
            dlg.Chart = ((ChartToolbar)toolbar).Chart;
            if (dlg.ShowDialog() == DialogResult.OK)
                dlg.UpdateChart();
            dlg.Dispose();
        }
		#endregion Public Methods
    }

    internal class MarksToolbarItem : ChartMetaItem
    {
        #region Public Methods
        public override int ImageIndex
        {
            get { return 3; }
        }

        public override string Tooltip
        {
            get { return Res.Get("Strings,sChartMarks"); }
        }

        public override ItemOption Options
        {
            get { return ItemOption.Check; }
        }

        public override bool GetChecked(Toolbar toolbar)
        {
            return ((ChartToolbar)toolbar).Chart.MarksShowStyle == MarksShowStyle.Always;
        }

        /// <summary>
        /// When marks are Always this stores enum value 0, otherwise value 1; GetChecked counts
        /// only Always as checked.
        /// </summary>
        public override void DoClick(Toolbar toolbar)
        {
            ((ChartToolbar)toolbar).Chart.MarksShowStyle = (MarksShowStyle)((((ChartToolbar)toolbar).Chart.MarksShowStyle == MarksShowStyle.Always) ? 0 : 1);
        }
		#endregion Public Methods
    }
}
