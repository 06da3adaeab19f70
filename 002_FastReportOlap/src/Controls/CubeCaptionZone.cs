/*
 * Paints one header-styled cell with the owning grid's cube caption; FullUpdate only forces a
 * repaint.
 */
using System.Windows.Forms;
using System.Drawing;
using FastReport.Olap.Cube;
using FastReport.Olap.Styling;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Controls
{
  public class CubeCaptionZone : CustomZone
  {

    #region Constructors

    public CubeCaptionZone(CustomGrid Grid)
      : base(Grid)
    {
    }

    #endregion

    internal virtual void FullUpdate()
    {
      Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      string text = "";
      // Text stays empty without a cube, so the header cell is still drawn.
      if (((CubeGrid)ZoneOwner).Cube != null)
        text = ((CubeGrid)ZoneOwner).Cube.Caption;

      ZoneOwner.drawer.DrawRowHeaderCell(e.Graphics, Font, ClientRectangle, text, DrawerState.Default, false);
    }
  }
}
