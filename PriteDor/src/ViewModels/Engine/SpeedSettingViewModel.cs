/*
 * Exposes the motor speed settings of one object for data binding: three ordered motor voltages,
 * two alternative top speeds, a simple-or-advanced mode switch, 28 speed steps, a preset-curve
 * selector and a Railcom speed factor. When the constructor's object implements IEngineBase, it
 * becomes the model that every engine property reads and writes; otherwise getters return fixed
 * fallbacks and setters only raise notifications. SpeedStepCurve classifies the current steps
 * against five preset tables and caches the label. Its setter copies a chosen table into the steps
 * and may write the changed CVs in the background. OnResetCommand restores factory values after
 * the user confirms.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Translation = BrilaTor.Translation;

namespace PriteDor.ViewModels.Engine
{
    /// <summary>
    /// Title, IsLoaded and OnPropertyChanged come from BaseViewModel. Every model-backed setter
    /// below writes to the model only while IsLoaded is true and a model exists, but raises
    /// PropertyChanged in every case. A binding that pushes a value at another time therefore reads
    /// the getter again and gets the model's value back.
    /// </summary>
    public class SpeedSettingViewModel : BaseViewModel
    {
        /// <summary>
        /// Interface für Engine-Base, Szenen-Engine-Base
        /// </summary>
        public Interfaces.Project.IEngineBase EngineBaseModel { get; private set; }

        /// <summary>
        /// The untyped object handed to the constructor is kept even when it is not an IEngineBase,
        /// because the Railcom properties near the end test it separately against IRailcom. An
        /// object can thus offer the Railcom factor without any engine settings, or the other way
        /// round.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// Vordefinierte Fahrstufen für untere Kennlinie
        /// </summary>
        public byte[] SpeedStepsLowerCurve = new byte[28] { 1, 1, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 10, 14, 18, 24, 31, 40, 50, 63, 77, 93, 112, 134, 159, 187, 219, 255 };

        /// <summary>
        /// Vordefinierte Fahrstufen für niedrige Kennlinie
        /// </summary>
        public byte[] SpeedStepsLowCurve = new byte[28] { 1, 2, 4, 7, 10, 14, 18, 23, 28, 34, 40, 47, 54, 62, 70, 79, 88, 98, 108, 120, 133, 147, 162, 178, 195, 213, 233, 255 };

        /// <summary>
        /// Vordefinierte Fahrstufen für lineare Kennlinie
        /// </summary>
        public byte[] SpeedStepsLinear = new byte[28] { 1, 9, 18, 28, 37, 47, 56, 66, 75, 86, 94, 103, 113, 122, 132, 141, 151, 160, 170, 179, 188, 198, 207, 217, 226, 236, 245, 255 };

        /// <summary>
        /// Vordefinierte Fahrstufen für hohe Kennlinie
        /// </summary>
        public byte[] SpeedStepsHighCurve = new byte[28] { 1, 35, 54, 69, 81, 93, 104, 114, 123, 132, 141, 149, 157, 165, 173, 180, 187, 194, 201, 207, 214, 220, 226, 233, 239, 244, 250, 255 };

        /// <summary>
        /// Vordefinierte Fahrstufen für obere Kennlinie
        /// </summary>
        public byte[] SpeedStepsHigherCurve = new byte[28] { 1, 65, 86, 108, 123, 136, 146, 155, 163, 171, 177, 184, 190, 195, 200, 205, 210, 215, 219, 223, 227, 231, 235, 238, 242, 245, 249, 255 };

        /// <summary>
        /// Auswahlvariablen für Kennlinie der Fahrstufen
        /// </summary>
        public string[] SpeedStepCurveItemsSource { get; } = new string[]
            {
                Translation.Translation.GetTranslation("eSpeedCharacteristics.logarithm2"),
                Translation.Translation.GetTranslation("eSpeedCharacteristics.logarithm1"),
                Translation.Translation.GetTranslation("eSpeedCharacteristics.uniform"),
                Translation.Translation.GetTranslation("eSpeedCharacteristics.exponential1"),
                Translation.Translation.GetTranslation("eSpeedCharacteristics.exponential2"),
                Translation.Translation.GetTranslation("eSpeedCharacteristics.userDefined"),
            };

        /// <summary>
        /// Kennlinie der Fahrstufen (nach der gearbeitet wird)
        /// </summary>
        private string speedStepCurve = string.Empty;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="currentObject">Objekt (Addition, Szenen-Addition, Motor, Szenen-Motor etc.) in/für das eine Konfiguration vorgenommen werden soll</param>
        public SpeedSettingViewModel(object currentObject)
        {
            CurrentObject = currentObject;

            // EngineBaseModel is assigned only here. It stays null for any object that does not
            // implement IEngineBase, including a null argument, since the is-test is false for
            // null. Every getter checks for null and falls back to a fixed value, such as 1 for
            // the voltages or 255 for SpeedStep28.
            if (CurrentObject is Interfaces.Project.IEngineBase)
            {
                EngineBaseModel = CurrentObject as Interfaces.Project.IEngineBase;
            }

            // The title is looked up once, at construction, so it shows the translation that is
            // active at that moment.
            Title = Translation.Translation.GetTranslation("title.motorSpeed");
            // The command wraps OnResetCommand without a CanExecute delegate, so it can always
            // run. The method itself decides, after the dialog, whether anything changes.
            ResetCommand = new Command(OnResetCommand);
        }


        /// <summary>
        /// Command für den Button "Motordrehzahl zurücksetzen"
        /// </summary>
        public ICommand ResetCommand { get; }

        /// <summary>
        /// COmmand-Methode für den Button "Motordrehzahl zurücksetzen"
        /// </summary>
        private void OnResetCommand()
        {
            // The dialog is awaited inside a lambda that is queued on the main thread, so the
            // command returns at once. The reset happens later, and only after the user answers.
            // DisplayAlert is called on the current MainPage, so the dialog appears over whatever
            // page is showing at that time.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // DisplayAlert takes title, message, accept text and cancel text, and yields true
                // only when the accept button, here the translated yes, is chosen.
                bool yesNoResult = await App.Current.MainPage.DisplayAlert(Translation.Translation.GetTranslation("dialog.resetSettingsCvTitle"), Translation.Translation.GetTranslation("dialog.resetSettingsCvQuestion"), Translation.Translation.GetTranslation("dialog.yes"), Translation.Translation.GetTranslation("dialog.no"));
                if (yesNoResult)   // Yes-Button?
                {
                    // Without a model there is nothing to reset: the dialog still appears, but
                    // answering yes has no effect.
                    if (EngineBaseModel != null)
                    {
                        // The six factory resets go straight to the model and bypass this class's
                        // setters, so the ordering checks in the EngineVoltageMinimum,
                        // EngineVoltageMedium and EngineVoltageMaximum setters do not run. The
                        // values end up as the model's own reset defines them, and the bindings
                        // learn of them only through the notifications that follow.
                        EngineBaseModel.EngineVoltageMinimumFactoryReset();
                        EngineBaseModel.EngineVoltageMaximumFactoryReset();
                        EngineBaseModel.EngineVoltageMediumFactoryReset();
                        // The extended speed steps and the two characteristics flags are reset
                        // after the three voltages. The UseExtendedSpeedCharacteristics reset
                        // changes what IsSpeedConfigurationSimple and IsSpeedConfigurationAdvanced
                        // report, which is why those two are refreshed further down.
                        EngineBaseModel.ExtendedSpeedStepsFactoryReset();
                        EngineBaseModel.UseExtendedSpeedCharacteristicsFactoryReset();
                        EngineBaseModel.UsedInternalSpeedCharacteristicsFactoryReset();

                        // EngineVoltageMaximum and the individual SpeedStepNN properties are
                        // raised here as well, so their bindings show the reset values.
                        OnPropertyChanged("EngineVoltageMinimum");
                        OnPropertyChanged("EngineVoltageMaximum");
                        // The names are built with two-digit padding, so i = 1 gives "SpeedStep01"
                        // and i = 28 gives "SpeedStep28", matching the property names below
                        // exactly. A name without padding, such as "SpeedStep1", would raise a
                        // notification that no property of this class answers to.
                        for (int i = 1; i <= 28; i++)
                            OnPropertyChanged("SpeedStep" + i.ToString("00"));
                        OnPropertyChanged("EngineVoltageMaximumAlternativeForward");
                        OnPropertyChanged("EngineVoltageMaximumAlternativeBackward");
                        OnPropertyChanged("EngineVoltageMedium");
                        OnPropertyChanged("UsedInternalSpeedCharacteristics");

                        // The cached label is cleared before SpeedStepCurve is raised, so the
                        // getter classifies the reset steps against the preset tables again.
                        // Otherwise it would return the label chosen before the reset. Raising the
                        // notification before clearing the cache would let the view read that old
                        // label.
                        speedStepCurve = string.Empty;
                        // The mode flags and IsSpeedStepCustom all derive from
                        // UseExtendedSpeedCharacteristics, which was just reset, so they are
                        // refreshed together with the curve label.
                        OnPropertyChanged("IsSpeedConfigurationSimple");
                        OnPropertyChanged("IsSpeedConfigurationAdvanced");
                        OnPropertyChanged("SpeedStepCurve");
                        OnPropertyChanged("IsSpeedStepCustom");
                    }
                }
            });
        }

        /// <summary>
        /// Beim Hochdimmen: Beginn bei Fahrstufe 1 (Resultierend 1V-4V des Motors)
        /// </summary>
        public ushort EngineVoltageMinimum   // 1 - 255
        {
            // The model stores a byte, which is widened to ushort for the view. Without a model
            // the view sees 1.
            get => (ushort)(EngineBaseModel == null ? 1 : EngineBaseModel.EngineVoltageMinimum);
            set
            {
                // The order minimum ≤ medium ≤ maximum is kept by pushing the neighbours, not by
                // rejecting input. Example: with medium 120 and maximum 200, setting the minimum
                // to 150 stores 150, finds medium 120 < 150 and sets EngineVoltageMedium to 150.
                // The Medium setter then finds maximum 200 ≥ 150 and stops.
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.EngineVoltageMinimum = (byte)value;

                    // EngineVoltageMedium is read back from the model here. The chain ends because
                    // the Medium setter's own minimum check compares equal values (150 > 150 is
                    // false) and does not call back into this setter.
                    if (EngineVoltageMedium < value)
                    {
                        EngineVoltageMedium = value;
                    }
                }
                // This is raised even when the write was skipped, so a value pushed while IsLoaded
                // is false or without a model reverts to the model value on the binding's next
                // read.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CV für #EngineVoltageMinimum
        /// </summary>
        public ConfigurationVariableViewModel EngineVoltageMinimumCv
        {
            get
            {
                // A new wrapper is created on every read, so two reads never return the same
                // instance. Without a model the wrapper is built around null.
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.EngineVoltageMinimumCv);
            }
        }

        /// <summary>
        /// Multiplikator für die Eingabe wegen der Umrechnung für den Decoder (Eingabe in der Einheit 4 Volt)
        /// </summary>
        public double EngineVoltageMinimumMultiplier => EngineBaseModel == null ? 0 : EngineBaseModel.EngineVoltageMinimumMultiplier;

        /// <summary>
        /// Maximaler Eingabewert
        /// </summary>
        public uint EngineVoltageMinimumMaximum => EngineBaseModel == null ? 1 : EngineBaseModel.EngineVoltageMinimumMaximum;


        /// <summary>
        /// Bei Fahrstufe 14 (siehe FAhrstufenkennlinie): resultierend 1V-4V des Motors mit 0 - 255 (üblich bei 12V-14V)
        /// </summary>
        public ushort EngineVoltageMedium   // 1 - 255
        {
            // Without a model this falls back to 1, like the minimum and the maximum, so the three
            // fallback values also satisfy minimum ≤ medium ≤ maximum.
            get => (ushort)(EngineBaseModel == null ? 1 : EngineBaseModel.EngineVoltageMedium);

            set
            {
                // The medium voltage sits in the middle and may push in both directions. Example:
                // with minimum 40 and maximum 100, setting the medium to 30 stores 30 and lowers
                // EngineVoltageMinimum to 30. Setting it to 180 instead raises
                // EngineVoltageMaximum to 180. Both branches can apply only if the stored minimum
                // was already above the maximum.
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.EngineVoltageMedium = (byte)value;

                    if (EngineVoltageMinimum > value)
                    {
                        // Going through the EngineVoltageMinimum setter rather than the model
                        // keeps that property's notification. Its own check then finds medium
                        // equal to the value and stops.
                        EngineVoltageMinimum = value;
                    }

                    // This check runs after the minimum check and compares against the maximum as
                    // it is currently stored in the model.
                    if (EngineVoltageMaximum < value)
                    {
                        EngineVoltageMaximum = value;
                    }
                }
                OnPropertyChanged();
                // EngineVoltageMediumText is notified only from this setter. Changes of the medium
                // caused by the minimum or maximum setters also pass through here, so the text
                // follows them as well.
                OnPropertyChanged("EngineVoltageMediumText");
            }
        }

        /// <summary>
        /// CV für  #EngineVoltageMedium
        /// </summary>
        public ConfigurationVariableViewModel EngineVoltageMediumCv
        {
            get
            {
                // Wraps the medium-voltage CV from the model. The multiplier and maximum
                // properties next to it give the conversion factor and the input limit, both
                // falling back to 1 without a model.
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.EngineVoltageMediumCv);
            }
        }

        /// <summary>
        /// Multiplikator für die Eingabe wegen der Umrechnung für den Decoder (Eingabe in der Einheit 4 Volt)
        /// </summary>
        public double EngineVoltageMediumMultiplier => EngineBaseModel == null ? 1 : EngineBaseModel.EngineVoltageMediumMultiplier;

        /// <summary>
        /// Maximaler Eingabewert
        /// </summary>
        public uint EngineVoltageMediumMaximum => EngineBaseModel == null ? 1 : EngineBaseModel.EngineVoltageMediumMaximum;


        /// <summary>
        /// Bei der höchsten Fahrstufe: Resultierend 1V-4V des Motors mit 0 - 255 (üblich bei 18V-20V)
        /// </summary>
        public ushort EngineVoltageMaximum   // 1 - 255
        {
            // Without a model this falls back to 1. The value is the model's byte widened to
            // ushort.
            get => (ushort)(EngineBaseModel == null ? 1 : EngineBaseModel.EngineVoltageMaximum);
            set
            {
                // The maximum only pulls the medium down. Example: with medium 150, setting the
                // maximum to 100 stores 100 and sets EngineVoltageMedium to 100. The Medium setter
                // then checks the minimum and lowers it too if it was above 100, so one edit can
                // move all three voltages.
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.EngineVoltageMaximum = (byte)value;

                    // The maximum has no ceiling of its own to push. A new maximum below the
                    // minimum reaches the minimum only indirectly, through the Medium setter's
                    // minimum check.
                    if (EngineVoltageMedium > value)
                    {
                        EngineVoltageMedium = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CV für #EngineVoltageMaximum
        /// </summary>
        public ConfigurationVariableViewModel EngineVoltageMaximumCv
        {
            get
            {
                // Wraps the maximum-voltage CV. Reading the property twice yields two distinct
                // wrapper objects around the same model CV.
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.EngineVoltageMaximumCv);
            }
        }

        /// <summary>
        /// Multiplikator für die Eingabe wegen der Umrechnung für den Decoder (Eingabe in der Einheit 4 Volt)
        /// </summary>
        public double EngineVoltageMaximumMultiplier => EngineBaseModel == null ? 1 : EngineBaseModel.EngineVoltageMaximumMultiplier;

        /// <summary>
        /// Maximaler Eingabewert
        /// </summary>
        public uint EngineVoltageMaximumMaximum => EngineBaseModel == null ? 1 : EngineBaseModel.EngineVoltageMaximumMaximum;


        /// <summary>
        /// Ob der Decoder eine alternative Höchstgeschwindigkeit unterstützt (z.B. für Bahnhofstempo)
        /// </summary>
        public bool HasEngineVoltageMaximumAlternative => EngineBaseModel == null ? false : EngineBaseModel.HasEngineVoltageMaximumAlternativ && IsSpeedConfigurationSimpleVisible;


        /// <summary>
        /// Alternative Höchstgeschwindigkeit vorwärts (z.B. Bahnhofstempo vorwärts)
        /// </summary>
        public ushort EngineVoltageMaximumAlternativeForward   // 1 - 255
        {
            // Unlike the three main voltages, the alternative speeds fall back to 0 without a
            // model. They are not tied to the minimum, medium or maximum voltage.
            get => (ushort)(EngineBaseModel == null ? 0 : EngineBaseModel.EngineVoltageMaximumAlternativeForward);
            set
            {
                // The value is stored as given. No comparison with EngineVoltageMaximum is made,
                // so an alternative forward speed above the maximum is accepted.
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.EngineVoltageMaximumAlternativeForward = (byte)value;
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CV für #EngineVoltageMaximumAlternativeForward
        /// </summary>
        public ConfigurationVariableViewModel EngineVoltageMaximumAlternativeForwardCv
        {
            get
            {
                // Wraps the model's CV for the alternative forward speed whenever a model exists,
                // independent of HasEngineVoltageMaximumAlternative.
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.EngineVoltageMaximumAlternativeForwardCv);
            }
        }

        /// <summary>
        /// Alternative Höchstgeschwindigkeit rückwärts (z.B. Bahnhofstempo rückwärts)
        /// </summary>
        public ushort EngineVoltageMaximumAlternativeBackward   // 1 - 255
        {
            // This mirrors the forward variant. The two directions are stored separately, and
            // neither setter touches the other.
            get => (ushort)(EngineBaseModel == null ? 0 : EngineBaseModel.EngineVoltageMaximumAlternativeBackward);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.EngineVoltageMaximumAlternativeBackward = (byte)value;
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CV für #EngineVoltageMaximumAlternativeBackward
        /// </summary>
        public ConfigurationVariableViewModel EngineVoltageMaximumAlternativeBackwardCv
        {
            get
            {
                // Like the forward CV, this is wrapped whenever a model exists, whether or not the
                // decoder reports support for an alternative top speed.
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.EngineVoltageMaximumAlternativeBackwardCv);
            }
        }


        /// <summary>
        /// Ob der Decoder die internen Kennlinien (z.B. linear) unterstützt (BEMF-Regelung ausschalten)
        /// </summary>
        public bool HasUsedInternalSpeedCharacteristics => EngineBaseModel == null ? false : EngineBaseModel.HasUsedInternalSpeedCharacteristics && IsSpeedConfigurationSimple;


        /// <summary>
        /// Verwendung der internen Kennlinien für die Beschleinigung/Verzögerung (z.B. linear) einschalten?
        /// </summary>
        public int UsedInternalSpeedCharacteristics
        {
            // The property is typed int for the binding, while the model holds a byte, so the
            // value is widened on read. Without a model it reads 0.
            get
            {
                return EngineBaseModel == null ? 0 : EngineBaseModel.UsedInternalSpeedCharacteristics;
            }
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    // The int is cast to byte before it is stored. In C#'s default unchecked
                    // context only the low eight bits are kept, so 256 would be stored as 0, and
                    // input must stay within 0–255 to arrive unchanged.
                    EngineBaseModel.UsedInternalSpeedCharacteristics = (byte)value;
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CV für #UsedInternalSpeedCharacteristics
        /// </summary>
        public ConfigurationVariableViewModel UsedInternalSpeedCharacteristicsCv
        {
            get
            {
                // Wrapped whenever a model exists, independent of
                // HasUsedInternalSpeedCharacteristics.
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.UsedInternalSpeedCharacteristicsCv);
            }
        }


        /// <summary>
        /// Reports the model's own flag. Besides IsSpeedConfigurationSimple, it is the only input
        /// that makes the simple voltage settings visible, through
        /// IsSpeedConfigurationSimpleVisible. It is read-only here, and no setter in this class
        /// raises a notification for it.
        /// </summary>
        public bool IsExtendedSpeedDependsOnEngineVoltageSettings => EngineBaseModel == null ? false : EngineBaseModel.ExtendedSpeedDependsOnEngineVoltageSettings;

        /// <summary>
        /// Ob die Einstellungen für die höchste/mittlere/geringste Motorspannung sowie höchste Geschwindigkeit alternativ vorwärts + rückwärts
        /// sichtbar sein können
        /// </summary>
        public bool IsSpeedConfigurationSimpleVisible => IsExtendedSpeedDependsOnEngineVoltageSettings || IsSpeedConfigurationSimple;


        /// <summary>
        /// Simple method für die Motorgeschwindigkeit
        /// <para>Einstellung der Geschwindigkeit nach Spannung (kompatibel mit allen Decodern)</para>
        /// </summary>
        public bool IsSpeedConfigurationSimple
        {
            // Simple and Advanced are two views of one model flag,
            // UseExtendedSpeedCharacteristics: simple is its negation. Without a model the class
            // reports simple mode, which keeps the simple voltage settings visible.
            get => EngineBaseModel == null ? true : !EngineBaseModel.UseExtendedSpeedCharacteristics;

            set
            {
                // Only a true value is acted on. Writing false to either mode property leaves the
                // model unchanged, so the mode switches only when the other property receives
                // true.
                if (IsLoaded && EngineBaseModel != null && value == true)
                {
                    EngineBaseModel.UseExtendedSpeedCharacteristics = false;
                }
                // Besides the pair itself, the properties derived from IsSpeedConfigurationSimple
                // are refreshed: HasUsedInternalSpeedCharacteristics reads it directly,
                // HasEngineVoltageMaximumAlternative reads it through
                // IsSpeedConfigurationSimpleVisible, and that property itself.
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsSpeedConfigurationAdvanced));
                OnPropertyChanged(nameof(HasUsedInternalSpeedCharacteristics));
                OnPropertyChanged(nameof(HasEngineVoltageMaximumAlternative));
                OnPropertyChanged(nameof(IsSpeedConfigurationSimpleVisible));
            }
        }


        /// <summary>
        /// Advanced method für die Motorgeschwindigkeit
        /// <para>Einstellung der Geschwindigkeit nach Fahrstufen (nicht kompatibel mit allen Decodern)</para>
        /// </summary>
        public bool IsSpeedConfigurationAdvanced
        {
            // Without a model this is false, matching the simple getter's true.
            get => EngineBaseModel == null ? false : EngineBaseModel.UseExtendedSpeedCharacteristics;

            set
            {
                // This mirrors the simple setter: only true is written, and it switches the model
                // to extended speed characteristics.
                if (IsLoaded && EngineBaseModel != null && value == true)
                {
                    EngineBaseModel.UseExtendedSpeedCharacteristics = true;
                }

                OnPropertyChanged(nameof(IsSpeedConfigurationSimple));
                OnPropertyChanged();
                // IsSpeedStepCustom just returns IsSpeedConfigurationAdvanced, so its notification
                // has to be raised whenever this property changes.
                OnPropertyChanged(nameof(IsSpeedStepCustom));
            }
        }

        /// <summary>
        /// CV für #IsSpeedConfigurationAdvanced und #IsSpeedConfigurationSimple
        /// </summary>
        public ConfigurationVariableViewModel IsSpeedConfigurationSimpleCv
        {
            get
            {
                // Both mode properties share the single CV behind UseExtendedSpeedCharacteristics,
                // so this one wrapper serves the simple option and the advanced option.
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.UseExtendedSpeedCharacteristicsCv);
            }
        }

        /// <summary>
        /// Ein-/ Aussteuerkennlinie (erkennen, welche Werte für Fahrstufen bereits verwendet werden)
        /// </summary>
        public string SpeedStepCurve
        {
            // The getter works as a lazily filled cache over the 28 steps. The comparison with the
            // preset tables runs only when the cache is empty; otherwise the stored label is
            // returned unchanged.
            get
            {
                // The cache is emptied only by OnResetCommand and at the start of this property's
                // setter. IsNullOrEmpty covers both the initial string.Empty and those clears.
                if (string.IsNullOrEmpty(speedStepCurve))
                {
                    // All 28 steps are read through their properties and narrowed back to byte for
                    // comparison with the byte tables. Without a model the steps read 9, 18, 27
                    // and so on up to 255.
                    byte[] speedSteps = new byte[28] { (byte)SpeedStep01, (byte)SpeedStep02, (byte)SpeedStep03, (byte)SpeedStep04, (byte)SpeedStep05, (byte)SpeedStep06, (byte)SpeedStep07, (byte)SpeedStep08, (byte)SpeedStep09, (byte)SpeedStep10, (byte)SpeedStep11, (byte)SpeedStep12, (byte)SpeedStep13, (byte)SpeedStep14, (byte)SpeedStep15, (byte)SpeedStep16, (byte)SpeedStep17, (byte)SpeedStep18, (byte)SpeedStep19, (byte)SpeedStep20, (byte)SpeedStep21, (byte)SpeedStep22, (byte)SpeedStep23, (byte)SpeedStep24, (byte)SpeedStep25, (byte)SpeedStep26, (byte)SpeedStep27, (byte)SpeedStep28 };

                    //prüfen, ob alles übereinstimmt

                    //logarithm2
                    bool equals = true;
                    // The presets are tried in the order logarithm2, logarithm1, uniform,
                    // exponential1, exponential2, and the first table equal at all 28 positions
                    // wins. Each loop stops at the first differing index. Example: without a model
                    // SpeedStep01 reads 9, while every preset table starts with 1, so each loop
                    // breaks at i = 0 and the result is userDefined.
                    for (int i = 0; i < 28; i++)
                    {
                        if (!SpeedStepsLowerCurve[i].Equals(speedSteps[i]))
                        {
                            equals = false;
                            break;
                        }
                    }
                    if (equals)
                    {
                        // The label comes from the same translation key as the first entry of
                        // SpeedStepCurveItemsSource, so the returned text equals one of the
                        // picker's entries and can be selected there.
                        speedStepCurve = Translation.Translation.GetTranslation("eSpeedCharacteristics.logarithm2");
                    }
                    else
                    {
                        //logarithm1
                        equals = true;
                        // This is reached only when the previous table differed somewhere. equals
                        // is set back to true so that each table is compared from scratch.
                        for (int i = 0; i < 28; i++)
                        {
                            if (!SpeedStepsLowCurve[i].Equals(speedSteps[i]))
                            {
                                equals = false;
                                break;
                            }
                        }
                        if (equals)
                        {
                            speedStepCurve = Translation.Translation.GetTranslation("eSpeedCharacteristics.logarithm1");
                        }
                        else
                        {
                            //uniform
                            equals = true;
                            // The uniform label is matched against the SpeedStepsLinear table.
                            for (int i = 0; i < 28; i++)
                            {
                                if (!SpeedStepsLinear[i].Equals(speedSteps[i]))
                                {
                                    equals = false;
                                    break;
                                }
                            }
                            if (equals)
                            {
                                speedStepCurve = Translation.Translation.GetTranslation("eSpeedCharacteristics.uniform");
                            }
                            else
                            {
                                //exponential1
                                equals = true;
                                // The exponential1 label is matched against SpeedStepsHighCurve.
                                for (int i = 0; i < 28; i++)
                                {
                                    if (!SpeedStepsHighCurve[i].Equals(speedSteps[i]))
                                    {
                                        equals = false;
                                        break;
                                    }
                                }
                                if (equals)
                                {
                                    speedStepCurve = Translation.Translation.GetTranslation("eSpeedCharacteristics.exponential1");
                                }
                                else
                                {
                                    //exponential2
                                    equals = true;
                                    // The exponential2 label is matched against
                                    // SpeedStepsHigherCurve, the last of the five tables.
                                    for (int i = 0; i < 28; i++)
                                    {
                                        if (!SpeedStepsHigherCurve[i].Equals(speedSteps[i]))
                                        {
                                            equals = false;
                                            break;
                                        }
                                    }
                                    // A set of steps that differs from all five tables, even by a
                                    // single value at one step, is labelled userDefined.
                                    if (equals)
                                    {
                                        speedStepCurve = Translation.Translation.GetTranslation("eSpeedCharacteristics.exponential2");
                                    }
                                    else
                                    {
                                        //userDefined
                                        speedStepCurve = Translation.Translation.GetTranslation("eSpeedCharacteristics.userDefined");
                                    }
                                }
                            }
                        }
                    }
                }

                // The result is always the text of one of the six translation keys that
                // SpeedStepCurveItemsSource also uses.
                return speedStepCurve;
            }

            set
            {
                // When IsLoaded is false nothing is stored and the cached label keeps its value.
                // Only IsSpeedStepCustom is notified.
                if (IsLoaded)
                {
                    // The cache is cleared and SpeedStepCurve is read again, which classifies the
                    // steps as they are now. The early return therefore fires only when the chosen
                    // preset already matches the stored steps. Example: if the steps equal
                    // SpeedStepsLinear and uniform is picked again, nothing is written and no CVs
                    // are sent.
                    speedStepCurve = string.Empty;
                    // This return also skips the IsSpeedStepCustom notification at the end. A null
                    // value is not equal to the label, so it passes this check and then throws a
                    // NullReferenceException at the first value.Equals below.
                    if (SpeedStepCurve.Equals(value))
                        return;

                    //neue Fahrstufen übernehmen
                    byte[] speedSteps = null;
                    // The chosen text is compared with freshly translated labels for the five
                    // preset keys, in the same order the getter uses. speedSteps then refers to
                    // the matching preset array itself, which is only read from.
                    if (value.Equals(Translation.Translation.GetTranslation("eSpeedCharacteristics.logarithm2")))
                    {
                        speedSteps = SpeedStepsLowerCurve;
                        speedStepCurve = value;
                    }
                    else
                    if (value.Equals(Translation.Translation.GetTranslation("eSpeedCharacteristics.logarithm1")))
                    {
                        speedSteps = SpeedStepsLowCurve;
                        speedStepCurve = value;
                    }
                    else
                    if (value.Equals(Translation.Translation.GetTranslation("eSpeedCharacteristics.uniform")))
                    {
                        speedSteps = SpeedStepsLinear;
                        speedStepCurve = value;
                    }
                    else
                    if (value.Equals(Translation.Translation.GetTranslation("eSpeedCharacteristics.exponential1")))
                    {
                        speedSteps = SpeedStepsHighCurve;
                        speedStepCurve = value;
                    }
                    else
                    if (value.Equals(Translation.Translation.GetTranslation("eSpeedCharacteristics.exponential2")))
                    {
                        speedSteps = SpeedStepsHigherCurve;
                        speedStepCurve = value;
                    }

                    // speedSteps stays null for the userDefined label or any other text, and in
                    // that case the steps are left as they are.
                    if (speedSteps != null)
                    {
                        // Each step goes through its property setter, which stores the byte in the
                        // model and raises that step's notification. Every preset table rises or
                        // stays level from one step to the next, so writing in this order leaves
                        // the table unchanged even if neighbour adjustment were enabled: any step
                        // pushed up early is overwritten by its own value later.
                        SpeedStep01 = speedSteps[0];
                        SpeedStep02 = speedSteps[1];
                        SpeedStep03 = speedSteps[2];
                        SpeedStep04 = speedSteps[3];
                        SpeedStep05 = speedSteps[4];
                        SpeedStep06 = speedSteps[5];
                        SpeedStep07 = speedSteps[6];
                        SpeedStep08 = speedSteps[7];
                        SpeedStep09 = speedSteps[8];
                        SpeedStep10 = speedSteps[9];
                        SpeedStep11 = speedSteps[10];
                        SpeedStep12 = speedSteps[11];
                        SpeedStep13 = speedSteps[12];
                        SpeedStep14 = speedSteps[13];
                        SpeedStep15 = speedSteps[14];
                        SpeedStep16 = speedSteps[15];
                        SpeedStep17 = speedSteps[16];
                        SpeedStep18 = speedSteps[17];
                        SpeedStep19 = speedSteps[18];
                        SpeedStep20 = speedSteps[19];
                        SpeedStep21 = speedSteps[20];
                        SpeedStep22 = speedSteps[21];
                        SpeedStep23 = speedSteps[22];
                        SpeedStep24 = speedSteps[23];
                        SpeedStep25 = speedSteps[24];
                        SpeedStep26 = speedSteps[25];
                        SpeedStep27 = speedSteps[26];
                        SpeedStep28 = speedSteps[27];

                        // The five preset curves write straight to the decoder only when its
                        // configuration has automatic CV writing enabled and its car's command
                        // station is a DrateViaProgrammer; with any other station the new
                        // values stay in the model and nothing is sent from here.
                        if (EngineBaseModel is Models.Implementions.BaseDecoder && (EngineBaseModel as Models.Implementions.BaseDecoder).Decoder.AutomaticWriteConfigurationVariable && (EngineBaseModel as Models.Implementions.BaseDecoder).Decoder.Car.CommandStation is BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer)
                        {
                            // The write runs on a thread-pool task that the setter does not await.
                            // The setter, and with it the view, returns while CVs may still be in
                            // transit, and any exception ends in that unobserved task rather than
                            // reaching the caller.
                            System.Threading.Tasks.Task.Run(async () =>
                            {
                                // The HUD call is queued onto the main thread from the pool
                                // thread. BeginInvokeOnMainThread only queues it, so the write
                                // below may begin before the HUD is visible.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    BrilaTor.Models.App.OnShowHud(this, new BrilaTor.EventArgs.ShowHudEventArgs()
                                    {
                                        HudType = BrilaTor.EventArgs.ShowHudEventArgs.eHudType.Activity,
                                        Message = Translation.Translation.GetTranslation("process.writing")
                                    });
                                });

                                try
                                {
                                // WriteChangedConfigurationVariables is called only when the
                                // decoder is an iDecoder. For any other decoder nothing is written
                                // from here, yet the HUD is still shown and the queue is still
                                // polled.
                                if ((EngineBaseModel as Models.Implementions.BaseDecoder).Decoder is BrilaTor.Models.Abstracts.iDecoder)
                                {
                                    await ((EngineBaseModel as Models.Implementions.BaseDecoder).Decoder as BrilaTor.Models.Abstracts.iDecoder).WriteChangedConfigurationVariables();
                                }

                                //warten bis fertig
                                await System.Threading.Tasks.Task.Delay(1000);
                                // After a fixed one-second wait, the DrateViaProgrammer's
                                // CvQueryStackCount is checked every 300 ms until it reads 0.
                                // Example: a queue that empties at 1.7 s is noticed at 1.9 s (1000
                                // + 300 + 300 + 300 ms), so the HUD stays up for at least one
                                // second. If the count never reaches 0, the loop keeps polling.
                                while (((EngineBaseModel as Models.Implementions.BaseDecoder).Decoder.Car.CommandStation as BrilaTor.Models.CommandStations.DrateViaProgrammer.DrateViaProgrammer).CvQueryStackCount != 0)
                                {
                                    await System.Threading.Tasks.Task.Delay(300);
                                }

                                }
                                finally
                                {
                                // The HUD is removed once the queue is empty or the write has
                                // ended with an error, so the user cannot start another change
                                // while writes are still pending.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    BrilaTor.Models.App.OnRemoveHud(this, System.EventArgs.Empty);
                                });
                                }
                                await System.Threading.Tasks.Task.Delay(500);
                            });
                        }
                    }
                    else
                    {
                        // A userDefined or unrecognised label only becomes the cached label. The
                        // steps in the model and the CVs on the decoder are not touched.
                        speedStepCurve = Translation.Translation.GetTranslation("eSpeedCharacteristics.userDefined");
                    }
                }

                // This is raised on every path of the setter except the early return above.
                OnPropertyChanged(nameof(IsSpeedStepCustom));
            }
        }

        /// <summary>
        /// Ob die Fahrstufenkennlinie anpassbar ist
        /// </summary>
        public bool IsSpeedStepCustom => IsSpeedConfigurationAdvanced;

        /// <summary>
        /// Maximaler Eingabewert
        /// </summary>
        public uint SpeedStepsMaximum => EngineBaseModel == null ? 1 : EngineBaseModel.SpeedStepsMaximum;

        /// <summary>
        /// Multiplikator für die Eingabe wegen der Umrechnung für den Decoder (Eingabe in der Einheit 4 Volt)
        /// </summary>
        public double SpeedStepsMultiplier => EngineBaseModel == null ? 1 : EngineBaseModel.SpeedStepsMultiplier;


        /// <summary>
        /// Ob die Fahrstufen unabhängig voneinander eingestellt werden (benachbarte Fahrstufen werden nicht angepasst)
        /// </summary>
        private static bool SpeedStepsIndependent = true;


        /// <summary>
        /// Fahrstufe 1 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep01   // 1 - 255
        {
            // Without a model the steps fall back to 9, 18, 27 and so on, rising by 9 or 10 up to
            // 255 at step 28. These values match none of the five preset tables, so SpeedStepCurve
            // then reports userDefined.
            get => (ushort)(EngineBaseModel == null ? 9 : EngineBaseModel.SpeedStep1);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    // The stored step is the byte from the cast. Step 1 has no lower neighbour, so
                    // it can only push SpeedStep02 up.
                    EngineBaseModel.SpeedStep1 = (byte)value;

                    // SpeedStepsIndependent is a private static flag, shared by all instances,
                    // that is true and never assigned in this class. This branch and every
                    // neighbour branch in the 28 step setters are therefore skipped, and steps may
                    // be stored out of order, for example step 3 below step 2.
                    if (!SpeedStepsIndependent && SpeedStep02 < value)
                    {
                        SpeedStep02 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 2 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep02   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 18 : EngineBaseModel.SpeedStep2);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep2 = (byte)value;

                    // With neighbour adjustment enabled, a middle step pushes its lower neighbour
                    // down and its upper neighbour up, and the change ripples outward through
                    // their setters. Example: with steps 40, 50, 60, 65, setting step 2 to 70
                    // raises step 3 to 70, whose setter then raises step 4 to 70, and so on until
                    // a step is already at 70 or more.
                    if (!SpeedStepsIndependent && SpeedStep01 > value)
                    {
                        SpeedStep01 = value;
                    }

                    // An upward ripple ends at the latest at SpeedStep28, whose setter has no
                    // upper check. A downward ripple ends at SpeedStep01, which has no lower one.
                    if (!SpeedStepsIndependent && SpeedStep03 < value)
                    {
                        SpeedStep03 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 3 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep03   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 27 : EngineBaseModel.SpeedStep3);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep3 = (byte)value;

                    // The lower check runs before the upper one, so with adjustment enabled a
                    // downward ripple through steps 2 and 1 finishes before step 4 is considered.
                    if (!SpeedStepsIndependent && SpeedStep02 > value)
                    {
                        SpeedStep02 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep04 < value)
                    {
                        SpeedStep04 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 4 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep04   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 36 : EngineBaseModel.SpeedStep4);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep4 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep03 > value)
                    {
                        SpeedStep03 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep05 < value)
                    {
                        SpeedStep05 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 5 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep05   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 45 : EngineBaseModel.SpeedStep5);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep5 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep04 > value)
                    {
                        SpeedStep04 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep06 < value)
                    {
                        SpeedStep06 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 6 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep06   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 54 : EngineBaseModel.SpeedStep6);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep6 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep05 > value)
                    {
                        SpeedStep05 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep07 < value)
                    {
                        SpeedStep07 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 7 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep07   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 63 : EngineBaseModel.SpeedStep7);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep7 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep06 > value)
                    {
                        SpeedStep06 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep08 < value)
                    {
                        SpeedStep08 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 8 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep08   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 72 : EngineBaseModel.SpeedStep8);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep8 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep07 > value)
                    {
                        SpeedStep07 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep09 < value)
                    {
                        SpeedStep09 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 9 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep09   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 81 : EngineBaseModel.SpeedStep9);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep9 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep08 > value)
                    {
                        SpeedStep08 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep10 < value)
                    {
                        SpeedStep10 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 10 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep10   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 91 : EngineBaseModel.SpeedStep10);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep10 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep09 > value)
                    {
                        SpeedStep09 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep11 < value)
                    {
                        SpeedStep11 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 11 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep11   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 100 : EngineBaseModel.SpeedStep11);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep11 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep10 > value)
                    {
                        SpeedStep10 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep12 < value)
                    {
                        SpeedStep12 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 12 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep12   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 109 : EngineBaseModel.SpeedStep12);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep12 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep11 > value)
                    {
                        SpeedStep11 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep13 < value)
                    {
                        SpeedStep13 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 13 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep13   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 118 : EngineBaseModel.SpeedStep13);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep13 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep12 > value)
                    {
                        SpeedStep12 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep14 < value)
                    {
                        SpeedStep14 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 14 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep14   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 127 : EngineBaseModel.SpeedStep14);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep14 = (byte)value;

                    // As in every step setter, the neighbour is read back from the model, so the
                    // comparison sees the byte that step already holds, including one just set by
                    // an earlier step of the same ripple.
                    if (!SpeedStepsIndependent && SpeedStep13 > value)
                    {
                        SpeedStep13 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep15 < value)
                    {
                        SpeedStep15 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 15 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep15   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 136 : EngineBaseModel.SpeedStep15);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep15 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep14 > value)
                    {
                        SpeedStep14 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep16 < value)
                    {
                        SpeedStep16 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 16 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep16   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 145 : EngineBaseModel.SpeedStep16);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep16 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep15 > value)
                    {
                        SpeedStep15 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep17 < value)
                    {
                        SpeedStep17 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 17 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep17   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 154 : EngineBaseModel.SpeedStep17);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep17 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep16 > value)
                    {
                        SpeedStep16 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep18 < value)
                    {
                        SpeedStep18 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 18 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep18   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 163 : EngineBaseModel.SpeedStep18);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep18 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep17 > value)
                    {
                        SpeedStep17 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep19 < value)
                    {
                        SpeedStep19 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 19 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep19   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 173 : EngineBaseModel.SpeedStep19);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep19 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep18 > value)
                    {
                        SpeedStep18 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep20 < value)
                    {
                        SpeedStep20 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 20 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep20   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 182 : EngineBaseModel.SpeedStep20);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep20 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep19 > value)
                    {
                        SpeedStep19 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep21 < value)
                    {
                        SpeedStep21 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 21 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep21   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 191 : EngineBaseModel.SpeedStep21);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep21 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep20 > value)
                    {
                        SpeedStep20 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep22 < value)
                    {
                        SpeedStep22 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 22 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep22   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 200 : EngineBaseModel.SpeedStep22);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep22 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep21 > value)
                    {
                        SpeedStep21 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep23 < value)
                    {
                        SpeedStep23 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 23 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep23   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 209 : EngineBaseModel.SpeedStep23);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep23 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep22 > value)
                    {
                        SpeedStep22 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep24 < value)
                    {
                        SpeedStep24 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 24 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep24   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 218 : EngineBaseModel.SpeedStep24);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep24 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep23 > value)
                    {
                        SpeedStep23 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep25 < value)
                    {
                        SpeedStep25 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 25 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep25   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 227 : EngineBaseModel.SpeedStep25);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep25 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep24 > value)
                    {
                        SpeedStep24 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep26 < value)
                    {
                        SpeedStep26 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 26 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep26   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 236 : EngineBaseModel.SpeedStep26);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep26 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep25 > value)
                    {
                        SpeedStep25 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep27 < value)
                    {
                        SpeedStep27 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 27 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep27   // 1 - 255
        {
            get => (ushort)(EngineBaseModel == null ? 245 : EngineBaseModel.SpeedStep27);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    EngineBaseModel.SpeedStep27 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep26 > value)
                    {
                        SpeedStep26 = value;
                    }

                    if (!SpeedStepsIndependent && SpeedStep28 < value)
                    {
                        SpeedStep28 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fahrstufe 28 (resultierend 1V-3V des Motors mit 0 - 255)
        /// </summary>
        public ushort SpeedStep28   // 1 - 255
        {
            // Step 28 falls back to 255 without a model, the top of the byte range. The fallback
            // set still fails every preset comparison in SpeedStepCurve at step 1.
            get => (ushort)(EngineBaseModel == null ? 255 : EngineBaseModel.SpeedStep28);
            set
            {
                if (IsLoaded && EngineBaseModel != null)
                {
                    // The top step can only pull SpeedStep27 down; there is no higher step to
                    // push.
                    EngineBaseModel.SpeedStep28 = (byte)value;

                    if (!SpeedStepsIndependent && SpeedStep27 > value)
                    {
                        SpeedStep27 = value;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CV für #SpeedStep01
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep01Cv
        {
            get
            {
                // Each step's CV wrapper maps the two-digit property name to the model's unpadded
                // member. SpeedStep01Cv wraps EngineBaseModel.SpeedStep1Cv, and without a model it
                // wraps null like the other CV properties.
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep1Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep02
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep02Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep2Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep03
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep03Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep3Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep04
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep04Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep4Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep05
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep05Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep5Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep06
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep06Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep6Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep07
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep07Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep7Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep08
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep08Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep8Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep09
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep09Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep9Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep10
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep10Cv
        {
            get
            {
                // From step 10 on, the padded and unpadded names coincide: SpeedStep10Cv wraps
                // EngineBaseModel.SpeedStep10Cv.
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep10Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep11
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep11Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep11Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep12
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep12Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep12Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep13
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep13Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep13Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep14
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep14Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep14Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep15
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep15Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep15Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep16
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep16Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep16Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep17
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep17Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep17Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep18
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep18Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep18Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep19
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep19Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep19Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep20
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep20Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep20Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep21
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep21Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep21Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep22
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep22Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep22Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep23
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep23Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep23Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep24
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep24Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep24Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep25
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep25Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep25Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep26
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep26Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep26Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep27
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep27Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep27Cv);
            }
        }

        /// <summary>
        /// CV für #SpeedStep28
        /// </summary>
        public ConfigurationVariableViewModel SpeedStep28Cv
        {
            get
            {
                return EngineBaseModel == null ? new ConfigurationVariableViewModel(null) :
                    new ConfigurationVariableViewModel(EngineBaseModel.SpeedStep28Cv);
            }
        }


        /// <summary>
        /// Ob Railcom unterstützt wird und die Möglichkeit der Eingabe besteht
        /// </summary>
        public bool HasRailcomRealSpeedFactor => !(CurrentObject is Interfaces.Project.Protocol.IRailcom) ? false : (CurrentObject as Interfaces.Project.Protocol.IRailcom).HasRailcomRealSpeedFactor;

        /// <summary>
        /// Korrekturfaktor für Railcom-Echtzeitberechnung
        /// </summary>
        public int RailcomRealSpeedFactor   // 1 - 255
        {
            // The Railcom settings depend only on CurrentObject implementing IRailcom, not on
            // EngineBaseModel. They can therefore be available while the engine settings show
            // their fallbacks, and the other way round. Without IRailcom the getter returns 0.
            get => !(CurrentObject is Interfaces.Project.Protocol.IRailcom) ? 0 : (CurrentObject as Interfaces.Project.Protocol.IRailcom).RailcomRealSpeedFactor;
            set
            {
                // The write also requires HasRailcomRealSpeedFactor, so an IRailcom object that
                // reports no support keeps its value. The int is narrowed to byte like the other
                // settings.
                if (IsLoaded && HasRailcomRealSpeedFactor)
                {
                    (CurrentObject as Interfaces.Project.Protocol.IRailcom).RailcomRealSpeedFactor = (byte)value;
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CV für #RailcomRealSpeedFactor
        /// </summary>
        public ConfigurationVariableViewModel RailcomRealSpeedFactorCv
        {
            get
            {
                // Unlike the engine CV properties, this one tests capability rather than presence:
                // an IRailcom object whose HasRailcomRealSpeedFactor is false also gets a wrapper
                // around null.
                return HasRailcomRealSpeedFactor ? new ConfigurationVariableViewModel((CurrentObject as Interfaces.Project.Protocol.IRailcom).RailcomRealSpeedFactorCv) :
                    new ConfigurationVariableViewModel(null);
            }
        }

        /// <summary>
        /// Fahrstufenkennlinie / Aussteuerkennlinie
        /// </summary>
        public enum eSpeedStepsCurve : int
        {
            /// <summary>
            /// benutzerdefiniert
            /// </summary>
            Custom = 0,

            /// <summary>
            /// linear
            /// </summary>
            Linear = 1,

            /// <summary>
            /// logarithmisch 2
            /// </summary>
            Lower = 2,

            /// <summary>
            /// logarithmisch 1
            /// </summary>
            Low = 3,

            /// <summary>
            /// exponentiell 1
            /// </summary>
            High = 4,

            /// <summary>
            /// exponentiell 2
            /// </summary>
            Higher = 5,
        }

    }
}
