/*
 * Event data for drawing one tree map record, with default background, border and text routines
 * that a drawing handler may call or skip. The bounds already exclude the node's padding, and text
 * goes into ClientRectangle, which is bounds inset by bodySpacing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastReport.BG.Styling;
using FastReport.BG.Data;

namespace FastReport.BG.TreeMap
{
  public class TreeMapRecordDrawEventArgs : EventArgs
  {
    private readonly Graphics g;
    private Rectangle bounds;
    private readonly Style style;
    private readonly HierarchicalRecord record;

    public TreeMapRecordDrawEventArgs(Graphics g, Rectangle bounds, Style style, HierarchicalRecord record)
    {
      this.g = g;
      this.bounds = bounds;
      this.style = style;
      this.record = record;
    }

    public Graphics Graphics { get { return g;} }

    public Rectangle Bounds { get { return bounds;} }

    /// <summary>
    /// A copy inset by bodySpacing on every side, so 100 x 40 bounds give a 96 x 36 area for text.
    /// </summary>
    public Rectangle ClientRectangle 
    { 
      get 
      {
        Rectangle r = new Rectangle(bounds.Location, bounds.Size);
        r.Inflate(-TreeMapNode.bodySpacing, -TreeMapNode.bodySpacing);
        return r;
      }
    }

    public Style Style { get { return style;} }

    public HierarchicalRecord Record { get { return record;} }
  
    public void DrawBackground()
    {
      // The brush is built for these bounds and disposed after filling.
      using (Brush brush = style.CreateBrush(bounds))
      {
        g.FillRectangle(brush, bounds);        
      }
    }

    public void DrawBorder()
    {
      using (Pen pen = style.CreatePen())
      {
        g.DrawRectangle(pen, bounds);
      }
    }

    /// <summary>
    /// Default text layout: anchored at the top left, on one line, with no trimming.
    /// </summary>
    public void DrawText()
    {
      using (StringFormat sf = new StringFormat())
      {
        sf.Trimming = StringTrimming.None;
        sf.Alignment = StringAlignment.Near;
        sf.LineAlignment = StringAlignment.Near;
        sf.FormatFlags = StringFormatFlags.NoWrap;
              

        DrawText(sf);
      }
    }

    /// <summary>
    /// Overload for handlers that want their own StringFormat; the text is still drawn within
    /// ClientRectangle.
    /// </summary>
    public void DrawText(StringFormat sf)
    {
      Drawer.DrawText(g, ClientRectangle, style, record.Text, sf);
    }
  }
}
