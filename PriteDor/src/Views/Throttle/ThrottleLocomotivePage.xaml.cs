/*
 * Shows a throttle page for the current object and keeps a shared toolbar in step with its view
 * model. The constructor builds the view model, stores the toolbar flags on it and creates only
 * the toolbar items that the flags and the object's capabilities allow. OnAppearing adds the track
 * power, NEM651 and refresh items to the shared toolbar and subscribes to short circuits;
 * OnDisappearing removes every item and unsubscribes. View model property changes are run on the
 * main thread to rebuild the function buttons, update icons and swap the Edit and Detect items.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Models;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Throttle;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Throttle
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class ThrottleLocomotivePage : ContentPage
   {
      /// <summary>
      /// Set by the Edit click, then read and cleared in OnAppearing, so returning from an edit
      /// runs address detection once.
      /// </summary>
      private bool isAfterEdit;

      /// <summary>
      /// Each toolbar item stays null when the constructor's condition for it is not met, and most
      /// uses check for null first.
      /// </summary>
      public ToolbarItem ToolbarItemTrackPowerState;
      public ToolbarItem ToolbarItemEdit;
      public ToolbarItem ToolbarItemDetect;
      public ToolbarItem ToolbarItemRefresh;
      public ToolbarItem ToolbarItemNem651PowerState;

      public ThrottleLocomotiveViewModel ViewModel { get; private set; }

      /// <summary>
      /// Enables both the refresh and the edit toolbar items.
      /// </summary>
      public ThrottleLocomotivePage(object currentObject)
         : this(currentObject, true, true)
      {
      }




      public ThrottleLocomotivePage(object currentObject, bool withToolbarRefresh, bool withToolbarEdit)
      {
         // Set binding context
         this.BindingContext = ViewModel = new ThrottleLocomotiveViewModel(currentObject);
         // The flags live on the view model because OnAppearing and the CarAddressHasChanged
         // handler read them later.
         ViewModel.WithToolbarRefresh = withToolbarRefresh;
         ViewModel.WithToolbarEdit = withToolbarEdit;

         InitializeComponent();

         // Set property changed event for viewmodel
         ViewModel.PropertyChanged += (sender, e) =>
         {

            // Toolbar and layout changes are UI work, so every property change is handled on the
            // main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
               // One shared toolbar collection for the app, so this page must add and remove its
               // own items.
               var currentInstance = ToolbarItemsViewModel.GetInstance();
               switch (e.PropertyName)
               {
                  case nameof(ThrottleLocomotiveViewModel.Functions):
                     RefreshFunctions();
                     break;
                  case nameof(ThrottleLocomotiveViewModel.TrackPowerState):
                     if (ToolbarItemTrackPowerState != null)
                     {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                           // The icon name is chosen from the current state: flash_on when power
                           // is on, flash_off when it is off.
                           ToolbarItemTrackPowerState.IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.image, (ViewModel.TrackPowerState ? "flash_on" : "flash_off"), eIconColor.black);
                        });
                     };
                     break;
                  case nameof(ThrottleLocomotiveViewModel.CarAddressHasChanged):
                     // Both items are removed first so that at most one of them, and never a
                     // duplicate, is in the toolbar afterwards.
                     currentInstance.ToolbarItems.Remove(ToolbarItemDetect);
                     currentInstance.ToolbarItems.Remove(ToolbarItemEdit);
                     // Detect wins when the address changed and Detect exists; with
                     // WithToolbarRefresh false Detect is null, so Edit is shown (if enabled) even
                     // after an address change.
                     if (ViewModel.CarAddressHasChanged && ToolbarItemDetect != null)
                     {
                        currentInstance.ToolbarItems.Add(ToolbarItemDetect);
                     }
                     else
                     {
                        if (ViewModel.WithToolbarEdit)
                           currentInstance.ToolbarItems.Add(ToolbarItemEdit);
                     }
                     break;
                  case nameof(ThrottleLocomotiveViewModel.IsTesterNem651Enabled):
                     if (ToolbarItemNem651PowerState != null)
                     {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                           // Only the enabled state varies here; the other arguments are fixed.
                           ToolbarItemNem651PowerState.IconImageSource = SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath(3, ViewModel.IsTesterNem651Enabled, eIconColor.black);
                        });
                     }
                     break;
               }
            });
         };

         // Create toolbar items
         if (ViewModel.WithToolbarRefresh)
         {
            // Detect is not added in OnAppearing; it only enters the toolbar through the
            // CarAddressHasChanged handler.
            ToolbarItemDetect = new ToolbarItem()
            {
               Text = Translation.GetTranslation("toolbar.detect"),
               IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "search", eIconColor.black)
            };
            ToolbarItemDetect.Clicked += (sender1, e1) =>
            {
               // With no address known yet, the address is detected first; with an address, the
               // decoder behind it is detected.
               if (string.IsNullOrEmpty(ViewModel.CarAddress))
               {
                  ViewModel.DetectLocoAddressCommand.Execute(null);
               }
               else
               {
                  ViewModel.DetectLocoDecoderCommand.Execute(null);
               }
            };

            ToolbarItemRefresh = new ToolbarItem()
            {
               Text = Translation.GetTranslation("toolbar.refresh"),
               IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "autorenew", eIconColor.black)
            };
            // Refresh always runs address detection, passing the page as the command parameter.
            ToolbarItemRefresh.Clicked += (sender1, e1) => ViewModel.DetectLocoAddressCommand.Execute(this);
         }

         if (ViewModel.WithToolbarEdit)
         {
            ToolbarItemEdit = new ToolbarItem()
            {
               Text = Translation.GetTranslation("toolbar.edit"),
               IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.image, "edit", eIconColor.black)
            };
            // Edit is likewise added only by the CarAddressHasChanged handler, never in
            // OnAppearing.
            ToolbarItemEdit.Clicked += (sender1, e1) =>
            {
               ViewModel.EditCurrentCarDecoderCommand.Execute(this);

               // Set after the edit command runs, so the next OnAppearing re-detects the address.
               isAfterEdit = true;
            };
         }

         // add power button only if the command station has a power state
         if ((ViewModel.CurrentObject as ICommandStation).HasTrackPowerState)
         {
            ToolbarItemTrackPowerState = new ToolbarItem()
            {
               Text = Translation.GetTranslation("toolbar.power"),
               IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.image,
                                                                                             (ViewModel.TrackPowerState ? "flash_on" : "flash_off"), eIconColor.black)
            };
            ToolbarItemTrackPowerState.Clicked += (sender1, e1) => ViewModel.ToogleTrackPowerState.Execute(null);
         }

         // The is check makes this item appear only for objects that implement ITester and report
         // a tester.
         if (ViewModel.CurrentObject is ITester && (ViewModel.CurrentObject as ITester).HasTester)
         {
            ToolbarItemNem651PowerState = new ToolbarItem()
            {
               Text = Translation.GetTranslation("toolbar.powerNem651"),
               IconImageSource = SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath(3, ViewModel.IsTesterNem651Enabled, eIconColor.black)
            };
            ToolbarItemNem651PowerState.Clicked += (sender1, e1) => ViewModel.ToggleTesterNem651StateCommand.Execute(this);
         }
      }

      protected override void OnAppearing()
      {
         base.OnAppearing();

         var currentInstance = ToolbarItemsViewModel.GetInstance();
         if (ToolbarItemNem651PowerState != null)
         {
            // Null items are skipped, so only items created in the constructor are added.
            currentInstance.ToolbarItems.Add(ToolbarItemNem651PowerState);
         }
         if (ToolbarItemTrackPowerState != null)
         {
            currentInstance.ToolbarItems.Add(ToolbarItemTrackPowerState);
         }
         if (ViewModel.WithToolbarRefresh)
         {
            currentInstance.ToolbarItems.Add(ToolbarItemRefresh);
         }

         // IsLoaded tells the view model the page is visible; OnDisappearing sets it back to
         // false.
         ViewModel.IsLoaded = true;
         // Runs detection once after returning from the editor, so changed decoder data is read
         // again.
         if (isAfterEdit)
            ViewModel.DetectLocoAddressCommand.Execute(this);

         (ViewModel.CurrentObject as ICommandStation).ShortCircuitOccurred += CommandStation_ShortCircuitOccurred;

         // Cleared after use so that later appearances do not repeat the detection.
         this.isAfterEdit = false;
      }

      protected override void OnDisappearing()
      {
         var currentInstance = ToolbarItemsViewModel.GetInstance();
         // All five items are removed, including Edit and Detect, which the property handler may
         // have added while the page was shown.
         currentInstance.ToolbarItems.Remove(ToolbarItemEdit);
         currentInstance.ToolbarItems.Remove(ToolbarItemDetect);
         currentInstance.ToolbarItems.Remove(ToolbarItemTrackPowerState);
         currentInstance.ToolbarItems.Remove(ToolbarItemRefresh);
         currentInstance.ToolbarItems.Remove(ToolbarItemNem651PowerState);

         (ViewModel.CurrentObject as ICommandStation).ShortCircuitOccurred -= CommandStation_ShortCircuitOccurred;

         // Unsubscribing and clearing IsLoaded mirror OnAppearing, so a hidden page does not react
         // to short circuits.
         ViewModel.IsLoaded = false;

         base.OnDisappearing();
      }

      /// <summary>
      /// Raised by the command station while the page is visible; shows a translated alert on the
      /// main page.
      /// </summary>
      private void CommandStation_ShortCircuitOccurred(object sender, EventArgs e)
      {
         // on android the dialog box should be shown on the main thread
         Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
         {
            // the splashmessage must be removed before the dialog
            BrilaTor.Models.App.OnRemoveHud(this, new EventArgs());
            // Waits 300 ms after the hud is removed before the alert opens.
            await Task.Delay(300);
            await Application.Current.MainPage.DisplayAlert(
               Translation.GetTranslation("dialog.shortCircuitTitle"),
               Translation.GetTranslation("dialog.shortCircuitMessage"),
               Translation.GetTranslation("dialog.ok"));
         });
      }

      /// <summary>
      /// Rebuilds the function buttons from ViewModel.Functions each time that property changes.
      /// </summary>
      private void RefreshFunctions()
      {
         // Clearing first keeps buttons from an earlier Functions list from staying in the layout.
         WrapLayoutFunctions.Children.Clear();
         // add button
         foreach (var f in ViewModel.Functions)
         {
            WrapLayoutFunctions.Children.Add(f);
         }
      }
   }
}
