/*
 * Collects a suggestion or a problem report with optional contact details and passes it to a
 * Feedback object for sending, and it also reacts to two special message texts. The constructor
 * wires both commands and starts LoadData without awaiting it, so saved name, mail and phone
 * values fill the contact fields shortly after construction. IsFeedbackSuggestion and
 * IsFeedbackProblem share one backing flag, and the send command uses that flag to pick which text
 * to send. Results and errors appear as alerts posted to the main thread, and every branch of the
 * send command clears IsBusy.
 */
using BrilaTor.Interfaces;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Common
{
  public class FeedbackViewModel : BaseViewModel
  {
    public FeedbackViewModel()
    {
      ShowPrivacyNoticeCommand = new Command(() => ExecuteShowPrivacyNoticeCommand());
      SendFeedbackCommand = new Command(() => ExecuteSendFeedbackCommand());
      Title = Translation.GetTranslation("title.feedback", false);
      // LoadData is async void and not awaited, so the constructor returns before the stored
      // contact values arrive, and a non-empty stored value overwrites whatever the field holds at
      // that moment.
      LoadData();
    }

    private async void LoadData()
    {
      // The three keys are read one after another, and a null or empty stored value leaves the
      // field at its empty-string default.
      KeyValue key = await KeyValue.GetKey("feedback.name");
      if (!string.IsNullOrEmpty(key.Value))
      {
        FeedbackContactName = key.Value;
      }
      key = await KeyValue.GetKey("feedback.mail");
      if (!string.IsNullOrEmpty(key.Value))
      {
        FeedbackContactMail = key.Value;
      }
      key = await KeyValue.GetKey("feedback.phone");
      if (!string.IsNullOrEmpty(key.Value))
      {
        FeedbackContactTelephone = key.Value;
      }
    }

    private bool isFeedbackSuggestion = true;
    /// <summary>
    /// Assigning false is ignored, so the flag changes only when one of the two options is set to
    /// true, as in a radio-button pair where one option is always selected. Both property names are
    /// raised so that both bound controls update.
    /// </summary>
    public bool IsFeedbackSuggestion
    {
      get
      {
        return isFeedbackSuggestion;
      }
      set
      {
        if (value)
        {
          isFeedbackSuggestion = true;
          OnPropertyChanged("IsFeedbackSuggestion");
          OnPropertyChanged("IsFeedbackProblem");
        }
      }
    }
    /// <summary>
    /// Reads the inverse of the same field as IsFeedbackSuggestion, and only an assignment of true
    /// switches to problem mode.
    /// </summary>
    public bool IsFeedbackProblem
    {
      get
      {
        return !isFeedbackSuggestion;
      }
      set
      {
        if(value)
        {
          isFeedbackSuggestion = false;
          OnPropertyChanged("IsFeedbackSuggestion");
          OnPropertyChanged("IsFeedbackProblem");
        }
      }
    }


    /// <summary>
    /// Suggestion and problem texts are kept in separate fields, so switching the type keeps each
    /// draft, but only the selected one is sent.
    /// </summary>
    private string feedbackTextSuggestion = string.Empty;
    public string FeedbackTextSuggestion
    {
      get { return feedbackTextSuggestion; }
      set { SetProperty(ref feedbackTextSuggestion, value); }
    }

    private string feedbackTextProblem = string.Empty;
    public string FeedbackTextProblem
    {
      get { return feedbackTextProblem; }
      set { SetProperty(ref feedbackTextProblem, value); }
    }


    private string feedbackContactName = string.Empty;
    public string FeedbackContactName
    {
      get { return feedbackContactName; }
      set { SetProperty(ref feedbackContactName, value); }
    }

    private string feedbackContactMail = string.Empty;
    public string FeedbackContactMail
    {
      get { return feedbackContactMail; }
      set { SetProperty(ref feedbackContactMail, value); }
    }

    private string feedbackContactTelephone = string.Empty;
    public string FeedbackContactTelephone
    {
      get { return feedbackContactTelephone; }
      set { SetProperty(ref feedbackContactTelephone, value); }
    }


    public ICommand ShowPrivacyNoticeCommand { get; private set; }
    public ICommand SendFeedbackCommand { get; private set; }



    /// <summary>
    /// Launcher.TryOpenAsync is tried first, and the Device.OpenUri fallback with the same address
    /// runs only if that call throws. Exceptions from the fallback are swallowed, so if the page
    /// cannot be opened the user sees no message.
    /// </summary>
    private async void ExecuteShowPrivacyNoticeCommand()
    {
      bool isOpen = false;
      try
      {
        await Launcher.TryOpenAsync(new Uri("https://www.vendor.example/DE/index.php/de/datenschutz.html"));
        isOpen = true;
      }
      catch (Exception)
      {
        // Could not open the requested URI
      }

      if (!isOpen)
      {
        try
        {
          Device.OpenUri(new Uri("https://www.vendor.example/DE/index.php/de/datenschutz.html"));
          isOpen = true;
        }
        catch (Exception)
        {

        }
      }
    }

    private async void ExecuteSendFeedbackCommand()
    {
      // The empty-message branch clears IsBusy only after its alert is dismissed, while the other
      // branches clear it directly.
      IsBusy = true;

      // Product Information
      string appVersionInfo = "SmartProgrammerApp";
      // The version is appended in parentheses only when a platform implementation is registered;
      // otherwise the base text is sent alone.
      IPlatformSpecificCode instance = DependencyService.Get<IPlatformSpecificCode>(DependencyFetchTarget.GlobalInstance);
      if (instance != null)
      {
        appVersionInfo += " (" + instance.GetSoftwareVersion() + ")";
      }

      // Compose and send feedback message
      Feedback feedback = new Feedback(appVersionInfo);

      // Check what content should be sent (suggestion or problem)
      if (IsFeedbackSuggestion)
      {
        // The message text follows the shared flag, so text typed in the other mode is neither
        // checked nor sent.
        feedback.Type = "suggestion";
        feedback.Message = FeedbackTextSuggestion;
      }
      else
      {
        feedback.Type = "problem";
        feedback.Message = FeedbackTextProblem;
      }

      // Check if message is not empty
      if (string.IsNullOrEmpty(feedback.Message))
      {
        // Show a message for user that the message cannot send, because is empty
        Device.BeginInvokeOnMainThread(async () =>
        {
          await Application.Current.MainPage.DisplayAlert("Keine Nachricht", "Bitte beschreiben Sie Ihr Anliegen.", "OK");
          IsBusy = false;
        });
      }
      else
      {
        // check feedback message content for hidden features :)
        if (feedback.Message.ToLower().StartsWith("beta") && feedback.Message.ToLower().EndsWith("soldera"))
        {
          // The code holds the current local time as hours and minutes. For example, at 14:07 the
          // text must be exactly "BETA1407soldera". The match is case-sensitive and is valid only
          // during that minute.
          if (feedback.Message.Equals("BETA" + DateTime.Now.ToString("HHmm") + "soldera"))
          {
            // If the channel is already dev, nothing happens and the text stays. Otherwise the
            // user is asked, and both texts are cleared straight away without waiting for the
            // answer, because the dialog runs inside the posted lambda.
            if (!Models.Datastore.UpdateChannel.Equals("dev"))
            {
              Device.BeginInvokeOnMainThread(async () =>
              {
                if (await Application.Current.MainPage.DisplayAlert(
                    Translation.GetTranslation("dialog.updateChannelDevTitle", false),
                    Translation.GetTranslation("dialog.updateChannelDevMessage", false),
                    Translation.GetTranslation("dialog.yes", false),
                    Translation.GetTranslation("dialog.no", false)))
                {
                  // Only a yes answer switches the channel, and a no leaves it unchanged while the
                  // texts are already cleared.
                  Models.Datastore.UpdateChannel = "dev";
                }
              });
              FeedbackTextProblem = string.Empty;
              FeedbackTextSuggestion = string.Empty;
            }
          }
          else
          {
            // show an message wrong access code was entered
            Device.BeginInvokeOnMainThread(async () =>
            {
              // Reached when the prefix and suffix match case-insensitively but the exact text for
              // the current minute does not match.
              await Application.Current.MainPage.DisplayAlert("Wrong Access Code", "You entered an invalid code.", Translation.GetTranslation("dialog.ok", false));
            });
          }

          // This branch never sends the message, whether or not the code matched.
          IsBusy = false;
        }
        // Check for easter egg
        else if (feedback.Message.Equals("EasterEgg"))
        {
          IsBusy = false;
          // The match is exact and case-sensitive. If the top modal page is a FlyoutPage, the page
          // is pushed onto its Detail; otherwise it is pushed onto the main page's navigation.
          await ((Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as FlyoutPage)?.Detail ?? Application.Current.MainPage).Navigation.PushAsync(new Views.Common.EasterEggPage());
        }
        else
        {
          // Complete user data
          feedback.Language = System.Globalization.CultureInfo.CurrentUICulture.EnglishName;
          // Language is the English name of the UI culture, for example "German (Germany)" for
          // de-DE.
          feedback.Platform = Device.RuntimePlatform.ToString();
          // Each non-empty contact field is trimmed, sent, and assigned to the same KeyValue entry
          // that LoadData reads. Empty fields are left out, and their entries are not touched.
          if (!string.IsNullOrEmpty(FeedbackContactName))
          {
            feedback.Name = FeedbackContactName.Trim();
            KeyValue kv = await KeyValue.GetKey("feedback.name");
            kv.Value = feedback.Name;
          }
          if (!string.IsNullOrEmpty(FeedbackContactMail))
          {
            feedback.Mail = FeedbackContactMail.Trim();
            KeyValue kv = await KeyValue.GetKey("feedback.mail");
            kv.Value = feedback.Mail;
          }
          if (!string.IsNullOrEmpty(FeedbackContactTelephone))
          {
            feedback.Phone = FeedbackContactTelephone.Trim();
            KeyValue kv = await KeyValue.GetKey("feedback.phone");
            kv.Value = feedback.Phone;
          }
          
          // On success the view returns to suggestion mode and clears both texts but keeps the
          // contact details. On failure the texts stay, so the user can send again.
          if (await feedback.Send())
          {
            // show a feedback success message
            Device.BeginInvokeOnMainThread(async () =>
            {
              // Show a feedback sent is successfully message
              await Application.Current.MainPage.DisplayAlert(
                  Translation.GetTranslation("dialog.feedbackOkTitle", false),
                  Translation.GetTranslation("dialog.feedbackOkMessage", false),
                  Translation.GetTranslation("dialog.ok", false));
            });

            // reset selection to suggestion
            IsFeedbackSuggestion = true;
            FeedbackTextSuggestion = string.Empty;
            FeedbackTextProblem = string.Empty;
          }
          else
          {
            // show a feedback error message
            Device.BeginInvokeOnMainThread(async () =>
            {
              // Show a feedback is not sent message
              await Application.Current.MainPage.DisplayAlert(
                  Translation.GetTranslation("dialog.feedbackErrorTitle", false),
                  Translation.GetTranslation("dialog.feedbackErrorMessage", false),
                  Translation.GetTranslation("dialog.ok", false));
            });
          }

          // This runs as soon as the alert has been posted, without waiting for the user to close
          // it.
          IsBusy = false;
        }
      }
    }

  }
}
