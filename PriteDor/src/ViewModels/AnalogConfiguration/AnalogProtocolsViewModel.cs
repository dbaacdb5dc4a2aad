/*
 * Presents the direct-current, alternating-current and automatic-switch on/off settings of an
 * IDirectCurrent object for binding, filtered by the ShowParameter chosen at construction. The
 * Has* properties decide which sections appear, the Is*Enabled properties read and write the
 * object's flags, and the *Cv properties wrap the object's configuration variables. The reset
 * command restores factory values only for sections that are currently visible. It then raises
 * change notifications so bound controls re-read the model.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.Project.Protocol;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.AnalogConfiguration
{
    public class AnalogProtocolsViewModel : BaseViewModel
    {
        /// <summary>
        /// Selects which sections this view model exposes: All lets both the direct- and
        /// alternating-current sections through, while DirectCurrent or AlternatingCurrent hides
        /// the other one even when the object supports it.
        /// </summary>
        public enum eShowParameter
        {
            All,
            DirectCurrent,
            AlternatingCurrent
        }

        public IDirectCurrent CurrentObject { get; private set; }
        public eShowParameter ShowParameter { get; private set; }
        public AnalogProtocolsViewModel(IDirectCurrent currentObject, eShowParameter eShowParameter)
        {
            CurrentObject = currentObject;
            Title = Translation.GetTranslation("title.analogProtocols");
            ShowParameter = eShowParameter;

            ResetButtonClicked = new Command(OnResetButtonClicked);
        }
        public ICommand ResetButtonClicked { get; private set; }
        /// <summary>
        /// Alle Werte änderen sich, somit auch die Vorbelegung.
        /// </summary>
        public void OnResetButtonClicked()
        {
            // Each block resets only when its section is visible, so with ShowParameter
            // DirectCurrent on an object that has both current types, the alternating-current flag
            // keeps its value. The notification after each reset makes the bound switch show the
            // factory value.
            if (HasDirectCurrent)
            {
                CurrentObject.IsDirectCurrentEnabledFactoryReset();
                OnPropertyChanged(nameof(IsDirectCurrentEnabled));
            }
            if (HasAlternatingCurrent)
            {
                CurrentObject.IsAlternatingCurrentEnabledFactoryReset();
                OnPropertyChanged(nameof(IsAlternatingCurrentEnabled));
            }
            if (HasAutomaticSwitch)
            {
                CurrentObject.IsDirectCurrentAutomaticSwitchEnabledFactoryReset();
                OnPropertyChanged(nameof(IsAutomaticSwitchEnabled));
            }
        }

        public bool IsDirectCurrentAlternatingCurrentSeperated
        {
            get
            {
                return CurrentObject.IsDirectCurrentAlternatingCurrentSeperated;
            }
        }
        /// <summary>
        /// Hat Gleichstrom-Steuerung.
        /// </summary>
        public bool HasDirectCurrent
        {
            get
            {
                // True only when the object supports direct current and the filter admits it: an
                // object with HasDirectCurrent true and ShowParameter AlternatingCurrent gives
                // false.
                return CurrentObject.HasDirectCurrent && ((ShowParameter == eShowParameter.All) || (ShowParameter == eShowParameter.DirectCurrent));
            }
        }
        /// <summary>
        /// Ist Gleichstrom-Steuerung aktiviert.
        /// </summary>
        public bool IsDirectCurrentEnabled
        {
            get
            {
                return CurrentObject.IsDirectCurrentEnabled;
            }
            set
            {
                // Outside IsLoaded the value is not written, but the notification still fires, so
                // a binding that pushes a value early re-reads and shows the model's current flag.
                if (IsLoaded)
                {
                    CurrentObject.IsDirectCurrentEnabled = value;
                }
                OnPropertyChanged(nameof(IsDirectCurrentEnabled));
            }
        }
        public ConfigurationVariableViewModel IsDirectCurrentEnabledCv
        {
            get
            {
                // A new wrapper is built on every read, so no state set on one instance carries
                // over to the next read.
                return new ConfigurationVariableViewModel(CurrentObject.IsDirectCurrentEnabledCv);
            }
        }
        /// <summary>
        /// Hat Wechselstrom-Steuerung.
        /// </summary>
        public bool HasAlternatingCurrent
        {
            get
            {
                return CurrentObject.HasAlternatingCurrent && ((ShowParameter == eShowParameter.All) || (ShowParameter == eShowParameter.AlternatingCurrent));
            }
        }
        /// <summary>
        /// Ist Wechelstrom-Steuerung aktiviert.
        /// </summary>
        public bool IsAlternatingCurrentEnabled
        {
            get
            {
                return CurrentObject.IsAlternatingCurrentEnabled;
            }
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.IsAlternatingCurrentEnabled = value;
                }
                OnPropertyChanged(nameof(IsAlternatingCurrentEnabled));
            }
        }
        public ConfigurationVariableViewModel IsAlternatingCurrentEnabledCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject.IsAlternatingCurrentEnabledCv);
            }
        }


        public bool HasAutomaticSwitch
        {
            get
            {
                // Depends on the object's capability alone; ShowParameter affects neither this
                // section's visibility nor its reset.
                return CurrentObject.HasDirectCurrentAutomaticSwitch;
            }
        }
        /// <summary>
        /// Ist automatische Umschaltung aktiviert.
        /// </summary>
        public bool IsAutomaticSwitchEnabled
        {
            get
            {
                return CurrentObject.IsDirectCurrentAutomaticSwitchEnabled;
            }
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.IsDirectCurrentAutomaticSwitchEnabled = value;
                }
                OnPropertyChanged(nameof(IsAutomaticSwitchEnabled));
            }
        }
        public ConfigurationVariableViewModel IsAutomaticSwitchEnabledCv
        {
            get
            {
                return new ConfigurationVariableViewModel(CurrentObject.IsDirectCurrentAutomaticSwitchEnabledCv);
            }
        }
    }
}
