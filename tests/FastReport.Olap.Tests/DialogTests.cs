/*
 * Drives the editor dialogs on the UI thread as a user would. A test starts a modal dialog through
 * OnDialogs, whose timer hands each dialog that comes on top to the next step. The steps set
 * controls found by field name through Get and close with Ok or Cancel, and then the test checks
 * the edited objects: measures, dimensions, axes, cube options, ranges, Top N, styles, continuous
 * highlights, and a cube load cancelled from its progress form. Later lets a step open a nested
 * dialog without blocking the timer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FastReport.Olap.Controls;
using FastReport.Olap.Forms;
using FastReport.Olap.Highlight;
using FastReport.Olap.Slice;
using FastReport.Olap.Styling;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;
using Xunit;
using static FastReport.Olap.Tests.EngineCoreTests;

namespace FastReport.Olap.Tests
{
  public class DialogTests
  {
    // A control (or other field) of a form, by its field name.
    internal static T Get<T>(object o, string name)
    {
      // The walk climbs through the base types because reflection returns no private fields
      // declared in a base class.
      for (Type t = o.GetType(); t != null; t = t.BaseType)
      {
        FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (f != null)
          return (T)f.GetValue(o);
      }
      throw new ArgumentException(name);
    }

    // Picks a color of the list as the user does.
    internal static void Pick(ColorCombo combo, Color color)
    {
      // IndexOf compares with Color.Equals, so a colour matches only an equal item, known-colour
      // identity included; a colour missing from the list gives -1, which leaves nothing selected.
      combo.SelectedIndex = combo.Items.IndexOf(color);
    }

    internal static void Ok(Form form)
    {
      Get<Button>(form, "btnOk").PerformClick();
    }

    // Runs start, which shows dialogs, and hands the next step the top dialog of this thread
    // whenever another one comes on top: a dialog that a step opens (through Later), then its
    // owner again when it closes. A failing step, or a dialog left over, cancels the open dialogs
    // and fails the test.
    internal static void OnDialogs(Action start, params Action<Form>[] steps)
    {
      // next is the index of the next step, and idle counts the ticks that the same dialog has
      // stayed on top.
      int next = 0, idle = 0;
      Form last = null;
      Exception error = null;
      // A Forms timer ticks through the message loop that ShowDialog runs, so the handler runs
      // while start is blocked in the dialog; disposing the timer after start returns stops it.
      using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 20 })
      {
        timer.Tick += (sender, e) =>
        {
          // Among this thread's visible modal forms, the last one in OpenForms is the most
          // recently opened.
          Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => !f.InvokeRequired && f.Visible && f.Modal);
          // The same dialog is waited for up to 250 ticks of 20 ms, about five seconds, before it
          // counts as left open.
          if (form == null || (form == last && error == null && ++idle < 250))
            return;
          // A dialog still on top after that wait, or a new dialog once every step is used,
          // becomes the error.
          if (error == null && (form == last || next >= steps.Length))
            error = new InvalidOperationException("Dialog left open: " + form.Text);
          last = form;
          idle = 0;
          if (error == null)
            try
            {
              // next is advanced before the step runs, so a step that throws still counts as used.
              steps[next++](form);
            }
            catch (Exception ex)
            {
              error = ex;
            }
          if (error != null)
            form.DialogResult = DialogResult.Cancel;
        };
        timer.Start();
        start();
      }
      if (error != null)
        throw error;
      // Every step must have run, so a dialog that never opened fails the test here.
      Assert.Equal(steps.Length, next);
    }

    // Clicks the button once the step has returned, for a button that opens a dialog.
    internal static void Later(Button button)
    {
      // A direct click would open the nested dialog inside the current tick, and that tick would
      // not return until the dialog closed; BeginInvoke queues the click so that the step returns
      // first.
      button.BeginInvoke(new MethodInvoker(button.PerformClick));
    }

    private static Slice.Slice SampleSlice()
    {
      return MakeSlice(LoadCube(), new[] { "Region" }, new[] { "Category" });
    }

    [Fact]
    public void MeasureEditorWritesItsPagesOnOk()
    {
      Slice.Slice slice = SampleSlice();
      MeasureField measure = slice.MeasuresContainer.GetMeasureField(0);
      bool result = false;
      // The steps match the dialogs in the order they come on top: the measure form, the rule form
      // opened by btnAdd, then the measure form again once the rule form closes.
      OnDialogs(() => result = MeasureEditorForm.Edit(measure, 2),
        form =>
        {
          Get<TextBox>(form, "edCaption").Text = "Largest";
          // The combo lists the functions from the enum value after the first, so its index is the
          // enum value minus one.
          Get<ComboBox>(form, "cbFunction").SelectedIndex = (int)AggregateFunction.Max - 1;
          Get<TextBox>(form, "edFormat").Text = "0.0";
          Later(Get<Button>(form, "btnAdd"));
        },
        rules =>
        {
          GroupBox types = Get<GroupBox>(rules, "ruleTypeBox");
          types.Controls.OfType<RadioButton>().Single(r => r.Text == Res.Get("Highlight,Top,Caption")).Checked = true;
          // The Top rule's editor is the first control of editorPanel, and its count box is found
          // inside that control.
          Get<NumericUpDown>(Get<Panel>(rules, "editorPanel").Controls[0], "udTopCount").Value = 1;
          Ok(rules);
        },
        Ok);
      Assert.True(result);
      Assert.Equal("Largest", measure.Caption);
      Assert.Equal(AggregateFunction.Max, measure.AggregateFunction);
      // The format "0.0" gives exactly one digit after the point.
      Assert.Matches(@"^\d+\.\d$", slice.GetMeasureCell(0, 0).Text);
      TopHighlight rule = Assert.IsType<TopHighlight>(measure.Highlights[0]);
      Assert.Equal(1, rule.TopCount);
      // Among the Amount cells of row 0 that are not totals, exactly one passes a top-1 rule.
      Assert.Equal(1, Enumerable.Range(0, slice.ColCount).Select(c => slice.GetMeasureCell(c, 0))
        .Count(c => c.MeasureIndex == 0 && !c.IsTotal && rule.AcceptCell(c)));
    }

    [Fact]
    public void MeasureEditorKeepsAnInvalidFormatOut()
    {
      Slice.Slice slice = SampleSlice();
      MeasureField measure = slice.MeasuresContainer.GetMeasureField(0);
      bool result = true;
      OnDialogs(() => result = MeasureEditorForm.Edit(measure, 0), form =>
      {
        Get<TextBox>(form, "edFormat").Text = "X2";
        // OK with a format the editor rejects keeps the dialog open and brings pgFormat forward,
        // so the step has to cancel it itself.
        Ok(form);
        Assert.Equal(Get<TabPage>(form, "pgFormat"), Get<TabControl>(form, "tabControl").SelectedTab);
        Get<Button>(form, "btnCancel").PerformClick();
      });
      Assert.False(result);
      // The measure still formats its cells, so the rejected format never reached it.
      Assert.NotEmpty(slice.GetMeasureCell(0, 0).Text);
    }

    [Fact]
    public void NewMeasureTakesTheFieldAndFunction()
    {
      Slice.Slice slice = SampleSlice();
      MeasureField measure = new MeasureField(slice);
      OnDialogs(() => MeasureEditorForm.Edit(measure, 0), form =>
      {
        // The index is Quantity's position among the slice fields plus one, so the list has one
        // entry before the fields.
        Get<ComboBox>(form, "cbBaseField").SelectedIndex = slice.SliceFields.TakeWhile(f => f.Name != "Quantity").Count() + 1;
        Ok(form);
      });
      Assert.Equal("Quantity", measure.Caption);
      // Choosing only the field leaves the function at Count and takes the caption from the
      // field's name.
      Assert.Equal(AggregateFunction.Count, measure.AggregateFunction);
      Assert.Equal("Quantity", measure.BaseSliceField.Name);
    }

    [Fact]
    public void DimensionEditorSetsTheField()
    {
      Slice.Slice slice = SampleSlice();
      AxisField field = slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(0);
      OnDialogs(() => DimensionEditorForm.Edit(field, 0), form =>
      {
        Get<TextBox>(form, "edCaption").Text = "Area";
        Get<ComboBox>(form, "cbSort").SelectedIndex = (int)SortDirection.Descending;
        Get<ComboBox>(form, "cbTotals").SelectedIndex = (int)TotalPosition.Hide;
        Get<ComboBox>(form, "cbAlignment").SelectedIndex = (int)Alignment.Center;
        // As with the function combo, the totals list starts one enum value in, so the item index
        // is the enum value minus one.
        Get<CheckedListBox>(form, "clbAdditionalTotals").SetItemChecked((int)AggregateFunction.Max - 1, true);
        Ok(form);
      });
      Assert.Equal("Area", field.Caption);
      Assert.Equal(SortDirection.Descending, field.SortDirection);
      Assert.Equal(TotalPosition.Hide, field.TotalPosition);
      Assert.Equal(Alignment.Center, field.Alignment);
      Assert.Equal(new[] { AggregateFunction.Max }, field.AdditionalTotalFunctions.ToArray());
    }

    [Fact]
    public void AxisEditorSetsTheAxis()
    {
      Slice.Slice slice = SampleSlice();
      AxisContainer axis = slice.XAxisContainer;
      OnDialogs(() => AxisEditorForm.Edit(axis, 0), form =>
      {
        Get<ComboBox>(form, "cbAxisType").SelectedIndex = (int)AxisType.Tree;
        Get<ComboBox>(form, "cbSortType").SelectedIndex = (int)AxisSortType.ByTotalValue;
        Get<CheckBox>(form, "cbHideZeros").Checked = true;
        Get<ComboBox>(form, "cbTotalPosition").SelectedIndex = (int)TotalPosition.Before;
        Get<CheckedListBox>(form, "clbAdditionalTotals").SetItemChecked((int)AggregateFunction.Avg - 1, true);
        Ok(form);
      });
      Assert.Equal(AxisType.Tree, axis.AxisType);
      Assert.Equal(AxisSortType.ByTotalValue, axis.AxisSortType);
      // Hiding zeros on the column axis is stored on the slice as HideColZeros.
      Assert.True(slice.HideColZeros);
      Assert.Equal(TotalPosition.Before, axis.GrandTotalPosition);
      Assert.Equal(new[] { AggregateFunction.Avg }, axis.AdditionalGrandTotalFunctions.ToArray());
    }

    [Fact]
    public void CubeOptionsSetTheSliceOnOkOnly()
    {
      Slice.Slice slice = SampleSlice();
      bool auto = slice.AutoUniqueValuesFilter;
      Action<Form> toggle = form =>
      {
        Get<CheckBox>(form, "cbAutoFilter").Checked = !auto;
        Get<CheckBox>(form, "cbTopNAsFilter").Checked = true;
      };
      // The first run cancels, so the slice keeps its setting; the second run presses OK and
      // applies both boxes.
      OnDialogs(() => new CubeOptionsForm(slice).ShowDialog(), form => { toggle(form); Get<Button>(form, "btnCancel").PerformClick(); });
      Assert.Equal(auto, slice.AutoUniqueValuesFilter);
      OnDialogs(() => new CubeOptionsForm(slice).ShowDialog(), form => { toggle(form); Ok(form); });
      Assert.Equal(!auto, slice.AutoUniqueValuesFilter);
      Assert.True(slice.TopNs.AsFilter);
    }

    [Fact]
    public void RangeEditorEditsRowsAndOperators()
    {
      Ranges ranges = new Ranges() { DefaultCompareObject = RangeCompareObject.Value };
      // One range exists when the editor opens, and addBtn adds the second row.
      ranges.Add();
      OnDialogs(() => RangeEditorForm.Edit(ranges), form =>
      {
        Get<Button>(form, "addBtn").PerformClick();
        TableLayoutPanel panel = Get<TableLayoutPanel>(form, "rangesPanel");
        // The range rows come in panel order, so rows[0] is the range that was there first.
        RangeControl[] rows = panel.Controls.OfType<RangeControl>().ToArray();
        Get<ComboBox>(rows[0], "cbCondition").SelectedIndex = (int)RangeValueCondition.Greater;
        Get<TextBox>(rows[0], "edRangeLow").Text = "100";
        Get<ComboBox>(rows[1], "cbCondition").SelectedIndex = (int)RangeValueCondition.Less;
        Get<TextBox>(rows[1], "edRangeLow").Text = "10";
        // The operator radios sit in a FlowLayoutPanel between the rows, and Or is found by its
        // localized text.
        panel.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<RadioButton>()).Single(r => r.Text == Res.Get("Strings,sOr")).Checked = true;
        Ok(form);
      });
      Assert.Equal(2, ranges.Count);
      Assert.Equal(RangeBinaryOperator.Or, ranges.GetOperator(0));
      // 150 is above 100 and 5 is below 10, so both match under Or, while 50 fails both
      // conditions.
      Assert.True(ranges.Match(150.0) && ranges.Match(5.0));
      Assert.False(ranges.Match(50.0));
    }

    [Fact]
    public void TopNFormReturnsTheChoice()
    {
      Slice.Slice slice = SampleSlice();
      AxisField field = slice.YAxisContainer.AxisFields.GetAxisFieldByIndex(0);
      TopNForm topN = new TopNForm();
      // The assert in start runs on the UI thread once the dialog has closed with OK.
      OnDialogs(() => Assert.True(topN.Execute(slice.YAxisContainer, field)), form =>
      {
        Get<ComboBox>(form, "cbMeasure").SelectedIndex = 1;
        Get<ComboBox>(form, "cbTopType").SelectedIndex = (int)TopType.Bottom;
        Get<NumericUpDown>(form, "udTopCount").Value = 3;
        Get<CheckBox>(form, "cbCreateOthers").Checked = true;
        Ok(form);
      });
      Assert.Same(field, topN.Dimension);
      Assert.Same(slice.MeasuresContainer.GetMeasureField(1), topN.Measure);
      Assert.Equal(TopType.Bottom, topN.TopType);
      Assert.Equal(3, topN.TopCount);
      Assert.True(topN.CreateOthers);
    }

    [Fact]
    public void StyleEditorEditsTheStyle()
    {
      Style style = new Style(null);
      OnDialogs(() => Assert.True(StyleEditor.Edit(style)), form =>
      {
        StyleEditor editor = form.Controls.OfType<StyleEditor>().Single();
        // The fill style combo is indexed by GradientType here, so its list follows that enum's
        // order.
        Get<ComboBox>(editor, "cbFillStyle").SelectedIndex = (int)GradientType.Vertical;
        Pick(Get<ColorCombo>(editor, "cbFillColor"), Color.Red);
        Pick(Get<ColorCombo>(editor, "cbTextColor"), Color.Navy);
        Ok(form);
      });
      Assert.Equal(GradientType.Vertical, style.GradientType);
      Assert.Equal(Color.Red.ToArgb(), style.FillColor.ToArgb());
      Assert.Equal(Color.Navy.ToArgb(), style.TextColor.ToArgb());
    }

    [Fact]
    public void ContinuousEditorsSetKindAndNegativeBars()
    {
      ContinuousHighlight result = null;
      ContinuousHighlight icons = new ContinuousHighlight(null) { Kind = ContinuousHighlightKind.IconSet };
      OnDialogs(() => result = (ContinuousHighlight)new HighlightRuleForm().Execute(icons),
        rules =>
        {
          Panel panel = Get<Panel>(rules, "editorPanel");
          Control editor = panel.Controls[0], example = Get<PictureBox>(editor, "pbExample");
          ComboBox kind = Get<ComboBox>(editor, "cbHighlightKind");
          Assert.Equal((int)ContinuousHighlightKind.IconSet, kind.SelectedIndex);
          // The editor's panel takes the height of its rows of icons.
          Application.DoEvents();
          // The example picture's bottom edge, taken into panel coordinates, must fit inside the
          // panel's client area.
          Assert.True(panel.RectangleToClient(example.RectangleToScreen(example.ClientRectangle)).Bottom <= panel.ClientSize.Height);
          kind.SelectedIndex = (int)ContinuousHighlightKind.ThreeColorScale;
          ComboBox mid = Get<ComboBox>(editor, "cbMidValueType");
          // After switching to a three-colour scale, the middle value type shows Percentile.
          Assert.Equal(Res.Get("Strings,sPercentile"), mid.Text);
          // Index 0 is the entry that the final assert expects to give Number.
          mid.SelectedIndex = 0;
          kind.SelectedIndex = (int)ContinuousHighlightKind.BarChart;
          // Checking item 1 adds Totals, and the rule ends up with Cells and Totals, so Cells was
          // already checked.
          Get<CheckedListBox>(rules, "applyToBox").SetItemChecked(1, true);
          Later(Get<Button>(editor, "btnNegative"));
        },
        negative =>
        {
          // The rule's empty negative colors show as "same as positive".
          Assert.True(Get<CheckBox>(negative, "cbSameFrameColor").Checked);
          Get<CheckBox>(negative, "cbSameFillColor").Checked = false;
          Pick(Get<ColorCombo>(negative, "cbFillColor"), Color.Blue);
          Get<ComboBox>(negative, "cbAxisPosition").SelectedIndex = (int)ContinuousHighlightBarAxisPosition.Middle;
          Ok(negative);
        },
        Ok);
      Assert.Equal(ContinuousHighlightKind.BarChart, result.Kind);
      Assert.Equal(ContinuousHighlightValueType.Number, result.MidValueType);
      Assert.Equal(Color.Blue.ToArgb(), result.NegativeBarColor.ToArgb());
      Assert.Equal(ContinuousHighlightBarAxisPosition.Middle, result.BarAxisPosition);
      // The frame colour was left as "same as positive", so it stays empty on the rule.
      Assert.True(result.NegativeFrameColorIsEmpty);
      Assert.Equal(HighlightApply.Cells | HighlightApply.Totals, result.ApplyTo);
    }

    [Fact]
    public void ProgressCancelAbortsTheLoad()
    {
      Cube.Cube cube = LoadCube();
      int count = cube.RecordCount;
      // A cube file large enough that its load is still running when Cancel comes.
      string path = Path.GetTempFileName();
      StringBuilder xml = new StringBuilder("<CUBE><FIELDS><FIELD Name=\"N\" DataType=\"Numeric\"/></FIELDS><RECORDS>");
      // Two hundred thousand records make the load run long enough for Cancel to arrive while it
      // is still going.
      for (int i = 0; i < 200000; i++)
        xml.Append("<R F0=\"").Append(i).Append("\"/>");
      File.WriteAllText(path, xml.Append("</RECORDS></CUBE>").ToString());
      // The form is internal to the library.
      Type progressForm = typeof(BaseDialogForm).Assembly.GetType("FastReport.Olap.Forms.ProgressForm");
      Action load = () =>
      {
        // Run shows the progress form before it calls load, so exactly one such form is open at
        // this point.
        Form progress = Application.OpenForms.Cast<Form>().Single(f => f.GetType() == progressForm);
        // Cancel is posted from another thread through BeginInvoke, so the click runs on the
        // form's thread while Load is working.
        new Thread(() => { Thread.Sleep(30); progress.BeginInvoke(new MethodInvoker(Get<Button>(progress, "btnCancel").PerformClick)); }).Start();
        cube.Load(path);
      };
      // Run is static and is called through reflection with no target; it returns false when the
      // work was cancelled.
      bool done = (bool)progressForm.GetMethod("Run").Invoke(null, new object[] { cube, "Loading", load });
      File.Delete(path);
      Assert.False(done);
      // The record count is unchanged, so the cancelled load left the data loaded earlier in
      // place.
      Assert.Equal(count, cube.RecordCount);
    }
  }
}
