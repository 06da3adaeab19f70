/*
 * Edits one axis of an OLAP slice: axis layout, sort mode, zero hiding, grand total position, a
 * calculation for the additional grand total, and a set of extra aggregate totals. The constructor
 * builds the controls and fills each list with localized entries. Execute then copies the axis
 * values into the controls, shows the dialog modally, and writes the values back only when OK is
 * pressed. Edit is the static entry point that also chooses the starting tab. Combo box indexes
 * are cast straight to and from enum values, so list order must follow enum order.
 */
using FastReport.Olap.Code.Editor;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;
using System;
using System.Windows.Forms;

namespace FastReport.Olap.Forms
{
    /// <summary>
    /// Axis editor form class
    /// </summary>
    public class AxisEditorForm : BaseDialogForm
    {
        /// <summary>
        /// Taken from the edited axis in the constructor; it is also the slice that the calculation
        /// editor receives.
        /// </summary>
        private Slice.Slice slice;
        private AxisContainer axis;

        #region Private Fields
        /// <summary>
        /// Resource keys for the total position list; index i is cast to TotalPosition, so this
        /// order must match that enum.
        /// </summary>
        private static string[] totalStr = new string[] { "Strings,sBefore", "Strings,sAfter", "Strings,sHide" };
        /// <summary>
        /// Resource keys for the sort list; the selected index is cast to AxisSortType, so this
        /// order must match that enum.
        /// </summary>
        private static string[] sortStr = new string[] { "Strings,sSortByValues", "Strings,sSortByTotals", "Strings,sSortByYSelection" };

        /// <summary>
        /// Resource keys for the axis type list; the selected index is cast to AxisType.
        /// </summary>
        private static string[] axisStr = new string[] { "Strings,sStandard", "Strings,sTreeLike" };

        #endregion  // Private Fields

        #region Constructor
        /// <summary>
        /// Axis editor form constructor
        /// </summary>
        /// <param name="axis">AxisContainer to edit</param>
        public AxisEditorForm(AxisContainer axis)
        {
            this.slice = axis.slice;
            this.axis = axis;

            SuspendLayout();

            InitializeComponent();

            // Runs after InitializeComponent because it fills controls created there, and before
            // SetupPages, which can only select indexes once the items exist.
            Localize();

            ResumeLayout(true);
        }
        #endregion  // Constructor
        #region Public Methods
        /// <summary>
        /// Localize all controls
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            Text = Res.Get("Strings,sAxisEditor");
            pgGeneral.Text = Res.Get("Strings,sGeneral");
            lblAxisType.Text = Res.Get("Strings,sAxisType") + ":";
            for (int i = 0; i < axisStr.Length; i++)
                cbAxisType.Items.Add(Res.Get(axisStr[i]));

            lblCalculation.Text = Res.Get("Strings,sCalculation") + ":";
            lblTotalPosition.Text = Res.Get("Strings,sTotalPosition") + ":";
            for (int i = 0; i < totalStr.Length; i++)
                cbTotalPosition.Items.Add(Res.Get(totalStr[i]));

            // Reference comparison: only the slice's X axis gets column captions, and any other
            // axis is labelled as a row axis.
            if (Axis == Slice.XAxisContainer)
            {
                lblSortType.Text = Res.Get("Strings,sColSort") + ":";
                cbHideZeros.Text = Res.Get("Strings,sHideColZeros");
            }
            else
            {
                lblSortType.Text = Res.Get("Strings,sRowSort")+ ":";
                cbHideZeros.Text = Res.Get("Strings,sHideRowZeros");
            }
            
            for (int i = 0; i < sortStr.Length; i++)
            {
                cbSortType.Items.Add(Res.Get(sortStr[i]));
            }

            lblAdditionalTotals.Text = Res.Get("Strings,sAdditionalTotals") + ":";
            // Starts at 1, so list item k shows aggregateStr[k + 1]; SetupPages and Apply shift by
            // one to match.
            for (int i = 1; i < Constants.aggregateStr.Length; i++)
            {
                clbAdditionalTotals.Items.Add(Res.Get(Constants.aggregateStr[i]));
            }

        }

        /// <summary>
        /// Fill all controls 
        /// </summary>
        private void SetupPages()
        {
            // Enum values serve directly as list indexes, for example AxisType 1 selects the
            // second entry.
            cbAxisType.SelectedIndex = Convert.ToInt32(Axis.AxisType);
            cbSortType.SelectedIndex = Convert.ToInt32(Axis.AxisSortType);

            // The same check box edits HideColZeros for the X axis and HideRowZeros for any other
            // axis.
            cbHideZeros.Checked = Axis == Slice.XAxisContainer ? Slice.HideColZeros : Slice.HideRowZeros;
            cbTotalPosition.SelectedIndex = Convert.ToInt32(Axis.GrandTotalPosition);
            // Gives the calculation editor the slice and delegate type before loading the axis's
            // current expression.
            cbTotalEvent.Slice = slice;
            cbTotalEvent.EventHandler = typeof(CalculateMeasureEventHandler);
            cbTotalEvent.Value = Axis.CalculateAdditionalGrandTotalEvent;


            for (int i = 0; i < Axis.AdditionalGrandTotalFunctions.Count; i++)
            {
                // Function value minus one gives the list index, so a function with value 3 checks
                // item 2.
                clbAdditionalTotals.SetItemChecked(Convert.ToInt32(Axis.AdditionalGrandTotalFunctions[i]) - 1, true);
            }

        }

        /// <summary>
        /// Save changes 
        /// </summary>
        private void Apply()
        {
            // Reverses the index mapping from SetupPages by casting the selected index back to the
            // enum.
            Axis.AxisType = (AxisType)cbAxisType.SelectedIndex;
            Axis.AxisSortType = (AxisSortType)cbSortType.SelectedIndex;

            if (Axis == Slice.XAxisContainer)
                Slice.HideColZeros = cbHideZeros.Checked;
            else
                Slice.HideRowZeros = cbHideZeros.Checked;

            Axis.GrandTotalPosition = (TotalPosition)cbTotalPosition.SelectedIndex;
            Axis.CalculateAdditionalGrandTotalEvent = cbTotalEvent.Value;

            // Clearing first means functions the user unchecked are removed; the list is rebuilt
            // in ascending index order.
            Axis.AdditionalGrandTotalFunctions.Clear();
            for (int i = 0; i < clbAdditionalTotals.CheckedIndices.Count; i++)
            {
                // Index plus one restores the function value, so checked item 0 becomes
                // AggregateFunction 1.
                Axis.AdditionalGrandTotalFunctions.Add((AggregateFunction)(clbAdditionalTotals.CheckedIndices[i] + 1));
            }
        }
        #endregion // Public Methods

        #region Properties

        /// <summary>
        /// Gets or sets Slice of this <see cref="FastReport.Olap"/> AxisEditorForm dialog
        /// </summary>
        public Slice.Slice Slice { get { return slice; } set { slice = value; } }

        /// <summary>
        /// Gets or sets <see cref="FastReport.Olap.Slice"/> AxisContainer of this <see cref="FastReport.Olap"/> AxisEditorForm dialog
        /// </summary>
        public AxisContainer Axis { get { return axis; } set { axis = value; } }
        #endregion // Properties
        /// <summary>
        /// Create form and show it 
        /// </summary>
        /// <param name="axis">AxisContainer to edit</param>
        
        /// <param name="tabIndex">Index of the tab with a specific setting group </param>
        public static bool Edit(AxisContainer axis, int tabIndex = 0)
        {
            AxisEditorForm form = new AxisEditorForm(axis);
            // Selects the starting tab before the dialog is shown.
            form.tabControl1.SelectedIndex = tabIndex;
            return form.Execute();
        }

        /// <summary>
        /// Show form
        /// </summary>
        public bool Execute()
        {
            // Controls are refilled from the axis on every call, so they show its current state.
            SetupPages();
            bool result = ShowDialog() == DialogResult.OK;
            // Changes are written only on OK; Cancel leaves the axis and slice unchanged.
            if (result)
                Apply();
            return result;
        }

        #region Designer Generated Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container only when managed disposal is requested and the
            // container exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.pgGeneral = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cbTotalPosition = new System.Windows.Forms.ComboBox();
            this.lblTotalPosition = new System.Windows.Forms.Label();
            this.cbAxisType = new System.Windows.Forms.ComboBox();
            this.lblAdditionalTotals = new System.Windows.Forms.Label();
            this.cbSortType = new System.Windows.Forms.ComboBox();
            this.lblSortType = new System.Windows.Forms.Label();
            this.lblAxisType = new System.Windows.Forms.Label();
            this.lblCalculation = new System.Windows.Forms.Label();
            this.cbHideZeros = new System.Windows.Forms.CheckBox();
            this.clbAdditionalTotals = new System.Windows.Forms.CheckedListBox();
            this.cbTotalEvent = new FastReport.Olap.Code.Editor.CalculationEditor();
            this.tabControl1.SuspendLayout();
            this.pgGeneral.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(273, 336);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(195, 336);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.pgGeneral);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl1.Location = new System.Drawing.Point(7, 7);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(341, 323);
            this.tabControl1.TabIndex = 5;
            // 
            // pgGeneral
            // 
            this.pgGeneral.Controls.Add(this.tableLayoutPanel1);
            this.pgGeneral.Location = new System.Drawing.Point(4, 22);
            this.pgGeneral.Name = "pgGeneral";
            this.pgGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.pgGeneral.Size = new System.Drawing.Size(333, 297);
            this.pgGeneral.TabIndex = 0;
            this.pgGeneral.Text = "General";
            this.pgGeneral.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel1.Controls.Add(this.cbTotalPosition, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblTotalPosition, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.cbAxisType, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblAdditionalTotals, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.cbSortType, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblSortType, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblAxisType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblCalculation, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.cbHideZeros, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.clbAdditionalTotals, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.cbTotalEvent, 1, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(327, 291);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // cbTotalPosition
            // 
            this.cbTotalPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbTotalPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTotalPosition.FormattingEnabled = true;
            this.cbTotalPosition.Location = new System.Drawing.Point(133, 83);
            this.cbTotalPosition.Name = "cbTotalPosition";
            this.cbTotalPosition.Size = new System.Drawing.Size(191, 21);
            this.cbTotalPosition.TabIndex = 22;
            // 
            // lblTotalPosition
            // 
            this.lblTotalPosition.AutoSize = true;
            this.lblTotalPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTotalPosition.Location = new System.Drawing.Point(3, 80);
            this.lblTotalPosition.Name = "lblTotalPosition";
            this.lblTotalPosition.Size = new System.Drawing.Size(124, 27);
            this.lblTotalPosition.TabIndex = 21;
            this.lblTotalPosition.Text = "lblTotalPosition";
            this.lblTotalPosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbAxisType
            // 
            this.cbAxisType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbAxisType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAxisType.FormattingEnabled = true;
            this.cbAxisType.Location = new System.Drawing.Point(133, 3);
            this.cbAxisType.Name = "cbAxisType";
            this.cbAxisType.Size = new System.Drawing.Size(191, 21);
            this.cbAxisType.TabIndex = 20;
            // 
            // lblAdditionalTotals
            // 
            this.lblAdditionalTotals.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblAdditionalTotals, 2);
            this.lblAdditionalTotals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAdditionalTotals.Location = new System.Drawing.Point(3, 134);
            this.lblAdditionalTotals.Name = "lblAdditionalTotals";
            this.lblAdditionalTotals.Size = new System.Drawing.Size(321, 13);
            this.lblAdditionalTotals.TabIndex = 18;
            this.lblAdditionalTotals.Text = "lblAdditionalTotals";
            this.lblAdditionalTotals.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbSortType
            // 
            this.cbSortType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbSortType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSortType.FormattingEnabled = true;
            this.cbSortType.Location = new System.Drawing.Point(133, 30);
            this.cbSortType.Name = "cbSortType";
            this.cbSortType.Size = new System.Drawing.Size(191, 21);
            this.cbSortType.TabIndex = 17;
            // 
            // lblSortType
            // 
            this.lblSortType.AutoSize = true;
            this.lblSortType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSortType.Location = new System.Drawing.Point(3, 27);
            this.lblSortType.Name = "lblSortType";
            this.lblSortType.Size = new System.Drawing.Size(124, 27);
            this.lblSortType.TabIndex = 16;
            this.lblSortType.Text = "lblSortType";
            this.lblSortType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAxisType
            // 
            this.lblAxisType.AutoSize = true;
            this.lblAxisType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAxisType.Location = new System.Drawing.Point(3, 0);
            this.lblAxisType.Name = "lblAxisType";
            this.lblAxisType.Size = new System.Drawing.Size(124, 27);
            this.lblAxisType.TabIndex = 0;
            this.lblAxisType.Text = "lblAxisType";
            this.lblAxisType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCalculation
            // 
            this.lblCalculation.AutoSize = true;
            this.lblCalculation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCalculation.Location = new System.Drawing.Point(3, 107);
            this.lblCalculation.Name = "lblCalculation";
            this.lblCalculation.Size = new System.Drawing.Size(124, 27);
            this.lblCalculation.TabIndex = 10;
            this.lblCalculation.Text = "lblCalculation";
            this.lblCalculation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbHideZeros
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.cbHideZeros, 2);
            this.cbHideZeros.Location = new System.Drawing.Point(3, 57);
            this.cbHideZeros.Name = "cbHideZeros";
            this.cbHideZeros.Size = new System.Drawing.Size(321, 20);
            this.cbHideZeros.TabIndex = 13;
            this.cbHideZeros.Text = "cbHideZeros";
            this.cbHideZeros.UseVisualStyleBackColor = true;
            // 
            // clbAdditionalTotals
            // 
            this.clbAdditionalTotals.CheckOnClick = true;
            this.tableLayoutPanel1.SetColumnSpan(this.clbAdditionalTotals, 2);
            this.clbAdditionalTotals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbAdditionalTotals.FormattingEnabled = true;
            this.clbAdditionalTotals.Location = new System.Drawing.Point(3, 150);
            this.clbAdditionalTotals.Name = "clbAdditionalTotals";
            this.clbAdditionalTotals.Size = new System.Drawing.Size(321, 140);
            this.clbAdditionalTotals.TabIndex = 19;
            // 
            // cbTotalEvent
            // 
            this.cbTotalEvent.AllowTypeChange = true;
            this.cbTotalEvent.CalculationType = FastReport.Olap.Code.Editor.CalculationType.Expression;
            this.cbTotalEvent.EmptyPrefix = "Axis";
            this.cbTotalEvent.EventHandler = null;
            this.cbTotalEvent.Location = new System.Drawing.Point(133, 110);
            this.cbTotalEvent.Name = "cbTotalEvent";
            this.cbTotalEvent.ObjectName = "";
            this.cbTotalEvent.Size = new System.Drawing.Size(191, 42);
            this.cbTotalEvent.Slice = null;
            this.cbTotalEvent.TabIndex = 23;
            this.cbTotalEvent.UseFields = false;
            this.cbTotalEvent.Value = "";
            // 
            // AxisEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(355, 366);
            this.Controls.Add(this.tabControl1);
            this.Name = "AxisEditorForm";
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.tabControl1.ResumeLayout(false);
            this.pgGeneral.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage pgGeneral;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblAxisType;
        private System.Windows.Forms.Label lblCalculation;
        private System.Windows.Forms.ComboBox cbSortType;
        private System.Windows.Forms.Label lblSortType;
        private System.Windows.Forms.CheckBox cbHideZeros;
        private System.Windows.Forms.Label lblAdditionalTotals;
        private System.Windows.Forms.CheckedListBox clbAdditionalTotals;
        private System.Windows.Forms.ComboBox cbAxisType;
        private System.Windows.Forms.Label lblTotalPosition;
        private System.Windows.Forms.ComboBox cbTotalPosition;
        private CalculationEditor cbTotalEvent;
        #endregion
    }
}
