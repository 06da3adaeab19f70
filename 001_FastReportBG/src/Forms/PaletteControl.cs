using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FastReport.BG.Styling;
using FastReport.BG.Utils;

namespace FastReport.BG.Forms
{
    /// <summary>
    /// Chooses the type of a palette from a list and shows its colours as swatches.
    /// </summary>
    [ToolboxItem(false)]
    public class PaletteControl : UserControl
    {
        private readonly Label lblColorPalette = new Label();
        private readonly ComboBox cbPalette = new ComboBox();
        private readonly PictureBox paletteBox = new PictureBox();
        private Palette palette;

        /// <summary>
        /// Occurs when the user chooses another palette type.
        /// </summary>
        public event EventHandler PaletteTypeChanged;

        public PaletteControl()
        {
            SuspendLayout();
            Padding = new Padding(6);
            lblColorPalette.AutoSize = true;
            lblColorPalette.Dock = DockStyle.Top;
            lblColorPalette.Padding = new Padding(0, 0, 0, 6);
            lblColorPalette.Text = Res.Get("Strings,ColorPalette");
            cbPalette.Dock = DockStyle.Top;
            cbPalette.DropDownStyle = ComboBoxStyle.DropDownList;
            // Names come in enum value order, so the list position is the PaletteType value.
            cbPalette.Items.AddRange(Enum.GetNames(typeof(PaletteType)));
            cbPalette.SelectedIndexChanged += cbPalette_SelectedIndexChanged;
            paletteBox.BorderStyle = BorderStyle.FixedSingle;
            paletteBox.Dock = DockStyle.Fill;
            paletteBox.Paint += paletteBox_Paint;
            Controls.Add(paletteBox);
            Controls.Add(cbPalette);
            Controls.Add(lblColorPalette);
            ResumeLayout(true);
        }

        /// <summary>
        /// Gets the palette being edited.
        /// </summary>
        [Browsable(false)]
        public Palette Palette { get { return palette; } }

        /// <summary>
        /// Starts editing the type of the specified palette.
        /// </summary>
        public void InitPalette(Palette palette)
        {
            this.palette = palette;
            cbPalette.SelectedIndex = (int)palette.PaletteType;
        }

        private void cbPalette_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (palette != null)
                palette.PaletteType = (PaletteType)cbPalette.SelectedIndex;
            paletteBox.Invalidate();
            PaletteTypeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void paletteBox_Paint(object sender, PaintEventArgs e)
        {
            // The Custom type shows the palette's own user colours.
            PaletteType type = (PaletteType)Math.Max(0, cbPalette.SelectedIndex);
            Color[] colors = type == PaletteType.Custom && palette != null ? palette.UserColors.ToArray() : PaletteColors.GetPaletteColors(type);
            DrawPalette(e.Graphics, paletteBox.ClientRectangle, colors);
        }

        /// <summary>
        /// Draws the colours as a grid of swatches in the box.
        /// </summary>
        internal static void DrawPalette(Graphics g, Rectangle box, Color[] paletteColors)
        {
            g.FillRectangle(SystemBrushes.Window, box);
            int offset = 5;
            box.Inflate(-offset, -offset);

            int x = box.Left;
            int y = box.Top;

            for (int i = 0; i < paletteColors.Length; i++)
            {
                // Swatches are 20 px with 5 px gaps, so each cell steps 25 px. A row wraps
                // before a cell would pass the box width, and drawing stops once a row starts
                // below the box.
                Rectangle rc = new Rectangle(x, y, 20, 20);
                using (Brush brush = new SolidBrush(paletteColors[i]))
                {
                    g.FillRectangle(brush, rc);
                }

                g.DrawRectangle(Pens.Black, rc);

                x += rc.Width + offset;
                if (x + rc.Width + offset > box.Width)
                {
                    x = box.Left;
                    y += rc.Height + offset;
                }

                if (y >= box.Height)
                {
                    break;
                }
            }
        }
    }
}
