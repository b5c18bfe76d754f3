// Stand-in for the site's own server: the plain HTML page that hosts the client. App and HeadOutlet
// are prerendered here and then run in the browser under WebAssembly.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ZENNOLOR.Homepage.Client;

namespace ZENNOLOR.Homepage.Stub
{
    public class HostPage : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<!DOCTYPE html>\n");
            builder.OpenElement(1, "html");
            builder.AddAttribute(2, "lang", "en");
            builder.OpenElement(3, "head");
            builder.AddMarkupContent(4, "<meta charset=\"utf-8\">\n<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\">\n<base href=\"/\">\n<link rel=\"icon\" href=\"data:,\">\n" +
                "<link rel=\"stylesheet\" href=\"lib/bootstrap.min.css\">\n<link rel=\"stylesheet\" href=\"lib/swiper-bundle.min.css\">\n<link rel=\"stylesheet\" href=\"css/site.css\">\n");
            builder.OpenComponent<ImportMap>(5);
            builder.CloseComponent();
            builder.OpenComponent<HeadOutlet>(6);
            builder.AddComponentRenderMode(RenderMode.InteractiveWebAssembly);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(7, "body");
            builder.OpenComponent<App>(8);
            builder.AddComponentRenderMode(RenderMode.InteractiveWebAssembly);
            builder.CloseComponent();
            builder.AddMarkupContent(9, "\n<script src=\"lib/swiper-bundle.min.js\"></script>\n<script src=\"js/site.js\"></script>\n<script src=\"_framework/blazor.web.js\"></script>\n");
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
