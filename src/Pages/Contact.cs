/*
 * Renders the contact page: fixed mailto contact boxes, a status alert and an EditForm bound to
 * one ContactFormMessageDto. Each input writes straight into _model through its ValueChanged
 * callback, and DataAnnotationsValidator checks the model when the form is submitted.
 * SubmitContactForm posts the model as JSON, records the outcome in the nullable _submitState and
 * requests a rerender, so BuildRenderTree can show the matching alert. OnInitialized dereferences
 * the cascaded Layout, so the component throws if no ancestor cascades a MainLayout.
 */
using System;
using System.Linq.Expressions;
using System.Net.Http;
using ZENNOLOR.Homepage.Client.Services.Interfaces;
using ZENNOLOR.Homepage.Client.Shared;
using ZENNOLOR.Homepage.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Json;

namespace ZENNOLOR.Homepage.Client.Pages
{
    [Route("/contact")]
    public class Contact : ComponentBase
    {
        /// <summary>
        /// Supplied by an enclosing component as a cascading value rather than set by a caller; it
        /// is null unless an ancestor cascades a MainLayout.
        /// </summary>
        [CascadingParameter]
        public MainLayout Layout { get; set; }

        [Inject]
        private ILoadingScreenService _loadingScreen { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        /// <summary>
        /// Three states: null until a validated submit has finished (no alert), true after a 2xx
        /// response, and false after any other status or a thrown request. Nothing resets it to
        /// null, so the last alert stays until the component is recreated.
        /// </summary>
        private bool? _submitState;

        /// <summary>
        /// The one object every input writes into and the one that gets posted. After a successful
        /// send it is replaced by a fresh instance, and because each Value attribute reads from
        /// _model, the inputs render empty afterwards.
        /// </summary>
        private ContactFormMessageDto _model = new ContactFormMessageDto();

        /// <summary>
        /// Runs once per component instance, so the layout is reset and titled on arrival, not on
        /// every rerender.
        /// </summary>
        protected override void OnInitialized()
        {
            Layout.Reset();
            Layout.SetTitle("Contact us");
        }

        /// <summary>
        /// Each integer passed to the builder is a sequence number naming a fixed source position.
        /// The renderer compares these between renders to diff trees, so they must stay constant
        /// per position and increase in source order, including inside branches and loops.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            // PageTitle sets the browser document title, which is separate from the heading text
            // passed to the layout in OnInitialized.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "ZENNOLOR ~ Contact")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n");
            // Emitted as a single raw markup frame, so the renderer treats the whole static block
            // as one unit instead of diffing its elements.
            builder.AddMarkupContent(4,
                "<section class=\"content-section\"><div class=\"container\"><div class=\"row justify-content-center\">" +
                "<div class=\"col-12\"><div class=\"section-title text-center\"><h6>CONNECT WITH US</h6>\r\n                    <h2>Get in Touch</h2></div></div>\r\n" +
                "            <div class=\"col-lg-3\"><div class=\"contact-box\"><h5>ABUSE</h5>\r\n                    <p><a href=\"mailto:abuse@streamnet.example\">abuse@streamnet.example</a></p></div></div>\r\n" +
                "            <div class=\"col-lg-3\"><div class=\"contact-box\"><h5>PRIVACY</h5>\r\n                    <p><a href=\"mailto:privacy@streamnet.example\">privacy@streamnet.example</a></p></div></div>\r\n" +
                "            <div class=\"col-lg-3\"><div class=\"contact-box\"><h5>TAKEDOWNS</h5>\r\n                    <p><a href=\"mailto:takedown@streamnet.example\">takedown@streamnet.example</a></p></div></div>\r\n" +
                "            <div class=\"col-lg-3\"><div class=\"contact-box\"><h5>WRITE TO US</h5>\r\n                    <p><a href=\"mailto:contact@streamnet.example\">contact@streamnet.example</a></p></div></div>" +
                "</div></div></section>\r\n\r\n\r\n");

            builder.OpenElement(5, "section");
            builder.AddAttribute(6, "class", "content-section");
            builder.AddAttribute(7, "style", "background-color:#f7f7f7");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "container");
            builder.AddMarkupContent(10,
                "<div class=\"row justify-content-center\"><div class=\"col-12\"><div class=\"section-title text-center\"><h6>CONTACT FORM</h6>\r\n" +
                "                    <h2>Say Hello</h2></div></div></div>\r\n\r\n        ");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "row justify-content-center");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "col-lg-6");
            // A submit that fails validation does not touch _submitState, so only the field
            // messages change and any earlier alert stays as it was.
            if (_submitState.HasValue)
            {
                if (_submitState.Value)
                {
                    // The two branches use different sequence numbers (15 and 16), so the renderer
                    // sees a switch from success to failure as a replaced frame, not as the same
                    // frame with new text.
                    builder.AddMarkupContent(15, "<div class=\"alert alert-success\">Message has been sent!</div>");
                }
                else
                {
                    builder.AddMarkupContent(16, "<div class=\"alert alert-danger\">Failed to send message!</div>");
                }
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(17, "\r\n\r\n        ");

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "row justify-content-center");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col-lg-6");
            // EditForm builds its EditContext from Model. When _model is replaced after a
            // successful send, the new reference makes the form build a new context, which also
            // drops the old validation state.
            builder.OpenComponent<EditForm>(22);
            builder.AddAttribute(23, "Model", _model);
            // OnSubmit fires for every submit, valid or not, so the handler has to call Validate
            // itself. OnValidSubmit would skip invalid submits on its own.
            builder.AddAttribute(24, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitContactForm));
            // The fragment is invoked again on each render, so the Value attributes inside it
            // always read the current _model, including a fresh one after a reset.
            builder.AddAttribute(25, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                // Attaches to the cascaded EditContext, so Validate and the ValidationMessage
                // components use whatever data-annotation attributes the model's properties carry.
                form.OpenComponent<DataAnnotationsValidator>(26);
                form.CloseComponent();
                form.AddMarkupContent(27, "\r\n                    ");
                form.OpenElement(28, "div");
                form.AddAttribute(29, "class", "contact-form");

                form.OpenElement(30, "div");
                form.AddAttribute(31, "class", "form-group");
                form.OpenComponent<InputText>(32);
                form.AddAttribute(33, "type", "text");
                form.AddAttribute(34, "placeholder", "Your name");
                // Value, ValueChanged and ValueExpression together form a hand-written two-way
                // binding. ValueExpression tells the input which field it edits, so validation
                // results can be matched to it, and input components throw if it is missing.
                form.AddAttribute(35, "Value", _model.Name);
                form.AddAttribute(36, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _model.Name = value));
                form.AddAttribute(37, "ValueExpression", (Expression<Func<string>>)(() => _model.Name));
                form.CloseComponent();
                form.AddMarkupContent(38, "\r\n                            ");
                form.OpenComponent<ValidationMessage<string>>(39);
                // The expression must name the same member as the input's ValueExpression;
                // otherwise messages for Name would not show up here.
                form.AddAttribute(40, "For", (Expression<Func<string>>)(() => _model.Name));
                form.CloseComponent();
                form.CloseElement();
                form.AddMarkupContent(41, "\r\n                        ");

                form.OpenElement(42, "div");
                form.AddAttribute(43, "class", "form-group");
                form.OpenComponent<InputText>(44);
                // This only changes the browser's input element; the bound value is still a plain
                // string that goes through the model's validation.
                form.AddAttribute(45, "type", "email");
                form.AddAttribute(46, "placeholder", "Your e-mail");
                form.AddAttribute(47, "Value", _model.Email);
                form.AddAttribute(48, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _model.Email = value));
                form.AddAttribute(49, "ValueExpression", (Expression<Func<string>>)(() => _model.Email));
                form.CloseComponent();
                form.AddMarkupContent(50, "\r\n                            ");
                form.OpenComponent<ValidationMessage<string>>(51);
                form.AddAttribute(52, "For", (Expression<Func<string>>)(() => _model.Email));
                form.CloseComponent();
                form.CloseElement();
                form.AddMarkupContent(53, "\r\n                        ");

                form.OpenElement(54, "div");
                form.AddAttribute(55, "class", "form-group");
                // The generic argument makes InputSelect parse the chosen option's value back into
                // a ContactFormMessageType before calling ValueChanged.
                form.OpenComponent<InputSelect<ContactFormMessageType>>(56);
                form.AddAttribute(57, "Value", _model.Type);
                form.AddAttribute(58, "ValueChanged", EventCallback.Factory.Create<ContactFormMessageType>(this, value => _model.Type = value));
                form.AddAttribute(59, "ValueExpression", (Expression<Func<ContactFormMessageType>>)(() => _model.Type));
                form.AddAttribute(60, "ChildContent", (RenderFragment)(options =>
                {
                    options.OpenElement(61, "option");
                    options.AddAttribute(62, "value", ContactFormMessageType.None);
                    // Disabled, selected and hidden make None a prompt that shows first but cannot
                    // be chosen again from the list. Whether a submit with None is rejected
                    // depends on the model's validation, not on this markup.
                    options.AddAttribute(63, "disabled");
                    options.AddAttribute(64, "selected");
                    options.AddAttribute(65, "hidden");
                    options.AddContent(66, "Select your subject");
                    options.CloseElement();
                    options.AddMarkupContent(67, "\r\n                                ");
                    options.OpenElement(68, "option");
                    options.AddAttribute(69, "value", ContactFormMessageType.Abuse);
                    options.AddContent(70, "Abuse");
                    options.CloseElement();
                    options.AddMarkupContent(71, "\r\n                                ");
                    options.OpenElement(72, "option");
                    options.AddAttribute(73, "value", ContactFormMessageType.Privacy);
                    options.AddContent(74, "Privacy");
                    options.CloseElement();
                    options.AddMarkupContent(75, "\r\n                                ");
                    options.OpenElement(76, "option");
                    options.AddAttribute(77, "value", ContactFormMessageType.Takedown);
                    options.AddContent(78, "Takedowns");
                    options.CloseElement();
                    options.AddMarkupContent(79, "\r\n                                ");
                    options.OpenElement(80, "option");
                    options.AddAttribute(81, "value", ContactFormMessageType.Other);
                    options.AddContent(82, "Other");
                    options.CloseElement();
                }));
                form.CloseComponent();
                form.AddMarkupContent(83, "\r\n                            ");
                form.OpenComponent<ValidationMessage<ContactFormMessageType>>(84);
                form.AddAttribute(85, "For", (Expression<Func<ContactFormMessageType>>)(() => _model.Type));
                form.CloseComponent();
                form.CloseElement();
                form.AddMarkupContent(86, "\r\n                        ");

                form.OpenElement(87, "div");
                form.AddAttribute(88, "class", "form-group");
                form.OpenComponent<InputTextArea>(89);
                form.AddAttribute(90, "placeholder", "Your message");
                form.AddAttribute(91, "Value", _model.MessageBody);
                form.AddAttribute(92, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _model.MessageBody = value));
                form.AddAttribute(93, "ValueExpression", (Expression<Func<string>>)(() => _model.MessageBody));
                form.CloseComponent();
                form.AddMarkupContent(94, "\r\n                            ");
                form.OpenComponent<ValidationMessage<string>>(95);
                form.AddAttribute(96, "For", (Expression<Func<string>>)(() => _model.MessageBody));
                form.CloseComponent();
                form.CloseElement();
                form.AddMarkupContent(97, "\r\n                        ");

                // A plain submit input: clicking it submits the enclosing form element, and that
                // submit reaches EditForm and then OnSubmit.
                form.AddMarkupContent(98, "<div class=\"form-group\"><input type=\"submit\" value=\"SUBMIT\"></div>");
                form.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// async void because it is passed as a plain handler. Nothing awaits it, so a failed
        /// request is caught here and shown as the failure alert.
        /// </summary>
        private async void SubmitContactForm(EditContext context)
        {
            // Validate runs every registered validator and returns false if any message results.
            // In that case nothing is sent, and control goes straight to the rerender.
            if (context.Validate())
            {
                try
                {
                    // The path is resolved against the injected HttpClient's BaseAddress, and
                    // _model is serialized to JSON as the request body.
                    var response = await Http.PostAsJsonAsync<ContactFormMessageDto>("/api/contact", _model);
                    // IsSuccessStatusCode is true only for 200 to 299. For example, 201 stores
                    // true, while 400 or 500 stores false and keeps the form contents.
                    _submitState = response.IsSuccessStatusCode; 

                    if(_submitState == true)
                    {
                        // Only a successful send clears the form; after a failure the user's input
                        // stays in place so they can resubmit it.
                        _model = new ContactFormMessageDto(); 
                    }
                }
                catch
                {
                    // A request that fails outright counts as failure too, and the form keeps its
                    // contents.
                    _submitState = false;
                }
            }

            // Required because the handler is async void. The callback's automatic rerender
            // happens when the method returns at its first await, before the response arrives, so
            // without this call the alert would not appear until some later event.
            this.StateHasChanged();
        }
    }
}
