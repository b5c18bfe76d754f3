/*
 * Holds the most recently registered spinner and forwards loading flags to it; calls made before
 * any spinner registers are dropped.
 */
using ZENNOLOR.Homepage.Client.Services.Interfaces;
using ZENNOLOR.Homepage.Client.Shared.Components;

namespace ZENNOLOR.Homepage.Client.Services
{
    public class LoadingScreenService : ILoadingScreenService
    {
        private PageSpinner? _spinner;

        public void RegisterSpinnerView(PageSpinner spinner)
        {
            // A replacing spinner takes over the previous one's loading state, so an in-progress
            // load stays visible.
            if (_spinner is not null)
            {
                spinner.IsLoading = _spinner.IsLoading;
            }

            _spinner = spinner;
        }

        public void SetLoading(bool isLoading)
        {
            if (_spinner is not null)
            {
                _spinner.IsLoading = isLoading;
            }
        }
    }
}
