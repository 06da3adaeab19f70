using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace FastReport.Olap.Utils
{
  /// <summary>
  /// An XML element: a name, ordered properties (attributes) and child items. Settings, cubes and slice schemas are stored with it.
  /// </summary>
  public class XmlItem
  {
    private readonly List<XmlItem> items = new List<XmlItem>();
    private readonly List<KeyValuePair<string, string>> props = new List<KeyValuePair<string, string>>();

    /// <summary>Name of the element.</summary>
    public string Name { get; set; }
    /// <summary>Number of child items.</summary>
    public int Count { get { return items.Count; } }
    /// <summary>The child item at the given position.</summary>
    public XmlItem this[int i] { get { return items[i]; } }

    /// <summary>Creates an item without a name.</summary>
    public XmlItem() : this("") { }

    /// <summary>Creates an item with the given name.</summary>
    public XmlItem(string name)
    {
      Name = name;
    }

    /// <summary>Adds a child item without a name and returns it.</summary>
    public XmlItem Add()
    {
      return Add("");
    }

    /// <summary>Adds a child item with the given name and returns it.</summary>
    public XmlItem Add(string name)
    {
      XmlItem item = new XmlItem(name);
      items.Add(item);
      return item;
    }

    /// <summary>Returns the index of the first child with the given name, or -1.</summary>
    public int Find(string name)
    {
      for (int i = 0; i < items.Count; i++)
        if (string.Equals(items[i].Name, name, StringComparison.OrdinalIgnoreCase))
          return i;
      return -1;
    }

    /// <summary>Returns the first child with the given name, adding it when there is none.</summary>
    public XmlItem FindItem(string name)
    {
      int i = Find(name);
      return i == -1 ? Add(name) : items[i];
    }

    private int IndexOfProp(string name)
    {
      for (int i = 0; i < props.Count; i++)
        if (props[i].Key == name)
          return i;
      return -1;
    }

    /// <summary>Returns true when the property exists.</summary>
    public bool PropExists(string name)
    {
      return IndexOfProp(name) != -1;
    }

    /// <summary>Returns the property value, or an empty string.</summary>
    public string GetProp(string name)
    {
      int i = IndexOfProp(name);
      return i == -1 ? "" : props[i].Value;
    }

    /// <summary>Sets the property value.</summary>
    public void SetProp(string name, string value)
    {
      int i = IndexOfProp(name);
      KeyValuePair<string, string> p = new KeyValuePair<string, string>(name, value ?? "");
      if (i == -1)
        props.Add(p);
      else
        props[i] = p;
    }

    /// <summary>Returns the property as an integer (0 when missing or invalid).</summary>
    public int GetIntProp(string name)
    {
      int result;
      int.TryParse(GetProp(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
      return result;
    }

    /// <summary>Sets an integer property.</summary>
    public void SetIntProp(string name, int value)
    {
      SetProp(name, value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>Returns the property as a number (0 when missing or invalid).</summary>
    public double GetFloatProp(string name)
    {
      double result;
      double.TryParse(GetProp(name), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
      return result;
    }

    /// <summary>Sets a number property.</summary>
    public void SetFloatProp(string name, double value)
    {
      SetProp(name, value.ToString("R", CultureInfo.InvariantCulture));
    }

    /// <summary>Returns the property as a boolean (false when missing).</summary>
    public bool GetBoolProp(string name)
    {
      string s = GetProp(name);
      return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Sets a boolean property.</summary>
    public void SetBoolProp(string name, bool value)
    {
      SetProp(name, value ? "true" : "false");
    }

    /// <summary>Loads the item (name, properties, children) from an XML file.</summary>
    public void Load(string fileName)
    {
      items.Clear();
      props.Clear();
      XmlReaderSettings settings = new XmlReaderSettings() { IgnoreComments = true, IgnoreWhitespace = true };
      using (XmlReader reader = XmlReader.Create(fileName, settings))
      {
        reader.MoveToContent();
        Read(reader, this);
      }
    }

    private static void Read(XmlReader reader, XmlItem item)
    {
      item.Name = reader.Name;
      bool empty = reader.IsEmptyElement;
      if (reader.MoveToFirstAttribute())
      {
        do
          item.props.Add(new KeyValuePair<string, string>(reader.Name, reader.Value));
        while (reader.MoveToNextAttribute());
        reader.MoveToElement();
      }
      reader.Read();
      if (empty)
        return;
      while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
      {
        if (reader.NodeType == XmlNodeType.Element)
          Read(reader, item.Add());
        else
          reader.Read();
      }
      reader.Read();
    }

    /// <summary>Saves the item as an XML file.</summary>
    public void Save(string fileName)
    {
      XmlWriterSettings settings = new XmlWriterSettings() { Indent = true, IndentChars = " ", Encoding = new UTF8Encoding(false) };
      using (XmlWriter writer = XmlWriter.Create(fileName, settings))
      {
        writer.WriteStartDocument();
        Write(writer, this);
        writer.WriteEndDocument();
      }
    }

    private static void Write(XmlWriter writer, XmlItem item)
    {
      writer.WriteStartElement(string.IsNullOrEmpty(item.Name) ? "ITEM" : item.Name);
      foreach (KeyValuePair<string, string> p in item.props)
        writer.WriteAttributeString(p.Key, p.Value);
      foreach (XmlItem child in item.items)
        Write(writer, child);
      writer.WriteEndElement();
    }
  }
}
