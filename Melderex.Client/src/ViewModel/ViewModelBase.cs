/*
 * Base view model that reaches the rest of the shell only through the Unity container. Services
 * are resolved on each access. UI requests are published as aggregator events: showing views, busy
 * state, messages, validation failures and breadcrumb changes. Turning active raises
 * ActiveStateChanged and announces a view name derived from the class name. ShowView first checks
 * the user's roles and publishes the request only if access is allowed. Subclasses hook activation
 * and save completion through the two virtual handlers wired in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Text;
using Melderex.Client.Security;
using Melderex.Client.Services;
using Melderex.Client.View;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Composite.Regions;
using Unity;
using System.ComponentModel;
using System.ServiceModel.DomainServices.Client;
using System.ServiceModel.DomainServices.Client.ApplicationServices;
using Melderex.Client.Events;
using Microsoft.Practices.Composite.Events;

namespace Melderex.Client.ViewModel
{
    public abstract class ViewModelBase : IViewModel
    {
        public event EventHandler ActiveStateChanged;

        private bool _isActive;
        public virtual IUnityContainer UnityContainer { get; private set; }

        /// <summary>
        /// Resolved from the container on every read rather than cached, so whatever registration
        /// is in force at that moment is used.
        /// </summary>
        public ICacheService Cache
        {
            get { return UnityContainer.Resolve<ICacheService>(); }
        }

        public IUserService User
        {
            get { return UnityContainer.Resolve<IUserService>(); }
        }

        public AuthenticationService Authentication
        {
            get { return UnityContainer.Resolve<AuthenticationService>(); }
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // Setting the same value does nothing, so the event and the activation broadcast
                // fire only on real changes.
                if (value == _isActive) return;
                _isActive = value;
                if (ActiveStateChanged != null)
                    ActiveStateChanged(this, new EventArgs());

                if (!IsActive) return;

                var viewModelName = GetType().Name;
                // Cuts the type name at its last "ViewModel", so CustomerListViewModel gives
                // CustomerList, which is the name subscribers receive.
                var viewName = viewModelName.Remove(viewModelName.LastIndexOf("ViewModel"));
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ViewActivatedEvent>().Publish(viewName);
            }
        }

        public Enums.ViewState ViewState { get; set; }

        public GroupOperation SaveOperation { get; set; }

        protected ViewModelBase(IUnityContainer unityContainer)
        {
            UnityContainer = unityContainer;
            // This handler is subscribed first, so the overridable method runs before any handler
            // added later.
            ActiveStateChanged += OnActiveStateChanged;

            SaveOperation = new GroupOperation();
            // OnSaveOperationComplete is wired once here, and subclasses override it instead of
            // subscribing themselves.
            SaveOperation.OperationComplete += OnSaveOperationComplete;
        }

        protected virtual void OnActiveStateChanged(object sender, EventArgs e)
        {}

        protected virtual void OnSaveOperationComplete(object sender, EventArgs e)
        {}

        public virtual void ShowBusyIndicator(bool isBusy)
        {
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowBusyIndicatorEvent>().Publish(isBusy);
        }


        public virtual void ShowView(string viewName, string regionName)
        {
            // No module name is given, so the request carries null in its middle slot.
            ShowView(viewName, null, regionName);
        }

        public virtual void ShowView(string viewName, string moduleName, string regionName)
        {
            // The permission answer arrives through the callback, so the show request is published
            // later. Nothing is published when access is denied.
            Security.Security.HasPermission(User.Roles, viewName, allowed =>
            {
                if (!allowed)
                {
                    ShowMessage(Enums.MessageType.PageAccessPermissionDenied);
                    return;
                }
                // The payload order is view, module, region, and subscribers read it by position.
                UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowViewRequestEvent>().Publish(
                    new[] {
                    viewName,
                    moduleName,
                    regionName                
                });
            });
        }

        public void HideViews(params string[] regionNames)
        {
            foreach (var regionName in regionNames)
            {
                // Looks up the region by name. Views in it are cast to IView below, so each view
                // must implement IView.
                var region = UnityContainer.Resolve<IRegionManager>().Regions[regionName];
                foreach (var view in region.Views.Where(v => ((IView)v).IsActive))
                {
                    region.Deactivate(view);
                }
            }
        }

        public bool Validate(params Entity[] entities)
        {
            // Validates all properties of each entity and flattens every failure into one list.
            // Entities that pass add nothing, and with no entities the list is empty and the
            // method returns true.
            var errors = (from entity in entities
                          select new
                          {
                              entity,
                              list = new List<ValidationResult>()
                          } into validation
                          where !Validator.TryValidateObject(validation.entity, new ValidationContext(validation.entity, null, null), validation.list, true)
                          from result in validation.list
                          select result).ToList();

            //if no errors, great! move on
            if (errors.Count == 0) { return true; }

            // Builds one line per error, each starting with a tab and a bullet. Two failures give
            // two bulleted lines in a single ValidationFailedEvent message.
            var sb = new StringBuilder();
            foreach (var error in errors)
            {
                sb.AppendLine("\t•" + error.ErrorMessage);
            }

            UnityContainer.Resolve<IEventAggregator>().GetEvent<ValidationFailedEvent>().Publish(sb.ToString());
            return false;
        }

        public void ShowMessage(string message, params object[] args)
        {
            // The message is formatted with args before publishing. The payload is the Custom type
            // followed by the text.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<MessageEvent>().Publish(
                new object[] {
                Enums.MessageType.Custom,
                string.Format(message, args)
                });
        }

        public void ShowMessage(Enums.MessageType messageType)
        {
            // The payload holds only the message type, with no text, unlike the custom overload.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<MessageEvent>().Publish(
                new object[] { messageType });
        }

        public void ShowValidationError(string message)
        {
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ValidationFailedEvent>().Publish(message);
        }

        public virtual void AddBreadcrumb(string view, string title, string icon)
        {
            // Breadcrumb updates share one event and differ only by payload: three items here, one
            // item when trimming and null when clearing.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdateBreadcrumbsEvent>()
                .Publish(new[]
                {
                    view,
                    title,
                    icon
                });
        }

        public virtual void TrimBreadcrumbs(string view)
        {
            UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdateBreadcrumbsEvent>()
                .Publish(new[]
                {
                    view
                });
        }

        public virtual void ClearBreadcrumbs()
        {
            UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdateBreadcrumbsEvent>()
                .Publish(null);
        }

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name and does nothing when no one is subscribed.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
