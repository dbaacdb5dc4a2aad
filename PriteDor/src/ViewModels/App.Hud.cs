using BrilaTor.EventArgs;
using System;

namespace PriteDor
{
    /// <summary>
    /// The pages and view models call App.OnShowHud / App.OnRemoveHud; inside the PriteDor
    /// namespace that name is this App, so the calls are handed on to BrilaTor.Models.App, whose
    /// ShowHud and RemoveHud events App subscribes to.
    /// </summary>
    public partial class App
    {
        public static void OnShowHud(object sender, ShowHudEventArgs e) => BrilaTor.Models.App.OnShowHud(sender, e);

        public static void OnRemoveHud(object sender, EventArgs e) => BrilaTor.Models.App.OnRemoveHud(sender, e);
    }
}
