/*
 * Builds the cube grid's export drop-down. On construction it scans the registered objects for
 * types derived from ExportBase and creates one instance of each, plus a sub-item captioned with
 * its registered text. The exports list and the subItems array share indices, so a clicked child
 * is matched back to its export by position and passed to the grid of the owning CubeGridToolbar.
 */
using System;
using System.Collections.Generic;
using FastReport.Olap.Export;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Controls
{
  internal class ExportCubeToolbarItems : CubeGridMetaItem
  {
	  private MetaItem[] subItems;

	  private List<ExportBase> exports = new List<ExportBase>();
	  private List<string> exportNames = new List<string>();

  	public override int ImageIndex
  	{
      get { return 3; }
  	}

	  public override string Tooltip
	  {
		  get { return Res.Get("Strings,sExportTo"); }
	  }

	  public override ItemOption Options
	  {
		  get { return ItemOption.NoImage | ItemOption.ShowTooltipOnClick; }
	  }

    public override MetaItem[] GetSubItems()
    {
      return subItems;
    }

    private void BuildExports()
    {
      List<ObjectInfo> list = new List<ObjectInfo>();
      RegisteredObjects.Objects.EnumItems(list);
      foreach (ObjectInfo info in list)
      {
        if (info.Object != null && info.Object.IsSubclassOf(typeof(FastReport.Olap.Export.ExportBase)))
        {
          exportNames.Add(info.Text);
          // The name is added before the instance, so both lists stay index-aligned. Each instance
          // is made with the type's parameterless constructor.
          exports.Add(Activator.CreateInstance(info.Object) as FastReport.Olap.Export.ExportBase);
        }
      }
    }

	  public ExportCubeToolbarItems()
	  {
      BuildExports();
      // When no export type is registered, subItems stays null and GetSubItems returns null.
      if (exports.Count > 0)
      {
        subItems = new MetaItem[exports.Count];
        for (int i = 0; i < exports.Count; i++)
        {
          subItems[i] = new MetaItem(Res.Get(exportNames[i]), this);
        }
      }
	  }

    public override void DoChildClick(Toolbar toolbar, MetaItem child)
    {
      for (int i = 0; i < subItems.Length; i++)
      {
        if (subItems[i] == child)
        {
          ((CubeGridToolbar)toolbar).Grid.Export(exports[i]);
          return;
        }
      }
    }
  }
}
