/*
 * A full-page loading overlay. On initialization it registers itself with the loading-screen
 * service, which can then switch it on and off. SetLoading stores the flag, logs it, tells a
 * script through setLoadingState and re-renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Microsoft.Extensions.Logging;
using ZENNOLOR.Homepage.Client.Services.Interfaces;

namespace ZENNOLOR.Homepage.Client.Shared.Components
{
    public class PageSpinner : ComponentBase
    {
        private bool _isLoading;

        [Inject]
        private IJSRuntime JS { get; set; } = default!;

        [Inject]
        private ILoadingScreenService _loadingScreen { get; set; } = default!;

        [Inject]
        private ILogger<PageSpinner> _logger { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (_isLoading)
            {
                builder.AddMarkupContent(0, "<div class=\"preloader-background\"><div class=\"preloader-container\"><img class=\"preloader\" src=\"assets/gfx/spinner.svg\"></div></div>");
            }
        }

        [Parameter]
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (_isLoading != value)
                {
                    // Only real changes go through, so setting the same value again neither logs
                    // nor calls the script.
                    SetLoading(value);
                }
            }
        }

        public void SetLoading(bool isLoading)
        {
            _isLoading = isLoading;
            _logger.LogDebug($"Component {GetType()}: IsLoading={_isLoading}");
            // The returned task is not awaited, so the re-render below is requested without
            // waiting for the script to finish.
            JS.InvokeVoidAsync("setLoadingState", _isLoading);
            StateHasChanged();
        }

        protected override void OnInitialized()
        {
            _loadingScreen.RegisterSpinnerView(this);
        }
    }
}
