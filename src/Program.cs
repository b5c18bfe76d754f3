/*
 * Starts the WebAssembly client: Main builds the default host, registers services through
 * AddServices with the page's base address as the root for API requests, and runs until the app
 * ends.
 */
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using ZENNOLOR.Homepage.Client.Services;
using ZENNOLOR.Homepage.Client.Services.Interfaces;

namespace ZENNOLOR.Homepage.Client
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            AddServices(builder.Services, builder.HostEnvironment.BaseAddress);
            await builder.Build().RunAsync();
        }

        /// <summary>
        /// The server calls this too, so the pages it prerenders get the same services.
        /// </summary>
        public static void AddServices(IServiceCollection services, string baseAddress)
        {
            // Scoped, so each scope gets its own client, and relative request paths resolve
            // against baseAddress.
            services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(baseAddress) });
            services.AddScoped<ILoadingScreenService, LoadingScreenService>();
        }
    }
}
