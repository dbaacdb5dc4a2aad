/*
 * Keeps the page's toolbar in step with a view-model item list and routes toolbar clicks to
 * view-model commands. Each time the decoder CV collection changes while the page is visible, the
 * page's toolbar is rebuilt from that list. A property-change handler edits the list itself,
 * putting the Update item at its front or taking it out.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using PriteDor.ViewModels;
using PriteDor.ViewModels.CommandStation;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.CommandStation
{ 
	public partial class WriteProjectToDecoderPage : ContentPage
	{
		/// <summary>
		/// The constructor only loads the XAML; the toolbar wiring is done in _InitializeGUI.
		/// </summary>
		public WriteProjectToDecoderPage()
		{
            InitializeComponent();
        }

        private void _InitializeGUI()
        {
            //Setup Toolbar
            var toolbarItemsViewModel = new ToolbarItemsViewModel(page);

            //Setup notifications
            ((INotifyCollectionChanged)ViewModel.SolderaDecoderCVs)
                .CollectionChanged += delegate (object sender, NotifyCollectionChangedEventArgs e)
            {
                // Changes that arrive while the page is hidden are skipped, so the toolbar catches
                // up only on a later CV collection change.
                if (IsVisible)
                {
                    // Clearing first makes the toolbar match the list exactly; without it, every
                    // change would append duplicate items.
                    ToolbarItems.Clear();
                    foreach (var item in toolbarItemsViewModel.ToolbarItems)
                        ToolbarItems.Add(item);
                }
            };
            ViewModel.PropertyChanged += delegate (object sender, PropertyChangedEventArgs e)
           {
               switch (e.PropertyName)
               {
                   case nameof(ViewModel.CanUpdateDecoder):
                       // Index 0 puts Update first, but this edits only the list; the visible
                       // toolbar picks it up at the next CV collection rebuild.
                       if (ViewModel.CanUpdateDecoder)
                           toolbarItemsViewModel.ToolbarItems.Insert(0, ToolbarItemUpdate);
                       else
                           toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemUpdate);
                       break;
                   case nameof(ViewModel.CanWriteToDecoder):
                       if (ViewModel.CanWriteToDecoder)
                           ToolbarItemWrite.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next", eIconColor.white);
                       else
                           ToolbarItemWrite.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "navigate_next", eIconColor.white);
                       break;
               }
           };
        }

        private void ToolbarItemRead_Clicked(object sender1, EventArgs e1)
        {
            // Each click handler passes the page itself as the command parameter.
            ViewModel.RereadDecoderCommand.Execute(this);
        }
        private void ToolbarItemWrite_Clicked(object sender1, EventArgs e1)
        {
            ViewModel.CopyProjectCommand.Execute(this);
        }
        private void ToolbarItemUpdate_Clicked(object sender1, EventArgs e1)
        {
            ViewModel.UpdateDecoderCommand.Execute(this);
        }
    }
}
