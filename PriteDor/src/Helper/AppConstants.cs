using System.Threading.Tasks;
using BrilaTor.EventArgs;
using BrilaTor.Translation;
using Xamarin.Forms;

namespace PriteDor
{
    /// <summary>
    /// The app-wide objects the decoder code reaches by name: MessageBox shows and hides the HUD,
    /// which goes through the library's App events that App puts on screen; ShowError and
    /// ShowHardwareInterfaceError put an alert on the current page; ErrorLog writes to the app's log.
    /// </summary>
    public static class AppConstants
    {
        public static HudMessageBox MessageBox { get; } = new HudMessageBox();

        public static global::PriteDor.ErrorLog.ErrorLog ErrorLog { get; } = new global::PriteDor.ErrorLog.ErrorLog();

        public static void ShowError(string title, string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
                await Application.Current.MainPage.DisplayAlert(title, message, Translation.GetTranslation("dialog.ok")));
        }

        /// <summary>Shows the error as an alert; the task ends when the alert is closed.</summary>
        public static Task ShowHardwareInterfaceError(HardwareInterfaceError error)
        {
            return Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(
                Translation.GetTranslation("process.error"), error.Message, Translation.GetTranslation("dialog.ok")));
        }

        public class HudMessageBox
        {
            public void ShowHud(ShowHudEventArgs hudEventArgs)
            {
                BrilaTor.Models.App.OnShowHud(this, hudEventArgs);
            }

            public void HideHud()
            {
                BrilaTor.Models.App.OnRemoveHud(this, System.EventArgs.Empty);
            }
        }
    }
}
