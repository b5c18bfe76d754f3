/*
 * Lets pages switch a shared page spinner on or off once its view has registered.
 */
using ZENNOLOR.Homepage.Client.Shared.Components;

namespace ZENNOLOR.Homepage.Client.Services.Interfaces
{
    public interface ILoadingScreenService
    {
        public void SetLoading(bool isLoading);
        
        public void RegisterSpinnerView(PageSpinner spinner);
    }
}
