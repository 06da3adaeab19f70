/*
 * Checks the styling layer of the business graphics: every built-in palette has its own colour
 * table, a user palette answers indexes past its colours, and a palette survives a save and load
 * through a stream. It also covers the brush a Style makes for each fill style, a label drawn in a
 * box slightly narrower than its text, the XML round trip of a record tree, and the palette picked
 * from a chart's Properties menu.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FastReport.BG.Data;
using FastReport.BG.Forms;
using FastReport.BG.Styling;
using FastReport.BG.Utils;
using Xunit;

namespace FastReport.BG.Tests
{
  public class StyleTests
  {
    [Fact]
    public void PalettesHaveColoursAndSurviveSaveLoad()
    {
      // Custom is skipped, so each palette built here has a built-in table to compare against
      // below.
      var tables = Enum.GetValues(typeof(PaletteType)).Cast<PaletteType>().Where(t => t != PaletteType.Custom)
        .Select(t => new Palette(t)).ToList();
      // Each built-in palette must be non-empty and start with the first colour of its own
      // PaletteColors table.
      Assert.All(tables, p => Assert.True(p.Count > 0 && p[0] == PaletteColors.GetPaletteColors(p.PaletteType)[0]));
      // Each palette's ARGB values are joined into one string, and distinct strings are counted,
      // so no two palette types may share a colour sequence; five types need five different
      // strings.
      Assert.Equal(tables.Count, tables.Select(p => string.Join(",", p.Select(c => c.ToArgb()))).Distinct().Count());

      var user = new Palette(new[] { Color.Red, Color.Blue });
      Assert.Equal(Color.Blue, user[1]);
      // A palette of two colours still answers index 2, and the assert expects that colour to be
      // darker than red, the first user colour.
      Assert.True(new HLSColor(user[2]).luminosity < new HLSColor(Color.Red).luminosity);

      var source = new Palette(PaletteType.Fire);
      source.UserColors.Add(Color.FromArgb(100, 10, 20, 30));
      var target = new Palette(PaletteType.Bright);
      using (var ms = new MemoryStream())
      {
        source.Save(ms);
        // Save leaves the stream at its end, so it is rewound before Load reads it.
        ms.Position = 0;
        target.Load(ms);
      }
      // The target started as Bright, so this proves Load replaces the type rather than keeping
      // it.
      Assert.Equal(PaletteType.Fire, target.PaletteType);
      // ToArgb is compared because Color equality also compares the known-colour state and name,
      // not only the four channels.
      Assert.Equal(Color.FromArgb(100, 10, 20, 30).ToArgb(), target.UserColors.Single().ToArgb());
    }

    [Fact]
    public void StylesMakeTheirBrushesAndStyleEditorChangesThem()
    {
      // Color2 is set so that the gradient brush below has a second colour.
      var style = new Style { FillColor = Color.Red, Color2 = Color.Blue };
      var r = new RectangleF(0, 0, 10, 10);
      Assert.IsType<SolidBrush>(style.CreateBrush(r));
      style.FillStyle = FillStyle.Gradient;
      Assert.IsAssignableFrom<LinearGradientBrush>(style.CreateBrush(r));

      // The combo index is the FillStyle value cast to int, so the editor's list must follow the
      // enum order.
      H.OnDialog(f => H.Find<ComboBox>(f, "cbFillStyle").SelectedIndex = (int)FillStyle.Hatch);
      Assert.True(StyleEditor.Edit(style));
      Assert.IsType<HatchBrush>(style.CreateBrush(r));
    }

    [Fact]
    public void LabelIsDrawnInABoxAFractionNarrowerThanItsMeasuredWidth()
    {
      // Measured widths are whole pixels; a month label in a 43.7 pixel box is measured 44 wide.
      using (var bmp = new Bitmap(100, 40))
      using (var g = Graphics.FromImage(bmp))
      {
        var style = new Style { TextColor = Color.Black };
        // Taking half a pixel off the measured width makes a box just under the text; a measure of
        // 44 gives 43.5.
        float w = g.MeasureString("January", style.Font).Width - 0.5f;
        Drawer.DrawText(g, new RectangleF(0, 0, w, 40), style, "January", new StringFormat());
        // A new Bitmap starts fully transparent, so any drawn pixel shows up as alpha above zero.
        Assert.True(H.Contains(bmp, c => c.A > 0));
      }
    }

    [Fact]
    public void RecordsSerializeThroughXmlItems()
    {
      var root = new HierarchicalRecord("Root");
      // Children.Add returns the record it added, so A1 becomes a child of A, not of Root.
      root.Children.Add(new HierarchicalRecord("A", 1.5)).Children.Add(new HierarchicalRecord("A1", 2));
      root.Children.Add(new HierarchicalRecord("B", 3));
      // Deserialize fills an empty record, so everything it holds afterwards came from the XML.
      var copy = new HierarchicalRecord();
      using (var ms = new MemoryStream())
      {
        using (var doc = new XmlDocument())
        {
          root.Serialize(doc.Root);
          doc.Save(ms);
        }
        // The first document is disposed once saved, and the stream is rewound for the second to
        // read.
        ms.Position = 0;
        using (var doc = new XmlDocument())
        {
          doc.Load(ms, false);
          copy.Deserialize(doc.Root);
        }
      }
      Assert.Equal(new[] { "A", "B" }, copy.Children.Select(c => c.Text));
      Assert.Equal(new[] { 1.5, 3 }, copy.Children.Select(c => c.Value));
      Assert.Equal("A1", copy.Children[0].Children[0].Text);
      // Root was given no value and reads 4.5 after loading, the sum of A's 1.5 and B's 3; A keeps
      // its own 1.5 and not A1's 2.
      Assert.Equal(4.5, copy.Value);
    }

    [Fact]
    public void PropertiesMenuEditsThePalette()
    {
      // Both chart kinds run through one loop as HierarchicalChartBase, so the menu must behave
      // the same on each.
      foreach (var chart in new Common.HierarchicalChartBase[] { H.Chart<Bubble.Bubble>(H.Sales()), H.Chart<Icicle.Icicle>(H.Sales()) })
      {
        H.OnDialog(f => H.Find<ComboBox>(f, "cbPalette").SelectedIndex = (int)PaletteType.Berry);
        // The menu text comes from Res, so the click matches the label the menu shows in the
        // current language.
        H.ClickMenu(chart, Res.Get("Strings,Properties"));
        Assert.Equal(PaletteType.Berry, chart.Palette.PaletteType);
      }
    }
  }
}
