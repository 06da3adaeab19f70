using System.Collections.Generic;
using System.Globalization;

namespace FastReport.BG.Utils
{
    /// <summary>
    /// A named element of a <see cref="XmlDocument"/>: ordered properties and child items.
    /// </summary>
    public class XmlItem
    {
        internal readonly List<XmlItem> items = new List<XmlItem>();
        internal readonly List<KeyValuePair<string, string>> props = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Gets or sets the element name.
        /// </summary>
        public string Name { get; set; } = "";

        /// <summary>
        /// Gets the number of child items.
        /// </summary>
        public int Count { get { return items.Count; } }

        /// <summary>
        /// Gets the child item at the specified index.
        /// </summary>
        public XmlItem this[int index] { get { return items[index]; } }

        /// <summary>
        /// Adds a new empty child item and returns it.
        /// </summary>
        public XmlItem Add()
        {
            XmlItem item = new XmlItem();
            items.Add(item);
            return item;
        }

        /// <summary>
        /// Returns the index of the first child item with the specified name, or -1.
        /// </summary>
        public int Find(string name)
        {
            return items.FindIndex(i => i.Name == name);
        }

        /// <summary>
        /// Returns the first child item with the specified name, or null.
        /// </summary>
        public XmlItem FindItem(string name)
        {
            int i = Find(name);
            return i == -1 ? null : items[i];
        }

        /// <summary>
        /// Gets a property value; a missing property gives an empty string.
        /// </summary>
        public string GetProp(string name)
        {
            foreach (var p in props)
                if (p.Key == name)
                    return p.Value;
            return "";
        }

        /// <summary>
        /// Sets a property value, replacing an existing one of the same name.
        /// </summary>
        public void SetProp(string name, string value)
        {
            int i = props.FindIndex(p => p.Key == name);
            var pair = new KeyValuePair<string, string>(name, value);
            if (i == -1)
                props.Add(pair);
            else
                props[i] = pair;
        }

        /// <summary>
        /// Gets an integer property; a missing or invalid value gives 0.
        /// </summary>
        public int GetIntProp(string name)
        {
            int.TryParse(GetProp(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result);
            return result;
        }

        /// <summary>
        /// Sets an integer property.
        /// </summary>
        public void SetIntProp(string name, int value)
        {
            SetProp(name, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets a floating point property; a missing or invalid value gives 0.
        /// </summary>
        public double GetFloatProp(string name)
        {
            double.TryParse(GetProp(name), NumberStyles.Float, CultureInfo.InvariantCulture, out double result);
            return result;
        }

        /// <summary>
        /// Sets a floating point property, written in the invariant culture.
        /// </summary>
        public void SetFloatProp(string name, double value)
        {
            SetProp(name, value.ToString("R", CultureInfo.InvariantCulture));
        }
    }
}
