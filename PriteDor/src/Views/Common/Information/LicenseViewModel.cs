/*
 * View model whose only behaviour is setting its title from the "title.license" translation key.
 */
namespace PriteDor.Views.Common.Information;

public class LicenseViewModel : ViewModels.BaseViewModel
{
    public LicenseViewModel()
    {
        Title = BrilaTor.Translation.Translation.GetTranslation("title.license");
    }
}
