using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Format;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Forms
{
    /// <summary>
    /// Edits a measure on four pages: 0 general (caption, aggregate function, base field), 1 display
    /// (alignment, display as), 2 the highlight rules, 3 the display format. The measure changes
    /// only on OK.
    /// </summary>
    public class MeasureEditorForm : BaseDialogForm
    {
        private MeasureField measure;
        // Copies of the measure's rules; they replace its rules on OK.
        private List<CustomHighlight> highlights = new List<CustomHighlight>();
        private TabControl tabControl = new TabControl();
        private TabPage pgGeneral = new TabPage(), pgDisplay = new TabPage(), pgHighlights = new TabPage(), pgFormat = new TabPage();
        private Label lblCaption = new Label(), lblFunction = new Label(), lblBaseField = new Label(), lblAlignment = new Label(),
            lblDisplayAs = new Label(), lblFormat = new Label(), lblSample = new Label();
        private TextBox edCaption = new TextBox(), edFormat = new TextBox();
        private ComboBox cbFunction = new ComboBox(), cbBaseField = new ComboBox(), cbAlignment = new ComboBox();
        private CheckedListBox clbDisplayAs = new CheckedListBox();
        private ListBox lbHighlights = new ListBox();
        private Button btnAdd = new Button(), btnEdit = new Button(), btnDelete = new Button();
        private bool formatValid = true;

        private static string[] alignmentStr = new string[] { "Strings,sLeftJustify", "Strings,sRightJustify", "Strings,sCenter" };
        private static string[] displayAsStr = new string[] { "Strings,sOriginalValue", "Strings,sRowPercentTotal",
            "Strings,sColPercentTotal", "Strings,sRowPercentGroup", "Strings,sColPercentGroup", "Strings,sGrandTotalPercent",
            "Strings,sRowRank", "Strings,sColRank" };

        public MeasureEditorForm(MeasureField measure)
        {
            this.measure = measure;
            SuspendLayout();
            InitializeComponent();
            Localize();
            ResumeLayout(true);
        }

        /// <summary>
        /// Edits the measure starting at the page; true when the dialog closed with OK.
        /// </summary>
        public static bool Edit(MeasureField measure, int page)
        {
            using (MeasureEditorForm form = new MeasureEditorForm(measure))
            {
                form.tabControl.SelectedIndex = page;
                return form.Execute();
            }
        }

        public override void Localize()
        {
            base.Localize();
            Text = Res.Get("Strings,sMeasureEditor");
            pgGeneral.Text = Res.Get("Strings,sGeneral");
            pgDisplay.Text = Res.Get("Strings,sDisplay");
            pgHighlights.Text = Res.Get("Strings,sHighlights");
            pgFormat.Text = Res.Get("Strings,sDisplayFormat");
            lblCaption.Text = Res.Get("Strings,sCaption") + ":";
            lblFunction.Text = Res.Get("Strings,sAggregateFunction") + ":";
            lblBaseField.Text = Res.Get("Strings,sBaseField") + ":";
            lblAlignment.Text = Res.Get("Strings,sAlignment") + ":";
            lblDisplayAs.Text = Res.Get("Strings,sDisplayAs") + ":";
            lblFormat.Text = Res.Get("Strings,sFormatString") + ":";
            btnAdd.Text = Res.Get("Strings,sAdd");
            btnEdit.Text = Res.Get("Strings,sEdit");
            btnDelete.Text = Res.Get("Strings,sDelete");
        }

        /// <summary>
        /// Shows the dialog; on OK writes the pages into the measure.
        /// </summary>
        public bool Execute()
        {
            Slice.Slice slice = measure.slice;
            // Items i of the function list is aggregate i + 1 (None is never offered); a measure
            // without a function counts.
            for (int i = 1; i < Constants.aggregateStr.Length; i++)
                cbFunction.Items.Add(Res.Get(Constants.aggregateStr[i]));
            AggregateFunction function = measure.AggregateFunction == AggregateFunction.None ? AggregateFunction.Count : measure.AggregateFunction;
            cbFunction.SelectedIndex = (int)function - 1;
            // Item 0 is "no field" (a count of records), item i + 1 the slice field i.
            cbBaseField.Items.Add(Res.Get("Strings,sNone"));
            foreach (SliceField f in slice.SliceFields)
                cbBaseField.Items.Add(f.Caption);
            cbBaseField.SelectedIndex = measure.BaseSliceField == null ? 0 : slice.SliceFields.list.IndexOf(measure.BaseSliceField) + 1;
            edCaption.Text = measure.Caption;

            foreach (string s in alignmentStr)
                cbAlignment.Items.Add(Res.Get(s));
            cbAlignment.SelectedIndex = (int)measure.Alignment;
            // Item i is the flag 1 << i of DisplayValueAs.
            for (int i = 0; i < displayAsStr.Length; i++)
                clbDisplayAs.Items.Add(Res.Get(displayAsStr[i]), (measure.DisplayValueAs & (DisplayValueAs)(1 << i)) != 0);

            for (int i = 0; i < measure.Highlights.Count; i++)
                highlights.Add(Copy(measure.Highlights[i]));
            UpdateHighlights();
            edFormat.Text = measure.DisplayFormat;
            edFormat_TextChanged(null, null);

            if (ShowDialog() != DialogResult.OK)
                return false;
            // One rebuild of the slice for all the changes.
            measure.slice.BeginUpdate();
            Apply();
            measure.slice.EndUpdate();
            return true;
        }

        private void Apply()
        {
            Slice.Slice slice = measure.slice;
            measure.AggregateFunction = (AggregateFunction)(cbFunction.SelectedIndex + 1);
            measure.BaseSliceField = cbBaseField.SelectedIndex > 0 ? slice.SliceFields[cbBaseField.SelectedIndex - 1] : null;
            // A new measure takes the caption its constructor would give it.
            measure.Caption = edCaption.Text != "" ? edCaption.Text :
                measure.BaseSliceField != null ? measure.BaseSliceField.Caption : Res.Get(Constants.aggregateStr[(int)measure.AggregateFunction]);
            if (measure.Name == "")
                measure.Name = measure.Caption;
            measure.Alignment = (Alignment)cbAlignment.SelectedIndex;
            DisplayValueAs display = 0;
            foreach (int i in clbDisplayAs.CheckedIndices)
                display |= (DisplayValueAs)(1 << i);
            measure.DisplayValueAs = display == 0 ? DisplayValueAs.OriginalValue : display;
            measure.DisplayFormat = edFormat.Text;

            // The rules go through the measure's own list, which creates them with itself as owner.
            CustomHighlights list = new CustomHighlights(null);
            foreach (CustomHighlight h in highlights)
                list.Add(h);
            XmlItem item = new XmlItem();
            list.Save(item);
            measure.Highlights.Load(item);
        }

        // A rule of the same class, owned by no list, with the settings of the source.
        private static CustomHighlight Copy(CustomHighlight source)
        {
            CustomHighlight result = (CustomHighlight)source.GetType().GetConstructor(new Type[] { typeof(CustomHighlights) }).Invoke(new object[] { null });
            result.Assign(source);
            return result;
        }

        private void UpdateHighlights()
        {
            int index = lbHighlights.SelectedIndex;
            lbHighlights.Items.Clear();
            foreach (CustomHighlight h in highlights)
            {
                // Rules without a text of their own show their caption alone.
                string s = h.ToString();
                lbHighlights.Items.Add(s == h.GetType().ToString() ? h.Caption : h.Caption + ": " + s);
            }
            lbHighlights.SelectedIndex = Math.Min(Math.Max(index, 0), highlights.Count - 1);
            btnEdit.Enabled = btnDelete.Enabled = lbHighlights.SelectedIndex >= 0;
        }

        // Edits the rule in the rule dialog; its result replaces the rule unless the dialog is
        // cancelled, and null adds a rule of the first kind.
        private void EditHighlight(int index)
        {
            using (HighlightRuleForm form = new HighlightRuleForm())
            {
                form.Slice = measure.slice;
                CustomHighlight rule = index < 0 ? form.CreateFirstHighlight(null) : highlights[index];
                CustomHighlight result = form.Execute(rule);
                if (result == rule)
                    return;
                if (index < 0)
                {
                    highlights.Add(Copy(result));
                    index = highlights.Count - 1;
                }
                else
                    highlights[index] = Copy(result);
            }
            UpdateHighlights();
            lbHighlights.SelectedIndex = index;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            EditHighlight(-1);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (lbHighlights.SelectedIndex >= 0)
                EditHighlight(lbHighlights.SelectedIndex);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            highlights.RemoveAt(lbHighlights.SelectedIndex);
            UpdateHighlights();
        }

        private void edFormat_TextChanged(object sender, EventArgs e)
        {
            CustomFormat format = new CustomFormat();
            format.Format = edFormat.Text;
            formatValid = false;
            try
            {
                lblSample.Text = Res.Get("Strings,sExample") + ": " + format.FormatValue(1234.5678);
                formatValid = true;
            }
            catch (FormatException ex)
            {
                lblSample.Text = ex.Message;
            }
        }

        // OK keeps the dialog open, on the display format page, while its sample shows the format
        // as invalid: the measure would fail to format every cell.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && !formatValid)
            {
                e.Cancel = true;
                tabControl.SelectedTab = pgFormat;
            }
            base.OnFormClosing(e);
        }

        private void InitializeComponent()
        {
            tabControl.Location = new Point(7, 7);
            tabControl.Size = new Size(341, 243);
            tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabControl.TabPages.AddRange(new TabPage[] { pgGeneral, pgDisplay, pgHighlights, pgFormat });

            TableLayoutPanel general = NewTable(pgGeneral);
            AddRow(general, lblCaption, edCaption);
            AddRow(general, lblFunction, cbFunction);
            AddRow(general, lblBaseField, cbBaseField);

            TableLayoutPanel display = NewTable(pgDisplay);
            AddRow(display, lblAlignment, cbAlignment);
            AddRow(display, lblDisplayAs, null);
            clbDisplayAs.CheckOnClick = true;
            clbDisplayAs.Height = 130;
            AddRow(display, clbDisplayAs, null);

            // The list fills the page beside a column of buttons.
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
            buttonPanel.Dock = DockStyle.Right;
            buttonPanel.FlowDirection = FlowDirection.TopDown;
            buttonPanel.Width = 95;
            lbHighlights.Dock = DockStyle.Fill;
            lbHighlights.IntegralHeight = false;
            lbHighlights.SelectedIndexChanged += (sender, e) => btnEdit.Enabled = btnDelete.Enabled = lbHighlights.SelectedIndex >= 0;
            lbHighlights.DoubleClick += btnEdit_Click;
            Button[] buttons = { btnAdd, btnEdit, btnDelete };
            EventHandler[] handlers = { btnAdd_Click, btnEdit_Click, btnDelete_Click };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Width = 85;
                buttons[i].Click += handlers[i];
            }
            buttonPanel.Controls.AddRange(buttons);
            pgHighlights.Padding = new Padding(6);
            pgHighlights.Controls.Add(lbHighlights);
            pgHighlights.Controls.Add(buttonPanel);

            TableLayoutPanel format = NewTable(pgFormat);
            AddRow(format, lblFormat, edFormat);
            AddRow(format, lblSample, null);
            edFormat.TextChanged += edFormat_TextChanged;

            ClientSize = new Size(355, 287);
            Controls.Add(tabControl);
        }

        /// <summary>
        /// A two-column table of labels and editors at the top of the page.
        /// </summary>
        internal static TableLayoutPanel NewTable(Control page)
        {
            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Top;
            table.AutoSize = true;
            table.Padding = new Padding(3);
            table.ColumnCount = 2;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            page.Controls.Add(table);
            return table;
        }

        /// <summary>
        /// Adds a row to the table: the label and its editor, or the label alone across both columns.
        /// A combo box becomes a drop-down list; a list keeps its height.
        /// </summary>
        internal static void AddRow(TableLayoutPanel table, Control label, Control editor)
        {
            int row = table.RowCount++;
            table.RowStyles.Add(label is ListBox ? new RowStyle(SizeType.Absolute, label.Height + 6) : new RowStyle(SizeType.AutoSize));
            label.Dock = DockStyle.Fill;
            if (label is Label)
                ((Label)label).TextAlign = ContentAlignment.MiddleLeft;
            table.Controls.Add(label, 0, row);
            if (editor == null)
            {
                table.SetColumnSpan(label, 2);
                return;
            }
            editor.Dock = DockStyle.Fill;
            if (editor is ComboBox)
                ((ComboBox)editor).DropDownStyle = ComboBoxStyle.DropDownList;
            table.Controls.Add(editor, 1, row);
        }
    }
}
