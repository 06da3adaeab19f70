using System;
using System.Drawing;
using FastReport.Olap.Styling;
using FastReport.Olap.Slice;

namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Provides data for a <see cref="DataCellDoubleClickEventHandler">DataCellDoubleClick</see> event.
    /// </summary>
    public class DataCellDoubleClickEventArgs: EventArgs
    {
        #region Private Variables

        /// <summary>
        /// The indices are set only by the constructor; handlers read them and cannot change them.
        /// </summary>
        private int xAxisIndex;
        private int yAxisIndex;

        #endregion // Private Variables

        #region Public Properties

        /// <summary>
        /// Gets the xAxis index.
        /// </summary>
        public int XAxisIndex 
        {
            get
            {
                return xAxisIndex;
            }
        }

        /// <summary>
        /// Gets the yAxis index.
        /// </summary>
        public int YAxisIndex
        {
            get
            {
                return yAxisIndex;
            }
        }

        #endregion // Public Properties

        #region Constructors

        /// <summary>
        /// Constructs the class.
        /// </summary>
        /// <param name="xAxisIndex">The xAxis index of the cell, for which event is generated.</param>
        /// <param name="yAxisIndex">The yAxis index of the cell, for which event is generated.</param>
        public DataCellDoubleClickEventArgs(int xAxisIndex, int yAxisIndex): base()
        {
            this.xAxisIndex = xAxisIndex;
            this.yAxisIndex = yAxisIndex;
        }

        #endregion
    }

    /// <summary>
    /// Provides data for a <see cref="DataCellTextEventHandler">DataCellText</see> event.
    /// </summary>
    public class DataCellTextEventArgs : EventArgs
    {
        #region Private Variables

        private MeasureCell cell;
        /// <summary>
        /// Starts as the cell's own text; handlers may replace it, and the grid shows whatever Text
        /// holds after they return.
        /// </summary>
        private string text;

        #endregion // Private Variables

        #region Public Properties

        /// <summary>
        /// Gets the raw measure cell, for which event is generated.
        /// </summary>
        public MeasureCell Cell 
        {
            get
            {
                return cell;
            }
        }
        /// <summary>
        /// Gets or sets the text value of the cell.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        #endregion // Public Properties

        #region Constructors

        /// <summary>
        /// Constructs the class.
        /// </summary>
        /// <param name="cell">Measure cell object associated with the data cell.</param>
        /// <param name="text">Text of the modified cell.</param>
        public DataCellTextEventArgs(MeasureCell cell, string text): base()
        {
            this.cell = cell;
            this.text = text;
        }

        #endregion
    }

    /// <summary>
    /// Provides data for a <see cref="DataCellImageIndexEventHandler">DataCellImageIndex</see> event.
    /// </summary>
    public class DataCellImageIndexEventArgs : EventArgs
    {
        #region Private Variables

        private MeasureCell cell;
        /// <summary>
        /// -1 means no image; it stays -1 unless a handler sets another index.
        /// </summary>
        private int imageIndex = -1;

        #endregion // Private Variables

        #region Public Properties

        /// <summary>
        /// Gets the raw measure cell, for which event is generated.
        /// </summary>
        public MeasureCell Cell
        {
            get
            {
                return cell;
            }
        }
        /// <summary>
        /// Gets or sets the image index of the cell.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
            set
            {
                imageIndex = value;
            }
        }

        #endregion // Public Properties
      
        #region Constructors

        /// <summary>
        /// Constructs the class.
        /// </summary>
        /// <param name="cell">Measure cell object associated with the data cell.</param>
        public DataCellImageIndexEventArgs(MeasureCell cell)
            : base()
        {
            this.cell = cell;
        }

        #endregion
    }

    /// <summary>
    /// Provides data for a <see cref="DataCellStyleEventHandler">DataCellStyle</see> event.
    /// </summary>
    public class DataCellStyleEventArgs : EventArgs
    {
        #region Private Variables

        private MeasureCell cell;
        private CellState cellState;
        /// <summary>
        /// The style is passed by reference and has no setter, so handlers change the cell look by
        /// modifying this object's members.
        /// </summary>
        private Style style;

        #endregion // Private Variables

        #region Public Properties

        /// <summary>
        /// Gets the raw measure cell, for which event is generated.
        /// </summary>
        public MeasureCell Cell
        {
            get
            {
                return cell;
            }
        }
        /// <summary>
        /// Gets the state of the cell.
        /// </summary>
        public CellState CellState
        {
            get
            {
                return cellState;
            }
        }

        /// <summary>
        /// Gets the appearance style of the cell.
        /// </summary>
        public Style Style
        {
            get
            {
                return style;
            }
        }

        #endregion // Public Properties

        #region Constructors

        /// <summary>
        /// Constructs the class.
        /// </summary>
        /// <param name="cell">Measure cell object associated with the data cell.</param>
        /// <param name="cs">State of the cell.</param>
        /// <param name="style">Style of the cell, set by the grid and, possibly, modified by the user.</param>
        public DataCellStyleEventArgs(MeasureCell cell, CellState cs, Style style)
            : base()
        {
            this.cell = cell;
            this.cellState = cs;
            this.style = style;
        }

        #endregion
    }

    /// <summary>
    /// Provides data for a <see cref="DataCellDrawEventHandler">DataCellDraw</see> event.
    /// </summary>
    public class DataCellDrawEventArgs : EventArgs
    {
        #region Private Variables

        /// <summary>
        /// The graphics and rectangle belong to the current paint pass and are valid only during
        /// the handler call.
        /// </summary>
        private Graphics g;
        private Rectangle r;
        private MeasureCell cell;
        private CellState cellState;

        #endregion // Private Variables

        #region Public Properties

        /// <summary>
        /// Gets the graphics for drawing.
        /// </summary>
        public Graphics Graphics
        {
            get
            {
                return g;
            }
        }
        /// <summary>
        /// Gets the cell rectangle.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                return r;
            }
        }
        /// <summary>
        /// Gets the raw measure cell, for which event is generated.
        /// </summary>
        public MeasureCell Cell
        {
            get
            {
                return cell;
            }
        }
        /// <summary>
        /// Gets the state of the cell.
        /// </summary>
        public CellState CellState
        {
            get
            {
                return cellState;
            }
        }

        #endregion // Public Properties

        #region Constructors

        /// <summary>
        /// Constructs the class.
        /// </summary>
        /// <param name="g">Graphics for drawing.</param>
        /// <param name="r">Cell rectangle.</param>
        /// <param name="cell">Measure cell object associated with the data cell.</param>
        /// <param name="cs">State of the cell.</param>
        public DataCellDrawEventArgs(Graphics g, Rectangle r, MeasureCell cell, CellState cs)
            : base()
        {
            this.g = g;
            this.r = r;
            this.cell = cell;
            this.cellState = cs;
        }

        #endregion
    }

}
