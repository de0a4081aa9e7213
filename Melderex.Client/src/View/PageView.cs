/*
 * A view that, when it becomes active with a Title set, adds a breadcrumb on its PageViewModel and
 * scrolls every nested ScrollViewer back to the top-left. Activation arrives through ViewBase's
 * IsActiveChanged, which only the constructor taking a view model subscribes to.
 */
using System;
using Melderex.Client.Extensions;
using Melderex.Client.ViewModel;

namespace Melderex.Client.View
{
	public class PageView : ViewBase
	{
		#region Properties (2)

		public string Title { get; set; }

		public string BreadcrumbIcon { get; set; }

		#endregion Properties

		/// <summary>
		/// To resolve this <see cref="PageView"/> through <see cref="Unity.IUnityContainer"/> add resolution code in you module class.
		/// </summary>
		public PageView() { }

		public PageView(IViewModel viewModel)
			:base(viewModel)
		{
			DataContext = viewModel;
		}

		protected override void OnActiveStateChanged(object sender, EventArgs e)
		{
			base.OnActiveStateChanged(sender, e);
			if(!IsActive || Title == null) return;

			UpdateBreadcrumbs();
			ResetScrollViewers();
		}

		private void UpdateBreadcrumbs()
		{
			// Strips the last four characters of the type name; for example, "OrdersView" becomes
			// "Orders".
			var areaName = GetType().Name.Substring(0, GetType().Name.Length - 4);

			((PageViewModel)DataContext).AddBreadcrumb(areaName, Title, BreadcrumbIcon);
		}

		private void ResetScrollViewers()
		{
			var scrollViewers = this.GetChildren<System.Windows.Controls.ScrollViewer>();
			foreach(var viewer in scrollViewers)
			{
				viewer.ScrollToVerticalOffset(0);
				viewer.ScrollToHorizontalOffset(0);
			}
		}
	}
}
