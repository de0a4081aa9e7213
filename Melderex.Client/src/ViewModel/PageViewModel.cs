/*
 * Abstract base for page view models; it adds nothing to ViewModelBase.
 */
using Unity;

namespace Melderex.Client.ViewModel
{
    public abstract class PageViewModel : ViewModelBase
    {
        protected PageViewModel(IUnityContainer unityContainer) : base(unityContainer)
        {
        }
    }
}
