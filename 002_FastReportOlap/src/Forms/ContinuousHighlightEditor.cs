/*
 * Edits a ContinuousHighlight through a WinForms user control. Each control's change handler
 * writes straight into the shared Highlight object, and HighlightChanged copies that object's
 * state back into the controls. Localize has to run first, because it fills the combo boxes whose
 * indices the later code sets, and it then triggers the first refresh. Choosing a kind shows only
 * that kind's controls. For icon sets, per-icon rule rows are built at run time into the same
 * table and are torn down again when another kind is chosen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Utils;
using SystemBrushes = System.Drawing.SystemBrushes;
using SystemPens = System.Drawing.SystemPens;
using SystemFonts = System.Drawing.SystemFonts;
using FastReport.Olap.Controls;
using System.Collections.Generic;

namespace FastReport.Olap.Forms
{
  /// <summary>
  /// Uses the base class's Highlight and refresh hook, and binds one ContinuousHighlight to the
  /// controls declared below.
  /// </summary>
  public class ContinuousHighlightEditor : BaseHighlightEditor
  {
    private IContainer components;
    private ComboBox cbHighlightKind;
    private Label lblHighlightKind;
    private CheckBox cbShowCellValue;
    private TableLayoutPanel tableControl;
    private Label lblMinValue;
    private Label lblMidValue;
    private Label lblMaxValue;
    private Label lblType;
    private ComboBox cbMinValueType;
    private ComboBox cbMidValueType;
    private ComboBox cbMaxValueType;
    private Label lblValue;
    private TextBox edMinValue;
    private TextBox edMidValue;
    private TextBox edMaxValue;
    private ColorCombo cbMinValueColor;
    private ColorCombo cbMidValueColor;
    private ColorCombo cbMaxValueColor;
    private Label lblColor;
    private Label lblExample;
    private CheckBox cbGradientDraw;
    private PictureBox pbExample;
    private FlowLayoutPanel examplePanel;
    private FlowLayoutPanel outerPanel;
    private Label lblFrameColor;
    private ColorCombo cbFrameColor;
    private Label lblIconSet;
    private ComboBox cbIconSet;
    private Button btnReverseOrder;

    /// <summary>
    /// Resource keys indexed by the integer value of ContinuousHighlightValueType. The two empty
    /// slots sit at the first two values, the bound types, which the loops never reach because they
    /// start at Number. So Number is index 2, which matches the ±2 offsets used by combos that omit
    /// the bound choices.
    /// </summary>
    static string[] valueTypeStr = new string[] { "", "", "Strings,sNumber", "Strings,sPercentByRow", "Strings,sPercentByCol", "Strings,sPercentileByRow", "Strings,sPercentileByCol" };

    /// <summary>
    /// Holds the run-time icon rule rows and their header labels. It is a mutable struct kept in a
    /// field, so it is edited in place through the field; copying it to a local first would change
    /// only the copy.
    /// </summary>
    IconRuleControls iconRuleControls = new IconRuleControls(0);

    /// <summary>
    /// One icon rule row: an icon picker, a value prefix with a &gt;=/&gt; choice, a threshold box
    /// and the threshold's value type.
    /// </summary>
    class IconRuleControl
    {
      public ImageCombo cbImage = new ImageCombo();
      public Label lblInfo = new Label();
      public ComboBox cbRule = new ComboBox();
      public TextBox edValue = new TextBox();
      public ComboBox cbValueType = new ComboBox();
      public FlowLayoutPanel lpInfo = new FlowLayoutPanel();

      public IconRuleControl()
      {
        cbImage.NoImageText = Res.Get("Strings,sNoIcon");
        cbImage.Margin = new Padding(0, 3, 3, 3);
        cbImage.Height = 23;
        cbImage.Width = 90;
        cbImage.UseVisualStyleBackColor = true;

        lblInfo.Margin = new Padding(0, 6, 10, 3);
        // Placeholder only; cbIconSet_SelectedIndexChanged overwrites it with GetImageInfo for the
        // row's image.
        lblInfo.Text = "if value";
        lblInfo.Width = 85;

        cbRule.DropDownStyle = ComboBoxStyle.DropDownList;
        // Index 0 means >= and index 1 means >. Both CbRule_SelectedIndexChanged and
        // cbIconSet_SelectedIndexChanged depend on this order.
        cbRule.Items.Add(">=");
        cbRule.Items.Add(">");
        cbRule.Width = 50;

        lpInfo.Margin = new Padding(0);
        lpInfo.WrapContents = false;
        lpInfo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        lpInfo.AutoSize = true;
        lpInfo.Controls.Add(lblInfo);
        lpInfo.Controls.Add(cbRule);

        cbValueType.DropDownStyle = ComboBoxStyle.DropDownList;

        // Lists only Number through PercentileByCol, so an index here equals the enum value minus
        // 2.
        for (ContinuousHighlightValueType vt = ContinuousHighlightValueType.Number; vt <= ContinuousHighlightValueType.PercentileByCol; vt++)
        {
          cbValueType.Items.Add(Res.Get(valueTypeStr[Convert.ToInt32(vt)]));
        }
      }
    }

    /// <summary>
    /// Header labels are null until CreateIconRuleControls first builds them, and they are reset to
    /// null on removal.
    /// </summary>
    struct IconRuleControls
    {
      public Label lblIcon;
      public Label lblValue;
      public Label lblValueType;
      public List<IconRuleControl> rows;

      /// <summary>
      /// The int argument is unused. Calling this constructor is what gives rows a list;
      /// default(IconRuleControls) would leave it null.
      /// </summary>
      public IconRuleControls(int dummy)
      {
        lblIcon = null;
        lblValue = null;
        lblValueType = null;
        rows = new List<IconRuleControl>();
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ContinuousHighlightEditor"/> class.
    /// </summary>
    public ContinuousHighlightEditor()
    {
      SuspendLayout();

      InitializeComponent();

      // Moves the gradient checkbox into the cell of cbMaxValueColor. The two never show together:
      // the max color appears only for the color scales and the checkbox only for BarChart.
      tableControl.SetCellPosition(cbGradientDraw, new TableLayoutPanelCellPosition(3, 4));

      ResumeLayout(true);
    }

    /// <summary>
    /// Gets the type of the highlight class.
    /// </summary>
    public override Type GetHighlightClass()
    {
      return typeof(ContinuousHighlight);
    }

    public override void Localize()
    {
      lblHighlightKind.Text = Res.Get("Strings,sHighlightKind") + ":";

      // Items are added in enum order, so a combo index equals a ContinuousHighlightKind value;
      // HighlightChanged and the kind handler both depend on this.
      for (ContinuousHighlightKind i = ContinuousHighlightKind.TwoColorScale; i <= ContinuousHighlightKind.IconSet; i++)
      {
        cbHighlightKind.Items.Add(Res.Get(ContinuousHighlight.kindStr[Convert.ToInt32(i)]));
      }

      lblMinValue.Text = Res.Get("Strings,sMinValue") + ":";
      lblMidValue.Text = Res.Get("Strings,sMidValue") + ":";
      lblMaxValue.Text = Res.Get("Strings,sMaxValue") + ":";
      lblType.Text = Res.Get("Strings,sType") + ":";
      lblValue.Text = Res.Get("Strings,sValue") + ":";
      lblColor.Text = Res.Get("Strings,sColor") + ":";
      lblFrameColor.Text = Res.Get("Strings,sFrameColor") + ":";
      lblExample.Text = Res.Get("Strings,sExample") + ":";

      // Min and max combos start with two bound entries, so their index is the value type itself
      // (0 and 1 for the bound types, 2 for Number). The mid combo has no bound entries.
      cbMinValueType.Items.Add(Res.Get("Strings,sMinValueByRow"));
      cbMinValueType.Items.Add(Res.Get("Strings,sMinValueByCol"));
      cbMaxValueType.Items.Add(Res.Get("Strings,sMaxValueByRow"));
      cbMaxValueType.Items.Add(Res.Get("Strings,sMaxValueByCol"));

      for (ContinuousHighlightValueType vt = ContinuousHighlightValueType.Number; vt <= ContinuousHighlightValueType.PercentileByCol; vt++)
      {
        cbMinValueType.Items.Add(Res.Get(valueTypeStr[Convert.ToInt32(vt)]));
        cbMidValueType.Items.Add(Res.Get(valueTypeStr[Convert.ToInt32(vt)]));
        cbMaxValueType.Items.Add(Res.Get(valueTypeStr[Convert.ToInt32(vt)]));
      }

      cbShowCellValue.Text = Res.Get("Strings,sShowCellValue");
      cbGradientDraw.Text = Res.Get("Strings,sGradientDraw");
      btnReverseOrder.Text = Res.Get("Strings,sReverseOrder");
      lblIconSet.Text = Res.Get("Strings,sIconSet") + ":";

      // Empty placeholders. cbIconSet is owner-drawn and paints each entry through DrawIconSet, so
      // only the item count matters.
      for (int i = 0; i < ContinuousHighlight.IconSets.Count; i++)
      {
        cbIconSet.Items.Add("");
      }

      base.Localize();

      // Runs after every combo is filled, so the selections made during the refresh have items to
      // point at.
      HighlightChanged(null, null);
    }

    protected override void HighlightChanged(object sender, EventArgs e)
    {
      int kind = Convert.ToInt32(Highlight.Kind);

      // Assigning a different index raises SelectedIndexChanged. When the index already matches,
      // no event fires, so the handler is called directly; either way the controls are reloaded
      // exactly once.
      if (cbHighlightKind.SelectedIndex != kind)
        cbHighlightKind.SelectedIndex = kind;
      else
        cbHighlightKind_SelectedIndexChanged(null, null);

      pbExample.Invalidate();
    }

    private void cbHighlightKind_SelectedIndexChanged(object sender, EventArgs e)
    {
      ContinuousHighlightKind kind = (ContinuousHighlightKind)cbHighlightKind.SelectedIndex;
      // Writes the kind back; this changes nothing when the call came from HighlightChanged with
      // the same value.
      Highlight.Kind = kind;

      // Batches the many visibility changes below into a single layout pass at ResumeLayout.
      SuspendLayout();

      lblMinValue.Visible = kind == ContinuousHighlightKind.TwoColorScale || kind == ContinuousHighlightKind.ThreeColorScale || kind == ContinuousHighlightKind.BarChart;
      cbMinValueType.Visible = kind == ContinuousHighlightKind.TwoColorScale || kind == ContinuousHighlightKind.ThreeColorScale || kind == ContinuousHighlightKind.BarChart;
      edMinValue.Visible = kind == ContinuousHighlightKind.TwoColorScale || kind == ContinuousHighlightKind.ThreeColorScale || kind == ContinuousHighlightKind.BarChart;
      cbMinValueColor.Visible = kind == ContinuousHighlightKind.TwoColorScale || kind == ContinuousHighlightKind.ThreeColorScale || kind == ContinuousHighlightKind.BarChart;

      lblMidValue.Visible = kind == ContinuousHighlightKind.ThreeColorScale;
      cbMidValueType.Visible = kind == ContinuousHighlightKind.ThreeColorScale;
      edMidValue.Visible = kind == ContinuousHighlightKind.ThreeColorScale;
      cbMidValueColor.Visible = kind == ContinuousHighlightKind.ThreeColorScale;

      lblMaxValue.Visible = kind == ContinuousHighlightKind.TwoColorScale || kind == ContinuousHighlightKind.ThreeColorScale || kind == ContinuousHighlightKind.BarChart;
      cbMaxValueType.Visible = kind == ContinuousHighlightKind.TwoColorScale || kind == ContinuousHighlightKind.ThreeColorScale || kind == ContinuousHighlightKind.BarChart;
      edMaxValue.Visible = kind == ContinuousHighlightKind.TwoColorScale || kind == ContinuousHighlightKind.ThreeColorScale || kind == ContinuousHighlightKind.BarChart;
      // For BarChart the max color stays hidden; the bar uses only the min color, which is
      // relabelled as the bar color below.
      cbMaxValueColor.Visible = kind == ContinuousHighlightKind.TwoColorScale || kind == ContinuousHighlightKind.ThreeColorScale;

      lblType.Visible = kind == ContinuousHighlightKind.TwoColorScale || kind == ContinuousHighlightKind.ThreeColorScale || kind == ContinuousHighlightKind.BarChart;

      lblValue.Visible = kind == ContinuousHighlightKind.TwoColorScale || kind == ContinuousHighlightKind.ThreeColorScale || kind == ContinuousHighlightKind.BarChart;

      lblColor.Visible = kind == ContinuousHighlightKind.TwoColorScale || kind == ContinuousHighlightKind.ThreeColorScale || kind == ContinuousHighlightKind.BarChart;

      lblFrameColor.Visible = kind == ContinuousHighlightKind.BarChart;
      cbFrameColor.Visible = kind == ContinuousHighlightKind.BarChart;

      cbShowCellValue.Visible = kind == ContinuousHighlightKind.BarChart || kind == ContinuousHighlightKind.IconSet;

      cbGradientDraw.Visible = kind == ContinuousHighlightKind.BarChart;

      lblIconSet.Visible = kind == ContinuousHighlightKind.IconSet;
      cbIconSet.Visible = kind == ContinuousHighlightKind.IconSet;
      btnReverseOrder.Visible = kind == ContinuousHighlightKind.IconSet;

      switch (kind)
      {
        case ContinuousHighlightKind.TwoColorScale:
        case ContinuousHighlightKind.ThreeColorScale:
          {
            // Drops any rule rows left from an earlier IconSet selection.
            RemoveIconRuleControls();

            lblColor.Text = Res.Get("Strings,sColor") + ":";
            lblMinValue.Text = Res.Get("Strings,sMinValue") + ":";
            lblMaxValue.Text = Res.Get("Strings,sMaxValue") + ":";

            // Setting the index raises cbMinValueType_SelectedIndexChanged, which stores the type
            // again and reloads edMinValue. The new text in turn raises edMinValue_TextChanged,
            // which parses it back into MinValue.
            cbMinValueType.SelectedIndex = Convert.ToInt32(Highlight.MinValueType);

            // The mid combo lacks the bound entries; for example, MidValueType Number (2) selects
            // index 0. This runs for TwoColorScale too, while the mid controls are hidden.
            cbMidValueType.SelectedIndex = Convert.ToInt32(Highlight.MidValueType) - 2;

            cbMaxValueType.SelectedIndex = Convert.ToInt32(Highlight.MaxValueType);

            cbMinValueColor.SelectedValue = Highlight.MinValueColor;
            cbMidValueColor.SelectedValue = Highlight.MidValueColor;
            cbMaxValueColor.SelectedValue = Highlight.MaxValueColor;

            break;
          }

        case ContinuousHighlightKind.BarChart:
          {
            RemoveIconRuleControls();

            lblColor.Text = Res.Get("Strings,sBarColor") + ":";
            // Bar charts reuse the min/max rows, labelled as the shortest and longest bar.
            lblMinValue.Text = Res.Get("Strings,sTheShortestBar") + ":";
            lblMaxValue.Text = Res.Get("Strings,sTheLongestBar") + ":";

            cbMinValueType.SelectedIndex = Convert.ToInt32(Highlight.MinValueType);

            cbMaxValueType.SelectedIndex = Convert.ToInt32(Highlight.MaxValueType);

            cbMinValueColor.SelectedValue = Highlight.MinValueColor;

            cbFrameColor.SelectedValue = Highlight.FrameColor;

            cbShowCellValue.Checked = Highlight.ShowCellValue;

            cbGradientDraw.Checked = Highlight.GradientDraw;

            break;
          }

        case ContinuousHighlightKind.IconSet:
          {
            cbShowCellValue.Checked = Highlight.ShowCellValue;

            // Same reload pattern as HighlightChanged: the handler runs whether or not the index
            // changes.
            if (cbIconSet.SelectedIndex != Highlight.IconSet)
              cbIconSet.SelectedIndex = Highlight.IconSet;
            else
              cbIconSet_SelectedIndexChanged(null, null);
            break;
          }
      }

      ResumeLayout(true);
    }

    /// <summary>
    /// Gets or sets the continuous highlight.
    /// </summary>
    /// <value>
    /// The continuous highlight.
    /// </value>
    public ContinuousHighlight Highlight
    {
      get { return (ContinuousHighlight)base.Highlight; }
      // Copies the given highlight into the existing object through Assign instead of replacing
      // the reference the base holds.
      set { base.Highlight.Assign(value); }
    }

    private void cbMinValueType_SelectedIndexChanged(object sender, EventArgs e)
    {
      ContinuousHighlightValueType vt = (ContinuousHighlightValueType)cbMinValueType.SelectedIndex;
      Highlight.MinValueType = vt;

      // Bound types take their limit from the row or column, so the box is disabled. Its label
      // text still raises edMinValue_TextChanged, which stores 0 unless that text parses as a
      // number.
      if (vt == ContinuousHighlightValueType.BoundByRow || vt == ContinuousHighlightValueType.BoundByCol)
      {
        edMinValue.Text = Res.Get("Strings,sMinValue");
        edMinValue.Enabled = false;
      }
      else
      {
        edMinValue.Text = Highlight.MinValue.ToString();
        edMinValue.Enabled = true;
      }
    }

    private void cbMidValueType_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Adds 2 back because this combo starts at Number. Bound types can't be chosen for the mid
      // point, so the box is never disabled.
      ContinuousHighlightValueType vt = (ContinuousHighlightValueType)(cbMidValueType.SelectedIndex + 2);
      Highlight.MidValueType = vt;
      edMidValue.Text = Highlight.MidValue.ToString();
    }

    private void cbMaxValueType_SelectedIndexChanged(object sender, EventArgs e)
    {
      ContinuousHighlightValueType vt = (ContinuousHighlightValueType)cbMaxValueType.SelectedIndex;
      Highlight.MaxValueType = vt;

      if (vt == ContinuousHighlightValueType.BoundByRow || vt == ContinuousHighlightValueType.BoundByCol)
      {
        edMaxValue.Text = Res.Get("Strings,sMaxValue");
        edMaxValue.Enabled = false;
      }
      else
      {
        edMaxValue.Text = Highlight.MaxValue.ToString();
        edMaxValue.Enabled = true;
      }
    }

    private void cbMinValueColor_SelectedValueChanged(object sender, EventArgs e)
    {
      Highlight.MinValueColor = cbMinValueColor.SelectedValue;
    }

    private void cbMidValueColor_SelectedValueChanged(object sender, EventArgs e)
    {
      Highlight.MidValueColor = cbMidValueColor.SelectedValue;
    }

    private void cbMaxValueColor_SelectedValueChanged(object sender, EventArgs e)
    {
      Highlight.MaxValueColor = cbMaxValueColor.SelectedValue;
    }

    private void edMinValue_TextChanged(object sender, EventArgs e)
    {
      double value;
      // Parses with the current culture. Empty or non-numeric text stores 0 rather than keeping
      // the previous value.
      if (Double.TryParse(edMinValue.Text, out value))
        Highlight.MinValue = value;
      else
        Highlight.MinValue = 0;
    }

    private void edMidValue_TextChanged(object sender, EventArgs e)
    {
      double value;
      if (Double.TryParse(edMidValue.Text, out value))
        Highlight.MidValue = value;
      else
        Highlight.MidValue = 0;
    }

    private void edMaxValue_TextChanged(object sender, EventArgs e)
    {
      double value;
      if (Double.TryParse(edMaxValue.Text, out value))
        Highlight.MaxValue = value;
      else
        Highlight.MaxValue = 0;
    }

    private void pbExample_Paint(object sender, PaintEventArgs e)
    {
      Rectangle rect = pbExample.ClientRectangle;
      // DrawRectangle covers width+1 by height+1 pixels, so the size is reduced first to keep the
      // right and bottom edges visible. For a 296×25 client area the frame is drawn as 295×24.
      rect.Width--;
      rect.Height--;
      e.Graphics.DrawRectangle(SystemPens.WindowText, rect);
      rect.Width++;
      rect.Height++;

      // After restoring the size, a 2-pixel inset leaves the sample a 292×21 area at (2,2), inside
      // the frame.
      rect.Inflate(-2, -2);
      Highlight.DrawExample(e.Graphics, rect);
    }

    private void cbShowCellValue_CheckedChanged(object sender, EventArgs e)
    {
      Highlight.ShowCellValue = cbShowCellValue.Checked;
    }

    private void cbGradientDraw_CheckedChanged(object sender, EventArgs e)
    {
      Highlight.GradientDraw = cbGradientDraw.Checked;
    }

    private void cbFrameColor_SelectedValueChanged(object sender, EventArgs e)
    {
      Highlight.FrameColor = cbFrameColor.SelectedValue;
    }

    private void cbIconSet_DrawItem(object sender, DrawItemEventArgs e)
    {
      e.DrawBackground();
      Rectangle bounds = e.Bounds;
      // e.Index is -1 when there is no item to draw; the currently chosen IconSet is drawn in its
      // place.
      int index = e.Index == -1 ? Highlight.IconSet : e.Index;
      Highlight.DrawIconSet(e.Graphics, bounds, index);
    }

    /// <summary>
    /// Disposes one rule row's controls and drops one table row. Callers remove from the end so the
    /// remaining indices stay valid, and the table's last row and style are this row's.
    /// </summary>
    void RemoveIconRuleControl(int index)
    {
      iconRuleControls.rows[index].cbImage.Dispose();
      iconRuleControls.rows[index].lblInfo.Dispose();
      iconRuleControls.rows[index].cbRule.Dispose();
      iconRuleControls.rows[index].lpInfo.Dispose();
      iconRuleControls.rows[index].edValue.Dispose();
      iconRuleControls.rows[index].cbValueType.Dispose();

      iconRuleControls.rows.RemoveAt(index);

      tableControl.RowCount--;
      tableControl.RowStyles.RemoveAt(tableControl.RowCount);
    }

    void RemoveIconRuleControls()
    {
      // Removes from the last row backwards, which RemoveIconRuleControl needs so that the indices
      // and table rows stay in step.
      for (int i = iconRuleControls.rows.Count - 1; i >= 0; i--)
      {
        RemoveIconRuleControl(i);
      }

      // The three header labels are created together, so one null check covers all of them.
      if (iconRuleControls.lblIcon != null)
      {
        iconRuleControls.lblIcon.Dispose();
        iconRuleControls.lblIcon = null;
        iconRuleControls.lblValue.Dispose();
        iconRuleControls.lblValue = null;
        iconRuleControls.lblValueType.Dispose();
        iconRuleControls.lblValueType = null;
      }
    }

    int AddTableRow()
    {
      // Appends an auto-sized row and returns its index; with RowCount 8 the new row is 8.
      tableControl.RowCount++;
      tableControl.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      return tableControl.RowCount - 1;
    }

    void CreateIconRuleControls(int count)
    {
      SuspendLayout();

      // Drops only the surplus rows above count, from the end. Rows below count are kept and
      // reused in the loop further down.
      for (int i = iconRuleControls.rows.Count - 1; i >= count; i--)
      {
        RemoveIconRuleControl(i);
      }

      int row;

      // The header row is built once and then left in place across icon set changes.
      if (iconRuleControls.lblIcon == null)
      {
        row = AddTableRow();
        iconRuleControls.lblIcon = new Label();
        iconRuleControls.lblIcon.Text = Res.Get("Strings,sIcon") + ":";
        iconRuleControls.lblIcon.Margin = new Padding(0, 3, 3, 0);
        tableControl.Controls.Add(iconRuleControls.lblIcon, 0, row);

        iconRuleControls.lblValue = new Label();
        iconRuleControls.lblValue.Margin = new Padding(0, 3, 3, 0);
        iconRuleControls.lblValue.Text = Res.Get("Strings,sValue") + ":";
        tableControl.Controls.Add(iconRuleControls.lblValue, 2, row);

        iconRuleControls.lblValueType = new Label();
        iconRuleControls.lblValueType.Margin = new Padding(0, 3, 3, 0);
        iconRuleControls.lblValueType.Text = Res.Get("Strings,sType") + ":";
        tableControl.Controls.Add(iconRuleControls.lblValueType, 3, row);
      }

      for (int i = 0; i < count; i++)
      {
        IconRuleControl irc;

        // Handlers are attached only when a row is created, so reusing a row never subscribes
        // twice.
        if (iconRuleControls.rows.Count <= i)
        {
          irc = new IconRuleControl();
          iconRuleControls.rows.Add(irc);
          irc.cbImage.Changed += CbImage_Changed;
          irc.cbRule.SelectedIndexChanged += CbRule_SelectedIndexChanged;
          irc.edValue.TextChanged += EdValue_TextChanged;
          irc.cbValueType.SelectedIndexChanged += CbValueType_SelectedIndexChanged;

          row = AddTableRow();
          tableControl.Controls.Add(irc.cbImage, 0, row);
          tableControl.Controls.Add(irc.lpInfo, 1, row);
        }
        else
        {
          irc = iconRuleControls.rows[i];
          // A reused row finds its table row from its icon picker's cell.
          row = tableControl.GetPositionFromControl(irc.cbImage).Row;
        }

        // Reassigned on every call because a new icon set can bring a different image list.
        irc.cbImage.ImageList = Highlight.Images;

        // Rows are shown in reverse image order: with count 3, rows 0, 1 and 2 get tags 2, 1 and
        // 0. The row handlers use the tag as the image index they edit.
        irc.cbImage.Tag = count - i - 1;
        irc.cbRule.Tag = count - i - 1;
        irc.edValue.Tag = count - i - 1;
        irc.cbValueType.Tag = count - i - 1;

        // Every row except the last gets a threshold: its value box and type combo go into columns
        // 2 and 3. The last row (tag 0) has no threshold, so the rule combo is hidden and both
        // controls are taken out of the table.
        if (i < count - 1)
        {
          irc.cbRule.Visible = true;
          tableControl.Controls.Add(irc.edValue, 2, row);
          tableControl.Controls.Add(irc.cbValueType, 3, row);
        }
        else
        {
          irc.cbRule.Visible = false;
          tableControl.Controls.Remove(irc.edValue);
          tableControl.Controls.Remove(irc.cbValueType);
        }
      }

      ResumeLayout(true);
    }

    private void CbValueType_SelectedIndexChanged(object sender, EventArgs e)
    {
      ComboBox cb = (ComboBox)sender;
      // The type combo lists only Number and up, so 2 is added to recover the enum value.
      Highlight.SetImageValueType(Convert.ToInt32(cb.Tag), (ContinuousHighlightValueType)(cb.SelectedIndex + 2));
    }

    private void EdValue_TextChanged(object sender, EventArgs e)
    {
      TextBox tb = (TextBox)sender;
      double value;
      if (Double.TryParse(tb.Text, out value))
        Highlight.SetImageValue(Convert.ToInt32(tb.Tag), value);
      else
        Highlight.SetImageValue(Convert.ToInt32(tb.Tag), 0);
    }

    private void CbRule_SelectedIndexChanged(object sender, EventArgs e)
    {
      ComboBox cb = (ComboBox)sender;
      // Index 0 is ">=", so any other selection stores a strict greater-than.
      Highlight.SetImageValueGreaterEqual(Convert.ToInt32(cb.Tag), cb.SelectedIndex == 0);
    }

    private void CbImage_Changed(object sender, EventArgs e)
    {
      ImageCombo cb = (ImageCombo)sender;
      Highlight.SetImageIndex(Convert.ToInt32(cb.Tag), cb.ImageIndex);
    }

    private void cbIconSet_SelectedIndexChanged(object sender, EventArgs e)
    {
      Highlight.IconSet = cbIconSet.SelectedIndex;

      // Read only after IconSet is assigned, because the image count depends on the chosen set.
      int count = Highlight.ImageCount;

      CreateIconRuleControls(count);

      for (int i = 0; i < count; i++)
      {
        // Uses the same reversed mapping as the row tags, so row i shows and edits image count - i
        // - 1.
        int imageIndex = count - i - 1;

        iconRuleControls.rows[i].cbImage.ImageIndex = Highlight.GetImageIndex(imageIndex);
        iconRuleControls.rows[i].lblInfo.Text = Highlight.GetImageInfo(imageIndex);

        // Assigning these values raises the row handlers, which write them back into the highlight
        // through the row tags. The last row has no threshold to load.
        if (i < count - 1)
        {
          iconRuleControls.rows[i].cbRule.SelectedIndex = Highlight.GetImageValueGreaterEqual(imageIndex) ? 0 : 1;
          iconRuleControls.rows[i].edValue.Text = Highlight.GetImageValue(imageIndex).ToString();
          iconRuleControls.rows[i].cbValueType.SelectedIndex = Convert.ToInt32(Highlight.GetImageValueType(imageIndex)) - 2;
        }
      }
    }

    private void btnReverseOrder_Click(object sender, EventArgs e)
    {
      // Only calls into the highlight; this handler does not itself reload the rule rows or the
      // example.
      Highlight.SetImageReverseOrder();
    }

    protected override void Dispose(bool disposing)
    {
      // Disposes the component container only when called from Dispose(); the base call then
      // disposes the control and its child controls.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.cbHighlightKind = new System.Windows.Forms.ComboBox();
            this.lblHighlightKind = new System.Windows.Forms.Label();
            this.cbShowCellValue = new System.Windows.Forms.CheckBox();
            this.tableControl = new System.Windows.Forms.TableLayoutPanel();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblMinValue = new System.Windows.Forms.Label();
            this.lblMidValue = new System.Windows.Forms.Label();
            this.lblMaxValue = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.cbMinValueType = new System.Windows.Forms.ComboBox();
            this.cbMidValueType = new System.Windows.Forms.ComboBox();
            this.cbMaxValueType = new System.Windows.Forms.ComboBox();
            this.edMinValue = new System.Windows.Forms.TextBox();
            this.edMidValue = new System.Windows.Forms.TextBox();
            this.edMaxValue = new System.Windows.Forms.TextBox();
            this.cbMinValueColor = new FastReport.Olap.Controls.ColorCombo();
            this.lblColor = new System.Windows.Forms.Label();
            this.cbGradientDraw = new System.Windows.Forms.CheckBox();
            this.lblIconSet = new System.Windows.Forms.Label();
            this.cbFrameColor = new FastReport.Olap.Controls.ColorCombo();
            this.cbMidValueColor = new FastReport.Olap.Controls.ColorCombo();
            this.cbMaxValueColor = new FastReport.Olap.Controls.ColorCombo();
            this.lblFrameColor = new System.Windows.Forms.Label();
            this.cbIconSet = new System.Windows.Forms.ComboBox();
            this.btnReverseOrder = new System.Windows.Forms.Button();
            this.lblExample = new System.Windows.Forms.Label();
            this.pbExample = new System.Windows.Forms.PictureBox();
            this.examplePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.outerPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.tableControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbExample)).BeginInit();
            this.examplePanel.SuspendLayout();
            this.outerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbHighlightKind
            // 
            this.cbHighlightKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHighlightKind.FormattingEnabled = true;
            this.cbHighlightKind.Location = new System.Drawing.Point(93, 3);
            this.cbHighlightKind.Name = "cbHighlightKind";
            this.cbHighlightKind.Size = new System.Drawing.Size(145, 21);
            this.cbHighlightKind.TabIndex = 0;
            this.cbHighlightKind.SelectedIndexChanged += new System.EventHandler(this.cbHighlightKind_SelectedIndexChanged);
            // 
            // lblHighlightKind
            // 
            this.lblHighlightKind.AutoSize = true;
            this.lblHighlightKind.Location = new System.Drawing.Point(0, 6);
            this.lblHighlightKind.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.lblHighlightKind.Name = "lblHighlightKind";
            this.lblHighlightKind.Size = new System.Drawing.Size(35, 13);
            this.lblHighlightKind.TabIndex = 1;
            this.lblHighlightKind.Text = "label1";
            // 
            // cbShowCellValue
            // 
            this.cbShowCellValue.AutoSize = true;
            this.cbShowCellValue.Location = new System.Drawing.Point(395, 5);
            this.cbShowCellValue.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.cbShowCellValue.Name = "cbShowCellValue";
            this.cbShowCellValue.Size = new System.Drawing.Size(80, 17);
            this.cbShowCellValue.TabIndex = 2;
            this.cbShowCellValue.Text = "checkBox1";
            this.cbShowCellValue.UseVisualStyleBackColor = true;
            this.cbShowCellValue.CheckedChanged += new System.EventHandler(this.cbShowCellValue_CheckedChanged);
            // 
            // tableControl
            // 
            this.tableControl.AutoSize = true;
            this.tableControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableControl.ColumnCount = 4;
            this.tableControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tableControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableControl.Controls.Add(this.lblValue, 0, 3);
            this.tableControl.Controls.Add(this.lblHighlightKind, 0, 0);
            this.tableControl.Controls.Add(this.cbHighlightKind, 1, 0);
            this.tableControl.Controls.Add(this.lblMinValue, 1, 1);
            this.tableControl.Controls.Add(this.lblMidValue, 2, 1);
            this.tableControl.Controls.Add(this.lblMaxValue, 3, 1);
            this.tableControl.Controls.Add(this.lblType, 0, 2);
            this.tableControl.Controls.Add(this.cbMinValueType, 1, 2);
            this.tableControl.Controls.Add(this.cbMidValueType, 2, 2);
            this.tableControl.Controls.Add(this.cbMaxValueType, 3, 2);
            this.tableControl.Controls.Add(this.cbShowCellValue, 3, 0);
            this.tableControl.Controls.Add(this.edMinValue, 1, 3);
            this.tableControl.Controls.Add(this.edMidValue, 2, 3);
            this.tableControl.Controls.Add(this.edMaxValue, 3, 3);
            this.tableControl.Controls.Add(this.cbMinValueColor, 1, 4);
            this.tableControl.Controls.Add(this.lblColor, 0, 4);
            this.tableControl.Controls.Add(this.cbGradientDraw, 2, 0);
            this.tableControl.Controls.Add(this.lblIconSet, 0, 7);
            this.tableControl.Controls.Add(this.cbFrameColor, 1, 6);
            this.tableControl.Controls.Add(this.cbMidValueColor, 2, 4);
            this.tableControl.Controls.Add(this.cbMaxValueColor, 3, 4);
            this.tableControl.Controls.Add(this.lblFrameColor, 0, 6);
            this.tableControl.Controls.Add(this.cbIconSet, 1, 7);
            this.tableControl.Controls.Add(this.btnReverseOrder, 2, 7);
            this.tableControl.Location = new System.Drawing.Point(3, 3);
            this.tableControl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.tableControl.Name = "tableControl";
            this.tableControl.RowCount = 8;
            this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableControl.Size = new System.Drawing.Size(543, 182);
            this.tableControl.TabIndex = 3;
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.Location = new System.Drawing.Point(0, 79);
            this.lblValue.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(35, 13);
            this.lblValue.TabIndex = 10;
            this.lblValue.Text = "label1";
            // 
            // lblMinValue
            // 
            this.lblMinValue.AutoSize = true;
            this.lblMinValue.Location = new System.Drawing.Point(93, 33);
            this.lblMinValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblMinValue.Name = "lblMinValue";
            this.lblMinValue.Size = new System.Drawing.Size(35, 13);
            this.lblMinValue.TabIndex = 3;
            this.lblMinValue.Text = "label1";
            // 
            // lblMidValue
            // 
            this.lblMidValue.AutoSize = true;
            this.lblMidValue.Location = new System.Drawing.Point(244, 33);
            this.lblMidValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblMidValue.Name = "lblMidValue";
            this.lblMidValue.Size = new System.Drawing.Size(35, 13);
            this.lblMidValue.TabIndex = 4;
            this.lblMidValue.Text = "label2";
            // 
            // lblMaxValue
            // 
            this.lblMaxValue.AutoSize = true;
            this.lblMaxValue.Location = new System.Drawing.Point(395, 33);
            this.lblMaxValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblMaxValue.Name = "lblMaxValue";
            this.lblMaxValue.Size = new System.Drawing.Size(35, 13);
            this.lblMaxValue.TabIndex = 5;
            this.lblMaxValue.Text = "label3";
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(0, 52);
            this.lblType.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(35, 13);
            this.lblType.TabIndex = 6;
            this.lblType.Text = "label1";
            // 
            // cbMinValueType
            // 
            this.cbMinValueType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMinValueType.FormattingEnabled = true;
            this.cbMinValueType.Location = new System.Drawing.Point(93, 49);
            this.cbMinValueType.Name = "cbMinValueType";
            this.cbMinValueType.Size = new System.Drawing.Size(145, 21);
            this.cbMinValueType.TabIndex = 7;
            this.cbMinValueType.SelectedIndexChanged += new System.EventHandler(this.cbMinValueType_SelectedIndexChanged);
            // 
            // cbMidValueType
            // 
            this.cbMidValueType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMidValueType.FormattingEnabled = true;
            this.cbMidValueType.Location = new System.Drawing.Point(244, 49);
            this.cbMidValueType.Name = "cbMidValueType";
            this.cbMidValueType.Size = new System.Drawing.Size(145, 21);
            this.cbMidValueType.TabIndex = 8;
            this.cbMidValueType.SelectedIndexChanged += new System.EventHandler(this.cbMidValueType_SelectedIndexChanged);
            // 
            // cbMaxValueType
            // 
            this.cbMaxValueType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaxValueType.FormattingEnabled = true;
            this.cbMaxValueType.Location = new System.Drawing.Point(395, 49);
            this.cbMaxValueType.Name = "cbMaxValueType";
            this.cbMaxValueType.Size = new System.Drawing.Size(145, 21);
            this.cbMaxValueType.TabIndex = 9;
            this.cbMaxValueType.SelectedIndexChanged += new System.EventHandler(this.cbMaxValueType_SelectedIndexChanged);
            // 
            // edMinValue
            // 
            this.edMinValue.Location = new System.Drawing.Point(93, 76);
            this.edMinValue.Name = "edMinValue";
            this.edMinValue.Size = new System.Drawing.Size(145, 20);
            this.edMinValue.TabIndex = 11;
            this.edMinValue.TextChanged += new System.EventHandler(this.edMinValue_TextChanged);
            // 
            // edMidValue
            // 
            this.edMidValue.Location = new System.Drawing.Point(244, 76);
            this.edMidValue.Name = "edMidValue";
            this.edMidValue.Size = new System.Drawing.Size(145, 20);
            this.edMidValue.TabIndex = 12;
            this.edMidValue.TextChanged += new System.EventHandler(this.edMidValue_TextChanged);
            // 
            // edMaxValue
            // 
            this.edMaxValue.Location = new System.Drawing.Point(395, 76);
            this.edMaxValue.Name = "edMaxValue";
            this.edMaxValue.Size = new System.Drawing.Size(145, 20);
            this.edMaxValue.TabIndex = 13;
            this.edMaxValue.TextChanged += new System.EventHandler(this.edMaxValue_TextChanged);
            // 
            // cbMinValueColor
            // 
            this.cbMinValueColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbMinValueColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMinValueColor.FormattingEnabled = true;
            this.cbMinValueColor.Location = new System.Drawing.Point(93, 102);
            this.cbMinValueColor.Name = "cbMinValueColor";
            this.cbMinValueColor.SelectedValue = System.Drawing.Color.White;
            this.cbMinValueColor.Size = new System.Drawing.Size(145, 21);
            this.cbMinValueColor.TabIndex = 14;
            this.cbMinValueColor.SelectedValueChanged += new System.EventHandler(this.cbMinValueColor_SelectedValueChanged);
            // 
            // lblColor
            // 
            this.lblColor.AutoSize = true;
            this.lblColor.Location = new System.Drawing.Point(0, 105);
            this.lblColor.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new System.Drawing.Size(35, 13);
            this.lblColor.TabIndex = 17;
            this.lblColor.Text = "label1";
            // 
            // cbGradientDraw
            // 
            this.cbGradientDraw.AutoSize = true;
            this.cbGradientDraw.Location = new System.Drawing.Point(244, 5);
            this.cbGradientDraw.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.cbGradientDraw.Name = "cbGradientDraw";
            this.cbGradientDraw.Size = new System.Drawing.Size(80, 17);
            this.cbGradientDraw.TabIndex = 20;
            this.cbGradientDraw.Text = "checkBox1";
            this.cbGradientDraw.UseVisualStyleBackColor = true;
            this.cbGradientDraw.CheckedChanged += new System.EventHandler(this.cbGradientDraw_CheckedChanged);
            // 
            // lblIconSet
            // 
            this.lblIconSet.AutoSize = true;
            this.lblIconSet.Location = new System.Drawing.Point(0, 159);
            this.lblIconSet.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
            this.lblIconSet.Name = "lblIconSet";
            this.lblIconSet.Size = new System.Drawing.Size(35, 13);
            this.lblIconSet.TabIndex = 23;
            this.lblIconSet.Text = "label1";
            // 
            // cbFrameColor
            // 
            this.cbFrameColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbFrameColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFrameColor.FormattingEnabled = true;
            this.cbFrameColor.Location = new System.Drawing.Point(93, 129);
            this.cbFrameColor.Name = "cbFrameColor";
            this.cbFrameColor.SelectedValue = System.Drawing.Color.White;
            this.cbFrameColor.Size = new System.Drawing.Size(145, 21);
            this.cbFrameColor.TabIndex = 22;
            this.cbFrameColor.SelectedValueChanged += new System.EventHandler(this.cbFrameColor_SelectedValueChanged);
            // 
            // cbMidValueColor
            // 
            this.cbMidValueColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbMidValueColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMidValueColor.FormattingEnabled = true;
            this.cbMidValueColor.Location = new System.Drawing.Point(244, 102);
            this.cbMidValueColor.Name = "cbMidValueColor";
            this.cbMidValueColor.SelectedValue = System.Drawing.Color.White;
            this.cbMidValueColor.Size = new System.Drawing.Size(145, 21);
            this.cbMidValueColor.TabIndex = 15;
            this.cbMidValueColor.SelectedValueChanged += new System.EventHandler(this.cbMidValueColor_SelectedValueChanged);
            // 
            // cbMaxValueColor
            // 
            this.cbMaxValueColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbMaxValueColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaxValueColor.FormattingEnabled = true;
            this.cbMaxValueColor.Location = new System.Drawing.Point(395, 102);
            this.cbMaxValueColor.Name = "cbMaxValueColor";
            this.cbMaxValueColor.SelectedValue = System.Drawing.Color.White;
            this.cbMaxValueColor.Size = new System.Drawing.Size(145, 21);
            this.cbMaxValueColor.TabIndex = 16;
            this.cbMaxValueColor.SelectedValueChanged += new System.EventHandler(this.cbMaxValueColor_SelectedValueChanged);
            // 
            // lblFrameColor
            // 
            this.lblFrameColor.AutoSize = true;
            this.lblFrameColor.Location = new System.Drawing.Point(0, 132);
            this.lblFrameColor.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
            this.lblFrameColor.Name = "lblFrameColor";
            this.lblFrameColor.Size = new System.Drawing.Size(35, 13);
            this.lblFrameColor.TabIndex = 21;
            this.lblFrameColor.Text = "label1";
            // 
            // cbIconSet
            // 
            this.cbIconSet.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbIconSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbIconSet.FormattingEnabled = true;
            this.cbIconSet.Location = new System.Drawing.Point(93, 156);
            this.cbIconSet.Name = "cbIconSet";
            this.cbIconSet.Size = new System.Drawing.Size(145, 21);
            this.cbIconSet.TabIndex = 24;
            this.cbIconSet.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbIconSet_DrawItem);
            this.cbIconSet.SelectedIndexChanged += new System.EventHandler(this.cbIconSet_SelectedIndexChanged);
            // 
            // btnReverseOrder
            // 
            this.btnReverseOrder.Location = new System.Drawing.Point(244, 156);
            this.btnReverseOrder.Name = "btnReverseOrder";
            this.btnReverseOrder.Size = new System.Drawing.Size(100, 23);
            this.btnReverseOrder.TabIndex = 25;
            this.btnReverseOrder.Text = "button1";
            this.btnReverseOrder.UseVisualStyleBackColor = true;
            this.btnReverseOrder.Click += new System.EventHandler(this.btnReverseOrder_Click);
            // 
            // lblExample
            // 
            this.lblExample.AutoSize = true;
            this.lblExample.Location = new System.Drawing.Point(0, 6);
            this.lblExample.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
            this.lblExample.MaximumSize = new System.Drawing.Size(87, 0);
            this.lblExample.MinimumSize = new System.Drawing.Size(87, 0);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new System.Drawing.Size(87, 13);
            this.lblExample.TabIndex = 18;
            this.lblExample.Text = "label1";
            // 
            // pbExample
            // 
            this.pbExample.Location = new System.Drawing.Point(93, 3);
            this.pbExample.MinimumSize = new System.Drawing.Size(145, 25);
            this.pbExample.Name = "pbExample";
            this.pbExample.Size = new System.Drawing.Size(296, 25);
            this.pbExample.TabIndex = 20;
            this.pbExample.TabStop = false;
            this.pbExample.Paint += new System.Windows.Forms.PaintEventHandler(this.pbExample_Paint);
            // 
            // examplePanel
            // 
            this.examplePanel.AutoSize = true;
            this.examplePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.examplePanel.Controls.Add(this.lblExample);
            this.examplePanel.Controls.Add(this.pbExample);
            this.examplePanel.Location = new System.Drawing.Point(3, 185);
            this.examplePanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.examplePanel.Name = "examplePanel";
            this.examplePanel.Size = new System.Drawing.Size(392, 31);
            this.examplePanel.TabIndex = 21;
            this.examplePanel.WrapContents = false;
            // 
            // outerPanel
            // 
            this.outerPanel.AutoSize = true;
            this.outerPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.outerPanel.Controls.Add(this.tableControl);
            this.outerPanel.Controls.Add(this.examplePanel);
            this.outerPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.outerPanel.Location = new System.Drawing.Point(0, 0);
            this.outerPanel.Margin = new System.Windows.Forms.Padding(0);
            this.outerPanel.Name = "outerPanel";
            this.outerPanel.Size = new System.Drawing.Size(549, 216);
            this.outerPanel.TabIndex = 22;
            // 
            // ContinuousHighlightEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.outerPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ContinuousHighlightEditor";
            this.Size = new System.Drawing.Size(549, 216);
            this.tableControl.ResumeLayout(false);
            this.tableControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbExample)).EndInit();
            this.examplePanel.ResumeLayout(false);
            this.examplePanel.PerformLayout();
            this.outerPanel.ResumeLayout(false);
            this.outerPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion
  }
}
