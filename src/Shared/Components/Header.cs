/*
 * Renders the site header twice: a mobile menu and a desktop navbar. Each carries the same four
 * NavLinks (home, blog, policies and contact) plus an external account link. The navbar also has a
 * logo link to the home page and a hamburger button. The component keeps no state of its own. The
 * button's click is passed through IJSRuntime to a script function that toggles the menu, so
 * opening and closing happens outside the render tree. Markup with nothing dynamic is added as
 * literal strings.
 */
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Web;

namespace ZENNOLOR.Homepage.Client.Shared.Components
{
    /// <summary>
    /// Has no parameters and no fields that change; every render produces the same tree.
    /// </summary>
    public class Header : ComponentBase
    {
        [Inject]
        private IJSRuntime JSR { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The mobile list matches the desktop list below entry for entry, but the two are
            // built separately.
            builder.OpenElement(0, "nav");
            builder.AddAttribute(1, "class", "mobile-menu");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "inner");
            // The account link leaves the site, so it is a plain anchor and not a NavLink.
            builder.AddMarkupContent(4, "<a href=\"https://panel.example/\" class=\"button-account\"><i class=\"lni lni-user\"></i> ACCOUNT</a>\r\n        ");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "site-menu");
            builder.OpenElement(7, "ul");

            builder.OpenElement(8, "li");
            builder.OpenComponent<NavLink>(9);
            builder.AddComponentParameter(10, "href", "/");
            // NavLink adds its active class when the current URL matches href. The default match
            // rule is a prefix, which "/" matches everywhere: All keeps HOME to the home page.
            builder.AddComponentParameter(75, "Match", NavLinkMatch.All);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(child => child.AddContent(12, "HOME")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(13, "\r\n                ");

            builder.OpenElement(14, "li");
            builder.OpenComponent<NavLink>(15);
            // /blog uses the default prefix match, so BLOG is also marked active on the /blog/{id}
            // post pages.
            builder.AddComponentParameter(16, "href", "/blog");
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(child => child.AddContent(18, "BLOG")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(19, "\r\n                ");

            builder.OpenElement(20, "li");
            builder.OpenComponent<NavLink>(21);
            builder.AddComponentParameter(22, "href", "/policies");
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(child => child.AddContent(24, "POLICIES")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(25, "\r\n                ");

            builder.OpenElement(26, "li");
            builder.OpenComponent<NavLink>(27);
            builder.AddComponentParameter(28, "href", "/contact");
            builder.AddAttribute(29, "ChildContent", (RenderFragment)(child => child.AddContent(30, "CONTACT")));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(31, "\r\n\r\n");

            builder.OpenElement(32, "nav");
            builder.AddAttribute(33, "class", "navbar");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "logo");
            // The logo link to "/" sets no Match, so under the prefix rule it counts as active on
            // every page.
            builder.OpenComponent<NavLink>(36);
            builder.AddComponentParameter(37, "href", "/");
            builder.AddAttribute(38, "ChildContent", (RenderFragment)(child => child.AddMarkupContent(39, "<img src=\"./assets/gfx/logo_white.svg\" alt=\"logo\">")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(40, "\r\n    ");

            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "site-menu");
            builder.OpenElement(43, "ul");

            builder.OpenElement(44, "li");
            builder.OpenComponent<NavLink>(45);
            builder.AddComponentParameter(46, "href", "/");
            // As in the mobile menu, All limits HOME's active state to the home page itself.
            builder.AddComponentParameter(76, "Match", NavLinkMatch.All);
            builder.AddAttribute(47, "ChildContent", (RenderFragment)(child => child.AddContent(48, "HOME")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(49, "\r\n            ");

            builder.OpenElement(50, "li");
            builder.OpenComponent<NavLink>(51);
            builder.AddComponentParameter(52, "href", "/blog");
            builder.AddAttribute(53, "ChildContent", (RenderFragment)(child => child.AddContent(54, "BLOG")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(55, "\r\n            ");

            builder.OpenElement(56, "li");
            builder.OpenComponent<NavLink>(57);
            builder.AddComponentParameter(58, "href", "/policies");
            builder.AddAttribute(59, "ChildContent", (RenderFragment)(child => child.AddContent(60, "POLICIES")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(61, "\r\n            ");

            builder.OpenElement(62, "li");
            builder.OpenComponent<NavLink>(63);
            builder.AddComponentParameter(64, "href", "/contact");
            builder.AddAttribute(65, "ChildContent", (RenderFragment)(child => child.AddContent(66, "CONTACT")));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(67, "\r\n    ");
            // The desktop account link, again a literal anchor with no active-state handling.
            builder.AddMarkupContent(68, "<div class=\"user-menu\"><div class=\"navbar-account\"><a href=\"https://panel.example/\">\r\n                ACCOUNT <i class=\"lni lni-user\"></i></a></div></div>\r\n\r\n    ");

            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", "hamburger-menu");
            builder.OpenElement(71, "button");
            builder.AddAttribute(72, "class", "hamburger");
            // The callback is bound to this component, so a click runs ToggleHamburgerMenu and
            // then re-renders the component. Because the tree is static, that render yields no
            // changes.
            builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleHamburgerMenu));
            // The icon is drawn inline as three paths; the classes line1 to line3 let the styles
            // address each stroke separately.
            builder.AddMarkupContent(74, "<svg width=\"45\" height=\"45\" viewBox=\"0 0 100 100\"><path class=\"line line1\" d=\"M 20,29.000046 H 80.000231 C 80.000231,29.000046 94.498839,28.817352 94.532987,66.711331 94.543142,77.980673 90.966081,81.670246 85.259173,81.668997 79.552261,81.667751 75.000211,74.999942 75.000211,74.999942 L 25.000021,25.000058\"></path>\r\n                <path class=\"line line2\" d=\"M 20,50 H 80\"></path>\r\n                <path class=\"line line3\" d=\"M 20,70.999954 H 80.000231 C 80.000231,70.999954 94.498839,71.182648 94.532987,33.288669 94.543142,22.019327 90.966081,18.329754 85.259173,18.331003 79.552261,18.332249 75.000211,25.000058 75.000211,25.000058 L 25.000021,74.999942\"></path></svg>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private async Task ToggleHamburgerMenu()
        {
            // Calls a global script function with no arguments and waits for it. If no such
            // function exists, the awaited call throws a JSException.
            await JSR.InvokeVoidAsync("hamburgerMenuToggle");
        }
    }
}
