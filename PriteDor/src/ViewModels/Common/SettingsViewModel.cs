/*
 * Backs the settings page: each bound property reads and writes a value on Models.Datastore, or,
 * for the UI language, a KeyValue entry. Most setters write only while IsLoaded is true, so values
 * pushed by bindings during loading are ignored, and many setters still raise a property change so
 * the control returns to the stored value. Several visibility properties derive from the dev
 * update channel, and turning IsUpdateDevMode off raises changes for the dependent properties. The
 * language and project filter pickers map between shown text and stored codes, and some changes
 * post a restart or confirmation alert to the main thread.
 */
using PriteDor.Enums;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Common
{
  public class SettingsViewModel : BaseViewModel
  {
    #region Private Members

    /// <summary>
    /// Read in the constructor and holds the code of the selected UI language, one of the keys of
    /// applicationLanguageSource.
    /// </summary>
    private KeyValue applicationLanguageKeyValue;
    private Dictionary<string, string> applicationLanguageSource;
    #endregion


    #region Constructor

    public SettingsViewModel()
    {
      Title = Translation.GetTranslation("title.settings", false);

      // RunSync blocks the constructor until the key is read, so ApplicationLanguageItem can use
      // it right away.
      applicationLanguageKeyValue = AsyncHelpers.RunSync(async () => { return await KeyValue.GetKey("application.uiLanguage"); });
      EditPspCommand = new Command(OnEditPspCommand);
    }

    #endregion


    #region Menu Items

    public string[] ApplicationLanguageSource
    {
      get
      {
        // The map is built on first access and reused, so the language getter and setter work on
        // the same instance.
        if (applicationLanguageSource == null)
        {
          applicationLanguageSource = new Dictionary<string, string>();
          applicationLanguageSource.Add("", "System");
          applicationLanguageSource.Add("en", "English");
          applicationLanguageSource.Add("cs", "Czech / Čeština");
          applicationLanguageSource.Add("de", "German / Deutsch");
          applicationLanguageSource.Add("fr", "French / Français");
          applicationLanguageSource.Add("it", "Italian / Italiana");
          applicationLanguageSource.Add("nl", "Dutch / Nederlands");
          applicationLanguageSource.Add("pl", "Polish / Polski");
          applicationLanguageSource.Add("ru", "Russian / Русский");
        }

        // The picker receives only display names, and the setter finds the code again by matching
        // the display name.
        return applicationLanguageSource.Values.ToList().ToArray();
      }
    }

    public string ApplicationLanguageItem
    {
      get
      {
        // Reading the property builds the map before it is used below.
        string[] temp = ApplicationLanguageSource;
        // get current
        if (applicationLanguageSource.ContainsKey(applicationLanguageKeyValue.Value))
        {
          return applicationLanguageSource[applicationLanguageKeyValue.Value];
        }

        return applicationLanguageSource[""];
      }
      set
      {
        // A linear search maps the display name to its code, and a name that is not found changes
        // nothing. The code is written to both the KeyValue entry and Models.Datastore only when
        // it differs from the current one, and then a restart alert is shown.
        if (IsLoaded && applicationLanguageSource != null)
        {
          foreach (string key in applicationLanguageSource.Keys)
          {
            if (applicationLanguageSource[key].Equals(value))
            {
              if(applicationLanguageKeyValue.Value != key)
              {
                applicationLanguageKeyValue.Value = key;
                PriteDor.Models.Datastore.ApplicationLanguage = key;

                // show message a restart is needed for an update
                Device.BeginInvokeOnMainThread(async () =>
                {
                  // Update translation for restart message
                  await Application.Current.MainPage.DisplayAlert(
                      Translation.GetTranslation("dialog.applicationRestartTitle", false),
                      Translation.GetTranslation("dialog.applicationRestartMessage", false),
                      Translation.GetTranslation("dialog.ok", false));
                });
              }
              break;
            }
          }

        }
        // don't save, is only on change save!
        OnPropertyChanged("ApplicationLanguageItem");
      }
    }

    public bool IsApplicationLanguageKeyEnabled
    {
      get
      {
        return Models.Datastore.IsApplicationLanguageKeyEnabled;
      }
      set
      {
        // Writes and shows the restart alert only when the value actually changes, so rebinding
        // the same value triggers no dialog.
        if (IsLoaded && Models.Datastore.IsApplicationLanguageKeyEnabled != value)
        {
          Models.Datastore.IsApplicationLanguageKeyEnabled = value;

          // show message a restart is needed for an update
          Device.BeginInvokeOnMainThread(async () =>
          {
            // Update translation for restart message
            await Application.Current.MainPage.DisplayAlert(
                Translation.GetTranslation("dialog.applicationRestartTitle", false),
                Translation.GetTranslation("dialog.applicationRestartMessage", false),
                Translation.GetTranslation("dialog.ok", false));
          });
        }
      }
    }

    /// <summary>
    /// Visible only while the update channel is dev.
    /// </summary>
    public bool HasApplicationLanguageKeyEnabled
    {
      get
      {
        return HasUpdateDevMode;
      }
    }

    #endregion


    #region Menu Item PSP

    public ICommand EditPspCommand { get; private set; }
    public async void OnEditPspCommand()
    {
      await Application.Current.MainPage.Navigation.PushAsync(new Views.Common.SettingsPspPage());
    }

    #endregion


    #region Relevant for all App Versions
    public bool IsShowCvInfoBoxEnabled
    {
      get
      {
        return Models.Datastore.IsShowCvInfoBoxEnabled;
      }
      set
      {
        if (IsLoaded)
        {
          Models.Datastore.IsShowCvInfoBoxEnabled = value;
        }
      }
    }
    public bool IsSmallButtonSizeEnabled
    {
      get
      {
        return Models.Datastore.ApplicationUserInterfaceStyle == eUserInterfaceStyle.Compress;
      }
      set
      {
        if (IsLoaded)
        {
          // True maps to Compress and false maps to Default, and any other stored style reads as
          // false.
          Models.Datastore.ApplicationUserInterfaceStyle = value ? eUserInterfaceStyle.Compress : eUserInterfaceStyle.Default;
        }
      }
    }
    public bool IsWriteCvDirectEnabled
    {
      get
      {
        return Models.Datastore.IsWriteCvDirectEnabled;
      }
      set
      {
        if (IsLoaded)
        {
          Models.Datastore.IsWriteCvDirectEnabled = value;
        }
      }
    }
    public bool IsShowWarningOnProgModeEnabled
    {
      get
      {
        return Models.Datastore.IsShowWarningOnProgModeEnabled;
      }
      set
      {
        if (IsLoaded)
        {
          Models.Datastore.IsShowWarningOnProgModeEnabled = value;
        }
      }
    }
    public bool IsDirectionChangeDirectEnabled
    {
      get
      {
        return Models.Datastore.IsDirectionChangeDirectEnabled;
      }
      set
      {
        if (IsLoaded)
        {
          Models.Datastore.IsDirectionChangeDirectEnabled = value;
        }
        OnPropertyChanged("IsDirectionChangeDirectEnabled");
      }
    }

    #endregion


    #region Not in Demo Version
    public bool HasApplicationShowSettingsEnabled
    {
      get
      {
        // Inverse of ApplicationShowSettings, so it is true only while that setting is off.
        return !Models.Datastore.ApplicationShowSettings;
      }
    }
    public bool IsApplicationShowSettingsEnabled
    {
      get
      {
        return Models.Datastore.ApplicationShowSettings;
      }
      set
      {
        if (IsLoaded)
        {
          Models.Datastore.ApplicationShowSettings = value;
        }
        OnPropertyChanged("IsApplicationShowSettingsEnabled");
      }
    }

    public bool IsInterfaceModeExpertEnabled
    {
      get
      {
        return Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert;
      }
      set
      {
        if (IsLoaded)
        {
          // True maps to Expert and false maps to Default, and any other mode reads as false.
          Models.Datastore.ApplicationUserInterfaceMode = value ? eUserInterfaceMode.Expert : eUserInterfaceMode.Default;
        }
      }
    }

    public bool HasUpdateDevMode
    {
      get
      {
        return IsUpdateDevMode;
      }
    }

    public bool IsUpdateDevMode
    {
      get
      {
        return Models.Datastore.UpdateChannel.Equals("dev");
      }
      set
      {
        // Only turning the switch off is accepted, which sets the channel to master; a true from
        // the binding changes nothing, because the dev channel is entered through the feedback
        // code. The raised names cover every property that derives from HasUpdateDevMode or the
        // log-level expansion.
        if (IsLoaded && value==false)
        {
          Models.Datastore.UpdateChannel = "master";
          OnPropertyChanged("IsUpdateDevMode");

          OnPropertyChanged("HasUpdateDevMode");
          OnPropertyChanged("HasApplicationLanguageKeyEnabled");
          OnPropertyChanged("HasSmartProgrammerConnectDirect");
          OnPropertyChanged("HasSmartProgrammerConnectDirect");
          OnPropertyChanged("HasAppLogLevel");
          OnPropertyChanged("IsAppLogLevelExpanded");
          OnPropertyChanged("AppLogLevelExpandIcon");
          OnPropertyChanged("IsAppLogLevelSqlVisible");
          OnPropertyChanged("IsAppLogLevelPspVisible");
          OnPropertyChanged("IsAppLogLevelWebVisible");
        }
      }
    }

    public bool HasSmartProgrammerConnectDirect
    {
      get
      {
        // Visible in expert mode or while the option is on, so the switch stays reachable to turn
        // it off after leaving expert mode.
        return Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert || Models.Datastore.IsSmartProgrammerConnectDirect;
      }
    }
    public bool IsSmartProgrammerConnectDirect
    {
      get
      {
        return Models.Datastore.IsSmartProgrammerConnectDirect;
      }
      set
      {
        if (IsLoaded)
        {
          Models.Datastore.IsSmartProgrammerConnectDirect = value;
        }
        OnPropertyChanged("IsSmartProgrammerConnectDirect");
      }
    }
    public bool IsProjectFileFullCacheEnabled
    {
      get
      {
        return Models.Datastore.IsProjectFileFullCacheEnabled;
      }
      set
      {
        if (IsLoaded)
        {
          // Turning the option off is written directly. Turning it on is queued through Task.Run
          // and the main thread, so the setter returns before the dialog; the stored value becomes
          // the user's answer. On yes, the page is popped and a cache update check starts with a
          // new token source.
          if (IsProjectFileFullCacheEnabled != value)
          {
            if (value)
            {
              Task.Run(() =>
              {
                Device.BeginInvokeOnMainThread(async () =>
                {
                  Models.Datastore.IsProjectFileFullCacheEnabled = await Application.Current.MainPage.DisplayAlert(
                    Translation.GetTranslation("dialog.settingsProjectFileFullCacheTitle", false),
                    Translation.GetTranslation("dialog.settingsProjectFileFullCacheMessage", false),
                    Translation.GetTranslation("dialog.yes", false),
                    Translation.GetTranslation("dialog.no", false)
                  );
                  OnPropertyChanged("IsProjectFileFullCacheEnabled");

                  if (Models.Datastore.IsProjectFileFullCacheEnabled)
                  {
                    await Application.Current.MainPage.Navigation.PopAsync();
                    SolderaProductInformation.CheckCacheUpdateAvailable(new System.Threading.CancellationTokenSource());
                  }
                });
              });
            }
            else
            {
              Models.Datastore.IsProjectFileFullCacheEnabled = value;
            }
          }
        }

        // Raised at once, so the switch shows the still-unchanged stored value until the dialog
        // answer raises it again.
        OnPropertyChanged("IsProjectFileFullCacheEnabled");
      }
    }

    /// <summary>
    /// Each code is appended to the "toolbar.filterScale" key prefix, for example "N" gives
    /// "toolbar.filterScaleN", and the first entry uses the prefix alone.
    /// </summary>
    private string[] projectFilterDefaultSource = { "", "N", "TT", "H0", "G" };
    public string[] ProjectFilterDefaultSource
    {
      get
      {
        List<string> tempArray = new List<string>();
        for(int cnt = 0; cnt < projectFilterDefaultSource.Length; cnt++)
        {
          tempArray.Add(Translation.GetTranslation("toolbar.filterScale" + projectFilterDefaultSource[cnt], false));
        }
        return tempArray.ToArray();
      }
    }

    public string ProjectFilterDefaultItem
    {
      get
      {
        // Shows the translated text for the stored code, using the same key prefix as
        // ProjectFilterDefaultSource.
        return Translation.GetTranslation("toolbar.filterScale" + Models.Datastore.ProjectFilterDefault, false);
      }
      set
      {
        if (IsLoaded)
        {
          for (int cnt = 0; cnt < projectFilterDefaultSource.Length; cnt++)
          {
            // The shown text is matched against each translation in order, and the first match
            // sets the stored code; an unmatched text leaves the code unchanged.
            if (Translation.GetTranslation("toolbar.filterScale" + projectFilterDefaultSource[cnt], false).Equals(value))
            {
              Models.Datastore.ProjectFilterDefault = projectFilterDefaultSource[cnt];
              break;
            }
          }
        }
        OnPropertyChanged("ProjectFilterDefaultItem");
      }
    }

    public bool HasAppLogLevel
    {
      get
      {
        return HasUpdateDevMode;
      }
    }

    private bool isAppLogLevelExpanded = false;
    public string AppLogLevelExpandIcon
    {
      get
      {
        // Shows a down arrow while collapsed and a left arrow while expanded.
        if (!IsAppLogLevelExpanded)
        {
          return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.hardware, "keyboard_arrow_down", eIconColor.black);
        }

        return MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.hardware, "keyboard_arrow_left", eIconColor.black);
      }
    }
    public bool IsAppLogLevelExpanded
    {
      get { return isAppLogLevelExpanded; }
      set 
      { 
        // The icon and the three log-level visibility properties depend on this flag, so all of
        // them are raised.
        SetProperty(ref isAppLogLevelExpanded, value);
        OnPropertyChanged("AppLogLevelExpandIcon");

        OnPropertyChanged("IsAppLogLevelSqlVisible");
        OnPropertyChanged("IsAppLogLevelPspVisible");
        OnPropertyChanged("IsAppLogLevelWebVisible");
      }
    }

    public bool IsAppLogLevelSqlVisible
    {
      get
      {
        // A log-level switch is visible only on the dev channel and only while the section is
        // expanded.
        return (HasAppLogLevel && IsAppLogLevelExpanded);
      }
    }
    public bool IsAppLogLevelSql
    {
      get
      {
        return Models.Datastore.IsAppLogLevelSql;
      }
      set
      {
        if (IsLoaded)
        {
          Models.Datastore.IsAppLogLevelSql = value;
        }
        OnPropertyChanged("IsAppLogLevelSql");
      }
    }

    public bool IsAppLogLevelPspVisible
    {
      get
      {
        return (HasAppLogLevel && IsAppLogLevelExpanded);
      }
    }
    public bool IsAppLogLevelPsp
    {
      get
      {
        return Models.Datastore.IsAppLogLevelPSP;
      }
      set
      {
        if (IsLoaded)
        {
          Models.Datastore.IsAppLogLevelPSP = value;
        }
        OnPropertyChanged("IsAppLogLevelPsp");
      }
    }

    public bool IsAppLogLevelWebVisible
    {
      get
      {
        return (HasAppLogLevel && IsAppLogLevelExpanded);
      }
    }
    public bool IsAppLogLevelWeb
    {
      get
      {
        return Models.Datastore.IsAppLogLevelWebservice;
      }
      set
      {
        if (IsLoaded)
        {
          Models.Datastore.IsAppLogLevelWebservice = value;
        }
        OnPropertyChanged("IsAppLogLevelWeb");
      }
    }

    public bool HasSendExceptionLog
    {
      get
      {
        // True once any choice has been stored in the nullable setting; IsSendExceptionLog reads a
        // missing choice as false.
        return Models.Datastore.IsSendExceptionLog.HasValue;
      }
    }
    public bool IsSendExceptionLog
    {
      get
      {
        return Models.Datastore.IsSendExceptionLog ?? false;
      }
      set
      {
        if (IsLoaded)
        {
          Models.Datastore.IsSendExceptionLog = value;
        }
        OnPropertyChanged("IsSendExceptionLog");
      }
    }

    #endregion
  }

}
