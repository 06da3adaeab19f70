/*
 * Edits a ContinuousHighlight through the base editor's Highlight object: every control handler
 * writes its value straight into that object, and HighlightChanged reloads the controls from it.
 * Choosing a kind runs cbHighlightKind_SelectedIndexChanged, which shows or hides parts of the
 * fixed min/mid/max grid, fills them from the highlight and, for icon sets, builds extra table
 * rows at run time. Those icon rows live in iconRuleControls; CreateIconRuleControls and
 * RemoveIconRuleControls build and tear them down, and each row's Tag holds its image index,
 * counted in reverse of row order. The combo items that the load code indexes into are only added
 * by Localize, which then performs the first load itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Utils;
using FastReport.Olap.Highlight;
using FastReport.Olap.Controls;

namespace FastReport.Olap.Forms.Highlight
{
  /// <summary>
  /// Represents a control for editing the <see cref="ContinuousHighlight"/> highlighting rules.
  /// </summary>
  /// 
  public partial class ContinuousHighlightEditor : BaseHighlightEditor
  {
    /// <summary>
    /// Starts with null header labels and an empty row list. Because it is a struct held in a
    /// field, its members are changed in place here; copying it to a local would change only the
    /// copy.
    /// </summary>
    private IconRuleControls iconRuleControls = new IconRuleControls(0);

    /// <inheritdoc/>
    public ContinuousHighlightEditor()
    {
      SuspendLayout();
      InitializeComponent();
      // The designer puts cbGradientDraw at column 2, row 0; moving it to column 3, row 4 puts it
      // in the cell cbMaxValueColor also uses. cbHighlightKind_SelectedIndexChanged then swaps the
      // two between these cells by kind.
      tableControl.SetCellPosition(cbGradientDraw, new TableLayoutPanelCellPosition(3, 4));
      ResumeLayout(true);
    }

    /// <inheritdoc/>
    public override Type GetHighlightClass()
    {
      return typeof(ContinuousHighlight);
    }

    /// <inheritdoc/>
    public override void Localize()
    {
      lblHighlightKind.Text = Res.Get("Strings,sHighlightKind") + ":";
      // Kinds are added in enum order. HighlightChanged and cbHighlightKind_SelectedIndexChanged
      // convert directly between combo index and the enum's integer value, so this order has to
      // match the enum.
      for (ContinuousHighlightKind kind = ContinuousHighlightKind.TwoColorScale;
        kind <= ContinuousHighlightKind.IconSet; kind++)
        cbHighlightKind.Items.Add(Res.Get(ContinuousHighlight.kindStr[Convert.ToInt32(kind)]));
      lblMinValue.Text = Res.Get("Strings,sMinValue") + ":";
      lblMidValue.Text = Res.Get("Strings,sMidValue") + ":";
      lblMaxValue.Text = Res.Get("Strings,sMaxValue") + ":";
      lblType.Text = Res.Get("Strings,sType") + ":";
      lblValue.Text = Res.Get("Strings,sValue") + ":";
      lblColor.Text = Res.Get("Strings,sColor") + ":";
      lblFrameColor.Text = Res.Get("Strings,sFrameColor") + ":";
      lblExample.Text = Res.Get("Strings,sExample") + ":";
      // Only the min and max combos get this leading item. It fills index 0, so for them combo
      // index and value type integer are equal; the mid combo starts at Number and is shifted by
      // one.
      cbMinValueType.Items.Add(Res.Get("Strings,sMinValue"));
      cbMaxValueType.Items.Add(Res.Get("Strings,sMaxValue"));
      for (ContinuousHighlightValueType type = ContinuousHighlightValueType.Number;
        type <= ContinuousHighlightValueType.Percentile; type++)
      {
        // valueTypeStr is indexed by the value type's integer value, so each loop pass adds the
        // matching label to all three combos.
        cbMinValueType.Items.Add(Res.Get(valueTypeStr[Convert.ToInt32(type)]));
        cbMidValueType.Items.Add(Res.Get(valueTypeStr[Convert.ToInt32(type)]));
        cbMaxValueType.Items.Add(Res.Get(valueTypeStr[Convert.ToInt32(type)]));
      }
      cbShowCellValue.Text = Res.Get("Strings,sShowCellValue");
      cbGradientDraw.Text = Res.Get("Strings,sGradientDraw");
      btnReverseOrder.Text = Res.Get("Strings,sReverseOrder");
      btnNegative.Text = Res.Get("Highlight,Continuous,NegativeValues");

      lblIconSet.Text = Res.Get("Strings,sIconSet") + ":";
      // The items are blank placeholders. cbIconSet is owner-drawn and cbIconSet_DrawItem paints
      // each set's icons from the item index, so only the item count matters.
      for (int i = 0; i < ContinuousHighlight.IconSets.Count; i++)
        cbIconSet.Items.Add("");

      base.Localize();
      // First load of the highlight, now that every combo has its items.
      HighlightChanged(null, null);
    }

    /// <inheritdoc/>
    protected override void HighlightChanged(object sender, EventArgs e)
    {
      // Setting SelectedIndex fires the handler only when the index changes, so the else branch
      // calls it directly. Either way the handler runs exactly once and the controls are refilled.
      int index = Convert.ToInt32(Highlight.Kind);
      if (cbHighlightKind.SelectedIndex != index)
      {
        cbHighlightKind.SelectedIndex = index;
      }
      else
        cbHighlightKind_SelectedIndexChanged(null, null);
      // Makes pbExample_Paint redraw the sample with the reloaded settings.
      pbExample.Invalidate();
    }

    private void cbHighlightKind_SelectedIndexChanged(object sender, EventArgs e)
    {
      // When reached from HighlightChanged, this writes back the same kind. Layout is suspended so
      // all the visibility changes and cell moves below are laid out once, at the end.
      ContinuousHighlightKind kind = (ContinuousHighlightKind)cbHighlightKind.SelectedIndex;
      Highlight.Kind = kind;
      tableControl.SuspendLayout();

      // left side label and combo box
      lblMinValue.Visible = kind == ContinuousHighlightKind.TwoColorScale ||
        kind == ContinuousHighlightKind.ThreeColorScale ||
        kind == ContinuousHighlightKind.BarChart;
      cbMinValueType.Visible = kind == ContinuousHighlightKind.TwoColorScale ||
        kind == ContinuousHighlightKind.ThreeColorScale ||
        kind == ContinuousHighlightKind.BarChart;
      edMinValue.Visible = kind == ContinuousHighlightKind.TwoColorScale ||
        kind == ContinuousHighlightKind.ThreeColorScale ||
        kind == ContinuousHighlightKind.BarChart;
      cbMinValueColor.Visible = kind == ContinuousHighlightKind.TwoColorScale ||
        kind == ContinuousHighlightKind.ThreeColorScale ||
        kind == ContinuousHighlightKind.BarChart;

      // center label and combo box
      lblMidValue.Visible = kind == ContinuousHighlightKind.ThreeColorScale;
      cbMidValueType.Visible = kind == ContinuousHighlightKind.ThreeColorScale;
      edMidValue.Visible = kind == ContinuousHighlightKind.ThreeColorScale;
      cbMidValueColor.Visible = kind == ContinuousHighlightKind.ThreeColorScale;

      // right side label and combo box
      lblMaxValue.Visible = kind == ContinuousHighlightKind.TwoColorScale ||
        kind == ContinuousHighlightKind.ThreeColorScale ||
        kind == ContinuousHighlightKind.BarChart;
      cbMaxValueType.Visible = kind == ContinuousHighlightKind.TwoColorScale ||
        kind == ContinuousHighlightKind.ThreeColorScale ||
        kind == ContinuousHighlightKind.BarChart;
      edMaxValue.Visible = kind == ContinuousHighlightKind.TwoColorScale ||
        kind == ContinuousHighlightKind.ThreeColorScale ||
        kind == ContinuousHighlightKind.BarChart;
      // Unlike the other min/max controls, this combo is hidden for BarChart. There only the min
      // color combo is used, and its label then reads as the bar color.
      cbMaxValueColor.Visible = kind == ContinuousHighlightKind.TwoColorScale ||
        kind == ContinuousHighlightKind.ThreeColorScale;

      // side labels
      lblType.Visible = kind == ContinuousHighlightKind.TwoColorScale ||
        kind == ContinuousHighlightKind.ThreeColorScale ||
        kind == ContinuousHighlightKind.BarChart;
      lblValue.Visible = kind == ContinuousHighlightKind.TwoColorScale ||
        kind == ContinuousHighlightKind.ThreeColorScale ||
        kind == ContinuousHighlightKind.BarChart;
      lblColor.Visible = kind == ContinuousHighlightKind.TwoColorScale ||
        kind == ContinuousHighlightKind.ThreeColorScale ||
        kind == ContinuousHighlightKind.BarChart;

      // Bar Chart only
      lblFrameColor.Visible = kind == ContinuousHighlightKind.BarChart;
      cbFrameColor.Visible = kind == ContinuousHighlightKind.BarChart;
      cbShowCellValue.Visible = kind == ContinuousHighlightKind.BarChart ||
        kind == ContinuousHighlightKind.IconSet;
      cbGradientDraw.Visible = kind == ContinuousHighlightKind.BarChart;
      btnNegative.Visible = kind == ContinuousHighlightKind.BarChart;
      // The gradient check box and the max color combo share a cell: the one shown takes it, as
      // Mono's table layout gives hidden controls cells too.
      tableControl.SetCellPosition(kind == ContinuousHighlightKind.BarChart ? cbMaxValueColor : cbGradientDraw, new TableLayoutPanelCellPosition(2, 0));
      // Trace for BarChart: the hidden cbMaxValueColor moves to column 2, row 0 and cbGradientDraw
      // to column 3, row 4. For any other kind the two swap back.
      tableControl.SetCellPosition(kind == ContinuousHighlightKind.BarChart ? cbGradientDraw : cbMaxValueColor, new TableLayoutPanelCellPosition(3, 4));

      lblIconSet.Visible = kind == ContinuousHighlightKind.IconSet;
      cbIconSet.Visible = kind == ContinuousHighlightKind.IconSet;
      btnReverseOrder.Visible = kind == ContinuousHighlightKind.IconSet;

      switch (kind)
      {
        case ContinuousHighlightKind.TwoColorScale:
        case ContinuousHighlightKind.ThreeColorScale:
          // The color-scale and bar cases both drop any icon rows left from an IconSet load. The
          // IconSet case does not touch the min/max controls, which are hidden for it.
          RemoveIconRuleControls();
          lblColor.Text = Res.Get("Strings,sColor") + ":";
          lblMinValue.Text = Res.Get("Strings,sMinValue") + ":";
          lblMaxValue.Text = Res.Get("Strings,sMaxValue") + ":";
          // When the index changes, this fires cbMinValueType_SelectedIndexChanged, which fills or
          // disables edMinValue. The max combo below works the same way.
          cbMinValueType.SelectedIndex = Convert.ToInt32(Highlight.MinValueType);
          // The mid combo holds only Number, Percent and Percentile, so the enum value is shifted
          // down by 1; the min and max combos need no shift because their first item stands for
          // ColumnLimit at index 0.
          cbMidValueType.SelectedIndex = Convert.ToInt32(Highlight.MidValueType) - 1;
          cbMaxValueType.SelectedIndex = Convert.ToInt32(Highlight.MaxValueType);
          // Assigning each color fires its SelectedValueChanged handler, which writes the same
          // color back into the highlight.
          cbMinValueColor.SelectedValue = Highlight.MinValueColor;
          cbMidValueColor.SelectedValue = Highlight.MidValueColor;
          cbMaxValueColor.SelectedValue = Highlight.MaxValueColor;
          break;

        case ContinuousHighlightKind.BarChart:
          RemoveIconRuleControls();
          lblColor.Text = Res.Get("Strings,sBarColor") + ":";
          lblMinValue.Text = Res.Get("Strings,sTheShortestBar") + ":";
          lblMaxValue.Text = Res.Get("Strings,sTheLongestBar") + ":";
          // Mid type and mid color are not loaded here, as they are hidden for the bar chart.
          cbMinValueType.SelectedIndex = Convert.ToInt32(Highlight.MinValueType);
          cbMaxValueType.SelectedIndex = Convert.ToInt32(Highlight.MaxValueType);
          cbMinValueColor.SelectedValue = Highlight.MinValueColor;
          cbFrameColor.SelectedValue = Highlight.FrameColor;
          cbShowCellValue.Checked = Highlight.ShowCellValue;
          cbGradientDraw.Checked = Highlight.GradientDraw;
          break;

        case ContinuousHighlightKind.IconSet:
          cbShowCellValue.Checked = Highlight.ShowCellValue;
          // Same fire-or-call pattern as HighlightChanged, so the icon rows are rebuilt even when
          // the set index is unchanged.
          int index = ContinuousHighlight.IconSetsByIndex.IndexOf(Highlight.IconSet);
          if (cbIconSet.SelectedIndex != index)
            cbIconSet.SelectedIndex = index;
          else
            cbIconSet_SelectedIndexChanged(null, null);
          break;
      }
      tableControl.ResumeLayout(false);
      tableControl.PerformLayout();
    }

    /// <summary>
    /// Gets or sets the <see cref="ContinuousHighlight"/> object.
    /// </summary>
    public ContinuousHighlight Highlight
    {
      // The getter casts the base editor's object. The setter copies the given highlight into that
      // existing object rather than swapping the reference, so this editor keeps working on the
      // same instance.
      get { return (ContinuousHighlight)base.Highlight; }
      set { base.Highlight.Assign(value); }
    }

    private void cbMinValueType_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Combo index maps directly to the enum: index 0 is ColumnLimit, 1 is Number. With
      // ColumnLimit the box shows a label and is disabled, since no number applies.
      ContinuousHighlightValueType type = (ContinuousHighlightValueType)cbMinValueType.SelectedIndex;
      Highlight.MinValueType = type;
      if (type == ContinuousHighlightValueType.ColumnLimit)
      {
        edMinValue.Text = Res.Get("Strings,sMinValue");
        edMinValue.Enabled = false;
      }
      else
      {
        // Writing the text also runs edMinValue_TextChanged, which parses it back into MinValue.
        // ToString and TryParse both use the current culture, so the value round-trips.
        edMinValue.Text = Highlight.MinValue.ToString();
        edMinValue.Enabled = true;
      }
    }

    private void cbMidValueType_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Inverse of the shift used when loading: combo index 0 maps back to enum value 1 (Number),
      // so the mid point can never be ColumnLimit.
      Highlight.MidValueType = (ContinuousHighlightValueType)(cbMidValueType.SelectedIndex + 1);
      // No ColumnLimit case exists for the mid point, so edMidValue is never disabled.
      edMidValue.Text = Highlight.MidValue.ToString();
    }

    private void cbMaxValueType_SelectedIndexChanged(object sender, EventArgs e)
    {
      ContinuousHighlightValueType type = (ContinuousHighlightValueType)cbMaxValueType.SelectedIndex;
      Highlight.MaxValueType = type;
      if (type == ContinuousHighlightValueType.ColumnLimit)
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
      // The color combo handlers copy the chosen color straight into the highlight, with no check.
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
      // TryParse uses the current culture. With a '.' decimal separator, "12.5" stores 12.5; empty
      // or non-numeric text such as "abc" stores 0. The mid and max boxes below follow the same
      // rule.
      if (Double.TryParse(edMinValue.Text, out double number))
      {
        Highlight.MinValue = number;
      }
      else
        Highlight.MinValue = 0;
    }

    private void edMidValue_TextChanged(object sender, EventArgs e)
    {
      if (Double.TryParse(edMidValue.Text, out double number))
      {
        Highlight.MidValue = number;
      }
      else
        Highlight.MidValue = 0;
    }

    private void edMaxValue_TextChanged(object sender, EventArgs e)
    {
      if (Double.TryParse(edMaxValue.Text, out double number))
      {
        Highlight.MaxValue = number;
      }
      else
        Highlight.MaxValue = 0;
    }

    private void pbExample_Paint(object sender, PaintEventArgs e)
    {
      Rectangle r = pbExample.ClientRectangle;
      // DrawRectangle's outline reaches x + Width and y + Height, so the size is cut by one to
      // keep the right and bottom edges inside the box. Example: a 296x25 client area gives a
      // 295x24 frame.
      r.Width--;
      r.Height--;
      e.Graphics.DrawRectangle(SystemPens.WindowText, r);
      r.Width++;
      r.Height++;
      // After restoring the size, a 2-pixel inset keeps the sample clear of the frame. For 296x25
      // the sample area is 292x21 at (2,2).
      r.Inflate(-2, -2);
      Highlight.DrawExample(e.Graphics, r);
    }

    private void cbShowCellValue_CheckedChanged(object sender, EventArgs e)
    {
      // The check boxes and the frame color combo below write straight into the highlight.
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
      Rectangle r = e.Bounds;
      // e.Index is -1 when the closed combo paints with no item selected. The icon set currently
      // stored in the highlight is then drawn instead.
      int index = (e.Index == -1) ? ContinuousHighlight.IconSetsByIndex.IndexOf(Highlight.IconSet) : e.Index;
      Highlight.DrawIconSet(e.Graphics, r, ContinuousHighlight.IconSetsByIndex[index]);
    }

    /// <summary>
    /// Removes the image rule.
    /// </summary>
    /// <param name="index">The index.</param>
    private void RemoveIconRuleControl(int index)
    {
      // I've tried to use simple Dispose() for Controls and Dispose(false) for Components
      // it throws an exception for Controls because this control isn't belongs to this
      // parent Control
      iconRuleControls.rows[index].cbImage.Dispose();
      // All six controls of the row are disposed. lblInfo and cbRule sit inside lpInfo; the others
      // were placed in tableControl, though edValue and cbValueType are not there for the last
      // row.
      iconRuleControls.rows[index].lblInfo.Dispose();
      iconRuleControls.rows[index].cbRule.Dispose();
      iconRuleControls.rows[index].lpInfo.Dispose();
      iconRuleControls.rows[index].edValue.Dispose();
      iconRuleControls.rows[index].cbValueType.Dispose();
      // Each removed row also drops one table row and one row style so RowCount and RowStyles stay
      // in step with AddTableRow. Rows go from the end, so the table's last row and style are its
      // own.
      iconRuleControls.rows.RemoveAt(index);
      tableControl.RowCount--;
      // After the decrement, RowCount is the index of the last style. With 12 rows, RowCount
      // becomes 11 and RowStyles.RemoveAt(11) drops the twelfth style.
      tableControl.RowStyles.RemoveAt(tableControl.RowCount);
    }

    private void RemoveIconRuleControls()
    {
      for (int i = iconRuleControls.rows.Count - 1; i >= 0; i--)
        RemoveIconRuleControl(i);

      // The header labels exist only once CreateIconRuleControls has run. The null check lets
      // color-scale and bar loads call this when no icon rows were ever built.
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

    /// <summary>
    /// Returns the index of the new last row. The designer table has rows 0 to 7, so the first call
    /// makes RowCount 9 and returns 8, which becomes the header row.
    /// </summary>
    private int AddTableRow()
    {
      tableControl.RowCount++;
      tableControl.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      return tableControl.RowCount - 1;
    }

    /// <summary>
    /// Reuses existing icon rows, removes surplus rows from the end first, and appends missing
    /// ones. This way the table rows stay in the order RemoveIconRuleControl expects when it strips
    /// rows from the end.
    /// </summary>
    private void CreateIconRuleControls(int count)
    {
      tableControl.SuspendLayout();

      // remove extra controls
      for (int i = iconRuleControls.rows.Count - 1; i >= count; i--)
        RemoveIconRuleControl(i);

      int row;
      // The header row holds lblIcon in column 0, lblValue in column 2 and lblValueType in column
      // 3; column 1 is left for each row's lpInfo. It is created once and kept until
      // RemoveIconRuleControls.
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
        IconRuleControl row_controls;
        if (iconRuleControls.rows.Count <= i)
        {
          row_controls = new IconRuleControl();
          iconRuleControls.rows.Add(row_controls);
          // Handlers are attached only when a row is first created, so a reused row never gets
          // them twice.
          row_controls.cbImage.Changed += CbImage_Changed;
          row_controls.cbRule.SelectedIndexChanged += CbRule_SelectedIndexChanged;
          row_controls.edValue.TextChanged += EdValue_TextChanged;
          row_controls.cbValueType.SelectedIndexChanged += CbValueType_SelectedIndexChanged;

          row = AddTableRow();
          tableControl.Controls.Add(row_controls.cbImage, 0, row);
          tableControl.Controls.Add(row_controls.lpInfo, 1, row);
        }
        else
        {
          row_controls = iconRuleControls.rows[i];
          // A reused row keeps its table row, found from the cell of its cbImage.
          row = tableControl.GetPositionFromControl(row_controls.cbImage).Row;
        }

        // The image list is set on every call, for reused rows as well as new ones.
        row_controls.cbImage.ImageList = Highlight.Images;
        // Rows run in reverse of image indexes. With count 3, rows 0, 1 and 2 get Tags 2, 1 and 0,
        // and the row handlers pass the Tag to the highlight as the image index.
        int index = count - i - 1;
        row_controls.cbImage.Tag = index;
        row_controls.cbRule.Tag = index;
        row_controls.edValue.Tag = index;
        row_controls.cbValueType.Tag = index;

        // Every row but the last has a threshold rule, value and type. The last row shows only its
        // icon and info text.
        if (i < count - 1)
        {
          row_controls.cbRule.Visible = true;
          // Adding again matters for reused rows. Example: going from 3 icons to 5, row 2 was the
          // last one and lost its value controls; here they go back into its cells.
          tableControl.Controls.Add(row_controls.edValue, 2, row);
          tableControl.Controls.Add(row_controls.cbValueType, 3, row);
        }
        else
        {
          row_controls.cbRule.Visible = false;
          tableControl.Controls.Remove(row_controls.edValue);
          tableControl.Controls.Remove(row_controls.cbValueType);
        }
      }

      tableControl.ResumeLayout(false);
      tableControl.PerformLayout();
    }

    private void CbValueType_SelectedIndexChanged(object sender, EventArgs e)
    {
      ComboBox cb = (ComboBox)sender;
      // Same shift as the mid combo: combo index 0 maps to Number, so ColumnLimit is never set for
      // an icon rule.
      Highlight.SetImageValueType(Convert.ToInt32(cb.Tag),
        (ContinuousHighlightValueType)(cb.SelectedIndex + 1));
    }

    private void EdValue_TextChanged(object sender, EventArgs e)
    {
      TextBox tb = (TextBox)sender;
      if (Double.TryParse(tb.Text, out double number))
      {
        Highlight.SetImageValue(Convert.ToInt32(tb.Tag), number);
      }
      else
        Highlight.SetImageValue(Convert.ToInt32(tb.Tag), 0);
    }

    private void CbRule_SelectedIndexChanged(object sender, EventArgs e)
    {
      ComboBox cb = (ComboBox)sender;
      // Index 0 is the ">=" item and 1 is ">", the order IconRuleControl adds them in.
      Highlight.SetImageValueCondition(Convert.ToInt32(cb.Tag),
        cb.SelectedIndex == 0 ? ContinuousHighlightIconCondition.GreaterOrEqual :
          ContinuousHighlightIconCondition.Greater);
    }

    private void CbImage_Changed(object sender, EventArgs e)
    {
      ImageCombo cb = (ImageCombo)sender;
      Highlight.SetImageIndex(Convert.ToInt32(cb.Tag), cb.ImageIndex);
    }

    private void cbIconSet_SelectedIndexChanged(object sender, EventArgs e)
    {
      // ImageCount is read after the new set is stored, so the number of rows follows the chosen
      // set.
      Highlight.IconSet = ContinuousHighlight.IconSetsByIndex[cbIconSet.SelectedIndex];

      int count = Highlight.ImageCount;
      CreateIconRuleControls(count);

      // Rows load with the same reverse index the Tags use. Setting each control also fires its
      // row handler, which writes the same value back into the highlight.
      for (int i = 0; i < count; i++)
      {
        int index = count - i - 1;
        iconRuleControls.rows[i].cbImage.ImageIndex = Highlight.GetImageIndex(index);
        iconRuleControls.rows[i].lblInfo.Text = Highlight.GetImageInfo(index);
        if (i < count - 1)
        {
          iconRuleControls.rows[i].cbRule.SelectedIndex = 
            Highlight.GetImageValueCondition(index) == ContinuousHighlightIconCondition.GreaterOrEqual ? 
              0 : 1;
          iconRuleControls.rows[i].edValue.Text = Highlight.GetImageValue(index).ToString();
          // cbValueType items start at Number, so the enum value is shifted down by one. For
          // example, Percent is loaded as combo index 1.
          iconRuleControls.rows[i].cbValueType.SelectedIndex =
            Convert.ToInt32(Highlight.GetImageValueType(index)) - 1;
        }
      }
    }

    private void btnReverseOrder_Click(object sender, EventArgs e)
    {
      Highlight.SetImageReverseOrder();
    }

    private void btnNegative_Click(object sender, EventArgs e)
    {
      BarChartNegativeEditor.Edit(Highlight);
    }

    /// <inheritdoc/>
    public override int PreferredIndex
    {
      get { return 0; }
    }

#region Private Fields

    /// <summary>
    /// The array index is the value type's integer value. Index 0 is never read by the loops here,
    /// since they all start at Number.
    /// </summary>
    private static string[] valueTypeStr =
    {
      "", "Strings,sNumber", "Strings,sPercent", "Strings,sPercentile"
    };

    /// <summary>
    /// One icon rule row. lpInfo groups lblInfo and cbRule so both fit in table column 1; the other
    /// controls take columns 0, 2 and 3.
    /// </summary>
    private class IconRuleControl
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
        // Placeholder text only; cbIconSet_SelectedIndexChanged replaces it with GetImageInfo for
        // each row.
        lblInfo.Text = "if value";
        lblInfo.Width = 85;

        cbRule.DropDownStyle = ComboBoxStyle.DropDownList;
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
        // Items run from Number to Percentile with no ColumnLimit entry, giving the
        // index-minus-one mapping used when rows are loaded and saved.
        for (ContinuousHighlightValueType ruleType = ContinuousHighlightValueType.Number;
          ruleType <= ContinuousHighlightValueType.Percentile; ruleType++)
        {
          cbValueType.Items.Add(Res.Get(valueTypeStr[Convert.ToInt32(ruleType)]));
        }
      }
    }

    private struct IconRuleControls
    {
      public Label lblIcon;
      public Label lblValue;
      public Label lblValueType;
      public List<IconRuleControl> rows;

      /// <summary>
      /// The parameter is not used. Calling this constructor is what creates the rows list, which a
      /// default struct value would leave null.
      /// </summary>
      public IconRuleControls(int dummy)
      {
        lblIcon = null;
        lblValue = null;
        lblValueType = null;
        rows = new List<IconRuleControl>();
      }
    }
    #endregion

  }
}
