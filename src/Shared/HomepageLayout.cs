/*
 * Lays out the home page: the site header and page spinner first, then a fixed hero block in place
 * of MainLayout's page header, then the page body inside main. It cascades nothing, so a page
 * under this layout gets no MainLayout whose setters it could call.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ZENNOLOR.Homepage.Client.Shared.Components;

namespace ZENNOLOR.Homepage.Client.Shared
{
    /// <summary>
    /// The home page's layout: a plain hero instead of the page header.
    /// </summary>
    public class HomepageLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Header>(0);
            builder.CloseComponent();
            builder.OpenComponent<PageSpinner>(1);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "<header class=\"hero\"><div class=\"container\"><h1>ZENNOLOR</h1>\r\n        <p>Low latency streaming, everywhere.</p></div></header>");
            builder.OpenElement(3, "main");
            builder.AddContent(4, Body);
            builder.CloseElement();
        }
    }
}
