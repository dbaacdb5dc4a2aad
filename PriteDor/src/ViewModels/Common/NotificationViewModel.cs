/*
 * Shows the stored notifications as a list of item view models and rebuilds the list from
 * Notification.GetNotifications when Notification.NotificationUpdated fires, when the refresh
 * command runs, or when IsLoaded is set to true. The rebuild is posted to the main thread because
 * the bound collection drives controls. Each item writes its read and deleted flags back to its
 * notification through a blocking store call.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Common
{
  public class NotificationViewModel : BaseViewModel
  {
    public ObservableCollection<NotificationItemViewModel> Notifications { get; } = new ObservableCollection<NotificationItemViewModel>();

    public NotificationViewModel()
    {
      Title = Translation.GetTranslation("title.notifications", false);

      // refresh data if sync is finished
      Notification.NotificationUpdated += Notification_Refreshed;

      // add refresh command
      RefreshNotificationsCommand = new Command(OnRefreshNotificationsCommand);
    }

    private async void Notification_Refreshed(object sender, EventArgs e)
    {
      // The handler is async void, so callers such as the IsLoaded setter continue before the data
      // has been fetched.
      Notification[] array = await BrilaTor.Models.DataStore.Notification.GetNotifications();

      // Get content in main thread for an update of controls
      Device.BeginInvokeOnMainThread(() =>
      {
        // Clearing and re-adding replaces every item, so item view models are recreated on each
        // refresh. The two visibility properties are raised after the loop because they depend on
        // Count.
        Notifications.Clear();
        foreach (Notification notification in array)
        {
          Notifications.Add(new NotificationItemViewModel(notification));
        }

        OnPropertyChanged("HasNotifications");
        OnPropertyChanged("HasNoNotifications");
      });
    }

    public ICommand RefreshNotificationsCommand { get; private set; }

    public void OnRefreshNotificationsCommand()
    {
      Notification_Refreshed(this, new EventArgs());
    }

    public override bool IsLoaded
    {
      get
      {
        return base.IsLoaded;
      }
      set
      {
        if (value)
        {
          // The refresh starts before base.IsLoaded changes, and the list fills in later once the
          // fetch completes.
          Notification_Refreshed(this, new EventArgs());
        }

        base.IsLoaded = value;
      }
    }

    public bool HasNotifications
    {
      get
      {
        return (Notifications.Count > 0);
      }
    }

    public bool HasNoNotifications
    {
      get
      {
        return (Notifications.Count == 0);
      }
    }

    public class NotificationItemViewModel : BaseViewModel
    {
      public Notification NotificationItem { get; private set; }

      private string news = string.Empty;
      private string description = string.Empty;

      public string NavigationNextIcon { get; } = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.image, "navigate_next", eIconColor.black);


      public NotificationItemViewModel(Notification notificationItem)
      {
        NotificationItem = notificationItem;
        Title = NotificationItem.Title;
        // Both Title and News take the notification's title, and Description takes its
        // description.
        News = NotificationItem.Title;
        Description = NotificationItem.Description;

        DeleteItemCommand = new Command(OnDeleteItemCommand);
      }

      public string News
      {
        get { return news; }
        set { SetProperty(ref news, value); }
      }

      public string Description
      {
        get
        {
          return description;
        }
        set
        {
          SetProperty(ref description, value);
        }
      }

      public bool IsReaded
      {
        get
        {
          return NotificationItem.IsReaded;
        }
        set
        {
          // store setting
          NotificationItem.IsReaded = value;
          // RunSync blocks until Store completes. This setter raises no property change itself, so
          // callers such as OnDeleteItemCommand raise it.
          AsyncHelpers.RunSync(async () => { return await NotificationItem.Store(); });
        }
      }

      public FontAttributes LabelTitleFontAttributes
      {
        get
        {
          // Unread items get normal text and read items get italic text.
          if (!NotificationItem.IsReaded)
          {
            return FontAttributes.None;
          }

          return FontAttributes.Italic;
        }
      }

      public bool IsDeleted
      {
        get
        {
          return NotificationItem.IsDeleted;
        }
        set
        {
          // store setting
          NotificationItem.IsDeleted = value;
          AsyncHelpers.RunSync(async () => { return await NotificationItem.Store(); });
        }
      }

      public ICommand DeleteItemCommand { get; private set; }
      private void OnDeleteItemCommand()
      {
        // Sets the flag through the IsDeleted setter, which stores it, and raises a property change.
        IsDeleted = true;
        OnPropertyChanged("IsDeleted");
      }

    }

  }
}
