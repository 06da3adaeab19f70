using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FastReport.BG.Forms
{
    /// <summary>
    /// Drop-down list of colours, each item drawn with its swatch; it may start with an empty
    /// colour.
    /// </summary>
    [ToolboxItem(false)]
    public class ColorCombo : ComboBox
    {
        private bool showEmpty;

        public ColorCombo()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            FillItems();
        }

        private void FillItems()
        {
            Items.Clear();
            if (showEmpty)
                Items.Add(Color.Empty);
            foreach (KnownColor kc in Enum.GetValues(typeof(KnownColor)))
            {
                Color c = Color.FromKnownColor(kc);
                if (!c.IsSystemColor)
                    Items.Add(c);
            }
        }

        /// <summary>
        /// Gets or sets whether the list starts with the empty colour.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowEmpty
        {
            get { return showEmpty; }
            set
            {
                if (showEmpty != value)
                {
                    showEmpty = value;
                    FillItems();
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected colour; a colour not in the list is added to it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color SelectedValue
        {
            get { return SelectedItem is Color c ? c : Color.Empty; }
            set
            {
                int index = Items.IndexOf(value);
                if (index == -1)
                    index = Items.Add(value);
                SelectedIndex = index;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                Color c = (Color)Items[e.Index];
                Rectangle box = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 5);
                using (Brush brush = new SolidBrush(c))
                    e.Graphics.FillRectangle(brush, box);
                e.Graphics.DrawRectangle(Pens.Black, box);
                TextRenderer.DrawText(e.Graphics, c.IsEmpty ? "" : c.Name, e.Font,
                    new Point(box.Right + 4, e.Bounds.Y + 1), e.ForeColor);
            }
            e.DrawFocusRectangle();
        }
    }
}
