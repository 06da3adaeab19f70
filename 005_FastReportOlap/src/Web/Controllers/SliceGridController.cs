/*
 * Serves the browser side of a web pivot grid through path-keyed handlers registered in the
 * constructor. Most requests name a grid by the gridId query value, which is looked up in the
 * shared WebGridCache, and an unknown grid yields 404. The render handler returns HTML and the
 * export handler returns a file in one of five formats. The data and action handlers return
 * hand-built JSON describing the slice's cells, measures, filters and both axes. Action requests
 * first change the slice (axis expand or collapse, item sort, drag and drop between containers)
 * and then send the whole refreshed data, so the client redraws from a single response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using FastReport.Olap.Export.Csv;
using FastReport.Olap.Export.Dbf;
using FastReport.Olap.Export.Html;
using FastReport.Olap.Export.Odf;
using FastReport.Olap.Export.OoXML;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using FastReport.Olap.Export;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Excel2007Export = FastReport.Olap.Export.OoXML.Excel2007Export;
using ODFExport = FastReport.Olap.Export.Odf.ODFExport;

namespace FastReport.Olap.Web.Controllers
{
    internal class SliceGridController : BaseController
    {
        public SliceGridController()
        {
            RegisterHandler("/slicegrid.render", async () =>
            {
                if (!FindWebGrid(out var webGrid)) 
                    return new NotFoundResult();

                // renderBody is true only for the exact query value "yes"; any other value, or no
                // value at all, passes false to Render.
                var renderBody = Request.Query["renderBody"] == "yes";

                return new ContentResult 
                { 
                    StatusCode = 200,
                    ContentType = "text/html",
                    Content = (await webGrid.Render(renderBody)).ToString()
                };
            });

            RegisterHandler("/slicegrid.getData", async () =>
            {
                if (!FindWebGrid(out var webGrid)) 
                    return new NotFoundResult();

                var result = "";
                // A grid that exists but has no slice still answers 200, with success false, so
                // the client can tell it apart from the 404 for an unknown gridId.
                if (webGrid.Slice != null) 
                {
                    result = "{\"success\": true";
                    // Task.Run moves the serialisation onto the thread pool, and the handler
                    // awaits it instead of building the string on the request thread.
                    result += ", \"data\": " + await Task.Run(() => GetDataJson(webGrid.Slice));
                    result += "}";
                }
                else
                    result = "{\"success\": false, \"message\": \"Not connected to slice\"}";

                return new ContentResult 
                { 
                    StatusCode = 200,
                    ContentType = "application/json",
                    Content = result
                };
            });

            RegisterHandler("/slicegrid.action", async () =>
            {
                if (!FindWebGrid(out var webGrid)) 
                    return new NotFoundResult();

                var result = "";
                if (webGrid.Slice != null) 
                {
                    var success = false;
                    var error = "";

                    var action = Request.Query["action"].ToString();

                    // The group query value picks which dispatcher reads the posted form. Each
                    // dispatcher returns false and fills error for an unknown action, and an
                    // unknown group leaves success false with its own message, so every failure
                    // path ends in the same JSON shape.
                    switch (Request.Query["group"].ToString())
                    {
                        case "axis": 
                            success = PerformAxisAction(webGrid, action, Request.Form, ref error);
                            break;
                        case "items": 
                            success = PerformItemsAction(webGrid, action, Request.Form, ref error);
                            break;
                        case "drag":
                            success = PerformDragAction(webGrid, action, Request.Form, ref error);
                            break;
                        default:
                            error = "unknown group: " + Request.Query["group"];
                            break;
                    }

                    // On success the reply carries the whole refreshed grid; on failure it carries
                    // only the escaped error, e.g. {"success": false, "message": "unknown
                    // action"}.
                    result = "{\"success\": " + (success ? "true" : "false");
                    if (success)
                    {
                        result += ", \"data\": " + await Task.Run(() => GetDataJson(webGrid.Slice));
                    }
                    else
                        result += ", \"message\": \"" + Olap.Utils.Converter.ToJson(error) + "\"";

                    result += "}";
                }
                else
                    result = "{\"success\": false, \"message\": \"Not connected to slice\"}";

                return new ContentResult 
                { 
                    StatusCode = 200,
                    ContentType = "application/json",
                    Content = result
                };
            });

            RegisterHandler("/slicegrid.export", () =>
            {
                if (!FindWebGrid(out var webGrid))
                    return new NotFoundResult();

                // The lower-cased format is both the exporter key and the file extension, so a
                // request for "XLSX" downloads as grid.xlsx.
                var exportFormat = Request.Query["exportFormat"].ToString().ToLower();

                // GetExport returns null for an unknown format. A using statement accepts null and
                // skips disposal, so that case reaches the 415 result without any exporter being
                // created.
                using (var export = GetExport(exportFormat))
                {
                    using (var stream = new MemoryStream())
                    {
                        if (export != null)
                        {
                            export.Slice = webGrid.Slice;
                            export.Export(stream);
                        }
                        else
                            return new UnsupportedMediaTypeResult();
                    
                        stream.Position = 0;

                        var filename = "grid";
            
                        return new FileContentResult(stream.ToArray(), "application/octet-stream")
                        {
                            FileDownloadName = $"{filename}.{exportFormat}"
                        };
                    }
                }
            });

            RegisterHandler("/slicegrid.touch", () =>
            {
                // This handler does not go through FindWebGrid: it passes the raw gridId to the
                // cache's Touch and answers 200 whether or not a grid with that id exists.
                var gridId = Request.Query["gridId"].ToString();
                WebGridCache.Instance.Touch(gridId);
                return new OkResult();
            });
        }

        /// <summary>
        /// The as cast means a cached object that is not a WebSliceGrid is treated like an absent
        /// one, and the method returns false.
        /// </summary>
        private bool FindWebGrid(out WebSliceGrid webGrid)
        {
            webGrid = WebGridCache.Instance.Find(Request.Query["gridId"]) as WebSliceGrid;
            return webGrid != null;
        }

        /// <summary>
        /// Maps the lower-case format keys xlsx, ods, csv, dbf and html to new exporter instances,
        /// and returns null for any other key. The caller owns the returned object and disposes it.
        /// </summary>
        private ExportBase GetExport(string exportFormat)
        {
            ExportBase result = null;

            switch (exportFormat)
            {
                case "xlsx":
                    result = new Excel2007Export();
                    break;
                    
                case "ods":
                    result = new ODFExport();
                    break;
                    
                case "csv":
                    result = new CSVExport();
                    break;

                case "dbf":
                    result = new DBFExport();
                    break;

                case "html":
                    result = new HTMLExport();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Any axis value other than "x", including a missing one, selects the Y axis. Each pair of
        /// actions shares one call and differs only in the boolean, which is true for the expand
        /// variants. Indices go through int.Parse, so a missing or non-numeric form value throws an
        /// exception rather than making the method return false.
        /// </summary>
        private bool PerformAxisAction(WebSliceGrid webGrid, string action, IFormCollection Form, ref string error)
        {
            var axisContainer = Form["axis"] == "x" ? webGrid.Slice.XAxisContainer : webGrid.Slice.YAxisContainer;

            switch (action)
            {
                case "expand": 
                case "collapse":
                    axisContainer.SetExpanded(
                        int.Parse(Form["levelIndex"]),
                        int.Parse(Form["nodeIndex"]),
                        int.Parse(Form["measureIndex"]),
                        action == "expand"
                    );
                    return true;
    
                case "expand-level": 
                case "collapse-level":
                    axisContainer.SetExpandedLevel(
                        int.Parse(Form["levelIndex"]), 
                        action == "expand-level"
                    );
                    return true;

                case "expand-group": 
                case "collapse-group":
                    axisContainer.SetExpandedGroup(
                        int.Parse(Form["levelIndex"]), 
                        int.Parse(Form["nodeIndex"]),
                        int.Parse(Form["measureIndex"]),
                        action == "expand-group"
                    );
                    return true;

                default:
                    error = "unknown action"; 
                    return false;
            }
        }

        /// <summary>
        /// Applies a dropped item to a target container. A null container means the item was
        /// dropped back onto the field list and is removed from where it currently sits. The method
        /// returns true in every case, including when the item type matches no branch and nothing
        /// changes.
        /// </summary>
        private bool DoDrop(object dragItem, FieldsContainer fields, int index)
        {
            if (fields != null)
            {
                // Axis and filter containers take slice fields and axis fields at the given index.
                // A measure is replaced by the slice field it is based on, and a measure without a
                // base field is ignored.
                if (fields is ItemsContainer items)
                {
                    if (dragItem is SliceField sliceField)
                        items.InsertSliceFieldToPosition(sliceField, index);

                    else if (dragItem is AxisField axisField)
                        items.InsertAxisField(axisField, index);

                    else if (dragItem is MeasureField measureField && measureField.BaseSliceField != null)
                        items.InsertSliceFieldToPosition(measureField.BaseSliceField, index);
                }

                else if (fields is MeasuresContainer measures)
                {
                    // A virtual field becomes a new measure with no source slice field, an empty
                    // name, and the virtual field's own aggregate function and caption.
                    if (dragItem is VirtualField virtualField)
                    {
                        measures.AddMeasure(new MeasureField(
                            measures.Slice, 
                            virtualField.AggregateFunction, 
                            null, 
                            null, 
                            null, 
                            "",
                            virtualField.Caption,
                            false
                        ));
                    }

                    else
                    {
                        // Any other source is reduced to its underlying slice field and added as a
                        // Sum measure named and captioned after it. For example, dropping an axis
                        // field built on an Amount slice field onto the measures area adds a Sum
                        // measure named Amount.
                        SliceField sliceField = null;

                        if (dragItem is SliceField draggedSliceField)
                            sliceField = draggedSliceField;

                        else if (dragItem is AxisField axisField)
                            sliceField = axisField.SliceField;

                        else if (dragItem is MeasureField measureField)
                            sliceField = measureField.BaseSliceField;

                        if (sliceField != null)
                            measures.AddMeasure(new MeasureField(
                                measures.Slice, 
                                AggregateFunction.Sum, 
                                sliceField, 
                                null, 
                                null, 
                                sliceField.Name,
                                sliceField.Caption,
                                false
                            ));
                    }
                }

                return true;
            }
            else
            {
                // With no target, axis fields are removed from their own items container and
                // measures are deleted from their own measures container. Other item types are
                // left as they are.
                if (dragItem is AxisField axisField)
                    axisField.ItemsContainer.RemoveAxisField(axisField);

                else if (dragItem is MeasureField measureField)
                    measureField.MeasuresContainer.DeleteMeasure(measureField);

                return true;
            }
        }

        /// <summary>
        /// Resolves the dragged object from the source container and source.index, then routes it
        /// by target container type. Axis and filter sources yield the axis field at that index. A
        /// provider source yields the provider's drag item for the node at that index. Any other
        /// source leaves dragItem null, and DoDrop then changes nothing but still reports success.
        /// </summary>
        private bool PerformDragAction(WebSliceGrid webGrid, string action, IFormCollection Form, ref string error)
        {
            var sourceContainerType = (string)Form["source.containerType"];
            var sourceItems = GetItemsContainer(webGrid, sourceContainerType);
            object dragItem = null;

            if (sourceItems == null)
            {
                switch (sourceContainerType)
                {
                    case "provider":
                        var providerNode = webGrid.ActiveProvider.GetNodeByIndex(int.Parse(Form["source.index"]));
                        dragItem = webGrid.ActiveProvider.GetDragItem(providerNode);
                        break;
                }
            }
            else
            {
                dragItem = sourceItems.AxisFields.GetAxisFieldByIndex(int.Parse(Form["source.index"]));
            }

            var destContainerType = (string)Form["target.containerType"];
            var destItems = GetItemsContainer(webGrid, destContainerType);

            // Targets in an axis or filter container insert at target.index. Field-list and
            // measure or data targets pass -1, because the branches of DoDrop that handle them do
            // not use the index.
            if (destItems != null)
            {
                return DoDrop(dragItem, destItems, int.Parse(Form["target.index"]));
            }
            else
            {
                // "measures" and "data" both lead to the slice's measures container. Only a target
                // name outside all recognised names reaches the error below.
                switch (destContainerType)
                {
                    case "fields":
                        return DoDrop(dragItem, null, -1);

                    case "measures":
                    case "data":
                        return DoDrop(dragItem, webGrid.Slice.MeasuresContainer, -1);
                }
                error = "unknown target container";
                return false;
            }
        }

        /// <summary>
        /// Maps the client's container names to the slice's item containers. "measures",
        /// "provider", "fields" and any other name give null, and callers treat null as a cue to
        /// check those special names.
        /// </summary>
        private ItemsContainer GetItemsContainer(WebSliceGrid webGrid, string containerType)
        {
            switch (containerType)
            {
                case "xaxis": return webGrid.Slice.XAxisContainer;
                case "yaxis": return webGrid.Slice.YAxisContainer;
                case "filters": return webGrid.Slice.FiltersContainer;
            }

            return null;
        }

        /// <summary>
        /// Reads containerType and index from the form to locate a single axis field. containerType
        /// has to name an axis or filter container, because a null container is dereferenced
        /// directly.
        /// </summary>
        private AxisField GetItemsField(WebSliceGrid webGrid, IFormCollection Form)
        {
            var container = GetItemsContainer(webGrid, Form["containerType"]);
            return container.AxisFields.GetAxisFieldByIndex(int.Parse(Form["index"]));
        }

        /// <summary>
        /// Only set-sort-direction is recognised, but the field is resolved before the action is
        /// checked. Enum.Parse here is case-sensitive and needs a SortDirection member name or its
        /// numeric value; any other value throws an exception.
        /// </summary>
        private bool PerformItemsAction(WebSliceGrid webGrid, string action, IFormCollection Form, ref string error)
        {
            var axisField = GetItemsField(webGrid, Form);

            switch (action)
            {
                case "set-sort-direction": 
                    axisField.SortDirection = (SortDirection)Enum.Parse(
                        typeof(SortDirection), 
                        Form["sortDirection"]
                    );
                    return true;

                default:
                    error = "unknown action"; 
                    return false;
            }
        }

        /// <summary>
        /// Writes one measure cell as a JSON object. The text goes through Converter.ToJson,
        /// alignment is written through its ToString inside quotes, the two flags are written as
        /// true or false, and the indices and grid coordinates are written as bare numbers.
        /// </summary>
        private string GetCellJson(MeasureCell cell)
        {
            var builder = new StringBuilder();

            builder.Append("{");

            builder.Append("\"text\":\"").Append(Olap.Utils.Converter.ToJson(cell.Text)).Append("\"");
            builder.Append(",\"baseIndex\":").Append(cell.BaseIndex);
            builder.Append(",\"secondIndex\":").Append(cell.SecondIndex);
            builder.Append(",\"measureIndex\":").Append(cell.MeasureIndex);
            builder.Append(",\"alignment\":\"").Append(cell.Alignment).Append("\"");
            builder.Append(",\"isTotal\":").Append(cell.IsTotal ? "true" : "false");
            builder.Append(",\"isGrandTotal\":").Append(cell.IsGrandTotal ? "true" : "false");
            builder.Append(",\"col\":").Append(cell.Col);
            builder.Append(",\"row\":").Append(cell.Row);

            return builder.Append("}").ToString();
        }

        /// <summary>
        /// Writes one axis header record. properties is the integer value of the cell property
        /// flags. rect nests the tree rectangle's level, cell and their sizes, which mark where the
        /// header sits and how far it spans.
        /// </summary>
        private string GetHeaderJson(SliceDrawHeader rec)
        {
            var builder = new StringBuilder();

            builder.Append("{");
            builder.Append("\"properties\":").Append(((int)rec.CellProperties).ToString("d"));
            builder.Append(",\"cell\":").Append(rec.Cell);
            builder.Append(",\"level\":").Append(rec.Level);
            builder.Append(",\"rect\":{\"level\":").Append(rec.TreeRect.Level)
                .Append(",\"sizeLevel\":").Append(rec.TreeRect.SizeLevel)
                .Append(",\"cell\":").Append(rec.TreeRect.Cell)
                .Append(",\"sizeCell\":").Append(rec.TreeRect.SizeCell)
                .Append("}");
            builder.Append(",\"measureIndex\":").Append(rec.MeasureIndex);
            builder.Append(",\"totalIndex\":").Append(rec.TotalIndex);
            builder.Append(",\"nodeLevel\":").Append(rec.NodeLevel);
            builder.Append(",\"nodeIndex\":").Append(rec.NodeIndex);
            builder.Append(",\"text\":\"").Append(Olap.Utils.Converter.ToJson(rec.Text)).Append("\"");
            builder.Append(",\"alignment\":\"").Append(rec.Alignment).Append("\"");
            builder.Append(",\"valueIndex\":").Append(rec.ValueIndex);

            return builder.Append("}").ToString();
        }

        /// <summary>
        /// filtered is true for a field backed by a slice field that has any denied unique values.
        /// It is also true for the measures pseudo-field when at least one measure is hidden. Popup
        /// availability comes only from a field backed by a slice field. The doubled braces in the
        /// format string produce literal braces.
        /// </summary>
        private string GetFieldJson(AxisField field)
        {
            var filtered = false;
            var popupShowAvailable = false;

            if (field.SliceField != null)
            {
                filtered = field.SliceField.DeniedUniqueValuesCount > 0;
                popupShowAvailable = field.SliceField.PopupShowAvailable;
            }
            else if (field.IsMeasuresField)
            {
                var measures = field.ItemsContainer.Slice.MeasuresContainer;

                // The loop stops at the first hidden measure, because one hidden measure is enough
                // to mark the field as filtered.
                for (var i = 0; i < measures.MeasureFields.Count; i++)
                    if (!measures.MeasureFields.GetMeasureFieldByIndex(i).Visible)
                    {
                        filtered = true;
                        break;
                    }
            }

            return String.Format(
                "{{\"name\":\"{0}\",\"caption\":\"{1}\",\"alignment\":\"{2}\",\"captionWidth\":{3},\"sortDirection\":\"{4}\",\"isMeasures\":{5},\"filtered\":{6},\"popupShowAvailable\":{7}}}", 
                field.Name, 
                Olap.Utils.Converter.ToJson(field.Caption),
                field.Alignment, 
                field.CaptionWidth,
                field.SortDirection,
                field.IsMeasuresField ? "true" : "false",
                filtered ? "true" : "false",
                popupShowAvailable ? "true" : "false"
            );
        }

        /// <summary>
        /// Writes the measure counterpart: visible becomes a JSON boolean, and the aggregate
        /// function and display mode are written through their ToString inside quotes.
        /// </summary>
        private string GetFieldJson(MeasureField field)
        {
            return String.Format(
                "{{\"name\":\"{0}\",\"caption\":\"{1}\",\"alignment\":\"{2}\",\"captionWidth\":{3},\"visible\":{4},\"agrFunc\":\"{5}\",\"displayAs\":\"{6}\"}}", 
                field.Name, 
                Olap.Utils.Converter.ToJson(field.Caption),
                field.Alignment, 
                field.CaptionWidth,
                field.Visible ? "true" : "false",
                field.AggregateFunction,
                field.DisplayValueAs
            );
        }

        /// <summary>
        /// Commas go only between elements, so an empty collection gives [] and a single field
        /// gives [{...}].
        /// </summary>
        private string GetFieldsJson(AxisFields fields)
        {
            var builder = new StringBuilder();

            builder.Append("[");
            for (var i = 0; i < fields.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(",");
                }

                builder.Append(GetFieldJson(fields.GetAxisFieldByIndex(i)));
            }

            return builder.Append("]").ToString();
        }

        /// <summary>
        /// Uses the same array layout as the axis version, for measure fields.
        /// </summary>
        private string GetFieldsJson(MeasureFields fields)
        {
            var builder = new StringBuilder();

            builder.Append("[");
            for (var i = 0; i < fields.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(",");
                }

                builder.Append(GetFieldJson(fields.GetMeasureFieldByIndex(i)));
            }

            return builder.Append("]").ToString();
        }

        /// <summary>
        /// Produces the single JSON document the client draws from: sizes, a row-major cells array
        /// indexed as cells[row][col], then measures, filters, and the Y and X axis headers. For a
        /// slice with 2 columns and 3 rows, the cells part is [[c,c],[c,c],[c,c]].
        /// </summary>
        private string GetDataJson(Slice.Slice slice)
        {
            var sb = new StringBuilder();

            sb.Append("{\"colCount\":").Append(slice.ColCount).Append(",\"rowCount\":").Append(slice.RowCount);

            sb.Append(",\"cells\": [");
            var rowCount = slice.RowCount;
            var colCount = slice.ColCount;
            for (int row = 0; row < rowCount; row++)
            {
                sb.Append("[");

                for (int col = 0; col < colCount; col++)
                {
                    // GetMeasureCell takes the column first and then the row, which is the reverse
                    // of the loop nesting.
                    var cell = slice.GetMeasureCell(col, row);

                    sb.Append(GetCellJson(cell));
                    if (col < colCount - 1)
                    {
                        sb.Append(",");
                    }
                }

                sb.Append("]");
                if (row < rowCount - 1)
                {
                    sb.Append(",");
                }
            }
            sb.Append("]");

            sb.Append(",\"measures\":{\"fields\":").Append(GetFieldsJson(slice.MeasuresContainer.MeasureFields)).Append("}");

            sb.Append(",\"filters\":{\"fields\":").Append(GetFieldsJson(slice.FiltersContainer.AxisFields)).Append("}");

            // Both axis traversals share this handler and the same builder. It appends each
            // visited header followed by a comma and returns false for every record.
            SliceAxisDrawCellHandler handler = (sender, rec) =>
            {
                sb.Append(GetHeaderJson(rec)).Append(",");
                return false;
            };

            sb.Append(",\"yAxis\":{\"visibleLevelsCount\":").Append(slice.YAxisContainer.VisibleLevelsCount)
                .Append(",\"fields\":").Append(GetFieldsJson(slice.YAxisContainer.AxisFields))
                .Append(",\"cells\":[");
            // Traversal runs only when the axis has visible levels and nodes, and the trailing
            // comma after the last header is cut afterwards. When traversal is skipped nothing was
            // appended, so the brackets close as an empty array.
            if (slice.YAxisContainer.VisibleLevelsCount > 0 && slice.YAxisContainer.VisibleNodeCount > 0)
            {
                // Walks from level 0 to the last visible level; for example, with three visible
                // levels it covers levels 0 to 2.
                slice.YAxisContainer.TraverseAxis(0, slice.YAxisContainer.VisibleLevelsCount - 1, 0, handler);
                sb.Remove(sb.Length - 1, 1);
            }
            sb.Append("]}");

            sb.Append(",\"xAxis\":{\"visibleLevelsCount\":").Append(slice.XAxisContainer.VisibleLevelsCount)
                .Append(",\"fields\":").Append(GetFieldsJson(slice.XAxisContainer.AxisFields))
                .Append(",\"cells\":[");
            // The X axis follows the same steps as the Y axis, writing its headers into the same
            // builder after the Y axis block.
            if (slice.XAxisContainer.VisibleLevelsCount > 0 && slice.XAxisContainer.VisibleNodeCount > 0)
            {
                slice.XAxisContainer.TraverseAxis(0, slice.XAxisContainer.VisibleLevelsCount - 1, 0, handler);
                sb.Remove(sb.Length - 1, 1);
            }
            sb.Append("]}");

            return sb.Append("}").ToString();
        }
    }
}
