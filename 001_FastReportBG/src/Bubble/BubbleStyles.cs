/*
 * Holds the three record styles the bubble chart uses, addressed by index 0 to 2. NewStyle creates
 * a style subclass for each index, which sets its defaults: white text, a HotTrack border when
 * hovered, and a cross hatch with a transparent second color when selected. BubbleNode copies
 * Record as its base style and merges RecordHover or RecordSelected over it when drawing.
 */
using FastReport.BG.Styling;
using FastReport.BG.Utils;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FastReport.BG.Bubble
{
    public class BubbleStyles : ArrayStyles
    {
        #region Protected Methods

        /// <summary>
        /// Maps each index to its style subclass; any other index is passed to the base class.
        /// </summary>
        protected override Style NewStyle(int index)
        {
            switch (index)
            {
                case idxRecord:
                    return new RecordStyle();
                case idxRecordHover:
                    return new RecordHoverStyle();
                case idxRecordSelected:
                    return new RecordSelectedStyle();
            }
            return base.NewStyle(index);
        }

        #endregion // Protected Methods

        #region Public Properties

        /// <summary>
        /// FirstIndex and LastIndex bound the valid style indexes to 0 through 2.
        /// </summary>
        [Browsable(false)]
        public override int FirstIndex { get { return idxRecord; } }

        [Browsable(false)]
        public override int LastIndex { get { return idxRecordSelected; } }

        #endregion // Public Properties

        #region Public Methods

        public override string GetStyleName(int Index)
        {
            // styleNames is indexed directly by Index, which lines up only because FirstIndex is
            // 0. The name is then localized through Res.
            if (Index >= FirstIndex && Index <= LastIndex)
                return Res.Get(styleNames[Index]);
            return base.GetStyleName(Index);
        }

        #endregion // Public Methods

        #region Public Properties

        [TypeConverter(typeof(ExpandableObjectConverter)),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style Record { get => this[idxRecord]; }

        [TypeConverter(typeof(ExpandableObjectConverter)),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style RecordHover { get => this[idxRecordHover]; }

        [TypeConverter(typeof(ExpandableObjectConverter)),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style RecordSelected { get => this[idxRecordSelected]; }

        #endregion // Public Properties

        #region Private Static Fields

        #region Private Static Fields

        private const int idxRecord = 0;
        private const int idxRecordHover = 1;
        private const int idxRecordSelected = 2;
        /// <summary>
        /// The order must match idxRecord, idxRecordHover and idxRecordSelected.
        /// </summary>
        private static readonly string[] styleNames = new string[] {
            "Styles,Record", "Styles,RecordHover", "Styles,RecordSelected" };

        #endregion // Private Static Fields

        #endregion // Private Static Fields
    }

    public class RecordStyle : Style
    {
        protected override Color DefaultTextColor => Color.White;
    }

    public class RecordHoverStyle : RecordStyle
    {
        protected override Color DefaultBorderColor => SystemColors.HotTrack;
    }

    public class RecordSelectedStyle : RecordStyle
    {
        /// <summary>
        /// The fill color is hatched over a transparent second color, so whatever lies beneath
        /// shows through the selected bubble.
        /// </summary>
        protected override FillStyle DefaultFillStyle => FillStyle.Hatch;
        protected override HatchStyle DefaultHatchStyle => HatchStyle.Cross;
        protected override Color DefaultColor2 => Color.Transparent;
    }
}
