/*
 * Wraps one GanttRecord as a drawable chart row. It keeps its own base draw style, loaded from the
 * owner's default style, and an interval style coloured from the owner's palette. It gets its row
 * rectangle from Build and passes drawing to the owning chart through GanttRecordDrawEventArgs.
 * Build must run before Bounds, Draw or DrawInterval, because geometry stays null until then.
 * Hover and selection overlays are merged into a new Style made for each draw, not into the stored
 * one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using FastReport.BG.Common;
using FastReport.BG.Styling;

namespace FastReport.BG.Gantt
{
    public class GanttNode : FastReport.BG.Common.NodeBase
    {
        private GanttChart owner;
        /// <summary>
        /// Row rectangle plus chart-wide layout values; set only by Build.
        /// </summary>
        private GanttGeometry geometry;

        [Category("Data")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GanttRecord Record
        {
            get { return record as GanttRecord; }
        }

        private Style intervalStyle = new Style();

        /// <summary>
        /// With a null owner no style is loaded and no Styles.Changed handler is attached.
        /// UpdateStyle and both draw methods dereference owner, so they need a non-null one.
        /// </summary>
        public GanttNode(GanttRecord record, GanttChart owner) : base(record)
        {
            this.owner = owner;
            this.style = new DrawStyle();
            if (owner != null)
            {
                style.Assign(owner.Styles.DefaultDraw);
                // Keeps the node's base style in step with later edits of the chart's default
                // style.
                this.owner.Styles.Changed += Styles_Changed;
                UpdateStyle();
            }
        }

        public void AssignData(GanttNode source)
        {
            intervalStyle.Assign(source.intervalStyle);
            style.Assign(source.style);
            Record.Assign(source.Record);
        }

        public override string ToString()
        {
            return record.Text ?? "";
        }

        private void Styles_Changed(object sender, EventArgs e)
        {
            style.Assign(owner.Styles.DefaultDraw);
        }

        public override Rectangle Bounds
        {
            get { return geometry.Bounds; }
        }

        public virtual void UpdateStyle()
        {
            style.Assign(owner.Styles.DefaultDraw);
            // The interval fill colour comes from the owner's Palette, indexed by the record's
            // Index.
            intervalStyle.FillColor = owner.Palette[Record.Index];
        }

        public override void Draw(Graphics g)
        {
            if (geometry.Bounds.IsEmpty) return;

            // The args hold styles read before UpdateStyle runs, so this call draws with the
            // previous styles. DrawInterval, which MonthRenderer calls later in the same pass,
            // builds its args after the refresh.
            GanttRecordDrawEventArgs args = new GanttRecordDrawEventArgs(g, geometry, GetDrawStyle(), GetIntervalStyle(), Record);
            UpdateStyle();
            owner.DoDrawRecord(args);
        }

        internal virtual void DrawInterval(Graphics g)
        {
            if (geometry.Bounds.IsEmpty) return;
            GanttRecordDrawEventArgs args = new GanttRecordDrawEventArgs(g, geometry, GetDrawStyle(), GetIntervalStyle(), Record);
            owner.DoDrawInterval(args);
        }

        [Category("Appearance")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Style DrawStyle
        {
            get { return style; }
            set { style = value; }
        }

        private Style GetDrawStyle()
        {
            Style result = new Style();
            result.Assign(style);

            // Selection takes precedence over hover; the overlay is merged into the copy only.
            if (Selected)
                result.MergeWith(owner.Styles.RecordSelected);
            else if (Hover)
                result.MergeWith(owner.Styles.RecordHover);
            
            return result;
        }
        [Category("Appearance")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Style IntervalStyle
        {
            get { return intervalStyle; }
            set { intervalStyle = value; }
        }

        private Style GetIntervalStyle()
        {
            Style result = new Style();
            result.Assign(intervalStyle);
            return result;
        }

        /// <summary>
        /// Pixel inset on each side of a row's text rectangle, used by
        /// GanttRecordDrawEventArgs.TextRectangle.
        /// </summary>
        internal static readonly int textSpacing = 2;

        public void Build(GanttGeometry geometry)
        {
            this.geometry = geometry;
        }
    }
}
