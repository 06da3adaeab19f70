/*
 * Serves the JSON requests behind a grid's field, measure and filter popups. The constructor
 * registers one async handler per route, and each handler first finds its grid in WebGridCache by
 * the "gridId" query value, returning 404 when none matches. The three get...Popup routes build a
 * node provider and store it in the grid's ActiveProvider. The other routes act on whatever
 * provider is stored there and answer "Not connected to provider" while it is null. Every
 * successful reply carries the provider's whole tree, as built by GetProviderJson and
 * TraverseProvider, with numbered nodes that later requests name by the "index" form value.
 */
using System;
using System.Text;

using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;

using System.Threading.Tasks;

using FastReport.Olap.Controls;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Web.Controllers
{
    class ProviderController : BaseController
    {
        /// <summary>
        /// Each lambda reads Request only when it runs, not while it is being registered here.
        /// </summary>
        public ProviderController()
        {
            // Replaces the grid's ActiveProvider with a provider over the slice's fields and
            // returns its tree. A grid that is not a WebSliceGrid gets 404, and one with no slice
            // gets a 200 reply with success false.
            RegisterHandler("/provider.getFieldsPopup", async () => 
                {
                    WebSliceGrid webGrid;
                    if (!FindSliceGrid(out webGrid)) return new NotFoundResult();
                    String result;
                    if (webGrid.Slice != null)
                    {
                        bool success = true;
                        String error = "";
                        webGrid.ActiveProvider = new SliceFieldsDataProvider(webGrid.Slice);
                        // The reply is built by concatenation: the success flag opens the object,
                        // then either data or message follows, and the closing brace is added
                        // last.
                        result = "{\"success\": " + (success ? "true" : "false");
                        if (success)
                        {
							// The tree JSON is built on a thread-pool thread through Task.Run. The
							// provider is read back from the grid, so it is the one assigned just
							// above.
							String data = await Task.Run(() => GetProviderJson(webGrid.ActiveProvider));
                            result += ", \"data\": " + data;
                        }
                        else
                        {
                            result += ", \"message\": \"" + error + "\"";
                        }
                        result += "}";
                    }
                    else
                    {
                        result = "{\"success\": false, \"message\": \"Not connected to slice\"}";
                    }

                    return new ContentResult()
                    {
                        StatusCode = 200,
                        ContentType = "application/json",
                        Content = result
                    };
                });

            // Opens the popup for one field placed on an axis or among the filters. The field is
            // chosen by the form values containerType and index.
            RegisterHandler("/provider.getFieldPopup", async () => 
                {
                    WebSliceGrid webGrid;
                    if (!FindSliceGrid(out webGrid)) return new NotFoundResult();
                    String result;
                    if (webGrid.Slice != null)
                    {
                        bool success = true;
                        String error = "";
                        // GetItemsField picks the container by containerType and then the field by
                        // position. For example, containerType "xaxis" with index 0 gives the
                        // first field on the X axis.
                        AxisField field = GetItemsField(webGrid, Request.Form);
                        // A field backed by a slice field gets a value provider, and the measures
                        // field gets the measure-list provider. Anything else fails and leaves the
                        // previous ActiveProvider in place.
                        if (field.SliceField != null)
                        {
                            webGrid.ActiveProvider = new SliceFieldDataProvider(field.SliceField, false);
                        }
                        else if (field.IsMeasuresField)
                        {
                            webGrid.ActiveProvider = new SliceMeasureDataProvider(webGrid.Slice.MeasuresContainer);
                        }
                        else
                        {
                            success = false;
                            error = "neither slice field nor measuures";
                        }
                        result = "{\"success\": " + (success ? "true" : "false");
                        if (success)
                        {
							String data = await Task.Run(() => GetProviderJson(webGrid.ActiveProvider));
                            result += ", \"data\": " + data;
                        }
                        else
                        {
                            // Error strings are written into the JSON between quotes as they are,
                            // so any new message must contain no quote or backslash.
                            result += ", \"message\": \"" + error + "\"";
                        }
                        result += "}";
                    }
                    else
                    {
                        result = "{\"success\": false, \"message\": \"Not connected to slice\"}";
                    }

                    return new ContentResult()
                    {
                        StatusCode = 200,
                        ContentType = "application/json",
                        Content = result
                    };
                });

            // Works on a WebCubeGrid rather than a slice grid. The form value index selects one of
            // its filters, and the grid must report both valid data and filtering support.
            RegisterHandler("/provider.getCubeFilterPopup", async () => 
                {
                    WebCubeGrid webGrid;
                    if (!FindCubeGrid(out webGrid)) return new NotFoundResult();
                    String result;
                    if (webGrid.ValidData && webGrid.HasFilteringSupport)
                    {
                        // int.Parse throws on a missing or non-numeric index, and nothing in this
                        // handler catches it.
                        UniqueValuesFieldFilter filter = webGrid.GetFilter(int.Parse(Request.Form["index"]));
                        webGrid.ActiveProvider = new UniqueValuesFieldFilterDataProvider(filter);
                        result = "{\"success\": true ";
						String data = await Task.Run(() => GetProviderJson(webGrid.ActiveProvider));
                        result += ", \"data\": " + data;
                        result += "}";
                    }
                    else
                    {
                        result = "{\"success\": false, \"message\": \"Not connected to filter\"}";
                    }

                    return new ContentResult()
                    {
                        StatusCode = 200,
                        ContentType = "application/json",
                        Content = result
                    };
                });

            // Expands or collapses one node of the stored provider and resends the tree. An index
            // for which GetNodeByIndex returns null gives "node not found", and the provider is
            // left unchanged.
            RegisterHandler("/provider.setExpanded", async () => 
                {
                    WebGrid webGrid;
                    if (!FindWebGrid(out webGrid)) return new NotFoundResult();
                    String result;
                    if (webGrid.ActiveProvider != null)
                    {
                        bool success = true;
                        String error = "";
                        Object node = webGrid.ActiveProvider.GetNodeByIndex(int.Parse(Request.Form["index"]));
                        if (node != null)
                        {
                            // Only the exact string "true" expands the node. Any other value,
                            // including a missing one, collapses it.
                            webGrid.ActiveProvider.SetNodeExpanded(node, Request.Form["expanded"] == "true" ? true : false);
                        }
                        else
                        {
                            success = false;
                            error = "node not found";
                        }
                        result = "{\"success\": " + (success ? "true" : "false");
                        if (success)
                        {
							String data = await Task.Run(() => GetProviderJson(webGrid.ActiveProvider));
                            result += ", \"data\": " + data;
                        }
                        else
                        {
                            result += ", \"message\": \"" + error + "\"";
                        }
                        result += "}";
                    }
                    else
                    {
                        result = "{\"success\": false, \"message\": \"Not connected to provider\"}";
                    }

                    return new ContentResult()
                    {
                        StatusCode = 200,
                        ContentType = "application/json",
                        Content = result
                    };
                });

            // Changes the check state of one node chosen by index, then resends the tree so the
            // client sees how the change affected the other nodes.
            RegisterHandler("/provider.setState", async () => 
                {
                    WebGrid webGrid;
                    if (!FindWebGrid(out webGrid)) return new NotFoundResult();
                    String result;
                    if (webGrid.ActiveProvider != null)
                    {
                        bool success = true;
                        String error = "";
                        Object node = webGrid.ActiveProvider.GetNodeByIndex(int.Parse(Request.Form["index"]));
                        if (node != null)
                        {
                            // With forceSingleCheck "true", the state value is ignored and
                            // SetSingleCheck is called instead. Otherwise Enum.Parse reads state
                            // as a CheckState member name, such as "Checked". It also accepts a
                            // numeric string and throws on an unknown name.
                            if (Request.Form["forceSingleCheck"] == "true")
                                webGrid.ActiveProvider.SetSingleCheck(node);
                            else
                                webGrid.ActiveProvider.SetNodeState(node, (Types.CheckState)Enum.Parse(typeof(Types.CheckState), Request.Form["state"]));
                        }
                        else
                        {
                            success = false;
                            error = "node not found";
                        }
                        result = "{\"success\": " + (success ? "true" : "false");
                        if (success)
                        {
							String data = await Task.Run(() => GetProviderJson(webGrid.ActiveProvider));
                            result += ", \"data\": " + data;
                        }
                        else
                        {
                            result += ", \"message\": \"" + error + "\"";
                        }
                        result += "}";
                    }
                    else
                    {
                        result = "{\"success\": false, \"message\": \"Not connected to provider\"}";
                    }

                    return new ContentResult()
                    {
                        StatusCode = 200,
                        ContentType = "application/json",
                        Content = result
                    };
                });

            // Passes Unchecked to SetAllNodeState and returns the refreshed tree. selectAll below
            // does the same with Checked.
            RegisterHandler("/provider.clearAll", async () => 
                {
                    WebGrid webGrid;
                    if (!FindWebGrid(out webGrid)) return new NotFoundResult();
                    String result;
                    if (webGrid.ActiveProvider != null)
                    {
                        webGrid.ActiveProvider.SetAllNodeState(Types.CheckState.Unchecked);
                        result = "{\"success\": true";
						String data = await Task.Run(() => GetProviderJson(webGrid.ActiveProvider));
                        result += ", \"data\": " + data;
                        result += "}";
                    }
                    else
                    {
                        result = "{\"success\": false, \"message\": \"Not connected to provider\"}";
                    }

                    return new ContentResult()
                    {
                        StatusCode = 200,
                        ContentType = "application/json",
                        Content = result
                    };
                });

            // Same as clearAll, but passes Checked.
            RegisterHandler("/provider.selectAll", async () => 
                {
                    WebGrid webGrid;
                    if (!FindWebGrid(out webGrid)) return new NotFoundResult();
                    String result;
                    if (webGrid.ActiveProvider != null)
                    {
                        webGrid.ActiveProvider.SetAllNodeState(Types.CheckState.Checked);
                        result = "{\"success\": true";
						String data = await Task.Run(() => GetProviderJson(webGrid.ActiveProvider));
                        result += ", \"data\": " + data;
                        result += "}";
                    }
                    else
                    {
                        result = "{\"success\": false, \"message\": \"Not connected to provider\"}";
                    }

                    return new ContentResult()
                    {
                        StatusCode = 200,
                        ContentType = "application/json",
                        Content = result
                    };
                });

            // Has the stored provider invert its node states through InverseNodeState, then
            // resends the tree.
            RegisterHandler("/provider.inverse", async () => 
                {
                    WebGrid webGrid;
                    if (!FindWebGrid(out webGrid)) return new NotFoundResult();
                    String result;
                    if (webGrid.ActiveProvider != null)
                    {
                        webGrid.ActiveProvider.InverseNodeState();
                        result = "{\"success\": true";
						String data = await Task.Run(() => GetProviderJson(webGrid.ActiveProvider));
                        result += ", \"data\": " + data;
                        result += "}";
                    }
                    else
                    {
                        result = "{\"success\": false, \"message\": \"Not connected to provider\"}";
                    }

                    return new ContentResult()
                    {
                        StatusCode = 200,
                        ContentType = "application/json",
                        Content = result
                    };
                });

            // Flips PopupShowAvailable on the field or filter behind the stored provider. It then
            // calls UpdateTree on that provider before the JSON is built. Only these two provider
            // types are handled; any other provider gets the not-connected reply even though one
            // is set.
            RegisterHandler("/provider.turnShowAvailable", async () => 
                {
                    WebGrid webGrid;
                    if (!FindWebGrid(out webGrid)) return new NotFoundResult();
                    String result;
                    if (webGrid.ActiveProvider != null && webGrid.ActiveProvider is SliceFieldDataProvider)
                    {
                        ((SliceFieldDataProvider)webGrid.ActiveProvider).Field.PopupShowAvailable = 
                            !((SliceFieldDataProvider)webGrid.ActiveProvider).Field.PopupShowAvailable;
                        ((SliceFieldDataProvider)webGrid.ActiveProvider).UpdateTree();
                        result = "{\"success\": true";
						String data = await Task.Run(() => GetProviderJson(webGrid.ActiveProvider));
                        result += ", \"data\": " + data;
                        result += "}";
                    }
                    else if (webGrid.ActiveProvider != null && webGrid.ActiveProvider is UniqueValuesFieldFilterDataProvider)
                    {
                        ((UniqueValuesFieldFilterDataProvider)webGrid.ActiveProvider).Filter.PopupShowAvailable = 
                            !((UniqueValuesFieldFilterDataProvider)webGrid.ActiveProvider).Filter.PopupShowAvailable;
                        ((UniqueValuesFieldFilterDataProvider)webGrid.ActiveProvider).UpdateTree();
                        result = "{\"success\": true";
						String data = await Task.Run(() => GetProviderJson(webGrid.ActiveProvider));
                        result += ", \"data\": " + data;
                        result += "}";
                    }
                    else
                    {
                        result = "{\"success\": false, \"message\": \"Not connected to provider\"}";
                    }

                    return new ContentResult()
                    {
                        StatusCode = 200,
                        ContentType = "application/json",
                        Content = result
                    };
                });

            // Works only with the measure-list provider. It moves the item at the form index to
            // index - 1, so index 3 goes to 2. No bound check happens here, so index 0 passes -1
            // to Move.
            RegisterHandler("/provider.moveUp", async () => 
                {
                    WebGrid webGrid;
                    if (!FindWebGrid(out webGrid)) return new NotFoundResult();
                    String result;
                    if (webGrid.ActiveProvider != null && webGrid.ActiveProvider is SliceMeasureDataProvider)
                    {
                        int index = int.Parse(Request.Form["index"]);
                        ((SliceMeasureDataProvider)webGrid.ActiveProvider).Move(index, index - 1);
                        result = "{\"success\": true";
						String data = await Task.Run(() => GetProviderJson(webGrid.ActiveProvider));
                        result += ", \"data\": " + data;
                        result += "}";
                    }
                    else
                    {
                        result = "{\"success\": false, \"message\": \"Not connected to provider\"}";
                    }

                    return new ContentResult()
                    {
                        StatusCode = 200,
                        ContentType = "application/json",
                        Content = result
                    };
                });

            // Mirror of moveUp using index + 1. For the last item, this passes a position one past
            // the end to Move.
            RegisterHandler("/provider.moveDown", async () => 
                {
                    WebGrid webGrid;
                    if (!FindWebGrid(out webGrid)) return new NotFoundResult();
                    String result;
                    if (webGrid.ActiveProvider != null && webGrid.ActiveProvider is SliceMeasureDataProvider)
                    {
                        int index = int.Parse(Request.Form["index"]);
                        ((SliceMeasureDataProvider)webGrid.ActiveProvider).Move(index, index + 1);
                        result = "{\"success\": true";
						String data = await Task.Run(() => GetProviderJson(webGrid.ActiveProvider));
                        result += ", \"data\": " + data;
                        result += "}";
                    }
                    else
                    {
                        result = "{\"success\": false, \"message\": \"Not connected to provider\"}";
                    }

                    return new ContentResult()
                    {
                        StatusCode = 200,
                        ContentType = "application/json",
                        Content = result
                    };
                });
        }

        /// <summary>
        /// Looks up the grid named by the gridId query value and returns false when Find returns
        /// null.
        /// </summary>
        private bool FindWebGrid(out WebGrid webGrid)
        {
            webGrid = WebGridCache.Instance.Find(Request.Query["gridId"].ToString());
            return webGrid != null;
        }

        /// <summary>
        /// Same lookup, but "as" turns a grid of another type into null. A slice grid's id sent to
        /// a cube route therefore reads as not found.
        /// </summary>
        private bool FindCubeGrid(out WebCubeGrid webGrid)
        {
            webGrid = WebGridCache.Instance.Find(Request.Query["gridId"].ToString()) as WebCubeGrid;
            return webGrid != null;
        }

        /// <summary>
        /// Same lookup, narrowed to WebSliceGrid, so a cube grid's id reads as not found here.
        /// </summary>
        private bool FindSliceGrid(out WebSliceGrid webGrid)
        {
            webGrid = WebGridCache.Instance.Find(Request.Query["gridId"].ToString()) as WebSliceGrid;
            return webGrid != null;
        }

        /// <summary>
        /// Maps containerType to one of three slice containers. Any other value, including a
        /// missing form field, returns null.
        /// </summary>
        private ItemsContainer GetItemsContainer(WebSliceGrid webGrid, String containerType)
        {
            switch (containerType)
            {
                case "xaxis":
                    return webGrid.Slice.XAxisContainer;
                case "yaxis":
                    return webGrid.Slice.YAxisContainer;
                case "filters":
                    return webGrid.Slice.FiltersContainer;
            }

            return null;
        }

        /// <summary>
        /// Precondition: containerType is xaxis, yaxis or filters, because the container is used
        /// without a null check. index must be an integer position within that container's
        /// AxisFields.
        /// </summary>
        private AxisField GetItemsField(WebSliceGrid webGrid, IFormCollection Form)
        {
            ItemsContainer container = GetItemsContainer(webGrid, Form["containerType"]);
            return container.AxisFields.GetAxisFieldByIndex(int.Parse(Form["index"]));
        }

        /// <summary>
        /// Depth-first, pre-order walk that writes each node and then its following siblings as
        /// comma-joined JSON objects. The shared "index" numbers nodes in output order. For
        /// example, node A with children B and C, followed by sibling D, gives A=0, B=1, C=2, D=3.
        /// Recursion follows children only; each sibling chain is walked in a loop.
        /// </summary>
        private String TraverseProvider(Types.CustomNodeProvider provider, Object Start, ref int index)
        {
            // Returning null instead of an empty string lets the caller tell "no children" apart,
            // so leaf nodes get no children key at all.
            if (Start == null) return null;
            StringBuilder result = new StringBuilder();
            for (Object node = Start; node != null; node = provider.GetNextSibling(node))
            {
                if (node != Start) result.Append(",");
                // The node text is escaped through Converter.ToJson. Kind and state are written as
                // their ToString forms inside quotes, and expanded as a bare boolean. The object
                // is left open so a children array can still be appended.
                String json = String.Format("{{\"index\":{0},\"text\":\"{1}\",\"kind\":\"{2}\",\"state\":\"{3}\",\"expanded\":{4}", 
                    index, Converter.ToJson(provider.GetNodeText(node)), provider.GetNodeKind(node), provider.GetNodeState(node), 
                    provider.GetNodeExpanded(node) ? "true" : "false");
                // The counter is raised before recursing, so a parent's number is always lower
                // than every number in its subtree.
                index++;
                // Children are walked even when the node is collapsed: expanded is only reported,
                // and it never prunes the output.
                String children = TraverseProvider(provider, provider.GetFirstChild(node), ref index);
                if (children != null)
                {
                    json += ",\"children\":[" + children + "]";
                }
                json += "}";
                result.Append(json);
            }
            return result.ToString();
        }

        /// <summary>
        /// Wraps the node list as {"isTreeLike":…,"children":[…]}. When GetFirstNode returns null,
        /// the list is null and the array holds a single literal null.
        /// </summary>
        private String GetProviderJson(Types.CustomNodeProvider provider)
        {
            StringBuilder json = new StringBuilder();
            json.Append("{\"isTreeLike\":").Append(provider.IsTreeLike() ? "true" : "false");
            json.Append(",\"children\":[");
            // Numbering restarts at 0 on every call, so node numbers match the most recent reply
            // built from this provider.
            int index = 0;
            String list = TraverseProvider(provider, provider.GetFirstNode(), ref index);
            json.Append(list == null ? "null" : list);
            return json.Append("]}").ToString();
        }
    }
}
