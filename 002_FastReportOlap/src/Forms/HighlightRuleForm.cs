/*
 * A modal dialog for choosing, editing and applying one highlight rule. The constructor builds an
 * editor and a radio button for every concrete BaseHighlightEditor subclass in the running
 * assembly, sorts them by PreferredIndex, and tags each radio with its sorted position. Checking a
 * radio shows that editor in editorPanel and stores its position in ruleIndex. Execute loads an
 * existing highlight into the controls, shows the dialog, and on OK returns the chosen editor's
 * highlight with the apply-to flags and scan direction taken from the list and combo. Editor
 * layout events queue a deferred resize of the apply-to list.
 */
using FastReport.Olap.Forms.Highlight;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace FastReport.Olap.Forms
{
    public class HighlightRuleForm : BaseDialogForm
    {
        /// <summary>
        /// Rule is a struct, but Radio and Editor are references, so code such as
        /// rules[i].Radio.Tag = i changes the shared control even though rules[i] returns a copy.
        /// </summary>
        struct Rule
        {
            public Type RuleType;
            public RadioButton Radio;
            public BaseHighlightEditor Editor;
        }

        #region InternalClassAndField

        private class RuleComparer : IComparer<Rule>
        {
            public int Compare(Rule x, Rule y)
            {
                // Sorts ascending by PreferredIndex; List.Sort is not stable, so equal indexes
                // keep no fixed order.
                return x.Editor.PreferredIndex.CompareTo(y.Editor.PreferredIndex);
            }
        }

        private Slice.Slice slice;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel contentLayout;
        private GroupBox ruleTypeBox;
        private FlowLayoutPanel btnPanel;
        private Label lblApplyTo;
        private CheckedListBox applyToBox;
        private Panel editorPanel;
        private Label lblDirection;
        private ComboBox cbDirection;

        /// <summary>
        /// A position in this list is what each radio's Tag and ruleIndex hold.
        /// </summary>
        private List<Rule> rules = new List<Rule>();
        /// <summary>
        /// Stays -1 until some radio becomes checked.
        /// </summary>
        private int ruleIndex = -1;
        /// <summary>
        /// Set while FitEditor is queued, so a burst of Layout events queues it only once.
        /// </summary>
        private bool fitPending;

        private static string[] applyToStr = new string[] { "Strings,sToCells", "Strings,sToTotals", "Strings,sToGrandTotal" };
        /// <summary>
        /// Indexed directly by the HighlightScanDirection value, so combo position equals enum
        /// value.
        /// </summary>
        private static string[] ScanDirectionStr = new string[] { "Highlight,Default,Auto", "Highlight,Default,Rows", "Highlight,Default,Columns" };

        #endregion InternalClassAndField

        #region public static methods

        /// <summary>
        /// Every type found here must have a public parameterless constructor, because AddRuleClass
        /// creates it through GetConstructor(Type.EmptyTypes).
        /// </summary>
        public static List<Type> GetCompiledHighlights()
        {
            List<Type> result = new List<Type>();

            Assembly assembly = Assembly.GetExecutingAssembly();
            Type baseType = typeof(BaseHighlightEditor);

            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsClass && !type.IsAbstract && type.IsSubclassOf(baseType))
                    result.Add(type);
            }
            return result;
        }

        #endregion public static methods

        #region public Methods
        /// <summary>
        /// Filled once, when the class is first used, and shared by all instances.
        /// </summary>
        public static List<Type> registeredHighlights = GetCompiledHighlights();

        public HighlightRuleForm()
        {
            this.SuspendLayout();
            InitializeComponent();

            for (int i = 0; i < registeredHighlights.Count; i++)
            {
                AddRuleClass(registeredHighlights[i]);
            }

            // Sorting comes before the tags are set, so each Tag matches the sorted position.
            rules.Sort(new RuleComparer());

            ruleTypeBox.SuspendLayout();
            // Top-docked controls added later are docked first, so adding in reverse places
            // rules[0] at the top and shows the sorted order from top to bottom.
            for (int i = rules.Count - 1; i >= 0; i--)
            {
                rules[i].Radio.Tag = i;
                ruleTypeBox.Controls.Add(rules[i].Radio);
            }
            ruleTypeBox.ResumeLayout();

            // The button panel flows right to left, so Cancel, added first, sits rightmost with OK
            // to its left.
            btnPanel.Controls.Add(btnCancel);
            btnPanel.Controls.Add(btnOk);
            // Localize adds the list and combo items, so each further call would add them again.
            Localize();
            this.ResumeLayout(performLayout: true);
        }

        public override void Localize()
        {
            this.Text = Res.Get("Strings,sHighlightRuleEditor");

            foreach (HighlightApply ha in Enum.GetValues(typeof(HighlightApply)))
            {
                // Each apply item sits at the value shifted right by one: the enum values 1, 2
                // and 4 give list items 0, 1 and 2.
                applyToBox.Items.Add(Res.Get(applyToStr[Convert.ToInt32(ha) >> 1]));
            }

            lblApplyTo.Text = Res.Get("Strings,sApplyTo");

            foreach (HighlightScanDirection sd in Enum.GetValues(typeof(HighlightScanDirection)))
            {
                cbDirection.Items.Add(Res.Get(ScanDirectionStr[Convert.ToInt32(sd)]));
            }
            lblDirection.Text = Res.Get("Highlight,Default,ScanDirection");

            ruleTypeBox.Text = Res.Get("Highlight,Default,RuleType");
            base.Localize();
        }

        /// <summary>
        /// The radio is only created here; the constructor adds it to ruleTypeBox after sorting.
        /// </summary>
        private void AddRuleClass(Type highlightEditor)
        {
            Rule ruleClass;
            ruleClass = new Rule();
            ruleClass.RuleType = highlightEditor;

            ruleClass.Editor = highlightEditor.GetConstructor(Type.EmptyTypes).Invoke(null) as BaseHighlightEditor;
            ruleClass.Editor.Margin = new Padding(7);
            ruleClass.Editor.Dock = DockStyle.Fill;
            ruleClass.Editor.Localize();
            ruleClass.Editor.Layout += EditorLayout;

            ruleClass.Radio = new System.Windows.Forms.RadioButton();
            ruleClass.Radio.AutoSize = true;
            ruleClass.Radio.Padding = new System.Windows.Forms.Padding(3);
            ruleClass.Radio.Dock = System.Windows.Forms.DockStyle.Top;
            ruleClass.Radio.Text = ruleClass.Editor.Caption;
            ruleClass.Radio.CheckedChanged += new EventHandler(RuleCheckedChanged);

            rules.Add(ruleClass);
        }

        /// <summary>
        /// Each run clears the panel, reads the sorted index from the sender's Tag, and gives that
        /// editor the current Slice before showing it. The editor therefore sees any Slice assigned
        /// after construction.
        /// </summary>
        private void RuleCheckedChanged(object sender, EventArgs e)
        {
            this.SuspendLayout();
            editorPanel.SuspendLayout();
            if (editorPanel.Controls.Count > 0)
            {
                editorPanel.Controls.Clear();
            }

            ruleIndex = Convert.ToInt32(((RadioButton)sender).Tag);

            rules[ruleIndex].Editor.Slice = this.Slice;
            editorPanel.Controls.Add(rules[ruleIndex].Editor);
            editorPanel.ResumeLayout();
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Mono's table layout leaves a control that spans rows out of their heights, which would cut
        /// the editor to the rows beside it: the apply-to list, in one of them, takes the rest of the
        /// height that the editor's content needs.
        /// </summary>
        private void EditorLayout(object sender, LayoutEventArgs e)
        {
            // Fitted once the layout in progress is over, as it changes the layout itself.
            if (IsHandleCreated && !fitPending)
            {
                fitPending = true;
                // BeginInvoke needs a window handle, which is why layouts before the handle exists
                // are ignored.
                BeginInvoke(new MethodInvoker(FitEditor));
            }
        }

        private void FitEditor()
        {
            // Cleared first, so a layout caused by this resize can queue another fit.
            fitPending = false;
            Control editor = editorPanel.Controls.Count > 0 ? editorPanel.Controls[0] : null;
            if (editor == null)
                return;
            // For example, a list of height 59, editor content ending at 180 and editor client
            // height 120 give 59 + 180 - 120 = 119. The floor of 40 matches the list's designer
            // MinimumSize.
            int height = Math.Max(applyToBox.Height + ContentBottom(editor) - editor.ClientSize.Height, 40);
            if (height != applyToBox.Height)
                applyToBox.MinimumSize = applyToBox.Size = new Size(applyToBox.Width, height);
        }

        // The lowest bottom of the shown controls inside the control; the heights of containers that
        // size themselves are read from their contents.
        private static int ContentBottom(Control control)
        {
            // For example, one visible child at Top 10 with Height 20 and Margin.Bottom 3 gives
            // 33; a control with no visible children gives 0.
            int bottom = 0;
            foreach (Control c in control.Controls)
                if (c.Visible)
                    bottom = Math.Max(bottom, c.Top + (c.AutoSize && c.Controls.Count > 0 ? ContentBottom(c) : c.Height) + c.Margin.Bottom);
            return bottom;
        }

        /// <summary>
        /// The match needs the exact runtime type, so a subclass of an editor's class selects no
        /// radio. Cancel returns the input rule unchanged. OK returns the editor's Highlight, which
        /// need not be the same object.
        /// </summary>
        public CustomHighlight Execute(CustomHighlight rule)
        {
            for (int i = 0; i < rules.Count; i++)
            {
                if (rules[i].Editor.GetHighlightClass() == rule.GetType())
                {
                    rules[i].Radio.Checked = true;
                    rules[i].Editor.Highlight = (Olap.Highlight.GraphicHighlight)rule;
                }
            }
            foreach (HighlightApply ha in Enum.GetValues(typeof(HighlightApply)))
            {
                // This uses the same shift as Localize, so the flag at value 4 checks item 2. A
                // flag counts as checked when its bit appears anywhere in ApplyTo.
                applyToBox.SetItemChecked(Convert.ToInt32(ha) >> 1, (rule.ApplyTo & ha) != 0);
            }
            // The combo position is the enum value, as Localize filled it in enum order.
            cbDirection.SelectedIndex = Convert.ToInt32(rule.ScanDirection);

            if (ShowDialog() == DialogResult.OK)
            {
                CustomHighlight result = rules[ruleIndex].Editor.Highlight;
                // Starts with no flags and ORs in each checked item; with nothing checked, ApplyTo
                // becomes 0.
                HighlightApply apply = (HighlightApply)0;

                foreach (HighlightApply ha in Enum.GetValues(typeof(HighlightApply)))
                {
                    if (applyToBox.GetItemChecked(Convert.ToInt32(ha) >> 1))
                    {
                        apply |= ha;
                    }
                }
                result.ApplyTo = apply;
                result.ScanDirection = (HighlightScanDirection)cbDirection.SelectedIndex;
                return result;
            }

            return rule;
        }

        /// <summary>
        /// Uses the rule with the lowest PreferredIndex. Returns null when there are no editors or
        /// the editor reports no class. The highlight class needs a constructor taking
        /// CustomHighlights.
        /// </summary>
        public CustomHighlight CreateFirstHighlight(CustomHighlights owner)
        {
            if (rules.Count == 0)
                return null;

            Type ht = rules[0].Editor.GetHighlightClass();

            if (ht == null)
                return null;

            return ht.GetConstructor(new Type[] { typeof(CustomHighlights) }).Invoke(new object[] { owner }) as CustomHighlight;
        }

        #endregion Public Methods

        #region Properties

        /// <summary>
        /// Only handed to an editor when its radio is checked, so it is set before Execute.
        /// </summary>
        public Slice.Slice Slice
        {
            get { return slice; }
            set { slice = value; }
        }
        #endregion Properties

        #region protected methods + Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid puts ruleTypeBox across both columns in row 0 and editorPanel in column 0 over
        /// rows 1 to 4. The right column holds the apply-to label and list, the direction label and
        /// combo, and the buttons in row 5.
        /// </summary>
        private void InitializeComponent()
        {
            contentLayout = new TableLayoutPanel();
            cbDirection = new ComboBox();
            editorPanel = new Panel();
            applyToBox = new CheckedListBox();
            ruleTypeBox = new GroupBox();
            lblApplyTo = new Label();
            lblDirection = new Label();
            btnPanel = new FlowLayoutPanel();
            contentLayout.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(299, 164);
            btnCancel.Margin = new Padding(7, 7, 0, 0);
            // 
            // btnOk
            // 
            btnOk.Location = new Point(221, 164);
            btnOk.Margin = new Padding(0, 7, 0, 0);
            // 
            // contentLayout
            // 
            contentLayout.AutoSize = true;
            contentLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            contentLayout.ColumnCount = 2;
            contentLayout.ColumnStyles.Add(new ColumnStyle());
            contentLayout.ColumnStyles.Add(new ColumnStyle());
            contentLayout.Controls.Add(cbDirection, 1, 4);
            contentLayout.Controls.Add(editorPanel, 0, 1);
            contentLayout.Controls.Add(applyToBox, 1, 2);
            contentLayout.Controls.Add(ruleTypeBox, 0, 0);
            contentLayout.Controls.Add(lblApplyTo, 1, 1);
            contentLayout.Controls.Add(lblDirection, 1, 3);
            contentLayout.Controls.Add(btnPanel, 1, 5);
            contentLayout.Location = new Point(7, 7);
            contentLayout.Margin = new Padding(0);
            contentLayout.Name = "contentLayout";
            contentLayout.RowCount = 6;
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.RowStyles.Add(new RowStyle());
            contentLayout.Size = new Size(365, 146);
            contentLayout.TabIndex = 5;
            // 
            // cbDirection
            // 
            cbDirection.Dock = DockStyle.Fill;
            cbDirection.DropDownStyle = ComboBoxStyle.DropDownList;
            cbDirection.FormattingEnabled = true;
            cbDirection.Location = new Point(206, 122);
            cbDirection.Name = "cbDirection";
            cbDirection.Size = new Size(156, 21);
            cbDirection.TabIndex = 21;
            // 
            // editorPanel
            // 
            editorPanel.AutoSize = true;
            editorPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            editorPanel.BackColor = SystemColors.Window;
            editorPanel.BorderStyle = BorderStyle.FixedSingle;
            editorPanel.Location = new Point(0, 19);
            editorPanel.Margin = new Padding(0, 3, 3, 3);
            editorPanel.MinimumSize = new Size(200, 100);
            editorPanel.Name = "editorPanel";
            editorPanel.Padding = new Padding(6);
            contentLayout.SetRowSpan(editorPanel, 4);
            editorPanel.Size = new Size(200, 100);
            editorPanel.TabIndex = 12;
            // 
            // applyToBox
            // 
            applyToBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            applyToBox.CheckOnClick = true;
            applyToBox.FormattingEnabled = true;
            applyToBox.IntegralHeight = false;
            applyToBox.Location = new Point(206, 38);
            applyToBox.MinimumSize = new Size(150, 40);
            applyToBox.Name = "applyToBox";
            applyToBox.Size = new Size(156, 59);
            applyToBox.TabIndex = 11;
            // 
            // ruleTypeBox
            // 
            ruleTypeBox.AutoSize = true;
            ruleTypeBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ruleTypeBox.Dock = DockStyle.Fill;
            contentLayout.SetColumnSpan(ruleTypeBox, 2);
            ruleTypeBox.Location = new Point(0, 0);
            ruleTypeBox.Margin = new Padding(0, 0, 3, 3);
            ruleTypeBox.Name = "ruleTypeBox";
            ruleTypeBox.Padding = new Padding(7);
            ruleTypeBox.Size = new Size(14, 13);
            ruleTypeBox.TabIndex = 1;
            ruleTypeBox.TabStop = false;
            ruleTypeBox.Text = "Rule type";
            // 
            // lblApplyTo
            // 
            lblApplyTo.AutoSize = true;
            lblApplyTo.BackColor = SystemColors.Control;
            lblApplyTo.Location = new Point(206, 19);
            lblApplyTo.Margin = new Padding(3);
            lblApplyTo.Name = "lblApplyTo";
            lblApplyTo.Size = new Size(35, 13);
            lblApplyTo.TabIndex = 10;
            lblApplyTo.Text = "label1";
            // 
            // lblDirection
            // 
            lblDirection.AutoSize = true;
            lblDirection.Location = new Point(206, 103);
            lblDirection.Margin = new Padding(3);
            lblDirection.Name = "lblDirection";
            lblDirection.Size = new Size(49, 13);
            lblDirection.TabIndex = 17;
            lblDirection.Text = "Direction";
            // 
            // btnPanel
            // 
            btnPanel.AutoSize = true;
            btnPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            btnPanel.Dock = DockStyle.Fill;
            btnPanel.FlowDirection = FlowDirection.RightToLeft;
            btnPanel.Location = new Point(203, 146);
            btnPanel.Margin = new Padding(0);
            btnPanel.Name = "btnPanel";
            btnPanel.Size = new Size(162, 1);
            btnPanel.TabIndex = 2;
            btnPanel.WrapContents = false;
            // 
            // HighlightRuleForm
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(381, 194);
            Controls.Add(contentLayout);
            Name = "HighlightRuleForm";
            Controls.SetChildIndex(contentLayout, 0);
            Controls.SetChildIndex(btnOk, 0);
            Controls.SetChildIndex(btnCancel, 0);
            contentLayout.ResumeLayout(false);
            contentLayout.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion protected methods + Windows Form Designer generated code
    }
}
