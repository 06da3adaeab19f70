/*
 * Registers one route that returns the bytes Resources holds under the resourceName query value,
 * or 404 when it returns null. The contentType query value is used, falling back to
 * application/octet-stream when blank.
 */
using Microsoft.AspNetCore.Mvc;

namespace FastReport.Olap.Web.Controllers
{
    class ResourceController : BaseController
    {
        public ResourceController()
        {
            RegisterHandler("/resources.getResource", async () =>
                {
                    string resourceName = Request.Query["resourceName"].ToString();
                    byte[] resource = await Resources.Instance.GetBytes(resourceName);
                    if (resource == null) return new NotFoundResult();
                    string contentType = Request.Query["contentType"].ToString();
                    if (WebUtils.IsNullOrWhiteSpace(contentType)) contentType = "application/octet-stream";
                    return new FileContentResult(resource, contentType);
                });
        }
    }
}
