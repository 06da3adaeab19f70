/*
 * Button that acts as a drop-down picker for an image index. A left click opens an ImagesPopup
 * below the button, filled with the button's ImageList, no-image text and current index. When that
 * popup form closes, the index chosen in it is copied back through ImageIndex. ImageIndex and
 * NoImageText raise Changed only when the value differs, and each change updates the caption: the
 * no-image text for index -1, otherwise empty so only the image shows.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Represents a combo box for selecting images.
    /// </summary>
    [ToolboxItem(false)]
    public class ImageCombo : Button
    {
        private string noImageText;
        /// <summary>
        /// Non-null only while a popup is open; a second click uses this to know it should close
        /// the popup.
        /// </summary>
        private ImagesPopup popup;

        private void DoChanged()
        {
            if (Changed != null)
                Changed(this, new EventArgs());
        }

        private void UpdateContent()
        {
            // -1 stands for no image, so the caption becomes the no-image text.
            if (ImageIndex == -1)
            {
                Text = noImageText;
                return;
            }
            Text = "";
        }

        /// <summary>
        /// Gets or sets text for selecting no-image.
        /// </summary>
        public string NoImageText
        {
            get { return noImageText; }
            set 
            {
                if (noImageText != value)
                {
                    noImageText = value;
                    UpdateContent();
                    DoChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets image index.
        /// </summary>
        public new int ImageIndex
        {
            get { return base.ImageIndex; }
            set 
            {
                // Equal values return early. Copying back an unchanged index after a cancelled
                // popup therefore raises no Changed.
                if (ImageIndex != value)
                {
                    base.ImageIndex = value;
                    UpdateContent();
                    DoChanged();
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown"/> event.
        /// </summary>
        /// <param name="mevent">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);
            if (mevent.Button == MouseButtons.Left)
            {
                // Each opening builds a new popup; a click while one is open closes it with
                // CloseUp(true).
                if (popup == null)
                {
                    popup = new ImagesPopup(this.FindForm());
                    popup.Content.Images = this.ImageList;
                    popup.Content.NoText = NoImageText;
                    popup.Content.ImageIndex = ImageIndex;
                    popup.FormClosed += new FormClosedEventHandler(Popup_FormClosed);
                    // The offset (0, Height) is the button's lower-left corner.
                    popup.PopupAt(this, new Point(0, Height));
                }
                else
                    popup.CloseUp(true);                
            }
        }

        private void Popup_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Guards before copying back; clearing the field afterwards lets the next click open a
            // fresh popup.
            if (popup != null)
            {
                ImageIndex = popup.Content.ImageIndex;
                popup = null;
            }
        }

        /// <summary>
        /// Occurs when combo box selection changes.
        /// </summary>
        public event EventHandler Changed;
    }
}
