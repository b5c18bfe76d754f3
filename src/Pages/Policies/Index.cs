/*
 * Renders the policy list page: on initialization it clears the cascaded layout's page header and
 * gives it the title, then draws one list item with a link for each entry in Policies.Data. Each
 * link's href is the entry's Slug, which is already a full path such as /policies/privacy-policy,
 * so the links do not depend on the address the list page is served under.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ZENNOLOR.Homepage.Client.Shared;

namespace ZENNOLOR.Homepage.Client.Pages.Policies;

/// <summary>
/// Lists every policy, each linking to its own page.
/// </summary>
[Route("/policies")]
public class Index : ComponentBase
{
    [CascadingParameter] public MainLayout Layout { get; set; } = default!;

    protected override void OnInitialized()
    {
        // Reset comes before SetTitle so that no subtitle, download link, background image or post
        // heading left by the previous page stays in the header.
        Layout.Reset();
        Layout.SetTitle("Policies");
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "ZENNOLOR ~ Policies")));
        builder.CloseComponent();
        builder.OpenElement(3, "section");
        builder.AddAttribute(4, "class", "content-section");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "container");
        builder.OpenElement(7, "ul");
        builder.AddAttribute(8, "class", "policy-list");
        foreach (var policy in Client.Policies.Data.Values)
        {
            builder.OpenElement(9, "li");
            builder.OpenElement(10, "a");
            builder.AddAttribute(11, "href", policy.Slug);
            builder.AddContent(12, policy.Name);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
