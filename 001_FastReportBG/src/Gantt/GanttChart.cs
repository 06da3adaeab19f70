/*
 * Holds a list of Gantt nodes built from a data source's records and paints them as a left column
 * of activity names, with date intervals laid out by a renderer chosen from Distance. Setting
 * DataSource clears and rebuilds the nodes, and the source's change event rebuilds them again.
 * Each Draw first measures the name column and the row height into activitiesSize. The renderer,
 * the horizontal grid and, with DefaultHeaderHeight, HeaderHeight all read that value. Nodes and
 * the resource name-to-index map can be saved to and loaded from XML streams, and double-click or
 * the context menu opens editor forms unless HandleClicks is false.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using FastReport.BG.Common;
using FastReport.BG.Forms;
using FastReport.BG.Styling;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace FastReport.BG.Gantt
{
    public class GanttChart : ChartBase
    {
        /// <summary>
        /// Created once in the constructor and never replaced; the Styles setter copies into it
        /// with Assign, so the Changed subscription made in the constructor stays attached.
        /// </summary>
        private readonly GanttStyles styles;
        /// <summary>
        /// Returned directly by Nodes; LoadNodesFromDataSource, both LoadNodes overloads and Sort
        /// work on this same list object.
        /// </summary>
        private readonly List<GanttNode> ganttNodes = new List<GanttNode>();

        /// <summary>
        /// Width of the activity-name column and height of one row, recomputed at the start of each
        /// Draw by InitActivitiesSize and handed to the renderer.
        /// </summary>
        private SizeF activitiesSize;
        private bool defaultHeaderHeight;
        private float headerHeight;
        private Distance distance;
        private GanttDataSource dataSource;

        /// <summary>
        /// Upper limit for the measured name-column width, applied in InitActivitiesSize before the
        /// 4-pixel padding is added.
        /// </summary>
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MaxLeftPartWidth
        {
            get; set;
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FastReport.BG.Styling.Palette Palette
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the data source's own dictionary rather than a copy, so Clear and Add in
        /// LoadResources change the data source itself; null when DataSource is null.
        /// </summary>
        [Category("Nodes")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, int> Resources
        {
            get
            {
                return DataSource?.ResourceIndexes;
            }
        }

        public List<GanttNode> Nodes
        {
            get
            {
                return ganttNodes;
            }
        }

        [Category("Nodes")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TextPosition TextPosition
        {
            get; set;
        }

        [Category("Header")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Distance Distance
        {
            get
            {
                return distance;
            }
            set
            {
                distance = value;
            }
        }

        [Category("Header")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SegmentationInHeader
        {
            get; set;
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DrawHorizontalGrid
        {
            get; set;
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DrawVerticalGrid
        {
            get; set;
        }

        [Category("Nodes")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool TextOnIntervals
        {
            get; set;
        }

        [Category("Header")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Pattern
        {
            get; set;
        }

        [Category("Header")]
        [DefaultValue(HeaderPosition.Top)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HeaderPosition HeaderPosition
        {
            get; set;
        }

        /// <summary>
        /// Turning this on sets HeaderHeight to twice the current row height, and while it stays on
        /// every Draw recomputes HeaderHeight the same way; before the first Draw that row height
        /// is 0.
        /// </summary>
        [DefaultValue(false)]
        [Category("Header")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DefaultHeaderHeight
        {
            get
            {
                return defaultHeaderHeight;
            }
            set
            {
                defaultHeaderHeight = value;
                if (value)
                {
                    HeaderHeight = (int)activitiesSize.Height * 2;
                }
            }
        }

        [Category("Header")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float HeaderHeight
        {
            get
            {
                return headerHeight;
            }
            set
            {
                headerHeight = value;
            }
        }

        [DefaultValue(true)]
        [Category("Header")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowTopDateInHeader
        {
            get; set;
        }

        [DefaultValue(BottomDateView.Cell)]
        [Category("Header")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BottomDateView BottomDateView
        {
            get; set;
        }

        [Category("Appearance")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GanttStyles Styles
        {
            get
            {
                return styles;
            }
            set
            {
                styles.Assign(value);
            }
        }

        [Category("Data")]
        public GanttDataSource DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                // Assigning null skips the event hookup and leaves the chart without nodes.
                dataSource = value;
                // Subscribes to DataSourceChanged so later changes in the source rebuild the
                // nodes, then builds them once from the records present now.
                ConnectDataSourceEvents();
                LoadNodesFromDataSource();
            }
        }

        /// <summary>
        /// When false, double-click editing and the context menu are ignored.
        /// </summary>
        internal bool HandleClicks = true;

        /// <summary>
        /// A DrawRecord handler replaces all default drawing of a record, its interval included;
        /// see DoDrawRecord.
        /// </summary>
        public event GanttRecordDrawEventHandler DrawRecord;
        public event GanttRecordDrawEventHandler DrawRecordInterval;

        public GanttChart()
        {
            styles = new GanttStyles();

            Palette = new Styling.Palette(Styling.PaletteType.OfficeColorful1);
            // Style changes only repaint; palette changes restyle every node and then repaint.
            styles.Changed += Styles_Changed;
            Palette.Changed += Palette_Changed;
            MouseDoubleClick += GanttChart_MouseDoubleClick;
            // Must come before the header settings below; setting DataSource loads the nodes.
            DataSource = new GanttDataSource();
            SegmentationInHeader = 12;
            Pattern = "MMMM";
            DrawHorizontalGrid = true;
            DrawVerticalGrid = true;
            TextOnIntervals = false;
            // activitiesSize is still zero here, so this sets HeaderHeight to 0; the first Draw
            // computes the real value.
            DefaultHeaderHeight = true;
            HeaderPosition = HeaderPosition.Top;
            Distance = Distance.Month;
            ShowTopDateInHeader = true;
            BottomDateView = BottomDateView.Cell;
            MaxLeftPartWidth = 500;
        }

        /// <summary>
        /// Compares only the display settings that Assign copies, plus the palette type; nodes,
        /// resources and styles are not compared. A null or non-GanttChart argument gives false.
        /// </summary>
        public bool ViewEquals(object obj)
        {
            var ganttChart = obj as GanttChart;

            if (ganttChart == null)
            {
                return false;
            }
            if (ganttChart.DefaultHeaderHeight != defaultHeaderHeight)
            {
                return false;
            }
            if (ganttChart.HeaderHeight != HeaderHeight)
            {
                return false;
            }
            if (ganttChart.Pattern != Pattern)
            {
                return false;
            }
            if (ganttChart.BottomDateView != BottomDateView)
            {
                return false;
            }
            if (ganttChart.Distance != Distance)
            {
                return false;
            }
            if (ganttChart.SegmentationInHeader != SegmentationInHeader)
            {
                return false;
            }
            if (ganttChart.ShowTopDateInHeader != ShowTopDateInHeader)
            {
                return false;
            }
            if (ganttChart.HeaderPosition != HeaderPosition)
            {
                return false;
            }
            if (ganttChart.TextOnIntervals != TextOnIntervals)
            {
                return false;
            }
            if (ganttChart.TextPosition != TextPosition)
            {
                return false;
            }
            if (ganttChart.Palette.PaletteType != Palette.PaletteType)
            {
                return false;
            }
            if (ganttChart.DrawHorizontalGrid != DrawHorizontalGrid)
            {
                return false;
            }
            if (ganttChart.DrawVerticalGrid != DrawVerticalGrid)
            {
                return false;
            }
            if (ganttChart.MaxLeftPartWidth != MaxLeftPartWidth)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Appends a detached copy of each node, with no owner chart and a fresh record filled by
        /// AssignData; copyTo[i] is the node just added only when copyTo starts empty.
        /// </summary>
        public void CopyNodes(List<GanttNode> copyTo)
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                GanttNode node = new GanttNode(new GanttRecord(), null);

                copyTo.Add(node);
                copyTo[i].AssignData(Nodes[i]);
            }
        }

        /// <summary>
        /// Replaces the nodes with new ones owned by this chart that share each source node's
        /// Record object and take the rest of its data through AssignData.
        /// </summary>
        public void LoadNodes(List<GanttNode> copyFrom)
        {
            Nodes.Clear();

            for (int i = 0; i < copyFrom.Count; i++)
            {
                var node = new GanttNode(copyFrom[i].Record, this);

                node.AssignData(copyFrom[i]);
                Nodes.Add(node);
            }
        }

        /// <summary>
        /// Writes a Records root with one Record element per node holding Text, StartDate, EndDate
        /// and the resource index; LoadNodes(Stream) reads this shape back.
        /// </summary>
        public void SaveNodes(Stream s)
        {
            var xelem = new XElement("Records", from x in ganttNodes select new XElement("Record", new XAttribute("Text", x.Record.Text), new XAttribute("StartDate", x.Record.StartDate), new XAttribute("EndDate", x.Record.EndDate), new XAttribute("Resource", x.Record.Index)));

            xelem.Save(s);
        }

        /// <summary>
        /// Reads the children of the document's last top-level node as Record elements. A missing
        /// or malformed date or Resource attribute makes DateTime.Parse or int.Parse throw after
        /// the list has already been cleared.
        /// </summary>
        public void LoadNodes(Stream s)
        {
            ganttNodes.Clear();

            var xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the XML are not fetched.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(s);

            foreach (XmlElement node in xmlDocument.LastChild.ChildNodes)
            {
                var ganttNode = new GanttNode(new GanttRecord() { Text = node.GetAttribute("Text"), StartDate = DateTime.Parse(node.GetAttribute("StartDate")), EndDate= DateTime.Parse(node.GetAttribute("EndDate")), Index = int.Parse(node.GetAttribute("Resource"))}, this);

                ganttNodes.Add(ganttNode);
            }
        }

        public void SaveResources(Stream s)
        {
            // Element names cannot contain spaces and some other characters, so names are
            // encoded here and decoded by LoadResources: "Team A" comes back as "Team A".
            var xelement = new XElement("root", from kv in Resources select new XElement(XmlConvert.EncodeLocalName(kv.Key), kv.Value));

            xelement.Save(s);
        }

        /// <summary>
        /// Rewinds the stream first, so it must be seekable and is always read from its start.
        /// </summary>
        public void LoadResources(Stream s)
        {
            // Clears the data source's dictionary itself; see Resources.
            Resources.Clear();
            s.Position = 0;

            var xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(s);

            foreach (XmlElement node in xmlDocument.LastChild.ChildNodes)
            {
                // Values are parsed as int, and a duplicate decoded name makes Dictionary.Add
                // throw.
                Resources.Add(XmlConvert.DecodeName(node.Name), int.Parse(node.InnerText));
            }
        }

        public int GetResourceIndex(string resourceName)
        {
            return dataSource.GetResourceIndex(resourceName);
        }

        /// <summary>
        /// Bubble sort by StartDate in place: Count passes of adjacent swaps, swapping only on
        /// strictly greater, so nodes with equal start dates keep their order. Start dates 3, 1, 2
        /// become 1, 2, 3 within the first pass.
        /// </summary>
        public void Sort()
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                for (int j = 0; j < Nodes.Count - 1; j++)
                {
                    if (Nodes[j].Record.StartDate > Nodes[j + 1].Record.StartDate)
                    {
                        GanttNode node = Nodes[j + 1];
                        Nodes[j + 1] = Nodes[j];
                        Nodes[j] = node;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites every record's resource index from the old map to the new one by name, then
        /// installs the new map. The order matters because NewIndex reads the old map through
        /// Resources. With old {A:0, B:1} and new {A:1, B:0}, a record with index 1 (B) becomes 0.
        /// </summary>
        public void AssignResources(Dictionary<string, int> resources)
        {
            foreach (var node in Nodes)
            {
                node.Record.Index = NewIndex(Resources, resources, node.Record.Index);
            }

            dataSource.ResourceIndexes = resources;
        }

        /// <summary>
        /// Finds the name whose old index matches and returns that name's new index. An index
        /// absent from the old map throws Exception, and a name absent from the new map throws
        /// KeyNotFoundException.
        /// </summary>
        private int NewIndex(Dictionary<string, int> oldResources, Dictionary<string, int> newResources, int oldIndex)
        {
            foreach (var name in oldResources.Keys)
            {
                if (oldResources[name] == oldIndex)
                {
                    return newResources[name];
                }
            }
            throw new Exception();
        }

        /// <summary>
        /// Copies the display settings but not the palette, styles, nodes or data source.
        /// DefaultHeaderHeight is set before HeaderHeight so the copied header height replaces the
        /// one the DefaultHeaderHeight setter computes.
        /// </summary>
        public void Assign(GanttChart source)
        {
            SegmentationInHeader = source.SegmentationInHeader;
            Pattern = source.Pattern;
            DrawHorizontalGrid = source.DrawHorizontalGrid;
            DrawVerticalGrid = source.DrawVerticalGrid;
            TextOnIntervals = source.TextOnIntervals;
            DefaultHeaderHeight = source.defaultHeaderHeight;
            HeaderHeight = source.HeaderHeight;
            HeaderPosition = source.HeaderPosition;
            Distance = source.distance;
            ShowTopDateInHeader = source.ShowTopDateInHeader;
            BottomDateView = source.BottomDateView;
            TextPosition = source.TextPosition;
            MaxLeftPartWidth = source.MaxLeftPartWidth;
        }

        /// <summary>
        /// Outside day scale the tip shows the record's Value as days. At day scale it shows the
        /// EndDate minus StartDate span as unpadded hours and minutes (1 h 5 min gives "1:5"),
        /// placed into ToolTipOptions.Template with the record text. The resource name is the first
        /// key whose index matches, or null when none does.
        /// </summary>
        internal override void ShowToolTip(ToolTipShowEventArgs e)
        {
            if (distance != Distance.Day)
            {
                var resourceName = Resources.FirstOrDefault(x => x.Value == (e.Record as GanttRecord).Index).Key;
                e.Text = $"{e.Record.Text}: {e.Record.Value} {Utils.Res.Get("ToolTip,Days")}, {resourceName}";
            }
            else
            {
                var time = string.Empty;
                var difference = (e.Record as GanttRecord).EndDate.Subtract((e.Record as GanttRecord).StartDate);
                var resourceName = Resources.FirstOrDefault(x => x.Value == (e.Record as GanttRecord).Index).Key;
                time += $"{difference.Hours}:{difference.Minutes} {Utils.Res.Get("ToolTip,Minutes")}, {resourceName}";

                e.Text = string.Format(ToolTipOptions.Template, e.Record.Text, time);
            }
            DoToolTipShow(e);
        }

        /// <summary>
        /// InitActivitiesSize must run before the renderer and the grid read activitiesSize and
        /// HeaderHeight. Grid lines and the border are drawn after the renderer so they lie on top.
        /// </summary>
        public override void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.CompositingMode = CompositingMode.SourceOver;
            g.CompositingQuality = CompositingQuality.HighQuality;

            InitActivitiesSize(g);
            CreteRenderer().Draw(g);
            DrawHorzGrid(g);
            DrawBorder(g);
        }

        /// <summary>
        /// Without a handler, background, border, text and interval are drawn in that order.
        /// </summary>
        internal void DoDrawRecord(GanttRecordDrawEventArgs e)
        {
            if (DrawRecord != null) DrawRecord(this, e);
            else
            {
                e.DrawBackground();
                e.DrawBorder();
                e.DrawText();
                e.DrawRecordInterval();
            }
        }

        internal void DoDrawInterval(GanttRecordDrawEventArgs e)
        {
            if (DrawRecordInterval != null) DrawRecordInterval(this, e);
            else e.DrawRecordInterval();
        }

        /// <summary>
        /// Adds one localized entry per resource key after the base menu's items; ContextItemClick
        /// tells entries apart by their position.
        /// </summary>
        protected override ContextMenuStrip CreateContextMenu()
        {
            string[] items = new string[] {
                "Strings,Properties"
            };

            ContextMenuStrip menu = base.CreateContextMenu();

            foreach (string item in items)
            {
                if (item == "-")
                    menu.Items.Add(item);
                else
                    menu.Items.Add(Utils.Res.Get(item), null, ContextItemClick);
            }

            return menu;
        }

        protected override bool HandleContextPopup(Point pt)
        {
            if (!HandleClicks) return false;
            ContextMenuStrip menu = ContextMenuNeeded();

            // (-1, -1) arrives when no mouse position is given, as with the keyboard menu key; the
            // menu then opens at the bottom-right corner of DisplayRectangle.
            if (pt.X == -1 && pt.Y == -1)
            {
                var r = DisplayRectangle;
                pt = new Point(r.Right, r.Bottom);
            }
            menu.Show(this, pt);

            return true;
        }

        /// <summary>
        /// Returns the first node in list order whose Bounds contain the point, so with overlapping
        /// bounds the earlier node wins; null when none does.
        /// </summary>
        protected override Common.NodeBase GetNodeAt(Point pt)
        {
            foreach (GanttNode node in ganttNodes)
            {
                if (node.Bounds.Contains(pt))
                {
                    return node;
                }
            }
            return null;
        }

        private void ConnectDataSourceEvents()
        {
            if (dataSource == null)
            {
                return;
            }

            dataSource.DataSourceChanged += DataSource_DataSourceChanged;
        }

        private void DataSource_DataSourceChanged(object sender, EventArgs e)
        {
            LoadNodesFromDataSource();
        }

        /// <summary>
        /// Clears first so a null data source leaves an empty list; each record is wrapped in a new
        /// node owned by this chart.
        /// </summary>
        private void LoadNodesFromDataSource()
        {
            ganttNodes.Clear();
            if (dataSource == null) return;
            foreach (var record in DataSource.Records)
            {
                var node = new GanttNode(record, this);

                Nodes.Add(node);
            }
        }

        /// <summary>
        /// Edits the node under the cursor in a modal form; changes are applied and the chart
        /// repainted only when the dialog returns OK.
        /// </summary>
        private void GanttChart_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!HandleClicks)
            {
                return;
            }
            var node = GetNodeAt(e.Location) as GanttNode;

            if (node == null)
            {
                return;
            }

            using (var editor = new NodeEditorForm(node, this))
            {
                if (editor.ShowDialog() == DialogResult.OK)
                {
                    editor.Execute();
                    Invalidate();
                }
            }
        }

        private void Palette_Changed(object sender, EventArgs e)
        {
            foreach (var record in ganttNodes)
            {
                record.UpdateStyle();
            }

            Invalidate();
        }

        /// <summary>
        /// Only the entry at index 0 of the owning menu opens the chart editor.
        /// </summary>
        private void ContextItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            ContextMenuStrip menu = menuItem?.Owner as ContextMenuStrip;
            
            if (menuItem != null && (menu.Items.IndexOf(menuItem) == 0))
            {
                GanttEditorForm.Edit(this);
            }
        }

        /// <summary>
        /// Picks the renderer for the current Distance and gives it the nodes and the freshly
        /// measured activitiesSize; any other Distance value yields null.
        /// </summary>
        private RendererBase CreteRenderer()
        {
            switch (Distance)
            {
                case Distance.Year:
                {
                    return new YearRenderer(this, ganttNodes, activitiesSize);
                }
                case Distance.Month:
                {
                    return new MonthRenderer(this, ganttNodes, activitiesSize);
                }
                case Distance.Day:
                {
                    return new DayRenderer(this, ganttNodes, activitiesSize);
                }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Width is the widest node text in its own font, capped at MaxLeftPartWidth, plus 4: a
        /// widest of 120 gives 124, and 600 with the default cap gives 504. With the default
        /// header, the header counts as two rows: Height 300 and 4 nodes give rows of 300 / 6 = 50
        /// and a header of 100. Otherwise the header height is taken off first: (300 - 100) / 4 =
        /// 50. HeaderPosition None gives all the height to rows.
        /// </summary>
        private void InitActivitiesSize(Graphics g)
        {
            activitiesSize.Width = 0;
            activitiesSize.Height = 0;

            foreach (GanttNode node in ganttNodes)
            {
                var width = g.MeasureString(node.Record.Text, node.DrawStyle.Font).Width;

                if (width > activitiesSize.Width)
                {
                    activitiesSize.Width = width;
                }
            }

            if (activitiesSize.Width > MaxLeftPartWidth)
            {
                activitiesSize.Width = MaxLeftPartWidth;
            }

            activitiesSize.Width += 4;
            
            if (defaultHeaderHeight)
            {
                activitiesSize.Height = Height / ((ganttNodes.Count + (HeaderPosition == HeaderPosition.None ? 0 : 2)) * 1.0f);
            }
            else
            {
                activitiesSize.Height = HeaderPosition != HeaderPosition.None ? (Height - HeaderHeight) / (ganttNodes.Count * 1.0f) : Height / (ganttNodes.Count * 1.0f);
            }

            if (defaultHeaderHeight)
            {
                HeaderHeight = (int)(activitiesSize.Height * 2);
            }
        }

        private void DrawHorzGrid(Graphics g)
        {
            if (!DrawHorizontalGrid)
            {
                return;
            }

            switch (HeaderPosition)
            {
                case HeaderPosition.Top:
                case HeaderPosition.All:
                {
                    // With the header at the top (Top or All), lines start at the top of each row
                    // below the header.
                    for (int i = 0; i < ganttNodes.Count; i++)
                    {
                        g.DrawLine(Pens.Black, 0, HeaderHeight + activitiesSize.Height * i, Width, HeaderHeight + activitiesSize.Height * i);
                    }
                    return;
                }
                default:
                {
                    // Bottom and None: one line along the bottom of each row, 1 pixel up so the
                    // last line stays inside the control; with rows of 50 the lines fall at 49, 99
                    // and so on.
                    for (int i = 1; i < ganttNodes.Count + 1; i++)
                    {
                        g.DrawLine(Pens.Black, 0, activitiesSize.Height * i - 1, Width, activitiesSize.Height * i - 1);
                    }
                    return;
                }
            }
        }

        private void DrawBorder(Graphics g)
        {
            // Width and height are reduced by 1 because DrawRectangle puts the right and bottom
            // edges at x + width and y + height, which would fall just outside the control.
            g.DrawRectangle(Pens.Black, new Rectangle(0, 0, Bounds.Width - 1, Bounds.Height - 1));
        }

        private void Styles_Changed(object sender, EventArgs e)
        {
            Invalidate();
        }
    }
}
