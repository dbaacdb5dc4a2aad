/*
 * Shows a configuration page for an object handed to the constructor, with a new
 * BasicConfigurationViewModel as its binding context. The page's toolbar mirrors the shared list
 * from ToolbarItemsViewModel.GetInstance(). It is rebuilt through one stored handler that
 * OnAppearing subscribes and OnDisappearing unsubscribes. For a BaseDecoder, appearing switches
 * the command station to programming-track power and may add a store button to the shared list;
 * disappearing undoes both.
 */
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PriteDor.Models;
using PriteDor.Models.Implementions;
using PriteDor.ViewModels;
using PriteDor.ViewModels.CV;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;

namespace PriteDor.Views.CV
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BasicConfigurationPage : ContentPage
	{
		public BasicConfigurationViewModel ViewModel { get; private set; }

		/// <summary>
		/// Created once per page, so OnDisappearing removes the same instance that OnAppearing
		/// added.
		/// </summary>
		public ToolbarItem ToolbarItemStoreConfiguration;
		/// <summary>
		/// Kept in a field so the same delegate instance can be detached in OnDisappearing.
		/// </summary>
		private NotifyCollectionChangedEventHandler toolbarItemsChangedHandler;
		public BasicConfigurationPage(object currentObject)
		{
			BindingContext = ViewModel = new BasicConfigurationViewModel(currentObject);

			InitializeComponent();

			if (Device.RuntimePlatform == Device.Android)
				NavigationPage.SetHasBackButton(this, false);

			ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
			foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
			{
				ToolbarItems.Add(toolbarItem);
			}

			// Copies the whole shared list instead of reading e, so a null e works; does nothing
			// while the page is invisible.
			toolbarItemsChangedHandler = (sender, e) => 
				{
					if (IsVisible)
					{
						ToolbarItems.Clear();
						foreach (ToolbarItem toolbarItem in toolbarItemsViewModel.ToolbarItems)
						{
							ToolbarItems.Add(toolbarItem);
						}
					}
				};

			ToolbarItemStoreConfiguration = new ToolbarItem()
			{
				Text = Translation.GetTranslation("toolbar.saveLoco", false),
				IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.maps, "train", eIconColor.black)
			};
			ToolbarItemStoreConfiguration.Clicked += (sender1, e1) => 
				{
					ViewModel.StoreConfigurationCommand.Execute(true);
				};
		}

		protected override void OnAppearing()
		{
			if (ViewModel.CurrentObject is BaseDecoder)
				(ViewModel.CurrentObject as BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)eCommandStationPowerMode.TrackDigitalProg;

			base.OnAppearing();

			ToolbarItemsViewModel toolbarItemsViewModel = ToolbarItemsViewModel.GetInstance();
			toolbarItemsViewModel.ToolbarItems.CollectionChanged += toolbarItemsChangedHandler;
			// The list changed while the page was not subscribed: its toolbar is rebuilt once now.
			toolbarItemsChangedHandler(this, null);

			// Adding raises CollectionChanged, and the handler subscribed above copies the button
			// into this page's toolbar.
			if (ViewModel.CurrentObject is BaseDecoder && !(ViewModel.CurrentObject as BaseDecoder).Decoder.AutomaticWriteConfigurationVariable)
				toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemStoreConfiguration);

			ViewModel.IsLoaded = true;
		}

		protected override void OnDisappearing()
		{

			// Cleared before the power mode changes.
			ViewModel.IsLoaded = false;

			if (ViewModel.CurrentObject is BaseDecoder)
				(ViewModel.CurrentObject as BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)eCommandStationPowerMode.PowerOff;

			// Removed while the handler is still attached, so a visible page's toolbar drops the
			// button before unsubscribing.
			ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemStoreConfiguration);
			ToolbarItemsViewModel.GetInstance().ToolbarItems.CollectionChanged -= toolbarItemsChangedHandler;

			base.OnDisappearing();
		}

	}
}
