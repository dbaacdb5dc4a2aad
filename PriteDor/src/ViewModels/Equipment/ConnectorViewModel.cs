/*
 * Binds one decoder output to a settings screen. The constructor finds the matching connector on
 * the given object, and the bindable properties then read and write that connector. Writes from
 * the screen reach the model only while the screen is loaded, and most setters then raise the
 * names of every property whose value depends on the change. Changes that start in the model
 * arrive through the connector's PropertyChanged event; the constructor's handler re-raises them
 * and expands them into derived names. When the object exposes blink generators, the IsLoaded
 * setter also resets the first generator name cache, manages a cancellation source, and can store
 * the decoder details on unload.
 */
using BrilaTor.Models.Abstracts;
using PriteDor.Models;
using PriteDor.Models.Implementions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace PriteDor.ViewModels.Equipment
{
    /// <summary>
    /// View model for one decoder output. It wraps the matching connector of CurrentObject and
    /// exposes its settings as bindable properties. Every setter writes to the model only while
    /// IsLoaded is true. Each setter still raises its change notification, so a control that pushed
    /// a value during initialization re-reads the model value.
    /// </summary>
    public class ConnectorViewModel : BaseViewModel
    {
        /// <summary>
        /// Created each time the screen is loaded and cancelled when it is unloaded, and only when
        /// CurrentObject exposes blink generators.
        /// </summary>
        private CancellationTokenSource extendedBlinkGeneratorCancellationToken = null;

        /// <summary>
        /// Set by the Description setter. When the screen unloads it decides whether the decoder
        /// details are stored.
        /// </summary>
        private bool descriptionChanged = false;

        #region Subclasses

        /// <summary>
        /// Assigned once in the constructor and never replaced. It stays null when CurrentObject is
        /// not an IConnectors, and then each getter that reads a member of Connector throws
        /// NullReferenceException, so bindings need an object that exposes connectors.
        /// </summary>
        public Interfaces.Project.IConnector Connector { get; private set; }

        /// <summary>
        /// Kept as object because the code tests it against several shapes: IConnectors in the
        /// constructor, IExtendedBlinkGenerators in IsLoaded and the generator lists, and one
        /// concrete decoder type when the description is stored.
        /// </summary>
        public object CurrentObject { get; private set; }

        #endregion

        #region Initialization

        /// <summary>
        /// The connector is found by matching its Name against the requested connector. The title
        /// line dereferences Connector, so the requested connector must be in the list. If
        /// CurrentObject is not an IConnectors, nothing is set up and Connector stays null.
        /// </summary>
        public ConnectorViewModel(object currentObject, BrilaTor.Enums.eConnectorPhysical connector) 
        {
            // Stored before the type check, so CurrentObject is set even when no connector is
            // found. IsLoaded and the generator lists read it later.
            CurrentObject = currentObject;

            if (CurrentObject is Interfaces.Project.IConnectors)
            {
                // GetConnectors is enumerated once. The loop stops at the first connector whose
                // Name equals the requested enum value, so a later connector with the same Name is
                // never picked.
                foreach (var conn in (CurrentObject as Interfaces.Project.IConnectors).GetConnectors())
                {
                    if (conn.Name == connector)
                    {
                        Connector = conn;
                        break;
                    }
                }

                // Both parts go through the translation lookup. The second key is built from the
                // enum name, so a connector named X looks up "eConnectorName.X", the same key
                // DescriptionPlaceholder uses. If no connector matched, Connector is null here and
                // this line throws before the event handler below is attached.
                this.Title = string.Format("{0} - {1}", BrilaTor.Translation.Translation.GetTranslation("title.equipment"), BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorName.{0}", Connector.Name.ToString())));

                // The flash lamp flags are seeded from the model here. After this they change only
                // through the LightEffect and LightEffect2 setters.
                HasExtendedBlinkGenertator = Connector.LightEffect == BrilaTor.Enums.eConnectorEffect.FlashLamp;

                HasExtendedBlinkGenertator2 = Connector.LightEffect2 == BrilaTor.Enums.eConnectorEffect.FlashLamp;

                // Every model property name is raised again under the same name first, so
                // view-model properties that share a model name refresh automatically. The switch
                // then adds the derived properties that depend on that model property.
                Connector.PropertyChanged += (sender, e) =>
                {
                    OnPropertyChanged(e.PropertyName);

                    // The names raised in these cases must match view-model property names
                    // exactly, including the Genertator spelling. A mismatched string raises a
                    // name that no property here has, and the bound control keeps its old value.
                    switch (e.PropertyName)
                    {
                        // Changing the regulated flag changes which steam mode is shown and
                        // whether each load-based steam control is available, so all of these are
                        // refreshed.
                        case "IsSteamActivityRegulated":
                            OnPropertyChanged("SteamSettingValue");
                            OnPropertyChanged("IsSteamActivityRegulated");
                            OnPropertyChanged("HasSteamPwmBasedOnLoad");
                            OnPropertyChanged("IsSteamPwmBasedOnLoad");
                            OnPropertyChanged("SteamPwmActivating");
                            OnPropertyChanged("HasSteamPwmBasedOnLoad");
                            OnPropertyChanged("HasSteamLoadThreshold");
                            OnPropertyChanged("HasSteamPwmDrive");
                            OnPropertyChanged("HasSteamPwmLoad");
                            OnPropertyChanged("HasSteamSpeedThreshold");

                            break;
                        // The view-model getter for HasSteamPwmBasedOnLoad does not read the load
                        // flag, so it is left out here and only the four gated steam values are
                        // raised. SteamSettingValue, which does read the load flag, is raised by
                        // its own setter rather than here.
                        case "IsSteamPwmBasedOnLoad":
                            OnPropertyChanged("HasSteamPwmLoad");
                            OnPropertyChanged("HasSteamLoadThreshold");
                            OnPropertyChanged("HasSteamPwmDrive");
                            OnPropertyChanged("HasSteamSpeedThreshold");
                            break;

                        // The effect parameters come from the current effect on the model. Their
                        // label, range, value, multiplier and CV all change when the light effect
                        // or the turn-on effect changes.
                        case "LightEffect":
                            OnPropertyChanged("LightEffect");
                            OnPropertyChanged("HasLightEffectParameter1");
                            OnPropertyChanged("LightEffectParameter1Translation");
                            OnPropertyChanged("LightEffectParameter1Minimum");
                            OnPropertyChanged("LightEffectParameter1Maximum");
                            OnPropertyChanged("LightEffectParameter1");
                            OnPropertyChanged("LightEffectParameter1Multiplier");
                            OnPropertyChanged("LightEffectParameter1Cv");
                            OnPropertyChanged("HasLightEffectParameter2");
                            OnPropertyChanged("LightEffectParameter2Translation");
                            OnPropertyChanged("LightEffectParameter2Minimum");
                            OnPropertyChanged("LightEffectParameter2Maximum");
                            OnPropertyChanged("LightEffectParameter2");
                            OnPropertyChanged("LightEffectParameter2Multiplier");
                            OnPropertyChanged("LightEffectParameter2Cv");
                            break;
                        case "TurnOnEffect":
                            OnPropertyChanged("TurnOnEffect");
                            OnPropertyChanged("HasLightEffectParameter1");
                            OnPropertyChanged("LightEffectParameter1Translation");
                            OnPropertyChanged("LightEffectParameter1Minimum");
                            OnPropertyChanged("LightEffectParameter1Maximum");
                            OnPropertyChanged("LightEffectParameter1");
                            OnPropertyChanged("LightEffectParameter1Multiplier");
                            OnPropertyChanged("LightEffectParameter1Cv");
                            OnPropertyChanged("HasLightEffectParameter2");
                            OnPropertyChanged("LightEffectParameter2Translation");
                            OnPropertyChanged("LightEffectParameter2Minimum");
                            OnPropertyChanged("LightEffectParameter2Maximum");
                            OnPropertyChanged("LightEffectParameter2");
                            OnPropertyChanged("LightEffectParameter2Multiplier");
                            OnPropertyChanged("LightEffectParameter2Cv");
                            break;
                        // The picker shows the generator name, not the index, so the name property
                        // is raised when the index changes.
                        case "ExtendedBlinkGeneratorIndex":
                            // The case label uses the model spelling Generator, while the raised
                            // name keeps the view-model spelling Genertator. Renaming either side
                            // breaks this mapping.
                            OnPropertyChanged("ExtendedBlinkGenertator");
                            break;

                        // The second effect drives its own parameter names with the LightEffect2
                        // prefix. None of the first effect's parameters are raised here, so the
                        // two blocks refresh independently.
                        case "LightEffect2":
                            OnPropertyChanged("LightEffect2");
                            OnPropertyChanged("HasLightEffect2Parameter1");
                            OnPropertyChanged("LightEffect2Parameter1Translation");
                            OnPropertyChanged("LightEffect2Parameter1Minimum");
                            OnPropertyChanged("LightEffect2Parameter1Maximum");
                            OnPropertyChanged("LightEffect2Parameter1");
                            OnPropertyChanged("LightEffect2Parameter1Multiplier");
                            OnPropertyChanged("LightEffect2Parameter1Cv");
                            OnPropertyChanged("HasLightEffect2Parameter2");
                            OnPropertyChanged("LightEffect2Parameter2Translation");
                            OnPropertyChanged("LightEffect2Parameter2Minimum");
                            OnPropertyChanged("LightEffect2Parameter2Maximum");
                            OnPropertyChanged("LightEffect2Parameter2");
                            OnPropertyChanged("LightEffect2Parameter2Multiplier");
                            OnPropertyChanged("LightEffect2Parameter2Cv");
                            break;
                        case "TurnOnEffect2":
                            OnPropertyChanged("TurnOnEffect2");
                            OnPropertyChanged("HasLightEffect2Parameter1");
                            OnPropertyChanged("LightEffect2Parameter1Translation");
                            OnPropertyChanged("LightEffect2Parameter1Minimum");
                            OnPropertyChanged("LightEffect2Parameter1Maximum");
                            OnPropertyChanged("LightEffect2Parameter1");
                            OnPropertyChanged("LightEffect2Parameter1Multiplier");
                            OnPropertyChanged("LightEffect2Parameter1Cv");
                            OnPropertyChanged("HasLightEffect2Parameter2");
                            OnPropertyChanged("LightEffect2Parameter2Translation");
                            OnPropertyChanged("LightEffect2Parameter2Minimum");
                            OnPropertyChanged("LightEffect2Parameter2Maximum");
                            OnPropertyChanged("LightEffect2Parameter2");
                            OnPropertyChanged("LightEffect2Parameter2Multiplier");
                            OnPropertyChanged("LightEffect2Parameter2Cv");
                            break;
                    }
                };
            }
        }

        /// <summary>
        /// Holds the FlashLamp comparison made by the constructor or the LightEffect setter. It is
        /// not a live read of the model, and HasExtendedBlinkGenertatorCrossVisible reads this
        /// value.
        /// </summary>
        private bool hasExtendedBlinkGenertator = false;

        private byte extendedBlinkGenertatorImageOpacityIndex = 0;
        private double extendedBlinkGenertatorImageOpacity = 0;

        /// <summary>
        /// Cache behind ExtendedBlinkGenertatorItemsSource. Null means the next read rebuilds the
        /// list from GetBlinkGenerators, and the unload branch of IsLoaded sets it back to null.
        /// </summary>
        private string[] possibleExtendedBlinkGenertators = null;
        #endregion

        #region Procedures

        /// <summary>
        /// Loading and unloading also control the blink generator lifecycle. This only happens when
        /// CurrentObject exposes blink generators.
        /// </summary>
        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }
            set
            {
                // Everything in this block, including storing the description, runs only for
                // objects that expose blink generators. For any other object, an edited
                // description stays in the model on unload and the store call is not made.
                if (CurrentObject is Interfaces.Project.IExtendedBlinkGenerators)
                {
                    // Each load creates a fresh source, so a load after an unload does not see the
                    // earlier cancelled source.
                    if (value)
                        extendedBlinkGeneratorCancellationToken = new CancellationTokenSource();
                    else
                    {
                        // On unload the cached generator names are cleared. The next load then
                        // rebuilds them from the current generators.
                        possibleExtendedBlinkGenertators = null;

                        // The null check covers an unload that comes before any load, when no
                        // source has been created yet.
                        if (extendedBlinkGeneratorCancellationToken != null)
                            extendedBlinkGeneratorCancellationToken.Cancel();

                        // Storing runs synchronously, so the unload waits until the decoder
                        // details are written. It happens only if the description was edited and
                        // the object is of this decoder type.
                        if (descriptionChanged & CurrentObject is ZendalixIntelliDrive)
                            BrilaTor.Helpers.AsyncHelpers.RunSync(() => (CurrentObject as ZendalixIntelliDrive).Decoder.StoreDecoderDetails());
                    }
                }

                // The base value is set after the cleanup above. The notifications below then read
                // the new state.
                base.IsLoaded = value;

                // These getters return true while not loaded, so they must be re-evaluated when
                // the loaded state flips.
                OnPropertyChanged("HasExtendedBlinkGenertatorCrossVisible");
                OnPropertyChanged("HasExtendedBlinkGenertator2CrossVisible");

                OnPropertyChanged("IsConnectorTypeLight");
            }
        }

        #endregion

        #region Bindings

        #region Properties as an Object

        /// <summary>
        /// Raw enum value of the matched connector, without translation. Title and
        /// DescriptionPlaceholder show the translated form.
        /// </summary>
        public BrilaTor.Enums.eConnectorName ConnectorName { get { return Connector.Name; } }

        /// <summary>
        /// An edit is applied and flagged for storing only while loaded.
        /// </summary>
        public string Description
        {
            get
            {
                return Connector.Description;
            }
            set
            {
                if (IsLoaded)
                {
                    Connector.Description = value;

                    // Nothing in this class clears this flag, so once set it stays true for the
                    // rest of this instance's life.
                    descriptionChanged = true;
                }

                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Shown when the description is empty. It is the translated name of the connector.
        /// </summary>
        public string DescriptionPlaceholder { get { return BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorName.{0}", Connector.Name.ToString())); } }

        #endregion
        #region ConnectorType

        /// <summary>
        /// The type selector is shown only when there is a real choice. If just one type is
        /// available, for example only Light, the count is 1 and the selector is hidden.
        /// </summary>
        public bool IsConnectorTypeVisible
        {
            get
            {
                // Eight support flags are summed. For example, a connector offering Off and Light
                // gives 2, so the selector is shown. A connector offering none gives 0, and the
                // selector is hidden just as it is with 1.
                int count = 0;
                if (HasConnectorTypeOff) count++;
                if (HasConnectorTypeCoupling) count++;
                if (HasConnectorTypeLogic) count++;
                if (HasConnectorTypeSusi) count++;
                if (HasConnectorTypeLight) count++;
                if (HasConnectorTypeMotor) count++;
                if (HasConnectorTypeServo) count++;
                if (HasConnectorTypeSteam) count++;

                return count > 1;
            }
        }

        #region HasConnectorTypeCoupling
        /// <summary>
        /// The HasConnectorType properties pass the model's support flags through on every read and
        /// feed IsConnectorTypeVisible. They are raised only when the model itself raises the same
        /// name and the constructor handler re-raises it.
        /// </summary>
        public bool HasConnectorTypeCoupling { get { return Connector.HasConnectorTypeCoupling; } } 
        #endregion

        #region HasConnectorTypeLogic
        public bool HasConnectorTypeLogic { get { return Connector.HasConnectorTypeLogic; } } 
        #endregion

        #region HasConnectorTypeOff
        public bool HasConnectorTypeOff { get { return Connector.HasConnectorTypeOff; } } 
        #endregion

        #region HasConnectorTypeSusi
        public bool HasConnectorTypeSusi { get { return Connector.HasConnectorTypeSusi; } } 
        #endregion

        #region HasConnectorTypeLight
        public bool HasConnectorTypeLight { get { return Connector.HasConnectorTypeLight; } } 
        #endregion

        #region HasConnectorTypeMotor
        public bool HasConnectorTypeMotor { get { return Connector.HasConnectorTypeMotor; } } 
        #endregion

        #region HasConnectorTypeServo
        public bool HasConnectorTypeServo { get { return Connector.HasConnectorTypeServo; } }
        #endregion

        #region HasConnectorTypeSteam
        public bool HasConnectorTypeSteam { get { return Connector.HasConnectorTypeSteam; } }

        #endregion

        #region IsConnectorTypeCoupling

        /// <summary>
        /// The connector types act as a radio group. Only a true value on a type that is not
        /// already active changes anything, and it clears the other types. A false value is ignored
        /// because deselection happens by selecting another type. All type names are raised so
        /// every radio button re-reads the model.
        /// </summary>
        public bool IsConnectorTypeCoupling
        {
            get
            {
                return Connector.IsConnectorTypeCoupling;
            }
            set
            {
                // This guard reads the model flag directly, while the other type setters read
                // their view-model getter. The results agree while loaded, because
                // IsConnectorTypeLight, the only getter that differs from its model flag, returns
                // the model flag once IsLoaded is true.
                if (IsLoaded & value & !Connector.IsConnectorTypeCoupling)
                {
                    Connector.IsConnectorTypeCoupling = true;

                    Connector.IsConnectorTypeOff = false;

                    Connector.IsConnectorTypeLogic = false;
                    Connector.IsConnectorTypeSusi = false;
                    Connector.IsConnectorTypeLight = false;
                    Connector.IsConnectorTypeMotor = false;
                    Connector.IsConnectorTypeServo = false;
                    Connector.IsConnectorTypeSteam = false;
                }

                OnPropertyChanged("IsConnectorTypeOff");
                OnPropertyChanged("IsConnectorTypeCoupling");
                OnPropertyChanged("IsConnectorTypeLogic");
                OnPropertyChanged("IsConnectorTypeSusi");
                OnPropertyChanged("IsConnectorTypeLight");
                OnPropertyChanged("IsConnectorTypeMotor");
                OnPropertyChanged("IsConnectorTypeServo");
                OnPropertyChanged("IsConnectorTypeSteam");
            }
        } 
        #endregion

        #region IsConnectorTypeOff

        public bool IsConnectorTypeOff
        {
            get
            {
                return Connector.IsConnectorTypeOff;
            }
            set
            {
                // Worked case: Light is active and the user ticks Off while loaded. The guard
                // passes (loaded, true, Off currently false), Off is set, and the seven others
                // including Light are cleared. All eight names are then raised, so the Light
                // button drops its tick.
                if (IsLoaded & value & !IsConnectorTypeOff)
                {
                    Connector.IsConnectorTypeOff = true;

                    Connector.IsConnectorTypeCoupling = false;
                    Connector.IsConnectorTypeLogic = false;
                    Connector.IsConnectorTypeSusi = false;
                    Connector.IsConnectorTypeLight = false;
                    Connector.IsConnectorTypeMotor = false;
                    Connector.IsConnectorTypeServo = false;
                    Connector.IsConnectorTypeSteam = false;
                }

                OnPropertyChanged("IsConnectorTypeOff");
                OnPropertyChanged("IsConnectorTypeLight");
                OnPropertyChanged("IsConnectorTypeLogic");
                OnPropertyChanged("IsConnectorTypeSusi");
                OnPropertyChanged("IsConnectorTypeCoupling");
                OnPropertyChanged("IsConnectorTypeMotor");
                OnPropertyChanged("IsConnectorTypeServo");
                OnPropertyChanged("IsConnectorTypeSteam");
            }
        }

        #endregion

        #region IsConnectorTypeLogic

        public bool IsConnectorTypeLogic
        {
            get
            {
                return Connector.IsConnectorTypeLogic;
            }
            set
            {
                // A false pushed into this property fails the value test and writes nothing, so
                // Logic is cleared only as a side effect of another type's setter.
                if (IsLoaded & value & !IsConnectorTypeLogic)
                {
                    // Here the other flags are cleared around setting Logic true, in a different
                    // order from the Off setter. The end state is the same single true flag.
                    Connector.IsConnectorTypeCoupling = false;
                    Connector.IsConnectorTypeOff = false;
                    Connector.IsConnectorTypeLogic = true;
                    Connector.IsConnectorTypeLight = false;
                    Connector.IsConnectorTypeMotor = false;
                    Connector.IsConnectorTypeServo = false;
                    Connector.IsConnectorTypeSteam = false;
                    Connector.IsConnectorTypeSusi = false;
                }

                OnPropertyChanged("IsConnectorTypeOff");
                OnPropertyChanged("IsConnectorTypeLight");
                OnPropertyChanged("IsConnectorTypeLogic");
                OnPropertyChanged("IsConnectorTypeSusi");
                OnPropertyChanged("IsConnectorTypeCoupling");
                OnPropertyChanged("IsConnectorTypeMotor");
                OnPropertyChanged("IsConnectorTypeServo");
                OnPropertyChanged("IsConnectorTypeSteam");
            }
        } 
        #endregion

        #region IsConnectorTypeSusi

        public bool IsConnectorTypeSusi
        {
            get
            {
                return Connector.IsConnectorTypeSusi;
            }
            set
            {
                // If Susi is already active, a repeated true fails the third test and writes
                // nothing, but the eight names are still raised.
                if (IsLoaded & value & !IsConnectorTypeSusi)
                {
                    Connector.IsConnectorTypeOff = false;
                    Connector.IsConnectorTypeCoupling = false;
                    Connector.IsConnectorTypeLogic = false;
                    Connector.IsConnectorTypeSusi = true;
                    Connector.IsConnectorTypeLight = false;
                    Connector.IsConnectorTypeMotor = false;
                    Connector.IsConnectorTypeServo = false;
                    Connector.IsConnectorTypeSteam = false;
                }

                OnPropertyChanged("IsConnectorTypeOff");
                OnPropertyChanged("IsConnectorTypeLight");
                OnPropertyChanged("IsConnectorTypeLogic");
                OnPropertyChanged("IsConnectorTypeSusi");
                OnPropertyChanged("IsConnectorTypeCoupling");
                OnPropertyChanged("IsConnectorTypeMotor");
                OnPropertyChanged("IsConnectorTypeServo");
                OnPropertyChanged("IsConnectorTypeSteam");
            }
        } 
        #endregion

        #region IsConnectorTypeLight

        /// <summary>
        /// Before loading, this always reports true, so the light section is shown while the page
        /// builds. The IsLoaded setter raises it again afterwards.
        /// </summary>
        public bool IsConnectorTypeLight
        {
            get
            {
                // The || short-circuits, so before loading the model flag is not read at all.
                // During page construction this getter returns true even for a connector of
                // another type.
                return !IsLoaded || Connector.IsConnectorTypeLight;
            }
            set
            {
                // While loaded, the getter equals the model flag, so this guard behaves like those
                // of the other type setters.
                if (IsLoaded & value & !IsConnectorTypeLight)
                {
                    Connector.IsConnectorTypeOff = false;
                    Connector.IsConnectorTypeCoupling = false;
                    Connector.IsConnectorTypeLight = true;
                    Connector.IsConnectorTypeLogic = false;
                    Connector.IsConnectorTypeSusi = false;
                    Connector.IsConnectorTypeMotor = false;
                    Connector.IsConnectorTypeServo = false;
                    Connector.IsConnectorTypeSteam = false;
                }

                OnPropertyChanged("IsConnectorTypeOff");
                OnPropertyChanged("IsConnectorTypeLight");
                OnPropertyChanged("IsConnectorTypeLogic");
                OnPropertyChanged("IsConnectorTypeSusi");
                OnPropertyChanged("IsConnectorTypeCoupling");
                OnPropertyChanged("IsConnectorTypeMotor");
                OnPropertyChanged("IsConnectorTypeServo");
                OnPropertyChanged("IsConnectorTypeSteam");
            }
        }

        #endregion

        #region IsConnectorTypeMotor

        public bool IsConnectorTypeMotor
        {
            get
            {
                return Connector.IsConnectorTypeMotor;
            }
            set
            {
                // Motor follows the same radio-group rule. Motor is turned off only by one of the
                // seven other type setters.
                if (IsLoaded & value & !IsConnectorTypeMotor)
                {
                    Connector.IsConnectorTypeOff = false;
                    Connector.IsConnectorTypeCoupling = false;
                    Connector.IsConnectorTypeLight = false;
                    Connector.IsConnectorTypeLogic = false;
                    Connector.IsConnectorTypeSusi = false;
                    Connector.IsConnectorTypeMotor = true;
                    Connector.IsConnectorTypeServo = false;
                    Connector.IsConnectorTypeSteam = false;
                }

                OnPropertyChanged("IsConnectorTypeOff");
                OnPropertyChanged("IsConnectorTypeCoupling");
                OnPropertyChanged("IsConnectorTypeLight");
                OnPropertyChanged("IsConnectorTypeLogic");
                OnPropertyChanged("IsConnectorTypeSusi");
                OnPropertyChanged("IsConnectorTypeMotor");
                OnPropertyChanged("IsConnectorTypeServo");
                OnPropertyChanged("IsConnectorTypeSteam");
            }
        }

        #endregion

        #region IsConnectorTypeServo

        public bool IsConnectorTypeServo
        {
            get
            {
                return Connector.IsConnectorTypeServo;
            }
            set
            {
                if (IsLoaded & value & !IsConnectorTypeServo)
                {
                    Connector.IsConnectorTypeOff = false;
                    Connector.IsConnectorTypeCoupling = false;
                    Connector.IsConnectorTypeLight = false;
                    Connector.IsConnectorTypeLogic = false;
                    Connector.IsConnectorTypeSusi = false;
                    Connector.IsConnectorTypeMotor = false;
                    Connector.IsConnectorTypeServo = true;
                    Connector.IsConnectorTypeSteam = false;
                }

                OnPropertyChanged("IsConnectorTypeOff");
                OnPropertyChanged("IsConnectorTypeCoupling");
                OnPropertyChanged("IsConnectorTypeLight");
                OnPropertyChanged("IsConnectorTypeLogic");
                OnPropertyChanged("IsConnectorTypeSusi");
                OnPropertyChanged("IsConnectorTypeMotor");
                OnPropertyChanged("IsConnectorTypeServo");
                OnPropertyChanged("IsConnectorTypeSteam");
            }
        }

        #endregion

        #region IsConnectorTypeSteam

        public bool IsConnectorTypeSteam
        {
            get
            {
                return Connector.IsConnectorTypeSteam;
            }
            set
            {
                // Selecting Steam changes only the type flags. The steam values keep whatever the
                // model already holds.
                if (IsLoaded & value & !IsConnectorTypeSteam)
                {
                    Connector.IsConnectorTypeOff = false;
                    Connector.IsConnectorTypeCoupling = false;
                    Connector.IsConnectorTypeLight = false;
                    Connector.IsConnectorTypeLogic = false;
                    Connector.IsConnectorTypeSusi = false;
                    Connector.IsConnectorTypeMotor = false;
                    Connector.IsConnectorTypeServo = false;
                    Connector.IsConnectorTypeSteam = true;
                }

                OnPropertyChanged("IsConnectorTypeOff");
                OnPropertyChanged("IsConnectorTypeCoupling");
                OnPropertyChanged("IsConnectorTypeLight");
                OnPropertyChanged("IsConnectorTypeLogic");
                OnPropertyChanged("IsConnectorTypeSusi");
                OnPropertyChanged("IsConnectorTypeMotor");
                OnPropertyChanged("IsConnectorTypeServo");
                OnPropertyChanged("IsConnectorTypeSteam");
            }
        }

        #endregion

        #region IsConnectorTypeCv

        /// <summary>
        /// Each Cv property builds a new ConfigurationVariableViewModel on every read.
        /// </summary>
        public ConfigurationVariableViewModel IsConnectorTypeOffCv { get { return new ConfigurationVariableViewModel(Connector.IsConnectorTypeOffCv, false); } }

        public ConfigurationVariableViewModel IsConnectorTypeCouplingCv { get { return new ConfigurationVariableViewModel(Connector.IsConnectorTypeCouplingCv, false); } }

        public ConfigurationVariableViewModel IsConnectorTypeLogicCv { get { return new ConfigurationVariableViewModel(Connector.IsConnectorTypeLogicCv, false); } }

        public ConfigurationVariableViewModel IsConnectorTypeLightCv { get { return new ConfigurationVariableViewModel(Connector.IsConnectorTypeLightCv, false); } }

        public ConfigurationVariableViewModel IsConnectorTypeMotorCv { get { return new ConfigurationVariableViewModel(Connector.IsConnectorTypeMotorCv, false); } }

        public ConfigurationVariableViewModel IsConnectorTypeServoCv { get { return new ConfigurationVariableViewModel(Connector.IsConnectorTypeServoCv, false); } }

        public ConfigurationVariableViewModel IsConnectorTypeSteamCv { get { return new ConfigurationVariableViewModel(Connector.IsConnectorTypeSteamCv, false); } }

        public ConfigurationVariableViewModel IsConnectorTypeSusiCv { get { return new ConfigurationVariableViewModel(Connector.IsConnectorTypeSusiCv, false); } }

        #endregion
        #endregion
        #region EnabledAtDirectCurrent

        /// <summary>
        /// Visibility of the direct-current option comes from the model's CanEnabledAtDirectCurrent
        /// flag and is read fresh on each access.
        /// </summary>
        public bool IsDirectCurrentVisible
        {
            get
            {
                return Connector.CanEnabledAtDirectCurrent;
            }
        }

        public bool IsAtDirectCurrentEnabled
        {
            get
            {
                return Connector.EnabledAtDirectCurrent;
            }
            set
            {
                // The write is gated on isLoaded. When it is skipped, the raise below makes the
                // switch show the model value again.
                if (isLoaded)
                {
                    Connector.EnabledAtDirectCurrent = value;
                }

                OnPropertyChanged("IsAtDirectCurrentEnabled");
            }
        } 

        public ConfigurationVariableViewModel IsAtDirectCurrentEnabledCv { get { return new ConfigurationVariableViewModel(Connector.EnabledAtDirectCurrentCv, false); } }
        #endregion

        #region Dim1

        public bool HasDim1 { get { return Connector.HasDim1; } }

        /// <summary>
        /// The value is cast to byte, so anything above 255 wraps. For example, 300 is stored as
        /// 44. The slider range is expected to stay within Dim1Maximum.
        /// </summary>
        public int Dim1
        {
            get { return Connector.Dim1; }
            set
            {
                if (IsLoaded)
                    Connector.Dim1 = (byte)value;

                // The coupling and steam PWM values are raised here as well, so their controls
                // re-read the model after Dim1 changes.
                OnPropertyChanged("Dim1");
                OnPropertyChanged("CouplingPwmActivating");
                OnPropertyChanged("SteamPwmActivating");
            }
        }

        /// <summary>
        /// The multiplier and maximum are passed through unchanged. This class neither scales nor
        /// clamps Dim1, so the bound slider must use them to stay within range.
        /// </summary>
        public double Dim1Multiplier { get { return Connector.Dim1Multiplier; } }

        public uint Dim1Maximum { get { return Connector.Dim1Maximum; } } 
        #endregion

        #region Dim2

        public bool HasDim2 { get { return Connector.HasDim2; } }

        public int Dim2
        {
            get { return Connector.Dim2; }
            set
            {
                // Same byte cast as Dim1, so 256 is stored as 0 and 257 as 1. Unlike Dim1, only
                // Dim2's own name is raised.
                if (IsLoaded)
                    Connector.Dim2 = (byte)value;

                OnPropertyChanged("Dim2");
            }
        }

        public double Dim2Multiplier { get { return Connector.Dim2Multiplier; } }

        public uint Dim2Maximum { get { return Connector.Dim2Maximum; } } 
        #endregion

        #region TurnOnEffect

        public ConfigurationVariableViewModel Dim1Cv { get { return new ConfigurationVariableViewModel(Connector.Dim1Cv, false); } }

        public ConfigurationVariableViewModel Dim2Cv { get { return new ConfigurationVariableViewModel(Connector.Dim2Cv, false); } }

        /// <summary>
        /// The picker is offered only when there are at least two effects to choose from. A single
        /// possible effect leaves nothing to select.
        /// </summary>
        public bool HasTurnOnEffect { get { return Connector.HasTurnOnEffect && TurnOnEffectItemsSource.Length > 1; } }

        /// <summary>
        /// Built freshly on each read from the connector's possible effects. The order matches
        /// PossibleTurnOnEffects.
        /// </summary>
        public string[] TurnOnEffectItemsSource
        {
            get 
            {
                // An empty PossibleTurnOnEffects yields an empty array, which makes
                // HasTurnOnEffect false. Each read returns a new array, so callers never share a
                // list instance.
                List<string> result = new List<string>();

                foreach (var item in Connector.PossibleTurnOnEffects)
                {
                    result.Add(BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorTurnOnEffect.{0}", item.ToString())));
                }

                return result.ToArray();
            }
        }

        public string TurnOnEffect
        {
            get
            {
                // The current enum value is translated directly, so it is shown even if it is not
                // in PossibleTurnOnEffects. In that case the picker text may have no matching
                // entry in TurnOnEffectItemsSource.
                return BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorTurnOnEffect.{0}", Connector.TurnOnEffect.ToString()));
            }
            // The picker returns translated text. It is mapped back to the enum by comparing it
            // with the translation of each possible effect. If no translation matches, the model
            // is left unchanged. A null value throws at Equals, the exception is swallowed, and
            // the model is left unchanged.
            set
            {
                try
                {
                    // This setter raises nothing itself. When not loaded, the value is dropped
                    // without a notification. After a successful write, the refresh depends on the
                    // model raising TurnOnEffect, which the constructor handler re-raises together
                    // with the parameter names.
                    if (IsLoaded)
                    {
                        foreach (var item in Connector.PossibleTurnOnEffects)
                        {
                            // String equality here is ordinal and case-sensitive, so the text must
                            // match the translation exactly. With three possible effects and the
                            // picker returning the second one's text, the first comparison fails,
                            // the second matches, the effect is stored, and break skips the third.
                            if (value.Equals(BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorTurnOnEffect.{0}", item.ToString()))))
                            {
                                Connector.TurnOnEffect = item;

                                break;
                            }
                        }
                    }
                }
                catch (Exception _)
                {
                    // This only occure with comboboxes a double assignment with the same value
                }
            }
        }

        public ConfigurationVariableViewModel TurnOnEffectCv { get { return new ConfigurationVariableViewModel(Connector.TurnOnEffectCv, false); } } 
        #endregion

        #region LightEffect

        /// <summary>
        /// The &amp;&amp; short-circuits, so the translated list is built only when the model
        /// supports a light effect. As with HasTurnOnEffect, two or more entries are required.
        /// </summary>
        public bool HasLightEffect { get { return Connector.HasLightEffect && LightEffectItemsSource.Length > 1; } }

        public string[] LightEffectItemsSource
        {
            get
            {
                List<string> result = new List<string>();

                // Keys use the eConnectorEffect prefix, unlike the eConnectorTurnOnEffect prefix
                // of the turn-on lists. The LightEffect getter and setter build the same keys,
                // which keeps the list text and the current text comparable.
                foreach (var item in Connector.PossibleLightEffects)
                {
                    result.Add(BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorEffect.{0}", item.ToString())));
                }

                return result.ToArray();
            }
        }

        /// <summary>
        /// The text is mapped back to the enum the same way as TurnOnEffect. There is no break
        /// here, so if two effects share a translation, the last one wins. Choosing the flash lamp
        /// effect is what makes the blink generator picker available.
        /// </summary>
        public string LightEffect
        {
            get
            {
                return BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorEffect.{0}", Connector.LightEffect.ToString()));
            }
            set
            {
                try
                {
                    // When not loaded, the loop is skipped but the raises below still run, so the
                    // picker returns to the model's effect.
                    if (IsLoaded)
                    {
                        foreach (var item in Connector.PossibleLightEffects)
                        {
                            if (value.Equals(BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorEffect.{0}", item.ToString()))))
                            {
                                Connector.LightEffect = item;

                                // Recomputed on each match inside the loop. If the text matches no
                                // effect, neither the model nor HasExtendedBlinkGenertator
                                // changes.
                                HasExtendedBlinkGenertator = Connector.LightEffect == BrilaTor.Enums.eConnectorEffect.FlashLamp;
                            }
                        }
                    }

                    // These are raised even when not loaded, so the picker and the blink generator
                    // controls snap back to the model.
                    OnPropertyChanged("LightEffect");
                    OnPropertyChanged("HasExtendedBlinkGenertator");
                    OnPropertyChanged("HasExtendedBlinkGenertatorCrossVisible");
                    OnPropertyChanged("ExtendedBlinkGenertator");
                }
                catch (Exception _)
                {
                    // This only occure with comboboxes a double assignment with the same value
                }
            }
        }

        public ConfigurationVariableViewModel LightEffectCv { get { return new ConfigurationVariableViewModel(Connector.LightEffectCv, false); } } 

        /// <summary>
        /// Read live from the model on each access. Nothing here caches the current effect's
        /// parameter data.
        /// </summary>
        public bool HasLightEffectParameter1 { get { return Connector.HasCurrentLightEffectParameter1; } }

        public string LightEffectParameter1Translation { get { return Connector.CurrentLightEffectParameter1Translation; } }

        public double LightEffectParameter1Minimum { get { return Connector.CurrentLightEffectParameter1Minimum; } }

        public double LightEffectParameter1Maximum { get { return Connector.CurrentLightEffectParameter1Maximum; } }

        /// <summary>
        /// The range comes from CurrentLightEffectParameter1Minimum and Maximum. Both depend on the
        /// active effect.
        /// </summary>
        public double LightEffectParameter1
        {
            get { return Connector.CurrentLightEffectParameter1; }
            set
            {
                // The double passes through unchanged. This class does not enforce the range from
                // LightEffectParameter1Minimum and LightEffectParameter1Maximum.
                if (IsLoaded)
                    Connector.CurrentLightEffectParameter1 = value;

                OnPropertyChanged("LightEffectParameter1");
            }
        }

        public double LightEffectParameter1Multiplier { get { return Connector.CurrentLightEffectParameter1Multiplier; } }

        public ConfigurationVariableViewModel LightEffectParameter1Cv { get { return new ConfigurationVariableViewModel(Connector.CurrentLightEffectParameter1Cv, false); } }

        /// <summary>
        /// Second parameter of the current light effect. It follows the same pattern as the first
        /// and is raised with it by the constructor handler.
        /// </summary>
        public bool HasLightEffectParameter2 { get { return Connector.HasCurrentLightEffectParameter2; } }

        public string LightEffectParameter2Translation { get { return Connector.CurrentLightEffectParameter2Translation; } }

        public double LightEffectParameter2Minimum { get { return Connector.CurrentLightEffectParameter2Minimum; } }

        public double LightEffectParameter2Maximum { get { return Connector.CurrentLightEffectParameter2Maximum; } }

        public double LightEffectParameter2
        {
            get { return Connector.CurrentLightEffectParameter2; }
            set
            {
                if (IsLoaded)
                    Connector.CurrentLightEffectParameter2 = value;

                OnPropertyChanged("LightEffectParameter2");
            }
        }

        public double LightEffectParameter2Multiplier { get { return Connector.CurrentLightEffectParameter2Multiplier; } }

        public ConfigurationVariableViewModel LightEffectParameter2Cv { get { return new ConfigurationVariableViewModel(Connector.CurrentLightEffectParameter2Cv, false); } }
        #endregion

        #region ExtendedBlinkGenertator

        /// <summary>
        /// Setting this raises only HasExtendedBlinkGenertatorCrossVisible. Callers such as the
        /// LightEffect setter raise HasExtendedBlinkGenertator themselves.
        /// </summary>
        public bool HasExtendedBlinkGenertator
        {
            get
            {
                return hasExtendedBlinkGenertator;
            }
            private set
            {
                hasExtendedBlinkGenertator = value;

                OnPropertyChanged("HasExtendedBlinkGenertatorCrossVisible");
            }
        }

        /// <summary>
        /// This is true before loading so the layout includes the cross option. After loading it
        /// needs both the flash lamp effect and a connector that supports the cross setting.
        /// </summary>
        public bool HasExtendedBlinkGenertatorCrossVisible { get { return IsLoaded == false | (HasExtendedBlinkGenertator & Connector.HasExtendedBlinkGeneratorCross); } }
        public double ExtendedBlinkGenertatorImageOpacity
        {
            get { return extendedBlinkGenertatorImageOpacity; }
            private set { SetProperty(ref extendedBlinkGenertatorImageOpacity, value); }
        }
        /// <summary>
        /// Entry 0 is always "None", and the generators follow in GetBlinkGenerators order. So list
        /// position equals the stored index. For example, with three generators the array has 4
        /// entries, and index 2 is the second generator. The array is cached until the screen
        /// unloads.
        /// </summary>
        public string[] ExtendedBlinkGenertatorItemsSource
        {
            get
            {
                // After the first read, the same array instance is returned until the unload path
                // in IsLoaded resets the field. Changes to the generators while loaded do not
                // appear in this list.
                if (possibleExtendedBlinkGenertators == null)
                {
                    List<string> result = new List<string>();

                    // "None" is a literal, not a translation. It occupies index 0, so the stored
                    // index 0 maps to this entry, and the setter below matches this exact text.
                    result.Add("None");

                    // Without blink generators the list holds only "None", so any model index
                    // above 0 makes the ExtendedBlinkGenertator getter throw.
                    if (CurrentObject is Interfaces.Project.IExtendedBlinkGenerators)
                    {
                        foreach (var item in (CurrentObject as Interfaces.Project.IExtendedBlinkGenerators).GetBlinkGenerators())
                        {
                            result.Add(item.Name);
                        }
                    }

                    possibleExtendedBlinkGenertators = result.ToArray();
                }

                return possibleExtendedBlinkGenertators;
            }
        }

        /// <summary>
        /// The getter indexes the list with the model's index. An index at or beyond the list
        /// length throws.
        /// </summary>
        public string ExtendedBlinkGenertator
        {
            get
            {
                // With a list of "None" plus two generators, a model index of 0 returns "None" and
                // 2 returns the second generator's name. An index of 3 or more throws
                // IndexOutOfRangeException.
                return ExtendedBlinkGenertatorItemsSource[Connector.ExtendedBlinkGeneratorIndex];
            }
            // The loop has no break, so if names repeat, the last matching position is stored. The
            // position is cast to byte, so only the first 256 entries can be stored.
            set
            {
                try
                {
                    if (IsLoaded)
                    {
                        // Each comparison reads the cached items source, and the whole list is
                        // scanned. For example, with "None", "A" and "B", the text "B" matches at
                        // i = 2 and stores 2. Text that matches nothing stores nothing.
                        for (int i = 0; i < ExtendedBlinkGenertatorItemsSource.Length; i++)
                        {
                            if (value.Equals(ExtendedBlinkGenertatorItemsSource[i]))
                            {
                                Connector.ExtendedBlinkGeneratorIndex = (byte)i;
                            }
                        }
                    }

                    // These raise even when not loaded or when nothing matched, so the picker and
                    // the cross option snap back to the model state. When loaded, a null value
                    // throws at Equals and jumps to the empty catch before any of these run.
                    OnPropertyChanged("LightEffect");
                    OnPropertyChanged("ExtendedBlinkGenertator");
                    OnPropertyChanged("HasExtendedBlinkGenertator");
                    OnPropertyChanged("HasExtendedBlinkGenertatorCrossVisible");
                }
                catch (Exception _) { }
            }
        }

        public ConfigurationVariableViewModel ExtendedBlinkGenertatorCv { get { return new ConfigurationVariableViewModel(Connector.ExtendedBlinkGenertatorPickerCv, false); } }

        /// <summary>
        /// The cross flag is written only while loaded. Its visibility is computed separately by
        /// HasExtendedBlinkGenertatorCrossVisible.
        /// </summary>
        public bool ExtendedBlinkGenertatorCross
        {
            get
            {
                return Connector.IsExtendedBlinkGeneratorCross;
            }
            set
            {
                if (IsLoaded)
                    Connector.IsExtendedBlinkGeneratorCross = value;

                OnPropertyChanged("ExtendedBlinkGenertatorCross");
            }
        }

        public ConfigurationVariableViewModel ExtendedBlinkGenertatorCrossCv { get { return new ConfigurationVariableViewModel(Connector.IsExtendedBlinkGeneratorCrossCv, false); } }

        #endregion
        #region CouplingPwmActivating

        public bool HasCouplingPwmActivating { get { return Connector.HasCouplingPwmActivating; } }

        public int CouplingPwmActivating
        {
            get { return Connector.CouplingPwmActivating; }
            set
            {
                // Same byte cast as the other PWM values, so 300 is stored as 44. The three raised
                // names match those raised by the Dim1 and SteamPwmActivating setters, so editing
                // any of the three makes all three controls re-read the model.
                if (IsLoaded)
                    Connector.CouplingPwmActivating = (byte)value;

                OnPropertyChanged("CouplingPwmActivating");
                OnPropertyChanged("Dim1");
                OnPropertyChanged("SteamPwmActivating");
            }
        }

        public double CouplingPwmActivatingMultiplier { get { return Connector.CouplingPwmActivatingMultiplier; } }

        public uint CouplingPwmActivatingMaximum { get { return Connector.CouplingPwmActivatingMaximum; } }

        public ConfigurationVariableViewModel CouplingPwmActivatingCv { get { return new ConfigurationVariableViewModel(Connector.CouplingPwmActivatingCv, false); } } 
        #endregion

        #region Steam
       
        /// <summary>
        /// Steam settings are shown only when the connector supports PWM based on load.
        /// </summary>
        public bool HasSteamSettings { get { return Connector.HasSteamPwmBasedOnLoad; } }
        /// <summary>
        /// "On" is offered only when activity regulation exists. "Load" and "Speed" are offered
        /// together because they are the two states of IsSteamPwmBasedOnLoad.
        /// </summary>
        public string[] SteamSettingOptions
        {
            get
            {
                List<string> items = new List<string>();

                // Example: a connector with both regulation and load-based PWM yields the
                // translations of On, Load and Speed in that order. With load-based PWM only, it
                // yields Load and Speed. With neither, it yields an empty array.
                if (Connector.HasSteamActivityRegulated)
                    items.Add(BrilaTor.Translation.Translation.GetTranslation("eSteamBasedOn.On"));

                if (Connector.HasSteamPwmBasedOnLoad)
                {
                    items.Add(BrilaTor.Translation.Translation.GetTranslation("eSteamBasedOn.Load"));
                    items.Add(BrilaTor.Translation.Translation.GetTranslation("eSteamBasedOn.Speed"));
                }

                return items.ToArray();
            }
        }
        /// <summary>
        /// Priority: "On" when regulation is supported but switched off. Otherwise "Load" if PWM is
        /// based on load. Otherwise "Speed".
        /// </summary>
        public string SteamSettingValue
        {
            get
            {
                // Traces: regulation supported and off gives On. Regulation supported and on, with
                // the load flag set, gives Load. No regulation support and the load flag clear
                // gives Speed. The load flag is checked only after the On test fails.
                if (Connector.HasSteamActivityRegulated && !Connector.IsSteamActivityRegulated)
                    return BrilaTor.Translation.Translation.GetTranslation("eSteamBasedOn.On");
                else if (Connector.IsSteamPwmBasedOnLoad)
                    return BrilaTor.Translation.Translation.GetTranslation("eSteamBasedOn.Load");

                return BrilaTor.Translation.Translation.GetTranslation("eSteamBasedOn.Speed");
            }
            // Choosing "On" only clears the regulated flag. Any other text sets the regulated flag
            // where supported and is written as the load flag, so "Speed" or unknown text stores false.
            set
            {
                if (IsLoaded)
                {
                    // The value must not be null, because this setter has no try block and Equals
                    // on null throws out of it. Choosing On writes false to
                    // IsSteamActivityRegulated even when regulation is unsupported.
                    if (value.Equals(BrilaTor.Translation.Translation.GetTranslation("eSteamBasedOn.On")))
                        Connector.IsSteamActivityRegulated = false;
                    else
                    {
                        if (Connector.HasSteamActivityRegulated)
                            Connector.IsSteamActivityRegulated = true;
                        // Example: Load sets regulated true where supported and the load flag
                        // true. Speed sets regulated true where supported and the load flag false.
                        Connector.IsSteamPwmBasedOnLoad = value.Equals(BrilaTor.Translation.Translation.GetTranslation("eSteamBasedOn.Load"));
                    }
                }

                // Only two names are raised here. The load-dependent availability flags refresh
                // when the model raises IsSteamActivityRegulated or IsSteamPwmBasedOnLoad and the
                // constructor handler expands them.
                OnPropertyChanged("SteamSettingValue");
                OnPropertyChanged("HasSteamPwmBasedOnLoad");
            }
        }
        /// <summary>
        /// Both CV lists are merged into one set. A null list counts as empty, and Union drops
        /// duplicates.
        /// </summary>
        public ConfigurationVariableViewModel SteamSettingCv { get { return new ConfigurationVariableViewModel((Connector.IsSteamActivityRegulatedCv ?? new ConfigurationVariable[0]).Union(Connector.IsSteamPwmBasedOnLoadCv ?? new ConfigurationVariable[0]).ToArray(), false); } }

        /// <summary>
        /// The gated steam getters below read this view-model property rather than the model flag
        /// directly.
        /// </summary>
        public bool HasSteamActivityRegulated { get { return Connector.HasSteamActivityRegulated; } }
        public bool IsSteamActivityRegulated
        {
            get
            {
                return Connector.IsSteamActivityRegulated;
            }
            set
            {
                // The flag is written directly, without SteamSettingValue's mapping.
                // HasSteamPwmBasedOnLoad is raised because its getter reads this flag.
                if (IsLoaded)
                    Connector.IsSteamActivityRegulated = value;

                OnPropertyChanged("IsSteamActivityRegulated");
                OnPropertyChanged("HasSteamPwmBasedOnLoad");
            }
        }
        public ConfigurationVariableViewModel IsSteamActivityRegulatedCv { get { return new ConfigurationVariableViewModel(Connector.IsSteamActivityRegulatedCv, false); } }

        public bool HasSteamPwmActivating { get { return Connector.HasSteamPwmActivating; } }
        public int SteamPwmActivating
        {
            get { return Connector.SteamPwmActivating; }
            set
            {
                if (IsLoaded)
                    Connector.SteamPwmActivating = (byte)value;

                // Raised together with Dim1 and coupling PWM, matching their setters, so the
                // related controls re-read the model.
                OnPropertyChanged("CouplingPwmActivating");
                OnPropertyChanged("Dim1");
                OnPropertyChanged("SteamPwmActivating");
            }
        }
        public double SteamPwmActivatingMultiplier { get { return Connector.SteamPwmActivatingMultiplier; } }
        public uint SteamPwmActivatingMaximum { get { return Connector.SteamPwmActivatingMaximum; } }
        public ConfigurationVariableViewModel SteamPwmActivatingCv { get { return new ConfigurationVariableViewModel(Connector.SteamPwmActivatingCv, false); } }

        /// <summary>
        /// This equals HasSteamPwmBasedOnLoad &amp;&amp; (!HasSteamActivityRegulated ||
        /// IsSteamActivityRegulated). Load-based control is available when there is no regulation
        /// switch, or when regulation is on. The same rule gates the load, threshold, drive and
        /// speed values below.
        /// </summary>
        public bool HasSteamPwmBasedOnLoad { get { return Connector.HasSteamPwmBasedOnLoad & (!HasSteamActivityRegulated | (HasSteamActivityRegulated & IsSteamActivityRegulated)); } }
        public bool IsSteamPwmBasedOnLoad
        {
            get
            {
                return Connector.IsSteamPwmBasedOnLoad;
            }
            set
            {
                // Ignored when load-based PWM is not currently available, even if loaded.
                if (IsLoaded & HasSteamPwmBasedOnLoad)
                    Connector.IsSteamPwmBasedOnLoad = value;

                OnPropertyChanged("IsSteamPwmBasedOnLoad");
            }
        }
        public ConfigurationVariableViewModel IsSteamPwmBasedOnLoadCv { get { return new ConfigurationVariableViewModel(Connector.IsSteamPwmBasedOnLoadCv, false); } }

        /// <summary>
        /// Example of the gate: regulation supported but off makes this false even if the model
        /// supports PWM load. With regulation unsupported, the model flag passes through.
        /// </summary>
        public bool HasSteamPwmLoad { get { return Connector.HasSteamPwmLoad & (!HasSteamActivityRegulated | (HasSteamActivityRegulated & IsSteamActivityRegulated)); } }
        public int SteamPwmLoad
        {
            get { return Connector.SteamPwmLoad; }
            set
            {
                // Byte cast: 255 is the largest value that survives unchanged. SteamPwmLoadMaximum
                // is passed through for the slider and is not checked here.
                if (IsLoaded)
                    Connector.SteamPwmLoad = (byte)value;

                OnPropertyChanged("SteamPwmLoad");
            }
        }
        public double SteamPwmLoadMultiplier { get { return Connector.SteamPwmLoadMultiplier; } }
        public uint SteamPwmLoadMaximum { get { return Connector.SteamPwmLoadMaximum; } }
        public ConfigurationVariableViewModel SteamPwmLoadCv { get { return new ConfigurationVariableViewModel(Connector.SteamPwmLoadCv, false); } }

        public bool HasSteamLoadThreshold { get { return Connector.HasSteamLoadThreshold & (!HasSteamActivityRegulated | (HasSteamActivityRegulated & IsSteamActivityRegulated)); } }
        public int SteamLoadThreshold
        {
            get { return Connector.SteamLoadThreshold; }
            set
            {
                // Stored as a byte, so 260 becomes 4.
                if (IsLoaded)
                    Connector.SteamLoadThreshold = (byte)value;

                OnPropertyChanged("SteamLoadThreshold");
            }
        }
        public double SteamLoadThresholdMultiplier { get { return Connector.SteamLoadThresholdMultiplier; } }
        public uint SteamLoadThresholdMaximum { get { return Connector.SteamLoadThresholdMaximum; } }
        public ConfigurationVariableViewModel SteamLoadThresholdCv { get { return new ConfigurationVariableViewModel(Connector.SteamLoadThresholdCv, false); } }

        public bool HasSteamPwmDrive { get { return Connector.HasSteamPwmDrive & (!HasSteamActivityRegulated | (HasSteamActivityRegulated & IsSteamActivityRegulated)); } }
        public int SteamPwmDrive
        {
            get { return Connector.SteamPwmDrive; }
            set
            {
                // Written only while loaded. The setter does not consult HasSteamPwmDrive, so the
                // gate affects visibility, not whether a write is accepted.
                if (IsLoaded)
                    Connector.SteamPwmDrive = (byte)value;

                OnPropertyChanged("SteamPwmDrive");
            }
        }
        public double SteamPwmDriveMultiplier { get { return Connector.SteamPwmDriveMultiplier; } }
        public uint SteamPwmDriveMaximum { get { return Connector.SteamPwmDriveMaximum; } }
        public ConfigurationVariableViewModel SteamPwmDriveCv { get { return new ConfigurationVariableViewModel(Connector.SteamPwmDriveCv, false); } }

        public bool HasSteamSpeedThreshold { get { return Connector.HasSteamSpeedThreshold & (!HasSteamActivityRegulated | (HasSteamActivityRegulated & IsSteamActivityRegulated)); } }
        public int SteamSpeedThreshold
        {
            get { return Connector.SteamSpeedThreshold; }
            set
            {
                // Same byte conversion and loaded guard as the other steam values. Only its own
                // name is raised.
                if (IsLoaded)
                    Connector.SteamSpeedThreshold = (byte)value;

                OnPropertyChanged("SteamSpeedThreshold");
            }
        }
        public double SteamSpeedThresholdMultiplier { get { return Connector.SteamSpeedThresholdMultiplier; } }
        public uint SteamSpeedThresholdMaximum { get { return Connector.SteamSpeedThresholdMaximum; } }
        public ConfigurationVariableViewModel SteamSpeedThresholdCv { get { return new ConfigurationVariableViewModel(Connector.SteamSpeedThresholdCv, false); } }

        /// <summary>
        /// The second steam block is shown when at least one of its five settings exists.
        /// </summary>
        public bool HasConnectorSteam2 { get { return HasSteamPwmActivating2 | HasSteamPwmLoad2 | HasSteamLoadThreshold2 | HasSteamPwmDrive2 | HasSteamSpeedThreshold2; } }

        /// <summary>
        /// The second steam block's availability flags pass the model flags through with no
        /// regulation gate, unlike the first block.
        /// </summary>
        public bool HasSteamPwmActivating2 { get { return Connector.HasSteamPwmActivating2; } }
        public int SteamPwmActivating2
        {
            get { return Connector.SteamPwmActivating2; }
            set
            {
                if (IsLoaded)
                    Connector.SteamPwmActivating2 = (byte)value;

                // Raises coupling PWM and Dim1 alongside its own name, but not SteamPwmActivating,
                // so the first steam block's activation control is not told to re-read.
                OnPropertyChanged("CouplingPwmActivating");
                OnPropertyChanged("Dim1");
                OnPropertyChanged("SteamPwmActivating2");
            }
        }
        public double SteamPwmActivating2Multiplier { get { return Connector.SteamPwmActivating2Multiplier; } }
        public uint SteamPwmActivating2Maximum { get { return Connector.SteamPwmActivating2Maximum; } }
        public ConfigurationVariableViewModel SteamPwmActivating2Cv { get { return new ConfigurationVariableViewModel(Connector.SteamPwmActivating2Cv, false); } }

        public bool HasSteamPwmLoad2 { get { return Connector.HasSteamPwmLoad2; } }
        public int SteamPwmLoad2
        {
            get { return Connector.SteamPwmLoad2; }
            set
            {
                // Byte cast as elsewhere, so 512 is stored as 0.
                if (IsLoaded)
                    Connector.SteamPwmLoad2 = (byte)value;

                OnPropertyChanged("SteamPwmLoad2");
            }
        }
        public double SteamPwmLoad2Multiplier { get { return Connector.SteamPwmLoad2Multiplier; } }
        public uint SteamPwmLoad2Maximum { get { return Connector.SteamPwmLoad2Maximum; } }
        public ConfigurationVariableViewModel SteamPwmLoad2Cv { get { return new ConfigurationVariableViewModel(Connector.SteamPwmLoad2Cv, false); } }

        public bool HasSteamLoadThreshold2 { get { return Connector.HasSteamLoadThreshold2; } }
        public int SteamLoadThreshold2
        {
            get { return Connector.SteamLoadThreshold2; }
            set
            {
                if (IsLoaded)
                    Connector.SteamLoadThreshold2 = (byte)value;

                OnPropertyChanged("SteamLoadThreshold2");
            }
        }
        public double SteamLoadThreshold2Multiplier { get { return Connector.SteamLoadThreshold2Multiplier; } }
        public uint SteamLoadThreshold2Maximum { get { return Connector.SteamLoadThreshold2Maximum; } }
        public ConfigurationVariableViewModel SteamLoadThreshold2Cv { get { return new ConfigurationVariableViewModel(Connector.SteamLoadThreshold2Cv, false); } }

        public bool HasSteamPwmDrive2 { get { return Connector.HasSteamPwmDrive2; } }
        public int SteamPwmDrive2
        {
            get { return Connector.SteamPwmDrive2; }
            set
            {
                if (IsLoaded)
                    Connector.SteamPwmDrive2 = (byte)value;

                OnPropertyChanged("SteamPwmDrive2");
            }
        }
        public double SteamPwmDrive2Multiplier { get { return Connector.SteamPwmDrive2Multiplier; } }
        public uint SteamPwmDrive2Maximum { get { return Connector.SteamPwmDrive2Maximum; } }
        public ConfigurationVariableViewModel SteamPwmDrive2Cv { get { return new ConfigurationVariableViewModel(Connector.SteamPwmDrive2Cv, false); } }

        public bool HasSteamSpeedThreshold2 { get { return Connector.HasSteamSpeedThreshold2; } }
        public int SteamSpeedThreshold2
        {
            get { return Connector.SteamSpeedThreshold2; }
            set
            {
                // Last value of the second steam block. Like the others in that block, it raises
                // only its own name.
                if (IsLoaded)
                    Connector.SteamSpeedThreshold2 = (byte)value;

                OnPropertyChanged("SteamSpeedThreshold2");
            }
        }
        public double SteamSpeedThreshold2Multiplier { get { return Connector.SteamSpeedThreshold2Multiplier; } }
        public uint SteamSpeedThreshold2Maximum { get { return Connector.SteamSpeedThreshold2Maximum; } } 
        public ConfigurationVariableViewModel SteamSpeedThreshold2Cv { get { return new ConfigurationVariableViewModel(Connector.SteamSpeedThreshold2Cv, false); } } 
        #endregion

        #region ServoPositionA

        /// <summary>
        /// Servo support, multiplier and maximum come straight from the model. Only the value
        /// setters are gated on IsLoaded.
        /// </summary>
        public bool HasServoPositionA { get { return Connector.HasServoPositionA; } }

        public int ServoPositionA
        {
            get { return Connector.ServoPositionA; }
            set
            {
                // Positions are stored as bytes. In the default unchecked context, -1 from a
                // control wraps to 255.
                if (IsLoaded)
                    Connector.ServoPositionA = (byte)value;

                OnPropertyChanged("ServoPositionA");
            }
        }

        public double ServoPositionAMultiplier { get { return Connector.ServoPositionAMultiplier; } }

        public uint ServoPositionAMaximum { get { return Connector.ServoPositionAMaximum; } }

        public ConfigurationVariableViewModel ServoPositionACv { get { return new ConfigurationVariableViewModel(Connector.ServoPositionACv, false); } } 
        #endregion

        #region ServoPositionB

        public bool HasServoPositionB { get { return Connector.HasServoPositionB; } }

        public int ServoPositionB
        {
            get { return Connector.ServoPositionB; }
            set
            {
                // Position B is independent of A. Writing one raises nothing for the other.
                if (IsLoaded)
                    Connector.ServoPositionB = (byte)value;

                OnPropertyChanged("ServoPositionB");
            }
        }

        public double ServoPositionBMultiplier { get { return Connector.ServoPositionBMultiplier; } }

        public uint ServoPositionBMaximum { get { return Connector.ServoPositionBMaximum; } }

        public ConfigurationVariableViewModel ServoPositionBCv { get { return new ConfigurationVariableViewModel(Connector.ServoPositionBCv, false); } } 
        #endregion

        #region ServoSpeed

        public bool HasServoSpeed { get { return Connector.HasServoSpeed; } }

        public int ServoSpeed
        {
            get { return Connector.ServoSpeed; }
            set
            {
                // Speed uses the same byte cast. This class does not compare the value with
                // ServoSpeedMaximum.
                if (IsLoaded)
                    Connector.ServoSpeed = (byte)value;

                OnPropertyChanged("ServoSpeed");
            }
        }

        public double ServoSpeedMultiplier { get { return Connector.ServoSpeedMultiplier; } }

        public uint ServoSpeedMaximum { get { return Connector.ServoSpeedMaximum; } }

        public ConfigurationVariableViewModel ServoSpeedCv { get { return new ConfigurationVariableViewModel(Connector.ServoSpeedCv, false); } }
        #endregion

        #region LightAutoOff

        /// <summary>
        /// The view-model name HasLightAutoOff maps to the model's HasAutoOff. Because the names
        /// differ, a model raise of HasAutoOff is not re-raised under this name by the constructor
        /// handler.
        /// </summary>
        public bool HasLightAutoOff { get { return Connector.HasAutoOff; } }

        #region LightAutoOffEnabled

        /// <summary>
        /// Enabling auto-off also affects whether the directional and driving options apply, so
        /// those names are raised too.
        /// </summary>
        public bool IsLightAutoOffEnabled
        {
            get
            {
                return Connector.IsAutoOffTimeEnabled;
            }
            set
            {
                if (IsLoaded)
                    Connector.IsAutoOffTimeEnabled = value;

                OnPropertyChanged("IsLightAutoOffEnabled");
                OnPropertyChanged("IsLightAutoOffEnabled");
                OnPropertyChanged("IsLightAutoOffDirectionalEnabled");
                OnPropertyChanged("IsLightAutoOffDriving");
            }
        }

        public ConfigurationVariableViewModel IsLightAutoOffEnabledCv { get { return new ConfigurationVariableViewModel(Connector.IsAutoOffTimeEnabledCv, false); } } 
        #endregion

        #region LightAutoOffDirectionalEnabled

        public bool HasLightAutoOffDirectional { get { return Connector.HasAutoOffTimeDirectional; } }

        /// <summary>
        /// The directional option has no separate flag. It is on when a direction is stored and off
        /// when the direction is null. Enabling it picks Forward by default. Setting the current
        /// state again does nothing, so an existing Backward choice is kept.
        /// </summary>
        public bool IsLightAutoOffDirectionalEnabled
        {
            get
            {
                // HasValue on the nullable direction is the whole test, so any stored direction,
                // Forward or Backward, counts as enabled.
                return Connector.AutoOffTimeDirectional.HasValue;
            }
            set
            {
                if (IsLoaded)
                {
                    // Pushing false while a direction is stored writes null, and the raises below
                    // untick both direction buttons.
                    if (value != IsLightAutoOffDirectionalEnabled)
                    {
                        if (value)
                        {
                            Connector.AutoOffTimeDirectional = BrilaTor.Enums.eDirections.Forward;
                        }
                        else
                        {
                            Connector.AutoOffTimeDirectional = null;
                        }
                    }
                }

                OnPropertyChanged("IsLightAutoOffDirectionalEnabled");
                OnPropertyChanged("IsLightAutoOffDirectionalForward");
                OnPropertyChanged("IsLightAutoOffDirectionalBackward");
            }
        }

        public ConfigurationVariableViewModel IsLightAutoOffDirectionalEnabledCv { get { return new ConfigurationVariableViewModel(Connector.AutoOffTimeDirectionalCv, false); } }

        /// <summary>
        /// This radio button only acts on true, because the Backward button clears it by storing
        /// its own direction. Selecting it also turns the directional option on.
        /// </summary>
        public bool IsLightAutoOffDirectionalForward
        {
            get
            {
                return Connector.AutoOffTimeDirectional == BrilaTor.Enums.eDirections.Forward;
            }
            set
            {
                if (IsLoaded)
                {
                    if (value)
                    {
                        Connector.AutoOffTimeDirectional = BrilaTor.Enums.eDirections.Forward;
                    }
                }

                OnPropertyChanged("IsLightAutoOffDirectionalEnabled");
                OnPropertyChanged("IsLightAutoOffDirectionalForward");
                OnPropertyChanged("IsLightAutoOffDirectionalBackward");
            }
        }

        /// <summary>
        /// Mirror of the Forward button: only true stores Backward, and that store also turns the
        /// directional option on if the direction was null. In this class, only
        /// IsLightAutoOffDirectionalEnabled turns the option off.
        /// </summary>
        public bool IsLightAutoOffDirectionalBackward
        {
            get
            {
                return Connector.AutoOffTimeDirectional == BrilaTor.Enums.eDirections.Backward;
            }
            set
            {
                if (IsLoaded)
                {
                    if (value)
                    {
                        Connector.AutoOffTimeDirectional = BrilaTor.Enums.eDirections.Backward;
                    }
                }

                OnPropertyChanged("IsLightAutoOffDirectionalEnabled");
                OnPropertyChanged("IsLightAutoOffDirectionalForward");
                OnPropertyChanged("IsLightAutoOffDirectionalBackward");
            }
        } 
        #endregion

        #region LightAutoOffDriving

        /// <summary>
        /// Driving-dependent auto-off is offered when the model supports at least one of the three
        /// speeds.
        /// </summary>
        public bool HasLightAutoOffDriving
        {
            get
            {
                return Connector.HasAutoOffTimeSpeedDependentStop | Connector.HasAutoOffTimeSpeedDependentSlow | Connector.HasAutoOffTimeSpeedDependentFast;
            }
        }

        /// <summary>
        /// Driving-dependent auto-off counts as on when at least one of stop, slow and fast is
        /// disabled. All three enabled means off. Enabling it disables Stop and enables Slow and
        /// Fast. Disabling it enables all three.
        /// </summary>
        public bool IsLightAutoOffDriving
        {
            get
            {
                // Examples: Stop, Slow and Fast all enabled gives false. Stop disabled with Slow
                // and Fast enabled gives true. All three disabled also gives true.
                return !IsLightAutoOffDrivingStop | !IsLightAutoOffDrivingSlow | !IsLightAutoOffDrivingFast;
            }
            set
            {
                if (IsLoaded)
                {
                    // The guard compares with the derived state. Pushing true while any speed is
                    // already disabled writes nothing and keeps the user's mix of speeds.
                    if (value != IsLightAutoOffDriving)
                    {
                        if (value)
                        {
                            // These go through the view-model setters, so each change is written
                            // only while loaded and raises its own notifications.
                            IsLightAutoOffDrivingStop = false;
                            IsLightAutoOffDrivingSlow = true;
                            IsLightAutoOffDrivingFast = true;
                        }
                        else
                        {
                            // Disabling restores all three speeds to enabled. By the getter's rule
                            // this makes IsLightAutoOffDriving false and the individual speed
                            // options hidden.
                            IsLightAutoOffDrivingStop = true;
                            IsLightAutoOffDrivingSlow = true;
                            IsLightAutoOffDrivingFast = true;
                        }
                    }
                }

                // Each nested setter already raised this group, so these raises repeat them. They
                // also run when nothing was written, letting the checkbox snap back.
                OnPropertyChanged("IsLightAutoOffDriving");
                OnPropertyChanged("HasLightAutoOffDrivingStop");
                OnPropertyChanged("IsLightAutoOffDrivingStop");
                OnPropertyChanged("HasLightAutoOffDrivingSlow");
                OnPropertyChanged("IsLightAutoOffDrivingSlow");
                OnPropertyChanged("HasLightAutoOffDrivingFast");
                OnPropertyChanged("IsLightAutoOffDrivingFast");
            }
        }

        public ConfigurationVariableViewModel IsLightAutoOffDrivingCv { get { return new ConfigurationVariableViewModel(Connector.AutoOffTimeSpeedDependentCv, false); } }

        #region Stop
        /// <summary>
        /// The individual speed options are shown only while driving-dependent auto-off is on and
        /// the connector supports that speed.
        /// </summary>
        public bool HasLightAutoOffDrivingStop { get { return IsLightAutoOffDriving && Connector.HasAutoOffTimeSpeedDependentStop; } }

        /// <summary>
        /// Toggling one speed can change IsLightAutoOffDriving, so the whole group is raised.
        /// </summary>
        public bool IsLightAutoOffDrivingStop
        {
            get
            {
                return Connector.AutoOffTimeSpeedDependentStopEnabled;
            }
            set
            {
                // Worked case: Stop is disabled and Slow and Fast are enabled, so driving mode is
                // on. Enabling Stop here makes all three enabled, the getter turns false, and the
                // raised Has names hide all three speed options, including this one.
                if (IsLoaded)
                    Connector.AutoOffTimeSpeedDependentStopEnabled = value;

                OnPropertyChanged("IsLightAutoOffDriving");
                OnPropertyChanged("HasLightAutoOffDrivingStop");
                OnPropertyChanged("IsLightAutoOffDrivingStop");
                OnPropertyChanged("HasLightAutoOffDrivingSlow");
                OnPropertyChanged("IsLightAutoOffDrivingSlow");
                OnPropertyChanged("HasLightAutoOffDrivingFast");
                OnPropertyChanged("IsLightAutoOffDrivingFast");
            }
        } 
        #endregion

        #region Slow
        public bool HasLightAutoOffDrivingSlow { get { return IsLightAutoOffDriving && Connector.HasAutoOffTimeSpeedDependentSlow; } }

        public bool IsLightAutoOffDrivingSlow
        {
            get
            {
                return Connector.AutoOffTimeSpeedDependentSlowEnabled;
            }
            set
            {
                // Slow is written on its own. Disabling it while driving mode is off turns driving
                // mode on by the getter's rule, and the Has flag becomes true for each speed the
                // model supports.
                if (IsLoaded)
                    Connector.AutoOffTimeSpeedDependentSlowEnabled = value;

                OnPropertyChanged("IsLightAutoOffDriving");
                OnPropertyChanged("HasLightAutoOffDrivingStop");
                OnPropertyChanged("IsLightAutoOffDrivingStop");
                OnPropertyChanged("HasLightAutoOffDrivingSlow");
                OnPropertyChanged("IsLightAutoOffDrivingSlow");
                OnPropertyChanged("HasLightAutoOffDrivingFast");
                OnPropertyChanged("IsLightAutoOffDrivingFast");
            }
        } 
        #endregion

        #region Fast
        public bool HasLightAutoOffDrivingFast { get { return IsLightAutoOffDriving && Connector.HasAutoOffTimeSpeedDependentFast; } }

        public bool IsLightAutoOffDrivingFast
        {
            get
            {
                return Connector.AutoOffTimeSpeedDependentFastEnabled;
            }
            set
            {
                // Fast follows the same rule as Stop and Slow. The full group is raised because
                // the visibility of every speed depends on all three flags.
                if (IsLoaded)
                    Connector.AutoOffTimeSpeedDependentFastEnabled = value;

                OnPropertyChanged("IsLightAutoOffDriving");
                OnPropertyChanged("HasLightAutoOffDrivingStop");
                OnPropertyChanged("IsLightAutoOffDrivingStop");
                OnPropertyChanged("HasLightAutoOffDrivingSlow");
                OnPropertyChanged("IsLightAutoOffDrivingSlow");
                OnPropertyChanged("HasLightAutoOffDrivingFast");
                OnPropertyChanged("IsLightAutoOffDrivingFast");
            }
        } 
        #endregion
        #endregion

        #region LightAutoOffReOn

        /// <summary>
        /// Re-on support and value pass through from the model's AutoOffTimeReOn members, with the
        /// usual loaded guard on the setter.
        /// </summary>
        public bool HasLightAutoOffReOn { get { return Connector.HasAutoOffTimeReOn; } }

        public bool IsLightAutoOffReOn
        {
            get
            {
                return Connector.AutoOffTimeReOn;
            }
            set
            {
                if (IsLoaded)
                    Connector.AutoOffTimeReOn = value;

                OnPropertyChanged("IsLightAutoOffReOn");
            }
        }

        public ConfigurationVariableViewModel IsLightAutoOffReOnCv { get { return new ConfigurationVariableViewModel(Connector.AutoOffTimeReOnCv, false); } } 
        #endregion

        #region LightAutoOffTime

        public bool HasLightAutoOffTime { get { return Connector.HasAutoOffTime; } }

        /// <summary>
        /// The maximum is a uint in the model and is cast to int for the slider.
        /// </summary>
        public int LightAutoOffTimeMaximum { get { return (int)Connector.AutoOffTimeMaximum; } }

        public int LightAutoOffTime
        {
            get
            {
                // The model's uint is cast to int. In the default unchecked context, a value above
                // int.MaxValue reads back as negative.
                return (int)Connector.AutoOffTime;
            }
            // A negative value wraps when cast to uint, so the slider must stay at zero or above.
            set
            {
                if (IsLoaded)
                    Connector.AutoOffTime = (uint)value;

                OnPropertyChanged("LightAutoOffTime");
            }
        }

        public ConfigurationVariableViewModel LightAutoOffTimeCv { get { return new ConfigurationVariableViewModel(Connector.AutoOffTimeCv, false); } }

        public double LightAutoOffTimeMultiplier { get { return Connector.AutoOffTimeMultiplier; } } 
        #endregion

        #endregion

        #region TurnOnEffect2

        /// <summary>
        /// The second light block is shown when any of its dimming, turn-on, effect or auto-off
        /// settings exist.
        /// </summary>
        public bool HasConnectorLight2 { get { return Connector.HasDim2 | Connector.HasTurnOnEffect2 | Connector.HasLightEffect2 | Connector.HasAutoOff2; } }

        /// <summary>
        /// Same rule as HasTurnOnEffect: at least two effects are needed to offer the picker.
        /// </summary>
        public bool HasTurnOnEffect2 { get { return Connector.HasTurnOnEffect2 && TurnOnEffect2ItemsSource.Length > 1; } }

        /// <summary>
        /// Built from PossibleTurnOnEffects2 but with the same eConnectorTurnOnEffect key prefix as
        /// the first list, so both pickers use the same translation keys.
        /// </summary>
        public string[] TurnOnEffect2ItemsSource
        {
            get
            {
                List<string> result = new List<string>();

                foreach (var item in Connector.PossibleTurnOnEffects2)
                {
                    result.Add(BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorTurnOnEffect.{0}", item.ToString())));
                }

                return result.ToArray();
            }
        }

        /// <summary>
        /// Maps the translated text back to the enum like TurnOnEffect. If no text matches, or the
        /// value is null, the model is left unchanged.
        /// </summary>
        public string TurnOnEffect2
        {
            get
            {
                return BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorTurnOnEffect.{0}", Connector.TurnOnEffect2.ToString()));
            }
            set
            {
                try
                {
                    // As in TurnOnEffect, this setter raises nothing itself. Refreshes come from
                    // the model's TurnOnEffect2 event through the constructor handler, which also
                    // raises the LightEffect2 parameter names.
                    if (IsLoaded)
                    {
                        foreach (var item in Connector.PossibleTurnOnEffects2)
                        {
                            // Exact ordinal match with break: the first possible effect whose
                            // translation equals the text is stored.
                            if (value.Equals(BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorTurnOnEffect.{0}", item.ToString()))))
                            {
                                Connector.TurnOnEffect2 = item;

                                break;
                            }
                        }
                    }
                }
                catch (Exception _)
                {
                    // This only occure with comboboxes a double assignment with the same value
                }
            }
        }

        public ConfigurationVariableViewModel TurnOnEffect2Cv { get { return new ConfigurationVariableViewModel(Connector.TurnOnEffect2Cv, false); } }

        #endregion

        #region LightEffect2

        #region ExtendedBlinkGenertator

        /// <summary>
        /// Setting it raises only HasExtendedBlinkGenertator2CrossVisible. The LightEffect2 setter
        /// raises this name itself.
        /// </summary>
        public bool HasExtendedBlinkGenertator2
        {
            get
            {
                return hasExtendedBlinkGenertator2;
            }
            private set
            {
                hasExtendedBlinkGenertator2 = value;

                OnPropertyChanged("HasExtendedBlinkGenertator2CrossVisible");
            }
        }

        /// <summary>
        /// This is true before loading. After loading it requires the flash lamp on the second
        /// effect and connector support for the second cross.
        /// </summary>
        public bool HasExtendedBlinkGenertator2CrossVisible { get { return IsLoaded == false | (HasExtendedBlinkGenertator2 & Connector.HasExtendedBlinkGenerator2Cross); } }
        public double ExtendedBlinkGenertator2ImageOpacity
        {
            get { return extendedBlinkGenertator2ImageOpacity; }
            private set { SetProperty(ref extendedBlinkGenertator2ImageOpacity, value); }
        }
        /// <summary>
        /// Same layout as the first list: "None" at index 0, then the generators. It has its own
        /// cache field.
        /// </summary>
        public string[] ExtendedBlinkGenertator2ItemsSource
        {
            get
            {
                // Filled once and then reused. With no blink generators it stays a one-entry list.
                if (possibleExtendedBlinkGenertators2 == null)
                {
                    List<string> result = new List<string>();

                    // "None" again takes index 0, so index values line up with the first list when
                    // both are built from the same generators.
                    result.Add("None");

                    if (CurrentObject is Interfaces.Project.IExtendedBlinkGenerators)
                    {
                        foreach (var item in (CurrentObject as Interfaces.Project.IExtendedBlinkGenerators).GetBlinkGenerators())
                        {
                            result.Add(item.Name);
                        }
                    }

                    possibleExtendedBlinkGenertators2 = result.ToArray();
                }

                return possibleExtendedBlinkGenertators2;
            }
        }

        /// <summary>
        /// Indexed by ExtendedBlinkGenerator2Index. An index outside the list throws in the getter.
        /// The setter stores the last matching position as a byte.
        /// </summary>
        public string ExtendedBlinkGenertator2
        {
            get
            {
                // Uses ExtendedBlinkGenerator2Index, which is separate from the first output's
                // index, so the two outputs can point at different generators.
                return ExtendedBlinkGenertator2ItemsSource[Connector.ExtendedBlinkGenerator2Index];
            }
            set
            {
                try
                {
                    if (IsLoaded)
                    {
                        for (int i = 0; i < ExtendedBlinkGenertator2ItemsSource.Length; i++)
                        {
                            if (value.Equals(ExtendedBlinkGenertator2ItemsSource[i]))
                            {
                                Connector.ExtendedBlinkGenerator2Index = (byte)i;
                            }
                        }
                    }

                    // These raise whether or not a match was written, so unmatched text snaps the
                    // picker back to the model's current name.
                    OnPropertyChanged("LightEffect2");
                    OnPropertyChanged("ExtendedBlinkGenertator2");
                    OnPropertyChanged("HasExtendedBlinkGenertator2");
                    OnPropertyChanged("HasExtendedBlinkGenertator2CrossVisible");
                }
                catch (Exception _) { }
            }
        }

        public ConfigurationVariableViewModel ExtendedBlinkGenertator2Cv { get { return new ConfigurationVariableViewModel(Connector.ExtendedBlinkGenertator2PickerCv, false); } }

        public bool ExtendedBlinkGenertator2Cross
        {
            get
            {
                return Connector.IsExtendedBlinkGenerator2Cross;
            }
            set
            {
                if (IsLoaded)
                    Connector.IsExtendedBlinkGenerator2Cross = value;

                OnPropertyChanged("ExtendedBlinkGenertator2Cross");
            }
        }

        public ConfigurationVariableViewModel ExtendedBlinkGenertator2CrossCv { get { return new ConfigurationVariableViewModel(Connector.IsExtendedBlinkGenerator2CrossCv, false); } }

        #endregion

        /// <summary>
        /// Offered only with at least two possible second effects.
        /// </summary>
        public bool HasLightEffect2 { get { return Connector.HasLightEffect2 && LightEffect2ItemsSource.Length > 1; } }

        /// <summary>
        /// Built from PossibleLightEffects2 with the eConnectorEffect prefix. HasLightEffect2
        /// counts its entries.
        /// </summary>
        public string[] LightEffect2ItemsSource
        {
            get
            {
                List<string> result = new List<string>();

                foreach (var item in Connector.PossibleLightEffects2)
                {
                    result.Add(BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorEffect.{0}", item.ToString())));
                }

                return result.ToArray();
            }
        }

        /// <summary>
        /// Backing value for HasExtendedBlinkGenertator2. It is false until the constructor
        /// compares LightEffect2 with FlashLamp.
        /// </summary>
        private bool hasExtendedBlinkGenertator2 = false;
        private byte extendedBlinkGenertator2ImageOpacityIndex = 0;
        private double extendedBlinkGenertator2ImageOpacity = 0;

        /// <summary>
        /// Cache for ExtendedBlinkGenertator2ItemsSource, filled on first read. The IsLoaded setter
        /// resets only possibleExtendedBlinkGenertators, so this field is not cleared on unload.
        /// </summary>
        private string[] possibleExtendedBlinkGenertators2 = null;
        /// <summary>
        /// Translated text is mapped back to the enum. The last match wins, and choosing the flash
        /// lamp enables the second generator picker.
        /// </summary>
        public string LightEffect2
        {
            get
            {
                return BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorEffect.{0}", Connector.LightEffect2.ToString()));
            }
            set
            {
                try
                {
                    // When not loaded, nothing is written but the raises below still run.
                    if (IsLoaded)
                    {
                        foreach (var item in Connector.PossibleLightEffects2)
                        {
                            if (value.Equals(BrilaTor.Translation.Translation.GetTranslation(string.Format("eConnectorEffect.{0}", item.ToString()))))
                            {
                                Connector.LightEffect2 = item;

                                // Updated on each matching effect. If the text matches none, both
                                // the model and this flag keep their values.
                                HasExtendedBlinkGenertator2 = Connector.LightEffect2 == BrilaTor.Enums.eConnectorEffect.FlashLamp;
                            }
                        }
                    }

                    OnPropertyChanged("LightEffect2");
                    OnPropertyChanged("HasExtendedBlinkGenertator2");
                    OnPropertyChanged("HasExtendedBlinkGenertator2CrossVisible");
                    OnPropertyChanged("ExtendedBlinkGenertator");
                }
                catch (Exception _) 
                {
                    // This only occure with comboboxes a double assignment with the same value
                }
            }
        }

        public ConfigurationVariableViewModel LightEffect2Cv { get { return new ConfigurationVariableViewModel(Connector.LightEffect2Cv, false); } }

        /// <summary>
        /// The second effect's parameters read the model's CurrentLightEffect2 properties live. The
        /// constructor handler raises them together when LightEffect2 or TurnOnEffect2 changes.
        /// </summary>
        public bool HasLightEffect2Parameter1 { get { return Connector.HasCurrentLightEffect2Parameter1; } }

        public string LightEffect2Parameter1Translation { get { return Connector.CurrentLightEffect2Parameter1Translation; } }

        public double LightEffect2Parameter1Minimum { get { return Connector.CurrentLightEffect2Parameter1Minimum; } }

        public double LightEffect2Parameter1Maximum { get { return Connector.CurrentLightEffect2Parameter1Maximum; } }

        public double LightEffect2Parameter1
        {
            get { return Connector.CurrentLightEffect2Parameter1; }
            set
            {
                // The double passes through unchanged. The range from
                // LightEffect2Parameter1Minimum and LightEffect2Parameter1Maximum is not enforced
                // here.
                if (IsLoaded)
                    Connector.CurrentLightEffect2Parameter1 = value;

                OnPropertyChanged("LightEffect2Parameter1");
            }
        }

        public double LightEffect2Parameter1Multiplier { get { return Connector.CurrentLightEffect2Parameter1Multiplier; } }

        public ConfigurationVariableViewModel LightEffect2Parameter1Cv { get { return new ConfigurationVariableViewModel(Connector.CurrentLightEffect2Parameter1Cv, false); } }

        public bool HasLightEffect2Parameter2 { get { return Connector.HasCurrentLightEffect2Parameter2; } }

        public string LightEffect2Parameter2Translation { get { return Connector.CurrentLightEffect2Parameter2Translation; } }

        public double LightEffect2Parameter2Minimum { get { return Connector.CurrentLightEffect2Parameter2Minimum; } }

        public double LightEffect2Parameter2Maximum { get { return Connector.CurrentLightEffect2Parameter2Maximum; } }

        public double LightEffect2Parameter2
        {
            get { return Connector.CurrentLightEffect2Parameter2; }
            set
            {
                if (IsLoaded)
                    Connector.CurrentLightEffect2Parameter2 = value;

                OnPropertyChanged("LightEffect2Parameter2");
            }
        }

        public double LightEffect2Parameter2Multiplier { get { return Connector.CurrentLightEffect2Parameter2Multiplier; } }

        public ConfigurationVariableViewModel LightEffect2Parameter2Cv { get { return new ConfigurationVariableViewModel(Connector.CurrentLightEffect2Parameter2Cv, false); } }

        #endregion

        #region LightAutoOff2

        /// <summary>
        /// The second auto-off group maps to the model's AutoOff2 members and mirrors the first
        /// group property for property.
        /// </summary>
        public bool HasLightAutoOff2 { get { return Connector.HasAutoOff2; } }

        #region LightAutoOff2Enabled

        public bool IsLightAutoOff2Enabled
        {
            get
            {
                return Connector.IsAutoOff2TimeEnabled;
            }
            set
            {
                if (IsLoaded)
                    Connector.IsAutoOff2TimeEnabled = value;

                // Raises the directional and driving names along with its own, as the first group
                // does.
                OnPropertyChanged("IsLightAutoOff2Enabled");
                OnPropertyChanged("IsLightAutoOff2DirectionalEnabled");
                OnPropertyChanged("IsLightAutoOff2Driving");
            }
        }

        public ConfigurationVariableViewModel IsLightAutoOff2EnabledCv { get { return new ConfigurationVariableViewModel(Connector.IsAutoOff2TimeEnabledCv, false); } }
        #endregion

        #region LightAutoOff2DirectionalEnabled

        public bool HasLightAutoOff2Directional { get { return Connector.HasAutoOff2TimeDirectional; } }

        /// <summary>
        /// Same rule as the first directional option: a null direction means off, enabling picks
        /// Forward, and re-setting the same state does nothing.
        /// </summary>
        public bool IsLightAutoOff2DirectionalEnabled
        {
            get
            {
                return Connector.AutoOff2TimeDirectional.HasValue;
            }
            set
            {
                if (IsLoaded)
                {
                    if (value != IsLightAutoOff2DirectionalEnabled)
                    {
                        if (value)
                        {
                            Connector.AutoOff2TimeDirectional = BrilaTor.Enums.eDirections.Forward;
                        }
                        else
                        {
                            Connector.AutoOff2TimeDirectional = null;
                        }
                    }
                }

                OnPropertyChanged("IsLightAutoOff2DirectionalEnabled");
                OnPropertyChanged("IsLightAutoOff2DirectionalForward");
                OnPropertyChanged("IsLightAutoOff2DirectionalBackward");
            }
        }

        public ConfigurationVariableViewModel IsLightAutoOff2DirectionalEnabledCv { get { return new ConfigurationVariableViewModel(Connector.AutoOff2TimeDirectionalCv, false); } }

        /// <summary>
        /// Only true is acted on. Storing Forward also enables the directional option when the
        /// direction was null.
        /// </summary>
        public bool IsLightAutoOff2DirectionalForward
        {
            get
            {
                return Connector.AutoOff2TimeDirectional == BrilaTor.Enums.eDirections.Forward;
            }
            set
            {
                if (IsLoaded)
                {
                    if (value)
                    {
                        Connector.AutoOff2TimeDirectional = BrilaTor.Enums.eDirections.Forward;
                    }
                }

                OnPropertyChanged("IsLightAutoOff2DirectionalEnabled");
                OnPropertyChanged("IsLightAutoOff2DirectionalForward");
                OnPropertyChanged("IsLightAutoOff2DirectionalBackward");
            }
        }

        /// <summary>
        /// Only true stores Backward, and a false pushed here is ignored. Backward is cleared by
        /// selecting Forward or by disabling the directional option.
        /// </summary>
        public bool IsLightAutoOff2DirectionalBackward
        {
            get
            {
                return Connector.AutoOff2TimeDirectional == BrilaTor.Enums.eDirections.Backward;
            }
            set
            {
                if (IsLoaded)
                {
                    if (value)
                    {
                        Connector.AutoOff2TimeDirectional = BrilaTor.Enums.eDirections.Backward;
                    }
                }

                OnPropertyChanged("IsLightAutoOff2DirectionalEnabled");
                OnPropertyChanged("IsLightAutoOff2DirectionalForward");
                OnPropertyChanged("IsLightAutoOff2DirectionalBackward");
            }
        } 
        #endregion

        #region LightAutoOff2Driving

        /// <summary>
        /// Offered when the model supports at least one of the three speeds for the second group.
        /// </summary>
        public bool HasLightAutoOff2Driving
        {
            get
            {
                return Connector.HasAutoOff2TimeSpeedDependentStop | Connector.HasAutoOff2TimeSpeedDependentSlow | Connector.HasAutoOff2TimeSpeedDependentFast;
            }
        }

        /// <summary>
        /// Same rule as the first block: on when any of stop, slow or fast is disabled. Enabling
        /// disables only Stop.
        /// </summary>
        public bool IsLightAutoOff2Driving
        {
            get
            {
                return !IsLightAutoOff2DrivingStop | !IsLightAutoOff2DrivingSlow | !IsLightAutoOff2DrivingFast;
            }
            set
            {
                if (IsLoaded)
                {
                    // Example: all three speeds are enabled and true is pushed. The derived state
                    // is false, so Stop is disabled and Slow and Fast are set enabled, which makes
                    // the getter true.
                    if (value != IsLightAutoOff2Driving)
                    {
                        if (value)
                        {
                            IsLightAutoOff2DrivingStop = false;
                            IsLightAutoOff2DrivingSlow = true;
                            IsLightAutoOff2DrivingFast = true;
                        }
                        else
                        {
                            // Disabling enables all three, returning the derived state to false.
                            IsLightAutoOff2DrivingStop = true;
                            IsLightAutoOff2DrivingSlow = true;
                            IsLightAutoOff2DrivingFast = true;
                        }
                    }
                }

                OnPropertyChanged("IsLightAutoOff2Driving");
                OnPropertyChanged("HasLightAutoOff2DrivingStop");
                OnPropertyChanged("IsLightAutoOff2DrivingStop");
                OnPropertyChanged("HasLightAutoOff2DrivingSlow");
                OnPropertyChanged("IsLightAutoOff2DrivingSlow");
                OnPropertyChanged("HasLightAutoOff2DrivingFast");
                OnPropertyChanged("IsLightAutoOff2DrivingFast");
            }
        }

        public ConfigurationVariableViewModel IsLightAutoOff2DrivingCv { get { return new ConfigurationVariableViewModel(Connector.AutoOff2TimeSpeedDependentCv, false); } }

        #region Stop
        /// <summary>
        /// Visible only while driving-dependent auto-off 2 is on and this speed is supported.
        /// </summary>
        public bool HasLightAutoOff2DrivingStop { get { return IsLightAutoOff2Driving && Connector.HasAutoOff2TimeSpeedDependentStop; } }

        public bool IsLightAutoOff2DrivingStop
        {
            get
            {
                return Connector.AutoOff2TimeSpeedDependentStopEnabled;
            }
            set
            {
                // Enabling Stop when it was the only disabled speed turns the derived state false
                // and hides every speed option of the second group.
                if (IsLoaded)
                    Connector.AutoOff2TimeSpeedDependentStopEnabled = value;

                OnPropertyChanged("IsLightAutoOff2Driving");
                OnPropertyChanged("HasLightAutoOff2DrivingStop");
                OnPropertyChanged("IsLightAutoOff2DrivingStop");
                OnPropertyChanged("HasLightAutoOff2DrivingSlow");
                OnPropertyChanged("IsLightAutoOff2DrivingSlow");
                OnPropertyChanged("HasLightAutoOff2DrivingFast");
                OnPropertyChanged("IsLightAutoOff2DrivingFast");
            }
        } 
        #endregion

        #region Slow
        public bool HasLightAutoOff2DrivingSlow { get { return IsLightAutoOff2Driving && Connector.HasAutoOff2TimeSpeedDependentSlow; } }

        public bool IsLightAutoOff2DrivingSlow
        {
            get
            {
                return Connector.AutoOff2TimeSpeedDependentSlowEnabled;
            }
            set
            {
                // Each speed setter writes only its own model flag. This setter does not adjust
                // the other two to keep driving mode on.
                if (IsLoaded)
                    Connector.AutoOff2TimeSpeedDependentSlowEnabled = value;

                OnPropertyChanged("IsLightAutoOff2Driving");
                OnPropertyChanged("HasLightAutoOff2DrivingStop");
                OnPropertyChanged("IsLightAutoOff2DrivingStop");
                OnPropertyChanged("HasLightAutoOff2DrivingSlow");
                OnPropertyChanged("IsLightAutoOff2DrivingSlow");
                OnPropertyChanged("HasLightAutoOff2DrivingFast");
                OnPropertyChanged("IsLightAutoOff2DrivingFast");
            }
        } 
        #endregion

        #region Fast
        public bool HasLightAutoOff2DrivingFast { get { return IsLightAutoOff2Driving && Connector.HasAutoOff2TimeSpeedDependentFast; } }

        public bool IsLightAutoOff2DrivingFast
        {
            get
            {
                return Connector.AutoOff2TimeSpeedDependentFastEnabled;
            }
            set
            {
                if (IsLoaded)
                    Connector.AutoOff2TimeSpeedDependentFastEnabled = value;

                OnPropertyChanged("IsLightAutoOff2Driving");
                OnPropertyChanged("HasLightAutoOff2DrivingStop");
                OnPropertyChanged("IsLightAutoOff2DrivingStop");
                OnPropertyChanged("HasLightAutoOff2DrivingSlow");
                OnPropertyChanged("IsLightAutoOff2DrivingSlow");
                OnPropertyChanged("HasLightAutoOff2DrivingFast");
                OnPropertyChanged("IsLightAutoOff2DrivingFast");
            }
        } 
        #endregion
        #endregion

        #region LightAutoOff2ReOn

        public bool HasLightAutoOff2ReOn { get { return Connector.HasAutoOff2TimeReOn; } }

        public bool IsLightAutoOff2ReOn
        {
            get
            {
                return Connector.AutoOff2TimeReOn;
            }
            set
            {
                // Written only while loaded, with only its own name raised.
                if (IsLoaded)
                    Connector.AutoOff2TimeReOn = value;

                OnPropertyChanged("IsLightAutoOff2ReOn");
            }
        }

        public ConfigurationVariableViewModel IsLightAutoOff2ReOnCv { get { return new ConfigurationVariableViewModel(Connector.AutoOff2TimeReOnCv, false); } } 
        #endregion

        #region LightAutoOff2Time

        public bool HasLightAutoOff2Time { get { return Connector.HasAutoOff2Time; } }

        /// <summary>
        /// The uint maximum is cast to int for the slider. In the default unchecked context, a
        /// value above int.MaxValue becomes negative.
        /// </summary>
        public int LightAutoOff2TimeMaximum { get { return (int)Connector.AutoOff2TimeMaximum; } }

        public int LightAutoOff2Time
        {
            get
            {
                // Read as int from the model's uint, like LightAutoOffTime.
                return (int)Connector.AutoOff2Time;
            }
            // A negative value wraps when cast to uint.
            set
            {
                if (IsLoaded)
                    Connector.AutoOff2Time = (uint)value;

                OnPropertyChanged("LightAutoOff2Time");
            }
        }

        public ConfigurationVariableViewModel LightAutoOff2TimeCv { get { return new ConfigurationVariableViewModel(Connector.AutoOff2TimeCv, false); } }

        public double LightAutoOff2TimeMultiplier { get { return Connector.AutoOff2TimeMultiplier; } }

        #endregion

        #endregion

        #region MotorPwm

        /// <summary>
        /// Motor PWM, start-up time and stopping time share one pattern: a model support flag, a
        /// byte-cast value written only while loaded, and a pass-through multiplier, maximum and
        /// CV.
        /// </summary>
        public bool HasMotorPwm { get { return Connector.HasMotorPwm; } }

        /// <summary>
        /// Values above 255 wrap when cast to byte, so the range should stay within
        /// MotorPwmMaximum.
        /// </summary>
        public int MotorPwm
        {
            get { return Connector.MotorPwm; }
            set
            {
                if (IsLoaded)
                    Connector.MotorPwm = (byte)value;

                OnPropertyChanged("MotorPwm");
            }
        }
        public double MotorPwmMultiplier { get { return Connector.MotorPwmMultiplier; } }

        public uint MotorPwmMaximum { get { return Connector.MotorPwmMaximum; } }

        public ConfigurationVariableViewModel MotorPwmCv { get { return new ConfigurationVariableViewModel(Connector.MotorPwmCv, false); } } 
        #endregion

        #region MotorStartUpTime

        public bool HasMotorStartUpTime { get { return Connector.HasMotorStartUpTime; } }

        public int MotorStartUpTime
        {
            get { return Connector.MotorStartUpTime; }
            set
            {
                // Stored as a byte, so 256 becomes 0. This class does not compare the value with
                // MotorStartUpTimeMaximum.
                if (IsLoaded)
                    Connector.MotorStartUpTime = (byte)value;

                OnPropertyChanged("MotorStartUpTime");
            }
        }

        public double MotorStartUpTimeMultiplier { get { return Connector.MotorStartUpTimeMultiplier; } }

        public uint MotorStartUpTimeMaximum { get { return Connector.MotorStartUpTimeMaximum; } }

        public ConfigurationVariableViewModel MotorStartUpTimeCv { get { return new ConfigurationVariableViewModel(Connector.MotorStartUpTimeCv, false); } } 
        #endregion

        #region MotorStoppingTime

        public bool HasMotorStoppingTime { get { return Connector.HasMotorStoppingTime; } }

        public int MotorStoppingTime
        {
            get { return Connector.MotorStoppingTime; }
            set
            {
                // Same byte cast and loaded guard. Stopping time is independent of start-up time,
                // and neither setter raises the other's name.
                if (IsLoaded)
                    Connector.MotorStoppingTime = (byte)value;

                OnPropertyChanged("MotorStoppingTime");
            }
        }

        public double MotorStoppingTimeMultiplier { get { return Connector.MotorStoppingTimeMultiplier; } }

        public uint MotorStoppingTimeMaximum { get { return Connector.MotorStoppingTimeMaximum; } }

        public ConfigurationVariableViewModel MotorStoppingTimeCv { get { return new ConfigurationVariableViewModel(Connector.MotorStoppingTimeCv, false); } }

        #endregion

        #endregion
    }
}
