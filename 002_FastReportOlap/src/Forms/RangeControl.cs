/*
 * Edits a Range filter through one row of controls: a compare-object list, a condition list, text
 * or date boxes for a low and a high bound, an "and" label and an ignore-case box. Assigning Range
 * subscribes to its Changed event and loads its state. RangeChanged selects the compare object,
 * which rebuilds the condition list, which then sets which editors are visible and fills them. The
 * inUpdate flag keeps the condition handler from writing back while its list is rebuilt, and the
 * editor handlers write user input back to the range between BeginUpdate and EndUpdate.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FastReport.Olap.Utils;
using FastReport.Olap.Types;

namespace FastReport.Olap.Forms
{
    [ToolboxItem(false)]
    public class RangeControl : UserControl
    {
        private Range range;
        /// <summary>
        /// Set while cbCondition is cleared and refilled, so the SelectedIndexChanged raised by
        /// that refill is ignored and no intermediate index is written to the range.
        /// </summary>
        private bool inUpdate;

        private IContainer components = null;
        private FlowLayoutPanel flowLayoutPanel1;
        private ComboBox cbCompareObject;
        private ComboBox cbCondition;
        private TextBox edRangeLow;
        private Label lblAnd;
        private TextBox edRangeHigh;
        private DateTimePicker edDateRangeLow;
        private DateTimePicker edDateRangeHigh;
        private CheckBox cbIgnoreCase;

        public RangeControl()
        {
            InitializeComponent();
            Localize();
        }

        /// <summary>
        /// Items are added in enum order, so an item's index equals the enum value as an int; the
        /// selection code relies on this. The list is cleared first, so a second call does not
        /// duplicate items.
        /// </summary>
        public void Localize()
        {
            lblAnd.Text = Res.Get("Strings,sAnd");
            cbCompareObject.Items.Clear();
            foreach (RangeCompareObject compareType in Enum.GetValues(typeof(RangeCompareObject)))
            {
                cbCompareObject.Items.Add(Res.Get(Range.CompareObjectStr[Convert.ToInt32(compareType)]));
            }
            cbIgnoreCase.Text = Res.Get("Strings,sIgnoreCase");
        }

        public Range Range
        {
            get { return range; }
            // The old range is unhooked before the new one is hooked, so only the current range's
            // changes reach this control. The direct RangeChanged call loads the new values at
            // once. Assigning the same range again does nothing; assigning null unhooks but leaves
            // the controls as they were.
            set
            {
                if (range != value)
                {
                    if (range != null)
                        range.Changed -= RangeChanged;
                    range = value;
                    if (range != null)
                    {
                        range.Changed += RangeChanged;
                        RangeChanged(range, null);
                    }
                }
            }
        }

        private void RangeChanged(object sender, EventArgs e)
        {
            if (range != null)
                cbCompareObject.SelectedIndex = Convert.ToInt32(range.CompareObject);
            else
                cbCompareObject.SelectedIndex = -1;
            // Called directly because setting SelectedIndex to its current value raises no
            // SelectedIndexChanged, and the condition list must still be rebuilt.
            cbCompareObject_SelectedIndexChanged(null, null);
        }

        private void cbCompareObject_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (inUpdate)
                return;
            inUpdate = true;
            cbCondition.Items.Clear();
            if (range != null)
            {
                // The index maps straight back to the enum because Localize filled the list in
                // enum order; for example, index 2 becomes the enum value 2.
                range.CompareObject = (RangeCompareObject)cbCompareObject.SelectedIndex;
                switch (range.CompareObject) 
                {
                    case RangeCompareObject.Value:
                    case RangeCompareObject.Date:
                        foreach (RangeValueCondition valueCondition in Enum.GetValues(typeof(RangeValueCondition)))
                        {
                            cbCondition.Items.Add(Res.Get(Range.ValueConditionStr[Convert.ToInt32(valueCondition)]));
                        }
                        // The stored condition is selected while inUpdate is set, so its event is
                        // ignored; the explicit call below applies it to the editors.
                        cbCondition.SelectedIndex = Convert.ToInt32(range.ValueCondition);
                        cbCondition.Visible = true;
                        break;

                    case RangeCompareObject.Text:
                        foreach (RangeTextCondition textCondition in Enum.GetValues(typeof(RangeTextCondition)))
                        {
                            cbCondition.Items.Add(Res.Get(Range.TextConditionStr[Convert.ToInt32(textCondition)]));
                        }
                        cbCondition.SelectedIndex = Convert.ToInt32(range.TextCondition);
                        cbCondition.Visible = true;
                        break;

                    case RangeCompareObject.None:
                    default:
                        cbCondition.Visible = false;
                        break;
                }

            }
            inUpdate = false;
            // Runs after inUpdate is cleared so that the editors match the condition just
            // selected.
            cbCondition_SelectedIndexChanged(null, null);
        }

        private void cbCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (inUpdate || range == null)
                return;
            // Only Value, Date and Text have editors; any other compare object hides all of them
            // in the else branch.
            if (range.CompareObject == RangeCompareObject.Value
                || range.CompareObject == RangeCompareObject.Date
                || range.CompareObject == RangeCompareObject.Text)
            {
                switch (range.CompareObject)
                {
                    case RangeCompareObject.Value:
                        range.ValueCondition = (RangeValueCondition)cbCondition.SelectedIndex;
                        edDateRangeLow.Visible = false;
                        edDateRangeHigh.Visible = false;
                        edRangeLow.Visible = true;
                        // The box is filled from the range only while it is empty, so text being
                        // typed is not overwritten when the condition changes.
                        if (edRangeLow.Text == "" && range.LowRange != (string)null)
                            edRangeLow.Text = (string)range.LowRange;
                        // The second box and the "and" label appear only for Between or Beyond;
                        // any other condition shows just the low box.
                        edRangeHigh.Visible = range.ValueCondition == RangeValueCondition.Between
                            || range.ValueCondition == RangeValueCondition.Beyond;
                        lblAnd.Visible = range.ValueCondition == RangeValueCondition.Between
                            || range.ValueCondition == RangeValueCondition.Beyond;
                        if (edRangeHigh.Text == "" && Range.HighRange != (string)null)
                            edRangeHigh.Text = (string)range.HighRange;
                        cbIgnoreCase.Visible = false;
                        break;

                    case RangeCompareObject.Date:
                        range.ValueCondition = (RangeValueCondition)cbCondition.SelectedIndex;
                        edRangeLow.Visible = false;
                        edRangeHigh.Visible = false;
                        edDateRangeLow.Visible = true;
                        // A picker with a cleared check box stands for a missing bound; when the
                        // range has none, today's date is shown unchecked.
                        if (range.LowRange != (string)null)
                        {
                            edDateRangeLow.Value = (DateTime)range.LowRange;
                            edDateRangeLow.Checked = true;
                        }
                        else
                        {
                            edDateRangeLow.Value = DateTime.Now;
                            edDateRangeLow.Checked = false;
                        }
                        lblAnd.Visible = range.ValueCondition == RangeValueCondition.Between
                            || range.ValueCondition == RangeValueCondition.Beyond;
                        edDateRangeHigh.Visible = range.ValueCondition == RangeValueCondition.Between
                            || range.ValueCondition == RangeValueCondition.Beyond;
                        if (range.HighRange != (string)null)
                        {
                            edDateRangeHigh.Value = (DateTime)range.HighRange;
                            edDateRangeHigh.Checked = true;
                        }
                        else
                        {
                            edDateRangeHigh.Value = DateTime.Now;
                            edDateRangeHigh.Checked = false;
                        }
                        cbIgnoreCase.Visible = false;
                        break;

                    case RangeCompareObject.Text:
                        // Text comparisons use only the low box, which holds range.Text, together
                        // with the ignore-case box.
                        range.TextCondition = (RangeTextCondition)cbCondition.SelectedIndex;
                        edDateRangeLow.Visible = false;
                        edDateRangeHigh.Visible = false;
                        edRangeLow.Visible = true;
                        edRangeHigh.Visible = false;
                        edRangeLow.Text = range.Text;
                        lblAnd.Visible = false;
                        cbIgnoreCase.Visible = true;
                        cbIgnoreCase.Checked = range.IgnoreCase;
                        break;
                        
                }
            }
            else
            {
                edRangeLow.Visible = false;
                edRangeHigh.Visible = false;
                edDateRangeLow.Visible = false;
                edDateRangeHigh.Visible = false;
                lblAnd.Visible = false;
                cbIgnoreCase.Visible = false;
            }
        }

        private void edRangeLow_TextChanged(object sender, EventArgs e)
        {
            if (range == null)
                return;
            range.BeginUpdate();
            try
            {
                range.LowRange = Convert.ToDouble(edRangeLow.Text);
            }
            catch
            {
                range.LowRange = (string)null;
            }
            range.Text = edRangeLow.Text;
            range.EndUpdate();
        }

        /// <summary>
        /// Same parse for the upper bound, where a rejected value clears HighRange; range.Text is
        /// not touched here.
        /// </summary>
        private void edRangeHigh_TextChanged(object sender, EventArgs e)
        {
            if (range == null)
                return;
            range.BeginUpdate();
            try
            {
                range.HighRange = Convert.ToDouble(edRangeHigh.Text);
            }
            catch
            {
                range.HighRange = (string)null;
            }
            range.EndUpdate();
        }

        /// <summary>
        /// A checked picker supplies its date as the low bound, and an unchecked one clears the
        /// bound.
        /// </summary>
        private void edDateRangeLow_ValueChanged(object sender, EventArgs e)
        {
            if (range == null)
                return;
            range.BeginUpdate();
            try
            {
                if (edDateRangeLow.Checked)
                    range.LowRange = edDateRangeLow.Value;
                else
                    range.LowRange = (string)null;
            }
            catch
            {
                range.LowRange = (string)null;
            }
            range.Text = edRangeLow.Text;
            range.EndUpdate();
        }

        /// <summary>
        /// Mirrors the low-date handler for the upper bound.
        /// </summary>
        private void edDateRangeHigh_ValueChanged(object sender, EventArgs e)
        {
            if (range == null)
                return;
            range.BeginUpdate();
            try
            {
                if (edDateRangeHigh.Checked)
                    range.HighRange = edDateRangeHigh.Value;
                else
                    range.HighRange = (string)null;
            }
            catch
            {
                range.HighRange = (string)null;
            }
            range.EndUpdate();
        }

        private void cbIgnoreCase_CheckedChanged(object sender, EventArgs e)
        {
            if (range == null)
                return;
            range.BeginUpdate();
            range.IgnoreCase = cbIgnoreCase.Checked;
            range.EndUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cbCompareObject = new System.Windows.Forms.ComboBox();
            this.cbCondition = new System.Windows.Forms.ComboBox();
            this.edRangeLow = new System.Windows.Forms.TextBox();
            this.edDateRangeLow = new System.Windows.Forms.DateTimePicker();
            this.lblAnd = new System.Windows.Forms.Label();
            this.edRangeHigh = new System.Windows.Forms.TextBox();
            this.edDateRangeHigh = new System.Windows.Forms.DateTimePicker();
            this.cbIgnoreCase = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.cbCompareObject);
            this.flowLayoutPanel1.Controls.Add(this.cbCondition);
            this.flowLayoutPanel1.Controls.Add(this.edRangeLow);
            this.flowLayoutPanel1.Controls.Add(this.edDateRangeLow);
            this.flowLayoutPanel1.Controls.Add(this.lblAnd);
            this.flowLayoutPanel1.Controls.Add(this.edRangeHigh);
            this.flowLayoutPanel1.Controls.Add(this.edDateRangeHigh);
            this.flowLayoutPanel1.Controls.Add(this.cbIgnoreCase);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(1042, 27);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // cbCompareObject
            // 
            this.cbCompareObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCompareObject.FormattingEnabled = true;
            this.cbCompareObject.Location = new System.Drawing.Point(0, 3);
            this.cbCompareObject.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.cbCompareObject.Name = "cbCompareObject";
            this.cbCompareObject.Size = new System.Drawing.Size(121, 21);
            this.cbCompareObject.TabIndex = 0;
            this.cbCompareObject.SelectedIndexChanged += new System.EventHandler(this.cbCompareObject_SelectedIndexChanged);
            // 
            // cbCondition
            // 
            this.cbCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCondition.FormattingEnabled = true;
            this.cbCondition.Location = new System.Drawing.Point(127, 3);
            this.cbCondition.Name = "cbCondition";
            this.cbCondition.Size = new System.Drawing.Size(121, 21);
            this.cbCondition.TabIndex = 1;
            this.cbCondition.SelectedIndexChanged += new System.EventHandler(this.cbCondition_SelectedIndexChanged);
            // 
            // edRangeLow
            // 
            this.edRangeLow.Location = new System.Drawing.Point(254, 3);
            this.edRangeLow.Name = "edRangeLow";
            this.edRangeLow.Size = new System.Drawing.Size(160, 20);
            this.edRangeLow.TabIndex = 2;
            this.edRangeLow.TextChanged += new System.EventHandler(this.edRangeLow_TextChanged);
            // 
            // edDateRangeLow
            // 
            this.edDateRangeLow.Location = new System.Drawing.Point(420, 3);
            this.edDateRangeLow.Name = "edDateRangeLow";
            this.edDateRangeLow.ShowCheckBox = true;
            this.edDateRangeLow.Size = new System.Drawing.Size(160, 20);
            this.edDateRangeLow.TabIndex = 5;
            this.edDateRangeLow.Visible = false;
            this.edDateRangeLow.ValueChanged += new System.EventHandler(this.edDateRangeLow_ValueChanged);
            // 
            // lblAnd
            // 
            this.lblAnd.AutoSize = true;
            this.lblAnd.Location = new System.Drawing.Point(586, 6);
            this.lblAnd.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lblAnd.Name = "lblAnd";
            this.lblAnd.Size = new System.Drawing.Size(35, 13);
            this.lblAnd.TabIndex = 3;
            this.lblAnd.Text = "label1";
            // 
            // edRangeHigh
            // 
            this.edRangeHigh.Location = new System.Drawing.Point(627, 3);
            this.edRangeHigh.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.edRangeHigh.Name = "edRangeHigh";
            this.edRangeHigh.Size = new System.Drawing.Size(160, 20);
            this.edRangeHigh.TabIndex = 4;
            this.edRangeHigh.TextChanged += new System.EventHandler(this.edRangeHigh_TextChanged);
            // 
            // edDateRangeHigh
            // 
            this.edDateRangeHigh.Location = new System.Drawing.Point(790, 3);
            this.edDateRangeHigh.Name = "edDateRangeHigh";
            this.edDateRangeHigh.ShowCheckBox = true;
            this.edDateRangeHigh.Size = new System.Drawing.Size(160, 20);
            this.edDateRangeHigh.TabIndex = 6;
            this.edDateRangeHigh.ValueChanged += new System.EventHandler(this.edDateRangeHigh_ValueChanged);
            // 
            // cbIgnoreCase
            // 
            this.cbIgnoreCase.AutoSize = true;
            this.cbIgnoreCase.Location = new System.Drawing.Point(956, 5);
            this.cbIgnoreCase.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.cbIgnoreCase.Name = "cbIgnoreCase";
            this.cbIgnoreCase.Size = new System.Drawing.Size(83, 17);
            this.cbIgnoreCase.TabIndex = 7;
            this.cbIgnoreCase.Text = "Ignore Case";
            this.cbIgnoreCase.UseVisualStyleBackColor = true;
            this.cbIgnoreCase.CheckedChanged += new System.EventHandler(this.cbIgnoreCase_CheckedChanged);
            // 
            // RangeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "RangeControl";
            this.Size = new System.Drawing.Size(1042, 27);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
