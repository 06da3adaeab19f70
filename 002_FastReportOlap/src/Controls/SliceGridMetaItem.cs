/*
 * Enables a toolbar command only when its SliceGridToolbar has a grid whose slice has a cube.
 */
using FastReport.Olap.Controls;
using System.Windows.Forms;

namespace FastReport.Olap.Controls
{
    public class SliceGridMetaItem : MetaItem
    {
        public override bool GetEnabled(Toolbar toolbar)
        {
            SliceGridToolbar tbToolbar = toolbar as SliceGridToolbar;
            return tbToolbar.Grid != null && tbToolbar.Grid.Slice != null && tbToolbar.Grid.Slice.Cube != null;
        }
    }
}
