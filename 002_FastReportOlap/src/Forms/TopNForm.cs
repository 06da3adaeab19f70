/*
 * Shows a modal dialog where the user picks a dimension, a measure, a top type, a count and
 * whether to create "Others". Execute fills the dimension and measure lists from the given
 * container in collection order, preselects entries, and returns true only when the dialog closes
 * with OK. Afterwards, the read-only properties map each selected combo index back to the same
 * container's collections, so they should be read after Execute.
 */
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;
using System;
using System.Windows.Forms;

namespace FastReport.Olap.Forms
{
    /// <summary>
    /// Represents a "TOPN" dialog form.
    /// </summary>
    public partial class TopNForm : BaseDialogForm
    {
        /// <summary>
        /// Set by Execute. Before that, both combos are empty, so Dimension and Measure return null
        /// without touching it.
        /// </summary>
        AxisContainer container;

        public TopNForm()
        {
            SuspendLayout();
            InitializeComponent();
            Localize();
            ResumeLayout(true);
        }

        /// <summary>
        /// Localizes all strings in the form.
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            this.Text = Res.Get("Strings,sShowTopN");
            this.lblDimension.Text = Res.Get("Strings,sDimension") + ":";
            this.lblMeasure.Text = Res.Get("Strings,sMeasure") + ":";
            this.lblShow.Text = Res.Get("Strings,sShow") + ":";
            this.cbCreateOthers.Text = Res.Get("Strings,sCreateOthers");
            // Items are added in topTypeStr order, and the TopType property casts the selected
            // index directly to the enum. So entry i must correspond to TopType value i.
            for (int i = 0; i < Constants.topTypeStr.Length; i++)
            {
                cbTopType.Items.Add(Res.Get(Constants.topTypeStr[i]));
            }
        }

        /// <summary>
        /// Executes the form.
        /// </summary>
        /// <param name="container">A <see cref="FastReport.Olap.Slice.AxisContainer"/>.</param>
        /// <param name="field">A <see cref="FastReport.Olap.Slice.AxisField"/>.</param>
        public bool Execute(AxisContainer container, AxisField field)
        {
            this.container = container;
            
            for (int i=0;i<container.AxisFields.Count;i++)
            {
                this.cbDimension.Items.Add(container.AxisFields.GetAxisFieldByIndex(i).Caption);
            }

            for (int i = 0; i < container.slice.MeasuresContainer.MeasureFields.Count; i++)
            {
                this.cbMeasure.Items.Add(container.slice.MeasuresContainer.MeasureFields.GetMeasureFieldByIndex(i).Caption);
            }

            if (cbDimension.Items.Count > 0)
                cbDimension.SelectedIndex = container.AxisFields.IndexOf(field);
            if (cbMeasure.Items.Count > 0)
                cbMeasure.SelectedIndex = 0;
            // Safe to select index 0 because Localize, run from the constructor, has already
            // filled cbTopType.
            cbTopType.SelectedIndex = 0;
            return this.ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Gets a selected dimension.
        /// </summary>
        public AxisField Dimension
        {
            get
            {
                if (cbDimension.SelectedIndex < 0)
                {
                    return null;
                }
                // Works because cbDimension item i was added from axis field i in Execute.
                return container.AxisFields.GetAxisFieldByIndex(cbDimension.SelectedIndex);
            }
        }

        /// <summary>
        /// Gets a selected measure.
        /// </summary>
        public MeasureField Measure
        {
            get
            {
                if (cbMeasure.SelectedIndex < 0)
                {
                    return null;
                }
                return container.slice.MeasuresContainer.MeasureFields.GetMeasureFieldByIndex(cbMeasure.SelectedIndex);
            }
        }

        /// <summary>
        /// Gets a selected TopType.
        /// </summary>
        public TopType TopType
        {
            get { return (TopType)cbTopType.SelectedIndex; }
        }

        /// <summary>
        /// Gets a selected TopCount.
        /// </summary>
        public int TopCount
        {
            // The designer sets the default to 5 and no bounds or decimal places. So the
            // NumericUpDown defaults apply: 0 to 100, with no decimal places.
            get { return (int)udTopCount.Value; }
        }

        /// <summary>
        /// Gets a value that determines whether we create the "Others".
        /// </summary>
        public bool CreateOthers
        {
            get { return cbCreateOthers.Checked; }
        }
    }
}
