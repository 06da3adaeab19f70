/*
 * Tests how a slice runs script code and calculation expressions. Most tests build a slice from
 * the loaded cube through the EngineCoreTests helpers, set a script and a calculation on the row
 * axis, then read the extra grand total row from the measure cells. Other tests cover the
 * calculation editor's handler button, saving and loading a script with the schema, compile errors
 * in place of values, and an expression highlight rule.
 */
namespace FastReport.Olap.Tests
{
  using System;
  using System.IO;
  using System.Linq;
  using System.Windows.Forms;
  using FastReport.Olap.Code.Editor;
  using FastReport.Olap.Cube;
  using FastReport.Olap.Highlight;
  using FastReport.Olap.Slice;
  using FastReport.Olap.Types;
  using Xunit;

  public class ScriptTests
  {
    /// <summary>Rows by region, measures Amount (sum) and Count, with a calculated grand total of the rows.</summary>
    private static Slice CalculatedSlice(Cube cube, string calculation, string script)
    {
      // Region is the only row field and there are no column fields, so the rows are the region
      // values plus their totals.
      Slice slice = EngineCoreTests.MakeSlice(cube, new[] { "Region" }, new string[0]);
      slice.Script = script;
      // The calculation is either an expression over measure names, such as "Amount / Count", or
      // the name of a script method, such as "Axis_Calculate"; the tests below use both.
      slice.YAxisContainer.CalculateAdditionalGrandTotalEvent = calculation;
      return slice;
    }

    private static double GrandTotal(Cube cube)
    {
      // The predicate accepts every record, so the sum covers the whole cube.
      return EngineCoreTests.Sum(cube, r => true);
    }

    [Fact]
    public void CalculationEditorAddsAHandlerThatTheScriptLists()
    {
      Slice slice = new Slice();
      CalculationEditor editor = new CalculationEditor() { Slice = slice, EventHandler = typeof(CalculateMeasureEventHandler),
        CalculationType = CalculationType.ScriptMethod, ObjectName = "Axis" };
      // Clicks the editor's only button and answers OK to each dialog it opens; the handler is
      // named from ObjectName and the event, so "Axis" gives "Axis_CalculateMeasure".
      DialogTests.OnDialogs(editor.Controls[0].Controls.OfType<Button>().Single().PerformClick, DialogTests.Ok);
      Assert.Equal("Axis_CalculateMeasure", editor.Value);
      Assert.Equal(new[] { "Axis_CalculateMeasure" }, slice.CodeHelper.GetEvents(typeof(CalculateMeasureEventHandler)));
      Assert.Empty(slice.CodeHelper.GetEvents(typeof(EventHandler)));
      Assert.Empty(slice.CodeErrors);
      // Once the first radio button is checked, the combo box must be editable (DropDown).
      editor.Controls[0].Controls.OfType<RadioButton>().First().Checked = true;
      Assert.Equal(ComboBoxStyle.DropDown, editor.Controls[0].Controls.OfType<ComboBox>().Single().DropDownStyle);
    }

    [Fact]
    public void CalculatedGrandTotalByExpressionGetsItsRow()
    {
      Cube cube = EngineCoreTests.LoadCube();
      Slice slice = CalculatedSlice(cube, "Amount / Count", "");
      int last = slice.RowCount - 1;
      // The rows are the region values plus two grand totals, the usual one and the calculated
      // one; four regions would give six rows.
      Assert.Equal(slice.SliceFields.GetFieldByName("Region").UniqueValueCount + 2, slice.RowCount);
      Assert.Equal("Grand total Amount / Count", EngineCoreTests.Headers(slice.YAxisContainer, 0)[last].Text);
      Assert.True(slice.GetMeasureCell(0, last).IsGrandTotal);
      // The calculated total is the cube total divided by the record count, compared to six
      // decimal places.
      Assert.Equal(GrandTotal(cube) / cube.RecordCount, EngineCoreTests.Value(slice, 0, last), 6);
      slice.YAxisContainer.AdditionalGrandTotalFunctions.Add(AggregateFunction.Max);
      // After an extra Max function is added and the expression is left incomplete, the last row
      // must hold null.
      slice.YAxisContainer.CalculateAdditionalGrandTotalEvent = "Amount / ";
      Assert.True(slice.GetMeasureCell(0, slice.RowCount - 1).Value.IsNull);
    }

    [Fact]
    public void CalculatedGrandTotalByScriptMethodIsSavedWithTheSchema()
    {
      Cube cube = EngineCoreTests.LoadCube();
      // The script sets Count to -1 and adds the Count value to every other measure, so Amount's
      // total is the cube total plus the record count.
      Slice slice = CalculatedSlice(cube, "Axis_Calculate", "using FastReport.Olap.Code.Editor;\r\n" +
        "public class Script\r\n{\r\n  void Axis_Calculate(object sender, CalculateMeasureEventArgs e)\r\n  {\r\n" +
        "    e.Value = e.Measure.Name == \"Count\" ? -1 : (double)e.Value + (double)e[\"Count\"];\r\n  }\r\n}\r\n");
      string file = Path.GetTempFileName();
      slice.Save(file, SliceSaveExtras.None);
      // The cube must be set before Load, so that the loaded schema can rebuild its rows.
      Slice loaded = new Slice() { Cube = cube };
      loaded.Load(file);
      File.Delete(file);
      Assert.Equal(slice.Script, loaded.Script);
      int last = loaded.RowCount - 1;
      Assert.Equal(GrandTotal(cube) + cube.RecordCount, EngineCoreTests.Value(loaded, 0, last), 6);
      Assert.Equal(-1, EngineCoreTests.Value(loaded, 1, last));
      Assert.Empty(loaded.CodeErrors);
    }

    [Fact]
    public void ScriptWithAnErrorReportsItInsteadOfComputing()
    {
      Slice slice = CalculatedSlice(EngineCoreTests.LoadCube(), "Axis_Calculate",
        "public class Script\r\n{\r\n  void Axis_Calculate(object sender, FastReport.Olap.Code.Editor.CalculateMeasureEventArgs e)\r\n  {\r\n    e.Value = missing;\r\n  }\r\n}\r\n");
      Assert.True(slice.GetMeasureCell(0, slice.RowCount - 1).Value.IsNull);
      Assert.Single(slice.CodeErrors);
      Assert.StartsWith("(5,", slice.CodeErrors.Text);
      Assert.Contains("missing", slice.CodeErrors.Text);
    }

    [Fact]
    public void ExpressionHighlightAcceptsTheCellsItsExpressionHolds()
    {
      Slice slice = EngineCoreTests.MakeSlice(EngineCoreTests.LoadCube(), new[] { "Region" }, new[] { "Category" });
      MeasureField amount = slice.MeasuresContainer.GetMeasureField(0);
      // The rule accepts only Amount cells that have a value above 1000 in a row not headed
      // "Asia"; the loop recomputes this for each cell.
      ExpressionHighlight rule = new ExpressionHighlight(amount.Highlights) { Expression = "Value > 1000 && [Region] != \"Asia\"" };
      amount.Highlights.Add(rule);
      int accepted = 0;
      for (int row = 0; row < slice.RowCount; row++)
        for (int col = 0; col < slice.ColCount; col++)
        {
          MeasureCell cell = slice.GetMeasureCell(col, row);
          string region = EngineCoreTests.Headers(slice.YAxisContainer, 0)[row].Text;
          bool expected = cell.MeasureIndex == 0 && !cell.Value.IsNull && (double)cell.Value > 1000 && region != "Asia";
          Assert.Equal(expected, rule.AcceptCell(cell));
          accepted += expected ? 1 : 0;
        }
      // The data must hold at least one accepted cell, so that the checks above test a real match.
      Assert.True(accepted > 0);
    }
  }
}
