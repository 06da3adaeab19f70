using System;
using System.Windows.Forms;
using System.Drawing;

namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Represents images drop-down popup window.
    /// </summary>
    public class ImagesPopup: PopupWindow
    {
        private ImagesContent content = new ImagesContent();

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesPopup"/> class.
        /// </summary>
        /// <param name="ownerForm">Owner form.</param>
        public ImagesPopup(Form ownerForm): base(ownerForm)
        {
            content.ResizeRequired += new EventHandler(Content_ResizeRequired);
            content.SelectionChanged += new EventHandler(Content_SelectionChanged);
        }

        void Content_SelectionChanged(object sender, EventArgs e)
        {
            // Any pick closes as accepted; ImageCombo reads the chosen index when the form closes.
            CloseUp(false);
        }

        void Content_ResizeRequired(object sender, EventArgs e)
        {
            // Keeps the window size in step with the image count and spacing.
            UpdateConstraints();
        }
        
        /// <summary>
        /// Gets images content.
        /// </summary>
        public ImagesContent Content
        {
            get { return content;  }
        }

        /// <summary>
        /// Updates window constraints (size).
        /// </summary>
        protected override void UpdateConstraints()
        {
            Size size = content.GetRequiredSize();
            // MinimumSize is also set so the popup cannot shrink below the grid.
            ClientSize = size;
            MinimumSize = size;
        }

        /// <summary>
        /// Initializes popup window.
        /// </summary>
        protected override void InitializeComponent()
        {
            content.Parent = this;
            content.Margin = new Padding(content.HSpacing);
            content.Dock = DockStyle.Fill;
            base.InitializeComponent();
        }
    }
}
