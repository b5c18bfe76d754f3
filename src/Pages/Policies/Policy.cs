/*
 * Renders a policy page: the route's slug selects an entry from the shared policy data, whose
 * Markdown content becomes the page body while the cascaded layout gets its title, last-update
 * subtitle and PDF download link. Parameter changes re-run the lookup, and unknown slugs send the
 * user back to the policy list.
 */
using System.Net.Http;
using System.Net.Http.Json;
using Markdig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ZENNOLOR.Homepage.Client.Services.Interfaces;
using ZENNOLOR.Homepage.Client.Shared;

namespace ZENNOLOR.Homepage.Client.Pages.Policies;

[Route("/policies/{policySlug}")]
public class Policy : ComponentBase
{
    [Inject] private NavigationManager NavManager { get; set; } = default!;
    
    [CascadingParameter] public MainLayout Layout { get; set; } = default!;

    [Parameter] public string PolicySlug { get; set; } = "";
    
    [Inject] private ILoadingScreenService _loadingScreen { get; set; } = default!;
    
    [Inject] private HttpClient Http { get; set; } = default!;
    
    /// <summary>
    /// Null until a slug matches; the render then shows only the title prefix and an empty
    /// container.
    /// </summary>
    private Policies.PolicyEntry? _policy;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.AddMarkupContent(2, "\r\n    ZENNOLOR ~ ");
            titleBuilder.AddContent(3, _policy?.Name);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\r\n\r\n");
        builder.OpenElement(5, "section");
        builder.AddAttribute(6, "class", "content-section");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "container tos-container");
        if (_policy is not null) {
            var pipeline = new MarkdownPipelineBuilder().UseAdvancedExtensions().Build();
            // The cast to MarkupString makes the converted HTML render as markup rather than as
            // escaped text.
            builder.AddContent(9, (MarkupString)Markdown.ToHtml(_policy.Content, pipeline));
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        UpdateQuery();
    }

    private void UpdateQuery()
    {
        // Entries store their slug with the /policies/ prefix, so the comparison adds it; the
        // layout is only reset and refilled when the page switches to a different policy.
        if (_policy is null || _policy.Slug != $"/policies/{PolicySlug}") {
            if(Client.Policies.Data.ContainsKey(PolicySlug)) {
                _policy = Client.Policies.Data[PolicySlug];
                Layout.Reset();
                Layout.SetTitle(_policy.Name);
                // The date is shown in UTC as two-digit day, full month name and four-digit year.
                Layout.SetSubtitle("Last updated: " +  _policy.LastUpdate.ToUniversalTime().ToString("dd MMMM, yyyy"));
                Layout.SetDownload(_policy.DownloadUrl, "PDF");
            }
            else {
                NavManager.NavigateTo("/policies");
            }
        }
    }
}
