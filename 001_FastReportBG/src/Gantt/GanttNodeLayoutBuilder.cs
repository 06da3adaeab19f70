/*
 * Lays the nodes out as equal-height, full-width rows stacked from top to bottom. Each node gets
 * its own GanttGeometry, built from the shared one and that row's rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using FastReport.BG.Common;

namespace FastReport.BG.Gantt
{
    internal class GanttNodeLayoutBuilder
    {
        private readonly GanttGeometry geometry;
        private GanttChart owner;
        private List<GanttNode> nodes;

        public GanttNodeLayoutBuilder(GanttChart owner, List<GanttNode> nodes, GanttGeometry geometry)
        {
            this.owner = owner;
            this.nodes = nodes;
            this.geometry = geometry;
        }

        public void BuildNodes()
        {
            // Rows start under the header when the header is at the top (Top or All); every other
            // position starts them at 0.
            float offsetY = 0;
            switch(owner.HeaderPosition)
            {
                case HeaderPosition.All:
                case HeaderPosition.Top:
                    offsetY = geometry.HeaderHeight;
                break;

                case HeaderPosition.Bottom:
                    offsetY = 0;
                break;

                case HeaderPosition.None:
                            break;
            }


            for(int i = 0; i < nodes.Count; i++)
            { 
                Rectangle nodeBounds;
                // Row i starts at offsetY plus i row heights; a 20-pixel row under a 40-pixel
                // header puts row 3 at y = 100. The last row is 2 pixels shorter than the others.
                if (i != nodes.Count - 1)
                    nodeBounds = new Rectangle(0, (int)Math.Round(offsetY + geometry.ActvivitiesSize.Height * i), owner.Width,
                        (int)Math.Round(geometry.ActvivitiesSize.Height));
                else
                    nodeBounds = new Rectangle(0, (int)Math.Round(offsetY + geometry.ActvivitiesSize.Height * i), owner.Width, (int)Math.Round(geometry.ActvivitiesSize.Height - 2));

                // A new geometry for each node, so rows never share a Bounds value.
                nodes[i].Build(new GanttGeometry(geometry, nodeBounds));
            }

        }
    }
}
