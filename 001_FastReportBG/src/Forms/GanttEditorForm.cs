/*
 * Edits a GanttChart through working copies: Setup copies the chart's styles, palette, nodes and
 * resources into fields and controls, the user changes them, and Apply writes them back only when
 * the dialog ends with OK. A second chart, ganttSample, is a live preview; most control handlers
 * write their value straight into it and invalidate it. Apply then copies the sample's settings
 * onto the edited chart, so the sample also carries the header options back. Execute must run
 * after GanttChart is assigned, because Setup, the option fields and Apply all read it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FastReport.BG.Gantt;
using FastReport.BG.Styling;
using FastReport.BG.Utils;
using System.Collections.Generic;

namespace FastReport.BG.Forms
{
	/// <summary>
	/// The editor of the Gantt chart.
	/// </summary>
	public class GanttEditorForm : BaseDialogForm
	{
		#region Private

		/// <summary>
		/// Working copy of the chart's styles. StyleEditor changes it in place, and it is copied to
		/// the sample and, in Apply, to the chart.
		/// </summary>
		private readonly GanttStyles styles = new GanttStyles();
		/// <summary>
		/// Starts empty and is filled from the chart in Setup to seed paletteControl. Apply takes
		/// the palette from paletteControl, not from this field.
		/// </summary>
		private readonly Palette palette = new Palette(new Color[0]);
		/// <summary>
		/// Working node list kept in the same order as nodesBox. LoadNodesFromBox copies box to
		/// list and ReloadNodes copies list to box, so whichever side changed last must be copied
		/// to the other before index-based edits.
		/// </summary>
		private readonly List<GanttNode> nodes = new List<GanttNode>();
		/// <summary>
		/// Resource name to id. The names are the keys that lbResources shows before the last colon
		/// of each line.
		/// </summary>
		private readonly Dictionary<string, int> resources = new Dictionary<string, int>();

		#endregion Private

		#region Properties

		/// <summary>
		/// Gets or sets the Gantt Chart.
		/// </summary>
		protected GanttChart GanttChart;

		#endregion Properties

		#region Designer

		private System.ComponentModel.IContainer components;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private ListBox nodesBox;
        private ListBox listBox2;
        private Label label2;
        private TabPage tabPage3;
        private Button btnDown;
        private Button btnUp;
        private Button btnSort;
        private Button btnDelete;
        private Button btnAdd;
        private NumericUpDown nudResId;
        private ListBox lbResources;
        private Label label3;
        protected Panel pnNodes;
        protected Panel pnResources;
        protected GroupBox groupBox1;
        protected CheckBox cbDefaultHeaderHeight;
        protected Label lblHeaderHeight;
        protected NumericUpDown nudHeaderHeight;
        protected Label lblBottomHeaderView;
        protected ComboBox tbBottomHeaderView;
        protected CheckBox cbShowTopDate;
        protected CheckBox cbDrawVertGrid;
        protected Label lblSegs;
        protected NumericUpDown nudSegInHeader;
        protected TextBox tbPattern;
        protected Label lblPattern;
        protected Label lblScale;
        protected ComboBox cbxScale;
        protected Label lblHPos;
        protected ComboBox cbxHeaderPosition;
        protected CheckBox cbDrawHorzGrid;
        protected GanttChart ganttSample;
        protected PaletteControl paletteControl;
        protected TabControl tabControl1;
        protected Panel panel1;
        protected Label lblTextPosition;
        protected ComboBox cbxTextPosition;
        protected CheckBox cbTextOnIntervals;
        protected Label label1;
        protected NumericUpDown numericUpDown1;

        /// <summary>
        /// Creates a new instance of a <see cref="GanttEditorForm"/>.
        /// </summary>
        public GanttEditorForm()
        {
			SuspendLayout();
			InitializeComponent();
			Localize();
			ResumeLayout(true);
        }

        /// <summary>
		/// Creates a new instance of a <see cref="GanttEditorForm"/> with the specified parameters.
        /// </summary>
        /// <param name="GanttChart">A gantt for editing.</param>
		public GanttEditorForm(GanttChart GanttChart)
		{
			// Stored before the controls are built; Setup reads it later, not the constructor.
			this.GanttChart = GanttChart;
			SuspendLayout();
			InitializeComponent();
			Localize();
			ResumeLayout(true);
		}
	
        /// <summary>
        /// Localize strings
        /// </summary>
		public override void Localize()
		{
			// Labels not set here keep the text given in InitializeComponent.
			base.Localize();
			cbDefaultHeaderHeight.Text = Res.Get("Forms,GanttEditor,DefaultHeaderHeight");
			lblHeaderHeight.Text = Res.Get("Forms,GanttEditor,HeaderHeight");
			cbShowTopDate.Text = Res.Get("Forms,GanttEditor,ShowTopDate");
			lblScale.Text = Res.Get("Forms,GanttEditor,Scale");
			cbDrawHorzGrid.Text = Res.Get("Forms,GanttEditor,DrawHorzGrid");
			lblPattern.Text = Res.Get("Forms,GanttEditor,Pattern");
			lblBottomHeaderView.Text = Res.Get("Forms,GanttEditor,BottomHeaderView");
			lblSegs.Text = Res.Get("Forms,GanttEditor,Segmentations");
			lblHPos.Text = Res.Get("Forms,GanttEditor,HeaderPosition");
			cbDrawVertGrid.Text = Res.Get("Forms,GanttEditor,DrawVertGrid");
			cbTextOnIntervals.Text = Res.Get("Forms,GanttEditor,TextOnIntervals");
			lblTextPosition.Text = Res.Get("Forms,GanttEditor,TextPosition");
			label1.Text = Res.Get("Forms,GanttEditor,MaxNodeWidth");
		}

		/// <summary>
		/// Setting each control fires its handler from InitializeComponent, which pushes the value
		/// into ganttSample. The enum-to-int casts used as SelectedIndex assume each enum's values
		/// run 0, 1, 2… in the order SetupSetupComboBoxes added them.
		/// </summary>
		private void SetupOpstionFields()
		{
			styles.Assign(GanttChart.Styles);
			cbDefaultHeaderHeight.Checked = GanttChart.DefaultHeaderHeight;
			// Must lie within the control's 0..1000 range, or setting Value throws
			// ArgumentOutOfRangeException.
			nudHeaderHeight.Value = (decimal)GanttChart.HeaderHeight;
			nudHeaderHeight.Enabled = !GanttChart.DefaultHeaderHeight;
			tbPattern.Text = GanttChart.Pattern;
			tbBottomHeaderView.SelectedIndex = (int)GanttChart.BottomDateView;
			// The control accepts 1..31; a value outside that throws.
			nudSegInHeader.Value = GanttChart.SegmentationInHeader;
			cbShowTopDate.Checked = GanttChart.ShowTopDateInHeader;
			cbxScale.SelectedIndex = (int)GanttChart.Distance;
			cbxHeaderPosition.SelectedIndex = (int)GanttChart.HeaderPosition;
			cbTextOnIntervals.Checked = GanttChart.TextOnIntervals;
			cbxTextPosition.SelectedIndex = (int)GanttChart.TextPosition;
			cbDrawHorzGrid.Checked = GanttChart.DrawHorizontalGrid;
			cbDrawVertGrid.Checked = GanttChart.DrawVerticalGrid;
			// The control accepts 0..1000.
			numericUpDown1.Value = GanttChart.MaxLeftPartWidth;
		}

		/// <summary>
		/// Builds a fixed preview: two one-day tasks, with Task 2 starting exactly when Task 1
		/// ends. It then copies every control value into the sample. Enum.Parse on the combo text
		/// works because the items are enum values whose text is the member name.
		/// </summary>
		private void SetupSampleDiagramm()
		{
			ganttSample.HandleClicks = false;
			ganttSample.Nodes.Add(new GanttNode(new GanttRecord
			{
				Text = "Task 1",
				StartDate = new DateTime(2020, 1, 10, 10, 0, 0, 0),
				EndDate = new DateTime(2020, 1, 11, 10, 0, 0, 0),
                Index = 0,
            }, ganttSample));
			ganttSample.Nodes.Add(new GanttNode(new GanttRecord
			{
				Text = "Task 2",
				StartDate = new DateTime(2020, 1, 11, 10, 0, 0, 0),
				EndDate = new DateTime(2020, 1, 12, 10, 0, 0, 0),
                Index = 1,
            }, ganttSample));
			ganttSample.Styles.Assign(styles);
			ganttSample.DefaultHeaderHeight = cbDefaultHeaderHeight.Checked;
            ganttSample.HeaderHeight = (int)nudHeaderHeight.Value;
			ganttSample.Pattern = tbPattern.Text;
			ganttSample.BottomDateView = (BottomDateView)Enum.Parse(typeof(BottomDateView), tbBottomHeaderView.Text);
			ganttSample.SegmentationInHeader = (int)nudSegInHeader.Value;
			ganttSample.ShowTopDateInHeader = cbShowTopDate.Checked;
			ganttSample.Distance = (Distance)Enum.Parse(typeof(Distance), cbxScale.Text);
			ganttSample.HeaderPosition = (HeaderPosition)Enum.Parse(typeof(HeaderPosition), cbxHeaderPosition.Text);
			ganttSample.TextOnIntervals = cbTextOnIntervals.Checked;
			ganttSample.TextPosition = (TextPosition)Enum.Parse(typeof(TextPosition), cbxTextPosition.Text);
			ganttSample.Palette.Assign(palette);
			ganttSample.DrawVerticalGrid = cbDrawVertGrid.Checked;
			ganttSample.DrawHorizontalGrid = cbDrawHorzGrid.Checked;
			ganttSample.MaxLeftPartWidth = (int)numericUpDown1.Value;
            ganttSample.Invalidate();
		}

		/// <summary>
		/// Fills the editor controls from the edited chart.
		/// </summary>
		protected virtual void Setup()
		{
			// One bitmap serves both arrows: a clone goes to Up, the source is rotated 180
			// degrees, and a second clone goes to Down. Clones are needed because the source is
			// disposed right after.
			var arrow = ResourceLoader.GetBitmap("Arrow");
			btnUp.BackgroundImageLayout = ImageLayout.Stretch;
			btnUp.BackgroundImage = (Bitmap)arrow.Clone();
			arrow.RotateFlip(RotateFlipType.Rotate180FlipNone);
			btnDown.BackgroundImageLayout = ImageLayout.Stretch;
			btnDown.BackgroundImage = (Bitmap)arrow.Clone();
			arrow.Dispose();

			paletteControl.PaletteTypeChanged += PaletteControl_PaletteTypeChanged;
			styles.Assign(GanttChart.Styles);
			palette.Assign(GanttChart.Palette);
			// Fills the working node list from the chart.
			GanttChart.CopyNodes(nodes);
			nodesBox.SelectedIndexChanged += NodesBox_SelectedIndexChanged;
			paletteControl.InitPalette(palette);
			// Order matters: combos need their items before SetupOpstionFields sets SelectedIndex,
			// and SetupSampleDiagramm reads the controls after they hold the chart's values.
			SetupSetupComboBoxes();
			SetupOpstionFields();
			SetupSampleDiagramm();
			SetupNodeBoxAndStyleBox();
			SetupResourceEditor();
			// Double-click handlers are attached only after both lists are filled.
			nodesBox.MouseDoubleClick += NodesBox_MouseDoubleClick;
			listBox2.DoubleClick += ListBox2_DoubleClick;
		}

		/// <summary>
		/// Only the preview changes here; the chart receives paletteControl.Palette in Apply.
		/// </summary>
		private void PaletteControl_PaletteTypeChanged(object sender, EventArgs e)
		{
			ganttSample.Palette.Assign(paletteControl.Palette);
		}

		private void lbResources_SelectedIndexChanged(object sender, EventArgs e)
		{
			// With nothing selected, nudResId keeps its previous enabled state and value.
			if (lbResources.SelectedIndex != -1)
			{
				nudResId.Enabled = true;
			}
			else
            {
				return;
            }
			string item = lbResources.SelectedItem.ToString();
			// The key is the text before the last colon, so names that contain colons still work:
			// "Crew:A:   3" gives key "Crew:A". Setting Value fires nudResId_ValueChanged, which
			// stores the same value back.
			nudResId.Value = resources[item.Substring(0, item.LastIndexOf(':'))];
		}
		
		private void nudResId_ValueChanged(object sender, EventArgs e)
		{
			if (lbResources.SelectedIndex == -1)
				return;
			int SelectedIndex = lbResources.SelectedIndex;
			string item = lbResources.SelectedItem.ToString();
			// Writes the new id under the selected name, then rebuilds the list. Rebuilding clears
			// the selection, so the saved index is restored. That fires the selection handler
			// again, but it sets the same value, and NumericUpDown raises ValueChanged only on a
			// real change, so the loop stops.
			resources[item.Substring(0, item.LastIndexOf(':'))] = (int)nudResId.Value;
			UpdatelbResources();
			lbResources.SelectedIndex = SelectedIndex;
		}

		private void SetupResourceEditor()
		{
			// Copies rather than shares the chart's dictionary, so Cancel leaves the chart's
			// resources untouched.
			foreach (KeyValuePair<string, int> item in GanttChart.Resources)
			{
				resources.Add(item.Key, item.Value);
			}
			UpdatelbResources();
		}

		private void UpdatelbResources()
        {
			// Shows each entry as "name:   id", in dictionary enumeration order.
			lbResources.Items.Clear();
			foreach (KeyValuePair<string, int> item in resources)
			{
				lbResources.Items.Add(string.Format("{0}:   {1}", item.Key, item.Value));
			}
		}

		private void SetupNodeBoxAndStyleBox()
		{
			// FirstIndex through LastIndex are inclusive. ListBox2_DoubleClick uses a row's list
			// position as its style index.
			for (int i = styles.FirstIndex; i <= styles.LastIndex; i++)
				listBox2.Items.Add(styles.GetStyleName(i));
			foreach (GanttNode node in nodes)
				nodesBox.Items.Add(node);
		}

		private void SetupSetupComboBoxes()
		{
			foreach (var c in Enum.GetValues(typeof(Distance)))
			{
				cbxScale.Items.Add(c);
			}
			// Each combo holds the boxed enum values and starts on the first one.
			cbxScale.SelectedIndex = 0;

			foreach (var c in Enum.GetValues(typeof(BottomDateView)))
			{
				tbBottomHeaderView.Items.Add(c);
			}
			tbBottomHeaderView.SelectedIndex = 0;

			foreach (var c in Enum.GetValues(typeof(TextPosition)))
			{
				cbxTextPosition.Items.Add(c);
			}
			cbxTextPosition.SelectedIndex = 0;

			foreach (var c in Enum.GetValues(typeof(HeaderPosition)))
			{
				cbxHeaderPosition.Items.Add(c);
			}
			cbxHeaderPosition.SelectedIndex = 0;
		}

		private void ListBox2_DoubleClick(object sender, EventArgs e)
		{
			// Ignores double-clicks whose list position falls outside the style index range.
			if (listBox2.SelectedIndex >= styles.FirstIndex && listBox2.SelectedIndex <= styles.LastIndex)
			{
				// The sample takes the styles only when the editor reports a change, but it is
				// redrawn either way.
				if (StyleEditor.Edit(styles[listBox2.SelectedIndex]))
					ganttSample.Styles.Assign(styles);
				ganttSample.Invalidate();
			}
		}

		private void NodesBox_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (nodesBox.SelectedIndex == -1)
				return;
			// NodeEditorForm edits the selected node object in place. Execute applies the editor's
			// changes only after OK.
			using (NodeEditorForm nodeEditorForm = new NodeEditorForm(nodesBox.SelectedItem as GanttNode, GanttChart))
			{
				if (nodeEditorForm.ShowDialog() == DialogResult.OK)
				{
					nodeEditorForm.Execute();
					GanttNode node = nodesBox.SelectedItem as GanttNode;
					int index = nodesBox.SelectedIndex;
					// Removing the node and inserting it at the same position makes the ListBox
					// redraw the row with the node's new text.
					nodesBox.Items.RemoveAt(nodesBox.SelectedIndex);
					nodesBox.Items.Insert(index, node);
					GanttChart.Invalidate();
					// Resources the node editor added to the chart are merged in. Names already
					// present keep the ids set in this form.
					foreach (KeyValuePair<string, int> item in GanttChart.Resources)
					{
						if (!resources.ContainsKey(item.Key))
						{
							resources.Add(item.Key, item.Value);
						}
					}
					UpdatelbResources();
				}
			}
		}

        /// <summary>
        /// Applies the edited settings to the chart.
        /// </summary>
        protected void Apply()
		{
			// The node list is rebuilt from the box first, so Up/Down order is what gets saved.
			// The palette is set after Assign(ganttSample), so the control's palette is the one
			// left on the chart. Finally every node restyles against the new styles.
			LoadNodesFromBox();
			GanttChart.Styles.Assign(styles);
			GanttChart.Assign(ganttSample);
			GanttChart.Palette.Assign(paletteControl.Palette);
			GanttChart.LoadNodes(nodes);
			GanttChart.AssignResources(resources);
			foreach (var node in GanttChart.Nodes)
			{
				node.UpdateStyle();
			}
		}

		private void LoadNodesFromBox()
		{
			// Rebuilds the list in the box's display order.
			nodes.Clear();
			foreach (GanttNode node in nodesBox.Items)
				nodes.Add(node);
		}

		/// <summary>
		/// Shows the editor for the specified chart.
		/// </summary>
		public static bool Edit(GanttChart gantt)
		{
			return new GanttEditorForm(gantt).Execute();
		}

		/// <summary>
		/// Shows the editor and applies the changes when confirmed.
		/// </summary>
		public bool Execute()
		{
			// Setup fills the controls from the chart before the dialog shows. Any other result
			// than OK discards all edits.
			Setup();
			bool result = ShowDialog() == DialogResult.OK;
			if (result)
			{
				Apply();
			}
			return result;
		}

        private void cbDefaultHeaderHeight_CheckedChanged(object sender, EventArgs e)
        {
            ganttSample.DefaultHeaderHeight = cbDefaultHeaderHeight.Checked;
			// The manual height box is editable only when the default height is off. The preview
			// takes the box value only in that case.
			nudHeaderHeight.Enabled = !cbDefaultHeaderHeight.Checked;
			if (!cbDefaultHeaderHeight.Checked)
			{
				ganttSample.HeaderHeight = (int)nudHeaderHeight.Value;
			}
			ganttSample.Invalidate();
        }

		private void nudHeaderHeight_ValueChanged(object sender, EventArgs e)
		{
			ganttSample.HeaderHeight = (int)nudHeaderHeight.Value;
			ganttSample.Invalidate();
		}

		private void tbPattern_TextChanged(object sender, EventArgs e)
		{
			ganttSample.Pattern = tbPattern.Text;
			ganttSample.Invalidate();
		}

		private void tbBottomHeaderView_SelectedIndexChanged(object sender, EventArgs e)
		{
			ganttSample.BottomDateView = (BottomDateView)Enum.Parse(typeof(BottomDateView), tbBottomHeaderView.Text);
			ganttSample.Invalidate();
		}

		private void nudSegInHeader_ValueChanged(object sender, EventArgs e)
		{
			ganttSample.SegmentationInHeader = (int)nudSegInHeader.Value;
			ganttSample.Invalidate();
		}

		private void cbShowTopDate_CheckedChanged(object sender, EventArgs e)
		{
			ganttSample.ShowTopDateInHeader = cbShowTopDate.Checked;
			ganttSample.Invalidate();
		}

		private void cbxScale_SelectedIndexChanged(object sender, EventArgs e)
		{
			ganttSample.Distance = (Distance)Enum.Parse(typeof(Distance), cbxScale.Text);
			ganttSample.Invalidate();
		}

		private void cbxHeaderPosition_SelectedIndexChanged(object sender, EventArgs e)
		{
			ganttSample.HeaderPosition = (HeaderPosition)Enum.Parse(typeof(HeaderPosition), cbxHeaderPosition.Text);
			ganttSample.Invalidate();
		}

		private void cbDrawHorzGrid_CheckedChanged(object sender, EventArgs e)
		{
			ganttSample.DrawHorizontalGrid = cbDrawHorzGrid.Checked;
			ganttSample.Invalidate();
		}

		private void cbDrawVertGrid_CheckedChanged(object sender, EventArgs e)
		{
			ganttSample.DrawVerticalGrid = cbDrawVertGrid.Checked;
			ganttSample.Invalidate();
		}

		private void cbxTextPosition_SelectedIndexChanged(object sender, EventArgs e)
		{
			ganttSample.TextPosition = (TextPosition)Enum.Parse(typeof(TextPosition), cbxTextPosition.Text);
			ganttSample.Invalidate();
		}

		private void cbTextOnIntervals_CheckedChanged(object sender, EventArgs e)
		{
			ganttSample.TextOnIntervals = cbTextOnIntervals.Checked;
			// Text position is meaningful only with text on intervals, so its combo is enabled
			// only then.
			cbxTextPosition.Enabled = cbTextOnIntervals.Checked;
			ganttSample.Invalidate();
		}

		private void btnSort_Click(object sender, EventArgs e)
		{
			// Sorts by StartDate with bubble sort on the working list; the box is then rebuilt
			// from it. The strict > leaves nodes with equal start dates in their current order.
			// For example, start dates 3,1,2 become 1,2,3 after the first pass. The previously
			// selected node is found again by Equals and reselected.
			object temp = nodesBox.SelectedItem;
			for (int i = 0; i < nodes.Count; i++)
			{
				for (int j = 0; j < nodes.Count - 1; j++)
				{
					if (nodes[j].Record.StartDate > nodes[j + 1].Record.StartDate)
					{
						GanttNode buff = nodes[j + 1];
						nodes[j + 1] = nodes[j];
						nodes[j] = buff;
					}
				}
			}
			ReloadNodes();
			foreach (GanttNode node in nodesBox.Items)
			{
				if (node.Equals(temp))
				{
					nodesBox.SelectedItem = node;
					return;
				}
			}
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			object temp = nodesBox.SelectedItem;
			// SelectedIndex 0 (top row) and -1 (nothing selected) both leave the order unchanged.
			if (nodesBox.SelectedIndex <= 0)
				return;
			GanttNode buff = (GanttNode)nodesBox.SelectedItem;
			nodesBox.Items[nodesBox.SelectedIndex] = nodesBox.Items[nodesBox.SelectedIndex - 1];
			nodesBox.Items[nodesBox.SelectedIndex - 1] = buff;
			// Keeps the working list in the same order as the box.
			LoadNodesFromBox();
			foreach (GanttNode node in nodesBox.Items)
			{
				if (node.Equals(temp))
				{
					nodesBox.SelectedItem = node;
					return;
				}
			}
		}

		private void btnDown_Click(object sender, EventArgs e)
		{
			object temp = nodesBox.SelectedItem;
			// Stops when nothing is selected or the last row is selected.
			if (nodesBox.SelectedIndex == -1 || nodesBox.SelectedIndex == nodesBox.Items.Count - 1)
				return;
			GanttNode buff = (GanttNode)nodesBox.SelectedItem;
			nodesBox.Items[nodesBox.SelectedIndex] = nodesBox.Items[nodesBox.SelectedIndex + 1];
			nodesBox.Items[nodesBox.SelectedIndex + 1] = buff;
			LoadNodesFromBox();
			foreach (GanttNode node in nodesBox.Items)
			{
				if (node.Equals(temp))
				{
					nodesBox.SelectedItem = node;
					return;
				}
			}
		}

		private void NodesBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// With nothing selected (-1), Up stays enabled. Down is disabled only when Count - 1
			// is also -1, that is, for an empty list.
			if (nodesBox.SelectedIndex == 0)
				btnUp.Enabled = false;
			else
				btnUp.Enabled = true;
			if (nodesBox.SelectedIndex == nodesBox.Items.Count - 1)
			{
				btnDown.Enabled = false;
			}
			else
				btnDown.Enabled = true;
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			// The node is created detached and is added to the list only if the editor returns OK.
			GanttNode item = new GanttNode(new GanttRecord(), null);
			using (NodeEditorForm nodeEditorForm = new NodeEditorForm(item, GanttChart))
			{
				if (nodeEditorForm.ShowDialog() != DialogResult.OK)
					return;
				nodeEditorForm.Execute();
				nodes.Add(item);
				ReloadNodes();
				foreach (KeyValuePair<string, int> item2 in GanttChart.Resources)
				{
					if (!resources.ContainsKey(item2.Key))
					{
						resources.Add(item2.Key, item2.Value);
					}
				}
				UpdatelbResources();
			}
		}

		private void ReloadNodes()
		{
			// Clearing the box also clears its selection.
			nodesBox.Items.Clear();
			foreach (GanttNode node in nodes)
			{
				nodesBox.Items.Add(node);
			}
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			if (nodesBox.SelectedIndex == -1)
				return;
			int index = nodesBox.SelectedIndex;
			// Box and list positions match because every edit keeps both in the same order.
			nodes.RemoveAt(index);
			ReloadNodes();
			// Clamps the selection to the new last row. Deleting row 2 of 3 selects row 1;
			// deleting the only row gives -1, which leaves nothing selected.
			if (index > nodesBox.Items.Count - 1)
				index = nodesBox.Items.Count - 1;
			nodesBox.SelectedIndex = index;
		}

		private void numericUpDown1_ValueChanged(object sender, EventArgs e)
		{
			// Reaches the chart through GanttChart.Assign(ganttSample) in Apply.
			ganttSample.MaxLeftPartWidth = (int)numericUpDown1.Value;
		}

		private void GanttEditorForm_KeyDown(object sender, KeyEventArgs e)
        {
			// Works because KeyPreview is on. Closing this way does not return OK, so Apply is
			// skipped.
			if (e.KeyCode == Keys.Escape)
			{
				Close();
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Releases the resources used by the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes designer components only on an explicit dispose, then the base form.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the three tabs and the preview, and wires the change handlers. It sets the
		/// initial states: both grid boxes and the top-date box checked, and manual header height
		/// disabled.
		/// </summary>
		private void InitializeComponent()
		{
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.paletteControl = new FastReport.BG.Forms.PaletteControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblScale = new System.Windows.Forms.Label();
            this.cbxScale = new System.Windows.Forms.ComboBox();
            this.lblHPos = new System.Windows.Forms.Label();
            this.cbxHeaderPosition = new System.Windows.Forms.ComboBox();
            this.cbDrawHorzGrid = new System.Windows.Forms.CheckBox();
            this.cbDrawVertGrid = new System.Windows.Forms.CheckBox();
            this.lblSegs = new System.Windows.Forms.Label();
            this.nudSegInHeader = new System.Windows.Forms.NumericUpDown();
            this.tbPattern = new System.Windows.Forms.TextBox();
            this.lblPattern = new System.Windows.Forms.Label();
            this.lblBottomHeaderView = new System.Windows.Forms.Label();
            this.tbBottomHeaderView = new System.Windows.Forms.ComboBox();
            this.cbShowTopDate = new System.Windows.Forms.CheckBox();
            this.lblHeaderHeight = new System.Windows.Forms.Label();
            this.nudHeaderHeight = new System.Windows.Forms.NumericUpDown();
            this.cbDefaultHeaderHeight = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbTextOnIntervals = new System.Windows.Forms.CheckBox();
            this.cbxTextPosition = new System.Windows.Forms.ComboBox();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.lblTextPosition = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pnNodes = new System.Windows.Forms.Panel();
            this.nodesBox = new System.Windows.Forms.ListBox();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSort = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.pnResources = new System.Windows.Forms.Panel();
            this.lbResources = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudResId = new System.Windows.Forms.NumericUpDown();
            this.ganttSample = new FastReport.BG.Gantt.GanttChart();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSegInHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeaderHeight)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.pnNodes.SuspendLayout();
            this.pnResources.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudResId)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(546, 533);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(465, 533);
            this.btnOk.Margin = new System.Windows.Forms.Padding(6);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(5, 9);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(620, 278);
            this.tabControl1.TabIndex = 13;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.listBox2);
            this.tabPage1.Controls.Add(this.paletteControl);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(612, 252);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Palette";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(337, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(36, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Styles";
            // 
            // listBox2
            // 
            this.listBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(340, 34);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(266, 212);
            this.listBox2.TabIndex = 13;
            // 
            // paletteControl
            // 
            this.paletteControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.paletteControl.BackColor = System.Drawing.Color.White;
            this.paletteControl.Location = new System.Drawing.Point(9, 6);
            this.paletteControl.Margin = new System.Windows.Forms.Padding(4);
            this.paletteControl.Name = "paletteControl";
            this.paletteControl.Size = new System.Drawing.Size(315, 239);
            this.paletteControl.TabIndex = 15;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(612, 252);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Header";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lblScale);
            this.groupBox1.Controls.Add(this.cbxScale);
            this.groupBox1.Controls.Add(this.lblHPos);
            this.groupBox1.Controls.Add(this.cbxHeaderPosition);
            this.groupBox1.Controls.Add(this.cbDrawHorzGrid);
            this.groupBox1.Controls.Add(this.cbDrawVertGrid);
            this.groupBox1.Controls.Add(this.lblSegs);
            this.groupBox1.Controls.Add(this.nudSegInHeader);
            this.groupBox1.Controls.Add(this.tbPattern);
            this.groupBox1.Controls.Add(this.lblPattern);
            this.groupBox1.Controls.Add(this.lblBottomHeaderView);
            this.groupBox1.Controls.Add(this.tbBottomHeaderView);
            this.groupBox1.Controls.Add(this.cbShowTopDate);
            this.groupBox1.Controls.Add(this.lblHeaderHeight);
            this.groupBox1.Controls.Add(this.nudHeaderHeight);
            this.groupBox1.Controls.Add(this.cbDefaultHeaderHeight);
            this.groupBox1.Location = new System.Drawing.Point(9, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(593, 227);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Header";
            // 
            // lblScale
            // 
            this.lblScale.AutoSize = true;
            this.lblScale.Location = new System.Drawing.Point(-3, 117);
            this.lblScale.Name = "lblScale";
            this.lblScale.Size = new System.Drawing.Size(32, 13);
            this.lblScale.TabIndex = 34;
            this.lblScale.Text = "Scale";
            // 
            // cbxScale
            // 
            this.cbxScale.FormattingEnabled = true;
            this.cbxScale.Location = new System.Drawing.Point(51, 110);
            this.cbxScale.Name = "cbxScale";
            this.cbxScale.Size = new System.Drawing.Size(125, 21);
            this.cbxScale.TabIndex = 33;
            this.cbxScale.SelectedIndexChanged += new System.EventHandler(this.cbxScale_SelectedIndexChanged);
            // 
            // lblHPos
            // 
            this.lblHPos.AutoSize = true;
            this.lblHPos.Location = new System.Drawing.Point(193, 112);
            this.lblHPos.Name = "lblHPos";
            this.lblHPos.Size = new System.Drawing.Size(82, 13);
            this.lblHPos.TabIndex = 32;
            this.lblHPos.Text = "Header position";
            // 
            // cbxHeaderPosition
            // 
            this.cbxHeaderPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cbxHeaderPosition.FormattingEnabled = true;
            this.cbxHeaderPosition.Location = new System.Drawing.Point(281, 109);
            this.cbxHeaderPosition.Name = "cbxHeaderPosition";
            this.cbxHeaderPosition.Size = new System.Drawing.Size(135, 21);
            this.cbxHeaderPosition.TabIndex = 31;
            this.cbxHeaderPosition.SelectedIndexChanged += new System.EventHandler(this.cbxHeaderPosition_SelectedIndexChanged);
            // 
            // cbDrawHorzGrid
            // 
            this.cbDrawHorzGrid.AutoSize = true;
            this.cbDrawHorzGrid.Checked = true;
            this.cbDrawHorzGrid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDrawHorzGrid.Location = new System.Drawing.Point(6, 150);
            this.cbDrawHorzGrid.Name = "cbDrawHorzGrid";
            this.cbDrawHorzGrid.Size = new System.Drawing.Size(122, 17);
            this.cbDrawHorzGrid.TabIndex = 25;
            this.cbDrawHorzGrid.Text = "Draw horizontal grid";
            this.cbDrawHorzGrid.UseVisualStyleBackColor = true;
            this.cbDrawHorzGrid.CheckedChanged += new System.EventHandler(this.cbDrawHorzGrid_CheckedChanged);
            // 
            // cbDrawVertGrid
            // 
            this.cbDrawVertGrid.AutoSize = true;
            this.cbDrawVertGrid.Checked = true;
            this.cbDrawVertGrid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDrawVertGrid.Location = new System.Drawing.Point(196, 150);
            this.cbDrawVertGrid.Name = "cbDrawVertGrid";
            this.cbDrawVertGrid.Size = new System.Drawing.Size(110, 17);
            this.cbDrawVertGrid.TabIndex = 26;
            this.cbDrawVertGrid.Text = "Draw vertical grid";
            this.cbDrawVertGrid.UseVisualStyleBackColor = true;
            this.cbDrawVertGrid.CheckedChanged += new System.EventHandler(this.cbDrawVertGrid_CheckedChanged);
            // 
            // lblSegs
            // 
            this.lblSegs.AutoSize = true;
            this.lblSegs.Location = new System.Drawing.Point(193, 83);
            this.lblSegs.Name = "lblSegs";
            this.lblSegs.Size = new System.Drawing.Size(121, 13);
            this.lblSegs.TabIndex = 27;
            this.lblSegs.Text = "Segmentation in header";
            // 
            // nudSegInHeader
            // 
            this.nudSegInHeader.Location = new System.Drawing.Point(320, 81);
            this.nudSegInHeader.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.nudSegInHeader.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSegInHeader.Name = "nudSegInHeader";
            this.nudSegInHeader.Size = new System.Drawing.Size(78, 20);
            this.nudSegInHeader.TabIndex = 28;
            this.nudSegInHeader.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.nudSegInHeader.ValueChanged += new System.EventHandler(this.nudSegInHeader_ValueChanged);
            // 
            // tbPattern
            // 
            this.tbPattern.Location = new System.Drawing.Point(273, 19);
            this.tbPattern.Name = "tbPattern";
            this.tbPattern.Size = new System.Drawing.Size(149, 20);
            this.tbPattern.TabIndex = 29;
            this.tbPattern.Text = "MMMM";
            this.tbPattern.TextChanged += new System.EventHandler(this.tbPattern_TextChanged);
            // 
            // lblPattern
            // 
            this.lblPattern.AutoSize = true;
            this.lblPattern.Location = new System.Drawing.Point(193, 20);
            this.lblPattern.Name = "lblPattern";
            this.lblPattern.Size = new System.Drawing.Size(74, 13);
            this.lblPattern.TabIndex = 30;
            this.lblPattern.Text = "String pattern";
            // 
            // lblBottomHeaderView
            // 
            this.lblBottomHeaderView.AutoSize = true;
            this.lblBottomHeaderView.Location = new System.Drawing.Point(193, 49);
            this.lblBottomHeaderView.Name = "lblBottomHeaderView";
            this.lblBottomHeaderView.Size = new System.Drawing.Size(103, 13);
            this.lblBottomHeaderView.TabIndex = 24;
            this.lblBottomHeaderView.Text = "Bottom header view";
            // 
            // tbBottomHeaderView
            // 
            this.tbBottomHeaderView.FormattingEnabled = true;
            this.tbBottomHeaderView.Location = new System.Drawing.Point(302, 46);
            this.tbBottomHeaderView.Name = "tbBottomHeaderView";
            this.tbBottomHeaderView.Size = new System.Drawing.Size(105, 21);
            this.tbBottomHeaderView.TabIndex = 23;
            this.tbBottomHeaderView.SelectedIndexChanged += new System.EventHandler(this.tbBottomHeaderView_SelectedIndexChanged);
            // 
            // cbShowTopDate
            // 
            this.cbShowTopDate.AutoSize = true;
            this.cbShowTopDate.Checked = true;
            this.cbShowTopDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowTopDate.Location = new System.Drawing.Point(6, 82);
            this.cbShowTopDate.Name = "cbShowTopDate";
            this.cbShowTopDate.Size = new System.Drawing.Size(144, 17);
            this.cbShowTopDate.TabIndex = 22;
            this.cbShowTopDate.Text = "Show top date in header";
            this.cbShowTopDate.UseVisualStyleBackColor = true;
            this.cbShowTopDate.CheckedChanged += new System.EventHandler(this.cbShowTopDate_CheckedChanged);
            // 
            // lblHeaderHeight
            // 
            this.lblHeaderHeight.AutoSize = true;
            this.lblHeaderHeight.Location = new System.Drawing.Point(3, 49);
            this.lblHeaderHeight.Name = "lblHeaderHeight";
            this.lblHeaderHeight.Size = new System.Drawing.Size(75, 13);
            this.lblHeaderHeight.TabIndex = 17;
            this.lblHeaderHeight.Text = "Header height";
            // 
            // nudHeaderHeight
            // 
            this.nudHeaderHeight.Enabled = false;
            this.nudHeaderHeight.Location = new System.Drawing.Point(84, 47);
            this.nudHeaderHeight.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudHeaderHeight.Name = "nudHeaderHeight";
            this.nudHeaderHeight.Size = new System.Drawing.Size(92, 20);
            this.nudHeaderHeight.TabIndex = 16;
            this.nudHeaderHeight.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudHeaderHeight.ValueChanged += new System.EventHandler(this.nudHeaderHeight_ValueChanged);
            // 
            // cbDefaultHeaderHeight
            // 
            this.cbDefaultHeaderHeight.AutoSize = true;
            this.cbDefaultHeaderHeight.Location = new System.Drawing.Point(6, 19);
            this.cbDefaultHeaderHeight.Name = "cbDefaultHeaderHeight";
            this.cbDefaultHeaderHeight.Size = new System.Drawing.Size(131, 17);
            this.cbDefaultHeaderHeight.TabIndex = 0;
            this.cbDefaultHeaderHeight.Text = "Deafult header height";
            this.cbDefaultHeaderHeight.UseVisualStyleBackColor = true;
            this.cbDefaultHeaderHeight.CheckedChanged += new System.EventHandler(this.cbDefaultHeaderHeight_CheckedChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.panel1);
            this.tabPage2.Controls.Add(this.pnNodes);
            this.tabPage2.Controls.Add(this.pnResources);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(612, 252);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Data";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel1.Controls.Add(this.cbTextOnIntervals);
            this.panel1.Controls.Add(this.cbxTextPosition);
            this.panel1.Controls.Add(this.numericUpDown1);
            this.panel1.Controls.Add(this.lblTextPosition);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(3, 194);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(408, 56);
            this.panel1.TabIndex = 15;
            // 
            // cbTextOnIntervals
            // 
            this.cbTextOnIntervals.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbTextOnIntervals.AutoSize = true;
            this.cbTextOnIntervals.Location = new System.Drawing.Point(3, 10);
            this.cbTextOnIntervals.Name = "cbTextOnIntervals";
            this.cbTextOnIntervals.Size = new System.Drawing.Size(107, 17);
            this.cbTextOnIntervals.TabIndex = 7;
            this.cbTextOnIntervals.Text = "Text on intervals";
            this.cbTextOnIntervals.UseVisualStyleBackColor = true;
            this.cbTextOnIntervals.CheckedChanged += new System.EventHandler(this.cbTextOnIntervals_CheckedChanged);
            // 
            // cbxTextPosition
            // 
            this.cbxTextPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbxTextPosition.Enabled = false;
            this.cbxTextPosition.FormattingEnabled = true;
            this.cbxTextPosition.Location = new System.Drawing.Point(75, 33);
            this.cbxTextPosition.Name = "cbxTextPosition";
            this.cbxTextPosition.Size = new System.Drawing.Size(122, 21);
            this.cbxTextPosition.TabIndex = 8;
            this.cbxTextPosition.SelectedIndexChanged += new System.EventHandler(this.cbxTextPosition_SelectedIndexChanged);
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numericUpDown1.Location = new System.Drawing.Point(255, 33);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown1.TabIndex = 18;
            this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // lblTextPosition
            // 
            this.lblTextPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblTextPosition.AutoSize = true;
            this.lblTextPosition.Location = new System.Drawing.Point(0, 36);
            this.lblTextPosition.Name = "lblTextPosition";
            this.lblTextPosition.Size = new System.Drawing.Size(69, 13);
            this.lblTextPosition.TabIndex = 9;
            this.lblTextPosition.Text = "Text position";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.Location = new System.Drawing.Point(252, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(153, 30);
            this.label1.TabIndex = 17;
            this.label1.Text = "Maximum width of the block with the title of the record";
            // 
            // pnNodes
            // 
            this.pnNodes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pnNodes.Controls.Add(this.nodesBox);
            this.pnNodes.Controls.Add(this.btnUp);
            this.pnNodes.Controls.Add(this.btnDown);
            this.pnNodes.Controls.Add(this.btnDelete);
            this.pnNodes.Controls.Add(this.btnSort);
            this.pnNodes.Controls.Add(this.btnAdd);
            this.pnNodes.Location = new System.Drawing.Point(3, 6);
            this.pnNodes.Name = "pnNodes";
            this.pnNodes.Size = new System.Drawing.Size(419, 185);
            this.pnNodes.TabIndex = 22;
            // 
            // nodesBox
            // 
            this.nodesBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nodesBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nodesBox.FormattingEnabled = true;
            this.nodesBox.ItemHeight = 16;
            this.nodesBox.Location = new System.Drawing.Point(0, 2);
            this.nodesBox.Name = "nodesBox";
            this.nodesBox.Size = new System.Drawing.Size(361, 180);
            this.nodesBox.TabIndex = 0;
            // 
            // btnUp
            // 
            this.btnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUp.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnUp.Location = new System.Drawing.Point(368, 3);
            this.btnUp.Margin = new System.Windows.Forms.Padding(4);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(40, 40);
            this.btnUp.TabIndex = 10;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDown.Location = new System.Drawing.Point(368, 52);
            this.btnDown.Margin = new System.Windows.Forms.Padding(5);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(40, 40);
            this.btnDown.TabIndex = 11;
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(365, 158);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(53, 23);
            this.btnDelete.TabIndex = 13;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSort
            // 
            this.btnSort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSort.AutoSize = true;
            this.btnSort.Location = new System.Drawing.Point(365, 100);
            this.btnSort.Name = "btnSort";
            this.btnSort.Size = new System.Drawing.Size(53, 30);
            this.btnSort.TabIndex = 12;
            this.btnSort.Text = "Sort";
            this.btnSort.UseVisualStyleBackColor = true;
            this.btnSort.Click += new System.EventHandler(this.btnSort_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(365, 133);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(53, 23);
            this.btnAdd.TabIndex = 13;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // pnResources
            // 
            this.pnResources.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnResources.Controls.Add(this.lbResources);
            this.pnResources.Controls.Add(this.label3);
            this.pnResources.Controls.Add(this.nudResId);
            this.pnResources.Location = new System.Drawing.Point(440, 7);
            this.pnResources.Name = "pnResources";
            this.pnResources.Size = new System.Drawing.Size(162, 212);
            this.pnResources.TabIndex = 21;
            // 
            // lbResources
            // 
            this.lbResources.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbResources.FormattingEnabled = true;
            this.lbResources.Location = new System.Drawing.Point(0, 18);
            this.lbResources.Name = "lbResources";
            this.lbResources.Size = new System.Drawing.Size(157, 160);
            this.lbResources.TabIndex = 14;
            this.lbResources.SelectedIndexChanged += new System.EventHandler(this.lbResources_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(1, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "Resources";
            // 
            // nudResId
            // 
            this.nudResId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nudResId.Location = new System.Drawing.Point(94, 186);
            this.nudResId.Name = "nudResId";
            this.nudResId.Size = new System.Drawing.Size(65, 20);
            this.nudResId.TabIndex = 15;
            this.nudResId.ValueChanged += new System.EventHandler(this.nudResId_ValueChanged);
            // 
            // ganttSample
            // 
            this.ganttSample.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ganttSample.BackColor = System.Drawing.Color.Transparent;
            this.ganttSample.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ganttSample.Location = new System.Drawing.Point(9, 293);
            this.ganttSample.Name = "ganttSample";
            this.ganttSample.Size = new System.Drawing.Size(616, 231);
            this.ganttSample.TabIndex = 14;
            this.ganttSample.Text = "ganttSample";
            // 
            // GanttEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(629, 562);
            this.Controls.Add(this.ganttSample);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "GanttEditorForm";
            this.Padding = new System.Windows.Forms.Padding(15);
            this.Text = "Gantt editor";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GanttEditorForm_KeyDown);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.ganttSample, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSegInHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeaderHeight)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.pnNodes.ResumeLayout(false);
            this.pnNodes.PerformLayout();
            this.pnResources.ResumeLayout(false);
            this.pnResources.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudResId)).EndInit();
            this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
