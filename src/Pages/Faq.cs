/*
 * Shows a fixed in-component list of question and answer pairs as an accordion where at most one
 * answer is open at a time. activeIndex holds the open entry's position. Each header button
 * captures its entry's index and calls ToggleActive on click, and the event callback's rerender
 * lets BuildRenderTree mark the matching card expanded and its body shown.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using ZENNOLOR.Homepage.Client.Services.Interfaces;
using ZENNOLOR.Homepage.Client.Shared;
using ZENNOLOR.Homepage.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ZENNOLOR.Homepage.Client.Pages
{
    [Route("/faq")]
    public class FAQ : ComponentBase
    {
        [CascadingParameter] 
        public MainLayout Layout { get; set; }

        [Inject] 
        private ILoadingScreenService _loadingScreen { get; set; }

        [Inject] 
        private HttpClient Http { get; set; }

        /// <summary>
        /// List order is both the display order and the index space for activeIndex, so inserting
        /// an entry at the front changes which entry starts open.
        /// </summary>
        private List<FAQEntry> _entries = new List<FAQEntry>()
        {
            new FAQEntry()
            {
                Question = "What is ZENNOLOR?",
                Answer = "ZENNOLOR is a global streaming network which focuses on delivering a low latency broadcast to VR platforms."
            },
            new FAQEntry()
            {
                Question = "How do I sign up to ZENNOLOR?",
                Answer = "Signing up to ZENNOLOR is easy, first join our Patreon over at https://patreon.com/streamnet, then press 'account' at the top right of the ZENNOLOR website and login."
            },
            new FAQEntry()
            {
                Question = "What services does ZENNOLOR offer?",
                Answer = "ZENNOLOR focuses on delivering low latency streaming but we also offer services such as static video hosting."
            },
            new FAQEntry()
            {
                Question = "Does ZENNOLOR have commerical options?",
                Answer = "ZENNOLOR does have commercial tools and services, please contact us at contact@streamnet.example for more information."
            }
        };

        protected override void OnInitialized()
        {
            // Done once on initialization, as on the other pages, so the shared layout is reset
            // and titled for this route.
            Layout.Reset();
            Layout.SetTitle("FAQ");
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "ZENNOLOR ~ FAQ")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n");
            builder.OpenElement(4, "section");
            builder.AddAttribute(5, "class", "content-section");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "container");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "row justify-content-center");
            builder.AddMarkupContent(10,
                "<div class=\"col-12\"><div class=\"section-title text-center\"><h6>GET ANSWER YOUR SUPPORT</h6>\r\n" +
                "                    <h2>Frequantly Asked Questions</h2></div></div>\r\n            ");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "col-lg-8");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "accordion");
            builder.AddAttribute(15, "role", "tablist");

            for (int i = 0; i < _entries.Count; i++)
            {
                var entry = _entries[i];
                // Copies the loop variable so that each click lambda keeps its own value.
                // Capturing i directly would leave all four buttons calling ToggleActive(4), the
                // value i has once the loop ends.
                int index = i;
                // With the default activeIndex of 0, the first pass marks the first entry active,
                // so it renders expanded on first load.
                bool isActive = i == activeIndex;

                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "card");
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "card-header");
                builder.AddAttribute(20, "role", "tab");
                builder.OpenElement(21, "button");
                // The expanded class on the open entry's button is the only per-entry difference
                // in the header; closed entries get an empty class.
                builder.AddAttribute(22, "class", isActive ? "expanded" : "");
                // An event callback created with this as receiver triggers a rerender after
                // ToggleActive returns, so the new activeIndex shows without an explicit
                // StateHasChanged.
                builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleActive(index)));
                builder.AddContent(24, entry.Question);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(25, "\r\n                            ");
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "id", "collapseOne");
                // Which answer is visible follows activeIndex through this class on every render:
                // show is added only for the active entry, and the others keep plain collapse.
                builder.AddAttribute(28, "class", "collapse " + (isActive ? "show" : ""));
                builder.AddAttribute(29, "role", "tabpanel");
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "card-body");
                builder.OpenElement(32, "p");
                builder.AddContent(33, entry.Answer);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Defaults to 0, so the first entry starts open. -1 means every entry is closed, since no
        /// list index can equal it.
        /// </summary>
        int activeIndex; 

        /// <summary>
        /// Clicking the open entry closes it; clicking any other entry opens that one instead. For
        /// example, with activeIndex 0, ToggleActive(0) gives -1, and ToggleActive(2) then gives 2.
        /// </summary>
        void ToggleActive(int index) => activeIndex = index == activeIndex ? -1 : index;

        private class FAQEntry
        {
            public string Question { get; set; }

            public string Answer { get; set; }
        }
    }
}
