/*
 * Shows a print document in a web view and mirrors a shared singleton toolbar list into this
 * page's toolbar. The page's print item is added to that shared list on appearing and removed on
 * disappearing. While the page is visible, each change to the list rebuilds the page toolbar on
 * the main thread. Clicking print hands the page's WebView to the IPrint dependency service, if
 * one is registered.
 */
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.Common;
using PriteDor.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Common
{
	//
	// Zusammenfassung:
	//     Xaml-basierte Seite.
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WebViewPrintPage : ContentPage
	{
		public IPrintDocumentWebView ViewModel { get; }

		public WebViewPrintPage(IPrintDocumentWebView document)
		{
			BindingContext = ViewModel = document;

			InitializeComponent();

			// ToolbarItems setzen
			var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
			foreach (var t in toolbarItemsViewModel.ToolbarItems)
			{
				ToolbarItems.Add(t);
			}
			// Rebuilds the whole toolbar from the shared list instead of applying the single
			// change, and does nothing while the page is hidden.
			toolbarItemsViewModel.ToolbarItems.CollectionChanged += (sender, e) =>
			{
				if (IsVisible)
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						ToolbarItems.Clear();
						foreach (var t in toolbarItemsViewModel.ToolbarItems)
						{
							ToolbarItems.Add(t);
						}
					});
				}
			};

			#region Toolbar

			// Drucken
			ToolbarItemPrint = new ToolbarItem()
			{
				Text = Translation.GetTranslation("toolbar.print"),
				IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "print", BrilaTor.Enums.eIconColor.white),
			};
			ToolbarItemPrint.Clicked += async (sender1, e1) =>
			{
				// Drucken
				var service = DependencyService.Get<IPrint>();
				// If no IPrint implementation is registered, the click does nothing.
				if (service != null)
				{
					await service.PrintWebView(WebView);
				}

			};

			// Zurück-Button ausblenden
			if (Device.RuntimePlatform == Device.Android)
			{
				NavigationPage.SetHasBackButton(this, false);
			}

			#endregion

		}

		#region Toolbar

		public ToolbarItem ToolbarItemPrint { get; private set; }

		#endregion

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// ToolbarItems setzen
			var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
			// Adding to the list fires the CollectionChanged handler, which then puts the print
			// item into this page's toolbar.
			toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemPrint);

			// Ladenblase entfernen
			Device.BeginInvokeOnMainThread(delegate
			{
				BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
			});
		}

		protected override void OnDisappearing()
		{
			// ToolbarItems setzen
			var toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
			// Takes the print item out of the shared list, so other pages that mirror that list
			// stop showing it.
			toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemPrint);

			base.OnDisappearing();
		}
	}
}
