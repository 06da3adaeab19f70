/*
 * Defines the default looks of a sunburst chart and the indexed collection that holds them.
 * NewStyle creates four slots (record, hover, selected and root), each with its own subclass. The
 * collection shows them as designer-visible properties and names them from localized resources.
 * The subclasses only override default values.
 */
using FastReport.BG.Styling;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;

namespace FastReport.BG.Sunburst
{
    public class RecordStyle : Style
    {

        protected override Color DefaultTextColor
        {
            get { return Color.White; }
        }

        protected override Color DefaultTextGlowColor
        {
            // Alpha 128 makes the glow about half-opaque black.
            get { return Color.FromArgb(128, Color.Black); }
        }

        protected override Color DefaultBorderColor
        {
            get { return Color.White; }
        }

        public RecordStyle() : base()
        {
        }
    }

    /// <summary>
    /// Hover and selected styles fill with a hatch pattern. When a node is drawn, they are merged
    /// over the node's own style.
    /// </summary>
    public class RecordHoverStyle : RecordStyle
    {
        protected override FillStyle DefaultFillStyle
        {
            get { return FillStyle.Hatch; }
        }

        protected override Color DefaultColor2
        {
            get { return Color.FromArgb(128, Color.Black); }
        }

        public RecordHoverStyle() : base()
        {
        }
    }

    public class RecordSelectedStyle : RecordStyle
    {
        protected override FillStyle DefaultFillStyle
        {
            get { return FillStyle.Hatch; }
        }

        protected override HatchStyle DefaultHatchStyle
        {
            get { return HatchStyle.Cross; }
        }

        protected override Color DefaultColor2
        {
            get { return Color.Transparent; }
        }

        public RecordSelectedStyle() : base()
        {
        }
    }
    /// <summary>
    /// Uses system colors, so the root follows the current Windows color scheme.
    /// </summary>
    public class RootStyle : Style
    {
        protected override Color DefaultTextColor
        {
            get { return SystemColors.ControlText; }
        }

        protected override Color DefaultFillColor
        {
            get { return SystemColors.Control; }
        }

        protected override Color DefaultBorderColor
        {
            get { return SystemColors.ControlDark; }
        }

        public RootStyle() : base()
        {
        }
    }

    public class SunburstStyles : ArrayStyles
    {
        /// <summary>
        /// Slot indices; styleNames, NewStyle and FirstIndex/LastIndex all depend on this
        /// numbering.
        /// </summary>
        private const int idxRecord = 0;
        private const int idxRecordHover = 1;
        private const int idxRecordSelected = 2;
        private const int idxRoot = 3;
        /// <summary>
        /// Resource keys in slot order. GetStyleName indexes this array directly by slot number, so
        /// the order must match the constants and FirstIndex must stay 0.
        /// </summary>
        static readonly string[] styleNames =
        {
            "Styles,Record",
            "Styles,RecordHover",
            "Styles,RecordSelected",
            "Styles,Root"
        };

        /// <summary>
        /// Indices outside 0..3 fall back to the base collection's default style.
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
                case idxRoot:
                    return new RootStyle();
                default:
                    return base.NewStyle(index);
            }
        }

        /// <summary>
        /// Content serialization makes the designer save the style's properties rather than the
        /// object reference. The converter lets the style expand in a property grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Style Record { get { return this[idxRecord]; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Style RecordHover { get { return this[idxRecordHover]; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Style RecordSelected { get { return this[idxRecordSelected]; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Style Root { get { return this[idxRoot]; } }

        public SunburstStyles()
        {
        }

        /// <summary>
        /// Hidden from the property grid; these two bound the slots this collection owns, 0 through
        /// 3.
        /// </summary>
        [Browsable(false)]
        public override int FirstIndex { get { return idxRecord; } }

        [Browsable(false)]
        public override int LastIndex { get { return idxRoot; } }

        /// <summary>
        /// For example, index 2 returns the localized text for the key "Styles,RecordSelected",
        /// while index 7 goes to the base implementation.
        /// </summary>
        public override string GetStyleName(int Index)
        {
            if (Index >= FirstIndex && Index <= LastIndex)
            {
                return Utils.Res.Get(styleNames[Index]);
            }
            else
            {
                return base.GetStyleName(Index);
            }
        }
    }
}
