using System;
using System.Collections.Generic;
using FastReport.Olap.Export.Csv;
using FastReport.Olap.Export.Dbf;
using FastReport.Olap.Export.Html;
using FastReport.Olap.Export.Odf;
using FastReport.Olap.Export.OoXML;

namespace FastReport.Olap.Utils
{
  /// <summary>
  /// A node of the registered objects tree: a named group with child nodes, or a leaf that holds the
  /// type of a registered object. Text is a Res name ("Section,key").
  /// </summary>
  public class ObjectInfo
  {
    private readonly string name;
    private readonly List<ObjectInfo> items = new List<ObjectInfo>();

    /// <summary>The Res name of the text shown for this node.</summary>
    public string Text { get; private set; }

    /// <summary>The image index shown for this node, or -1.</summary>
    public int ImageIndex { get; private set; }

    /// <summary>The child nodes.</summary>
    public List<ObjectInfo> Items { get { return items; } }

    /// <summary>The registered type, or null for a group.</summary>
    public Type Object { get; private set; }

    /// <summary>
    /// Returns the child group of the given name, adding it (with the name as its text) when it is
    /// not there yet.
    /// </summary>
    public ObjectInfo FindOrCreate(string name)
    {
      foreach (ObjectInfo item in items)
        if (item.name == name)
          return item;
      ObjectInfo result = new ObjectInfo(name, name, null, -1);
      items.Add(result);
      return result;
    }

    /// <summary>
    /// Adds every node below this one to the list, depth first, each group before its children.
    /// </summary>
    public void EnumItems(List<ObjectInfo> list)
    {
      foreach (ObjectInfo item in items)
      {
        list.Add(item);
        item.EnumItems(list);
      }
    }

    internal ObjectInfo(string name, string text, Type obj, int imageIndex)
    {
      this.name = name;
      Text = text;
      Object = obj;
      ImageIndex = imageIndex;
    }
  }

  /// <summary>
  /// The objects the toolbars offer: the exports under "ExportGroups". They are registered once,
  /// when the tree is first used, so before any toolbar is built.
  /// </summary>
  public static class RegisteredObjects
  {
    private static readonly ObjectInfo objects = new ObjectInfo("", "", null, -1);

    /// <summary>The root of the tree.</summary>
    public static ObjectInfo Objects { get { return objects; } }

    static RegisteredObjects()
    {
      ObjectInfo exports = objects.FindOrCreate("ExportGroups");
      Register(exports, typeof(Excel2007Export), "Export,Xlsx");
      Register(exports, typeof(ODFExport), "Export,Ods");
      Register(exports, typeof(CSVExport), "Export,Csv");
      Register(exports, typeof(DBFExport), "Export,Dbf");
      Register(exports, typeof(HTMLExport), "Export,Html");
    }

    internal static void Register(ObjectInfo group, Type type, string text)
    {
      group.Items.Add(new ObjectInfo(type.Name, text, type, -1));
    }
  }
}
