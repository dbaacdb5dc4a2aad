namespace PriteDor.ViewModels
{
    /// <summary>
    /// The start page (WelcomePage) runs on the same logic as the compact start page.
    /// </summary>
    public class WelcomeViewModel : WelcomeCompactViewModel
    {
    }
}
