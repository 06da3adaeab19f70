using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Controls
{
    /// <summary>
    /// A drop-down list of colors drawn as swatches with their names. A color that is not in the
    /// list is added to it when it is selected; ShowEmpty puts the empty color first.
    /// SelectedValueChanged reports the user's choices, not the colors that code sets: the editors
    /// show their object's colors without writing them back.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ColorCombo : ComboBox
    {
        private static readonly Color[] colors = {
            Color.Black, Color.White, Color.Red, Color.Green, Color.Blue, Color.Yellow, Color.Orange,
            Color.Purple, Color.Gray, Color.Silver, Color.Maroon, Color.Olive, Color.Navy, Color.Teal,
            Color.Lime, Color.Aqua, Color.Fuchsia, Color.LightGreen, Color.LightBlue, Color.Pink };
        private bool showEmpty;
        private bool setting;

        public ColorCombo()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (Color c in colors)
                Items.Add(c);
        }

        /// <summary>
        /// Gets or sets whether the list starts with the empty color.
        /// </summary>
        public bool ShowEmpty
        {
            get { return showEmpty; }
            set
            {
                if (showEmpty == value)
                    return;
                showEmpty = value;
                if (value)
                    Items.Insert(0, Color.Empty);
                else
                    Items.Remove(Color.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the selected color; Color.Empty when nothing is selected.
        /// </summary>
        public new Color SelectedValue
        {
            get { return SelectedIndex >= 0 ? (Color)Items[SelectedIndex] : Color.Empty; }
            set
            {
                int index = -1;
                for (int i = 0; i < Items.Count && index < 0; i++)
                {
                    Color c = (Color)Items[i];
                    if (c.IsEmpty == value.IsEmpty && c.ToArgb() == value.ToArgb())
                        index = i;
                }
                if (index < 0)
                    index = Items.Add(value);
                setting = true;
                try
                {
                    SelectedIndex = index;
                }
                finally
                {
                    setting = false;
                }
            }
        }

        protected override void OnSelectedValueChanged(System.EventArgs e)
        {
            if (!setting)
                base.OnSelectedValueChanged(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0)
                return;
            Color c = (Color)Items[e.Index];
            Rectangle swatch = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 20, e.Bounds.Height - 5);
            if (!c.IsEmpty)
                using (Brush brush = new SolidBrush(c))
                    e.Graphics.FillRectangle(brush, swatch);
            e.Graphics.DrawRectangle(Pens.Gray, swatch);
            string text = c.IsEmpty ? Res.Get("Strings,sEmptyColor") : c.IsNamedColor ? c.Name : "#" + (c.ToArgb() & 0xFFFFFF).ToString("X6");
            Rectangle textRect = Rectangle.FromLTRB(swatch.Right + 4, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
            TextRenderer.DrawText(e.Graphics, text, Font, textRect, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }
}
