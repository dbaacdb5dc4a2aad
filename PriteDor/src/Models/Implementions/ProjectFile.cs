/*
 * Wraps a LocomotiveProgrammingFile as one project object behind many project interfaces, and
 * raises PropertyChanged when values change. DecoderType and ConnectorPlug read and write the
 * file's Information. Setting either one clears the cached decoder and then calls InitDecoder,
 * blocking until it finishes. DecoderInternal calls InitDecoder the same way whenever its cache is
 * null, and Decoder forwards to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using AsyncHelpers = BrilaTor.Helpers.AsyncHelpers;

using BrilaTor.Enums;
using BrilaTor.Extensions;
using BrilaTor.Files;
using BrilaTor.Helpers;
using BrilaTor.Models.DataStore;

using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

using Xamarin.Forms;

namespace PriteDor.Models.Implementions {
    public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder,
        IDcc, IDccCommandStationImprovments, IRailcom, IMM, ISelectrix, IMfx, IRadio, IDirectCurrent,
        IEngineBase, IAnalog, IEngineDirectCurrent, IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings,
        IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango, IIntellimatic, IConnectors, IExtendedBlinkGenerators,
        IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade,
        IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit,
        IWatchdog, ISounds, IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy,
        ILoadControl, ISoundFader, ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl,
        ISoundDucking, ISoundNoiseGate, ISoundStageAlternativeProcessing, IPrint, IConfigurationVariables,
        IPowerManagement, ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1, ISoundSpeedStep,
        IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1, IEquipments, ITrainBusMapping {
        public LocomotiveProgrammingFile File { get; private set; }
        public bool HasFileSaveState { get; set; } = true;
        private bool fileSaveState = true;
        private bool storeChangesState = true;
        public bool HasPrintAsWebView { get; } = true;

        /// <summary>
        /// The file is stored before InitDecoder runs, and the constructor waits for InitDecoder to
        /// finish, so construction does not return until that work is done.
        /// </summary>
        public ProjectFile(LocomotiveProgrammingFile file) {
            this.File = file;
            AsyncHelpers.RunSync(async () => await InitDecoder());
        }

        /// <summary>
        /// Returns false and changes nothing when the values are equal under the default comparer.
        /// Otherwise it stores the value, runs onChanged, and only then raises PropertyChanged, so
        /// listeners see the side effects. When called from a property setter, propertyName
        /// defaults to that property's name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null) {
            if (EqualityComparer<T>.Default.Equals(backingStore, value)) {
                return false;
            }

            backingStore = value;
            onChanged?.Invoke();

            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "") {
            // The null-conditional call means raising the event with no subscribers does nothing
            // instead of throwing.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private IDecoder decoderInternal;

        public bool IsInitDecoder;

        public eDecoderModel DecoderType {
            get {
                return this.File.Information.Type;
            }
            set {
                // The cache is cleared before the type is written, so InitDecoder runs with no
                // decoder left over from the previous type.
                this.decoderInternal = null;
                this.File.Information.Type = value;
                AsyncHelpers.RunSync(async () => await InitDecoder());
            }
        }

        public eConnectorPlug ConnectorPlug {
            get {
                return this.File.Information.Plug;
            }

            set {
                // Same order as in DecoderType: clear the cache, write the new plug, then wait for
                // InitDecoder.
                this.decoderInternal = null;
                this.File.Information.Plug = value;
                AsyncHelpers.RunSync(async () => await InitDecoder());
            }
        }

        public IDecoder DecoderInternal {
            get {
                // InitDecoder is only attempted while the cache is null. The getter still returns
                // the field afterwards, which can be null.
                if (this.decoderInternal == null) {
                    AsyncHelpers.RunSync(async () => await InitDecoder());
                }
                return this.decoderInternal;
            }
        }

        public BrilaTor.Interfaces.Decoder.IDecoder Decoder {
            get {
                // Returns null instead of throwing when no decoder is available after
                // DecoderInternal's attempt.
                if (this.DecoderInternal == null)
                    return null;
                return this.DecoderInternal.Decoder;
            }
        }

        private SolderaProductInformation solderaArticleInformation;
        private IEquipment[] equipments;
        private EquipmentsConnector[] connectors;
        private EquipmentsBlinkGenerator[] blinkGenerators;
    }
}
