/*
 * Runs an ASP.NET Core minimal app that serves two pages over one cube, loaded once at startup and
 * shared by every request. "/" builds a fresh slice on each request, with Region and Country on
 * the rows, Category on the columns and a Sum of Amount. "/cube" lists the cube records twenty to
 * a page. Page wraps a grid's rendered HTML in a small document with links between the two pages.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using FastReport.Olap.Cube;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using FastReport.Olap.Web;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

// Two pages over the sample cube: "/" a slice grid, "/cube" the records with column filters.
// Run: dotnet run --project examples/WebDemo -- --urls http://127.0.0.1:5080
var builder = WebApplication.CreateBuilder(args);
builder.Services.AddMvcCore(); // executes the results of the grid routes
var app = builder.Build();
app.UseFastCube();

var cube = new Cube();
// The cube file is read from the application's output folder, once, before any route is mapped.
cube.Load(Path.Combine(AppContext.BaseDirectory, "Sales.mdc"));

app.MapGet("/", async () =>
{
    // A new slice per request, so every visit to "/" starts from the same layout.
    var slice = new Slice { Cube = cube };
    slice.YAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Region"));
    slice.YAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Country"));
    slice.XAxisContainer.AddSliceField(slice.SliceFields.GetFieldByName("Category"));
    var amount = slice.SliceFields.GetFieldByName("Amount");
    slice.MeasuresContainer.AddMeasure(new MeasureField(slice, AggregateFunction.Sum, amount, null, null, "Amount", "Amount", false));
    return await Page("Slice grid", new WebSliceGrid { Slice = slice, Width = "100%" });
});

app.MapGet("/cube", async () =>
    await Page("Cube grid", new WebCubeGrid { Cube = cube, FilterManager = new FilterManager(cube), PageSize = 20, Width = "100%" }));

app.Run();

// Awaits the grid's Render and sends the whole page with content type text/html.
static async Task<IResult> Page(string title, WebGrid grid)
{
    return Results.Content($@"<!DOCTYPE html>
<html><head><meta charset=""utf-8""><title>{title}</title></head>
<body style=""font-family:sans-serif;font-size:13px"">
<p><a href=""/"">Slice grid</a> | <a href=""/cube"">Cube grid</a></p>
{await grid.Render()}
</body></html>", "text/html");
}
