/*
 * Holds the object shown on an automatic-mode page and sets the page title from the translated
 * "title.automaticMode" entry.
 */
namespace PriteDor.ViewModels.AutomaticMode
{
    public class InformationViewModel : BaseViewModel
    {
        public object CurrentObject { get; private set; }

        public InformationViewModel(object currentObject)
        {
            CurrentObject = currentObject;
            Title = BrilaTor.Translation.Translation.GetTranslation("title.automaticMode");
        }
    }
}
