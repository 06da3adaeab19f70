/*
 * Serves the HTTP endpoints behind a web OLAP cube grid. Every handler except touch first looks up
 * a cached grid by the "gridId" query value, then returns HTML, JSON, a file download or a plain
 * OK. JSON is assembled by hand: GetDataJson writes paging figures, the column list from
 * GetColumnsJson and GetColumnJson, and one page of cell texts. The action endpoint changes column
 * sort state through PerformColumnsAction and PerformColumnSort, which call Update on the record
 * set, and then sends fresh data JSON in the same response. The only state the handlers share is
 * the grid they fetch from WebGridCache.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using FastReport.Olap.Cube;
using FastReport.Olap.Export;
using FastReport.Olap.Export.Html;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace FastReport.Olap.Web.Controllers
{
    internal class CubeGridController : BaseController
    {
        public CubeGridController()
        {
            RegisterHandler("/cubegrid.render", async () =>
            {
                if (!FindWebGrid(out var webGrid))
                    return new NotFoundResult();
                
                // The body flag is set only when the query value is exactly "yes"; a missing or
                // differently cased value means false.
                var renderBody = Request.Query["renderBody"].ToString() == "yes";
             
                return new ContentResult
                {
                    StatusCode = 200,
                    ContentType = "text/html",
                    Content = (await webGrid.Render(renderBody)).ToString()
                };
            });
            
            RegisterHandler("/cubegrid.getData", async () =>
            {
                if (!FindWebGrid(out var webGrid))
                    return new NotFoundResult();
                
                string result;

                // With no cube the reply is still status 200, with success false and a fixed
                // message, so the client must check the success field.
                if (webGrid.Cube != null)
                {
                    result = "{\"success\": true";
                    // GetDataJson runs on the thread pool, and the lambda reads Request.Form from
                    // there.
                    result += ", \"data\": " + await Task.Run(() => GetDataJson(webGrid, Request.Form));
                    result += "}";
                }
                else
                {
                    result = "{\"success\": false, \"message\": \"Not connected to cube\"}";
                }
                
                return new ContentResult
                {
                    StatusCode = 200,
                    ContentType = "application/json",
                    Content = result
                };
            });

            RegisterHandler("/cubegrid.action", async () =>
            {
                if (!FindWebGrid(out var webGrid))
                    return new NotFoundResult();
                
                string result;

                if (webGrid.Cube != null)
                {
                    var success = false;
                    var error = "";
                    // Only the "columns" group is handled; any other group leaves success false
                    // and puts the group name into the error message.
                    var group = Request.Query["group"].ToString();

                    switch (group)
                    {
                        case "columns":
                            success = PerformColumnsAction(webGrid, Request.Query["action"].ToString(), Request.Form, ref error);
                            break;

                        default:
                            error = "unknown group: " + group;
                            break;
                    }

                    // The data appended on success is built after the action has run, so it
                    // already reflects the new sort state.
                    result = "{\"success\": " + (success ? "true" : "false");

                    if (success)
                    {
                        result += ", \"data\": " + await Task.Run(() => GetDataJson(webGrid, Request.Form));
                    }
                    else
                    {
                        // The error text goes through Converter.ToJson before it is placed between
                        // the quotes, the same way every other string in these replies is handled.
                        result += ", \"message\": \"" + Converter.ToJson(error) + "\"";
                    }
                    
                    result += "}";
                }
                else
                {
                    result = "{\"success\": false, \"message\": \"Not connected to cube\"}";
                }

                return new ContentResult
                {
                    StatusCode = 200,
                    ContentType = "application/json",
                    Content = result
                };
            });

            RegisterHandler("/cubegrid.export", () =>
            {
                if (!FindWebGrid(out var webGrid))
                    return new NotFoundResult();

                // The format is lower-cased, so "XLSX" matches "xlsx", and the lower-cased text
                // also becomes the file extension.
                var format = Request.Query["exportFormat"].ToString().ToLower();
                
                using (var exportComponent = GetExport(format))
                {
                    using (var stream = new MemoryStream())
                    {
                        // GetExport returns null for an unknown format, and a using block accepts
                        // null, so such a request gets 415 Unsupported Media Type.
                        if (exportComponent != null)
                        {
                            exportComponent.Cube = webGrid.Cube;
                            exportComponent.Export(stream);
                        } else 
                            return new UnsupportedMediaTypeResult();

                        stream.Position = 0;

                        var fileName = "grid";

                        // The download is named "grid." plus the format, for example "grid.xlsx",
                        // and is always sent as application/octet-stream.
                        return new FileContentResult(stream.ToArray(), "application/octet-stream")
                        {
                            FileDownloadName = fileName + "." + format
                        };
                    }
                }
            });

            RegisterHandler("/cubegrid.touch", () =>
            {
                // Touch does not check whether the grid exists; it passes the id to the cache and
                // always answers 200.
                var gridId = Request.Query["gridId"].ToString();
                WebGridCache.Instance.Touch(gridId);

                return new OkResult();
            });
        }

        /// <summary>
        /// Returns false both when the cache has no entry for the id and when the entry is not a
        /// WebCubeGrid.
        /// </summary>
        private bool FindWebGrid(out WebCubeGrid webGrid)
        {
            webGrid = WebGridCache.Instance.Find(Request.Query["gridId"].ToString()) as WebCubeGrid;
            return webGrid != null;
        }
        
        /// <summary>
        /// Maps a lower-case format name to a new export object, or null for any other name; the
        /// caller owns and disposes the result.
        /// </summary>
        private ExportBase GetExport(string exportFormat)
        {
            ExportBase exportComponent = null;

            switch (exportFormat)
            {
                case "xlsx":
                    exportComponent = new Export.OoXML.Excel2007Export();
                    break;

                case "ods":
                    exportComponent = new Export.Odf.ODFExport();
                    break;

                case "csv":
                    exportComponent = new Export.Csv.CSVExport();
                    break;

                case "dbf":
                    exportComponent = new Export.Dbf.DBFExport();
                    break;

                case "html":
                    exportComponent = new FastReport.Olap.Export.Html.HTMLExport();
                    break;
            }

            return exportComponent;
        }
        
        private CubeDataColumn GetColumn(WebCubeGrid webGrid, IFormCollection Form)
        {
            // int.Parse throws if "index" is missing or not a number, so a bad index fails the
            // request.
            var index = int.Parse(Form["index"]);
            return webGrid.RecordSet.Columns.GetCubeDataColumnAtIndex(index);
        }

        /// <summary>
        /// SortIndex -1 means a column is unsorted. Without add, every other column is cleared and
        /// this one cycles unsorted, ascending at index 0, descending, unsorted. With add, the
        /// column joins a multi-column sort or cycles out of it.
        /// </summary>
        private void PerformColumnSort(OrderedRecordSet recordSet, int Col, bool add)
        {
            var column = recordSet.Columns.GetCubeDataColumnAtIndex(Col);

            if (!add)
            {
                for (int i = 0; i < recordSet.Columns.Count; i++)
                    if (i != Col)
                        recordSet.Columns.GetCubeDataColumnAtIndex(i).SortIndex = -1;

                if (column.SortIndex == -1)
                {
                    column.SortIndex = 0;
                    column.SortDirection = SortDirection.Ascending;
                }
                else if (column.SortDirection == SortDirection.Ascending)
                {
                    column.SortIndex = 0;
                    column.SortDirection = SortDirection.Descending;
                }
                else
                    column.SortIndex = -1;
            }
            else
            {
                if (column.SortIndex == -1)
                {
                    // Example: SortIndex values [0, -1, 1]; adding the second column finds a
                    // maximum of 1 and gives it 2, at the end of the sort order.
                    var maxIndex = -1;

                    for (int i = 0; i < recordSet.Columns.Count; i++)
                        maxIndex = Math.Max(maxIndex, recordSet.Columns.GetCubeDataColumnAtIndex(i).SortIndex);

                    column.SortIndex = maxIndex + 1;
                    column.SortDirection = SortDirection.Ascending;
                }
                else if (column.SortDirection == SortDirection.Ascending)
                    column.SortDirection = SortDirection.Descending;
                else
                {
                    // The gap is closed so indices stay contiguous: with [0, 1, 2], removing the
                    // column at 1 sets it to -1 and moves the column at 2 down to 1.
                    var removedSortIndex = column.SortIndex;
                    column.SortIndex = -1;

                    for (int i = 0; i < recordSet.Columns.Count; i++)
                        if (recordSet.Columns.GetCubeDataColumnAtIndex(i).SortIndex > removedSortIndex)
                            recordSet.Columns.GetCubeDataColumnAtIndex(i).SortIndex--;
                }
            }

            // Update is needed after any change here for the new order to take effect.
            recordSet.Update();
        }

        private bool PerformColumnsAction(WebCubeGrid webGrid, string action, IFormCollection Form, ref string error)
        {
            // The column is looked up before the action is checked, so an invalid index fails even
            // when the action name is unknown.
            var column = GetColumn(webGrid, Form);

            switch (action)
            {
                case "turn-sort":
                    // Add mode is on only when the form value is exactly "true".
                    PerformColumnSort(webGrid.RecordSet, int.Parse(Form["index"]), Form["add"] == "true");
                    return true;

                case "set-sort-direction":
                    // Enum.Parse is case-sensitive here and throws on an unknown name; only the
                    // direction changes, and the column's SortIndex is kept.
                    column.SortDirection = (SortDirection)Enum.Parse(typeof(SortDirection), Form["sortDirection"]);
                    webGrid.RecordSet.Update();
                    return true;

                default:
                    error = "unknown action";
                    return false;
            }
        }

        private string GetColumnJson(WebCubeGrid cubeGrid, CubeDataColumn column)
        {
            // Numeric fields are right-aligned; all other data types are left-aligned.
            var alignment = column.Field.DataType == DataType.Numeric ? Alignment.Right : Alignment.Left;
            var filtered = false;
            var popupShowAvailable = false;

            // Filter state is read only when the grid supports filtering; otherwise both flags
            // stay false. A column counts as filtered when at least one value is denied.
            if (cubeGrid.HasFilteringSupport)
            {
                var f = cubeGrid.GetFilter(column);
                filtered = f.GetDeniedValuesCount() > 0;
                popupShowAvailable = f.PopupShowAvailable;
            }

            // Enum values such as alignment and sort direction are written by name through
            // interpolation; width and sortIndex are bare numbers.
            return
                $@"{{""name"":""{Converter.ToJson(column.Field.Name)}"",""caption"":""{Converter.ToJson(column.Field.Caption)}"",""alignment"":""{alignment}"",""width"":{column.Width},""visible"":{(column.Visible ? "true" : "false")},""sortIndex"":{column.SortIndex},""sortDirection"":""{column.SortDirection}"",""filtered"":{(filtered ? "true" : "false")},""popupShowAvailable"":{(popupShowAvailable ? "true" : "false")}}}";
        }

        private string GetColumnsJson(WebCubeGrid cubeGrid, CubeDataColumns columns)
        {
            // Produces a JSON array that lists every column, hidden ones included, each marked
            // with its visible flag.
            var res = new StringBuilder();

            res.Append("[");
            for (int i = 0; i < columns.Count; i++)
            {
                if (i > 0)
                {
                    res.Append(",");
                }

                res.Append(GetColumnJson(cubeGrid, columns.GetCubeDataColumnAtIndex(i)));
            }

            return res.Append("]").ToString();
        }

        private string GetDataJson(WebCubeGrid cubeGrid, IFormCollection form)
        {
            var res = new StringBuilder();
            var recordSet = cubeGrid.RecordSet;
            // Each cell row holds VisibleCount entries, read for column positions 0 to colCount -
            // 1, while the columns array lists all columns.
            var colCount = recordSet.Columns.VisibleCount;
            var rowCount = recordSet.RecordCount;
            // The first row to send comes from the posted "start" value and defaults to 0.
            var start = form.ContainsKey("start") ? int.Parse(form["start"]) : 0;
            var pageSize = cubeGrid.PageSize;
            // Example: start 40, page size 20 and 50 rows give limit 50; a page size of 0 or less
            // sends every row. If start is at or past limit, the cells array is empty.
            var limit = pageSize > 0 ? Math.Min(start + pageSize, rowCount) : rowCount;

            res.Append("{\"colCount\":").Append(colCount)
                .Append(",\"rowCount\":").Append(rowCount)
                .Append(",\"pageSize\":").Append(pageSize)
                .Append(",\"start\":").Append(start)
                .Append(",\"limit\":").Append(limit);
            res.Append(",\"hasFilteringSupport\": ").Append(cubeGrid.HasFilteringSupport ? "true" : "false");
            res.Append(",\"columns\": ").Append(GetColumnsJson(cubeGrid, recordSet.Columns));
            res.Append(",\"cells\": [");

            for (int i = start; i < limit; i++)
            {
                res.Append("[");
                // Each position i is translated through GetRowIndex, and that index, not i, is
                // what GetText receives.
                var rowIndex = recordSet.GetRowIndex(i);

                for (int j = 0; j < colCount; j++)
                {
                    res.Append("\"").Append(Converter.ToJson(recordSet.GetText(j, rowIndex))).Append("\"");
                    if (j < colCount - 1)
                    {
                        res.Append(",");
                    }
                }

                res.Append("]");

                // A comma goes after every row except the last one in the page.
                if (i < limit - 1)
                {
                    res.Append(",");
                }
            }

            res.Append("]");

            return res.Append("}").ToString();
        }
    }
}
