/*
 * A dialog built in the constructor as one tab page of labelled rows. Execute fills the lists,
 * loads the field's current values, shows the dialog modally and, on OK, writes every control back
 * inside one slice update. Edit wraps creation, page choice, Execute and disposal.
 */
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Forms
{
    /// <summary>
    /// Edits an axis field as its menu does: caption, sort direction, totals (position, the
    /// measure's position, additional functions) and alignment. The field changes only on OK.
    /// </summary>
    public class DimensionEditorForm : BaseDialogForm
    {
        /// <summary>
        /// The field is edited in place, and only after OK.
        /// </summary>
        private AxisField field;
        private TabControl tabControl = new TabControl();
        private TabPage pgGeneral = new TabPage();
        private Label lblCaption = new Label(), lblSort = new Label(), lblTotals = new Label(), lblAlignment = new Label(),
            lblAdditionalTotals = new Label();
        private TextBox edCaption = new TextBox();
        private ComboBox cbSort = new ComboBox(), cbTotals = new ComboBox(), cbAlignment = new ComboBox();
        private CheckBox cbFromMeasure = new CheckBox();
        private CheckedListBox clbAdditionalTotals = new CheckedListBox();

        // In the order of SortDirection, TotalPosition and Alignment: the list index is the value.
        private static string[] sortStr = new string[] { "Strings,sNone", "Strings,sAscending", "Strings,sDescending" };
        private static string[] totalStr = new string[] { "Strings,sBefore", "Strings,sAfter", "Strings,sHide" };
        private static string[] alignmentStr = new string[] { "Strings,sLeftJustify", "Strings,sRightJustify", "Strings,sCenter" };

        public DimensionEditorForm(AxisField field)
        {
            this.field = field;
            SuspendLayout();
            tabControl.Location = new Point(7, 7);
            tabControl.Size = new Size(341, 293);
            tabControl.TabPages.Add(pgGeneral);
            TableLayoutPanel table = MeasureEditorForm.NewTable(pgGeneral);
            MeasureEditorForm.AddRow(table, lblCaption, edCaption);
            MeasureEditorForm.AddRow(table, lblSort, cbSort);
            MeasureEditorForm.AddRow(table, lblTotals, cbTotals);
            MeasureEditorForm.AddRow(table, cbFromMeasure, null);
            MeasureEditorForm.AddRow(table, lblAlignment, cbAlignment);
            MeasureEditorForm.AddRow(table, lblAdditionalTotals, null);
            clbAdditionalTotals.CheckOnClick = true;
            clbAdditionalTotals.Height = 100;
            MeasureEditorForm.AddRow(table, clbAdditionalTotals, null);
            ClientSize = new Size(355, 337);
            Controls.Add(tabControl);
            Localize();
            ResumeLayout(true);
        }

        /// <summary>
        /// Edits the field starting at the page (the form has the general page 0 only).
        /// </summary>
        public static void Edit(AxisField field, int page)
        {
            // Disposing the form after Execute releases its controls; by then the field has either
            // been updated or left as it was.
            using (DimensionEditorForm form = new DimensionEditorForm(field))
            {
                form.tabControl.SelectedIndex = page;
                form.Execute();
            }
        }

        public override void Localize()
        {
            base.Localize();
            Text = Res.Get("Strings,sDimensionEditor");
            pgGeneral.Text = Res.Get("Strings,sGeneral");
            lblCaption.Text = Res.Get("Strings,sCaption") + ":";
            lblSort.Text = Res.Get("Strings,sSort") + ":";
            lblTotals.Text = Res.Get("Strings,sTotals") + ":";
            cbFromMeasure.Text = Res.Get("Strings,sFromMeasure");
            lblAlignment.Text = Res.Get("Strings,sAlignment") + ":";
            lblAdditionalTotals.Text = Res.Get("Strings,sAdditionalTotals") + ":";
        }

        /// <summary>
        /// Shows the dialog; on OK writes the controls into the field.
        /// </summary>
        public bool Execute()
        {
            // The lists are filled before SelectedIndex is set below, since an index can only
            // select an item that already exists.
            foreach (string s in sortStr)
                cbSort.Items.Add(Res.Get(s));
            foreach (string s in totalStr)
                cbTotals.Items.Add(Res.Get(s));
            foreach (string s in alignmentStr)
                cbAlignment.Items.Add(Res.Get(s));
            // Item i - 1 is aggregate i, as in the field menu.
            for (int i = 1; i < Constants.aggregateStr.Length; i++)
                clbAdditionalTotals.Items.Add(Res.Get(Constants.aggregateStr[i]), field.AdditionalTotalFunctions.Contains((AggregateFunction)i));
            edCaption.Text = field.Caption;
            cbSort.SelectedIndex = (int)field.SortDirection;
            cbTotals.SelectedIndex = (int)field.TotalPosition;
            cbFromMeasure.Checked = field.UseTotalPositionFromMeasure;
            cbAlignment.SelectedIndex = (int)field.Alignment;
            // A cancelled dialog returns false without touching the field.
            if (ShowDialog() != DialogResult.OK)
                return false;

            // Every assignment sits inside one BeginUpdate/EndUpdate pair on the field's slice.
            field.slice.BeginUpdate();
            field.Caption = edCaption.Text;
            field.SortDirection = (SortDirection)cbSort.SelectedIndex;
            field.TotalPosition = (TotalPosition)cbTotals.SelectedIndex;
            field.UseTotalPositionFromMeasure = cbFromMeasure.Checked;
            field.Alignment = (Alignment)cbAlignment.SelectedIndex;
            // The additional totals are replaced as a whole: cleared, then rebuilt from the
            // checked boxes, where checked index i maps to aggregate i + 1, so index 0 gives
            // aggregate 1. Each box started checked when the field already had that aggregate, and
            // entry 0 of aggregateStr never gets a box.
            field.AdditionalTotalFunctions.Clear();
            foreach (int i in clbAdditionalTotals.CheckedIndices)
                field.AdditionalTotalFunctions.Add((AggregateFunction)(i + 1));
            field.slice.EndUpdate();
            return true;
        }
    }
}
