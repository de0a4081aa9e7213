/*
 * Contract for view models. It covers property-change notification, activation state with its
 * change event, edit or display mode, and container-resolved services. It also covers requests to
 * show or hide views, signal busy state and validate entities.
 */
using System.ComponentModel;
using System.ServiceModel.DomainServices.Client;
using Melderex.Client.Services;
using Unity;

namespace Melderex.Client.ViewModel
{
    public interface IViewModel : INotifyPropertyChanged
    {
        event System.EventHandler ActiveStateChanged;
        IUnityContainer UnityContainer { get; }
        ICacheService Cache { get; }
        IUserService User { get; }
        bool IsActive { get; set; }
        Enums.ViewState ViewState { get; set; }
        void ShowBusyIndicator(bool isBusy);
        void ShowView(string viewName, string regionName);
        void HideViews(params string[] regionNames);
        bool Validate(params Entity[] entities);
    }
}
