namespace BrilaTor.Enums
{
    /// <summary>
    /// A platform the app compares Device.RuntimePlatform with; ToString() gives the same text as
    /// Xamarin.Forms' Device constant of that name (Device.Android).
    /// </summary>
    public enum ePlatform
    {
        Android
    }
}
