/*
 * Models a SUSI sound module attached to a car. It holds a collection of bank/index configuration
 * variables, up to 32 sound slots, a dictionary of sound samples and functions numbered 0 to 28,
 * and republishes variable and function changes through its own events. The constructor either
 * adopts the variables it is given or, when none arrive, lets InitFunctions create default
 * variables, functions and slots. Serial, assembly date, article number and article version are
 * decoded lazily from bank 10 and bank 2 variables and then cached. The nested SoundDecoderData
 * lays samples and slot stages out at device addresses and builds byte images, which
 * UpdateSoundData sends through the DrateViaProgrammer command station. The data-store methods
 * save and restore the article number and the names of functions, connectors and slots under the
 * module's serial.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.EventArgs;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.DataStore;
using BrilaTor.Services;
using BrilaTor.Translation;
using BrilaTor.Models.SolderaProductDatabase;

using IShare = BrilaTor.Interfaces.Decoder.IShare;
using DecoderModel = BrilaTor.Models.DataStore.DecoderModel;
namespace BrilaTor.Models.Decoders.DecoderModels
{
    public class SolderaSoundModul4_1 : IDisposable, ISoundDecoder, IDecoder, INotifyPropertyChanged, IHasDecoderConnector, ISolderaArticleInformation, ISusi, IShare.Share1, IShare.Share2, IShare.Share3, IShare.Share4
    {
        /// <summary>
        /// Backing field for Model; it stays null until a read of Model gets a non-null lookup
        /// result.
        /// </summary>
        private DecoderModel model;

        /// <summary>
        /// The car must not be null, because the Car setter dereferences it after storing it. The
        /// car field is still null at this point, so the setter removes nothing from any command
        /// station. The setter also links the car back to this module, and the next statement does
        /// the same again.
        /// </summary>
        public SolderaSoundModul4_1(iCar car, eDrateViaProgrammerSusiPowerDevice device, ConfigurationVariableSusi[] configurationVariables = null)
        {
            Name = "SOLDERA SoundModul 4.1";
            susiDevice = device;
            Car = car;
            Car.SusiModul = this;

            if (configurationVariables != null)
            {
                for (int i = 0; i < configurationVariables.Length; i++)
                {
                    // The collection handler is not attached yet, so these initial additions raise
                    // no PropertyChanged for SusiConfigurationVariables.
                    SusiConfigurationVariables.Add(configurationVariables[i]);
                    configurationVariables[i].PropertyChanged += ConfigurationVariableSusi_PropertyChanged;
                }
            }

            // Subscribed after the copy above, so the passed-in variables are hooked in the loop
            // and later additions by this handler.
            SusiConfigurationVariables.CollectionChanged += SusiConfigurationVariables_CollectionChanged;
            // InitFunctions does its work only if the collection is still empty, that is when
            // configurationVariables was null or an empty array. With supplied variables,
            // Connectors and Functions stay null and no sound slots are created.
            InitFunctions();
        }

        public virtual bool HasSound => true;

        /// <summary>
        /// The first read blocks the calling thread through AsyncHelpers.RunSync until the lookup
        /// completes. A null result is not cached, so each later read repeats the lookup until one
        /// returns a model.
        /// </summary>
        public DecoderModel Model => model ?? (model = AsyncHelpers.RunSync(() => DecoderModel.GetDecoderModel("A2000000", "24165000")));

        /// <summary>
        /// Besides backing SusiDevice, a non-null value here makes
        /// AutomaticReadConfigurationVariable default to true.
        /// </summary>
        private eDrateViaProgrammerSusiPowerDevice? susiDevice;

        public eDrateViaProgrammerSusiPowerDevice? SusiDevice
        {
            get
            {
                return susiDevice;
            }
            set
            {
                SetProperty(ref susiDevice, value);
            }
        }

        public string Name { get; private set; } = string.Empty;


        public byte SusiSlave
        {
            get { return 0; }
            set { value = 0; }
        }

        public ObservableCollection<ConfigurationVariableSusi> SusiConfigurationVariables { get; protected set; } = new ObservableCollection<ConfigurationVariableSusi>();

        /// <summary>
        /// Keyed by sample id. GetSoundsampleById and GetSoundsampleByName search it, and
        /// SoundDecoderData.Clear and Generate walk every entry, copying each one that received a
        /// position into the sample image.
        /// </summary>
        public Dictionary<uint, Soundsample> Soundsamples { get; } = new Dictionary<uint, Soundsample>();

        /// <summary>
        /// Matches DF_MAX_SOUNDSLOTS and the 32 slots, numbered 1 to 32, that InitFunctions
        /// creates.
        /// </summary>
        public uint NumberOfSupportedSoundslot { get; } = 32;

        /// <summary>
        /// InitFunctions loops with &lt;=, so it creates 29 functions numbered 0 through 28.
        /// </summary>
        public uint NumberOfSupportedFunctions { get; } = 28;

        /// <summary>
        /// Slots are found by their Number, not by their list position. GetSoundslot, AddSoundslot
        /// and Generate all rely on that, so the order in this list carries no meaning.
        /// </summary>
        List<DrateViaDecoder4_1Soundslot> soundslots = new List<DrateViaDecoder4_1Soundslot>();
        /// <summary>
        /// The getter returns a copy, so changing that array doesn't change the module's slots. The
        /// setter casts the whole array, so it must be created as a
        /// DrateViaDecoder4_1Soundslot[]. An iSoundSlot[] throws InvalidCastException even if
        /// every element has that type.
        /// </summary>
        public iSoundSlot[] Soundslots
        {
            get
            {
                return soundslots.ToArray();
            }
            set
            {
                soundslots = new List<DrateViaDecoder4_1Soundslot>();
                soundslots.AddRange((DrateViaDecoder4_1Soundslot[])value);
            }
        }

        /// <summary>
        /// Capacity of the sample area: 0x00FE0000 minus 0x00030000 is 0x00FB0000, that is
        /// 16,449,536 bytes. LoadedPercentage divides by the same difference.
        /// </summary>
        public double DataSpaceSoundsamples { get; } = SoundDecoderData.DF_SAMPLE_END - SoundDecoderData.DF_SAMPLE_START;

        public byte Share1 { get; set; } = 0;

        public byte Share2 { get; set; } = 0;

        public byte Share3 { get; set; } = 0;

        public byte Share4 { get; set; } = 0;

        /// <summary>
        /// Starts two thread-pool loops that count Timer1 and Timer2 down to zero and stop there.
        /// Both loops end only when the returned source is cancelled, so the caller must keep it
        /// and call Cancel. StopSimulation works on the sound slots and does not touch this source.
        /// </summary>
        public CancellationTokenSource StartSimulation()
        {
            CancellationTokenSource simulationCancellationToken = new CancellationTokenSource();

            ThreadPool.QueueUserWorkItem(state =>
            {
                while (!simulationCancellationToken.IsCancellationRequested)
                {
                    // One decrement per 100 ms sleep, so Timer1 = 50 reaches zero after roughly
                    // five seconds, plus scheduling delays.
                    Thread.Sleep(100);
                    if (Timer1 > 0)
                    {
                        Timer1--;
                    }
                }
            });

            ThreadPool.QueueUserWorkItem(state =>
            {
                bool flag = false;
                while (!simulationCancellationToken.IsCancellationRequested)
                {
                    // Alternating 12 and 13 ms sleeps average 12.5 ms per tick, about 80
                    // decrements per second, so Timer2 = 80 runs out after roughly one second.
                    Thread.Sleep(flag ? 13 : 12);
                    if (Timer2 > 0)
                    {
                        Timer2--;
                    }
                    flag = !flag;
                }
            });

            return simulationCancellationToken;
        }

        /// <summary>
        /// Delegates to each slot in the list. The timer loops from StartSimulation keep running
        /// until their token is cancelled.
        /// </summary>
        public void StopSimulation()
        {
            for (int index = 0; index < soundslots.Count; ++index)
                soundslots[index].StopSimulation();
        }

        /// <summary>
        /// Writes run one after another in collection order, each awaited before the next. An
        /// exception from any Write propagates and leaves the rest unwritten. Otherwise the result
        /// is always true, even when nothing had changed.
        /// </summary>
        public async Task<bool> WriteChangedConfigurationVariables()
        {
            for (int index = 0; index < SusiConfigurationVariables.Count; ++index)
            {
                if (SusiConfigurationVariables[index].IsValueChanged)
                {
                    await SusiConfigurationVariables[index].Write();
                }
            }

            return true;
        }

        /// <summary>
        /// Keeps per-variable subscriptions in step with the collection: added variables start
        /// forwarding their property changes and removed ones stop. A Replace carries both lists,
        /// so the old item is unhooked and the new one hooked. Every change then announces
        /// SusiConfigurationVariables itself.
        /// </summary>
        private void SusiConfigurationVariables_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ConfigurationVariableSusi configurationVariableSusi in e.NewItems)
                {
                    configurationVariableSusi.PropertyChanged += ConfigurationVariableSusi_PropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (ConfigurationVariableSusi configurationVariableSusi in e.OldItems)
                {
                    configurationVariableSusi.PropertyChanged -= ConfigurationVariableSusi_PropertyChanged;
                }
            }

            OnPropertyChanged(nameof(SusiConfigurationVariables));
        }

        /// <summary>
        /// Fires for any property change of a variable, not only Value. The forwarded args carry
        /// the variable's bank, index and current value, plus a flag that is true while its
        /// TemporaryValue is non-null.
        /// </summary>
        private void ConfigurationVariableSusi_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is ConfigurationVariableSusi)
            {
                OnConfigurationVariableSusiValueChanged(new ConfigurationVariableSusiValueChangedEventArgs(((ConfigurationVariableSusi)sender).Bank, ((ConfigurationVariableSusi)sender).Index, ((ConfigurationVariableSusi)sender).Value, ((ConfigurationVariableSusi)sender).TemporaryValue != null));

            }
        }

        public event EventHandler<ConfigurationVariableSusiValueChangedEventArgs> ConfigurationVariableSusiValueChanged;

        protected virtual void OnConfigurationVariableSusiValueChanged(ConfigurationVariableSusiValueChangedEventArgs e)
        {
            // Copying the delegate first means a subscriber leaving between the null check and the
            // call can't cause a NullReferenceException.
            EventHandler<ConfigurationVariableSusiValueChangedEventArgs> handler = ConfigurationVariableSusiValueChanged;
            handler?.Invoke(this, e);
        }

        uint? serial;
        /// <summary>
        /// Assembled big-endian from bank 10: index 911 gives the top byte and 908 the bottom, so
        /// bytes 0x12, 0x34, 0x56, 0x78 at 911 down to 908 give 0x12345678. Missing values count as
        /// 0, and GetSusiConfigurationVariable adds a variable for any index not yet present. A
        /// non-zero result is cached. A zero result removes the four storage entries and yields
        /// null, so the next read decodes again.
        /// </summary>
        public uint? Serial
        {
            get
            {
                if (!serial.HasValue)
                {
                    serial = 0;
                    serial |= (uint)GetSusiConfigurationVariable(10, 911).Value.GetValueOrDefault() << 24;
                    serial |= (uint)GetSusiConfigurationVariable(10, 910).Value.GetValueOrDefault() << 16;
                    serial |= (uint)GetSusiConfigurationVariable(10, 909).Value.GetValueOrDefault() << 8;
                    serial |= GetSusiConfigurationVariable(10, 908).Value.GetValueOrDefault();
                    if (serial == 0)
                    {
                        ClearConfigurationVariableStorage(10, 908);
                        ClearConfigurationVariableStorage(10, 909);
                        ClearConfigurationVariableStorage(10, 910);
                        ClearConfigurationVariableStorage(10, 911);
                        serial = null;
                    }
                }
                return serial;
            }
        }

        /// <summary>
        /// Only sets the cached value; the bank 10 variables are not written. Passing 0 clears the
        /// cache, so the next read of Serial decodes the variables again.
        /// </summary>
        public void SetSerial(uint value)
        {
            if (value > 0)
            {
                serial = value;
            }
            else
            {
                serial = null;
            }
        }

        DateTime? assembledDate;
        /// <summary>
        /// Seconds since 2000-01-01, read big-endian from bank 10 indices 915 (top byte) down to
        /// 912. Bytes 0x00, 0x01, 0x51, 0x80 give 0x15180 = 86,400 seconds, that is 2000-01-02
        /// 00:00. Zero clears the four storage entries and leaves the result null and uncached, so
        /// later reads decode again.
        /// </summary>
        public DateTime? AssembledDate
        {
            get
            {
                if (!assembledDate.HasValue)
                {
                    uint seconds = 0;
                    seconds |= (uint)GetSusiConfigurationVariable(10, 915).Value.GetValueOrDefault() << 24;
                    seconds |= (uint)GetSusiConfigurationVariable(10, 914).Value.GetValueOrDefault() << 16;
                    seconds |= (uint)GetSusiConfigurationVariable(10, 913).Value.GetValueOrDefault() << 8;
                    seconds |= GetSusiConfigurationVariable(10, 912).Value.GetValueOrDefault();

                    if (seconds == 0)
                    {
                        ClearConfigurationVariableStorage(10, 912);
                        ClearConfigurationVariableStorage(10, 913);
                        ClearConfigurationVariableStorage(10, 914);
                        ClearConfigurationVariableStorage(10, 915);
                    }
                    else
                    {
                        assembledDate = new DateTime(2000, 1, 1).AddSeconds(seconds);
                    }
                }
                return assembledDate;
            }
        }

        /// <summary>
        /// Only the cache changes; the variables are not written. Any date before 2000-01-01 clears
        /// the cache, which matches the range the getter can produce.
        /// </summary>
        public void SetAssembledDate(DateTime value)
        {
            if (value < new DateTime(2000, 1, 1))
            {
                assembledDate = null;
            }
            else
            {
                assembledDate = value;
            }
        }

        /// <summary>
        /// Plain auto-properties without change notification. StartSimulation's loops decrement
        /// them from pool threads, checking for zero before each decrement.
        /// </summary>
        public byte Timer1 { get; set; }

        public byte Timer2 { get; set; }

        public ushort Address
        {
            get { return 0; }
            set { value = 0; }
        }

        bool? automaticReadConfigurationVariable;
        /// <summary>
        /// An explicitly set value wins. Until one is set, the result follows susiDevice: true when
        /// a SUSI power device is assigned, false otherwise.
        /// </summary>
        public bool AutomaticReadConfigurationVariable
        {
            get
            {
                if (automaticReadConfigurationVariable.HasValue)
                {
                    return automaticReadConfigurationVariable.Value;
                }
                if (susiDevice != null)
                {
                    return true;
                }
                return false;
            }
            set
            {
                SetProperty(ref automaticReadConfigurationVariable, value);
            }
        }

        public bool AutomaticWriteConfigurationVariable { get; set; }
        public ObservableCollection<ConfigurationVariable> ConfigurationVariables { get; set; }

        /// <summary>
        /// A new one-element array is created on each read, so a caller changing it can't alter
        /// what later reads return.
        /// </summary>
        public byte[] Manufacturer { get { return new byte[] { 162 }; } }

        public byte[] FirmwareVersion { get; protected set; }

        /// <summary>
        /// Joins the version bytes with dots and appends ".0.0.0", so {1, 2} becomes "1.2.0.0.0".
        /// UpdateSoundFirmware compares this text with the available version string. Without a
        /// FirmwareVersion the text is empty.
        /// </summary>
        public string FirmwareVersionString
        {
            get
            {
                if (FirmwareVersion != null)
                {
                    return $"{string.Join(".", FirmwareVersion)}.0.0.0";
                }

                return string.Empty;
            }
        }

        public iAccessory Accessory => throw new NotImplementedException();

        iCar car;
        /// <summary>
        /// The setter first removes the current car from its command station's car list, then
        /// stores the new car and points its SusiModul at this module. The new value must be
        /// non-null, because it is dereferenced after storing.
        /// </summary>
        public iCar Car
        {
            get
            {
                return car;
            }
            protected set
            {
                if (Car != null)
                {
                    Car.CommandStation.Cars.Remove(Car);
                }

                SetProperty(ref car, value);
                Car.SusiModul = this;

            }
        }

        ObservableCollection<Function> functions;
        /// <summary>
        /// Only later additions get their state events hooked; functions already in the assigned
        /// collection are not. InitFunctions therefore assigns an empty collection first and adds
        /// the functions afterwards.
        /// </summary>
        public ObservableCollection<Function> Functions
        {
            get
            {
                return functions;
            }
            set
            {
                functions = value;
                functions.CollectionChanged += Functions_CollectionChanged;
                OnPropertyChanged(nameof(Functions));
            }
        }

        /// <summary>
        /// Wires each added function's BeforeStateChanged and AfterStateChanged to this module's
        /// relays and unwires removed ones, then announces Functions as changed.
        /// </summary>
        private void Functions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Function function in e.NewItems)
                {
                    function.BeforeStateChanged += Car_FunctionBeforeStateChanged;
                    function.AfterStateChanged += Car_FunctionAfterStateChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (Function function in e.OldItems)
                {
                    function.BeforeStateChanged -= Car_FunctionBeforeStateChanged;
                    function.AfterStateChanged -= Car_FunctionAfterStateChanged;
                }
            }

            OnPropertyChanged(nameof(Functions));
        }

        /// <summary>
        /// Relays the pre-change notice as SetFunctionState, but only when old and new value
        /// differ, so a switch to the same state raises nothing.
        /// </summary>
        private void Car_FunctionBeforeStateChanged(object sender, DecoderFunctionStateChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                OnSetFunctionState(e);
            }
        }

        /// <summary>
        /// Post-change counterpart: surfaces the function change as FunctionStateChanged, again
        /// skipping changes where old and new value are equal.
        /// </summary>
        private void Car_FunctionAfterStateChanged(object sender, DecoderFunctionStateChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                OnFunctionStateChanged(e);
            }
        }

        string solderaArticleNumber;
        /// <summary>
        /// Each of bank 2 indices 934 to 937 is formatted as two digits, and the four parts are
        /// concatenated before leading zeros are trimmed: values 0, 1, 23, 45 give "00012345" and
        /// then "12345". A value above 99 gives three digits for its part. An all-zero result
        /// becomes null and is not cached, so each read repeats the work.
        /// </summary>
        public virtual string SolderaArticleNumber
        {
            get
            {
                if (solderaArticleNumber == null)
                {
                    solderaArticleNumber = string.Format("{0:00}{1:00}{2:00}{3:00}",
                        GetSusiConfigurationVariable(2, 934).Value.GetValueOrDefault(),
                        GetSusiConfigurationVariable(2, 935).Value.GetValueOrDefault(),
                        GetSusiConfigurationVariable(2, 936).Value.GetValueOrDefault(),
                        GetSusiConfigurationVariable(2, 937).Value.GetValueOrDefault()).TrimStart('0');
                    if (string.IsNullOrEmpty(solderaArticleNumber))
                    {
                        solderaArticleNumber = null;
                    }

                    if (solderaArticleNumber != null)
                    {
                        SolderaProductInformation productInformation = null;
                        // Blocks the calling thread until the product information has been copied,
                        // so reading this property can take as long as that lookup.
                        AsyncHelpers.RunSync(async () => productInformation = await SolderaProductInformation.CopyProductInformationToDecoder(this));
                        if (Car != null && productInformation != null)
                        {
                            // For every car connector with a physical name, the first product
                            // auxiliary whose Name equals it supplies the connector's display
                            // name. Connectors without a match keep their name.
                            for (byte i = 0; i < Car.Connectors.Count; i++)
                            {
                                if (Car.Connectors[i].NamePhysical != eConnectorPhysical.None)
                                {
                                    foreach (Auxiliary auxiliary in productInformation.Auxiliaries)
                                    {
                                        if (auxiliary.Name == Car.Connectors[i].NamePhysical)
                                        {
                                            Car.Connectors[i].Name = auxiliary.Description;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        productInformation = null;
                    }
                }

                return solderaArticleNumber;
            }
        }

        /// <summary>
        /// Stores the number as four two-digit parts in bank 2 indices 934 to 937.
        /// AutomaticWriteConfigurationVariable is raised only while IsSupportingRailcom holds, and
        /// it is restored to its earlier value afterwards.
        /// </summary>
        public virtual void SetSolderaArticleNumber(string solderaArticleNumber)
        {
            bool isAutomaticWriteConfigurationVariable = AutomaticWriteConfigurationVariable;
            if (IsSupportingRailcom)
            {
                AutomaticWriteConfigurationVariable = true;
            }

            // Left-pads with zeros and keeps the last eight characters, so "12345" becomes
            // "00012345" and is stored as 0, 1, 23, 45. Longer input keeps only its last eight
            // characters, a null input yields all zeros, and a non-digit pair makes byte.Parse
            // throw a FormatException. The cache keeps the padded eight-digit form, unlike the
            // trimmed text the getter produces.
            solderaArticleNumber = "00000000" + solderaArticleNumber;
            solderaArticleNumber = solderaArticleNumber.Substring(solderaArticleNumber.Length - 8);
            GetSusiConfigurationVariable(2, 934).Value = byte.Parse(solderaArticleNumber.Substring(0, 2));
            GetSusiConfigurationVariable(2, 935).Value = byte.Parse(solderaArticleNumber.Substring(2, 2));
            GetSusiConfigurationVariable(2, 936).Value = byte.Parse(solderaArticleNumber.Substring(4, 2));
            GetSusiConfigurationVariable(2, 937).Value = byte.Parse(solderaArticleNumber.Substring(6, 2));
            this.solderaArticleNumber = solderaArticleNumber;

            AutomaticWriteConfigurationVariable = isAutomaticWriteConfigurationVariable;
        }

        int? solderaArticleVersion;
        /// <summary>
        /// Bank 2 index 938 is the high byte and 939 the low byte, so 1 and 2 give 258. The value
        /// is cached after the first read, including zero.
        /// </summary>
        public virtual int SolderaArticleVersion
        {
            get
            {
                if (!solderaArticleVersion.HasValue)
                {
                    solderaArticleVersion = GetSusiConfigurationVariable(2, 938).Value.GetValueOrDefault() * 256 + GetSusiConfigurationVariable(2, 939).Value.GetValueOrDefault();
                }
                return (int)solderaArticleVersion;
            }
        }


        /// <summary>
        /// Splits the version into high and low byte, so 258 stores 1 and 2. The byte casts keep
        /// only the low eight bits of each part: 70,000 stores 17 and 112, which read back as
        /// 4,464, while the cache keeps 70,000.
        /// </summary>
        public virtual void SetSolderaArticleVersion(int version)
        {
            bool isAutomaticWriteConfigurationVariable = AutomaticWriteConfigurationVariable;
            if (IsSupportingRailcom)
            {
                AutomaticWriteConfigurationVariable = true;
            }

            GetSusiConfigurationVariable(2, 938).Value = (byte)(version / 256);
            GetSusiConfigurationVariable(2, 939).Value = (byte)(version % 256);

            solderaArticleVersion = version;

            AutomaticWriteConfigurationVariable = isAutomaticWriteConfigurationVariable;
        }

        SolderaProductInformation solderaArticleInformation;

        /// <summary>
        /// A found record is cached; a null lookup is not, so later reads try again. Reading
        /// SolderaArticleNumber here may itself start the product copy done by that getter, and
        /// both lookups block the caller.
        /// </summary>
        public SolderaProductInformation SolderaArticleInformation
        {
            get
            {
                if (solderaArticleInformation != null)
                {
                    return solderaArticleInformation;
                }

                if (!string.IsNullOrEmpty(SolderaArticleNumber))
                {
                    solderaArticleInformation = AsyncHelpers.RunSync(async () => await SolderaProductInformation.GetProductInformation(SolderaArticleNumber));
                    if (solderaArticleInformation != null)
                    {
                        return solderaArticleInformation;
                    }
                }
                return null;
            }
        }

        public ObservableCollection<FunctionMapping> FunctionMappings => throw new NotImplementedException();

        public Speed Speed => throw new NotImplementedException();

        public Speed CurrentSpeed => throw new NotImplementedException();

        public bool IsSupportingRailcom { get; } = false;


        public bool IsSupportingSusiOverPom { get; } = false;

        public event EventHandler<ConfigurationVariableValueChangedEventArgs> ConfigurationVariableValueChanged;
        public event EventHandler<ConnectorStateChangedEventArgs> ConnectorStateChanged;
        public event EventHandler<DecoderSpeedChangedEventArgs> BeforeSpeedChanged;
        public event EventHandler<DecoderSpeedChangedEventArgs> AfterSpeedChanged;
        public event EventHandler<DecoderSpeedChangedEventArgs> LocomotiveSpeedChanged;

        /// <summary>
        /// Compares with EqualityComparer&lt;T&gt;.Default; an equal value changes nothing and
        /// returns false without events. Otherwise the field is set, onChanged runs, and only then
        /// does PropertyChanged fire with the caller's member name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event EventHandler<DecoderFunctionStateChangedEventArgs> SetFunctionState;

        protected virtual void OnSetFunctionState(DecoderFunctionStateChangedEventArgs e)
        {
            SetFunctionState?.Invoke(this, e);
        }

        public event EventHandler<DecoderFunctionStateChangedEventArgs> FunctionStateChanged;

        protected virtual void OnFunctionStateChanged(DecoderFunctionStateChangedEventArgs e)
        {
            FunctionStateChanged?.Invoke(this, e);
        }

        SoftwareVersion availableFirmwareSound;

        /// <summary>
        /// The first successful lookup is cached for later calls. Any exception is swallowed, so a
        /// failed lookup simply returns false and the next call tries again.
        /// </summary>
        public async Task<bool> FirmwareSoundCheckUpdate()
        {
            if (availableFirmwareSound == null)
            {
                try
                {
                    availableFirmwareSound = await SoftwareVersion.GetSoftwareVersion("cb4a0545-3261-c82d-a60d-000000032510");
                }
                catch (Exception)
                {
                }
            }
            return availableFirmwareSound != null;
        }

        /// <summary>
        /// Works only when the car's command station is a DrateViaProgrammer. Without data, it
        /// downloads the available firmware unless that version's text equals
        /// FirmwareVersionString. In that equal case no data is loaded and the method throws
        /// "Current firmware could not be loaded.". Data passed in is sent as given, without any
        /// version check.
        /// </summary>
        public async Task<bool> UpdateSoundFirmware(eDrateViaProgrammerSusiPowerDevice? device, IProgressState progressStateInfo = null, byte[] data = null)
        {
            if (Car.CommandStation is CommandStations.DrateViaProgrammer.DrateViaProgrammer)
            {
                byte[] firmwareData = null;
                if (data == null)
                {
                    if (await FirmwareSoundCheckUpdate())
                    {
                        if (FirmwareVersionString != availableFirmwareSound.Version)
                        {
                            if (progressStateInfo != null)
                            {
                                progressStateInfo.Message = Translation.Translation.GetTranslation("progress.updateDownload");
                            }
                            firmwareData = await availableFirmwareSound.GetData();
                        }
                    }
                    else
                    {
                        throw new Exception("No matching firmware found.");
                    }
                }
                else
                {
                    firmwareData = data;
                }

                if (progressStateInfo != null)
                {
                    progressStateInfo.Message = Translation.Translation.GetTranslation("progress.updateInstall");
                }

                if (firmwareData != null && firmwareData.Length > 0)
                {
                    bool response = false;
                    CommandStations.DrateViaProgrammer.DrateViaProgrammer tmpCommandStation = Car.CommandStation as CommandStations.DrateViaProgrammer.DrateViaProgrammer;

                    if (progressStateInfo != null)
                    {
                        progressStateInfo.Message = Translation.Translation.GetTranslation("process.updating");
                    }


                    // A null device selects the track update mode; otherwise the module is updated
                    // over SUSI on the given power device. Each mode or device change is followed
                    // by a 500 ms pause before the next step, and power is switched off after the
                    // transfer returns.
                    if (device == null)
                    {
                        tmpCommandStation.Mode = eDrateViaProgrammerPowerMode.UpdateOverTrackV1;
                        await Task.Delay(500);
                        response = await tmpCommandStation.UpdateRailUpdateSusiFirmware(firmwareData, progressStateInfo);
                        tmpCommandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                        await Task.Delay(500);
                    }
                    else
                    {
                        tmpCommandStation.Mode = eDrateViaProgrammerPowerMode.UpdateOverSusi;
                        await Task.Delay(500);
                        tmpCommandStation.SusiDevice = (eDrateViaProgrammerSusiPowerDevice)device;
                        await Task.Delay(500);
                        response = await tmpCommandStation.SusiUpdateFirmware(firmwareData, progressStateInfo);
                        tmpCommandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
                        await Task.Delay(500);
                    }
                    return response;
                }
                else
                {
                    throw new Exception("Current firmware could not be loaded.");
                }
            }
            else
            {
                throw new Exception("Updates can only be installed over SOLDERA SmartProgrammer.");
            }
        }

        /// <summary>
        /// Each call builds fresh images. Generate first clears and then reassigns the layout
        /// positions stored on the module's own samples, slots and stages, so every call changes
        /// those objects. Slots listed in skipedSoundslots place none of their samples.
        /// </summary>
        public ISoundDecoderData GetSoundData(iSoundSlot[] skipedSoundslots = null)
        {
            SoundDecoderData data = new SoundDecoderData(this);
            data.Generate(skipedSoundslots);
            return data;
        }

        /// <summary>
        /// An exception it throws reaches the caller through the returned task. Power mode 2 is set
        /// only for the transfer, and the previous mode is restored afterwards, also when the
        /// transfer throws. Only the sound-slot block is sent.
        /// </summary>
        public async Task UpdateSoundData(ProgressStateInfo progressStateInfo = null)
        {
            if (Car.CommandStation is CommandStations.DrateViaProgrammer.DrateViaProgrammer)
            {
                CommandStations.DrateViaProgrammer.DrateViaProgrammer tmpCommandStation = Car.CommandStation as CommandStations.DrateViaProgrammer.DrateViaProgrammer;

                if (progressStateInfo != null)
                {
                    progressStateInfo.Message = Translation.Translation.GetTranslation("process.prepairing");
                }

                // Runs the full layout here, so sample and stage positions on the module's objects
                // are recalculated before every transfer.
                ISoundDecoderData data = GetSoundData();


                if (progressStateInfo != null)
                {
                    progressStateInfo.Message = Translation.Translation.GetTranslation("process.updating");
                }

                ushort oldPowerMode = tmpCommandStation.PowerMode;
                tmpCommandStation.PowerMode = 2;
                try
                {
                    await tmpCommandStation.SusiUpdateState(data.DataSoundslots);
                }
                finally
                {
                    tmpCommandStation.PowerMode = oldPowerMode;
                }
            }
            else
            {
                throw new Exception("Updates can only be installed over SOLDERA SmartProgrammer.");
            }
        }

        /// <summary>
        /// Device memory layout: a structure block starts at 0x00010000, with a slot table 0x300
        /// bytes in that holds 32 ten-byte slot records followed by stage data. Samples start at
        /// 0x00030000 and must end before 0x00FE0000. DataFull rebases this layout onto offset 0,
        /// with the CV image in the first 0x300 bytes. The constants are static and writable, so a
        /// change affects every instance.
        /// </summary>
        public class SoundDecoderData : ISoundDecoderData
        {
            public SolderaSoundModul4_1 Modul { get; private set; }

            public static uint DF_APPLICATION_START = 0;
            public static uint DF_STRUCTURE_START = 0x00010000;
            public static uint DF_SAMPLE_START = 0x00030000;
            public static uint DF_SAMPLE_END = 0x00FE0000;
            public static uint DF_SOUNDSLOT_DATASIZE = 10;
            public static uint DF_MAX_SOUNDSLOTS = 32;
            /// <summary>
            /// Equals DF_SAMPLE_START minus DF_STRUCTURE_START, the sample offset that DataFull
            /// computes from those two constants.
            /// </summary>
            public static uint DF_SAMPLE_FILE_OFFSET = 0x00020000;

            private Dictionary<int, uint> soundsamplePosition = new Dictionary<int, uint>();
            /// <summary>
            /// Both stay null until Generate runs, and Clear resets them. DataSoundslots,
            /// DataSoundsamples and everything built on them need Generate first.
            /// </summary>
            private byte[] dataSoundslots;
            private byte[] dataSoundsamples;

            public SoundDecoderData(SolderaSoundModul4_1 modul)
            {
                Modul = modul;
            }


            /// <summary>
            /// Resets the stored layout position of every sample in the module's dictionary and of
            /// every slot, so Generate starts from an unplaced state.
            /// </summary>
            public void Clear()
            {
                foreach (uint id in Modul.Soundsamples.Keys)
                {
                    Modul.Soundsamples[id].DecoderDataPositionClear();
                }

                for (int o = 0; o < Modul.Soundslots.Length; o++)
                {
                    (Modul.Soundslots[o] as DrateViaDecoder4_1Soundslot).DecoderDataPositionClear();
                }

                dataSoundsamples = null;
                dataSoundslots = null;
            }

            /// <summary>
            /// Works in four passes: place samples, place stages, fill the sample image, fill the
            /// slot image. Slot numbers 1 to 32 are looked up by Number, and a missing number is
            /// skipped in every pass.
            /// </summary>
            public void Generate(iSoundSlot[] skipedSoundslots = null)
            {
                Clear();

                uint position = DF_SAMPLE_START;

                // Soundsamples
                for (byte i = 0; i < DF_MAX_SOUNDSLOTS; i++)
                {
                    // Slots are fetched with i + 1 because the loop index is zero-based while slot
                    // numbers start at 1.
                    DrateViaDecoder4_1Soundslot slot = Modul.GetSoundslot((byte)(i + 1)) as DrateViaDecoder4_1Soundslot;

                    if (skipedSoundslots != null)
                    {
                        for (int d = 0; d < skipedSoundslots.Length; d++)
                        {
                            // A listed slot is matched by Number and treated as absent for sample
                            // placement only. Its stages still get positions and bytes in the
                            // later passes.
                            if (skipedSoundslots[d].Number == i + 1)
                            {
                                slot = null;
                                break;
                            }
                        }
                    }

                    if (slot != null)
                    {
                        for (int b = 0; b < slot.Stages.Count; b++)
                        {
                            Soundsample soundsample = slot.Stages[b].Soundsample;
                            if (soundsample != null)
                            {
                                var tmpSoundsamplePosition = soundsample.DecoderDataPosition;
                                if (tmpSoundsamplePosition == null)
                                {
                                    // A sample is placed only if it has no position yet, so a
                                    // sample used by several stages or slots is stored once and
                                    // all of them refer to that address. DecoderDataPositionSet
                                    // takes position by ref and advances it past the sample.
                                    soundsample.DecoderDataPositionSet(ref position, eDecoderModel.Soldera4_1S);
                                }
                            }
                        }

                        for (int k = 0; k < slot.Macros.Count; k++)
                        {
                            for (int l = 0; l < slot.Macros[k].Stages.Count; l++)
                            {
                                Soundsample soundsample = slot.Macros[k].Stages[l].Soundsample;
                                if (soundsample != null)
                                {
                                    var tmpSoundsamplePosition = soundsample.DecoderDataPosition;
                                    if (tmpSoundsamplePosition == null)
                                    {
                                        soundsample.DecoderDataPositionSet(ref position, eDecoderModel.Soldera4_1S);
                                    }
                                }
                            }
                        }
                    }
                }

                // Soundslotstages
                uint stagesPosition = DF_STRUCTURE_START + 0x0300 + (DF_MAX_SOUNDSLOTS * DF_SOUNDSLOT_DATASIZE);
                // Stage data begins right after the 32 slot records: 0x10000 + 0x300 + 32 × 10 =
                // 0x10440. Each slot's DecoderDataPositionSet assigns its stages from there and
                // moves the shared counter on.
                for (byte i = 0; i < DF_MAX_SOUNDSLOTS; i++)
                {
                    DrateViaDecoder4_1Soundslot slot = Modul.GetSoundslot((byte)(i + 1)) as DrateViaDecoder4_1Soundslot;
                    if (slot != null)
                    {
                        slot.DecoderDataPositionSet(ref stagesPosition);
                    }
                }

                List<byte> tmpSoundsamples = new List<byte>();
                // The image is exactly as large as the placement pass advanced: placing samples up
                // to 0x30000 + 5,000 yields a 5,000-byte zero-filled buffer.
                for (uint i = DF_SAMPLE_START; i < position; i++)
                {
                    tmpSoundsamples.Add(0);
                }

                dataSoundsamples = tmpSoundsamples.ToArray();

                foreach (uint id in Modul.Soundsamples.Keys)
                {
                    var tmpSoundsamplePosition = Modul.Soundsamples[id].DecoderDataPosition;
                    if (tmpSoundsamplePosition.HasValue)
                    {
                        // The offset is the device address less DF_SAMPLE_START, so a sample at
                        // 0x30200 lands at index 0x200. The copy length is the sample's own
                        // DecoderData4_1Length.
                        Buffer.BlockCopy(Modul.Soundsamples[id].DecoderData4_1, 0, dataSoundsamples, (int)(Modul.Soundsamples[id].DecoderDataPosition.Value - DF_SAMPLE_START), (int)Modul.Soundsamples[id].DecoderData4_1Length.Value);
                    }
                }

                // Soundslots
                dataSoundslots = new byte[DF_SAMPLE_START - DF_STRUCTURE_START - 0x0300];

                // The slot block spans 0x30000 − 0x10000 − 0x300 = 0x1FD00, i.e. 130,304 bytes,
                // reaching from the slot table to the sample area. The first 320 bytes hold the 32
                // slot records. Everything after is preset to 0xFF, and only the stage bytes
                // copied below overwrite it.
                for (uint i = DF_MAX_SOUNDSLOTS * DF_SOUNDSLOT_DATASIZE; i < dataSoundslots.Length; i++)
                {
                    dataSoundslots[i] = 0xFF;
                }

                for (byte i = 0; i < DF_MAX_SOUNDSLOTS; i++)
                {
                    DrateViaDecoder4_1Soundslot slot = Modul.GetSoundslot((byte)(i + 1)) as DrateViaDecoder4_1Soundslot;
                    if (slot != null)
                    {
                        // The record of slot n goes to (n − 1) × 10, so slot 3 occupies bytes 20
                        // to 29 whatever its position in the list.
                        Buffer.BlockCopy(slot.DecoderDataSlot, 0, dataSoundslots, (slot.Number - 1) * (int)DF_SOUNDSLOT_DATASIZE, (int)DF_SOUNDSLOT_DATASIZE);
                        for (int k = 0; k < slot.Stages.Count; k++)
                        {
                            // Stage offsets are device addresses minus 0x10300, so the first stage
                            // at 0x10440 lands at index 0x140 = 320, directly after the slot
                            // records.
                            Buffer.BlockCopy(slot.Stages[k].DecoderData, 0, dataSoundslots, (int)(slot.Stages[k].DecoderDataPosition.Value - DF_STRUCTURE_START - 0x0300), (int)slot.Stages[k].DecoderDataLength);
                        }

                        for (int k = 0; k < slot.Macros.Count; k++)
                        {
                            for (int l = 0; l < slot.Macros[k].Stages.Count; l++)
                            {
                                Buffer.BlockCopy(slot.Macros[k].Stages[l].DecoderData, 0, dataSoundslots, (int)(slot.Macros[k].Stages[l].DecoderDataPosition.Value - DF_STRUCTURE_START - 0x0300), (int)slot.Macros[k].Stages[l].DecoderDataLength);
                            }
                        }
                    }
                }
            }

            public byte[] DataSoundslots
            {
                get
                {
                    return dataSoundslots;
                }
            }

            /// <summary>
            /// Builds a 768-byte CV image field by field, padding with zeros or 0xFF up to fixed
            /// offsets. Bank 2 settings sit at 0–12, article number and version at 34–39, bank 3 at
            /// 40–68, slot volumes at 80–111, banks 5 and 6 at 120–199, function icons at 200–239,
            /// slot function keys at 240–271, fixed bytes, serial and date at 320–335, and bank 15
            /// at 520. Each read may add missing variables and may generate a serial and an
            /// assembly date.
            /// </summary>
            public byte[] DataCvs
            {
                get
                {
                    List<byte> cvs = new List<byte>();

                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 900).Value ?? 255);
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 901).Value ?? 0);
                    cvs.AddRange(new byte[3] { 0, 0, 0 });
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 905).Value ?? 40);
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 906).Value ?? 80);
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 907).Value ?? 40);
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 908).Value ?? 80);
                    cvs.AddRange(new byte[1] { 0 });
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 910).Value ?? 255);
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 911).Value ?? 255);
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 912).Value ?? 0);

                    while (cvs.Count < 34)
                    {
                        cvs.Add(0);
                    }

                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 934).Value ?? 0);
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 935).Value ?? 0);
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 936).Value ?? 0);
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 937).Value ?? 0);
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 938).Value ?? 0);
                    cvs.Add(Modul.GetSusiConfigurationVariable(2, 939).Value ?? 0);

                    for (byte i = 0; i < 29; i++)
                    {
                        // The fallback spreads 29 steps evenly over 0 to 255: i = 0 gives 0, i =
                        // 14 gives 127.5 truncated to 127, and i = 28 gives 255.
                        cvs.Add(Modul.GetSusiConfigurationVariable(3, (ushort)(900 + i)).Value ?? (byte)(i * 255.0 / 28.0));
                    }

                    while (cvs.Count < 80)
                    {
                        cvs.Add(0xFF);
                    }

                    // A missing slot writes 200 as its volume byte, the same value as the bank 4
                    // defaults that InitFunctions creates.
                    for (byte i = 0; i < DF_MAX_SOUNDSLOTS; i++)
                    {
                        DrateViaDecoder4_1Soundslot slot = Modul.GetSoundslot((byte)(i + 1)) as DrateViaDecoder4_1Soundslot;
                        if (slot != null)
                        {
                            cvs.AddRange(new byte[1] { slot.VolumeDefault });
                        }
                        else
                        {
                            cvs.AddRange(new byte[1] { 200 });
                        }
                    }

                    while (cvs.Count < 120)
                    {
                        cvs.Add(0);
                    }

                    for (byte i = 0; i < 40; i++)
                    {
                        cvs.Add(Modul.GetSusiConfigurationVariable(5, (ushort)(900 + i)).Value ?? 0);
                    }

                    while (cvs.Count < 160)
                    {
                        cvs.Add(0);
                    }

                    for (byte i = 0; i < 40; i++)
                    {
                        cvs.Add(Modul.GetSusiConfigurationVariable(6, (ushort)(900 + i)).Value ?? 0);
                    }

                    while (cvs.Count < 200)
                    {
                        cvs.Add(0xFF);
                    }

                    // Covers function numbers 0 to 39. Numbers without a Function object,
                    // including 29 to 39 after InitFunctions, write 0.
                    for (byte i = 0; i < 40; i++)
                    {
                        Function function = Modul.GetFunction(i);
                        if (function != null)
                        {
                            cvs.Add((byte)function.RailcomIcon);
                        }
                        else
                        {
                            cvs.Add(0);
                        }
                    }

                    while (cvs.Count < 240)
                    {
                        cvs.Add(0);
                    }

                    // A missing slot writes 255 as its function key, the same as the bank 8
                    // default in InitFunctions.
                    for (byte i = 0; i < DF_MAX_SOUNDSLOTS; i++)
                    {
                        DrateViaDecoder4_1Soundslot slot = Modul.GetSoundslot((byte)(i + 1)) as DrateViaDecoder4_1Soundslot;
                        if (slot != null)
                        {
                            cvs.AddRange(new byte[1] { slot.FunctionKey });
                        }
                        else
                        {
                            cvs.AddRange(new byte[1] { 255 });
                        }
                    }

                    while (cvs.Count < 320)
                    {
                        cvs.Add(0);
                    }

                    cvs.Add(162);
                    cvs.Add(0);
                    cvs.Add(0);
                    cvs.Add(0);
                    cvs.Add(36);
                    cvs.Add(22);
                    cvs.Add(80);
                    cvs.Add(0);

                    // With no serial, a value from 0xA3000000 up to 0xA30EFFFE is generated,
                    // because Random.Next excludes its upper bound. It is kept only in the cache
                    // through SetSerial and the bank 10 variables are not written, so another
                    // module object may generate a different value.
                    if (Modul.Serial == null)
                    {
                        Random rnd = new Random();
                        uint tmpSerial = 0xA3000000;
                        tmpSerial += (uint)rnd.Next(0, 0x0EFFFF);
                        Modul.SetSerial(tmpSerial);
                    }

                    // Written low byte first at offsets 328 to 331, so 0xA3012345 becomes 0x45,
                    // 0x23, 0x01, 0xA3.
                    cvs.Add((byte)Modul.Serial.Value);
                    cvs.Add((byte)(Modul.Serial >> 8).Value);
                    cvs.Add((byte)(Modul.Serial >> 16).Value);
                    cvs.Add((byte)(Modul.Serial >> 24).Value);

                    // Without a stored date the current local time is cached, so the image carries
                    // the moment of its first build.
                    if (Modul.AssembledDate == null)
                    {
                        Modul.SetAssembledDate(DateTime.Now);
                    }

                    // Whole seconds since 2000-01-01, with fractions cut by the cast, written low
                    // byte first at 332 to 335: 86,400 seconds give 0x80, 0x51, 0x01, 0x00.
                    uint tmpSeconds = (uint)(Modul.AssembledDate ?? DateTime.Now).Subtract(new DateTime(2000, 1, 1)).TotalSeconds;
                    cvs.Add((byte)tmpSeconds);
                    cvs.Add((byte)(tmpSeconds >> 8));
                    cvs.Add((byte)(tmpSeconds >> 16));
                    cvs.Add((byte)(tmpSeconds >> 24));

                    while (cvs.Count < 520)
                    {
                        cvs.Add(0);
                    }

                    cvs.Add(Modul.GetSusiConfigurationVariable(15, 900).Value ?? 0xFF);

                    while (cvs.Count < 768)
                    {
                        cvs.Add(0);
                    }

                    return cvs.ToArray();
                }
            }

            public byte[] DataSoundsamples
            {
                get
                {
                    return dataSoundsamples;
                }
            }

            /// <summary>
            /// Share of the 16,449,536-byte sample area in use, truncated to a whole percent, so a
            /// 4,112,384-byte image gives exactly 25. Generate must have run first, since
            /// DataSoundsamples is null before that.
            /// </summary>
            public byte LoadedPercentage
            {
                get
                {
                    return (byte)((DataSoundsamples.Length / (double)(DF_SAMPLE_END - DF_SAMPLE_START)) * 100.0);
                }
            }

            /// <summary>
            /// Offsets follow device addresses minus 0x10000. The 768-byte CV image fills 0 to
            /// 0x2FF, the 0x1FD00-byte slot block runs from 0x300 to 0x1FFFF, and samples follow at
            /// 0x20000, so the buffer is 0x20000 plus the sample length. Reading DataCvs here
            /// carries its side effects, and Generate must have run first.
            /// </summary>
            public byte[] DataFull
            {
                get
                {
                    byte[] cvs = DataCvs;
                    byte[] soundslots = DataSoundslots;
                    byte[] soundsamples = DataSoundsamples;

                    byte[] data = new byte[(DF_SAMPLE_START - DF_STRUCTURE_START) + soundsamples.Length];
                    Buffer.BlockCopy(cvs, 0, data, 0, cvs.Length);
                    Buffer.BlockCopy(soundslots, 0, data, 0x00000300, soundslots.Length);
                    Buffer.BlockCopy(soundsamples, 0, data, (int)(DF_SAMPLE_START - DF_STRUCTURE_START), soundsamples.Length);

                    return data;
                }
            }
        }

        /// <summary>
        /// Linear search returning the first function with the given number, or null when Functions
        /// was never assigned or no function matches.
        /// </summary>
        public Function GetFunction(byte number)
        {
            if (functions != null)
            {
                for (int i = 0; i < Functions.Count; i++)
                {
                    if (Functions[i].Number == number)
                    {
                        return Functions[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// These page-based overloads give fixed results (false, null or nothing). This module
        /// keeps its values in SusiConfigurationVariables and in the bank-keyed storage below
        /// instead.
        /// </summary>
        public bool HasConfigurationVariable(byte page, byte bank, ushort index, eConfigurationVariableType type = eConfigurationVariableType.Byte8)
        {
            return false;
        }

        public ConfigurationVariable GetConfigurationVariable(byte page, byte bank, ushort index, eConfigurationVariableType type = eConfigurationVariableType.Byte8, string name = null, string description = null, byte defaultValue = 0)
        {
            return null;
        }

        public ConfigurationVariableValue GetConfigurationVariableStorage(byte cv31, byte cv32, ushort index)
        {
            return null;
        }

        public void LoadConfigurationVariableStorage(byte cv31, byte cv32, ushort index, ConfigurationVariableValue value)
        {

        }

        public void SaveConfigurationVariableStorage(byte cv31, byte cv32, ushort index, byte? value)
        {

        }

        public void SetConfigurationVariableStorage(byte cv31, byte cv32, ushort index, byte value, byte? factoryDefault = null)
        {

        }

        public void ResetToBasicCvsToFactory()
        {
            throw new NotImplementedException();
        }

        public virtual void ResetChangedConfigurationVariablesState()
        {
            for (int i = 0; i < SusiConfigurationVariables.Count; i++)
            {
                SusiConfigurationVariables[i].ResetIsValueChangedInSession();
            }
        }

        /// <summary>
        /// Returns the first connector whose physical or logical name equals the given name, so a
        /// logical match on an earlier connector wins over a later physical match. Returns null
        /// when Connectors was never assigned.
        /// </summary>
        public Connector GetConnectorByName(eConnectorName name)
        {
            if (connectors != null)
            {
                for (int i = 0; i < connectors.Count; i++)
                {
                    if (connectors[i].NamePhysical == name || connectors[i].NameLogical == name)
                    {
                        return connectors[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Key layout shared by all bank-keyed storage methods: the index plus the bank shifted
        /// left by 23 bits. Bank 10, index 908 gives 10 × 8,388,608 + 908 = 83,886,988. Any ushort
        /// index stays below 2^23, so different bank/index pairs never share a key.
        /// </summary>
        protected Dictionary<ulong, ConfigurationVariableValue> configurationVariableStorage = new Dictionary<ulong, ConfigurationVariableValue>();

        /// <summary>
        /// A missing key returns a new empty value that is not added to the dictionary, so changes
        /// made to it are lost.
        /// </summary>
        public ConfigurationVariableValue GetConfigurationVariableStorage(byte cv1021, ushort index)
        {
            ulong key = index;
            key += (ulong)(cv1021) << 23;

            if (configurationVariableStorage.ContainsKey(key))
            {
                return configurationVariableStorage[key];
            }
            return new ConfigurationVariableValue();
        }

        /// <summary>
        /// Replaces any existing entry outright, dropping both its pending Temporary value and its
        /// Decoder value.
        /// </summary>
        public void LoadConfigurationVariableStorage(byte cv1021, ushort index, ConfigurationVariableValue value)
        {
            ulong key = index;
            key += (ulong)(cv1021) << 23;

            configurationVariableStorage.Remove(key);
            configurationVariableStorage.Add(key, value);
        }

        /// <summary>
        /// Records a pending value: one equal to the confirmed Decoder value clears Temporary, any
        /// other value sets it. With Decoder = 40, saving 40 leaves nothing pending and saving 50
        /// leaves 50 pending. A new key gets an entry holding only the pending value.
        /// </summary>
        public void SaveConfigurationVariableStorage(byte cv1021, ushort index, byte? value)
        {
            ulong key = index;
            key += (ulong)(cv1021) << 23;

            if (configurationVariableStorage.ContainsKey(key))
            {
                if (configurationVariableStorage[key].Decoder == value)
                {
                    configurationVariableStorage[key].Temporary = null;
                }
                else
                {
                    configurationVariableStorage[key].Temporary = value;
                }
            }
            else
            {
                configurationVariableStorage.Add(key, new ConfigurationVariableValue() { Temporary = value });
            }
        }

        /// <summary>
        /// Marks a value as confirmed: Decoder takes the value and any pending Temporary is
        /// dropped. A new key gets an entry with only Decoder set.
        /// </summary>
        public void SetConfigurationVariableStorage(byte cv1021, ushort index, byte value)
        {
            ulong key = index;
            key += (ulong)(cv1021) << 23;

            if (configurationVariableStorage.ContainsKey(key))
            {
                configurationVariableStorage[key].Decoder = value;
                configurationVariableStorage[key].Temporary = null;
            }
            else
            {
                configurationVariableStorage.Add(key, new ConfigurationVariableValue() { Decoder = value });
            }
        }

        public Soundsample GetSoundsampleById(uint id)
        {
            if (Soundsamples.ContainsKey(id))
            {
                return Soundsamples[id];
            }
            return null;
        }

        /// <summary>
        /// Case-sensitive match on Name. If several samples share a name, the one returned depends
        /// on the dictionary's enumeration order.
        /// </summary>
        public Soundsample GetSoundsampleByName(string name)
        {
            foreach (uint index in Soundsamples.Keys)
            {
                if (Soundsamples[index].Name.Equals(name))
                {
                    return Soundsamples[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search by Number. Returns null when no slot has that number, which Generate and
        /// DataCvs treat as an empty slot.
        /// </summary>
        public iSoundSlot GetSoundslot(byte number)
        {
            foreach (DrateViaDecoder4_1Soundslot soundslot in soundslots)
            {
                if (soundslot.Number == number)
                {
                    return soundslot;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the slot with the same Number in place, keeping its list position, or appends
        /// when none exists. Both paths cast the argument, so anything other than a
        /// DrateViaDecoder4_1Soundslot throws InvalidCastException. The argument itself is
        /// returned.
        /// </summary>
        public iSoundSlot AddSoundslot(iSoundSlot soundslot)
        {
            bool isAdded = false;
            for (int i = 0; i < soundslots.Count; i++)
            {
                if (soundslots[i].Number == ((DrateViaDecoder4_1Soundslot)soundslot).Number)
                {
                    soundslots[i] = (DrateViaDecoder4_1Soundslot)soundslot;
                    isAdded = true;
                    break;
                }
            }

            if (!isAdded)
            {
                soundslots.Add((DrateViaDecoder4_1Soundslot)soundslot);
            }

            return soundslot;
        }

        /// <summary>
        /// Matches by List.Remove equality rather than by Number as AddSoundslot does. An argument
        /// of another type throws InvalidCastException on the cast.
        /// </summary>
        public void RemoveSoundslot(iSoundSlot soundslot)
        {
            soundslots.Remove((DrateViaDecoder4_1Soundslot)soundslot);
        }

        private ObservableCollection<Connector> connectors;

        /// <summary>
        /// As with Functions, only the collection's own changes are watched. The getter returns
        /// null until a collection is assigned, which InitFunctions does.
        /// </summary>
        public ObservableCollection<Connector> Connectors
        {
            get
            {
                return connectors;
            }
            set
            {
                connectors = value;
                connectors.CollectionChanged += Connectors_CollectionChanged;
                OnPropertyChanged(nameof(Connectors));
            }
        }

        /// <summary>
        /// Only re-announces Connectors; individual connectors are not subscribed.
        /// </summary>
        private void Connectors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Connectors));
        }

        private eConnectorPlug connectorPlug = eConnectorPlug.SUSI;

        public eConnectorPlug ConnectorPlug
        {
            get
            {
                return connectorPlug;
            }
            set
            {
                SetProperty(ref connectorPlug, value);
            }
        }

        /// <summary>
        /// Runs only on an empty variable collection, so a second call does nothing. It assigns
        /// fresh Connectors and Functions, creates functions 0 to 28, and runs the shared SUSI
        /// initializer on this module. It then adds this module's variables for banks 0, 2, 3, 4
        /// and 8, and finally slots 1 to 32. Each Add passes through
        /// SusiConfigurationVariables_CollectionChanged, which hooks the variable and raises
        /// PropertyChanged.
        /// </summary>
        public void InitFunctions()
        {
            if (SusiConfigurationVariables.Count == 0)
            {
                Connectors = new ObservableCollection<Connector>();
                Functions = new ObservableCollection<Function>();
                for (byte i = 0; i <= NumberOfSupportedFunctions; i++)
                {
                    Functions.Add(new Function(this, i, null));
                }

                Models.Abstracts.iDecoder.InitializeInitNmraSusiConfigurationVariables(this);

                SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 0, 905, "Rücksetzen der CVs", hint: "Zum Rücksetzen einen Wert ungleich 0 setzen"));

                SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 900, "Gesamtlautstärke", hint: "128 = 100%", defaultValue: 180));
                SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 905, "Minimale Zufallszeit", hint: "", defaultValue: 40));
                SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 906, "Maximale Zufallszeit", hint: "", defaultValue: 80));
                SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 907, "Dampfstoß- /Schienenstoß-Trigger Parameter1", hint: "", defaultValue: 30));
                SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 908, "Dampfstoß- /Schienenstoß-Trigger Parameter2", hint: "", defaultValue: 30));
                SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 910, "Funktionstaste für Lautstärkeregelung", hint: "", defaultValue: 255));
                SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 911, "Funktionstaste für Soundfader", hint: "", defaultValue: 255));
                SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 2, 912, "Alternative CV", hint: "", defaultValue: 0));

                for (ushort index = 900; index < 929; index++)
                {
                    // Defaults step by 8: index 900 defaults to 8, 901 to 16, and 928 to 8 × 29 =
                    // 232. The hint shows the one-based step number.
                    SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 3, index, "Fahrstufen (für Schaltgeräusche)", hint: (index - 899).ToString(), defaultValue: (byte)(8 * (index - 899))));
                }

                for (ushort index = 929; index < 940; index++)
                {
                    // Indices 929 to 939 continue the same hint numbering, 30 to 40, but default
                    // to 255.
                    SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 3, index, "Fahrstufen (für Schaltgeräusche)", hint: (index - 899).ToString(), defaultValue: 255));
                }

                for (ushort index = 900; index < 932; index++)
                {
                    // One volume variable per slot: index 900 is slot 1 and index 931 is slot 32.
                    SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 4, index, $"Soundslot {index - 899} - Lautstärke", hint: "128 = 100%", defaultValue: 200));
                }

                for (ushort index = 900; index < 932; index++)
                {
                    SusiConfigurationVariables.Add(new ConfigurationVariableSusi(this, 8, index, $"Soundslot {index - 899} - Funktionstaste", hint: "", defaultValue: 255));
                }

                // Init soundslots
                for (byte i = 1; i < 33; i++)
                {
                    // Slots are numbered 1 to 32, matching the i + 1 lookups in SoundDecoderData.
                    soundslots.Add(new DrateViaDecoder4_1Soundslot(i, new TranslationDictionary($"Soundslot {i}"), this));
                }
            }
        }

        /// <summary>
        /// Unlike GetSusiConfigurationVariable, this only searches and never adds a variable.
        /// </summary>
        public bool HasSusiConfigurationVariable(byte bank, ushort index)
        {
            for (int i = 0; i < SusiConfigurationVariables.Count; i++)
            {
                if (SusiConfigurationVariables[i].Bank == bank && SusiConfigurationVariables[i].Index == index)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the entry under the shared bank/index key; a missing key is ignored.
        /// </summary>
        public void ClearConfigurationVariableStorage(byte cv1021, ushort index)
        {
            ulong key = index;
            key += (ulong)(cv1021) << 23;

            configurationVariableStorage.Remove(key);
        }

        /// <summary>
        /// Works as find-or-create. The first variable with this bank and index is returned;
        /// otherwise a new one is added, and the collection handler hooks it and raises
        /// PropertyChanged. A created variable without a name is called "CV 10, 908" for bank 10,
        /// index 908. Every getter here that decodes bank values therefore adds variables on first
        /// use.
        /// </summary>
        public ConfigurationVariableSusi GetSusiConfigurationVariable(byte bank, ushort index, string name = null, string description = null, byte defaultValue = 0)
        {
            for (int i = 0; i < SusiConfigurationVariables.Count; i++)
            {
                if (SusiConfigurationVariables[i].Bank == bank && SusiConfigurationVariables[i].Index == index)
                {
                    return SusiConfigurationVariables[i];
                }
            }

            if (name == null)
            {
                name = $"CV {bank}, {index}";
            }

            if (description == null)
            {
                description = "";
            }

            ConfigurationVariableSusi configurationVariableSusi = new ConfigurationVariableSusi(this, bank, index, name, description, defaultValue);
            SusiConfigurationVariables.Add(configurationVariableSusi);

            return configurationVariableSusi;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Detaches the collection-level handlers of the variable, connector and function
        /// collections, each only when that collection exists.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (SusiConfigurationVariables != null)
            {
                SusiConfigurationVariables.CollectionChanged -= SusiConfigurationVariables_CollectionChanged;
            }
            if (connectors != null)
            {
                connectors.CollectionChanged -= Connectors_CollectionChanged;
            }
            if (functions != null)
            {
                functions.CollectionChanged -= Functions_CollectionChanged;
            }
        }

        /// <summary>
        /// Returns one pair per storage entry with a pending Temporary value, keyed with the
        /// combined bank/index key. The order follows the dictionary's enumeration.
        /// </summary>
        public KeyValuePair<ulong, byte>[] GetConfigurationVariablesWithChange()
        {
            List<KeyValuePair<ulong, byte>> result = new List<KeyValuePair<ulong, byte>>();
            foreach (ulong key in configurationVariableStorage.Keys)
            {
                if (configurationVariableStorage[key].Temporary != null)
                {
                    result.Add(new KeyValuePair<ulong, byte>(key, configurationVariableStorage[key].Temporary.Value));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Needs a non-zero Serial; without one, nothing is loaded. The loaded record replaces
        /// dataStore even when the lookup returns null, and StoreDecoderDetails later reuses that
        /// field. Names are applied per item, and an exception for one item is swallowed so the
        /// rest still load. The result is always true.
        /// </summary>
        public async Task<bool> LoadConfigurationVariableFromDataStore()
        {
            uint? serial = Serial;
            if (serial != null && serial.Value > 0)
            {
                dataStore = await Models.DataStore.Decoder.GetDecoder(serial.Value);

                if (dataStore != null)
                {
                    foreach (DataKeyStringPair data in dataStore.Data)
                    {
                        if (data.Key == Models.DataStore.Decoder.DataKeys.SolderaArticleNumber)
                        {
                            // Assigns the field directly, so the article-number getter's product
                            // lookup and connector renaming don't run here.
                            solderaArticleNumber = data.Value;
                            break;
                        }
                    }

                    for (byte i = 0; Connectors != null && i < Connectors.Count; i++)
                    {
                        try
                        {
                            // The data key is found by parsing text such as "ConnectorXName" built
                            // from the physical connector name. Connectors whose text parses to no
                            // key are left unchanged.
                            if (Models.DataStore.Decoder.DataKeys.TryParse($"Connector{Connectors[i].NamePhysical}Name", out Models.DataStore.Decoder.DataKeys keyConnector))
                            {
                                foreach (DataKeyStringPair data in dataStore.Data)
                                {
                                    if (data.Key == keyConnector)
                                    {
                                        Connectors[i].Name = new TranslationDictionary(data.Value);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Function numbers 0 to 32 are tried with key text such as "Function05Name".
                    // Numbers without a Function object are skipped.
                    for (byte i = 0; i < 33; i++)
                    {
                        Function tmpFunction = GetFunction(i);
                        if (tmpFunction != null)
                        {
                            try
                            {
                                if (Models.DataStore.Decoder.DataKeys.TryParse($"Function{i.ToString("D2")}Name", out Models.DataStore.Decoder.DataKeys keyFunction))
                                {
                                    foreach (DataKeyStringPair data in dataStore.Data)
                                    {
                                        if (data.Key == keyFunction)
                                        {
                                            tmpFunction.Name = new TranslationDictionary(data.Value);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                    if (this != null)
                    {
                        for (byte i = 0; i < 33; i++)
                        {
                            iSoundSlot tmpSoundslot = (this as ISoundDecoder).GetSoundslot(i);
                            if (tmpSoundslot != null)
                            {
                                try
                                {
                                    // When a key exists for the slot, its name is first set to "-"
                                    // and then replaced by a stored name if one is present, so
                                    // slots missing from the record end up named "-".
                                    if (Models.DataStore.Decoder.DataKeys.TryParse($"Soundslot{tmpSoundslot.Number.ToString("D2")}Name", out Models.DataStore.Decoder.DataKeys keySoundslot))
                                    {
                                        tmpSoundslot.Name.TranslationAll = "-";
                                        foreach (DataKeyStringPair data in dataStore.Data)
                                        {
                                            if (data.Key == keySoundslot)
                                            {
                                                tmpSoundslot.Name = new TranslationDictionary(data.Value);
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }

                    if (Car != null)
                    {
                        for (int i = 0; i < Car.Connectors.Count; i++)
                        {
                            try
                            {
                                // Here the key text is built from the car connector's Name, not
                                // from its physical name as in the loop above.
                                Models.DataStore.Decoder.DataKeys.TryParse($"Connector{Car.Connectors[i].Name}Name", out Models.DataStore.Decoder.DataKeys key);
                                foreach (DataKeyStringPair data in dataStore.Data)
                                {
                                    if (data.Key == key)
                                    {
                                        Car.Connectors[i].Name = new TranslationDictionary(data.Value);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Shared by load and store: a record loaded by LoadConfigurationVariableFromDataStore is
        /// rewritten by StoreDecoderDetails instead of a new one being created.
        /// </summary>
        protected DataStore.Decoder dataStore;

        /// <summary>
        /// Creates a record only when none is held and Serial is non-zero. Otherwise nothing is
        /// stored, and the result is still true. The record's data is cleared and rebuilt between
        /// BatchBeginn and BatchCommit, then persisted with Store.
        /// </summary>
        public async Task<bool> StoreDecoderDetails()
        {
            if (dataStore == null)
            {
                uint? serial = Serial;
                if (serial != null && serial.Value > 0)
                {
                    dataStore = new DataStore.Decoder(serial.Value);
                }
            }

            if (dataStore != null)
            {
                dataStore.BatchBeginn();
                dataStore.Data.Clear();

                // Uses the cached field, so no product lookup runs, and an article number that was
                // never read or loaded is not stored.
                if (!string.IsNullOrEmpty(solderaArticleNumber))
                {
                    dataStore.Data.Add(new DataKeyStringPair(Models.DataStore.Decoder.DataKeys.SolderaArticleNumber, solderaArticleNumber));
                }
                // Reading Model may block on its lookup the first time. The stored value joins the
                // model's manufacturer and model text.
                if (Model != null)
                {
                    dataStore.Data.Add(new DataKeyStringPair(Models.DataStore.Decoder.DataKeys.DecoderModel, Model.Manufacturer + Model.Model));
                }

                for (byte i = 0; i < 33; i++)
                {
                    Function tmpFunction = GetFunction(i);
                    if (tmpFunction != null)
                    {
                        try
                        {
                            Models.DataStore.Decoder.DataKeys.TryParse($"Function{i.ToString("D2")}Name", out Models.DataStore.Decoder.DataKeys key);

                            // Names are stored as JSON from ToJson. An exception for one function
                            // skips only that entry.
                            dataStore.Data.Add(new DataKeyStringPair(key, tmpFunction.Name.ToJson()));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }


                for (byte i = 0; Connectors != null && i < Connectors.Count; i++)
                {
                    if (Connectors[i].NamePhysical != eConnectorPhysical.None)
                    {
                        try
                        {
                            if (Models.DataStore.Decoder.DataKeys.TryParse($"Connector{Connectors[i].NamePhysical}Name", out Models.DataStore.Decoder.DataKeys key))
                            {
                                dataStore.Data.Add(new DataKeyStringPair(key, Connectors[i].Name.ToJson()));
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // HasSound is true unless a subclass overrides it, so slot names are saved for
                // every slot number that exists, 1 to 32 after InitFunctions.
                if (this != null && (this as ISoundDecoder).HasSound == true)
                {
                    for (byte i = 0; i < 33; i++)
                    {
                        iSoundSlot tmpSoundslot = (this as ISoundDecoder).GetSoundslot(i);
                        if (tmpSoundslot != null)
                        {
                            try
                            {
                                if (Models.DataStore.Decoder.DataKeys.TryParse($"Soundslot{tmpSoundslot.Number.ToString("D2")}Name", out Models.DataStore.Decoder.DataKeys key))
                                {
                                    dataStore.Data.Add(new DataKeyStringPair(key, tmpSoundslot.Name.ToJson()));
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                dataStore.BatchCommit();
                await dataStore.Store();
            }


            return true;
        }
    }
}
