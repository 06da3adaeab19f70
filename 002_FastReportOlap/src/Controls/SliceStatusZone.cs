/*
 * Shows a status strip under a slice grid with three items: a count of active TopN filters,
 * aggregate values over the grid's current selection, and an error button on the right that
 * appears only when there are code errors. The constructor builds the strip, and FullUpdate
 * refreshes all three items, while SelectionChanged refreshes only the aggregate text. The TopN
 * button opens a checkbox popup seeded from each processor's Active flag, and the popup's choices
 * are written back when it closes without being cancelled. A right-click or the Apps key opens a
 * context menu that toggles which aggregates are listed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using FastReport.Olap.Format;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;
using FastReport.Olap.Slice;
using FastReport.Olap.Styling;

namespace FastReport.Olap.Controls
{
  [ToolboxItem(false)]
  public class SliceStatusZone : Control, ISupportInitialize
  {
    private SliceGrid grid;
    /// <summary>
    /// Starts with Sum, Count and Avg, and the list order is the order they appear in the text.
    /// AggItemClick re-sorts the list after each addition.
    /// </summary>
    private List<AggregateFunction> aggregateFunctions = new List<AggregateFunction>();
    private CustomFormat floatFormat = new CustomFormat();
    private CustomFormat integerFormat = new CustomFormat();
    private Control statusBar = UIStyleUtils.NewStatusBar();
    private Component topN;
    private Component statusText;
    private Component errors;
    private TopNPopup popup;
    private ContextMenuStrip contextMenu;
    /// <summary>
    /// FullUpdate clears this flag before refreshing.
    /// </summary>
    internal bool needsUpdate;
    private ZoneRestrictions restrictions;

    public SliceStatusZone(SliceGrid grid)
    {
      this.grid = grid;
      aggregateFunctions.AddRange(new AggregateFunction[] { AggregateFunction.Sum, AggregateFunction.Count, AggregateFunction.Avg });

      AccessibleRole = AccessibleRole.StatusBar;
      MinimumSize = new Size(0, 22);
      statusBar.Parent = this;
      statusBar.Dock = DockStyle.Fill;
      statusBar.MinimumSize = new Size(0, 22);
      statusBar.MouseDown += new MouseEventHandler(HandleMouseDown);
      topN = UIStyleUtils.AddStatusButton(statusBar, new EventHandler(TopN_Click), null, null, null);
      statusText = UIStyleUtils.AddStatusText(statusBar, true);
      errors = UIStyleUtils.AddStatusButton(statusBar, new EventHandler(Errors_Click), null, null, null);
      UIStyleUtils.SetStatusAlignment(errors, ToolStripItemAlignment.Right);

      // Both formats start with the same pattern, but Count values go through integerFormat so the
      // two can be set apart through IntegerFormat.
      floatFormat.Format = "#0.##";
      integerFormat.Format = "#0.##";
    }

    private void Errors_Click(object sender, EventArgs e)
    {
      MessageBox.Show(grid.Slice.CodeErrors.Text, Res.Get("Strings,sCodeErrors"), MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    private void TopN_Click(object sender, EventArgs e)
    {
      // With this restriction flag set, clicking the button does nothing.
      if ((Restrictions & ZoneRestrictions.DontShowTopnDialog) != 0)
        return;

      // A new popup is built on every click; the field holds only the most recent one.
      popup = new TopNPopup(FindForm());
      popup.Slice = grid.Slice;
      popup.UIStyle = grid.UIStyle;
      popup.Options = PopupOptions.Default | PopupOptions.CheckBoxes | PopupOptions.CheckBoxesThreeStates;
      // PopupAfterCloseUp removes this handler after the popup closes, whether or not the close
      // was cancelled.
      popup.DataProvider.AfterCloseUp += new AfterCloseUpEventHandler(PopupAfterCloseUp);
      ProviderTraverseHandler item = delegate(object node)
          {
            // Each node's Data is cast to a TopNProcessor, and its Active flag becomes the node's
            // initial check state.
            popup.DataProvider.SetNodeState(node, ((TopNProcessor)((Node)node).Data).Active ? Types.CheckState.Checked : Types.CheckState.Unchecked);
            return false;
          };
      popup.DataProvider.Traverse(popup.DataProvider.GetFirstNode(), item);
      // Places the popup just below the TopN button, offset by the button's height plus 3 pixels.
      popup.PopupAt(this, new Point(0, UIStyleUtils.GetStatusSize(topN).Height + 3));
    }

    private void PopupAfterCloseUp(object sender, AfterCloseUpEventArgs e)
    {
      TopNDataProvider provider = (TopNDataProvider)sender;
      // A cancelled close leaves every Active flag as it was and skips the count refresh.
      if (e.Cancel == false)
      {
        ProviderTraverseHandler item = delegate(object node)
            {
              ((TopNProcessor)((Node)node).Data).Active =
              (provider.GetNodeState(node) == Types.CheckState.Checked);
              return false;
            };
        provider.Traverse(provider.GetFirstNode(), item);
        UpdateTopN();
      }
      provider.AfterCloseUp -= new AfterCloseUpEventHandler(PopupAfterCloseUp);
    }

    private void UpdateTopN()
    {
      // With no slice, the button shows a count of 0.
      int num = grid.Slice != null ? grid.Slice.TopNs.ActiveCount : 0;
      UIStyleUtils.SetStatusText(topN, string.Format(Res.Get("Strings,sActiveTopN"), num));
    }

    private void UpdateText()
    {
      // Each aggregate appends a leading space, its resource label and a colon. For example, Sum
      // then Count gives " <Sum label>: <value> <Count label>: <value>".
      string str = "";
      for (int i = 0; i < aggregateFunctions.Count; i++)
      {
        // With no slice, a Variant built from a null string goes through the same check, so when
        // it is not numeric only the label is written.
        Variant v = grid.Slice != null ? grid.Slice.CalcFuncForSelectedArea(aggregateFunctions[i], grid.DataZone.Selection) : (Variant)(string)null;

        if (v.IsNumeric)
        {
          if (aggregateFunctions[i] == AggregateFunction.Count)
            str += " " + Res.Get(Constants.aggregateStr[Convert.ToInt32(aggregateFunctions[i])]) + ": " + integerFormat.FormatValue(v);
          else
            str += " " + Res.Get(Constants.aggregateStr[Convert.ToInt32(aggregateFunctions[i])]) + ": " + floatFormat.FormatValue(v);
        }
        else
          str += " " + Res.Get(Constants.aggregateStr[Convert.ToInt32(aggregateFunctions[i])]) + ": ";
      }

      UIStyleUtils.SetStatusText(statusText, str);
    }

    private void UpdateErrors()
    {
      // The text is set only when there are errors, so a hidden button keeps its last text until
      // it is shown again.
      int errCount = grid.Slice == null ? 0 : grid.Slice.CodeErrors.Count;

      if (errCount > 0)
        UIStyleUtils.SetStatusText(errors, string.Format(Res.Get("Strings,sErrors"), errCount));

      UIStyleUtils.SetStatusVisible(errors, errCount > 0);
      // Forces a repaint after the button's visibility may have changed.
      Invalidate();
    }


    internal void UpdateUIStyle()
    {
      grid.drawer.SetControlStyle(statusBar);
    }

    public void FullUpdate()
    {
      // Clears the pending flag first, then refreshes the TopN count, the aggregate text and the
      // error button in that order.
      needsUpdate = false;
      UpdateTopN();
      UpdateText();
      UpdateErrors();
    }

    internal void SelectionChanged(CustomZone sender)
    {
      UpdateText();
    }


    #region Context menu
    protected ContextMenuStrip CreateContextMenu()
    {
      // The menu has a single top-level item, and its submenu holds the aggregate choices.
      string[] strArray = new string[] { "Strings,sCalcForSelection" };
      ContextMenuStrip strip = new ContextMenuStrip();
      for (int i = 0; i < strArray.Length; i++)
      {
        strip.Items.Add(Res.Get(strArray[i]));
      }
      // Submenu position i holds AggregateFunction value i+1. PrepareContextMenu and AggItemClick
      // both rely on this mapping.
      for (int j = 1; j <= 5; j++)
        ((ToolStripMenuItem)strip.Items[0]).DropDownItems.Add(Res.Get(Constants.aggregateStr[j]), null, new EventHandler(AggItemClick));

      return strip;
    }

    protected ContextMenuStrip ContextMenuNeeded()
    {
      // Built once and reused on later openings.
      if (contextMenu == null)
        contextMenu = CreateContextMenu();
      return contextMenu;
    }

    private void PrepareContextMenu(ContextMenuStrip menu)
    {
      // Check marks are resynced with aggregateFunctions every time the menu opens, because the
      // list can also change through the AggregateFunctions property.
      for (int i = 0; i < ((ToolStripMenuItem)menu.Items[0]).DropDownItems.Count; i++)
      {
        ((ToolStripMenuItem)((ToolStripMenuItem)menu.Items[0])
          .DropDownItems[i]).Checked = aggregateFunctions.Contains(
          (AggregateFunction)(i + 1));
      }
    }

    private void AggItemClick(object sender, EventArgs e)
    {
      ToolStripMenuItem item = sender as ToolStripMenuItem;
      if (item != null)
      {
        // Recovers the function from the item's position: the third submenu item, at index 2, maps
        // to value 3.
        AggregateFunction aggregate = (AggregateFunction)(((ToolStripMenuItem)item.OwnerItem)
            .DropDownItems.IndexOf(item) + 1);

        if (aggregateFunctions.Contains(aggregate))
          aggregateFunctions.Remove(aggregate);
        else
        {
          aggregateFunctions.Add(aggregate);
          // Sorting keeps the displayed order by enum value, whatever order the items were clicked
          // in.
          aggregateFunctions.Sort();
        }

        UpdateText();
      }
    }

    protected bool HandleContextPopup(Point pt)
    {
      // Returning false lets ProcessCmdKey pass the Apps key on to the base handler.
      if ((Restrictions & ZoneRestrictions.DontShowPopupMenu) != 0)
        return false;

      ContextMenuStrip strip = ContextMenuNeeded();
      PrepareContextMenu(strip);
      strip.Show(this, pt);
      return true;
    }

    private void HandleMouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        HandleContextPopup(e.Location);
        return;
      }
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if (keyData == Keys.Apps && HandleContextPopup(new Point(-1, -1)))
        return true;
      return base.ProcessCmdKey(ref msg, keyData);
    }
    #endregion

    public void BeginInit()
    {
    }

    public void EndInit()
    {
    }


    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<AggregateFunction> AggregateFunctions
    {
      get { return aggregateFunctions; }
      set
      {
        // Only assigning a different list instance triggers a refresh. Edits made in place through
        // the getter are not shown until the next UpdateText call.
        if (aggregateFunctions != value)
        {
          aggregateFunctions = value;
          UpdateText();
        }
      }
    }

    /// <summary>
    /// Read by TopN_Click and HandleContextPopup to suppress the TopN dialog and the context menu.
    /// </summary>
    public ZoneRestrictions Restrictions
    {
      get { return restrictions; }
      set { restrictions = value; }
    }

    /// <summary>
    /// Used for every numeric aggregate except Count.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public CustomFormat FloatFormat
    {
      get { return floatFormat; }
      set { floatFormat = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public CustomFormat IntegerFormat
    {
      get { return integerFormat; }
      set { integerFormat = value; }
    }
  }
}
