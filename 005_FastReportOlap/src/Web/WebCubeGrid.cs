/*
 * Server-side grid model that shows either a cube or a filter manager as an ordered record set for
 * the client-side CubeGrid script. Setting Cube or FilterManager rewires the alert subscriptions
 * and calls FullUpdate, which drops the cached record set. The RecordSet getter then rebuilds it
 * lazily on its next access. The alert handlers trigger the same reset when the cube's structure
 * or the filters' data change. When a filter manager is present it takes precedence, so the
 * record-set subclass and its source both follow HasFilteringSupport.
 */
using FastReport.Olap.Cube;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using System;
using System.ComponentModel;

namespace FastReport.Olap.Web
{
    public class WebCubeGrid : WebGrid
    {
        #region Public Properties
        /// <summary>
        /// Gets the controller name
        /// </summary>
        public override string ControllerName { get; } = "cubegrid";
        #region Data Access
        private Cube.Cube cube;

        /// <summary>
        /// Gets or sets the cube instance that provides the data
        /// </summary>
        public Cube.Cube Cube
        {
            get { return cube; }
            set
            {
                // Assigning the same instance again does nothing, so the cache survives and the
                // handler is never subscribed twice.
                if (!ReferenceEquals(cube, value))
                {
                    // Unsubscribe from the old cube before swapping; otherwise the replaced cube
                    // would keep invalidating this grid.
                    if (cube != null)
                    {
                        cube.AlertEventHandler -= cubeAlert;
                    }

                    cube = value;

                    if (cube != null)
                    {
                        cube.AlertEventHandler += cubeAlert;
                    }

                    FullUpdate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the filters to be applied to the record set
        /// </summary>
        public FilterManager FilterManager
        {
            get { return filterManager; }
            set
            {
                // The branch is also entered when both values are null, so assigning null to a
                // grid without a manager still clears the cached record set.
                if (!ReferenceEquals(filterManager, value) || (filterManager == null && value == null))
                {
                    if (value != null)
                    {
                        // A manager bound to a different cube is silently rejected and the old
                        // manager stays. A manager with no cube, or a grid with no cube, is
                        // accepted.
                        if (cube != null && value.Cube != null && !ReferenceEquals(value.Cube, cube))
                            return;
                    }

                    if (filterManager != null)
                    {
                        filterManager.AlertEventHandler -= filterAlert;
                    }

                    filterManager = value;

                    if (filterManager != null)
                    {
                        filterManager.AlertEventHandler += filterAlert;
                    }

                    FullUpdate();
                }

            }
        }

        /// <summary>
        /// Returns true if the grid has a valid data source
        /// </summary>
        public bool ValidData
        {
            get
            {
                // Either source is enough; when both are set, RecordSet uses the filter manager.
                return Cube != null || FilterManager != null;
            }
        }

        /// <summary>
        /// Returns true if the grid has filtering support
        /// </summary>
        public bool HasFilteringSupport
        {
            get { return FilterManager != null; }
        }

        #endregion
        #region Presentation
        #endregion
        #endregion
        #region Private Variables
        /// <summary>
        /// The filter manager
        /// </summary>
        public FilterManager filterManager = null;

        /// <summary>
        /// Cached result of RecordSet; null means it must be rebuilt on the next access.
        /// </summary>
        private OrderedRecordSet recordSet = null;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        public WebCubeGrid()
        {
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Gets or sets the number of rows to be displayed on the grid.
        /// Default is -1.
        /// </summary>
        public int PageSize { get; set; } = -1;

        /// <summary>
        /// Gets the selected row set
        /// </summary>
        public OrderedRecordSet RecordSet
        {
            get
            {
                if (recordSet == null)
                {
                    // CreateOrderedRecordSet picks the subclass from HasFilteringSupport, so the
                    // casts below match the created type.
                    recordSet = CreateOrderedRecordSet();

                    if (ValidData)
                    {
                        if (HasFilteringSupport)
                            (recordSet as FilterOrderedRecordSet).FilterManager = FilterManager;
                        else
                            (recordSet as CubeOrderedRecordSet).Cube = Cube;
                    }
                    else
                    {
                        // Without valid data both sources are null, so HasFilteringSupport is
                        // false and a CubeOrderedRecordSet with a null Cube is built.
                        if (HasFilteringSupport)
                            (recordSet as FilterOrderedRecordSet).FilterManager = null;
                        else
                            (recordSet as CubeOrderedRecordSet).Cube = null;
                    }

                    // Initialize runs once per rebuild, after the source has been assigned.
                    recordSet.Initialize();
                }

                return recordSet;
            }
        }

        /// <summary>
        /// Returns the filter for a column
        /// </summary>
        /// <param name="col">The selected column for which the filter needs to be returned</param>
        public UniqueValuesFieldFilter GetFilter(CubeDataColumn col)
        {
            // Looks up the filter by the column's field index; FilterManager must be set, or this
            // throws a NullReferenceException.
            return FilterManager.UniqueValuesFilter.GetUniqueValuesFieldFilter(col.Field.Index);
        }

        /// <summary>
        /// Returns the filter for a column
        /// </summary>
        /// <param name="col">The selected column for which the filter needs to be returned</param>
        public UniqueValuesFieldFilter GetFilter(int col)
        {
            // Maps a column position to its cube data column through the current record set, which
            // is rebuilt first if the cache is empty.
            return GetFilter(RecordSet.Columns.GetCubeDataColumnAtIndex(col));
        }


        protected override string GetJSConstructor(string routeBasePath)
        {
            // Example: base path /_fc and ID grid1 produce new CubeGrid('/_fc', 'grid1');
            return "new CubeGrid('" + routeBasePath + "', '" + ID + "');";
        }

        protected override string[] GetJSResources()
        {
            return new string[]{
                "utils.iepolyfill.js",
                "utils.fetch.js",
                "controls.popup.js",
                "controls.treeContent.js",
                "controls.cubeGrid.js"
            };
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Cleanup the RowSet and all parameters to create a new one
        /// </summary>
        private void FullUpdate()
        {
            // Only drops the cache; the new record set is built when RecordSet is next read.
            recordSet = null;
        }

        /// <summary>
        /// CubeAlert event handler
        /// </summary>
        /// <param name="sender">The alert sender</param>
        /// <param name="e">Event arguments</param>
        private void cubeAlert(Component sender, CubeAlertEventArgs e)
        {
            // Only structure alerts that carry a real change type reset the grid; data alerts from
            // the cube are ignored here.
            if (e.AlertType == AlertType.Structure && e.CubeChangeType != CubeChangeType.None)
            {
                FullUpdate();
            }
        }

        /// <summary>
        /// FiltersAlert event handler
        /// </summary>
        /// <param name="sender">The alert sender</param>
        /// <param name="e">Event arguments</param>
        private void filterAlert(Component sender, FiltersAlertEventArgs e)
        {
            // Filter alerts reset the grid only for data changes with a real change type,
            // mirroring the structure check in cubeAlert.
            if (e.AlertType == AlertType.Data && e.FiltersChangeType != FiltersChangeType.None)
            {
                FullUpdate();
            }
        }

        /// <summary>
        /// Creates the selector row set
        /// </summary>
        /// <returns>The selected row set</returns>
        private OrderedRecordSet CreateOrderedRecordSet()
        {
            if (HasFilteringSupport)
                return new FilterOrderedRecordSet();
            else
                return new CubeOrderedRecordSet();
        }
        #endregion
    }
}
