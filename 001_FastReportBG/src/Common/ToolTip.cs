/*
 * Owner-drawn tooltip for a chart. Setting Node to the hovered node starts a timer; on its tick
 * the tip is registered again so it can pop up for that node. Popup asks the owner through
 * ShowToolTip for the text, size and whether to cancel. Draw hands the graphics, record, style and
 * stored text to the owner's DoToolTipDraw.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FastReport.BG.Utils;

namespace FastReport.BG.Common
{
    [ToolboxItem(false)]
    public class ToolTip : System.Windows.Forms.ToolTip
    {
        #region Private Fields

        internal ChartBase owner;
        private readonly Timer updateTimer = new Timer();
        private readonly ToolTipOptions options = new ToolTipOptions();
        private NodeBase node;
        private string text;
        private bool htmlTags;
        private InlineImageCache inlineImageCache;

        #endregion // Private Fields

        #region Public Constructors

        #region Public Constructors

        /// <summary>
        /// A non-empty placeholder is registered because a WinForms tooltip does not show for a
        /// control with empty text; the real text comes from the Popup handler.
        /// </summary>
        public ToolTip(ChartBase owner) : base()
        {
            this.owner = owner;
            OwnerDraw = true;
            Draw += Tip_Draw;
            Popup += Tip_Popup;
            // Waits ReshowDelay after a node change before the tip is registered again.
            updateTimer.Interval = ReshowDelay;
            updateTimer.Tick += UpdateTimer_Tick;
            SetToolTip(owner, "dummy");
        }

        #endregion // Public Constructors

        #endregion // Public Constructors

        #region Protected Methods

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                updateTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // Protected Methods

        #endregion // Protected Methods

        #region Private Methods

        #region Private Methods

        /// <summary>
        /// One-shot: the timer stops itself. With no node, empty text suppresses the tip; otherwise
        /// the placeholder is set again so the tip can show for the current node.
        /// </summary>
        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            updateTimer.Enabled = false;
            SetToolTip(owner, node == null ? string.Empty : "dummy");
        }

        #endregion // Private Methods

        #endregion // Private Methods

        #region Private Methods

        private void Tip_Popup(object sender, PopupEventArgs e)
        {
            // With no node the popup is cancelled. Otherwise the owner may still cancel it, and it
            // supplies the text, the HTML flag and the size used by Tip_Draw.
            e.Cancel = node == null;
            if (!e.Cancel)
            {
                var args = new ToolTipShowEventArgs(this, node.Record);
                owner.ShowToolTip(args);
                e.Cancel = args.Cancel;
                text = args.Text;
                htmlTags = args.HTMLTags;
                e.ToolTipSize = args.Size;
            }
        }

        #endregion // Private Methods

        #region Private Methods

        /// <summary>
        /// Assumes node is not null, which holds because Tip_Popup cancels the tip whenever node is
        /// null.
        /// </summary>
        private void Tip_Draw(object sender, DrawToolTipEventArgs e)
        {
            var args = new ToolTipDrawEventArgs(this, e.Graphics, e.Bounds, node.Record,
                node.Style, text, htmlTags, options.ShowLegend);
            owner.DoToolTipDraw(args);
        }

        #endregion // Private Methods

        #region Public Properties

        #region Public Properties

        public NodeBase Node
        {
            get { return node; }
            // Assigning a node enables the timer; assigning null disables the timer and hides the
            // tip at once.
            set
            {
                node = value;
                updateTimer.Enabled = (node != null);
                if (node == null) Hide(owner);
            }
        }

        public ToolTipOptions Options
        {
            get { return options; }
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InlineImageCache InlineImageCache
        {
            // Created on first use and kept for the tooltip's lifetime, so inline images are
            // shared across HTML tooltips.
            get
            {
                if (inlineImageCache == null)
                {
                    inlineImageCache = new InlineImageCache();
                }
                return inlineImageCache;
            }
        }

        #endregion // Public Properties

        #endregion // Public Properties

        #region Internal Static Fields

        #region Internal Static Fields

        /// <summary>
        /// tipPadding and boxSize define the layout that ToolTipDrawEventArgs computes.
        /// </summary>
        internal static readonly int tipPadding = 5;
        internal static readonly int boxSize = 10;

        #endregion // Internal Static Fields

        #endregion // Internal Static Fields
    }
}
