using Xamarin.Forms;

namespace PriteDor.Pages.Decoder.Keyboard
{
    /// <summary>
    /// The input mode of the app while the programmer is busy storing a decoder: in it, the
    /// current page takes no touches and no keys until the mode is switched off again.
    /// </summary>
    public static class DrateViaProgrammer
    {
        public static void Mode(bool isActive)
        {
            if (Application.Current?.MainPage != null)
                Application.Current.MainPage.InputTransparent = isActive;
        }
    }
}
