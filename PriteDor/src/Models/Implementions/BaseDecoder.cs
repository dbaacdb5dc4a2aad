using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using PriteDor.Models.Implementions.Constants;
using System;
using System.Threading.Tasks;
using BrilaTor.Models.Decoders.DecoderModels;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// General base class to handle all Soldera Decoders
    /// </summary>
    public abstract partial class BaseDecoder : System.ComponentModel.INotifyPropertyChanged,
        Interfaces.Project.IProject,
        Interfaces.Project.IDecoder,
        Interfaces.Project.IProjectInformation,
        Interfaces.CommandStation.IDecoderDetail,
        Interfaces.Project.Protocol.IDirectCurrent,
        Interfaces.Project.Protocol.IDcc,
        Interfaces.Project.Protocol.ISelectrix,
        Interfaces.Project.Protocol.IMfx,
        Interfaces.Project.Protocol.IMM,
        Interfaces.Project.IEngineBase,
        Interfaces.Project.IFunctionKeys,
        Interfaces.Project.IFunctionMappings,
        Interfaces.Project.IConnectors,
        Interfaces.Project.IPrint,
        Interfaces.Project.IFirmware,
        Interfaces.Project.IConfigurationVariables
    {
        #region Interfaces

        /// <summary>
        /// The matching models in the database
        /// </summary>
        private BrilaTor.Models.DataStore.DecoderModel modelDatabaseEntry;

        /// <summary>
        /// Wrapper object for the PriteDor.iDecoder object
        /// </summary>
        /// <value></value>
        public BrilaTor.Interfaces.Decoder.IDecoder Decoder => DecoderInternal;

        /// <summary>
        /// Internal decoder object for combined logic with BrilaTor.Interfaces.Decoder.IDecoder
        /// </summary>
        /// <value></value>
        public BrilaTor.Models.Abstracts.iDecoder DecoderInternal { get; private set; }

        #endregion

        #region Interfaces.IDecoderDetail

        /// <summary>
        /// The production order number, to identify the model
        /// </summary>
        private string solderaArticleNumber = "00000";

        /// <summary>
        /// The production version number, to identify the model
        /// </summary>
        private int solderaArticleVersion = 1;

        #endregion

        #region Interfaces.Protocol.IDirectCurrent

        /// <summary>
        /// If the decoder supports alternating current,
        /// i.e. can be operated by entrelec old digital.
        /// </summary>
        /// <value></value>
        public virtual bool HasAlternatingCurrent { get; } = true;

        /// <summary>
        /// If the decoder can detect automaticly if operated by direct current
        /// or alternating current
        /// </summary>
        /// <value></value>
        public virtual bool HasDirectCurrentAutomaticSwitch { get; } = true;

        #endregion

        #region Interfaces.IEngine

        /// <summary>
        /// If the decoder supports a motor,
        /// has both clock wise and counter clockwise motor functionality,
        /// altough it can apply to be a dual functional motor output
        /// </summary>
        /// <value></value>
        public virtual bool HasEngine { get; } = true;

        /// <summary>
        /// If the decoder supports the engige toggle
        /// </summary>
        /// <value></value>
        public virtual bool CanEngineDirectionToggled { get; } = true;

        /// <summary>
        /// If the motor of the decoder supports a low voltage setting
        /// </summary>
        /// <value></value>
        public virtual bool HasEngineVoltageMinimum { get; } = true;

        /// <summary>
        /// If the motor of the decoder supports a medium voltage setting
        /// </summary>
        /// <value></value>
        public virtual bool HasEngineVoltageMedium { get; } = true;

        /// <summary>
        /// If the motor of the decoder supports a maximum voltage setting
        /// </summary>
        /// <value></value>
        public virtual bool HasEngineVoltageMaximum { get; } = true;

        /// <summary>
        /// Maximum speed adjustment value during acceleration
        /// </summary>
        /// <value></value>
        public virtual int SpeedAdjustAccelerationMaximum { get; } = 1;

        /// <summary>
        /// Multiplier to CV2 in CV5, during acceleration
        /// </summary>
        /// <value></value>
        public virtual double SpeedAdjustAccelerationMultiplier { get; } = 1.0;

        /// <summary>
        /// Maximum speed adjustment value during deceleration
        /// </summary>
        /// <value></value>
        public virtual int SpeedAdjustDecelerationMaximum { get; } = 1;

        /// <summary>
        /// Multiplier to CV2 in CV6, during deceleration
        /// </summary>
        /// <value></value>
        public virtual double SpeedAdjustDecelerationMultiplier { get; } = 1.0;

        #endregion

        #region Interfaces.IConnectors

        public virtual bool HasConnectors { get; } = true;

        /// <summary>
        /// Multiplier to CV2 in Smoke-Unit wheel trigger factor, 
        /// for the calibration process of the smoke unit.
        /// </summary>
        /// <value></value>
        public virtual double SmokeUnitCalibrationWheelTriggerMultiplier { get; } = 1.0;

        #endregion

        #region Interfaces.IFileSave

        private bool fileSaveState = true;

        /// <summary>
        /// If the decoder model support the file save functionality
        /// </summary>
        /// <value></value>
        public virtual bool HasFileSaveState { get; set; } = true;

        #endregion

        #region Interfaces.IStoreChanges

        private bool storeChangesState = true;

        /// <summary>
        /// If the decoder model support the store changes functionality
        /// </summary>
        /// <value></value>
        public virtual bool HasStoreChangesState { get; set; } = true;

        #endregion

        #region Interfaces.IPrint

        /// <summary>
        /// If the decoder model support the print functionality
        /// </summary>
        /// <value></value>
        public bool HasPrintAsWebView { get; } = true;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="decoder"></param>
        public BaseDecoder(BrilaTor.Models.Abstracts.iDecoder decoder)
        {
            // Every CV helper in this class reads through this object, so it must be set before
            // any of them is used.
            DecoderInternal = decoder;
        }

        /// <summary>
        /// Static method to load the correct decoder class for each uniqe Decoder.
        /// </summary>
        /// <param name="decoder"></param>
        /// <returns></returns>
        public static BaseDecoder Load(BrilaTor.Models.Abstracts.iDecoder decoder)
        {
            // C# uses the first case that matches, so a more specific decoder type must come
            // before any type it derives from. Reordering the cases can change which handler is
            // built.
            switch (decoder)
            {
                // A function decoder flagged as mini gets the 46212 handler. Every other function
                // decoder of this type gets the 56124 handler.
                case BrilaTor.Models.Decoders.DecoderModels.SolderaFunctionDecoder56124 solderaFunctionDecoder:
                    if (solderaFunctionDecoder.IsFunctionDecoderMini)
                    {
                        return new SolderaFunctionDecoder46212(solderaFunctionDecoder);
                    }
                    return new SolderaFunctionDecoder56124(solderaFunctionDecoder);

                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1_G drateViaDecoder4_1_G:
                    return new DrateViaDecoder4_1G(drateViaDecoder4_1_G);

                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound drateViaDecoder4_1Sound:
                    return new DrateViaDecoder4_1Sound(drateViaDecoder4_1Sound);

                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1 drateViaDecoder4_1:
                    return new DrateViaDecoder4_1(drateViaDecoder4_1);

                case BrilaTor.Models.Decoders.DecoderModels.ZendalixIntelliDrive zendalixIntelliDrive:
                    return new ZendalixIntelliDrive(zendalixIntelliDrive);

                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1G drateViaDecoderXP5_1G:
                    return new DrateViaDecoderXP5_1G(drateViaDecoderXP5_1G);

                case BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1 drateViaDecoderXP5_1:
                    return new DrateViaDecoderXP5_1(drateViaDecoderXP5_1);

                // Any decoder type without its own case falls back to the generic handler instead
                // of failing.
                default:
                    return new DefaultDecoder(decoder);
            }
        }

        public void CloneTo(ProjectFile projectFile)
        {
            // The project file has only one address field. When the short address is active, the
            // byte short address is stored in it, widened to ushort.
            if (HasLongDccAddress)
            {
                projectFile.LongDccAddress = LongDccAddress;
            }
            else
            {
                projectFile.LongDccAddress = ShortDccAddress;
            }

            projectFile.IsConsistDirectionToggled = IsConsistDirectionToggled;
            projectFile.ConsistAddress = ConsistAddress;
        }

        /// <summary>
        /// Generates the project name based upon the active decoder address
        /// </summary>
        public virtual string ProjectName
        {
            // The name follows whichever address is active, so the address setters and the
            // long-address switch raise a change for ProjectName.
            get => $"Adresse {(HasLongDccAddress ? LongDccAddress : ShortDccAddress)}";

            set => value = string.Empty;
        }

        /// <summary>
        /// The production order number, to identify the model
        /// </summary>
        public virtual string SolderaArticleNumber
        {
            get => solderaArticleNumber;

            set => SetProperty(ref solderaArticleNumber, value);
        }

        /// <summary>
        /// The production version number, to identify the model
        /// </summary>
        public virtual int SolderaArticleVersion
        {
            get => solderaArticleVersion;

            set => SetProperty(ref solderaArticleVersion, value);
        }

        /// <summary>
        /// Returns all available informations about the SolderaArticleNumber and SolderaArticleVersion
        /// </summary>
        /// <returns></returns>
        private SolderaProductInformation solderaProduct;

        protected bool solderaProductLookup = false;

        /// <summary>
        /// Loads and caches the SolderaProduct of the DecoderDetail
        /// </summary>
        public SolderaProductInformation SolderaProduct
        {
            get
            {
                if (!solderaProductLookup)
                {
                    // The flag is set before the lookup starts, so the lookup runs at most once
                    // per instance; later reads return the cached result, even if that result is
                    // null.
                    solderaProductLookup = true;

                    var cts = new System.Threading.CancellationTokenSource();
                    // The lookup runs on the thread pool, and the token is cancelled once the
                    // lookup ends, after any result is stored, so the value is set before the
                    // waiting caller continues.
                    _ = Task.Run(async () =>
                    {
                        try
                        {
                            var product = await SolderaProductInformation.GetProductInformation(SolderaArticleNumber);
                            solderaProduct = product;
                        }
                        finally
                        {
                            cts.Cancel();
                        }
                    });
                    // Blocks the calling thread until the background lookup signals the token, so
                    // the first read of this property waits for the product lookup to finish.
                    System.Threading.WaitHandle.WaitAny(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });
                }
                return solderaProduct;
            }
        }

        /// <summary>
        /// The loco processor model object
        /// </summary>
        protected SolderaLocoProcessor solderaLocoProcessor;

        /// <summary>
        /// Returns the loco processor model object
        /// </summary>
        public virtual SolderaLocoProcessor LocoProcessor
        {
            get
            {
                // Created on first read and reused afterwards.
                if (solderaLocoProcessor == null)
                {
                    solderaLocoProcessor = new SolderaLocoProcessor(this);
                    // Function decoders get a processor object that reports no loco processor. All
                    // other decoders keep the default.
                    if (this is SolderaFunctionDecoder46212 || this is SolderaFunctionDecoder56124)
                    {
                        solderaLocoProcessor.SetHasLocoProcessor(false);
                    }
                }
                return solderaLocoProcessor;
            }
        }

        /// <summary>
        /// Indicates if a firmware update is available
        /// </summary>
        public virtual bool IsFirmwareUpdateAvailable => false;

        /// <summary>
        /// Shows the path to the downloade firmware on the device if a firmware was downloaded.
        /// </summary>
        public virtual string FirmwareUpdateInformation => string.Empty;

        #region IDirectCurrent

        private string[] firmwareUpdateAvailable = new string[0];

        public virtual bool HasDirectCurrent => true;

        public bool IsDirectCurrentAlternatingCurrentSeperated => true;

        #region Is Direct Current Enabled
        /// <summary>
        /// Helper ConfigurationVariable to read/write the DirectCurrent status
        /// in the decoder configuration without the decoder model in the backgound.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsDirectCurrentEnabledConfigurationVariable
        {
            get
            {
                // Each helper is created on first read and kept, so every reader shares one object
                // and later writes land on it.
                if (isDirectCurrentEnabledConfigurationVariable == null)
                {
                    // CV12 is shared by several protocol switches. The variable type and the
                    // labels passed here choose which part of CV12 this helper reads and writes.
                    isDirectCurrentEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 12, BrilaTor.Enums.eConfigurationVariableType.ABBitwiseFlag, "Active Protocols", "DC (Direct Current)");
                }
                return isDirectCurrentEnabledConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable isDirectCurrentEnabledConfigurationVariable = null;

        /// <summary>
        /// Get/Set the DirectCurrent status in the decoder configuration.
        /// </summary>
        /// <value></value>
        public virtual bool IsDirectCurrentEnabled
        {
            // A missing Value falls back to DefaultValue. Any stored value other than 1 reads as
            // false.
            get => (IsDirectCurrentEnabledConfigurationVariable.Value ?? IsDirectCurrentEnabledConfigurationVariable.DefaultValue) == 1;
            // The setter writes only 1 or 0.
            set => IsDirectCurrentEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }

        /// <summary>
        /// Returns the ConfigurationVariable for Direct Current to the program engine config variable list.
        /// </summary>
        /// <value></value>
        public virtual ConfigurationVariable[] IsDirectCurrentEnabledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsDirectCurrentEnabledConfigurationVariable)
        };

        public virtual void IsDirectCurrentEnabledFactoryReset()
        {
            // Restores only this CV's Value from its own default. Other settings that share CV12
            // are left as they are.
            IsDirectCurrentEnabledConfigurationVariable.Value = IsDirectCurrentEnabledConfigurationVariable.DefaultValue;
        }
        #endregion

        #region Is Alternating Current Enabled
        /// <summary>
        /// Helper ConfigurationVariable to read/write the 
        /// AlternatingCurrent status in the decoder configuration
        /// without the decoder model in the backgound.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsAlternatingCurrentEnabledConfigurationVariable
        {
            get
            {
                if (isAlternatingCurrentEnabledConfigurationVariable == null)
                {
                    // Same CV12 as the DC switch, but a different variable type, so both switches
                    // can live in one register.
                    isAlternatingCurrentEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 12, BrilaTor.Enums.eConfigurationVariableType.DDABitwiseFlag, "Active Protocols", "AC (Alternating Current)");
                }
                return isAlternatingCurrentEnabledConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable isAlternatingCurrentEnabledConfigurationVariable = null;

        /// <summary>
        /// Get/Set the Alternating Current status in the decoder configuration.
        /// </summary>
        public virtual bool IsAlternatingCurrentEnabled
        {
            get => (IsAlternatingCurrentEnabledConfigurationVariable.Value ?? IsAlternatingCurrentEnabledConfigurationVariable.DefaultValue) == 1;
            set => IsAlternatingCurrentEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }

        /// <summary>
        /// Returns the ConfigurationVariable for Alternating Current to the program engine config variable list.
        /// </summary>
        public virtual ConfigurationVariable[] IsAlternatingCurrentEnabledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsAlternatingCurrentEnabledConfigurationVariable)
        };

        public virtual void IsAlternatingCurrentEnabledFactoryReset()
        {
            IsAlternatingCurrentEnabledConfigurationVariable.Value = IsAlternatingCurrentEnabledConfigurationVariable.DefaultValue;
        }
        #endregion

        #region Is Direct Current Automatic Switch Enabled
        /// <summary>
        /// Helper ConfigurationVariable to read/write the DirectCurrentAutomaticSwitch status
        /// in the decoder configuration without the decoder model in the backgound.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsDirectCurrentAutomaticSwitchConfigurationVariable
        {
            get
            {
                if (isDirectCurrentAutomaticSwitchConfigurationVariable == null)
                {
                    // CV29 also backs the long-address, direction, speed-step and complex-mapping
                    // helpers. Each one reaches it through its own type and labels.
                    isDirectCurrentAutomaticSwitchConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 29, BrilaTor.Enums.eConfigurationVariableType.Bit2, "Automatic Switch", "Digital / Analog");
                }
                return isDirectCurrentAutomaticSwitchConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable isDirectCurrentAutomaticSwitchConfigurationVariable = null;

        /// <summary>
        /// Get/Set the AutomaticSwitch status in the decoder configuration.
        /// </summary>
        public virtual bool IsDirectCurrentAutomaticSwitchEnabled
        {
            get => (IsDirectCurrentAutomaticSwitchConfigurationVariable.Value ?? IsDirectCurrentAutomaticSwitchConfigurationVariable.DefaultValue) == 1;
            set => IsDirectCurrentAutomaticSwitchConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }

        /// <summary>
        /// Returns the ConfigurationVariable for AutomaticSwitch to the program engine config variable list.
        /// </summary>
        public virtual ConfigurationVariable[] IsDirectCurrentAutomaticSwitchEnabledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsDirectCurrentAutomaticSwitchConfigurationVariable)
        };

        public virtual void IsDirectCurrentAutomaticSwitchEnabledFactoryReset()
        {
            IsDirectCurrentAutomaticSwitchConfigurationVariable.Value = IsDirectCurrentAutomaticSwitchConfigurationVariable.DefaultValue;
        }
        #endregion

        #endregion

        #region IDcc

        /// <summary>
        /// If the decoder model support the DCC protocol for operation
        /// </summary>
        public virtual bool HasDcc => true;

        #region Is Dcc Enabled

        /// <summary>
        /// Helper ConfigurationVariable to read/write the DCC status
        /// in the decoder configuration without the decoder model in the backgound.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsDccEnabledConfigurationVariable
        {
            get
            {
                if (isDccEnabledConfigurationVariable == null)
                {
                    // The trailing argument is passed to GetConfigurationVariable only for this
                    // CV12 helper and a few others. Its meaning is set inside that method.
                    isDccEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 12, BrilaTor.Enums.eConfigurationVariableType.Boolean, "Active Protocols", "DCC", 1); ;
                }
                return isDccEnabledConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable isDccEnabledConfigurationVariable = null;

        /// <summary>
        /// Get/Set the DCC status in the decoder configuration.
        /// </summary>
        public virtual bool IsDccEnabled
        {
            get => (IsDccEnabledConfigurationVariable.Value ?? IsDccEnabledConfigurationVariable.DefaultValue) == 1;
            set => IsDccEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }

        /// <summary>
        /// Returns the ConfigurationVariable for DCC to the program engine config variable list.
        /// </summary>
        public virtual ConfigurationVariable[] IsDccEnabledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsDccEnabledConfigurationVariable)
        };

        public virtual void IsDccEnabledFactoryReset()
        {
            IsDccEnabledConfigurationVariable.Value = IsDccEnabledConfigurationVariable.DefaultValue;
        }
        #endregion

        #region DCC Address
        /// <summary>
        /// Helper ConfigurationVariable to read/write 
        /// the long address enabled status in the decoder configuration
        /// without the decoder model in the backgound.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable HasLongDccAddressConfigurationVariable
        {
            get
            {
                if (hasLongDccAddressConfigurationVariable == null)
                {
                    // Read as 1 for a long address in CV17/CV18 and anything else for the short
                    // address in CV1, as the label states.
                    hasLongDccAddressConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 29, BrilaTor.Enums.eConfigurationVariableType.Bit5, "Use Long Address", "0: kurze Adresse in CV1, 1: lange Adresse in CV17-CV18");
                }
                return hasLongDccAddressConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable hasLongDccAddressConfigurationVariable = null;

        /// <summary>
        /// Get/Set the long address enabled status in the decoder configuration.
        /// </summary>
        /// <seealso cref="PriteDor.Interfaces.Project.IDecoder.HasLongDccAddress" />
        public bool HasLongDccAddress
        {
            get => (HasLongDccAddressConfigurationVariable.Value ?? HasLongDccAddressConfigurationVariable.DefaultValue) == 1;
            set
            {
                HasLongDccAddressConfigurationVariable.Value = (byte)(value ? 1 : 0);
                // ProjectName depends on this flag, so bindings are told to refresh it.
                OnPropertyChanged(nameof(ProjectName));
            }
        }
        
        /// <summary>
        /// Returns the ConfigurationVariable for long DCC addresses to the program engine config variable list.
        /// </summary>
        public ConfigurationVariable[] HasLongDccAddressCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(HasLongDccAddressConfigurationVariable)
        };

        /// <summary>
        /// Helper ConfigurationVariable to read/write the
        /// short DCC address address in the decoder configuration
        /// without the decoder model in the backgound.
        /// </summary>
        /// <returns></returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable ShortDccAddressConfigurationVariable
        {
            get
            {
                if (shortDccAddressConfigurationVariable == null)
                {
                    // Short address helper for CV1. It passes 3 as the trailing argument.
                    shortDccAddressConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 1, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Short Address", "Short Address", 3);
                }
                return shortDccAddressConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable shortDccAddressConfigurationVariable = null;

        /// <summary>
        /// Get/Set the DCC short address in the decoder configuration.
        /// </summary>
        /// <value></value>

        public byte ShortDccAddress
        {
            // Falls back to the default when no value has been read or set yet.
            get => ShortDccAddressConfigurationVariable.Value ?? ShortDccAddressConfigurationVariable.DefaultValue;
            set
            {
                ShortDccAddressConfigurationVariable.Value = value;
                // Keeps the decoder's working address in step with the CV value.
                DecoderInternal.Address = value;
                OnPropertyChanged(nameof(ProjectName));
            }
        }

        /// <summary>
        /// Returns the ConfigurationVariable for the DCC short address to the program engine config variable list.
        /// </summary>
        public ConfigurationVariable[] ShortDccAddressCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(ShortDccAddressConfigurationVariable)
        };

        /// <summary>
        /// Part 1 start Cv of the long address.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable LongDccAddress17ConfigurationVariable
        {
            get
            {
                if (longDccAddress17ConfigurationVariable == null)
                {
                    longDccAddress17ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 17, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Long Address", "Part 1/2"); ;
                }
                return longDccAddress17ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable longDccAddress17ConfigurationVariable = null;

        /// <summary>
        /// Part 2 continution Cv of the long address.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable LongDccAddress18ConfigurationVariable
        {
            get
            {
                if (longDccAddress18ConfigurationVariable == null)
                {
                    longDccAddress18ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 18, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Long Address", "Part 2/2"); ;
                }
                return longDccAddress18ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable longDccAddress18ConfigurationVariable = null;

        /// <summary>
        /// Get/Set the DCC long address in the decoder configuration.
        /// </summary>
        /// <value></value>
        public ushort LongDccAddress
        {
            get
            {
                var cv17 = LongDccAddress17ConfigurationVariable.Value ?? LongDccAddress17ConfigurationVariable.DefaultValue;
                var cv18 = LongDccAddress18ConfigurationVariable.Value ?? LongDccAddress18ConfigurationVariable.DefaultValue;

                // Each part falls back to its default on its own, so one part read from the
                // decoder can be combined with the other part's default.
                return BrilaTor.Models.Abstracts.iDecoder.ConvertLongAddress(cv17, cv18);
            }
            set
            {
                // The ushort address is split into two bytes. Key goes to CV17 and Value goes to
                // CV18, and the getter joins them again through the matching ConvertLongAddress
                // overload.
                var bytes = BrilaTor.Models.Abstracts.iDecoder.ConvertLongAddress(value);

                LongDccAddress17ConfigurationVariable.Value = bytes.Key;

                LongDccAddress18ConfigurationVariable.Value = bytes.Value;
                // Only a long-address write reaches this line. The working address takes the full
                // ushort value, whatever the state of the long-address flag.
                DecoderInternal.Address = value;
                OnPropertyChanged(nameof(ProjectName));
            }
        }

        /// <summary>
        /// Returns the ConfigurationVariables for the DCC long address to the program engine config variable list.
        /// </summary>
        public ConfigurationVariable[] LongDccAddressCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(LongDccAddress17ConfigurationVariable),
            new ConfigurationVariable(LongDccAddress18ConfigurationVariable)
        };

        /// <summary>
        /// Set all configurations for the decoder to the factory status.
        /// </summary>
        public virtual void DccAddressFactoryReset()
        {
            // Resets the flag, the short address and both long-address parts together.
            // DecoderInternal.Address is not touched here, and no change event is raised for
            // ProjectName.
            HasLongDccAddressConfigurationVariable.Value = HasLongDccAddressConfigurationVariable.DefaultValue;
            ShortDccAddressConfigurationVariable.Value = ShortDccAddressConfigurationVariable.DefaultValue;
            LongDccAddress17ConfigurationVariable.Value = LongDccAddress17ConfigurationVariable.DefaultValue;
            LongDccAddress18ConfigurationVariable.Value = LongDccAddress18ConfigurationVariable.DefaultValue;
        }
        #endregion

        #region Is Consist Direction Toggled
        /// <summary>
        /// Helper ConfigurationVariable to read/write the 
        /// DCC consist direction toggled status in the decoder configuration
        /// without the decoder model in the backgound.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsConsistDirectionToggledConfigurationVariable
        {
            get
            {
                if (isConsistDirectionToggledConfigurationVariable == null)
                {
                    // CV19 is shared by the consist direction flag and the consist address. They
                    // are told apart by variable type.
                    isConsistDirectionToggledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 19, BrilaTor.Enums.eConfigurationVariableType.Bit7, "Consist", "Direction Toggled");
                }
                return isConsistDirectionToggledConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable isConsistDirectionToggledConfigurationVariable = null;

        /// <summary>
        /// Get/Set the DCC consist direction toggle status in the decoder configuration.
        /// </summary>
        /// <seealso cref="PriteDor.Interfaces.Project.Protocol.IDcc.IsConsistDirectionToggled" />
        public bool IsConsistDirectionToggled
        {
            get => (IsConsistDirectionToggledConfigurationVariable.Value ?? IsConsistDirectionToggledConfigurationVariable.DefaultValue) == 1;
            set => IsConsistDirectionToggledConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }

        /// <summary>
        /// Returns the ConfigurationVariable for the DCC consist direction toggled status to the program engine config variable list.
        /// </summary>
        public ConfigurationVariable[] IsConsistDirectionToggledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsConsistDirectionToggledConfigurationVariable)
        };

        public virtual void IsConsistDirectionToggledFactoryReset()
        {
            IsConsistDirectionToggledConfigurationVariable.Value = IsConsistDirectionToggledConfigurationVariable.DefaultValue;
        }
        #endregion

        #region Consist Address
        /// <summary>
        /// Helper ConfigurationVariable to read/write the 
        /// DCC consist address in the decoder configuration
        /// without the decoder model in the backgound.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ConsistAddressConfigurationVariable
        {
            get
            {
                if (consistAddressConfigurationVariable == null)
                {
                    // Same CV19 as the direction flag, but read as an unsigned byte.
                    consistAddressConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 19, BrilaTor.Enums.eConfigurationVariableType.Byte7, "Consist", "Address");
                }
                return consistAddressConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable consistAddressConfigurationVariable = null;

        /// <summary>
        /// Get/Set the DCC consist address in the decoder configuration.
        /// </summary>
        /// <value></value>
        public byte ConsistAddress
        {
            // Falls back to the default when the decoder value is unset.
            get => ConsistAddressConfigurationVariable.Value ?? ConsistAddressConfigurationVariable.DefaultValue;
            set => ConsistAddressConfigurationVariable.Value = value;
        }

        /// <summary>
        /// Returns the ConfigurationVariable for the DCC consist address to the program engine config variable list.
        /// </summary>
        public ConfigurationVariable[] ConsistAddressCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(ConsistAddressConfigurationVariable)
        };

        public virtual void ConsistAddressFactoryReset()
        {
            ConsistAddressConfigurationVariable.Value = ConsistAddressConfigurationVariable.DefaultValue;
        }
        #endregion

        #region Programming Lock
        /// <summary>
        /// Helper ConfigurationVariable to read/write the 
        /// DCC programming lock in the decoder configuration
        /// without the decoder model in the backgound.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable ProgramingLockConfigurationVariable
        {
            get
            {
                if (programingLockConfigurationVariable == null)
                {
                    programingLockConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 16, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Programing Lock", "Check");
                }
                return programingLockConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable programingLockConfigurationVariable = null;

        /// <summary>
        /// Get/Set the DCC programming lock, implicit updated, for loco application.
        /// </summary>
        /// <value></value>
        public virtual byte ProgramingLock
        {
            // Falls back to the default when the decoder value is unset.
            get => ProgramingLockConfigurationVariable.Value ?? ProgramingLockConfigurationVariable.DefaultValue;
            set
            {
                // The check value goes to CV16, and the same value is then written to CV15 as the
                // key.
                ProgramingLockConfigurationVariable.Value = value;
                SetProgramingLockKey(value);
            }
        }

        /// <summary>
        /// Returns the ConfigurationVariable for the DCC programming lock to the program engine config variable list.
        /// </summary>
        public ConfigurationVariable[] ProgramingLockCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(ProgramingLockConfigurationVariable), 
        };

        /// <summary>
        /// Looks up CV15 on every call rather than caching a helper like the other CVs do. The
        /// returned variable gets the key as its Value.
        /// </summary>
        public virtual void SetProgramingLockKey(byte key) => DecoderInternal.GetConfigurationVariable(0, 0, 15, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Programing Lock", "Key").Value = key;

        #endregion

        #endregion

        #region ISelectrix

        /// <summary>
        /// If the decoder supports the Selectrix protocoll
        /// </summary>
        public virtual bool HasSelectrix => true;

        #region Is Selectrix Enabled
        /// <summary>
        /// Helper ConfigurationVariable to read and write the 
        /// Selectrix status of the decoder.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable IsSelectrixEnabledConfigurationVariable
        {
            get
            {
                if (isSelectrixEnabledConfigurationVariable == null)
                {
                    // Selectrix reads CV12 as a two-bit field. The getter still treats only the
                    // value 1 as enabled.
                    isSelectrixEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 12, BrilaTor.Enums.eConfigurationVariableType.Both2BitFlag, "Active Protocols", "Selectrix");
                }
                return isSelectrixEnabledConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable isSelectrixEnabledConfigurationVariable = null;

        /// <summary>
        /// Get/Set the DCC Selectrix in the decoder configuration.
        /// </summary>
        public virtual bool IsSelectrixEnabled
        {
            get => (IsSelectrixEnabledConfigurationVariable.Value ?? IsSelectrixEnabledConfigurationVariable.DefaultValue) == 1;
            set => IsSelectrixEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }

        /// <summary>
        /// Returns the ConfigurationVariable for Selectrix to the program engine config variable list.
        /// </summary>
        public virtual ConfigurationVariable[] IsSelectrixEnabledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsSelectrixEnabledConfigurationVariable),
        };

        public virtual void IsSelectrixEnabledFactoryReset()
        {
            IsSelectrixEnabledConfigurationVariable.Value = IsSelectrixEnabledConfigurationVariable.DefaultValue;
        }
        #endregion

        #endregion

        #region IMfx

        /// <summary>
        /// If the decoder supports mofified Motorola Format protocoll
        /// </summary>
        public virtual bool HasMfx => true;

        #region Is Mfx Enabled
        /// <summary>
        /// Helper ConfigurationVariable to read and write the 
        /// Mfx status of the decoder.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable IsMfxEnabledConfigurationVariable
        {
            get
            {
                if (isMfxEnabledConfigurationVariable == null)
                {
                    isMfxEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 12, BrilaTor.Enums.eConfigurationVariableType.Boolean, "Active Protocols", "Mfx");
                }
                return isMfxEnabledConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable isMfxEnabledConfigurationVariable = null;

        /// <summary>
        /// Get/Set the Mfx status in the decoder configuration.
        /// </summary>
        public virtual bool IsMfxEnabled
        {
            get => (IsMfxEnabledConfigurationVariable.Value ?? IsMfxEnabledConfigurationVariable.DefaultValue) == 1;
            set => IsMfxEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }

        /// <summary>
        /// Returns the ConfigurationVariable for Mfx to the program engine config variable list.
        /// </summary>
        public virtual ConfigurationVariable[] IsMfxEnabledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsMfxEnabledConfigurationVariable),
        };

        public virtual void IsMfxEnabledFactoryReset()
        {
            IsMfxEnabledConfigurationVariable.Value = IsMfxEnabledConfigurationVariable.DefaultValue;
        }
        #endregion

        #endregion

        #region IMM

        /// <summary>
        /// If the decoder supports generic Motorola Format protocoll
        /// </summary>
        public virtual bool HasMM => HasAlternatingCurrent;

        #region Is MM Enabled
        /// <summary>
        /// Helper ConfigurationVariable to read and write the 
        /// MM status of the decoder.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable IsMotorolaEnabledConfigurationVariable
        {
            get
            {
                if (isMotorolaEnabledConfigurationVariable == null)
                {
                    isMotorolaEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 12, BrilaTor.Enums.eConfigurationVariableType.Boolean, "Active Protocols", "MM");
                }
                return isMotorolaEnabledConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable isMotorolaEnabledConfigurationVariable = null;

        /// <summary>
        /// Get/Set the MM status in the decoder configuration.
        /// </summary>
        public virtual bool IsMotorolaEnabled
        {
            get => (IsMotorolaEnabledConfigurationVariable.Value ?? IsMotorolaEnabledConfigurationVariable.DefaultValue) == 1;
            set => IsMotorolaEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }

        /// <summary>
        /// Returns the ConfigurationVariable for MM to the program engine config variable list.
        /// </summary>
        public virtual ConfigurationVariable[] IsMotorolaEnabledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsMotorolaEnabledConfigurationVariable),
        };

        #endregion

        #endregion

        #region Is Engine Direction Toggled
        /// <summary>
        /// Helper ConfigurationVariable to read/write the 
        /// engine direction toggled status in the decoder configuration
        /// without the decoder model in the backgound.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsEngineDirectionToggledConfigurationVariable
        {
            get
            {
                if (isEngineDirectionToggledConfigurationVariable == null)
                {
                    // Also reads CV29, with 1 as the trailing argument.
                    isEngineDirectionToggledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 29, BrilaTor.Enums.eConfigurationVariableType.Bit0, "Direction Toggled", "Digital / Analog", 1); ;
                }
                return isEngineDirectionToggledConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable isEngineDirectionToggledConfigurationVariable = null;

        /// <summary>
        /// Returns the ConfigurationVariable for the engine direction toggled to the program engine config variable list.
        /// </summary>
        public virtual ConfigurationVariable[] IsEngineDirectionToggledCv => new ConfigurationVariable[]
        {
            new ConfigurationVariable(IsEngineDirectionToggledConfigurationVariable)
        };

        public virtual void IsEngineDirectionToggledFactoryReset()
        {
            IsEngineDirectionToggledConfigurationVariable.Value = IsEngineDirectionToggledConfigurationVariable.DefaultValue;
        }
        #endregion

        #region Engine Voltage
        /// <summary>
        /// Minimum Voltage
        /// </summary>
        /// <returns></returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable EngineVoltageMinimumConfigurationVariable
        {
            get
            {
                if (engineVoltageMinimumConfigurationVariable == null)
                {
                    // Engine voltage points use CV60 for the minimum, CV61 for the medium and CV62
                    // for the maximum.
                    engineVoltageMinimumConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 60, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Engine Voltage", "Minimum");
                }
                return engineVoltageMinimumConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable engineVoltageMinimumConfigurationVariable = null;

        /// <summary>
        /// Medium Voltage
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable EngineVoltageMediumConfigurationVariable
        {
            get
            {
                if (engineVoltageMediumConfigurationVariable == null)
                {
                    engineVoltageMediumConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 61, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Engine Voltage", "Medium");
                }
                return engineVoltageMediumConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable engineVoltageMediumConfigurationVariable = null;

        /// <summary>
        /// Maximum Voltage
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable EngineVoltageMaximumConfigurationVariable
        {
            get
            {
                if (engineVoltageMaximumConfigurationVariable == null)
                {
                    engineVoltageMaximumConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 62, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Engine Voltage", "Maximum");
                }
                return engineVoltageMaximumConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable engineVoltageMaximumConfigurationVariable = null;
        #endregion

        #region Speed Rate
        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedRateAccelerationConfigurationVariable
        {
            get
            {
                if (speedRateAccelerationConfigurationVariable == null)
                {
                    // Acceleration rate helper for CV3.
                    speedRateAccelerationConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 3, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Rate Deceleration");
                }
                return speedRateAccelerationConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedRateAccelerationConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedRateDecelerationConfigurationVariable
        {
            get
            {
                if (speedRateDecelerationConfigurationVariable == null)
                {
                    // Deceleration rate helper for CV4.
                    speedRateDecelerationConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 4, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Rate Deceleration");
                }
                return speedRateDecelerationConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedRateDecelerationConfigurationVariable = null;
        #endregion

        #region Speed Trim
        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedTrimForwardConfigurationVariable
        {
            get
            {
                if (speedTrimForwardConfigurationVariable == null)
                {
                    // Forward trim uses CV66 and reverse trim uses CV95.
                    speedTrimForwardConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 66, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Trim Forward");
                }
                return speedTrimForwardConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedTrimForwardConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedTrimReverseConfigurationVariable
        {
            get
            {
                if (speedTrimReverseConfigurationVariable == null)
                {
                    speedTrimReverseConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 95, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Trim Reverse");
                }
                return speedTrimReverseConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedTrimReverseConfigurationVariable = null;

        #endregion

        #region Speed steps
        public BrilaTor.Models.Decoders.ConfigurationVariable IsSpeedSteps28EnabledConfigurationVariable
        {
            get
            {
                if (isSpeedSteps28EnabledConfigurationVariable == null)
                {
                    // Both speed-step helpers read CV29. The variable type chooses which part of
                    // it each one uses.
                    isSpeedSteps28EnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 29, BrilaTor.Enums.eConfigurationVariableType.Bit1, "Speed Steps");
                }
                return isSpeedSteps28EnabledConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable isSpeedSteps28EnabledConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable UseExtendedSpeedCharacteristicsConfigurationVariable
        {
            get
            {
                if (useExtendedSpeedCharacteristicsConfigurationVariable == null)
                {
                    useExtendedSpeedCharacteristicsConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 29, BrilaTor.Enums.eConfigurationVariableType.Bit4, "Speed Steps");
                }
                return useExtendedSpeedCharacteristicsConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable useExtendedSpeedCharacteristicsConfigurationVariable = null;

        #endregion

        #region SpeedSteps Cvs
        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep1ConfigurationVariable
        {
            get
            {
                if (speedStep1ConfigurationVariable == null)
                {
                    // Speed steps 1 to 28 map to CV67 to CV94 (the NMRA speed table between trim
                    // CV66 and CV95), one CV per step. Step n sits at CV 66 + n, so step 28 is at CV94.
                    speedStep1ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 67, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "1");
                }
                return speedStep1ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep1ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep2ConfigurationVariable
        {
            get
            {
                if (speedStep2ConfigurationVariable == null)
                {
                    speedStep2ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 68, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "2");
                }
                return speedStep2ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep2ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep3ConfigurationVariable
        {
            get
            {
                if (speedStep3ConfigurationVariable == null)
                {
                    speedStep3ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 69, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "3");
                }
                return speedStep3ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep3ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep4ConfigurationVariable
        {
            get
            {
                if (speedStep4ConfigurationVariable == null)
                {
                    speedStep4ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 70, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "4");
                }
                return speedStep4ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep4ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep5ConfigurationVariable
        {
            get
            {
                if (speedStep5ConfigurationVariable == null)
                {
                    speedStep5ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 71, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "5");
                }
                return speedStep5ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep5ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep6ConfigurationVariable
        {
            get
            {
                if (speedStep6ConfigurationVariable == null)
                {
                    speedStep6ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 72, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "6");
                }
                return speedStep6ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep6ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep7ConfigurationVariable
        {
            get
            {
                if (speedStep7ConfigurationVariable == null)
                {
                    speedStep7ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 73, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "7");
                }
                return speedStep7ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep7ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep8ConfigurationVariable
        {
            get
            {
                if (speedStep8ConfigurationVariable == null)
                {
                    speedStep8ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 74, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "8");
                }
                return speedStep8ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep8ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep9ConfigurationVariable
        {
            get
            {
                if (speedStep9ConfigurationVariable == null)
                {
                    speedStep9ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 75, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "9");
                }
                return speedStep9ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep9ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep10ConfigurationVariable
        {
            get
            {
                if (speedStep10ConfigurationVariable == null)
                {
                    speedStep10ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 76, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "10");
                }
                return speedStep10ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep10ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep11ConfigurationVariable
        {
            get
            {
                if (speedStep11ConfigurationVariable == null)
                {
                    speedStep11ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 77, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "11");
                }
                return speedStep11ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep11ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep12ConfigurationVariable
        {
            get
            {
                if (speedStep12ConfigurationVariable == null)
                {
                    speedStep12ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 78, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "12");
                }
                return speedStep12ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep12ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep13ConfigurationVariable
        {
            get
            {
                if (speedStep13ConfigurationVariable == null)
                {
                    speedStep13ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 79, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "13");
                }
                return speedStep13ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep13ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep14ConfigurationVariable
        {
            get
            {
                if (speedStep14ConfigurationVariable == null)
                {
                    speedStep14ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 80, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "14");
                }
                return speedStep14ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep14ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep15ConfigurationVariable
        {
            get
            {
                if (speedStep15ConfigurationVariable == null)
                {
                    speedStep15ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 81, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "15");
                }
                return speedStep15ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep15ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep16ConfigurationVariable
        {
            get
            {
                if (speedStep16ConfigurationVariable == null)
                {
                    speedStep16ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 82, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "16");
                }
                return speedStep16ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep16ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep17ConfigurationVariable
        {
            get
            {
                if (speedStep17ConfigurationVariable == null)
                {
                    speedStep17ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 83, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "17");
                }
                return speedStep17ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep17ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep18ConfigurationVariable
        {
            get
            {
                if (speedStep18ConfigurationVariable == null)
                {
                    speedStep18ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 84, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "18");
                }
                return speedStep18ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep18ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep19ConfigurationVariable
        {
            get
            {
                if (speedStep19ConfigurationVariable == null)
                {
                    speedStep19ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 85, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "19");
                }
                return speedStep19ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep19ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep20ConfigurationVariable
        {
            get
            {
                if (speedStep20ConfigurationVariable == null)
                {
                    speedStep20ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 86, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "20");
                }
                return speedStep20ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep20ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep21ConfigurationVariable
        {
            get
            {
                if (speedStep21ConfigurationVariable == null)
                {
                    speedStep21ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 87, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "21");
                }
                return speedStep21ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep21ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep22ConfigurationVariable
        {
            get
            {
                if (speedStep22ConfigurationVariable == null)
                {
                    speedStep22ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 88, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "22");
                }
                return speedStep22ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep22ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep23ConfigurationVariable
        {
            get
            {
                if (speedStep23ConfigurationVariable == null)
                {
                    speedStep23ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 89, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "23");
                }
                return speedStep23ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep23ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep24ConfigurationVariable
        {
            get
            {
                if (speedStep24ConfigurationVariable == null)
                {
                    speedStep24ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 90, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "24");
                }
                return speedStep24ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep24ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep25ConfigurationVariable
        {
            get
            {
                if (speedStep25ConfigurationVariable == null)
                {
                    speedStep25ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 91, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "25");
                }
                return speedStep25ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep25ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep26ConfigurationVariable
        {
            get
            {
                if (speedStep26ConfigurationVariable == null)
                {
                    speedStep26ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 92, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "26");
                }
                return speedStep26ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep26ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep27ConfigurationVariable
        {
            get
            {
                if (speedStep27ConfigurationVariable == null)
                {
                    speedStep27ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 93, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "27");
                }
                return speedStep27ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep27ConfigurationVariable = null;

        public BrilaTor.Models.Decoders.ConfigurationVariable SpeedStep28ConfigurationVariable
        {
            get
            {
                if (speedStep28ConfigurationVariable == null)
                {
                    speedStep28ConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 94, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Speed Steps", "28");
                }
                return speedStep28ConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable speedStep28ConfigurationVariable = null;
        #endregion

        #region Is Complex Mapping Enabled
        /// <summary>
        /// Helper ConfigurationVariable to read/write the 
        /// complex CV mapping status in the decoder configuration
        /// without the decoder model in the backgound.
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsComplexMappingEnabledConfigurationVariable
        {
            get
            {
                if (isComplexMappingEnabledConfigurationVariable == null)
                {
                    // CV 96, as the repeat in BaseDecoder.ProjectInterfaces.cs had it (CV 29 holds direction and protocol bits).
                    isComplexMappingEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 96, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Is Complex Function Mapping Enabled", "");
                }
                return isComplexMappingEnabledConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable isComplexMappingEnabledConfigurationVariable = null;
        #endregion

        #region Firmware Version
        /// <summary>
        /// Firmware
        /// </summary>
        /// <returns></returns>
        public BrilaTor.Models.Decoders.ConfigurationVariable FirmwareConfigurationVariable
        {
            get
            {
                if (firmwareConfigurationVariable == null)
                {
                    // The CV number comes from DecoderConstants, so every model reads the firmware
                    // version from the same place.
                    firmwareConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, DecoderConstants.FIRMWARE_VERSION_CV, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Firmware", "Version");
                }
                return firmwareConfigurationVariable;
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable firmwareConfigurationVariable = null;
        #endregion

        #region IAssambled

        /// <summary>
        /// The date, when the decoder was produced or marked as assembled.
        /// </summary>
        private DateTime? assembledDate;

        #endregion

        #region IGeneralInformation

        /// <summary>
        /// The manufacturers unique id.
        /// </summary>
        private string manufacturerId = string.Empty;

        /// <summary>
        /// The manufacturers name.
        /// </summary>
        private string manufacturerName = string.Empty;

        /// <summary>
        /// The decoder model name.
        /// </summary>
        private string model = string.Empty;

        /// <summary>
        /// The loaded decoder data firmware.
        /// </summary>
        private string firmware = string.Empty;
        #endregion
    }
}
