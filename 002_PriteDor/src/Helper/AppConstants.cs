using BrilaTor.EventArgs;

namespace PriteDor
{
    /// <summary>
    /// The app-wide objects the decoder code reaches by name: MessageBox shows and hides the HUD,
    /// which goes through the library's App events that App puts on screen.
    /// </summary>
    public static class AppConstants
    {
        public static HudMessageBox MessageBox { get; } = new HudMessageBox();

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
