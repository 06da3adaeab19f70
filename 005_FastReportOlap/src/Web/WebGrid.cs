/*
 * Produces the HTML fragment that embeds one grid instance in a page. template_render joins script
 * tags, scoped CSS, a loading spinner, an optional toolbar and the body container into one string.
 * Every CSS class, the keyframe name and the page-level JavaScript variable share the prefix "fro"
 * plus the instance ID, so several grids can sit on one page without clashing. Subclasses supply
 * the client-side constructor expression and the script resources through GetJSConstructor and
 * GetJSResources. Each instance registers itself in WebGridCache when it is constructed, and is
 * later looked up there by ID.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Text;
using Microsoft.AspNetCore.Html;
using System.Net;
using FastReport.Olap.Types;

namespace FastReport.Olap.Web
{
	/// <summary>
	/// Represents a grid to create sliced report
	/// </summary>
	public class WebGrid
	{

		/// <summary>
		/// The "N" format gives 32 hex digits without hyphens. The value is fixed for the
		/// instance's lifetime and keys the cache entry, the export URL's gridId and the CSS/JS
		/// name prefix.
		/// </summary>
		public string ID { get; } = Guid.NewGuid().ToString("N");
		/// <summary>
		/// When true the container rule in template_style uses "inline-flex", otherwise "flex".
		/// </summary>
		public bool Inline { get; set; } = true;
		public object UserData { get; set; } = null;
		/// <summary>
		/// Width and Height are inserted verbatim as CSS values, so any CSS length such as "800px"
		/// or "100%" works; null, empty or whitespace-only values omit the declaration.
		/// </summary>
		public string Width { get; set; } = "";
		public string Height { get; set; } = "";
		/// <summary>
		/// When false, template_toolbar returns an empty string, so neither the reload button nor
		/// the export links are rendered.
		/// </summary>
		public bool ShowToolbar { get; set; } = true;
		/// <summary>
		/// Becomes the path segment in front of ".export" in the export URLs built by
		/// template_export_url; subclasses override it.
		/// </summary>
		public virtual string ControllerName { get; } = "";

		public CustomNodeProvider ActiveProvider { get; set; } = null;
		/// <summary>
		/// Base for the toolbar sizes in the CSS. With 40 an item is 40px high, its icon is 40*0.7
		/// = 28px tall with 6px top and bottom and 10px left and right padding, and the export
		/// dropdown opens 40px below the item's top.
		/// </summary>
		private int ToolbarHeight { get; set; } = 40;

		/// <summary>
		/// Registering here makes the grid findable by ID from creation on. The cache holds it
		/// strongly for CacheDuration minutes, and each successful lookup restarts that time.
		/// </summary>
		public WebGrid()
		{
			WebGridCache.Instance.Add(this);
		}

		/// <summary>
		/// Builds an HTML representation of the grid without body. Use <see cref="Render()"/> for async interface.
		/// </summary>
		/// <returns>An HTML-formatted text</returns>
		public HtmlString RenderSync()
		{
			// Runs the async Render on a thread-pool thread and blocks the caller on Result until
			// the markup is ready; an exception from rendering reaches the caller wrapped in an
			// AggregateException.
			var t = Task.Run<HtmlString>(() => Render());
			return t.Result;
		}

		/// <summary>
		/// Builds an HTML representation of the grid without body. Use <see cref="RenderSync()"/> for sync interface.
		/// </summary>
		/// <returns>An HTML-formatted text</returns>
		public async Task<HtmlString> Render()
		{
			// The public entry point always omits the body. The output therefore includes the
			// script tags and an inline script that builds the client object, which then renders
			// the body itself.
			return await Render(false);
		}

		/// <summary>
		/// Builds an HTML representation of the grid.
		/// </summary>
		/// <param name="renderBody">If true, renders grid body. If false, don't</param>
		/// <returns>An HTML-formatted text</returns>
		internal async Task<HtmlString> Render(bool renderBody)
		{
			// The string building itself is synchronous; Task.Run moves it onto the thread pool so
			// that the awaiting caller's thread is not held while the large template is
			// concatenated.
			return new HtmlString(
					await Task.Run(() => template_render(renderBody))
				);
		}

		/// <summary>
		/// Returns the JavaScript expression that template_body assigns to the page variable named
		/// by the instance prefix; it receives the route base path so the client can build its
		/// request URLs.
		/// </summary>
		protected virtual string GetJSConstructor(string routeBasePath)
		{
			return "";
		}

		/// <summary>
		/// Lists the script files that template_script loads through the resources endpoint. The
		/// tags are emitted in the returned order, and the browser runs them in that order.
		/// </summary>
		protected virtual string[] GetJSResources()
		{
			return null;
		}

		/// <summary>
		/// Drops this grid's entry right away instead of waiting for the cache timer; the same pass
		/// also discards entries whose grid has already been collected.
		/// </summary>
		public void RemoveFromCache()
		{
			WebGridCache.Instance.Remove(this);
		}
		//------------------------------------------------------------
		//    TEMPLATED STUFF
		//    ALL HELPER AND TEMPLATE METHODS BELOW
		//------------------------------------------------------------

		private string template_body(bool renderBody)
		{
			// Without a body it emits a placeholder div of at least 200px with an inline script.
			// The script stores the client object in a global variable named by the prefix and
			// calls its renderBody 100 ms later. With a body it emits only the empty grid div,
			// without any script.
			if (!renderBody)
				return @"
<div class=""" + template_FRO + @"-body"" style=""min-height:200px"">
    <script>
        var " + template_FRO + " = " + GetJSConstructor(template_ROUTE_BASE_PATH) + @";
        setTimeout(function () {
            " + template_FRO + @".renderBody();
        }, 100);
    </script>
</div>
";
			else
				return @"
<div class=""" + template_FRO + @"-body"">
    <div class=""" + template_FRO + @"-grid"">        
    </div>
</div>
";
		}

		/// <summary>
		/// Component-level CSS classes prefix.
		/// </summary>
		private string template_FRO => "fro" + this.ID;
		/// <summary>
		/// Route base path from the global options, passed through WebUtils.ToUrl. It is the common
		/// start of every resource URL and export URL.
		/// </summary>
		private string template_ROUTE_BASE_PATH => WebUtils.ToUrl(FastCubeGlobal.FastCubeOptions.RouteBasePath);

		/// <summary>
		/// Both query values are URL-encoded so that names with spaces, "&amp;" or "+" stay intact.
		/// For example ("spinner.svg", "image/svg+xml") gives
		/// "&lt;base&gt;/resources.getResource?resourceName=spinner.svg&amp;contentType=image%2Fsvg%2Bxml".
		/// </summary>
		private string template_resource_url(string resourceName, string contentType) =>
			$"{template_ROUTE_BASE_PATH}/resources.getResource?resourceName={WebUtility.UrlEncode(resourceName)}&contentType={WebUtility.UrlEncode(contentType)}";

		/// <summary>
		/// exportFormat is inserted unencoded, and the toolbar passes only fixed lowercase tokens.
		/// For a slice grid, "xlsx" gives
		/// "&lt;base&gt;/slicegrid.export?gridId=&lt;ID&gt;&amp;exportFormat=xlsx".
		/// </summary>
		private string template_export_url(string exportFormat) =>
				$"{template_ROUTE_BASE_PATH}/{ControllerName}.export?gridId={this.ID}&exportFormat={exportFormat}";

		/// <summary>
		/// The script tags come first and have no async or defer attribute, so the browser loads
		/// and runs them before it reaches the inline constructor script inside the body. The
		/// spinner is shown on the render without a body and hidden when the body is included. The
		/// "fro" letters in front of the ID keep each class and variable name starting with a
		/// letter, even when the GUID begins with a digit.
		/// </summary>
		private string template_render(bool renderBody) => $@"
{template_script(renderBody)}
<div class=""{template_FRO}-container"">
    <style>
        {template_style()}
    </style>
    <div class=""{template_FRO}-spinner"" {(renderBody ? @"style=""display:none""" : "")}>
        <img src=""{template_resource_url("spinner.svg", "image/svg+xml")}"">
    </div>
    {template_toolbar()}
    {template_body(renderBody)}
</div>";

		/// <summary>
		/// Builds one script tag per resource name, each pointing at the resources endpoint with
		/// content type text/javascript.
		/// </summary>
		private string template_script(bool renderBody)
		{
			// A render that includes the body emits no script tags, so the client scripts are not
			// inserted a second time.
			if (renderBody)
				return "";

			// Resolved through the virtual method, so the subclass's list determines which scripts
			// load.
			var jsFields = this.GetJSResources();

			var o = new StringBuilder();
			// Each name becomes its own script tag on its own line, in the order the list gives.
			foreach (var jsField in jsFields)
			{
				o.Append(@"<script type=""text/javascript"" src=""")
					.Append(template_resource_url(jsField, "text/javascript"))
					.Append(@"""></script>")
					.AppendLine();
			}
			return o.ToString();
		}

		/// <summary>
		/// In this interpolated verbatim string, "{{" and "}}" produce literal braces. Each
		/// selector and the keyframe name carry the instance prefix, so these rules affect only
		/// this grid's elements. Width, Height, Inline and ToolbarHeight are read at the moment the
		/// style is rendered. Sprite positions step by the image cell size, for example 22px steps
		/// for the footer buttons and 9px steps for the utility icons.
		/// </summary>
		private string template_style() => $@"
/**********
    MAIN
***********/

.{template_FRO}-container {{
    {(WebUtils.IsNullOrWhiteSpace(Width) ? "" : $"width: {Width};")};
    {(WebUtils.IsNullOrWhiteSpace(Height) ? "" : $"height: {Height};")};
    background-color: white;
    display: {(Inline ? "inline-" : "")}flex;
    flex-direction: column;
    position: relative;
}}

.{template_FRO}-body {{
    display: flex;
    overflow: hidden;
    width: 100%;
    height: 100%;
}}

/***********
    SPLIT
************/

.{template_FRO}-gutter {{
    background-color: #f1f1f1;
    background-repeat: no-repeat;
    background-position: 50%;
}}

.{template_FRO}-gutter.{template_FRO}-gutter-horizontal {{
    background-image: url('data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAUAAAAeCAYAAADkftS9AAAAIklEQVQoU2M4c+bMfxAGAgYYmwGrIIiDjrELjpo5aiZeMwF+yNnOs5KSvgAAAABJRU5ErkJggg==');
    cursor: ew-resize;
}}

/*************
    TOOLBAR
**************/

.{template_FRO}-toolbar {{
    flex-shrink: 0;
    font-family: Verdana,Arial,sans-serif;
    background-color: #f1f1f1;
    box-shadow: 0px 3px 4px -2px rgba(0, 0, 0, 0.2);
    display: flex;
    /* flex-wrap: wrap; */
    width: 100%;
    position: relative;
    z-index: 2;
    /*min-width: intrinsic;
    min-width: -moz-max-content;
    min-width: -webkit-max-content;
    min-width: max-content;*/
}}

.{template_FRO}-toolbar-item {{
    height: {ToolbarHeight}px;
    position: relative;
}}

.{template_FRO}-toolbar-item:hover {{
    background-color: #d1d1d1;
}}

.{template_FRO}-toolbar-item > img {{
    height: calc({ToolbarHeight}px * 0.7);
    padding-top: calc({ToolbarHeight}px * 0.15);
    padding-bottom: calc({ToolbarHeight}px * 0.15);
    padding-left: calc({ToolbarHeight}px * 0.25);
    padding-right: calc({ToolbarHeight}px * 0.25);
    opacity: 0.5;
    display: block;
}}

.{template_FRO}-toolbar-item:hover > img {{
    opacity: 1;
}}

.{template_FRO}-toolbar-notbutton:hover {{
    background-color: transparent;
}}

.{template_FRO}-toolbar-notbutton:hover > img {{
    opacity: 0.5;
}}

/**********************
    TOOLBAR DROPDOWN
***********************/

.{template_FRO}-toolbar-dropdown-content {{
    display: none;
    box-shadow: 0px 8px 16px 0px rgba(0,0,0,0.2);
    background-color: #f9f9f9;
    min-width: 120px;
    z-index: 2;
    position: absolute;
    top: {ToolbarHeight}px;
    left: 0;
    white-space: nowrap;
}}

.{template_FRO}-toolbar-item:hover > .{template_FRO}-toolbar-dropdown-content {{
    display: block;
}}

.{template_FRO}-toolbar-dropdown-content > a {{
    float: none;
    color: black;
    padding: 6px 12px 6px 8px;
    text-decoration: none;
    display: block;
    text-align: left;
    height: auto;
    font-size: 14px;
    user-select: none;
}}

.{template_FRO}-toolbar-dropdown-content > a:hover {{
    background-color: #ddd;
    cursor: pointer;
}}

.{template_FRO}-zoom-selected {{
    width: 14px;
    opacity: 0.6;
    display: inline-block;
    font-size: 14px;
}}

/************************
    TOOLBAR NAVIGATION
*************************/

.{template_FRO}-toolbar-narrow > img {{
    padding-left: 0px;
    padding-right: 0px;
}}

.{template_FRO}-toolbar-slash > img {{
    height: calc({ToolbarHeight}px * 0.44);
    padding-top: calc({ToolbarHeight}px * 0.3);
    padding-bottom: calc({ToolbarHeight}px * 0.26);
    padding-left: 0;
    padding-right: 0;
}}

.{template_FRO}-toolbar-item > input {{
    font-family: Arial,sans-serif;
    font-size: calc({ToolbarHeight}px * 0.35);
    text-align: center;
    border: 0;
    background: #fbfbfb;
    border-radius: 4px;

    height: calc({ToolbarHeight}px * 0.68);
    width: 2.5em;
    margin-top: calc({ToolbarHeight}px * 0.17);
    margin-bottom: calc({ToolbarHeight}px * 0.15);
    margin-left: calc({ToolbarHeight}px * 0.1);
    margin-right: calc({ToolbarHeight}px * 0.1);
    padding: 0;
    display: block;
}}

.{template_FRO}-toolbar-item > input:hover:not([readonly]) {{
    background: #fff;
}}

.{template_FRO}-toolbar-item > input[readonly] {{
    cursor: default;
}}


/**************
    SPINNER
**************/

.{template_FRO}-spinner {{
    height: 100%;
    width: 100%;
    position: absolute;
    background-color: rgba(255, 255, 255, 0.7);
    z-index: 10;
}}

.{template_FRO}-spinner img {{
    width: 90px;
    height: 90px; 
    left: calc(50% - 50px);
    top: calc(50% - 50px);
    position: absolute;
    animation: {template_FRO}-spin 1s infinite steps(8);
    opacity: 0.5;
}}

@keyframes {template_FRO}-spin {{
	from {{ -webkit-transform: rotate(0deg); }}
	to {{ -webkit-transform: rotate(360deg); }}
}}

/************
    ERROR
************/

.{template_FRO}-error-container {{
    width: 100%;
    height: 100%;
    display: flex;
    flex-direction: column;
    overflow: auto;
}}

.{template_FRO}-error-text {{
    color: red;
    font-family: Consolas,monospace;
    font-size: 16px;
    margin: 20px;
    text-align: center;
}}

.{template_FRO}-error-response {{
    height: 100%;
    position: relative;
}}

/***********
    MISC
***********/

.{template_FRO}-pointer:hover {{
    cursor: pointer;
}}

.{template_FRO}-disabled {{
    opacity: 0.5;
}}

/************
   POPUP
*************/

.{template_FRO}-popup {{
    position: absolute;
    display: block;
    user-select: none;
    background-color: white;
    border: 1px solid #646464;
    z-index: 1;
    overflow: hidden;
    display: flex;
    flex-direction: column;
    visibility: hidden;
}}

.{template_FRO}-popup.visible {{
    visibility: visible;  
}}

.{template_FRO}-popup-content {{
    flex: 1;
    overflow: hidden auto;
    outline: none;
}}

.{template_FRO}-popup-footer {{
    box-sizing: border-box;
    border-top: 1px solid #567db0;
    background-image: url('data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAEAAAAZCAIAAAB/8tMoAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAABjSURBVBhXDczLCoJAAIbR7/3fJ5AokAhJvNB4ibLES23dOf+M0MJZnO1hWf9U3w0zb9yDcvQUQT54siDtPQdjiWrLsbGcWnF+iPgpLi9x7UTyFrePyHpRDAqHw0yOena0P7cDz95BbQ4Y96EAAAAASUVORK5CYII=');
    flex-shrink: 0;
    display: flex;
    flex-direction: row;
}}

.{template_FRO}-popup-footer-grab-spacer {{
    width: 13px;
    height: 13px;
    flex-shrink: 0;
}}

.{template_FRO}-popup-footer-grab {{
    margin: 1px;
    background-image: url('data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAsAAAALCAYAAACprHcmAAAABmJLR0QA/wD/AP+gvaeTAAAACXBIWXMAAC4jAAAuIwF4pT92AAAB+klEQVQYGQHvARD+AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAb53Z/2+d2f8AAAAAAgAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAD/////AQAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAP////8AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAABvndn/b53Z/wAAAAAAAAAAb53Z/2+d2f8AAAAAAgAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAP////8AAAAAAAAAAAAAAAD/////AQAAAAAAAAAAAAAAAAAAAAAAAAAA/////wAAAAABAQEBAAAAAP////8AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAG+d2f9vndn/AAAAAAAAAABvndn/b53Z/wAAAAAAAAAAb53Z/2+d2f8AAAAAAgAAAAAAAAAA/////wAAAAAAAAAAAAAAAP////8AAAAAAAAAAAAAAAD/////AQAAAAD/////AAAAAAEBAQEAAAAA/////wAAAAABAQEBAAAAAP////8AAAAAhkhSljlCoSkAAAAASUVORK5CYII=');
    width: 11px;
    height: 11px;
    position: absolute;
    right: 0;
    bottom: 0;
    cursor: se-resize;    
}}

.{template_FRO}-popup-footer-spacing {{
    flex: 1;
}}

.{template_FRO}-popup-footer-btn {{
    box-sizing: border-box;
    width: 22px;
    height: 24px;
    padding: 6px 5px 6px 5px;
    flex-shrink: 0;
    background-image: url({template_resource_url("toolbutton.png", "image/png")});
}}

.{template_FRO}-popup-footer-btn:hover {{
    background-position-x: -22px;
}}

.{template_FRO}-popup-footer-btn.pressed {{
    background-position-x: -44px;
}}

.{template_FRO}-popup-footer-btn.disabled {{
    background-position-x: -66px;
}}

.{template_FRO}-popup-footer-btn-icon {{
    background-image: url({template_resource_url("popup.png", "image/png")});
    width: 12px;
    height: 12px;
}}

/************
   GRID
*************/

.{template_FRO}-grid {{    
    width: 100%;
    display: flex;
    flex-direction: column;
}}

.{template_FRO}-fixed-width {{
    box-sizing: border-box;
    overflow: hidden;
}}

.{template_FRO}-row {{
    display: flex;
    flex-direction: row;
    flex-shrink: 0;
}}

.{template_FRO}-items {{
    display: flex;
    flex-direction: row;
    overflow: hidden;    
    box-sizing: border-box;
    flex-shrink: 0;
}}

.{template_FRO}-items:empty {{
    border: 1px dashed #c8c8c8;
    background-color: #fafafa;
}}

.{template_FRO}-items:empty:before {{
    content: 'Drop fields here';
    font-size: smaller;    
    padding: 2px;
}}

.{template_FRO}-item-space {{
    width: 40px;
    flex-shrink: 0;
}}

.{template_FRO}-item {{
    box-sizing: border-box;
    background-image: url('data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAEAAAAUCAIAAADDbMD2AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAAvSURBVBhXY7j/9j/Tn38MTH/+QjGIDcS/gOx33yBsRgYgZoRgJigbKIjCB2NGBgCZLhK9MOsnFwAAAABJRU5ErkJggg==');
    background-size: contain;
    border-width: 0 1px 1px 0;
    border-style: solid;
    border-color: #7793b9;
    padding: 1px;
    overflow: hidden;
    flex-shrink: 0;
    display: flex;
    flex-direction: row;
    align-items: center;
}}

.{template_FRO}-item:hover {{
    border-color: #3b5a82;
    background-image: url('data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAEAAAAUCAIAAADDbMD2AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAABOSURBVBhXJcpbCkBAAEbhs/+VEE2JCKnJAtzllpoVzBZ+Ux5P58N50VyiOkSxi2wVZhbJJKJBxKNIQ5vlf/kmyuDq4NtTdLewj+hf4bw+8B4zJpzeUagAAAAASUVORK5CYII=');
}}

.{template_FRO}-item.pressed {{
    background-image:url('data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAEAAAAUCAIAAADDbMD2AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAABGSURBVBhXDchBCoAwDAXR76BU9P73q2ululGoksQsHgOj2oLt6JgLTxHZdD3Oft7098vvhFnWKKOYJ7EUWBODkAKFq7b4AdAIJULXQYkdAAAAAElFTkSuQmCC');
}}

.{template_FRO}-item-caption {{
    flex-grow: 1;
    margin: 1px 2px 1px 2px;
    text-overflow: ellipsis;
    overflow: hidden;
    white-space: nowrap;
}}

.{template_FRO}-item-caption.filtered {{
    font-style: italic;
}}

.{template_FRO}-item-button {{
    flex-shrink: 0;    
    border-left: 1px solid #7793b9;
    height: 100%;
    display: flex;
    flex-direction: row;
    align-items: center;
    min-width: 20px;
    justify-content: center;
    cursor: pointer;
}}

.{template_FRO}-fields {{
    background-color: lightblue;
}}

.{template_FRO}-measures {{
    background-color: lightgreen;
}}

.{template_FRO}-cells {{
    display: flex;
    flex-direction: column;
    overflow: auto;
}}

.{template_FRO}-cell {{
    box-sizing: border-box;    
    border-width: 0 1px 1px 0;
    border-style: solid;
    border-color: #d0d7e5;
    padding: 1px;
    overflow: hidden;
    flex-shrink: 0;
}}

.{template_FRO}-cell-total {{
    background-color: #fffff0;
}}

.{template_FRO}-axis {{
    display: table;
    border: none;
    border-spacing: 0px;
    table-layout: fixed;
    border-collapse: separate;
}}

.{template_FRO}-axis td {{
    display: table-cell;
    background-color: #e4ecf7;
    border-width: 0 1px 1px 0;
    border-style: solid;
    border-color: #9eb6ce;
    padding: 0px;
}}

.{template_FRO}-axis-cell {{
    box-sizing: border-box;
    padding: 1px;
    overflow: hidden;
    display: flex;
    align-items: baseline;
}}

.{template_FRO}-util-button {{
    background-image: url({template_resource_url("utils.png", "image/png")});
    width: 9px;
    height: 9px;
    margin: 2px;    
    flex-shrink: 0;
    cursor: pointer;
}}

.{template_FRO}-btn-expanded {{
    background-position: 0px 0px;
}}

.{template_FRO}-btn-collapsed {{
    background-position: -9px 0px;
}}

.{template_FRO}-btn-group-expanded {{
    background-position: -27px 0px;
}}

.{template_FRO}-btn-group-collapsed {{
    background-position: -18px 0px;
}}

.{template_FRO}-util-image {{
    background-image: url({template_resource_url("utils.png", "image/png")});
    width: 9px;
    height: 9px;
}}

.{template_FRO}-util-drop {{
    background-position: -63px 0px;
    margin-left: 2px;
    margin-right: 2px;
}}

.{template_FRO}-util-drop.filtered {{
    background-position: -72px 0px;    
}}

.{template_FRO}-util-sort-up {{
    background-position: -36px 0px;
    margin-right: 2px;
}}

.{template_FRO}-util-sort-down {{
    background-position: -45px 0px;
    margin-right: 2px;
}}

.{template_FRO}-popup-footer-selectAll {{
    background-position-x: 0px;
}}

.{template_FRO}-popup-footer-clearAll {{
    background-position-x: -12px;
}}

.{template_FRO}-popup-footer-inverse {{
    background-position-x: -24px;
}}

.{template_FRO}-popup-footer-ok {{
    background-position-x: -36px;
}}

.{template_FRO}-popup-footer-cancel {{
    background-position-x: -48px;
}}

.{template_FRO}-popup-footer-up {{
    background-position-x: -60px;
}}

.{template_FRO}-popup-footer-down {{
    background-position-x: -72px;
}}

.{template_FRO}-popup-footer-showAvailable {{
    background-position-x: -84px;
}}

/************
   POPUP CONTENT
*************/

.{template_FRO}-node {{
    display: flex;
    flex-direction: row;
    align-items: center;
    flex-shrink: 0;
    height: 18px;
    outline: none;
}}

.{template_FRO}-content {{
    white-space: nowrap;
    margin-left: 1px;
    margin-right: 1px;
    border: 1px solid transparent;
    flex: 1;
}}

.{template_FRO}-content.focused {{
    border: 1px solid #ddcf9b;
    background-image: url('data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAEAAAAPCAIAAACqfTKuAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAABHSURBVBhXATwAw/8A//nNAP/1wQD/8rUA/++qAP/sngD/6JIA/9hNAP/aVAD/21wA/91kAP/fbAD/4HQA/+J8AP/kgwD/5YtoKSRRXaUAZwAAAABJRU5ErkJggg==');
    background-size: contain;
}}

.{template_FRO}-checkbox {{
    background-image: url({template_resource_url("checkbox.png", "image/png")});
    width: 14px;
    height: 14px;
    flex-shrink: 0;
    margin-left: 2px;
    margin-right: 2px;
}}

.{template_FRO}-radio {{
    background-image: url({template_resource_url("radio.png", "image/png")});
    width: 14px;
    height: 14px;
    flex-shrink: 0;
    margin-left: 2px;
    margin-right: 2px;
}}

.{template_FRO}-checkbox.unchecked,.{template_FRO}-radio.unchecked {{
    background-position-y: 0px;
}}

.{template_FRO}-checkbox.checked,.{template_FRO}-radio.checked {{
    background-position-y: -14px;
}}

.{template_FRO}-checkbox.intermediate,.{template_FRO}-radio.intermediate {{
    background-position-y: -28px;
}}

.{template_FRO}-checkbox:hover,.{template_FRO}-radio:hover {{
    background-position-x: -14px;
}}

.{template_FRO}-checkbox.pressed,.{template_FRO}-radio.pressed {{
    background-position-x: -28px;
}}

.{template_FRO}-checkbox.disabled,.{template_FRO}-radio.disabled {{
    background-position-x: -34px;
}}

.{template_FRO}-tree {{
    background-image: url({template_resource_url("tree.png", "image/png")});
    width: 18px;
    height: 18px;
    flex-shrink: 0;    
}}

.{template_FRO}-tree.line {{
    background-position-x: 0px;
}}

.{template_FRO}-tree.leaf {{
    background-position-x: -18px;
}}

.{template_FRO}-tree.plus {{
    background-position-x: -36px;
}}

.{template_FRO}-tree.minus {{
    background-position-x: -54px;
}}

.{template_FRO}-tree.end {{
    background-position-y: -18px;
}}

.{template_FRO}-tree.start {{
    background-position-y: -36px;
}}

";

		/// <summary>
		/// Returns the toolbar markup, or an empty string when ShowToolbar is false.
		/// </summary>
		private string template_toolbar()
		{
			// When this returns early, the toolbar CSS in template_style is still emitted, but no
			// elements use it.
			if (!this.ShowToolbar)
				return "";

			// The reload item calls reload() on the page-level client object that template_body
			// created under the same prefix. The save item shows a hover dropdown with four links,
			// each opening template_export_url for its format in a new tab.
			var html = $@"
<div class=""{template_FRO}-toolbar"">
    <div class=""{template_FRO}-toolbar-item {template_FRO}-pointer"" onclick=""{template_FRO}.reload();"" title=""Reload"">
        <img src=""{template_resource_url("reload.svg", "image/svg+xml")}"">
    </div>
    <div class=""{template_FRO}-toolbar-item"">
        <img src=""{template_resource_url("save.svg", "image/svg+xml")}"" title=""Save"" style=""transform:translateY(1px)"">
        <div class=""{template_FRO}-toolbar-dropdown-content"">
            <a target=""_blank"" href=""{template_export_url("xlsx")}"">Microsoft Excel 2007</a>
            <a target=""_blank"" href=""{template_export_url("ods")}"">OpenOffice Calc</a>
            <a target=""_blank"" href=""{template_export_url("dbf")}"">DBF table</a>
            <a target=""_blank"" href=""{template_export_url("csv")}"">CSV file</a>
        </div>
    </div>
</div>
";

			// The string is inserted into the container between the spinner and the body by
			// template_render.
			return html;
		}
	}
}
