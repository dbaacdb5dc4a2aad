using BrilaTor.EventArgs;

namespace SolderaLocoProgrammer.Controls
{
    /// <summary>
    /// A wait popup with a text, shown as the app's activity HUD until it is hidden.
    /// </summary>
    public class WaitPopup
    {
        public bool IsVisible { get; private set; }

        public void Show(string message)
        {
            IsVisible = true;
            PriteDor.App.OnShowHud(this, new ShowHudEventArgs() { HudType = ShowHudEventArgs.eHudType.Activity, Message = message });
        }

        public void Hide()
        {
            IsVisible = false;
            PriteDor.App.OnRemoveHud(this, new System.EventArgs());
        }
    }
}
