/*
 * Drives every FastCube web route end to end through an in-memory TestServer host set up by
 * UseFastCube. Its Authorize callback refuses any request that carries an X-Deny header. Each test
 * builds its own grid and reaches it by its ID in the gridId query parameter, through routes of
 * the form /_fc/<controller>.<method> with form fields posted URL-encoded. Replies are JSON
 * objects with a success flag and either data or message, which Json unwraps. Provider routes act
 * on the popup the same grid opened earlier, so the order of calls within a test matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using FastReport.Olap.Cube;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace FastReport.Olap.Web.Tests
{
    /// <summary>Every route family through the middleware as UseFastCube joins it to a host.</summary>
    public class WebRoutesTests
    {
        /// <summary>
        /// One host and one client are shared by all tests. Start() runs synchronously, so the
        /// server is up before the first request.
        /// </summary>
        static readonly HttpClient client = new HostBuilder().ConfigureWebHost(web => web.UseTestServer()
            .ConfigureServices(s => s.AddMvcCore())
            .Configure(app => app.UseFastCube(o => o.Authorize = r => !r.Headers.ContainsKey("X-Deny")))).Start().GetTestClient();

        /// <summary>
        /// The cube is loaded once and shared; only the slices on top of it are built per test.
        /// </summary>
        static readonly Cube.Cube cube = LoadCube();

        static Cube.Cube LoadCube()
        {
            Cube.Cube result = new Cube.Cube();
            result.Load(Path.Combine(AppContext.BaseDirectory, "Sales.mdc"));
            return result;
        }

        /// <summary>
        /// Each call builds a fresh slice with the given row fields, Category on columns and the
        /// sum of Amount, so actions on one grid never reach another.
        /// </summary>
        static WebSliceGrid SliceGrid(params string[] rows)
        {
            Slice.Slice slice = new Slice.Slice { Cube = cube };
            foreach (string r in rows)
                slice.YAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName(r));
            slice.XAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Category"));
            SliceField amount = slice.SliceFields.GetFieldByName("Amount");
            slice.MeasuresContainer.AddMeasure(new MeasureField(slice, AggregateFunction.Sum, amount, null, null, "Amount", "Amount", false));
            return new WebSliceGrid { Slice = slice };
        }

        static JsonElement Json(HttpResponseMessage response, bool success = true)
        {
            // Failures still arrive with HTTP 200, and the success flag carries the outcome. When
            // it does not match, the whole JSON becomes the assertion message.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            JsonElement json = JsonDocument.Parse(response.Content.ReadAsStringAsync().Result).RootElement;
            Assert.True(json.GetProperty("success").GetBoolean() == success, json.ToString());
            return success ? json.GetProperty("data") : json.GetProperty("message");
        }

        static HttpResponseMessage Send(string route, WebGrid grid, params string[] form)
        {
            var fields = new List<KeyValuePair<string, string>>();
            // The form is read as name, value pairs, so an odd number of strings throws
            // IndexOutOfRangeException.
            for (int i = 0; i < form.Length; i += 2)
                fields.Add(new KeyValuePair<string, string>(form[i], form[i + 1]));
            // Action routes already carry a query string. For example,
            // "slicegrid.action?group=drag" gets "&gridId=…" appended, while "slicegrid.getData"
            // gets "?gridId=…".
            return client.PostAsync("/_fc/" + route + (route.Contains('?') ? "&" : "?") + "gridId=" + grid.ID, new FormUrlEncodedContent(fields)).Result;
        }

        static JsonElement Post(string route, WebGrid grid, params string[] form)
        {
            return Json(Send(route, grid, form));
        }

        /// <summary>Header texts of one level of an axis ("yAxis"/"xAxis") in traversal order.</summary>
        static string[] Headers(JsonElement data, string axis, int level)
        {
            // Axis cells come as one flat list; the level in each cell's rect selects one depth of
            // the header tree.
            return data.GetProperty(axis).GetProperty("cells").EnumerateArray()
                .Where(h => h.GetProperty("rect").GetProperty("level").GetInt32() == level)
                .Select(h => h.GetProperty("text").GetString()).ToArray();
        }

        static JsonElement[] Nodes(JsonElement tree)
        {
            return tree.GetProperty("children").EnumerateArray().ToArray();
        }

        static string States(JsonElement tree)
        {
            // Each child's state is reduced to its first letter, for example C for checked and U
            // for unchecked, to give compact strings such as "U,C,C,C".
            return string.Join(",", Nodes(tree).Select(n => n.GetProperty("state").GetString()[0]));
        }

        [Fact]
        public async Task RenderNamesResourcesThatAreServedAndRendersTheBody()
        {
            foreach (WebGrid grid in new WebGrid[] { SliceGrid("Region"), new WebCubeGrid { Cube = cube } })
            {
                string html = (await grid.Render()).ToString();
                Assert.Contains("fro" + grid.ID + ".renderBody()", html);
                // The regex collects resource URLs up to the next quote, parenthesis or
                // whitespace. Duplicates are removed before expecting 14 distinct resources.
                var urls = Regex.Matches(html, @"/_fc/resources\.getResource\?[^""')\s]+").Select(m => m.Value).Distinct().ToList();
                Assert.Equal(14, urls.Count);
                foreach (string url in urls)
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                    // The value after "contentType=" (12 characters) is taken up to the end of the
                    // URL, URL-decoded, and must equal the media type the server sends.
                    Assert.Equal(WebUtility.UrlDecode(url.Substring(url.IndexOf("contentType=") + 12)), response.Content.Headers.ContentType.MediaType);
                    Assert.NotEmpty(await response.Content.ReadAsByteArrayAsync());
                }
                // With renderBody=yes only the grid markup comes back, without script tags.
                string body = await client.GetStringAsync("/_fc/" + grid.ControllerName + ".render?renderBody=yes&gridId=" + grid.ID);
                Assert.Contains("fro" + grid.ID + "-grid", body);
                Assert.DoesNotContain("<script", body);
            }
            // A resource with an unrecognised extension is expected as application/octet-stream,
            // and a missing one as 404.
            Assert.Equal("application/octet-stream", (await client.GetAsync("/_fc/resources.getResource?resourceName=utils.png")).Content.Headers.ContentType.MediaType);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/_fc/resources.getResource?resourceName=none.js")).StatusCode);
        }

        [Fact]
        public void GetDataGivesTheCellsAndHeadersOfTheSlice()
        {
            WebSliceGrid grid = SliceGrid("Region");
            JsonElement data = Post("slicegrid.getData", grid);
            Slice.Slice slice = grid.Slice;
            Assert.Equal(slice.RowCount, data.GetProperty("rowCount").GetInt32());
            Assert.Equal(slice.RowCount, data.GetProperty("cells").GetArrayLength());
            // The JSON cells are indexed [row][column], while GetMeasureCell takes (column, row).
            JsonElement last = data.GetProperty("cells")[slice.RowCount - 1][slice.ColCount - 1];
            Assert.Equal(slice.GetMeasureCell(slice.ColCount - 1, slice.RowCount - 1).Text, last.GetProperty("text").GetString());
            Assert.True(last.GetProperty("isGrandTotal").GetBoolean());
            Assert.Equal(new[] { "Asia", "Europe", "North America", "South America", "Grand total" }, Headers(data, "yAxis", 0));
            Assert.Equal("Sum", data.GetProperty("measures").GetProperty("fields")[0].GetProperty("agrFunc").GetString());
            // A grid with no slice answers with success false and a message, not an HTTP error.
            Assert.Equal("Not connected to slice", Json(Send("slicegrid.getData", new WebSliceGrid()), false).GetString());
        }

        [Fact]
        public void AxisActionsCollapseAndExpandNodesAndLevels()
        {
            WebSliceGrid grid = SliceGrid("Region", "Country");
            JsonElement data = Post("slicegrid.getData", grid);
            int rows = data.GetProperty("rowCount").GetInt32();
            JsonElement asia = data.GetProperty("yAxis").GetProperty("cells")[0];
            Assert.Equal("Asia", asia.GetProperty("text").GetString());
            // A measureIndex of -1 collapses the Asia node as a whole, which is expected to remove
            // four rows.
            data = Post("slicegrid.action?group=axis&action=collapse", grid, "axis", "y", "levelIndex", "0",
                "nodeIndex", asia.GetProperty("nodeIndex").ToString(), "measureIndex", "-1");
            Assert.Equal(rows - 4, data.GetProperty("rowCount").GetInt32());
            // Collapsing level 0 leaves the four regions plus the grand total, that is 5 rows.
            // Expanding the level restores the original count.
            Assert.Equal(5, Post("slicegrid.action?group=axis&action=collapse-level", grid, "axis", "y", "levelIndex", "0").GetProperty("rowCount").GetInt32());
            Assert.Equal(rows, Post("slicegrid.action?group=axis&action=expand-level", grid, "axis", "y", "levelIndex", "0").GetProperty("rowCount").GetInt32());
            Assert.Equal(1, Post("slicegrid.action?group=axis&action=collapse", grid, "axis", "x", "levelIndex", "-1", "nodeIndex", "0", "measureIndex", "-1").GetProperty("colCount").GetInt32());
            // An unknown action or group is reported in the message with success false.
            Assert.Equal("unknown action", Json(Send("slicegrid.action?group=axis&action=spin", grid, "axis", "y"), false).GetString());
            Assert.Equal("unknown group: rows", Json(Send("slicegrid.action?group=rows&action=expand", grid), false).GetString());
        }

        [Fact]
        public void ItemsActionSetsTheSortOfAField()
        {
            WebSliceGrid grid = SliceGrid("Region");
            // The field is picked by container type and position, here the first field on the y
            // axis.
            JsonElement data = Post("slicegrid.action?group=items&action=set-sort-direction", grid, "containerType", "yaxis", "index", "0", "sortDirection", "Descending");
            Assert.Equal("South America", Headers(data, "yAxis", 0)[0]);
            Assert.Equal("Descending", data.GetProperty("yAxis").GetProperty("fields")[0].GetProperty("sortDirection").GetString());
        }

        [Fact]
        public void DragMovesAFieldAddsAMeasureAndRemovesAField()
        {
            WebSliceGrid grid = SliceGrid("Region", "Country");
            // Dotted form names address the source and the target. Country moves from position 1
            // on the y axis to position 0 on the x axis.
            JsonElement data = Post("slicegrid.action?group=drag", grid, "source.containerType", "yaxis", "source.index", "1", "target.containerType", "xaxis", "target.index", "0");
            Assert.Equal("Country", data.GetProperty("xAxis").GetProperty("fields")[0].GetProperty("name").GetString());
            Assert.Equal(1, data.GetProperty("yAxis").GetProperty("fields").GetArrayLength());
            JsonElement quantity = Nodes(Post("provider.getFieldsPopup", grid)).Single(n => n.GetProperty("text").GetString() == "Quantity");
            // A "provider" source uses the index of the field list node, and the "data" target
            // adds the field as a measure after Amount.
            data = Post("slicegrid.action?group=drag", grid, "source.containerType", "provider", "source.index", quantity.GetProperty("index").ToString(), "target.containerType", "data");
            Assert.Equal(new[] { "Amount", "Quantity" }, data.GetProperty("measures").GetProperty("fields").EnumerateArray().Select(f => f.GetProperty("caption").GetString()));
            // Dragging to "fields" takes the field off the axis.
            data = Post("slicegrid.action?group=drag", grid, "source.containerType", "xaxis", "source.index", "0", "target.containerType", "fields");
            Assert.DoesNotContain(data.GetProperty("xAxis").GetProperty("fields").EnumerateArray(), f => f.GetProperty("name").GetString() == "Country");
            Assert.Equal("unknown target container", Json(Send("slicegrid.action?group=drag", grid, "source.containerType", "yaxis", "source.index", "0", "target.containerType", "toolbar"), false).GetString());
        }

        [Fact]
        public void FieldPopupChecksFilterTheSlice()
        {
            WebSliceGrid grid = SliceGrid("Region", "Country");
            // The popup lists Region's four values, all checked at first.
            Assert.Equal("C,C,C,C", States(Post("provider.getFieldPopup", grid, "containerType", "yaxis", "index", "0")));
            Assert.Equal("U,C,C,C", States(Post("provider.setState", grid, "index", "0", "state", "Unchecked")));
            // Unchecking Asia filters it out of the slice, so Europe becomes the first row header.
            Assert.Equal("Europe", Headers(Post("slicegrid.getData", grid), "yAxis", 0)[0]);
            // forceSingleCheck leaves only the given node checked, whatever its earlier state.
            Assert.Equal("U,C,U,U", States(Post("provider.setState", grid, "index", "1", "forceSingleCheck", "true")));
            Assert.Equal("C,U,C,C", States(Post("provider.inverse", grid)));
            Assert.Equal("U,U,U,U", States(Post("provider.clearAll", grid)));
            Assert.Equal("C,C,C,C", States(Post("provider.selectAll", grid)));
            Post("provider.setState", grid, "index", "0", "state", "Unchecked");
            Post("provider.getFieldPopup", grid, "containerType", "yaxis", "index", "1");
            // Each call toggles the option and returns the rebuilt tree, so the Country popup's
            // node count alternates between 11 and 15.
            Assert.Equal(11, Nodes(Post("provider.turnShowAvailable", grid)).Length);
            Assert.Equal(15, Nodes(Post("provider.turnShowAvailable", grid)).Length);
            Assert.Equal("node not found", Json(Send("provider.setExpanded", grid, "index", "99", "expanded", "true"), false).GetString());
            // moveUp is expected to fail on this field popup with the message shown.
            Assert.Equal("Not connected to provider", Json(Send("provider.moveUp", grid, "index", "1"), false).GetString());
        }

        [Fact]
        public void MeasuresPopupMovesAndHidesMeasures()
        {
            WebSliceGrid grid = SliceGrid("Region");
            Slice.Slice slice = grid.Slice;
            slice.MeasuresContainer.AddMeasure(new MeasureField(slice, AggregateFunction.Count, null, null, null, "Count", "Count", false));
            // Position 1 on the x axis is the measures field after Category, so this popup lists
            // the measures.
            Post("provider.getFieldPopup", grid, "containerType", "xaxis", "index", "1");
            JsonElement tree = Post("provider.moveDown", grid, "index", "0");
            Assert.Equal(new[] { "Count", "Amount" }, Nodes(tree).Select(n => n.GetProperty("text").GetString()));
            // Amount is now node 1; unchecking it hides that measure.
            Assert.Equal("C,U", States(Post("provider.setState", grid, "index", "1", "state", "Unchecked")));
            JsonElement data = Post("slicegrid.getData", grid);
            Assert.Equal(new[] { "Count" }, Headers(data, "xAxis", 1).Distinct());
            // The hidden measure marks the measures field as filtered.
            Assert.True(data.GetProperty("xAxis").GetProperty("fields")[1].GetProperty("filtered").GetBoolean());
            // Moving Amount back up puts Count second again.
            Assert.Equal("Count", Nodes(Post("provider.moveUp", grid, "index", "1"))[1].GetProperty("text").GetString());
        }

        [Fact]
        public void CubeGridPagesSortsAndFiltersItsRecords()
        {
            // The filter manager is what the cube filter popup later works on. PageSize limits
            // each getData to 20 rows.
            var grid = new WebCubeGrid { Cube = cube, FilterManager = new FilterManager(cube), PageSize = 20 };
            JsonElement data = Post("cubegrid.getData", grid, "start", "300");
            // Starting at 300, the reply reports 320 records, the start, a limit of 300 + 20 =
            // 320, and 20 rows of cells.
            Assert.Equal(new[] { 320, 300, 320, 20 }, new[] { "rowCount", "start", "limit" }.Select(p => data.GetProperty(p).GetInt32()).Append(data.GetProperty("cells").GetArrayLength()));
            // Without add, this sort replaces any earlier one. With add, column 6 becomes the
            // second sort key, at sortIndex 1.
            Post("cubegrid.action?group=columns&action=turn-sort", grid, "index", "0", "add", "false");
            data = Post("cubegrid.action?group=columns&action=turn-sort", grid, "index", "6", "add", "true");
            var rows = data.GetProperty("cells").EnumerateArray().Select(r => (r[0].GetString(), double.Parse(r[6].GetString()))).ToList();
            // Rows must be ordered by column 0's text (ordinal) and then by column 6's number.
            Assert.Equal(rows.OrderBy(r => r.Item1, StringComparer.Ordinal).ThenBy(r => r.Item2), rows);
            Assert.Equal(1, data.GetProperty("columns")[6].GetProperty("sortIndex").GetInt32());
            // Changing column 6's direction must keep column 0 as the primary key.
            data = Post("cubegrid.action?group=columns&action=set-sort-direction", grid, "index", "6", "sortDirection", "Descending");
            rows = data.GetProperty("cells").EnumerateArray().Select(r => (r[0].GetString(), double.Parse(r[6].GetString()))).ToList();
            Assert.Equal(rows.OrderBy(r => r.Item1, StringComparer.Ordinal).ThenByDescending(r => r.Item2), rows);
            JsonElement tree = Post("provider.getCubeFilterPopup", grid, "index", "2");
            int dairy = Nodes(tree).Single(n => n.GetProperty("text").GetString() == "Dairy").GetProperty("index").GetInt32();
            // Checking only Dairy in column 2's filter must leave only Dairy rows, and the column
            // must be marked filtered.
            Post("provider.setState", grid, "index", dairy.ToString(), "forceSingleCheck", "true");
            data = Post("cubegrid.getData", grid);
            Assert.All(data.GetProperty("cells").EnumerateArray(), r => Assert.Equal("Dairy", r[2].GetString()));
            Assert.True(data.GetProperty("columns")[2].GetProperty("filtered").GetBoolean());
            Assert.Equal("Not connected to cube", Json(Send("cubegrid.getData", new WebCubeGrid()), false).GetString());
        }

        [Fact]
        public void ExportsWriteEachFormatAndRefuseOthers()
        {
            foreach (WebGrid grid in new WebGrid[] { SliceGrid("Region"), new WebCubeGrid { Cube = cube } })
            {
                foreach (string format in new[] { "xlsx", "ods", "csv", "dbf", "HTML" })
                {
                    HttpResponseMessage response = client.GetAsync("/_fc/" + grid.ControllerName + ".export?exportFormat=" + format + "&gridId=" + grid.ID).Result;
                    Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                    // The download name uses the format in lower case, so "HTML" is accepted
                    // regardless of case.
                    Assert.Equal("grid." + format.ToLower(), response.Content.Headers.ContentDisposition.FileName);
                    Assert.True(response.Content.ReadAsByteArrayAsync().Result.Length > 100);
                }
                // An unsupported format is refused with 415.
                Assert.Equal(HttpStatusCode.UnsupportedMediaType, client.GetAsync("/_fc/" + grid.ControllerName + ".export?exportFormat=pdf&gridId=" + grid.ID).Result.StatusCode);
            }
        }

        [Fact]
        public void TouchUnauthorizedAndUnknownGrids()
        {
            WebSliceGrid grid = SliceGrid("Region");
            Assert.Equal(HttpStatusCode.OK, Send("slicegrid.touch", grid).StatusCode);
            // Touch answers 200 even for an unknown grid ID.
            Assert.Equal(HttpStatusCode.OK, client.GetAsync("/_fc/cubegrid.touch?gridId=none").Result.StatusCode);
            var denied = new HttpRequestMessage(HttpMethod.Post, "/_fc/slicegrid.getData?gridId=" + grid.ID) { Content = new FormUrlEncodedContent(new Dictionary<string, string>()) };
            denied.Headers.Add("X-Deny", "1");
            // The Authorize callback rejects this request because of the header, which yields 401.
            Assert.Equal(HttpStatusCode.Unauthorized, client.SendAsync(denied).Result.StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, client.PostAsync("/_fc/slicegrid.getData?gridId=none", null).Result.StatusCode);
            // A slice grid's ID is not found through the cubegrid or cube-filter routes, so grids
            // are matched by controller as well as by ID.
            Assert.Equal(HttpStatusCode.NotFound, Send("cubegrid.getData", grid).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Send("provider.getCubeFilterPopup", grid, "index", "0").StatusCode);
        }
    }
}
