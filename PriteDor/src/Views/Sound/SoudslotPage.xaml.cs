/*
 * Shows one sound slot through a SoundslotViewModel that also serves as the page's binding
 * context. The constructor creates a test item only when the view model is runnable and a replace
 * item only when it is replaceable, and each item's clicks run a view model command. The items go
 * into the shared ToolbarItemsViewModel collection rather than the page's own toolbar. OnAppearing
 * adds them and OnDisappearing removes them, and IsLoaded is true only between those calls.
 */
#nullable disable
using System;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.ViewModels;
using PriteDor.ViewModels.Sound;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Sound;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SoudslotPage : ContentPage
{
  public ToolbarItem ToolbarItemTriggerFunctionKey;
  public ToolbarItem ToolbarItemReplaceSoundslot;

  public SoundslotViewModel ViewModel { get; private set; }

  public SoudslotPage(IProject iProject, ISoundslot soundslot)
  {
    // The view model is assigned before InitializeComponent, so the bindings declared in the XAML
    // find it as they are created.
    this.BindingContext = this.ViewModel = new SoundslotViewModel(iProject, soundslot);
    this.InitializeComponent();
    if (this.ViewModel.IsRunnable)
    {
      this.ToolbarItemTriggerFunctionKey = new ToolbarItem()
      {
        Text = Translation.GetTranslation("toolbar.test")
      };
      // The item is never placed in the page's own toolbar, so it gets the binding context
      // explicitly here so that the TriggerFunctionKeyIcon binding resolves.
      this.ToolbarItemTriggerFunctionKey.BindingContext = this.BindingContext;
      this.ToolbarItemTriggerFunctionKey.SetBinding(MenuItem.IconImageSourceProperty, new Binding("TriggerFunctionKeyIcon"));
      this.ToolbarItemTriggerFunctionKey.Clicked += (sender1, e1) => this.ViewModel.RunSoundOnLocomotiveCommand.Execute(null);
    }
    // When the slot is not replaceable, the replace item stays null, and OnAppearing skips adding
    // it.
    if (!this.ViewModel.IsReplaceable)
      return;
    this.ToolbarItemReplaceSoundslot = new ToolbarItem()
    {
      Text = Translation.GetTranslation("toolbar.replace"),
      IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "transform", eIconColor.grey)
    };
    this.ToolbarItemReplaceSoundslot.Clicked += (sender1, e1) => this.ViewModel.ReplaceSoundslotCommand.Execute(null);
  }

  protected override void OnAppearing()
  {
    base.OnAppearing();
    ToolbarItemsViewModel instance = ToolbarItemsViewModel.GetInstance();
    if (this.ToolbarItemReplaceSoundslot != null)
      instance.ToolbarItems.Add(this.ToolbarItemReplaceSoundslot);
    if (this.ToolbarItemTriggerFunctionKey != null)
      instance.ToolbarItems.Add(this.ToolbarItemTriggerFunctionKey);
    this.ViewModel.IsLoaded = true;
  }

  protected override void OnDisappearing()
  {
    ToolbarItemsViewModel instance = ToolbarItemsViewModel.GetInstance();
    instance.ToolbarItems.Remove(this.ToolbarItemReplaceSoundslot);
    instance.ToolbarItems.Remove(this.ToolbarItemTriggerFunctionKey);
    this.ViewModel.IsLoaded = false;
    base.OnDisappearing();
  }
}
