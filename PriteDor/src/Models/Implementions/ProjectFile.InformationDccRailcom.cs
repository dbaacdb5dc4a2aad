/*
 * Keeps project settings in the project file and mirrors them to the attached decoder. Most
 * setters write a value into File.Information or File.Behavior and then, if DecoderInternal
 * implements the matching interface (IProjectInformation, IDcc or IRailcom), pass the same value
 * to it. Getters read only from the file and substitute a fixed default when the stored nullable
 * value is missing. The Has… flags and …Cv arrays come only from the decoder, so they are false or
 * null when it lacks the interface. Factory resets take defaults from File.SolderaProduct or fixed
 * values, and CopySoundslotPart copies a sound slot part tree recursively.
 */
using BrilaTor.Helpers;
using BrilaTor.Models;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using PriteDor.Enums;
using PriteDor.Interfaces;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System.Collections.Generic;
using System.ComponentModel;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged,
        IProject, IProjectInformation, IDecoder, IDcc, IDccCommandStationImprovments, IRailcom,
        IMM, ISelectrix, IMfx, IRadio, IDirectCurrent,
        PriteDor.Interfaces.Project.IEngineBase,
        PriteDor.Interfaces.Project.MotorControlTheory.IAnalog,
        PriteDor.Interfaces.Project.IEngineDirectCurrent,
        PriteDor.Interfaces.Project.IFunctionKeys,
        PriteDor.Interfaces.Project.IFunctionKeyManipulation,
        PriteDor.Interfaces.Project.IFunctionMappings,
        PriteDor.Interfaces.Project.BrakeControl.IABC,
        PriteDor.Interfaces.Project.BrakeControl.IDC,
        PriteDor.Interfaces.Project.BrakeControl.IConstantBrakingDistance,
        PriteDor.Interfaces.Project.BrakeControl.IHLU,
        PriteDor.Interfaces.Project.BrakeControl.IShuntingTango,
        PriteDor.Interfaces.Project.IIntellimatic,
        PriteDor.Interfaces.Project.IConnectors,
        PriteDor.Interfaces.Project.IExtendedBlinkGenerators,
        PriteDor.Interfaces.Project.Effects.IBlinkGenerator1,
        PriteDor.Interfaces.Project.Effects.IBlinkGenerator2,
        PriteDor.Interfaces.Project.Effects.IBlinkGenerator3,
        PriteDor.Interfaces.Project.Effects.IBlinkGenerator4,
        PriteDor.Interfaces.Project.Effects.ICoupling,
        PriteDor.Interfaces.Project.Effects.IEnergySavingLamp,
        PriteDor.Interfaces.Project.Effects.IFade,
        PriteDor.Interfaces.Project.Effects.IAutoOff,
        PriteDor.Interfaces.Project.Effects.IFireboxesFlicker,
        PriteDor.Interfaces.Project.Effects.INeonLight,
        PriteDor.Interfaces.Project.Effects.IServo1,
        PriteDor.Interfaces.Project.Effects.IServo2,
        PriteDor.Interfaces.Project.Effects.IServo3,
        PriteDor.Interfaces.Project.Effects.IServo4,
        PriteDor.Interfaces.Project.Effects.IServo5,
        PriteDor.Interfaces.Project.Effects.IServo6,
        PriteDor.Interfaces.Project.Effects.ISmokeUnit,
        PriteDor.Interfaces.Project.IWatchdog,
        PriteDor.Interfaces.Project.ISounds,
        PriteDor.Interfaces.Project.MotorControlTheory.IBaseControlTheory,
        PriteDor.Interfaces.Project.MotorControlTheory.IDynamicPeriode,
        PriteDor.Interfaces.Project.MotorControlTheory.ISX,
        PriteDor.Interfaces.Project.MotorControlTheory.IPID,
        PriteDor.Interfaces.Project.ILissy,
        PriteDor.Interfaces.Project.Sound.ILoadControl,
        PriteDor.Interfaces.Project.Sound.ISoundFader,
        PriteDor.Interfaces.Project.Sound.ISoundPitch,
        PriteDor.Interfaces.Project.Sound.ISoundTrigger,
        PriteDor.Interfaces.Project.Sound.ISoundVolume,
        PriteDor.Interfaces.Project.Sound.ISoundRandomizer,
        PriteDor.Interfaces.Project.Sound.ISoundVolumeControl,
        PriteDor.Interfaces.Project.Sound.ISoundDucking,
        PriteDor.Interfaces.Project.Sound.ISoundNoiseGate,
        PriteDor.Interfaces.Project.Sound.ISoundStageAlternativeProcessing,
        PriteDor.Interfaces.Project.IPrint,
        PriteDor.Interfaces.Project.IConfigurationVariables,
        PriteDor.Interfaces.Project.IPowerManagement,
        PriteDor.Interfaces.Project.ISimulation,
        PriteDor.Interfaces.Project.IEngineSpeedRate2,
        PriteDor.Interfaces.Project.IEngineSpeedRate3,
        PriteDor.Interfaces.Project.Effects.IConsumption1,
        PriteDor.Interfaces.Project.Sound.ISoundSpeedStep,
        IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1,
        PriteDor.Interfaces.Project.IEquipments,
        PriteDor.Interfaces.Project.ITrainBusMapping
    {
        #region Standard Project

        // Copies one sound slot part onto another in three steps: the flags, then the redirect
        // conditions, then the sub parts. The destination's redirect conditions are replaced
        // entirely. Its existing sub parts are not removed; each source sub part is only added by
        // Id and filled. The recursion goes as deep as the source's sub part tree.
        private void CopySoundslotPart(ISoundslotPart source, ISoundslotPart destination)
        {
            destination.IsLoop = source.IsLoop;
            destination.MaximumLoops = source.MaximumLoops;
            destination.IsDriveLocked = source.IsDriveLocked;

            // Although the loop variable is named sourceCondition, this loop walks the
            // destination's own conditions and removes each one. Afterwards the destination holds
            // only the copies made below, so repeated copies do not pile up conditions.
            foreach (var sourceCondition in destination.GetRedirectConditions())
            {
                destination.RemoveRedirectCondition(sourceCondition);
            }

            foreach (var sourceCondition in source.GetRedirectConditions())
            {
                // The destination creates each new condition itself, and only its fields are
                // copied across. The lines and actions below are appended in the order the source
                // returns them.
                var destinationCondition = destination.AddRedirectCondition();
                destinationCondition.Name = sourceCondition.Name;
                destinationCondition.Priority = sourceCondition.Priority;
                destinationCondition.IsImmediate = sourceCondition.IsImmediate;
                destinationCondition.Destination = sourceCondition.Destination;

                foreach (var sourceConditionLine in sourceCondition.GetRedirectConditionLines())
                {
                    var destinationConditionLine = destinationCondition.AddRedirectConditionLine();
                    destinationConditionLine.Key = sourceConditionLine.Key;
                    destinationConditionLine.Comparator = sourceConditionLine.Comparator;
                    destinationConditionLine.Result = sourceConditionLine.Result;
                }

                foreach (var sourceConditionAction in sourceCondition.GetRedirectConditionActions())
                {
                    var destinationConditionAction = destinationCondition.AddRedirectConditionAction();
                    destinationConditionAction.Key = sourceConditionAction.Key;
                    destinationConditionAction.Operator = sourceConditionAction.Operator;
                    destinationConditionAction.Value = sourceConditionAction.Value;
                }
            }

            // Each source sub part gets a new destination sub part with the same Id, and that sub
            // part is then filled by the same method.
            foreach (var sourcePart in source.GetSubParts())
            {
                CopySoundslotPart(sourcePart, destination.AddSubPart(sourcePart.Id));
            }
        }

        /// <inheritdoc/>
        public string ProjectName
        {
            // The stored name is turned into a TranslationDictionary, and only its Translation
            // text is returned.
            get => TranslationDictionary.FromDictionary(File.Information.Name).Translation;
            // The setter starts from the stored name rather than a new dictionary and replaces
            // only its Translation before writing it back. It is the one setter shown here that
            // raises PropertyChanged, and it does not forward the name to the decoder.
            set
            {
                var name = TranslationDictionary.FromDictionary(File.Information.Name);
                name.Translation = value;

                File.Information.Name = name;
                OnPropertyChanged();
            }
        }

        /// <inheritdoc/>
        public string SolderaArticleNumber
        {
            get => File.Information.Project;
            set
            {
                File.Information.Project = value;

                // With no decoder, or one that does not implement IProjectInformation, only the
                // file is updated.
                if (DecoderInternal is IProjectInformation decoder) { decoder.SolderaArticleNumber = value; }
            }
        }

        /// <inheritdoc/>
        public int SolderaArticleVersion
        {
            get => File.Information.Version;
            set
            {
                File.Information.Version = value;

                if (DecoderInternal is IProjectInformation decoder) { decoder.SolderaArticleVersion = value; }
            }
        }

        /// <inheritdoc/>
        public SolderaProductInformation SolderaArticleInformation
        {
            get
            {
                // A successful lookup is cached for the object's lifetime; a later change to
                // SolderaArticleNumber does not clear it.
                if (solderaArticleInformation is not null)
                {
                    return solderaArticleInformation;
                }

                // No lookup is made for a null or empty article number, and null is returned.
                if (!string.IsNullOrEmpty(SolderaArticleNumber))
                {
                    // RunSync blocks the calling thread until the asynchronous product lookup
                    // finishes, so the first read of this property can be slow.
                    solderaArticleInformation = AsyncHelpers.RunSync(async () =>
                    {
                        return await SolderaProductInformation.GetProductInformation(SolderaArticleNumber);
                    });
                    // A null lookup result is not cached, so the lookup is tried again on the next
                    // read.
                    if (solderaArticleInformation is not null) { return solderaArticleInformation; }
                }

                return null;
            }
        }
        #endregion

        /// <inheritdoc/>
        public uint? DecoderSerial
        {
            // The serial is kept only in the file and is never passed to the decoder.
            get => File.Information.DecoderSerial;
            set => File.Information.DecoderSerial = value;
        }

        /// <inheritdoc/>
        public bool HasDcc => DecoderInternal is IDcc decoder && decoder.HasDcc;

        /// <inheritdoc/>
        public bool IsDccEnabled
        {
            // A missing stored value counts as DCC enabled.
            get => File.Behavior.IsDccEnabled ?? true;
            set
            {
                File.Behavior.IsDccEnabled = value;

                if (DecoderInternal is IDcc decoder) { decoder.IsDccEnabled = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] IsDccEnabledCv => DecoderInternal is IDcc decoder ? decoder.IsDccEnabledCv : null;

        /// <inheritdoc/>
        public virtual void IsDccEnabledFactoryReset()
        {
            // If the product defaults can't be read, for example because SolderaProduct is null,
            // any exception falls back to DCC enabled.
            try { IsDccEnabled = File.SolderaProduct.CVs.IsDccEnabled ?? true; }
            catch (System.Exception) { IsDccEnabled = true; }
        }

        /// <inheritdoc/>
        public bool HasLongDccAddress
        {
            // The getter derives the flag from the single stored address. For example, 100 gives
            // true, 99 gives false, and a missing address gives false because a lifted comparison
            // with null is false. The setter only tells the decoder and leaves the file unchanged.
            get => File.Behavior.Address >= 100;
            set
            {
                if (DecoderInternal is IDcc decoder) { decoder.HasLongDccAddress = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] HasLongDccAddressCv => DecoderInternal is IDcc decoder ? decoder.HasLongDccAddressCv : null;


        /// <inheritdoc/>

        public byte ShortDccAddress
        {
            // The short and long addresses share File.Behavior.Address, so setting either one
            // overwrites the other. A long value read here is cast to byte and, in the default
            // unchecked context, keeps only its low 8 bits. For example, 2000 (0x7D0) reads as 208
            // (0xD0), and a missing value reads as 3.
            get => (byte)(File.Behavior.Address ?? 3);
            set
            {
                File.Behavior.Address = value;
                if (DecoderInternal is IDcc decoder) { decoder.ShortDccAddress = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] ShortDccAddressCv => DecoderInternal is IDcc decoder ? decoder.ShortDccAddressCv : null;

        /// <inheritdoc/>
        public ushort LongDccAddress
        {
            // A missing address reads as 2000 here but as 3 through ShortDccAddress.
            get => File.Behavior.Address ?? 2000;
            set
            {
                File.Behavior.Address = value;
                if (DecoderInternal is IDcc decoder) { decoder.LongDccAddress = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] LongDccAddressCv => DecoderInternal is IDcc decoder ? decoder.LongDccAddressCv : null;

        /// <inheritdoc/>
        public virtual void DccAddressFactoryReset()
        {
            try
            {
                // The product default decides which property is set. For example, 3 sets
                // ShortDccAddress to 3, and 1000 sets LongDccAddress to 1000. A missing product
                // address counts as 3 and so takes the short branch, and any exception while
                // reading the product also ends with short address 3.
                if ((File.SolderaProduct.CVs.Address ?? 3) < 128)
                {
                    ShortDccAddress = (byte)(File.SolderaProduct.CVs.Address ?? 3);
                }
                else
                {
                    LongDccAddress = File.SolderaProduct.CVs.Address ?? 3;
                }
            }
            catch (System.Exception) { ShortDccAddress = 3; }
        }

        /// <inheritdoc/>
        public byte ConsistAddress
        {
            // A missing consist address reads as 0.
            get => File.Behavior.ConsistAddress ?? 0;
            set
            {
                File.Behavior.ConsistAddress = value;

                if (DecoderInternal is IDcc decoder) { decoder.ConsistAddress = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] ConsistAddressCv => DecoderInternal is IDcc decoder ? decoder.ConsistAddressCv : null;

        /// <inheritdoc/>
        public virtual void ConsistAddressFactoryReset()
        {
            // Uses the product's consist address, with 0 when the product has none or reading it
            // throws.
            try { this.ConsistAddress = File.SolderaProduct.CVs.ConsistAddress ?? 0; }
            catch (System.Exception) { this.ConsistAddress = 0; }
        }

        /// <inheritdoc/>
        public bool IsConsistDirectionToggled
        {
            // A missing value reads as not toggled.
            get => File.Behavior.IsConsistDirectionToggled ?? false;
            set
            {
                File.Behavior.IsConsistDirectionToggled = value;
                if (DecoderInternal is IDcc decoder) { decoder.IsConsistDirectionToggled = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] IsConsistDirectionToggledCv => DecoderInternal is IDcc decoder ? decoder.IsConsistDirectionToggledCv : null;

        /// <inheritdoc/>
        public virtual void IsConsistDirectionToggledFactoryReset()
        {
            // Uses the product's default, or false when the product has none or reading it throws.
            try { IsConsistDirectionToggled = File.SolderaProduct.CVs.IsConsistDirectionToggled ?? false; }
            catch (System.Exception) { IsConsistDirectionToggled = false; }
        }

        /// <inheritdoc/>
        public byte ProgramingLock
        {
            // A missing lock value reads as 0.
            get => File.Behavior.ProgramingLock ?? 0;
            set
            {
                File.Behavior.ProgramingLock = value;
                if (DecoderInternal is IDcc decoder) { decoder.ProgramingLock = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] ProgramingLockCv => DecoderInternal is IDcc decoder ? decoder.ProgramingLockCv : null;

        /// <inheritdoc/>
        public void SetProgramingLockKey(byte key)
        {
        }

        /// <inheritdoc/>
        public bool HasRailcom => DecoderInternal is IRailcom decoder && decoder.HasRailcom;

        /// <inheritdoc/>
        public bool IsRailcomEnabled
        {
            // A missing value counts as RailCom enabled.
            get => File.Behavior.IsRailcomEnabled ?? true;
            set
            {
                File.Behavior.IsRailcomEnabled = value;

                if (DecoderInternal is IRailcom decoder) { decoder.IsRailcomEnabled = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] IsRailcomEnabledCv => DecoderInternal is IRailcom decoder ? decoder.IsRailcomEnabledCv : null;

        /// <inheritdoc/>
        public virtual void IsRailcomEnabledFactoryReset()
        {
            // Unlike the DCC resets, this uses a fixed default and does not read the product. The
            // setter already forwards to the decoder, so the next line sends the same value again.
            IsRailcomEnabled = true;
            if (DecoderInternal is IRailcom decoder) { decoder.IsRailcomEnabled = true; }
        }

        /// <inheritdoc/>
        public bool HasRailcomChannel1 => DecoderInternal is IRailcom decoder && decoder.HasRailcomChannel1;

        /// <inheritdoc/>
        public bool IsRailcomChannel1Enabled
        {
            // Channel 1 counts as enabled when nothing is stored.
            get => File.Behavior.IsRailcomChannel1Enabled ?? true;
            set
            {
                File.Behavior.IsRailcomChannel1Enabled = value;

                if (DecoderInternal is IRailcom decoder) { decoder.IsRailcomChannel1Enabled = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] IsRailcomChannel1EnabledCv => DecoderInternal is IRailcom decoder ? decoder.IsRailcomChannel1EnabledCv : null;

        /// <inheritdoc/>
        public virtual void IsRailcomChannel1EnabledFactoryReset()
        {
            // Resets channel 1 to enabled without consulting the product defaults.
            IsRailcomChannel1Enabled = true;
            if (DecoderInternal is IRailcom decoder) { decoder.IsRailcomChannel1Enabled = true; }
        }

        /// <inheritdoc/>
        public bool HasRailcomChannel1AutoOff => DecoderInternal is IRailcom decoder && decoder.HasRailcomChannel1AutoOff;

        /// <inheritdoc/>
        public bool IsRailcomChannel1AutoOffEnabled
        {
            // Unlike the other RailCom switches, auto off defaults to disabled when nothing is
            // stored.
            get => File.Behavior.IsRailcomChannel1AutoOffEnabled ?? false;
            set
            {
                File.Behavior.IsRailcomChannel1AutoOffEnabled = value;

                if (DecoderInternal is IRailcom decoder) { decoder.IsRailcomChannel1AutoOffEnabled = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] IsRailcomChannel1AutoOffEnabledCv => DecoderInternal is IRailcom decoder ? decoder.IsRailcomChannel1AutoOffEnabledCv : null;

        /// <inheritdoc/>
        public virtual void IsRailcomChannel1AutoOffEnabledFactoryReset()
        {
            // The reset value matches the getter's default of disabled.
            IsRailcomChannel1AutoOffEnabled = false;
            if (DecoderInternal is IRailcom decoder) { decoder.IsRailcomChannel1AutoOffEnabled = false; }
        }

        /// <inheritdoc/>
        public bool HasRailcomChannel2 => DecoderInternal is IRailcom decoder && decoder.HasRailcomChannel2;

        /// <inheritdoc/>
        public bool IsRailcomChannel2Enabled
        {
            // Channel 2 counts as enabled when nothing is stored.
            get => File.Behavior.IsRailcomChannel2Enabled ?? true;
            set
            {
                File.Behavior.IsRailcomChannel2Enabled = value;

                if (DecoderInternal is IRailcom decoder) { decoder.IsRailcomChannel2Enabled = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] IsRailcomChannel2EnabledCv => DecoderInternal is IRailcom decoder ? decoder.IsRailcomChannel2EnabledCv : null;

        /// <inheritdoc/>
        public virtual void IsRailcomChannel2EnabledFactoryReset()
        {
            // Resets channel 2 to enabled without consulting the product defaults.
            IsRailcomChannel2Enabled = true;
            if (DecoderInternal is IRailcom decoder) { decoder.IsRailcomChannel2Enabled = true; }
        }

        /// <inheritdoc/>
        public bool HasRailcomPlus => DecoderInternal is IRailcom decoder && decoder.HasRailcomPlus;

        /// <inheritdoc/>
        public bool IsRailcomPlusEnabled
        {
            // RailCom Plus counts as enabled when nothing is stored.
            get => File.Behavior.IsRailcomPlusEnabled ?? true;
            set
            {
                File.Behavior.IsRailcomPlusEnabled = value;

                if (DecoderInternal is IRailcom decoder) { decoder.IsRailcomPlusEnabled = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] IsRailcomPlusEnabledCv => DecoderInternal is IRailcom decoder ? decoder.IsRailcomPlusEnabledCv : null;

        /// <inheritdoc/>
        public virtual void IsRailcomPlusEnabledFactoryReset()
        {
            // Resets RailCom Plus to enabled without consulting the product defaults.
            IsRailcomPlusEnabled = true;
            if (DecoderInternal is IRailcom decoder) { decoder.IsRailcomPlusEnabled = true; }
        }

        /// <inheritdoc/>
        public bool HasRailcomRealSpeedFactor => DecoderInternal is IRailcom decoder && decoder.HasRailcomRealSpeedFactor;

        /// <inheritdoc/>
        public byte RailcomRealSpeedFactor
        {
            // A missing factor reads as 0.
            get => File.Behavior.RailcomRealSpeedFactor ?? 0;
            set
            {
                File.Behavior.RailcomRealSpeedFactor = value;

                if (DecoderInternal is IRailcom decoder) { decoder.RailcomRealSpeedFactor = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] RailcomRealSpeedFactorCv => DecoderInternal is IRailcom decoder ? decoder.RailcomRealSpeedFactorCv : null;

        /// <inheritdoc/>
        public void RailcomRealSpeedFactorFactoryReset()
        {
            // The decoder applies its own default for the real speed factor, and that default is
            // read back into the file.
            if (DecoderInternal is IRailcom decoder) { decoder.RailcomRealSpeedFactorFactoryReset(); RailcomRealSpeedFactor = decoder.RailcomRealSpeedFactor; }
        }

        /// <inheritdoc/>
        public string RailComLocomotiveName
        {
            // A missing name reads as an empty string rather than null.
            get => File.Behavior.LocomotiveName ?? string.Empty;
            set
            {
                File.Behavior.LocomotiveName = value;

                if (DecoderInternal is IRailcom decoder) { decoder.RailComLocomotiveName = value; }
            }
        }

        /// <inheritdoc/>
        public ConfigurationVariable[] RailComLocomotiveNameCv => DecoderInternal is IRailcom decoder ? decoder.RailComLocomotiveNameCv : null;

        /// <inheritdoc/>
        public virtual void RailComLocomotiveNameFactoryReset()
        {
            // Uses the product's RailCom name, and "SOLDERA" when the product has none or reading
            // it throws.
            try { RailComLocomotiveName = File.SolderaProduct.NameRailcom ?? "SOLDERA"; }
            catch (System.Exception) { RailComLocomotiveName = "SOLDERA"; }
        }

        /// <inheritdoc/>
        public BrilaTor.Enums.RailCom.eEsuLocoType RailComLocomotiveType
        {
            // The type is stored as a uint and cast to the enum, so a missing value becomes the
            // enum member with value 0. A stored number with no matching member is kept as a raw
            // enum value.
            get => (BrilaTor.Enums.RailCom.eEsuLocoType)(File.Behavior.RailComLocomotiveType ?? 0);
            set
            {
                // The enum is stored by its numeric value, the reverse of the getter's cast.
                File.Behavior.RailComLocomotiveType = (uint)value;

                if (DecoderInternal is IRailcom decoder) { decoder.RailComLocomotiveType = value; }
            }
        }
    }
}
