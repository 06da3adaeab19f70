/*
 * Edits a Gantt node through a dialog by working on a copy. Setup copies the given node into a
 * private working node and fills the controls; from then on the task name box, both date pickers
 * and the resource combo write each change into that copy as it happens. Execute copies the copy
 * back onto the original node. Resources live in the chart's name-to-index dictionary, and the
 * combo lists its keys in dictionary order, so a combo position is turned back into a stored index
 * through that key list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FastReport.BG.Gantt;
using FastReport.BG.Utils;

namespace FastReport.BG.Forms
{
    public partial class NodeEditorForm : BaseDialogForm
    {
        public GanttChart Chart;
        private GanttNode editableNode;
        private readonly ErrorProvider provider = new ErrorProvider();

        /// <summary>
        /// Node and Chart must be assigned before Setup, which reads both.
        /// </summary>
        public NodeEditorForm(GanttNode node, GanttChart Chart)
        {
            InitializeComponent();
            Localize();
            Node = node;
            this.Chart = Chart;
            Setup();
            provider.SetIconAlignment(tbTaskName, ErrorIconAlignment.MiddleLeft);
            provider.SetIconAlignment(tbAddNew, ErrorIconAlignment.MiddleLeft);
        }

        public GanttNode Node { get; private set; }

        /// <summary>
        /// Edits reach the original node only here; until then they stay on the copy.
        /// </summary>
        public void Execute()
        {
            Node.AssignData(editableNode);
        }

        public override void Localize()
        {
            base.Localize();
            btnOkMain.Text = Res.Get("Buttons,Ok");
            this.Text = Res.Get("Forms,NodeEditor");
            lblTaskName.Text = Res.Get("Forms,NodeEditor,TaskName");
            lblSD.Text = Res.Get("Forms,NodeEditor,StartDate");
            lblED.Text = Res.Get("Forms,NodeEditor,EndDate");
            lblIndex.Text = Res.Get("Forms,NodeEditor,Resource");
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tbAddNew.Text))
            {
                provider.SetError(tbAddNew, Res.Get("Forms,NodeEditor,ResourceNameError"));
                return;
            }
            if (!Chart.Resources.ContainsKey(tbAddNew.Text))
            {
                // The new resource's index is the count before adding, so with three resources it
                // gets 3, which is also its combo position after the refill.
                Chart.Resources.Add(tbAddNew.Text, Chart.Resources.Count);
                cbResource.Items.Clear();
                cbResource.Items.AddRange(Chart.Resources.Keys.ToArray());
                cbResource.SelectedIndex = Chart.Resources.Count - 1;
            }
            else
            {
                Chart.Resources.TryGetValue(tbAddNew.Text, out var index);
                // Selects the combo by the stored index, which assumes indexes match key order.
                cbResource.SelectedIndex = index;
            }
            provider.SetError(tbAddNew, string.Empty);
            tbAddNew.Text = "";
        }

        private void btnOkMain_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(tbTaskName.Text))
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            provider.SetError(tbTaskName, Res.Get("Forms,NodeEditor,TaskNameError"));
        }

        private void cbResource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the combo position to the key at that position, then to that key's stored
            // index; position 1 gives the second key's value.
            editableNode.Record.Index = Chart.Resources[Chart.Resources.Keys.ToArray()[cbResource.SelectedIndex]];
        }

        private void dtpEnd_ValueChanged(object sender, EventArgs e)
        {
            editableNode.Record.EndDate = dtpEnd.Value;
        }

        private void dtpStart_ValueChanged(object sender, EventArgs e)
        {
            editableNode.Record.StartDate = dtpStart.Value;
        }

        private void NodeEditorForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void Setup()
        {
            // The copy must exist first, because setting the pickers and combo below fires
            // handlers that write into it.
            editableNode = new GanttNode(new GanttRecord(), null);
            editableNode.AssignData(Node);
            tbTaskName.Text = editableNode.Record.Text;
            // Setting a picker Value below its MinDate throws, so an earlier stored date falls
            // back to the current time.
            if (editableNode.Record.StartDate >= dtpStart.MinDate)
                dtpStart.Value = editableNode.Record.StartDate;
            else
                dtpStart.Value = DateTime.Now;
            if (editableNode.Record.EndDate >= dtpStart.MinDate)
                dtpEnd.Value = editableNode.Record.EndDate;
            else
                dtpEnd.Value = DateTime.Now;
            cbResource.Items.AddRange(Chart.Resources.Keys.ToArray());
            // Uses the stored index directly as the combo position.
            cbResource.SelectedIndex = Node.Record.Index;
        }

        private void tbTaskName_TextChanged(object sender, EventArgs e)
        {
            editableNode.Record.Text = tbTaskName.Text;
        }
    }
}
