using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using FastReport.BG.Utils;
using System.ComponentModel;
using System.IO;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace FastReport.BG.Styling
{
    /// <summary>
    /// Defines a set of colors.
    /// </summary>
    public class Palette: IList<Color>,ISupportInitialize
    {
        /// <summary>
        /// Colors kept for the Custom type. They are still saved and copied when a predefined type
        /// is active, so switching back to Custom brings them back.
        /// </summary>
        private ObservableCollection<Color> userColors;
        /// <summary>
        /// Colors of the predefined type. This field is only assigned by UpdateColors for a
        /// non-Custom type, and it is only read while the type is not Custom.
        /// </summary>
        private Color[] paletteColors;
        private PaletteType paletteType;
        /// <summary>
        /// Changed event fires on palette changes.
        /// </summary>
        public event EventHandler Changed;
        /// <summary>
        /// Depth of nested BeginInit calls. Changed is raised only when this is zero.
        /// </summary>
        int updateCount;
        /// <summary>
        /// Starts with an empty user list, so a palette built from a predefined type has no custom
        /// colors until some are added.
        /// </summary>
        private Palette() : this(new Color[0]) { }
        /// <summary>
        /// Constructs Palette.
        /// </summary>
        /// <param name="colors">User colors list.</param>
        public Palette(Color[] colors)
        {
            paletteType = PaletteType.Custom;
            userColors = new ObservableCollection<Color>(colors);
            userColors.CollectionChanged += ColorsChanged;
        }
        /// <summary>
        /// Constructs Palette.
        /// </summary>
        /// <param name="paletteType">Palette type.</param>
        public Palette(PaletteType paletteType) : this()
        {
            this.paletteType = paletteType;
            // Loads the predefined colors. Changed has no subscribers yet at this point.
            UpdateColors();
        }
        /// <summary>
        /// Saves palette to stream.
        /// </summary>
        /// <param name="s">Target stream.</param>
        public virtual void Save(Stream s)
        {
            using (XmlDocument doc = new XmlDocument())
            {
                doc.Root.Name = "Palette";
                Serialize(doc.Root);
                doc.Save(s);
            }
        }
        /// <summary>
        /// Loads palette from stream.
        /// </summary>
        /// <param name="s">Source stream.</param>
        public virtual void Load(Stream s)
        {
            using (XmlDocument doc = new XmlDocument())
            {
                doc.Load(s, false);
                // A root with any other name is ignored and leaves the palette unchanged.
                if (doc.Root.Name == "Palette") Deserialize(doc.Root);
            }
        }
        /// <summary>
        /// Serialize palette settings to XmlItem. 
        /// </summary>
        /// <param name="item">Target XmlItem.</param>
        public void Serialize(XmlItem item)
        {
            item.SetProp("Type", Enum.GetName(typeof(PaletteType), PaletteType));
            // The UserColors element is omitted when the list is empty. Deserialize then leaves
            // the list empty.
            if (UserColors.Count > 0)
            {
                var ucItem = item.Add();
                ucItem.Name = "UserColors";
                foreach (var uc in userColors)
                {
                    var colorItem = ucItem.Add();
                    colorItem.Name = "Color";
                    colorItem.SetProp("Value", FastReport.BG.Utils.Converter.ToString(uc));
                }
            }
        }
        /// <summary>
        /// Deserialize palette settings from XmlItem.
        /// </summary>
        /// <param name="item">Source XmlItem.</param>
        public void Deserialize(XmlItem item)
        {
            // Suppresses Changed during Clear, the Adds and UpdateColors, so subscribers get one
            // Changed from EndInit instead of one per color.
            BeginInit();
            try
            {
                // Writes the field rather than the property, so UpdateColors runs at the end even
                // when the type is unchanged. Enum.Parse throws on a missing or unknown name; the
                // finally block still balances BeginInit.
                paletteType = (PaletteType)Enum.Parse(typeof(PaletteType), item.GetProp("Type"));
                Clear();
                if (item.Find("UserColors") != -1)
                {
                    var ucItem = item.FindItem("UserColors");
                    for(int i = 0; i < ucItem.Count; i++)
                    {
                        // Children are read in document order, so color order survives a save and
                        // load.
                        var c = (Color)Converter.FromString(typeof(Color), ucItem[i].GetProp("Value"));
                        userColors.Add(c);
                    }
                }
                UpdateColors();
            }
            finally
            {
                // Always raises Changed once the count is back to zero, even on failure.
                EndInit();
            }
        }
        private void ColorsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            DoChange();
        }
        private void DoChange()
        {
            if (updateCount != 0) return;
            if(Changed != null) Changed(this, new EventArgs());
        }
        #region IList<Color> Members
        /// <summary>
        /// Gets color at specified position.
        /// </summary>
        /// <param name="index">Position index.</param>
        /// <returns>Color at index.</returns>
        public Color this[int index]
        {
            get
            {
                // Guards the modulo and division below against a zero count.
                if (Count == 0) return Color.Empty;
                var baseColor = this.paletteType == PaletteType.Custom ? userColors[index % Count] : paletteColors[index % Count];
                // How many times the index has wrapped past the end. Odd wraps give darker shades,
                // even wraps give lighter ones, and the step count is (wraps + 1) / 2. With 4
                // colors: index 5 is color 1 one step darker, 9 is one step lighter, and 13 is two
                // steps darker.
                int steps = index / Count;
                if (steps == 0) return baseColor;
                var baseHls = new HLSColor(baseColor);
                int direction = steps % 2 == 0 ? 1 : -1;
                steps = (steps + 1) / 2;
                // Steps shrink near the ends of the range, from 0.2 to 0.05 to 0.01. A luminosity
                // of 0.5 darkens to 0.3, then 0.1, then 0.05.
                if (direction == -1)
                    while (steps-- > 0) //darker
                        if (baseHls.luminosity >= 0.4) baseHls.luminosity -= 0.2;
                        else if (baseHls.luminosity > 0.1) baseHls.luminosity -= 0.05;
                        else baseHls.luminosity -= 0.01;
                else while (steps-- > 0) //lighter
                        if (baseHls.luminosity <= 0.6) baseHls.luminosity += 0.2;
                        else if (baseHls.luminosity < 0.9) baseHls.luminosity += 0.05;
                        else baseHls.luminosity += 0.01;
                return baseHls.ToColor();
            }
            set
            {
                // Writes the user list directly, whatever the type.
                userColors[index] = value;
            }
        }
        /// <summary>
        /// Gets/sets palette type. /nIf type is not Custom it constructs palette from predefined colors and UserColori are ignored.
        /// </summary>
        public PaletteType PaletteType
        {
            get
            {
                return paletteType;
            }
            set
            {
                if (paletteType != value)
                {
                    paletteType = value;
                    // Only a real change reloads colors and raises Changed. For Custom,
                    // UpdateColors does nothing, so Changed is raised here.
                    UpdateColors();
                    if (value == PaletteType.Custom) DoChange();
                }
            }
        }
        #endregion
        #region ICollection<Color> Members
        /// <summary>
        /// Gets count of colors in current palette.
        /// </summary>
        [Browsable(false)]
        public int Count
        {
            get
            {
                // User colors are ignored while a predefined type is active.
                if (paletteType != PaletteType.Custom)
                    return paletteColors.Length;
                else
                    return userColors.Count;
            }
        }
        [Browsable(false)]
        public bool IsReadOnly
        {
            // Predefined palettes report read-only only outside BeginInit/EndInit.
            get { return updateCount == 0 && !(this.paletteType == PaletteType.Custom); }
        }
        /// <summary>
        /// Copies contents of source palette to current palette.
        /// </summary>
        /// <param name="source">Source palette to copy from.</param>
        public void Assign(Palette source)
        {
            BeginInit();
            try
            {
                // Same field write and event suppression as in Deserialize.
                paletteType = source.PaletteType;
                Clear();
                // Only the user colors are copied. Predefined colors are reloaded from the type by
                // UpdateColors.
                foreach (var c in source.UserColors)
                {
                    userColors.Add(c);
                }
                UpdateColors();
            }
            finally
            {
                EndInit();
            }
        }
        /// <summary>
        /// Adds a color to current palette.
        /// </summary>
        /// <param name="item">Color to add.</param>
        public void Add(Color item)
        {
            // Edits the user list whatever the type. The change raises Changed through
            // ColorsChanged unless inside BeginInit/EndInit.
            userColors.Add(item);
        }
        /// <summary>
        /// Remove all colors from palette.
        /// </summary>
        public void Clear()
        {
            userColors.Clear();
        }
        /// <summary>
        /// Determines whether palette contains a specified color.
        /// </summary>
        /// <param name="item">Color to search.</param>
        /// <returns>True if palette contins specified color.</returns>
        public bool Contains(Color item)
        {
            if (paletteType != PaletteType.Custom) return paletteColors.Contains(item);
            else return userColors.Contains(item);
        }
        ///<summary>
        /// Copies colors from current palette to specified array.
        ///</summary>
        ///<param name="array">Target array.</param>
        ///<param name="arrayIndex">Offset in target array.</param>
        /// <exception cref="ArgumentException"> array is multidimensional -or- The number of elements in the source <see cref="Palette"/> are greater than the available space from arrayIndex to the end of the destination array -or- Type Color cannot be cast automatically to the type of the destination array.
        ///</exception>
        ///<exception cref="ArgumentNullException"><paramref name="array"/> is null=null.</exception>
        ///<exception cref="ArgumentOutOfRangeException"><paramref name="arrayIndex"/> is less than 0.</exception>
        public void CopyTo(Color[] array, int arrayIndex)
        {
            if (paletteType == PaletteType.Custom)
                userColors.CopyTo(array, arrayIndex);
            else paletteColors.CopyTo(array, arrayIndex);
        }
        /// <summary>
        /// Returns an IEnumerator that lets you iterate through current palette.
        /// </summary>
        /// <returns>An IEnumerator to iterate palette.</returns>
        public IEnumerator<Color> GetEnumerator()
        {
            // ToList copies the array so a generic enumerator can be returned.
            if (paletteType != PaletteType.Custom)
                return paletteColors.ToList().GetEnumerator();
            else return userColors.GetEnumerator();
        }
        /// <summary>
        /// Determines the index of a specified color in current palette.
        /// </summary>
        /// <param name="item">Color to search.</param>
        /// <returns>0-based index of color or -1 if color not found.</returns>
        public int IndexOf(Color item)
        {
            if (paletteType != PaletteType.Custom)
                return paletteColors.ToList().IndexOf(item);
            else return userColors.IndexOf(item);
        }
        /// <summary>
        /// Inserts color to current palette at specified position.
        /// </summary>
        /// <param name="index">0-based position in palette.</param>
        /// <param name="item">Color to add to palette.</param>
        public void Insert(int index, Color item)
        {
            userColors.Insert(index, item);
        }
        /// <summary>
        /// Removes specified color from palette.
        /// </summary>
        /// <param name="item">Color to remove.</param>
        /// <returns>True if color removed, false otherwise.</returns>
        public bool Remove(Color item)
        {
            return userColors.Remove(item);
        }
        public void RemoveAt(int index)
        {
            userColors.RemoveAt(index);
        }
        #endregion
        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator()
        {
            if (paletteType != PaletteType.Custom)
                return paletteColors.GetEnumerator();
            else
            {
                return userColors.GetEnumerator();
            }
        }
        /// <summary>
        /// Observable list of user colors.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        public ObservableCollection<Color> UserColors { get { return userColors; } }
        /// <summary>
        /// Custom palettes raise Changed through the collection event instead of here.
        /// </summary>
        private void UpdateColors()
        {
            if (this.PaletteType != PaletteType.Custom)
            {
                this.paletteColors = PaletteColors.GetPaletteColors(PaletteType);
                DoChange();
            }
        }
        /// <summary>
        /// Indicate that palette is in initialization process.
        /// </summary>
        public void BeginInit()
        {
            // Calls nest. Every BeginInit needs a matching EndInit.
            updateCount++;
        }
        /// <summary>
        /// Indicate that palette already initialized.
        /// </summary>
        public void EndInit()
        {
            updateCount--;
            DoChange();
        }
        #endregion
    }
}
