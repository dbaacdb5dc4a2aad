/*
 * Nested types of ProjectFile that put project-level objects in front of the stored file model
 * (function keys, equipment, Intellimatic programs, blink generators and connectors), most of them
 * keeping a decoder-side counterpart in step. Function keys and connectors share one pattern:
 * getters read the stored file object, and setters write it first and then forward the same value
 * to DecoderFunction or DecoderConnector when that object exists and implements the matching
 * interface. The configuration-variable (Cv) and capability (Can/Has) members come only from the
 * decoder object, and give null or false when it is absent. Connector getters use the stored value
 * instead of the decoder's while ProjectFile.IsInitDecoder is set. Raising OnPropertyChanged on a
 * function key also clears ProjectFile.FileSaveState, so it marks the project unsaved.
 */
using static BrilaTor.Files.LocomotiveProgrammingFile;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Models.SolderaProductDatabase;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.ViewModels;
using Xamarin.Forms;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : INotifyPropertyChanged,
        IProject,
        IProjectInformation,
        IDecoder,
        IDcc,
        IDccCommandStationImprovments,
        IRailcom,
        IMM,
        ISelectrix,
        IMfx,
        IRadio,
        IDirectCurrent,
        IEngineBase,
        IAnalog,
        IEngineDirectCurrent,
        IFunctionKeys,
        IFunctionKeyManipulation,
        IFunctionMappings,
        IABC,
        IDC,
        IConstantBrakingDistance,
        IHLU,
        IShuntingTango,
        IIntellimatic,
        IConnectors,
        IExtendedBlinkGenerators,
        IBlinkGenerator1,
        IBlinkGenerator2,
        IBlinkGenerator3,
        IBlinkGenerator4,
        ICoupling,
        IEnergySavingLamp,
        IFade,
        IAutoOff,
        IFireboxesFlicker,
        INeonLight,
        IServo1,
        IServo2,
        IServo3,
        IServo4,
        IServo5,
        IServo6,
        ISmokeUnit,
        IWatchdog,
        ISounds,
        IBaseControlTheory,
        IDynamicPeriode,
        ISX,
        IPID,
        ILissy,
        ILoadControl,
        ISoundFader,
        ISoundPitch,
        ISoundTrigger,
        ISoundVolume,
        ISoundRandomizer,
        ISoundVolumeControl,
        ISoundDucking,
        ISoundNoiseGate,
        ISoundStageAlternativeProcessing,
        IPrint,
        IConfigurationVariables,
        IPowerManagement,
        ISimulation,
        IEngineSpeedRate2,
        IEngineSpeedRate3,
        IConsumption1,
        ISoundSpeedStep,
        IFunctionKeyEventTrigger1,
        IFunctionKeyEventTrigger2,
        IControlTheoryXP5_1,
        IEquipments,
        ITrainBusMapping
    {

        #region Initializations
        public partial class ProjectFileFunctionKey : IFunctionKey, INotifyPropertyChanged, IRailcomFunction, IMfxFunction
        {
            /// <summary>
            /// Sets the RailCom function type from the stored Type. It goes through the property
            /// setter, so the value also reaches a RailCom-capable decoder function. If reading
            /// Type.Value throws, for example because Type holds no value, the type falls back to
            /// Miscellaneous.
            /// </summary>
            public void FunctionRailComTypeFactoryReset()
            {
                try
                {
                    // The value is cast to byte before the enum, so only its low eight bits take
                    // part in the conversion.
                    FunctionRailComType = (BrilaTor.Enums.RailCom.eFunctionType)(byte)FileFunction.Type.Value;
                }
                catch (Exception ex)
                {
                    FunctionRailComType = BrilaTor.Enums.RailCom.eFunctionType.Miscellaneous;
                }
            }

            /// <summary>
            /// The stored icon is narrowed to byte on read and on write. The setter updates the
            /// file first and then the decoder function, but only when that function implements
            /// IRailcomFunction.
            /// </summary>
            public BrilaTor.Enums.RailCom.eFunctionIcon FunctionRailComIcon
            {
                get { return (BrilaTor.Enums.RailCom.eFunctionIcon)(byte)FileFunction.RailcomIcon; }
                set
                {
                    FileFunction.RailcomIcon = (byte)value;
                    if (DecoderFunction is IRailcomFunction) (DecoderFunction as IRailcomFunction).FunctionRailComIcon = value;
                }
            }

            /// <summary>
            /// Null when there is no decoder function or it does not implement IRailcomFunction, so
            /// callers must handle a null array.
            /// </summary>
            public ConfigurationVariable[] FunctionRailComIconCv
            {
                get
                {
                    return DecoderFunction is IRailcomFunction ? (DecoderFunction as IRailcomFunction).FunctionRailComIconCv : null;
                }
            }

            /// <summary>
            /// Reassigns the icon already held in the file. The file value stays the same, but the
            /// setter pushes it again to the decoder function, so the decoder is brought back in
            /// line with the project. If reading it throws, NoSet is used.
            /// </summary>
            public void FunctionRailComIconFactoryReset()
            {
                try
                {
                    FunctionRailComIcon = (BrilaTor.Enums.RailCom.eFunctionIcon)(byte)FileFunction.RailcomIcon;
                }
                catch (Exception ex)
                {
                    FunctionRailComIcon = BrilaTor.Enums.RailCom.eFunctionIcon.NoSet;
                }
            }


            /// <summary>
            /// The Mfx icon is kept as an int in the file with no byte narrowing, unlike the
            /// RailCom icon. The setter forwards only to a decoder function that implements
            /// IMfxFunction.
            /// </summary>
            public BrilaTor.Enums.Mfx.eFunctionIcon FunctionMfxIcon
            {
                get { return (BrilaTor.Enums.Mfx.eFunctionIcon)FileFunction.MfxIcon; }
                set
                {
                    FileFunction.MfxIcon = (int)value;
                    if (DecoderFunction is IMfxFunction) (DecoderFunction as IMfxFunction).FunctionMfxIcon = value;
                }
            }

            public ConfigurationVariable[] FunctionMfxIconCv
            {
                get
                {
                    return DecoderFunction is IMfxFunction ? (DecoderFunction as IMfxFunction).FunctionMfxIconCv : null;
                }
            }

            /// <summary>
            /// Same resync as the RailCom icon reset. The fallback on an exception is Light.
            /// </summary>
            public void FunctionMfxIconFactoryReset()
            {
                try
                {
                    FunctionMfxIcon = (BrilaTor.Enums.Mfx.eFunctionIcon)FileFunction.MfxIcon;
                }
                catch (Exception ex)
                {
                    FunctionMfxIcon = BrilaTor.Enums.Mfx.eFunctionIcon.Light;
                }

            }

            /// <summary>
            /// Comparing with true makes a missing stored flag read as false. The setter forwards
            /// only to a RailCom-capable decoder function and raises no PropertyChanged.
            /// </summary>
            public bool IsFunctionInverse
            {
                get { return FileFunction.IsInverted == true; }
                set
                {
                    FileFunction.IsInverted = value;
                    if (DecoderFunction is IRailcomFunction) ((DecoderFunction) as IRailcomFunction).IsFunctionInverse = value;
                }
            }

            public ConfigurationVariable[] IsFunctionInverseCv
            {
                get
                {
                    return DecoderFunction is IRailcomFunction ? ((DecoderFunction) as IRailcomFunction).IsFunctionInverseCv : null;
                }
            }



            /// <summary>
            /// Unlike the other resets, this one does not reload the stored value: it always writes
            /// false to the file and the decoder function.
            /// </summary>
            public void IsFunctionInverseFactoryReset()
            {
                IsFunctionInverse = false;
            }

            /// <summary>
            /// A decoder function that implements both IMfxFunction and IRailcomFunction gets the
            /// value twice, once through each interface.
            /// </summary>
            public bool IsFunctionMoment
            {
                get { return FileFunction.IsMoment == true; }
                set
                {
                    FileFunction.IsMoment = value;
                    if (DecoderFunction is IMfxFunction) (DecoderFunction as IMfxFunction).IsFunctionMoment = value;
                    if (DecoderFunction is IRailcomFunction) ((DecoderFunction) as IRailcomFunction).IsFunctionMoment = value;
                }
            }

            /// <summary>
            /// When the decoder function implements both interfaces, the RailCom CVs are returned
            /// and the Mfx branch is never reached.
            /// </summary>
            public ConfigurationVariable[] IsFunctionMomentCv
            {
                get
                {
                    if (DecoderFunction is IRailcomFunction)
                    {
                        return ((DecoderFunction) as IRailcomFunction).IsFunctionMomentCv;
                    }
                    else if (DecoderFunction is IMfxFunction)
                    {
                        return (DecoderFunction as IMfxFunction).IsFunctionMomentCv;
                    }
                    else return null;
                }
            }

            /// <summary>
            /// Writes the stored flag back through the setter so the decoder functions are updated
            /// again. A missing value reads as false.
            /// </summary>
            public void IsFunctionMomentFactoryReset()
            {
                try
                {
                    IsFunctionMoment = FileFunction.IsMoment == true;
                }
                catch (Exception ex)
                {
                    IsFunctionMoment = false;
                }

            }

            /// <summary>
            /// Null when no decoder function is attached. This differs from the icon CVs, which
            /// also depend on the interface type.
            /// </summary>
            public ConfigurationVariable[] EnabledAtDirectCurrentCv
            {
                get { return DecoderFunction == null ? null : DecoderFunction.EnabledAtDirectCurrentCv; }
            }

            /// <summary>
            /// Unlike the icon, inverse and moment setters, this one raises PropertyChanged, which
            /// also marks the project unsaved.
            /// </summary>
            public bool EnabledAtDirectCurrent
            {
                get { return FileFunction.IsAnalog == true; }
                set
                {
                    FileFunction.IsAnalog = value;
                    if (DecoderFunction != null)
                        DecoderFunction.EnabledAtDirectCurrent = value;
                    OnPropertyChanged(nameof(EnabledAtDirectCurrent));
                }
            }

            /// <summary>
            /// Pushes the stored analog flag to the decoder function again. The setter raises
            /// PropertyChanged, so a reset alone also marks the project unsaved.
            /// </summary>
            public void EnabledAtDirectCurrentFactoryReset()
            {
                try
                {
                    EnabledAtDirectCurrent = FileFunction.IsAnalog == true;
                }
                catch (Exception ex)
                {
                    EnabledAtDirectCurrent = false;
                }

            }

            /// <summary>
            /// Without a decoder function this reports false, so the UI treats the option as
            /// unavailable.
            /// </summary>
            public bool CanEnabledAtDirectCurrent
            {
                get { return DecoderFunction == null ? false : DecoderFunction.CanEnabledAtDirectCurrent; }
            }


            public bool CanControlledByConsistAddress
            {
                get { return DecoderFunction == null ? false : DecoderFunction.CanControlledByConsistAddress; }
            }


            /// <summary>
            /// The file is written before the decoder function, so the project keeps the value even
            /// when no decoder function is attached.
            /// </summary>
            public bool IsControlledByConsistAddress
            {
                get { return FileFunction.IsConsistAddress == true; }
                set
                {
                    FileFunction.IsConsistAddress = value;
                    if (DecoderFunction != null)
                        DecoderFunction.IsControlledByConsistAddress = value;
                    OnPropertyChanged(nameof(IsControlledByConsistAddress));
                }
            }

            public ConfigurationVariable[] IsControlledByConsistAddressCv
            {
                get { return DecoderFunction == null ? null : DecoderFunction.IsControlledByConsistAddressCv; }
            }

            public bool CanControlledByConsistAddressBackwards
            {
                get { return DecoderFunction == null ? false : DecoderFunction.CanControlledByConsistAddressBackwards; }
            }

            /// <summary>
            /// After forwarding, the file value is overwritten with what the decoder function
            /// reports. If the decoder keeps a different value than the one requested, the file
            /// ends up holding the decoder's value rather than the caller's. With no decoder
            /// function the requested value is kept as is.
            /// </summary>
            public bool IsControlledByConsistAddressBackwards
            {
                get { return FileFunction.IsConsistAddressBackwards == true; }
                set
                {
                    FileFunction.IsConsistAddressBackwards = value;
                    if (DecoderFunction != null)
                    {
                        DecoderFunction.IsControlledByConsistAddressBackwards = value;
                        FileFunction.IsConsistAddressBackwards = DecoderFunction.IsControlledByConsistAddressBackwards;
                    }

                    OnPropertyChanged(nameof(IsControlledByConsistAddressBackwards));
                }
            }

            /// <summary>
            /// Clears both consist-address flags. Each assignment goes through its setter, so each
            /// raises its own PropertyChanged and reaches the decoder function.
            /// </summary>
            public void IsControlledByConsistAddressFactoryReset()
            {
                IsControlledByConsistAddress = false;
                IsControlledByConsistAddressBackwards = false;
            }


            /// <summary>
            /// The result is worked out lazily and stored in canToggleFunctionKey. The article data
            /// is looked up by key "F" plus Number, so key 3 looks for "F3". A key marked IsFixed
            /// true gives false, and a null IsFixed counts as not fixed. When the article data, its
            /// key table or the entry is missing, nothing is stored, the lookup runs again on the
            /// next read, and true is returned. Once a value is stored, this getter never looks it
            /// up again.
            /// </summary>
            public bool CanToggleFunctionKey
            {
                get
                {
                    if (canToggleFunctionKey == null)
                    {
                        if (ProjectFile.SolderaArticleInformation != null && ProjectFile.SolderaArticleInformation.Functionkeys != null && ProjectFile.SolderaArticleInformation.Functionkeys.ContainsKey($"F{Number}"))
                        {
                            canToggleFunctionKey = !(ProjectFile.SolderaArticleInformation.Functionkeys[$"F{Number}"].IsFixed ?? false);
                        }
                    }
                    return canToggleFunctionKey ?? true;
                }

            }

            #region INotifyPropertyChanged Implementation
            /// <summary>
            /// Raised only by the setters that call OnPropertyChanged, not by every setter in this
            /// class.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// The member name is filled in by the compiler when a setter calls this with no
            /// argument.
            /// </summary>
            protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                // Set before checking for subscribers, so a change marks the project unsaved even
                // when nothing is listening.
                ProjectFile.FileSaveState = false;
                // Copying the handler to a local means a subscriber that unsubscribes between the
                // null check and the call cannot cause a null invocation.
                var changed = PropertyChanged;
                if (changed == null)
                    return;

                changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            #endregion

        }


        // Wraps a database Equipment for the project and exposes its graphic, type and state as
        // read-only views of the wrapped object.
        public class ProjectEquipment : BaseViewModel, IEquipment, INotifyPropertyChanged
        {
            public Equipment BaseEquipment { get; private set; }


            #region Constructor


            /// <summary>
            /// The decoder must not be null, because its Car is read right away to bind the
            /// equipment.
            /// </summary>
            public ProjectEquipment(BrilaTor.Interfaces.Decoder.IDecoder decoder, Equipment equipment)
            {
                BaseEquipment = equipment;
                BaseEquipment.BindToCar(decoder.Car);
                // IsLoaded is inherited from BaseViewModel and is set as soon as the binding has
                // been made.
                IsLoaded = true;

                // Only a change named "State" is relayed to this wrapper's listeners. Changes to
                // Graphic or Type on the wrapped equipment raise nothing here.
                BaseEquipment.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName.Equals(nameof(State)))
                    {
                        OnPropertyChanged(nameof(State));
                    }

                };

            }


            #endregion


            public Graphic Image
            {
                get { return BaseEquipment.Graphic; }
            }

            public eEquipmentType Type
            {
                get { return BaseEquipment.Type; }
            }

            public eConnectorState State
            {
                get { return BaseEquipment.State; }
            }

            /// <summary>
            /// A null array gives an empty result rather than null. Otherwise there is one wrapper
            /// per element, in the same order, each bound to the same decoder's car.
            /// </summary>
            public static ProjectEquipment[] FromDatabaseEquipments(BrilaTor.Interfaces.Decoder.IDecoder decoder, Equipment[] equipments)
            {
                List<ProjectEquipment> EquipmentsList = new List<ProjectEquipment>();
                if (equipments != null)
                    for (int i = 0; i < equipments.Length; i++)
                    {
                        EquipmentsList.Add(new ProjectEquipment(decoder, equipments[i]));
                    }

                return EquipmentsList.ToArray();
            }
        }

        // Thin adapter over a stored Intellimatic program. Reads and writes go straight to the
        // wrapped object.
        public class ProjectFileIntellimaticProgram : IIntellimaticProgram
        {
            public IntellimaticProgram FileIntellimaticProgram { get; private set; }

            public ProjectFileIntellimaticProgram(IntellimaticProgram fileIntellimaticProgram)
            {
                FileIntellimaticProgram = fileIntellimaticProgram;
            }


            public string Name
            {
                get
                {
                    return FileIntellimaticProgram.Name;
                }
                set
                {
                    FileIntellimaticProgram.Name = value;
                }
            }

            /// <summary>
            /// The getter returns a new array, so editing it does not change the stored lines.
            /// </summary>
            public byte[] ProgramLines
            {
                get
                {
                    return FileIntellimaticProgram.Lines.ToArray();
                }
                // The stored list is cleared before the new bytes are added. A null value makes
                // AddRange throw after the lines have already been cleared.
                set
                {
                    FileIntellimaticProgram.Lines.Clear();
                    FileIntellimaticProgram.Lines.AddRange(value);
                }
            }
        }


        // Adapter over a stored blink generator. Its value range is fixed here rather than taken
        // from a decoder.
        public class EquipmentsBlinkGenerator : IExtendedBlinkGenerator
        {
            public BlinkGenerator BlinkGenerator { get; private set; }


            public EquipmentsBlinkGenerator(BlinkGenerator blinkGenerator)
            {
                BlinkGenerator = blinkGenerator;
            }

            /// <summary>
            /// Only an exactly empty stored name is replaced by a 1-based label: Index 0 shows as
            /// "Generator 1". Setting the name to an empty string brings that label back, while a
            /// null name is returned as null.
            /// </summary>
            public string Name
            {
                get
                {
                    if (BlinkGenerator.Name == string.Empty)
                        return $"Generator {BlinkGenerator.Index + 1}";
                    else
                        return BlinkGenerator.Name;

                }
                set
                {
                    BlinkGenerator.Name = value;
                }
            }

            /// <summary>
            /// The getter copies the stored values into a new array. The setter replaces the stored
            /// list with a fresh one instead of clearing it, so any earlier reference to the old
            /// list no longer sees changes.
            /// </summary>
            public byte[] Values
            {
                get
                {
                    List<byte> lst = new List<byte>();
                    foreach (byte item in BlinkGenerator.Values)
                    {
                        lst.Add(item);
                    }
                    return lst.ToArray();
                }
                set
                {
                    BlinkGenerator.Values = new List<byte>();
                    foreach (byte item in value)
                    {
                        BlinkGenerator.Values.Add(item);
                    }
                }
            }

            /// <summary>
            /// Fixed upper bound of 100 with a multiplier of 1.0, so stored values are shown
            /// without scaling.
            /// </summary>
            public byte ValueMaximum
            {
                get { return 100; }
            }

            public double ValueMultiplier
            {
                get { return 1.0; }
            }

            public void ValuesFactoryReset()
            {
            }
        }

        public partial class EquipmentsConnector : IConnector, INotifyPropertyChanged
        {
            /// <summary>
            /// Owning project, used for DecoderInternal when matching and for IsInitDecoder in the
            /// getters.
            /// </summary>
            public ProjectFile ProjectFile { get; private set; }
            public Connector Connector { get; private set; }
            /// <summary>
            /// Null when the decoder has no connector list or none matches. Every decoder-backed
            /// member checks for this.
            /// </summary>
            public IConnector DecoderConnector { get; private set; }

            public string NameString
            {
                get
                {
                    if (DecoderConnector == null)
                        return string.Empty;
                    else
                        return DecoderConnector.NameString;
                }
            }

            /// <summary>
            /// Looks for the decoder connector whose Name equals the stored NamePhysical and keeps
            /// the first match. A null NamePhysical matches nothing, and a decoder that does not
            /// implement IConnectors leaves DecoderConnector null.
            /// </summary>
            public EquipmentsConnector(ProjectFile projectFile, Connector connector)
            {
                ProjectFile = projectFile;
                Connector = connector;

                if (ProjectFile.DecoderInternal is IConnectors)
                {
                    foreach (var item in (ProjectFile.DecoderInternal as IConnectors).GetConnectors())
                    {
                        if (item.Name == connector.NamePhysical)
                        {
                            DecoderConnector = item;
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// A connector with no stored physical name is reported as None.
            /// </summary>
            public eConnectorName Name
            {
                get
                {
                    return Connector.NamePhysical ?? eConnectorPhysical.None;
                }
            }


            /// <summary>
            /// The getter reads the translation from the stored name dictionary. The setter
            /// rebuilds the dictionary, replaces its translation, stores it back on the connector,
            /// passes the plain text to the decoder connector, and then raises PropertyChanged.
            /// </summary>
            public string Description
            {
                get
                {
                    return TranslationDictionary.FromDictionary(Connector.Name).Translation;
                }
                set
                {
                    TranslationDictionary TDict = TranslationDictionary.FromDictionary(Connector.Name);
                    TDict.Translation = value;
                    Connector.Name = TDict;
                    if (DecoderConnector != null)
                        DecoderConnector.Description = value;
                    OnPropertyChanged(nameof(Description));
                }
            }

            /// <summary>
            /// The Has flags describe what the decoder connector supports. Without one, every
            /// connector type reports as unsupported.
            /// </summary>
            public bool HasConnectorTypeCoupling
            {
                get
                {
                    if (DecoderConnector == null)
                        return false;
                    else
                        return DecoderConnector.HasConnectorTypeCoupling;
                }
            }

            public bool HasConnectorTypeLight
            {
                get
                {
                    if (DecoderConnector == null)
                        return false;
                    else
                        return DecoderConnector.HasConnectorTypeLight;
                }
            }

            public bool HasConnectorTypeLogic
            {
                get
                {
                    if (DecoderConnector == null)
                        return false;
                    else
                        return DecoderConnector.HasConnectorTypeLogic;
                }
            }

            public bool HasConnectorTypeMotor
            {
                get
                {
                    if (DecoderConnector == null)
                        return false;
                    else
                        return DecoderConnector.HasConnectorTypeMotor;
                }
            }

            public bool HasConnectorTypeOff
            {
                get
                {
                    if (DecoderConnector == null)
                        return false;
                    else
                        return DecoderConnector.HasConnectorTypeOff;
                }
            }

            public bool HasConnectorTypeServo
            {
                get
                {
                    if (DecoderConnector == null)
                        return false;
                    else
                        return DecoderConnector.HasConnectorTypeServo;
                }
            }

            public bool HasConnectorTypeSteam
            {
                get
                {
                    if (DecoderConnector == null)
                        return false;
                    else
                        return DecoderConnector.HasConnectorTypeSteam;
                }
            }

            public bool HasConnectorTypeSusi
            {
                get
                {
                    if (DecoderConnector == null)
                        return false;
                    else
                        return DecoderConnector.HasConnectorTypeSusi;
                }
            }

            /// <summary>
            /// Reads the stored class when there is no decoder connector or while the decoder is
            /// being initialised, and the decoder's value otherwise. Setting true makes Susi the
            /// stored class. Setting false leaves the stored class alone but still passes false to
            /// the decoder connector. No PropertyChanged is raised.
            /// </summary>
            public bool IsConnectorTypeSusi
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        return Connector.Class == eEquipmentClass.Susi;
                    }
                    else
                        return DecoderConnector.IsConnectorTypeSusi;
                }
                set
                {
                    if (value == true)
                        Connector.Class = eEquipmentClass.Susi;
                    if (DecoderConnector != null)
                        DecoderConnector.IsConnectorTypeSusi = value;
                }
            }

            /// <summary>
            /// Class None is what marks the connector as off in the file model.
            /// </summary>
            public bool IsConnectorTypeOff
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        return Connector.Class == eEquipmentClass.None;
                    }
                    else
                        return DecoderConnector.IsConnectorTypeOff;
                }
                set
                {
                    if (value == true)
                        Connector.Class = eEquipmentClass.None;
                    if (DecoderConnector != null)
                        DecoderConnector.IsConnectorTypeOff = value;
                }
            }

            /// <summary>
            /// Because the stored class is a single value, setting one IsConnectorType true clears
            /// the others in the file model. If the class is Light and IsConnectorTypeLogic is set
            /// true, IsConnectorTypeLight then reads false from the file.
            /// </summary>
            public bool IsConnectorTypeLogic
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        return Connector.Class == eEquipmentClass.Logic;
                    }
                    else
                        return DecoderConnector.IsConnectorTypeLogic;
                }
                set
                {
                    if (value == true)
                        Connector.Class = eEquipmentClass.Logic;
                    if (DecoderConnector != null)
                        DecoderConnector.IsConnectorTypeLogic = value;
                }
            }

            public bool IsConnectorTypeCoupling
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        return Connector.Class == eEquipmentClass.Coupling;
                    }
                    else
                        return DecoderConnector.IsConnectorTypeCoupling;
                }
                set
                {
                    if (value == true)
                        Connector.Class = eEquipmentClass.Coupling;
                    if (DecoderConnector != null)
                        DecoderConnector.IsConnectorTypeCoupling = value;
                }
            }

            /// <summary>
            /// Same rules as the other type flags. Setting it false leaves a stored Light class in
            /// place, so while initialising the getter can still read true.
            /// </summary>
            public bool IsConnectorTypeLight
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        return Connector.Class == eEquipmentClass.Light;
                    }
                    else
                        return DecoderConnector.IsConnectorTypeLight;
                }
                set
                {
                    if (value == true)
                        Connector.Class = eEquipmentClass.Light;
                    if (DecoderConnector != null)
                        DecoderConnector.IsConnectorTypeLight = value;
                }
            }

            /// <summary>
            /// While IsInitDecoder is set, this reports the stored class even when a decoder
            /// connector exists.
            /// </summary>
            public bool IsConnectorTypeMotor
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        return Connector.Class == eEquipmentClass.Motor;
                    }
                    else
                        return DecoderConnector.IsConnectorTypeMotor;
                }
                set
                {
                    if (value == true)
                        Connector.Class = eEquipmentClass.Motor;
                    if (DecoderConnector != null)
                        DecoderConnector.IsConnectorTypeMotor = value;
                }
            }

            public bool IsConnectorTypeServo
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        return Connector.Class == eEquipmentClass.Servo;
                    }
                    else
                        return DecoderConnector.IsConnectorTypeServo;
                }
                set
                {
                    if (value == true)
                        Connector.Class = eEquipmentClass.Servo;
                    if (DecoderConnector != null)
                        DecoderConnector.IsConnectorTypeServo = value;
                }
            }

            /// <summary>
            /// Same rules as the other type flags, for the Steam class.
            /// </summary>
            public bool IsConnectorTypeSteam
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        return Connector.Class == eEquipmentClass.Steam;
                    }
                    else
                        return DecoderConnector.IsConnectorTypeSteam;
                }
                set
                {
                    if (value == true)
                        Connector.Class = eEquipmentClass.Steam;
                    if (DecoderConnector != null)
                        DecoderConnector.IsConnectorTypeSteam = value;
                }
            }



            /// <summary>
            /// As with the other connector CVs, this is null when no decoder connector was matched.
            /// </summary>
            public ConfigurationVariable[] IsConnectorTypeLogicCv
            {
                get
                {
                    if (DecoderConnector == null)
                        return null;
                    else
                        return DecoderConnector.IsConnectorTypeLogicCv;
                }
            }

            public ConfigurationVariable[] IsConnectorTypeLightCv
            {
                get
                {
                    if (DecoderConnector == null)
                        return null;
                    else
                        return DecoderConnector.IsConnectorTypeLightCv;
                }
            }

            public ConfigurationVariable[] IsConnectorTypeCouplingCv
            {
                get
                {
                    if (DecoderConnector == null)
                        return null;
                    else
                        return DecoderConnector.IsConnectorTypeCouplingCv;
                }
            }

            public ConfigurationVariable[] IsConnectorTypeSteamCv
            {
                get
                {
                    if (DecoderConnector == null)
                        return null;
                    else
                        return DecoderConnector.IsConnectorTypeSteamCv;
                }
            }

            public ConfigurationVariable[] IsConnectorTypeServoCv
            {
                get
                {
                    if (DecoderConnector == null)
                        return null;
                    else
                        return DecoderConnector.IsConnectorTypeServoCv;
                }
            }

            public ConfigurationVariable[] IsConnectorTypeMotorCv
            {
                get
                {
                    if (DecoderConnector == null)
                        return null;
                    else
                        return DecoderConnector.IsConnectorTypeMotorCv;
                }
            }

            public ConfigurationVariable[] IsConnectorTypeSusiCv
            {
                get
                {
                    if (DecoderConnector == null)
                        return null;
                    else
                        return DecoderConnector.IsConnectorTypeSusiCv;
                }
            }

            public ConfigurationVariable[] IsConnectorTypeOffCv
            {
                get
                {
                    if (DecoderConnector == null)
                        return null;
                    else
                        return DecoderConnector.IsConnectorTypeOffCv;
                }
            }



            /// <summary>
            /// Without a decoder connector, dimming is reported as unsupported, but Dim1 can still
            /// be read and written in the file model.
            /// </summary>
            public bool HasDim1
            {
                get
                {
                    if (DecoderConnector == null)
                        return false;
                    else
                        return DecoderConnector.HasDim1;
                }
            }

            /// <summary>
            /// With no decoder connector, or during initialisation, the stored value is used, and a
            /// missing value defaults to 63. The setter writes the file before the decoder
            /// connector and does not check the value against Dim1Maximum.
            /// </summary>
            public byte Dim1
            {
                get
                {
                    if (DecoderConnector == null || ProjectFile.IsInitDecoder)
                    {
                        return Connector.Dim1 ?? 63;
                    }
                    else
                        return DecoderConnector.Dim1;
                }
                set
                {
                    Connector.Dim1 = value;
                    if (DecoderConnector != null)
                        DecoderConnector.Dim1 = value;
                }
            }

            public ConfigurationVariable[] Dim1Cv
            {
                get
                {
                    if (DecoderConnector == null)
                        return null;
                    else
                        return DecoderConnector.Dim1Cv;
                }
            }

            /// <summary>
            /// Defaults to 64 when no decoder connector exists, so the fallback range is 0 to 64.
            /// </summary>
            public uint Dim1Maximum
            {
                get
                {
                    if (DecoderConnector == null)
                        return 64;
                    else
                        return DecoderConnector.Dim1Maximum;
                }
            }

            /// <summary>
            /// The fallback multiplier is 100 / 64 = 1.5625. The maximum of 64 scales to 100, and
            /// the default of 63 scales to about 98.4.
            /// </summary>
            public double Dim1Multiplier
            {
                get
                {
                    if (DecoderConnector == null)
                        return 100 / (double)64;
                    else
                        return DecoderConnector.Dim1Multiplier;
                }
            }

            /// <summary>
            /// Like HasDim1, this reports false when no decoder connector was matched.
            /// </summary>
            public bool HasDim2
            {
                get
                {
                    if (DecoderConnector == null)
                        return false;
                    else
                        return DecoderConnector.HasDim2;
                }
            }
        }






        #endregion

    }
}
