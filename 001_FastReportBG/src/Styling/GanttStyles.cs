/*
 * Defines the style defaults for plain, hovered and selected Gantt rows, and the indexed
 * collection that creates and names them. GanttNode copies DefaultDraw as each row's base style.
 * While drawing, it merges RecordHover or RecordSelected into a copy of that style.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace FastReport.BG.Styling
{
    public class DrawStyle : Style
    {
        protected override Color DefaultTextColor
        {
            get { return Color.Black; }
        }
    }

    /// <summary>
    /// Hover overlay: a hatched fill whose second colour is black at alpha 128 of 255, about half
    /// opacity.
    /// </summary>
    public class RecordHoverStyle : DrawStyle
    {
        protected override FillStyle DefaultFillStyle
        {
            get { return FillStyle.Hatch; }
        }

        protected override Color DefaultColor2
        {
            get { return Color.FromArgb(128, Color.Black);}
        }
    }

    /// <summary>
    /// Selection overlay: a cross hatch with a transparent second colour.
    /// </summary>
    public class RecordSelectedStyle : DrawStyle
    {
        protected override FillStyle DefaultFillStyle
        {
            get { return FillStyle.Hatch; }
        }

        protected override System.Drawing.Drawing2D.HatchStyle DefaultHatchStyle
        {
            get { return System.Drawing.Drawing2D.HatchStyle.Cross; }
        }

        protected override Color DefaultColor2
        {
            get { return Color.Transparent; }
        }
    }

    public class GanttStyles : ArrayStyles
    {
        /// <summary>
        /// Slot numbers double as positions in styleNames, so the two must stay in the same order.
        /// </summary>
        private const int
            idxDrawStyle = 0,
            idxRecordHover = 1,
            idxRecordSelected = 2;


        private static readonly string[] styleNames = new string[] { "Styles,Default", "Styles,RecordHover", "Styles,RecordSelected" };

        /// <summary>
        /// Indexes other than 0 to 2 fall through to ArrayStyles.
        /// </summary>
        protected override Style NewStyle(int index)
        {

            switch (index)
            {
                case idxDrawStyle:
                    return new DrawStyle();
                case idxRecordHover:
                    return new RecordHoverStyle();
                case idxRecordSelected:
                    return new RecordSelectedStyle();

                default:
                    return base.NewStyle(index);
            }
        }

        /// <summary>
        /// For slots 0 to 2 the display name comes from Utils.Res under the matching styleNames
        /// key; other indexes use the base name.
        /// </summary>
        public override string GetStyleName(int Index)
        {
            if (Index >= FirstIndex && Index <= LastIndex)
                return Utils.Res.Get(styleNames[Index]);

            return base.GetStyleName(Index);
        }

        [Browsable(false)]
        public override int FirstIndex
        {
            get { return idxDrawStyle; }
        }

        [Browsable(false)]
        public override int LastIndex
        {
            get { return idxRecordSelected; }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style DefaultDraw
        {
            get { return this[idxDrawStyle]; }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style RecordHover
        {
            get { return this[idxRecordHover]; }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style RecordSelected
        {
            get { return this[idxRecordSelected]; }
        }
    }
}
