using System;
using System.Windows.Controls;
using static Melderex.Client.Enums;
using Microsoft.Practices.Composite;
using Melderex.Client.ViewModel;

namespace Melderex.Client.View
{
	public class ViewBase : UserControl, IView, IActiveAware
	{
		#region Fields (2)

		private bool _isActive;

		/// <summary>
		/// The empty handler lets the event be raised without a null check.
		/// </summary>
		public event EventHandler IsActiveChanged = delegate { };

		#endregion Fields

		#region Constructors (2)

		/// <summary>
		/// Nescessary for XAML compilation.
		/// </summary>
		public ViewBase() {}

		/// <summary>
		/// Only this constructor wires activation handling; views built with the parameterless
		/// constructor get no OnActiveStateChanged callbacks.
		/// </summary>
		public ViewBase(IViewModel viewModel)
		{
			DataContext = viewModel;

			// setup activation handling
			IsActiveChanged += OnActiveStateChanged;
		}

		#endregion Constructors

		#region Properties (1)

		public bool IsActive
		{
			get { return _isActive; }
			// The event fires on every assignment, even when the value is unchanged.
			set {
				_isActive = value;

				IsActiveChanged(this, EventArgs.Empty);

				// The view model's state follows the type name: classes ending in "EditView" get
				// Edit, all others Display. DataContext must implement IViewModel.
				if(DataContext == null) return;

				((IViewModel)DataContext).ViewState = GetType().Name.EndsWith("EditView") ? ViewState.Edit : ViewState.Display;
				((IViewModel)DataContext).IsActive = value;
			}
		}

		#endregion Properties

		#region Methods (1)

		/// <summary>
		/// If using Prism do not rely on this event to know when a view is activated via
		/// a region, as the IRegion.DeactivateView() method will be used to transition to 
		/// a new view resulting in the OnViewActivated being called even when moving away
		/// from the view. Therefore, check the views VisibilityProperty to determine
		/// whether actual activation or deactivation occurred.
		/// </summary>
		protected virtual void OnActiveStateChanged(object sender, EventArgs e) { }

		#endregion Methods
	}
}
