using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Cube
{
  /// <summary>
  /// The data of the slices: fields and records, loaded from and saved to an .mdc file.
  /// </summary>
  /// <remarks>
  /// An .mdc file is XML: a CUBE element with the Caption, a FIELDS element with one FIELD (Name, Caption, DataType)
  /// per field, and a RECORDS element with one R element per record whose attribute F{i} holds the value of field i
  /// (numbers and dates in the invariant culture; a missing attribute is an empty value).
  /// </remarks>
  public class Cube : Component
  {
    internal List<CubeField> fields = new List<CubeField>();
    internal List<object[]> records = new List<object[]>();
    private volatile bool aborted;
    private string caption = "";

    /// <summary>Raised when the structure or the records of the cube changed.</summary>
    public event CubeAlertEventHandler AlertEventHandler;

    /// <summary>Caption of the cube.</summary>
    [DefaultValue("")]
    public string Caption
    {
      get { return caption; }
      set { caption = value ?? ""; }
    }

    /// <summary>Number of fields.</summary>
    [Browsable(false)]
    public int FieldCount { get { return fields.Count; } }

    /// <summary>Number of records.</summary>
    [Browsable(false)]
    public int RecordCount { get { return records.Count; } }

    /// <summary>Returns the field at the given position.</summary>
    public CubeField GetField(int index)
    {
      return fields[index];
    }

    /// <summary>Returns the field with the given name, or null.</summary>
    public CubeField GetFieldByName(string name)
    {
      foreach (CubeField f in fields)
        if (string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))
          return f;
      return null;
    }

    /// <summary>Returns the value of a field in a record.</summary>
    public Variant GetValue(int recordIndex, int fieldIndex)
    {
      return Variant.FromObject(records[recordIndex][fieldIndex]);
    }

    /// <summary>
    /// Stops a load or an append that is running on another thread; the cube keeps the data it had before.
    /// </summary>
    public void Abort()
    {
      aborted = true;
    }

    /// <summary>Loads the fields and records of an .mdc file, replacing the current ones.</summary>
    public void Load(string fileName)
    {
      // Reset before the file is read, so an abort during the reading counts.
      aborted = false;
      XmlItem root = new XmlItem();
      root.Load(fileName);
      List<CubeField> newFields = new List<CubeField>();
      XmlItem fieldsItem = root.FindItem("FIELDS");
      for (int i = 0; i < fieldsItem.Count; i++)
      {
        XmlItem f = fieldsItem[i];
        DataType type;
        Enum.TryParse(f.GetProp("DataType"), out type);
        newFields.Add(new CubeField(this, f.GetProp("Name"), f.GetProp("Caption"), type, i));
      }
      List<object[]> newRecords = ReadRecords(root, newFields, newFields.Count);
      if (newRecords == null)
        return;
      fields = newFields;
      records = newRecords;
      Caption = root.GetProp("Caption");
      DoAlert(CubeChangeType.Load);
    }

    /// <summary>
    /// Adds the records of an .mdc file with the same fields (matched by name) to the loaded records.
    /// </summary>
    public void Append(string fileName)
    {
      if (fields.Count == 0)
      {
        Load(fileName);
        return;
      }
      // Reset before the file is read, so an abort during the reading counts.
      aborted = false;
      XmlItem root = new XmlItem();
      root.Load(fileName);
      XmlItem fieldsItem = root.FindItem("FIELDS");
      // The file's field i is read into the cube field of the same name; fields the cube lacks are skipped.
      List<CubeField> map = new List<CubeField>();
      for (int i = 0; i < fieldsItem.Count; i++)
        map.Add(GetFieldByName(fieldsItem[i].GetProp("Name")));
      List<object[]> newRecords = ReadRecords(root, map, fields.Count);
      if (newRecords == null)
        return;
      records.AddRange(newRecords);
      DoAlert(CubeChangeType.Append);
    }

    /// <summary>Reads the records of a file into rows of the given width; file field i goes to fileFields[i] (null skips it).</summary>
    private List<object[]> ReadRecords(XmlItem root, List<CubeField> fileFields, int width)
    {
      XmlItem recordsItem = root.FindItem("RECORDS");
      List<object[]> result = new List<object[]>(recordsItem.Count);
      for (int r = 0; r < recordsItem.Count; r++)
      {
        if (aborted)
          return null;
        XmlItem item = recordsItem[r];
        object[] record = new object[width];
        for (int i = 0; i < fileFields.Count; i++)
        {
          CubeField f = fileFields[i];
          string prop = "F" + i.ToString(CultureInfo.InvariantCulture);
          if (f != null && item.PropExists(prop))
            record[f.Index] = Parse(item.GetProp(prop), f.DataType);
        }
        result.Add(record);
      }
      return result;
    }

    private static object Parse(string s, DataType type)
    {
      switch (type)
      {
        case DataType.Numeric:
          double d;
          if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            return d;
          return null;
        case DataType.Date:
        case DataType.DateTime:
          DateTime dt;
          if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            return type == DataType.Date ? dt.Date : dt;
          return null;
      }
      return s;
    }

    /// <summary>Saves the fields and records to an .mdc file.</summary>
    public void Save(string fileName)
    {
      XmlItem root = new XmlItem("CUBE");
      root.SetProp("Caption", Caption);
      root.SetIntProp("Version", 1);
      XmlItem fieldsItem = root.Add("FIELDS");
      foreach (CubeField f in fields)
      {
        XmlItem item = fieldsItem.Add("FIELD");
        item.SetProp("Name", f.Name);
        item.SetProp("Caption", f.Caption);
        item.SetProp("DataType", f.DataType.ToString());
      }
      XmlItem recordsItem = root.Add("RECORDS");
      foreach (object[] record in records)
      {
        XmlItem item = recordsItem.Add("R");
        for (int i = 0; i < fields.Count; i++)
          if (record[i] != null)
            item.SetProp("F" + i.ToString(CultureInfo.InvariantCulture), Converter.ToInvariantString(Variant.FromObject(record[i])));
      }
      root.Save(fileName);
    }

    private void DoAlert(CubeChangeType changeType)
    {
      if (AlertEventHandler != null)
        AlertEventHandler(this, new CubeAlertEventArgs(AlertType.Structure, changeType));
    }
  }
}
