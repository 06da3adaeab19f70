/*
 * A modal dialog edits a Ranges object by showing one RangeControl per range in a two-column
 * table, with an And/Or operator row between consecutive ranges. Setting Ranges subscribes to its
 * Changed event and builds the rows at once. User actions (add, delete, operator choice) are
 * passed to the Ranges object rather than applied to the rows. Rows are added, removed and
 * refilled only in RangesChanged. The Add button and the OK/Cancel panel always occupy the table's
 * last row.
 */
using FastReport.Olap.Types;
using FastReport.Olap.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FastReport.Olap.Forms
{
  /// <summary>
  /// Not a control itself: it builds an And/Or radio pair and a delete button inside a flow panel,
  /// which Placeholder exposes for the form to place.
  /// </summary>
  internal class RangeOperatorEditor
  {
    private FlowLayoutPanel placeholder;
    private RadioButton radioAnd;
    private RadioButton radioOr;
    private Button delBtn;
    /// <summary>
    /// Set while the BinaryOperator setter changes the radios, so refilling from the Ranges does
    /// not raise Changed and feed the value back through SetOperator.
    /// </summary>
    private bool blockUpdate;
    /// <summary>
    /// Position among the form's operators, reassigned on each refill and passed to SetOperator and
    /// Delete; it stays -1 until the first assignment.
    /// </summary>
    public int Index = -1;

    public RangeOperatorEditor()
    {
      placeholder = new FlowLayoutPanel();
      placeholder.WrapContents = false;
      placeholder.AutoSize = true;
      placeholder.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      
      radioAnd = new RadioButton();
      radioAnd.Text = Res.Get("Strings,sAnd");
      radioAnd.AutoSize = true;
      radioAnd.Margin = new Padding(0);
      radioAnd.CheckedChanged += new EventHandler(RadioChanged);

      radioOr = new RadioButton();
      radioOr.Text = Res.Get("Strings,sOr");
      radioOr.AutoSize = true;
      radioOr.Margin = new Padding(3, 0, 0, 0);
      radioOr.CheckedChanged += new EventHandler(RadioChanged);

      delBtn = new Button();
      delBtn.Text = Res.Get("Strings,sDelete");
      delBtn.Margin = new Padding(3, 0, 0, 0);
      delBtn.Click += new EventHandler(DelClicked);

      placeholder.Controls.AddRange(new Control[] { radioAnd, radioOr, delBtn });
    }

    private void DelClicked(object sender, EventArgs e)
    {
      if (Deleted != null)
        Deleted(this, new EventArgs());
    }

    /// <summary>
    /// One click can flip both radios, so Changed may be raised once for each radio that changes
    /// state.
    /// </summary>
    private void RadioChanged(object sender, EventArgs e)
    {
      if (blockUpdate)
        return;

      if (Changed != null)
        Changed(this, new EventArgs());
    }

    public RangeBinaryOperator BinaryOperator
    {
      get
      {
        // Any state other than And being checked, including neither radio checked, reads as Or.
        return radioAnd.Checked ? RangeBinaryOperator.And : RangeBinaryOperator.Or;
      }
      set
      {
        blockUpdate = true;
        try
        {
          radioAnd.Checked = value == RangeBinaryOperator.And;
          radioOr.Checked = value == RangeBinaryOperator.Or;
        }
        finally
        {
          blockUpdate = false;
        }
      }
    }
    
    public Control Placeholder
    {
      get 
      { 
        return placeholder;
      }
    }

    public event EventHandler Changed;
    public event EventHandler Deleted;
  }

  /// <summary>
  /// This is a dialog that edits the Ranges object.
  /// </summary>
  public class RangeEditorForm : BaseDialogForm
  {
    private Ranges ranges;
    private System.ComponentModel.IContainer components;
    private Button addBtn;
    private TableLayoutPanel rangesPanel;
    private FlowLayoutPanel btnPanel;
    private List<RangeOperatorEditor> operators = new List<RangeOperatorEditor>();
    /// <summary>
    /// Both lists are kept in table order; once there is at least one range, operators holds one
    /// entry fewer than frames.
    /// </summary>
    private List<RangeControl> frames = new List<RangeControl>();

    public RangeEditorForm()
    {
      SuspendLayout();
      InitializeComponent();
      // btnPanel flows right to left, so Cancel, added first, ends up rightmost.
      btnPanel.Controls.Add(btnCancel);
      btnPanel.Controls.Add(btnOk);
      btnPanel.Dock = DockStyle.Fill;
      rangesPanel.Controls.Add(addBtn, 0, 0);
      rangesPanel.Controls.Add(btnPanel, 1, 0);
      Localize();
      ResumeLayout(true);
    }

    /// <summary>
    /// Adds, deletes and operator changes reach the passed object while the dialog is open, so the
    /// result only tells which button closed it.
    /// </summary>
    public static bool Edit(Ranges ranges)
    {
      RangeEditorForm editor = new RangeEditorForm();
      editor.Ranges = ranges;
      return editor.ShowDialog() == DialogResult.OK;
    }

    public override void Localize()
    {
      base.Localize();
      Text = Res.Get("Strings,sRangeEditor");
      addBtn.Text = Res.Get("Strings,sAdd");
    }

    public Ranges Ranges
    {
      get { return ranges; }
      set
      {
        ranges = value;
        ranges.Changed += new EventHandler(RangesChanged);
        RangesChanged(ranges, null);
      }
    }

    /// <summary>
    /// Moves the button row down by one and returns the row it vacated. For example, with RowCount
    /// 1 the buttons move from row 0 to row 1, and 0 is returned.
    /// </summary>
    private int AddRow()
    {
      rangesPanel.RowCount++;
      while (rangesPanel.RowStyles.Count < rangesPanel.RowCount)
        rangesPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      int index = rangesPanel.RowCount - 1;
      rangesPanel.SetRow(addBtn, index);
      rangesPanel.SetRow(btnPanel, index);
      return index - 1;
    }

    /// <summary>
    /// Removes the frame just above the button row and, if asked, the operator row above that. With
    /// two ranges (frame 0, operator 1, frame 2, buttons 3), DelRow(true) clears rows 2 and 1 and
    /// leaves RowCount at 2.
    /// </summary>
    private void DelRow(bool withOperator)
    {
      int index = rangesPanel.RowCount - 2;
      Control control = rangesPanel.GetControlFromPosition(0, index);
      rangesPanel.Controls.Remove(control);
      frames.Remove(frames[frames.Count - 1]);
      control.Dispose();
      if (withOperator)
      {
        index--;
        control = rangesPanel.GetControlFromPosition(0, index);
        rangesPanel.Controls.Remove(control);
        RangeOperatorEditor op = operators[operators.Count - 1];
        op.Deleted -= new EventHandler(OperatorDeleted);
        operators.Remove(op);
        control.Dispose();
      }

      rangesPanel.SetRow(addBtn, index);
      rangesPanel.SetRow(btnPanel, index);
      rangesPanel.RowCount = index + 1;
    }

    private void RangesChanged(object sender, EventArgs e)
    {
      SuspendLayout();
      if (frames.Count < ranges.Count)
      {
        for (int i = frames.Count; i < ranges.Count; i++)
        {
          // An operator row goes before every frame except the first.
          if (i > 0)
          {
            RangeOperatorEditor op = new RangeOperatorEditor();
            operators.Add(op);
            op.Deleted += new EventHandler(OperatorDeleted);
            op.Changed += new EventHandler(OperatorChanged);
            int row = AddRow();
            rangesPanel.Controls.Add(op.Placeholder, 0, row);
            rangesPanel.SetColumnSpan(op.Placeholder, 2);
          }

          RangeControl frame = new RangeControl();
          frames.Add(frame);
          int index = AddRow();
          // The frame keeps to the first column, which takes its width (Mono's table layout
          // leaves spanning controls out of the column widths).
          rangesPanel.Controls.Add(frame, 0, index);
        }
      }
      else if (frames.Count > ranges.Count)
      {
        for (int i = frames.Count - 1; i >= ranges.Count; i--)
        {
          // The first frame has no operator row above it, so i > 0 decides whether one is removed.
          DelRow(i > 0);
        }
      }

      if (frames.Count > 0)
      {
        for (int i = 0; i < frames.Count; i++)
        {
          frames[i].Range = ranges[i];
        }

        // Indices are reassigned on every refill, so after a delete each operator's Index again
        // matches its list position.
        for (int i = 0; i < operators.Count; i++)
        {
          operators[i].Index = i;
          operators[i].BinaryOperator = ranges.GetOperator(i);
        }
      }
      ResumeLayout(true);
    }

    private void OperatorChanged(object sender, EventArgs e)
    {
      RangeOperatorEditor op = (RangeOperatorEditor)sender;
      ranges.SetOperator(op.Index, op.BinaryOperator);
    }

    /// <summary>
    /// The operator's Index chooses what Ranges.Delete removes; the rows change only when Ranges
    /// raises Changed.
    /// </summary>
    private void OperatorDeleted(object sender, EventArgs e)
    {
      if (sender is RangeOperatorEditor)
        ranges.Delete(((RangeOperatorEditor)sender).Index);
    }

    private void addBtn_Click(object sender, EventArgs e)
    {
      ranges.Add();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// The positions set here are superseded once the constructor moves addBtn, btnOk, btnCancel
    /// and btnPanel into the layout panels.
    /// </summary>
    private void InitializeComponent()
    {
            this.addBtn = new System.Windows.Forms.Button();
            this.rangesPanel = new System.Windows.Forms.TableLayoutPanel();
            this.btnPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Location = new System.Drawing.Point(180, 47);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.Location = new System.Drawing.Point(102, 47);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0, 7, 7, 0);
            // 
            // addBtn
            // 
            this.addBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addBtn.Location = new System.Drawing.Point(7, 47);
            this.addBtn.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.addBtn.Name = "addBtn";
            this.addBtn.Size = new System.Drawing.Size(75, 23);
            this.addBtn.TabIndex = 5;
            this.addBtn.Text = "Add";
            this.addBtn.UseVisualStyleBackColor = true;
            this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
            // 
            // rangesPanel
            // 
            this.rangesPanel.AutoSize = true;
            this.rangesPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.rangesPanel.ColumnCount = 2;
            this.rangesPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.rangesPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.rangesPanel.Location = new System.Drawing.Point(7, 7);
            this.rangesPanel.Name = "rangesPanel";
            this.rangesPanel.RowCount = 1;
            this.rangesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.rangesPanel.Size = new System.Drawing.Size(0, 0);
            this.rangesPanel.TabIndex = 6;
            // 
            // btnPanel
            // 
            this.btnPanel.AutoSize = true;
            this.btnPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.btnPanel.Location = new System.Drawing.Point(102, 17);
            this.btnPanel.Margin = new System.Windows.Forms.Padding(0);
            this.btnPanel.Name = "btnPanel";
            this.btnPanel.Size = new System.Drawing.Size(0, 0);
            this.btnPanel.TabIndex = 8;
            this.btnPanel.TabStop = true;
            this.btnPanel.WrapContents = false;
            // 
            // RangeEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(261, 77);
            this.Controls.Add(this.btnPanel);
            this.Controls.Add(this.rangesPanel);
            this.Controls.Add(this.addBtn);
            this.Name = "RangeEditorForm";
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.addBtn, 0);
            this.Controls.SetChildIndex(this.rangesPanel, 0);
            this.Controls.SetChildIndex(this.btnPanel, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
    }
    #endregion Windows Form Designer generated code
  }
}
