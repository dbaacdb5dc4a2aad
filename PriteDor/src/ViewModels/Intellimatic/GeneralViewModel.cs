using BrilaTor.Translation;
using PriteDor.Interfaces.Project;

namespace PriteDor.ViewModels.Intellimatic
{
    /// <summary>
    /// Switches Intellimatic on or off for one IIntellimatic and shows the configuration
    /// variables behind the switch.
    /// </summary>
    public class GeneralViewModel : BaseViewModel
    {
        public IIntellimatic CurrentObject { get; private set; }

        public GeneralViewModel(IIntellimatic currentObject)
        {
            CurrentObject = currentObject;
            Title = Translation.GetTranslation("label.intellimatic", false);
        }

        public bool IsIntellimaticActive
        {
            get => CurrentObject.IsIntellimaticEnabled;
            set
            {
                // Bindings push their first values before IsLoaded; those do not write.
                if (IsLoaded)
                {
                    CurrentObject.IsIntellimaticEnabled = value;
                }
                OnPropertyChanged(nameof(IsIntellimaticActive));
                OnPropertyChanged(nameof(IsIntellimaticActiveCv));
            }
        }

        public string IsIntellimaticActiveCv => new ConfigurationVariableViewModel(CurrentObject.IsIntellimaticEnabledCv, false).Title;
    }
}
