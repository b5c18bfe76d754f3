using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;

namespace ZENNOLOR.Homepage.Tests
{
    /// <summary>
    /// The stand-in server in-process. Its prerendering calls the API through the test server, and
    /// contact messages go to a file of the test's own.
    /// </summary>
    public class StandIn : WebApplicationFactory<Program>
    {
        public string ContactFile { get; init; } = Path.Combine(Path.GetTempPath(), $"contact-{Guid.NewGuid()}.jsonl");

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.UseSetting("ContactMessagesFile", ContactFile);
            builder.ConfigureTestServices(services => services.AddScoped(_ => CreateClient()));
        }

        /// <summary>
        /// A browser's view of the client: the services its Program registers, with the HttpClient
        /// given (one of the stand-in's, or one that fails), and JS calls recorded.
        /// </summary>
        public static BunitContext Browser(HttpClient http)
        {
            // The first requests to the stand-in can take more than bUnit's default second.
            BunitContext.DefaultWaitTimeout = TimeSpan.FromSeconds(10);
            var ctx = new BunitContext();
            ctx.JSInterop.Mode = JSRuntimeMode.Loose;
            Client.Program.AddServices(ctx.Services, "http://localhost/");
            ctx.Services.AddSingleton(http);
            return ctx;
        }

        /// <summary>
        /// Nothing listens on this port, so every request through it fails.
        /// </summary>
        public static HttpClient Unreachable() => new() { BaseAddress = new Uri("http://127.0.0.1:9/") };

        /// <summary>
        /// A page as the router hands it to a layout's Body.
        /// </summary>
        public static RenderFragment Page<TPage>(params (string Name, object? Value)[] parameters) where TPage : IComponent => builder =>
        {
            builder.OpenComponent<TPage>(0);
            foreach (var (name, value) in parameters)
            {
                builder.AddComponentParameter(1, name, value);
            }
            builder.CloseComponent();
        };
    }
}
