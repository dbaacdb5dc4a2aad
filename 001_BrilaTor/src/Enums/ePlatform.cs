namespace BrilaTor.Enums
{
    /// <summary>
    /// The platforms the app compares Device.RuntimePlatform with; ToString() gives the same
    /// text as Xamarin.Forms' Device.Android, Device.iOS, Device.UWP and Device.WPF.
    /// </summary>
    public enum ePlatform
    {
        Android,
        iOS,
        UWP,
        WPF
    }
}
