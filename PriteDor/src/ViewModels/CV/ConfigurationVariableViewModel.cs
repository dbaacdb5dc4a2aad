/*
 * Reads and writes decoder configuration variables (CVs) for one bound object, either by sending
 * programming commands through a command station or by editing a decoder's stored variable list in
 * memory. The type of CurrentObject picks the path: an ICommandStation goes through the
 * IConfigurationVariable calls under the chosen programming method, and any other
 * IConfigurationVariables object is read and changed in memory. The CV number and the page, bank
 * and SUSI bank entries are kept as strings and parsed by ParseEntry each time they are used.
 * Results land in CvValue to CvValue4, whose setters notify the decimal, hex and bit-colour views,
 * and the bit toggle commands flip single bits of those bytes. Changes to the entries, to the
 * loaded state and a switch to XPOM rerun CheckCvDescription, which looks up text for the current
 * index in a decoder model's description table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Models.Implementions;
using Xamarin.Forms;

namespace PriteDor.ViewModels.CV
{
    /// <summary>
    /// Holds the state of one CV editing view. All device traffic goes through casts of
    /// CurrentObject, so one instance serves a command station, a programming track or a decoder
    /// data object, depending on which interfaces that object implements.
    /// </summary>
    public class ConfigurationVariableViewModel : BaseViewModel
    {
        /// <summary>
        /// Locomotive address typed by the user, kept as text. RailCom and XPOM parse it with a
        /// leading "0", so an empty field becomes address 0. The starting "3" is replaced on load
        /// when the application holds a temporary car with a decoder.
        /// </summary>
        private string carAddress = "3";

        /// <summary>
        /// Marks the first managed-mode read since the view was created or a car was picked in the
        /// list. While true, a failed main-track read gets a second attempt and programming-track
        /// reads are repeated. A managed read sets it false, the CarsTextIndex setter sets it true
        /// again, and the write handler leaves it alone.
        /// </summary>
        private bool firstCommandExecute = true;

        /// <summary>
        /// Entry fields for the two index bytes, the SUSI bank and the CV number, held exactly as
        /// typed. They are parsed on every use, so text that is not a number quietly becomes 0
        /// through ParseEntry; the CV number starts at "1".
        /// </summary>
        private string cv31Entry = "0";
        private string cv32Entry = "0";
        private string cv1021Entry = "0";
        private string cvIndex = "1";

        /// <summary>
        /// The four byte values shown by the view. ACK, managed and RailCom work only on CvValue;
        /// XPOM reads and writes all four as one block of consecutive CVs.
        /// </summary>
        private byte cvValue = 0x00;
        private byte cvValue2 = 0x00;
        private byte cvValue3 = 0x00;
        private byte cvValue4 = 0x00;

        /// <summary>
        /// Description texts for CvValue to CvValue4, filled by CheckCvDescription and cleared by
        /// its fallback.
        /// </summary>
        private string description = string.Empty;
        private string descriptionCv2 = string.Empty;
        private string descriptionCv3 = string.Empty;
        private string descriptionCv4 = string.Empty;

        /// <summary>
        /// Cache behind Cars; null means the list has not been built yet, and once built it is
        /// reused by every later call.
        /// </summary>
        private ICar[] cars = null;

        /// <summary>
        /// Description table keyed by strings such as "0,0,29". It is taken from the first decoder
        /// model CheckCvDescription finds and kept afterwards, even if the model it came from
        /// changes.
        /// </summary>
        private Dictionary<string, TranslationDictionary> decoderCvDescriptions;

        /// <summary>
        /// Object under edit. Set only in the constructor; each branch in the class decides what to
        /// do by testing which interfaces it implements.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// Creates one Command per action, each delegating to a private handler, and sets the
        /// translated page title. No device traffic happens here; address and track power are
        /// handled when IsLoaded changes.
        /// </summary>
        public ConfigurationVariableViewModel(object currentObject)
        {
            this.CurrentObject = currentObject;

            // The read and write handlers are async void, so Execute returns at their first await
            // and the results arrive later through the CvValue setters.
            this.ReadCvCommand = new Command(() => { this.ExecuteReadCvCommand(); });
            this.WriteCvCommand = new Command(() => { this.ExecuteWriteCvCommand(); });

            // Thirty-two bit toggles, eight per value byte; each handler flips one bit of its byte
            // and raises that bit's colour property.
            this.CvValueBin0ToggleCommand = new Command(() => { ExecuteCvValueBin0ToggleCommand(); });
            this.CvValueBin1ToggleCommand = new Command(() => { ExecuteCvValueBin1ToggleCommand(); });
            this.CvValueBin2ToggleCommand = new Command(() => { ExecuteCvValueBin2ToggleCommand(); });
            this.CvValueBin3ToggleCommand = new Command(() => { ExecuteCvValueBin3ToggleCommand(); });
            this.CvValueBin4ToggleCommand = new Command(() => { ExecuteCvValueBin4ToggleCommand(); });
            this.CvValueBin5ToggleCommand = new Command(() => { ExecuteCvValueBin5ToggleCommand(); });
            this.CvValueBin6ToggleCommand = new Command(() => { ExecuteCvValueBin6ToggleCommand(); });
            this.CvValueBin7ToggleCommand = new Command(() => { ExecuteCvValueBin7ToggleCommand(); });

            // Toggles for the second value byte, used by the view when XPOM shows four values.
            this.CvValue2Bin0ToggleCommand = new Command(() => { ExecuteCvValue2Bin0ToggleCommand(); });
            this.CvValue2Bin1ToggleCommand = new Command(() => { ExecuteCvValue2Bin1ToggleCommand(); });
            this.CvValue2Bin2ToggleCommand = new Command(() => { ExecuteCvValue2Bin2ToggleCommand(); });
            this.CvValue2Bin3ToggleCommand = new Command(() => { ExecuteCvValue2Bin3ToggleCommand(); });
            this.CvValue2Bin4ToggleCommand = new Command(() => { ExecuteCvValue2Bin4ToggleCommand(); });
            this.CvValue2Bin5ToggleCommand = new Command(() => { ExecuteCvValue2Bin5ToggleCommand(); });
            this.CvValue2Bin6ToggleCommand = new Command(() => { ExecuteCvValue2Bin6ToggleCommand(); });
            this.CvValue2Bin7ToggleCommand = new Command(() => { ExecuteCvValue2Bin7ToggleCommand(); });

            // Toggles for the third value byte.
            this.CvValue3Bin0ToggleCommand = new Command(() => { ExecuteCvValue3Bin0ToggleCommand(); });
            this.CvValue3Bin1ToggleCommand = new Command(() => { ExecuteCvValue3Bin1ToggleCommand(); });
            this.CvValue3Bin2ToggleCommand = new Command(() => { ExecuteCvValue3Bin2ToggleCommand(); });
            this.CvValue3Bin3ToggleCommand = new Command(() => { ExecuteCvValue3Bin3ToggleCommand(); });
            this.CvValue3Bin4ToggleCommand = new Command(() => { ExecuteCvValue3Bin4ToggleCommand(); });
            this.CvValue3Bin5ToggleCommand = new Command(() => { ExecuteCvValue3Bin5ToggleCommand(); });
            this.CvValue3Bin6ToggleCommand = new Command(() => { ExecuteCvValue3Bin6ToggleCommand(); });
            this.CvValue3Bin7ToggleCommand = new Command(() => { ExecuteCvValue3Bin7ToggleCommand(); });

            // Toggles for the fourth value byte.
            this.CvValue4Bin0ToggleCommand = new Command(() => { ExecuteCvValue4Bin0ToggleCommand(); });
            this.CvValue4Bin1ToggleCommand = new Command(() => { ExecuteCvValue4Bin1ToggleCommand(); });
            this.CvValue4Bin2ToggleCommand = new Command(() => { ExecuteCvValue4Bin2ToggleCommand(); });
            this.CvValue4Bin3ToggleCommand = new Command(() => { ExecuteCvValue4Bin3ToggleCommand(); });
            this.CvValue4Bin4ToggleCommand = new Command(() => { ExecuteCvValue4Bin4ToggleCommand(); });
            this.CvValue4Bin5ToggleCommand = new Command(() => { ExecuteCvValue4Bin5ToggleCommand(); });
            this.CvValue4Bin6ToggleCommand = new Command(() => { ExecuteCvValue4Bin6ToggleCommand(); });
            this.CvValue4Bin7ToggleCommand = new Command(() => { ExecuteCvValue4Bin7ToggleCommand(); });

            // The title is translated once at construction and is not refreshed later.
            this.Title = Translation.GetTranslation("title.cv", false);
        }

        /// <summary>
        /// True for a command station, which selects the hardware paths in the read and write
        /// handlers instead of the in-memory variable list.
        /// </summary>
        public bool IsCommandStation
        {
            get
            {
                return this.CurrentObject is ICommandStation;
            }
        }

        /// <summary>
        /// Shows the managed controls only when the object can manage cars, currently has some, and
        /// the CV index is not in the SUSI range above 896. The CvIndex setter raises this property
        /// again because its result depends on the index.
        /// </summary>
        public bool IsCommandStationManaged
        {
            get
            {
                if (this.CurrentObject is IManagedCars)
                {
                    return (this.CurrentObject as IManagedCars).HasManagedCars && !this.IsCvSusi;
                }
                return false;
            }
        }

        /// <summary>
        /// Counterpart for a command station without managed cars, also hidden in the SUSI range.
        /// Both this and IsCommandStationManaged are false for an object that is not a command
        /// station.
        /// </summary>
        public bool IsCommandStationUnmanaged
        {
            get
            {
                return !this.IsCommandStationManaged && this.CurrentObject is ICommandStation && !this.IsCvSusi;
            }
        }

        /// <summary>
        /// Setting true copies the temporary car's decoder address into CarAddress; setting false
        /// on a command station turns track power off. Both cases end with the base flag updated
        /// and CheckCvDescription run, so the descriptions follow whatever source is available now.
        /// </summary>
        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }
            set
            {
                if (value)
                {
                    // Change address to the selected car on loading the view
                    if ((Xamarin.Forms.Application.Current as App).TemporaryCar != null
                        && (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder != null)
                    {
                        // The decoder address is stored as text, e.g. 3 becomes "3", which the
                        // RailCom and XPOM paths parse back.
                        this.CarAddress = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Address.ToString();
                    }
                }
                else if(this.CurrentObject is ICommandStation)
                {
                    (this.CurrentObject as ICommandStation).TrackPowerState = false;
                }
                // CarsTextIndex accepts picker selections only once this flag is true.
                base.IsLoaded = value;
                // Runs on unload as well, refreshing descriptions from the current entries.
                this.CheckCvDescription();
            }
        }

        // Define the programming method
        public bool IsProgramingMethodRailCom 
        { 
            // Radio-button pattern shared by the four method flags: each getter compares the one
            // stored method, and each setter acts only on true, so a flag is cleared by choosing
            // another method rather than by setting it false.
            get 
            { 
                return programingMethod == eProgramingMethod.RailCom;
            }
            set
            {
                if (value)
                {
                    this.ProgramingMethod = eProgramingMethod.RailCom;
                }
            }
        }

        public bool IsProgramingMethodManaged
        {
            get
            {
                return programingMethod == eProgramingMethod.Managed;
            }
            set
            {
                if (value)
                {
                    this.ProgramingMethod = eProgramingMethod.Managed;
                }
            }
        }

        /// <summary>
        /// Holds the chosen programming method. An enum field starts at zero, which is Ack, so ACK
        /// is in effect until the user picks another method or a SUSI index forces it.
        /// </summary>
        private eProgramingMethod programingMethod;

        /// <summary>
        /// Private, so the method changes only through the four flag setters and, indirectly, the
        /// CvIndex setter.
        /// </summary>
        private eProgramingMethod ProgramingMethod
        {
            get
            {
                return programingMethod;
            }
            set
            {
                // The value is stored first so every notification below reads the new method.
                this.SetProperty(ref this.programingMethod, value);
                // Raises all four flags, so the previously selected one reports false, plus the
                // properties that depend on XPOM: the extra value fields and IsCvOver256.
                OnPropertyChanged("IsProgramingMethodAck");
                OnPropertyChanged("IsProgramingMethodManaged");
                OnPropertyChanged("IsProgramingMethodRailCom");
                OnPropertyChanged("IsProgramingMethodXpom");
                OnPropertyChanged("HasCvValue2");
                OnPropertyChanged("HasCvValue3");
                OnPropertyChanged("HasCvValue4");
                OnPropertyChanged("IsCvOver256");
            }
        }

        public bool IsProgramingMethodAck
        {
            get
            {
                return programingMethod == eProgramingMethod.Ack;
            }
            set
            {
                if (value)
                {
                    this.ProgramingMethod = eProgramingMethod.Ack;
                }
            }
        }

        /// <summary>
        /// Besides switching the method it reruns CheckCvDescription, because XPOM looks up four
        /// descriptions (the index and the next three) instead of one.
        /// </summary>
        public bool IsProgramingMethodXpom
        {
            get
            {
                return programingMethod == eProgramingMethod.XPOM;
            }
            set
            {
                if (value)
                {
                    this.ProgramingMethod = eProgramingMethod.XPOM;
                    this.CheckCvDescription();
                }
            }
        }

        /// <summary>
        /// Built on first access: the programming track car comes first when the object is an
        /// IProgramingTrack, followed by the managed cars in the order GetManagedCars returns them.
        /// CarsText and CarsTextIndex work with positions in this array, so position 0 is the
        /// programming track whenever the object has one.
        /// </summary>
        public ICar[] Cars
        {
            get
            {
                if (this.cars == null)
                {
                    List<ICar> carList = new List<ICar>();

                    // Add programing track
                    if (this.CurrentObject is IProgramingTrack)
                    {
                        carList.Add((this.CurrentObject as IProgramingTrack).GetCar() as ICar);
                    }

                    // Add managed cars
                    if (this.CurrentObject is IManagedCars)
                    {
                        carList.AddRange((this.CurrentObject as IManagedCars).GetManagedCars());
                    }
                    // The array is a snapshot of the lists at the time of the first call.
                    this.cars = carList.ToArray();
                }
                return this.cars;
            }
        }

        /// <summary>
        /// Builds picker labels in the same order as Cars. Reading it also selects Cars[0] and
        /// raises CarsTextIndex, so each fetch of the list moves the picker back to the first
        /// entry; with an empty Cars the selection stays as it was and CarsTextIndex reports -1.
        /// </summary>
        public string[] CarsText
        {
            get
            {
                List<string> itemList = new List<string>();

                // Add programing track
                if (this.CurrentObject is IProgramingTrack)
                {
                    // Fixed label for the programming track entry; it is not passed through
                    // Translation.
                    itemList.Add("Programmiergleis");
                }

                // Add locomotive list
                foreach (ICar car in this.Cars)
                {
                    // Only IManagedCar entries get a label, so label positions match Cars
                    // positions only when every entry after the programming track is an
                    // IManagedCar.
                    if (car is IManagedCar)
                    {
                        itemList.Add((car as IManagedCar).Name);
                    }
                }

                if(this.Cars.Length > 0)
                {
                    // Default selection on each fetch; a managed read or write after loading works
                    // on this car until the user picks another.
                    this.SelectedManagedCar = this.Cars[0];
                }
                // Tells the picker to re-read the selected position after the selection above.
                OnPropertyChanged("CarsTextIndex");

                return itemList.ToArray();
            }
        }

        public string CarAddress
        {
            get
            {
                return this.carAddress;
            }
            set
            {
                this.SetProperty(ref this.carAddress, value);
            }
        }

        /// <summary>
        /// Returns the selected car's position in Cars, found by reference, or -1 when nothing is
        /// selected or the car is not in the array; e.g. the second managed car behind a
        /// programming track is at 2.
        /// </summary>
        public int CarsTextIndex
        {
            get
            {
                if(this.SelectedManagedCar != null)
                {
                    // Linear search; Cars is built on first use if needed.
                    for (int carIndex = 0; carIndex < this.Cars.Length; carIndex++)
                    {
                        if(this.Cars[carIndex] == this.SelectedManagedCar)
                        {
                            return carIndex;
                        }
                    }
                }
                return -1;
            }
            set
            {
                // Picker changes before the view is loaded are ignored.
                if (this.IsLoaded)
                {
                    // Reset before the range check, so even an out-of-range value re-arms the
                    // retry and repeat behaviour of ExecuteReadCvCommand.
                    this.firstCommandExecute = true;
                    // Negative or too-large positions leave the current selection unchanged.
                    if (value >= 0 && this.Cars.Length > value)
                    {
                        this.SelectedManagedCar = this.Cars[value];
                    }
                }
            }
        }

        /// <summary>
        /// Plain property without change notification; the view learns of a new selection only
        /// through CarsTextIndex.
        /// </summary>
        public ICar SelectedManagedCar { get; set; }

        public ICommand ReadCvCommand { get; private set; }
        public ICommand WriteCvCommand { get; private set; }

        /// <summary>
        /// Parses the entries, then takes one path. For a command station, the managed, RailCom,
        /// XPOM or ACK method decides which IConfigurationVariable calls run; otherwise the value
        /// comes from the in-memory list of an IConfigurationVariables object. Each path ends by
        /// setting CvValue (XPOM also sets CvValue2 to CvValue4), which refreshes the displayed
        /// forms.
        /// </summary>
        private async void ExecuteReadCvCommand()
        {
            // Convert input to correct bytes
            byte cv31 = (byte)(ParseEntry(this.Cv31Entry));
            // The casts keep only the low bits: an entry of "300" becomes 44, and a CV number of
            // "70000" becomes 4464 after the ushort cast.
            byte cv32 = (byte)(ParseEntry(this.Cv32Entry));
            byte cv1021 = (byte)(ParseEntry(this.Cv1021Entry));
            ushort cvIndex = (ushort)(ParseEntry(this.CvIndex));
            // CV 0 is mapped to CV 1, so an empty or non-numeric CV field, which ParseEntry turns
            // into 0, reads CV 1.
            if(cvIndex == 0)
            {
                cvIndex = 1;
            }

            // Check if command station is available
            if (this.IsCommandStation)
            {
                // Check if programing mode is activated
                if (this.IsProgramingMethodManaged)
                {
                    // Program on managed mode
                    if (this.SelectedManagedCar != null)
                    {
                        // Select whether it is a car or the programming track
                        if (this.SelectedManagedCar is IManagedCar)
                        {
                            // Matching by Id against the station's current list means the decoder
                            // address comes from the station's own car object, even when
                            // SelectedManagedCar is a different instance with the same Id.
                            foreach (IManagedCar selectableCar in (this.CurrentObject as IManagedCars).GetManagedCars())
                            {
                                // Check if the selected car is equal to the selectable car
                                if (selectableCar.Id.Equals((this.SelectedManagedCar as IManagedCar).Id))
                                {
                                    if (this.CurrentObject is IConfigurationVariable)
                                    {
                                        // Indexes 897 to 1024 use programming mode even for a car
                                        // on the main track: the SUSI bank entry is first written
                                        // into CV 1021 with both index bytes zero, and only then
                                        // is the requested index read.
                                        if (cvIndex > 896 && cvIndex < 1025)
                                        {
                                            // The programming track is enabled before any
                                            // programming-mode traffic when the object has one.
                                            if (this.CurrentObject is IProgramingTrack)
                                            {
                                                (this.CurrentObject as IProgramingTrack).IsProgramingTrackEnabled = true;
                                            }
                                            try
                                            {
                                                // The byte returned by the bank write is not used;
                                                // only the following read sets the value.
                                                byte cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(0, 0x00, 1021, cv1021);
                                                cvIndexLokalValue.ToString();
                                                // Programming-mode read of the requested index, with
                                                // both index bytes zero.
                                                cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableProgMode(0x00, 0x00, cvIndex);
                                                this.CvValue = cvIndexLokalValue;
                                            }
                                            catch (Exception)
                                            {
                                                // A failure in either step shows 0.
                                                this.CvValue = 0x00;
                                            }
                                        }
                                        else
                                        {
                                            // Normal indexes are read in main mode at the car's
                                            // decoder address. When the object is also a
                                            // programming track it is cast to ICommandStation to
                                            // switch track power on first.
                                            if (this.CurrentObject is IProgramingTrack)
                                            {
                                                (this.CurrentObject as ICommandStation).TrackPowerState = true;
                                            }
                                            try
                                            {
                                                // Main-mode read using both index bytes from the
                                                // entries.
                                                this.CvValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableMainMode(selectableCar.Locomotive.Decoder.Address, cv31, cv32, cvIndex);
                                            }
                                            catch (Exception)
                                            {
                                                // A failed read is retried once only while
                                                // firstCommandExecute is true; later failures on the
                                                // same car show 0 at once.
                                                if (firstCommandExecute)
                                                {
                                                    // Try it 2nd time
                                                    try
                                                    {
                                                        this.CvValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableMainMode(selectableCar.Locomotive.Decoder.Address, cv31, cv32, cvIndex);
                                                    }
                                                    catch (Exception)
                                                    {
                                                        this.CvValue = 0;
                                                    }
                                                }
                                                else
                                                {
                                                    this.CvValue = 0;
                                                }
                                            }
                                        }
                                    }
                                    // Cleared after the matching car is handled, whether the read
                                    // worked or not, and the loop stops at the first match.
                                    this.firstCommandExecute = false;
                                    // Break foreach because we got the loco
                                    break;
                                }
                            }
                        }
                        else if (this.SelectedManagedCar is IProgramingTrackCar)
                        {
                            // Programming track
                            if (this.CurrentObject is IProgramingTrack)
                            {
                                (this.CurrentObject as IProgramingTrack).IsProgramingTrackEnabled = true;
                            }

                            if (this.CurrentObject is IConfigurationVariable)
                            {
                                // Same bank-then-read sequence as for a car; outside the SUSI
                                // range the page entry bytes are passed on.
                                if (cvIndex > 896 && cvIndex < 1025)
                                {
                                    byte cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(0x00, 0x00, 1021, cv1021);
                                    cvIndexLokalValue.ToString();

                                    // Read the value back from Lokresource into cvValue10xx
                                    cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableProgMode(0x00, 0x00, cvIndex);
                                    this.CvValue = cvIndexLokalValue;

                                    // On the first read after a selection, the bank write and the
                                    // read are done a second time and the second result replaces
                                    // the first; later reads run once.
                                    if (firstCommandExecute)
                                    {
                                        cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(0x00, 0x00, 1021, cv1021);
                                        cvIndexLokalValue.ToString();

                                        // Read the value back from Lokresource into cvValue10xx
                                        cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableProgMode(0x00, 0x00, cvIndex);
                                        this.CvValue = cvIndexLokalValue;
                                    }
                                }
                                else
                                {
                                    // Normal indexes on the programming track pass both index
                                    // bytes through to the programming-mode read.
                                    byte cvIndexLocalValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableProgMode(cv31, cv32, cvIndex);
                                    this.CvValue = cvIndexLocalValue;

                                    // The repeated read follows the same first-command rule as the
                                    // SUSI branch.
                                    if (firstCommandExecute)
                                    {
                                        cvIndexLocalValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableProgMode(cv31, cv32, cvIndex);
                                        this.CvValue = cvIndexLocalValue;
                                    }
                                }
                                // Cleared only when the object supports IConfigurationVariable,
                                // after either range was read.
                                this.firstCommandExecute = false;
                            }
                        }
                    }
                }
                else if (this.IsProgramingMethodRailCom)
                {
                    // Program on RailCom
                    try
                    {
                        // The leading "0" lets an empty address parse as 0; text that is not a
                        // number, or a value above 65535, throws and the empty catch below leaves
                        // CvValue as it was.
                        ushort loco_address = ushort.Parse("0" + this.CarAddress);
                        // Addresses above 9999 become 0, e.g. "12000" gives 0 while "42" stays 42.
                        if (loco_address < 0 || loco_address > 9999)
                        {
                            loco_address = 0;
                        }
                        if (this.CurrentObject is IConfigurationVariable)
                        {
                            // SUSI-range indexes use the same bank-then-read programming-mode
                            // sequence as the other methods, whatever the address.
                            if (cvIndex > 896 && cvIndex < 1025)
                            {
                                byte cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(0x00, 0x00, 1021, cv1021);
                                cvIndexLokalValue.ToString();

                                // Read the value back from Lokresource into cvValue10xx
                                cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableProgMode(0x00, 0x00, cvIndex);
                                this.CvValue = cvIndexLokalValue;
                            }
                            else
                            {
                                // Main-mode read at the typed address with both index bytes from
                                // the entries.
                                this.CvValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableMainMode(loco_address, cv31, cv32, cvIndex);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (this.IsProgramingMethodXpom)
                {
                    // Program on XPOM
                    try
                    {
                        // Same address parsing and range rule as the RailCom branch.
                        ushort loco_address = ushort.Parse("0" + this.CarAddress);
                        if (loco_address < 0 || loco_address > 9999)
                        {
                            loco_address = 0;
                        }
                        // The device gets the low byte of the zero-based CV number, e.g. CV 1 is
                        // sent as 0 and CV 257 as 256 & 0xFF = 0, with the higher part carried by
                        // the two index bytes from the entries.
                        if (this.CurrentObject is IConfigurationVariable)
                        {
                            // xpom always 4 cv
                            byte[] cvLocalValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableXpomMode(loco_address, cv31, cv32, (byte)((cvIndex - 1) & 0xFF));
                            // The returned bytes fill the four value fields in order; if fewer
                            // than four come back, the fields set so far keep their new values and
                            // the resulting exception is swallowed.
                            this.CvValue = cvLocalValue[0];
                            this.CvValue2 = cvLocalValue[1];
                            this.CvValue3 = cvLocalValue[2];
                            this.CvValue4 = cvLocalValue[3];
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // Program on ACK or not special mode
                    try
                    {
                        // ACK and any other method: SUSI-range indexes select the bank through CV
                        // 1021 and then read; other indexes read in programming mode with both
                        // index bytes. Any exception leaves CvValue unchanged.
                        if (this.CurrentObject is IConfigurationVariable)
                        {
                            if (cvIndex > 896 && cvIndex < 1025)
                            {
                                byte cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(0x00, 0x00, 1021, cv1021);
                                cvIndexLokalValue.ToString();

                                // Read the value back from Lokresource into cvValue10xx
                                cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableProgMode(0x00, 0x00, cvIndex);
                                this.CvValue = cvIndexLokalValue;
                            }
                            else
                            {
                                // The value read replaces CvValue directly.
                                this.CvValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableProgMode(cv31, cv32, cvIndex);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            else if (this.CurrentObject is IConfigurationVariables)
            {
                // In-memory path for an object that is not a command station. IsCvSusi chooses
                // between the normal list and the SUSI list, and a list the object does not report
                // having is not read at all.
                if (this.IsCvSusi == false && (this.CurrentObject as IConfigurationVariables).HasConfigurationVariables)
                {
                    // init output byte for adding .Values 
                    this.CvValue = 0x00;
                    // Looks up the entry by both index bytes and the CV number.
                    ConfigurationVariable configurationVariable = (this.CurrentObject as IConfigurationVariables).GetConfigurationVariable(cv31, cv32, cvIndex);
                    byte cvIndexValue = 0x00;
                    // bitwise byte generation for .bin mapping
                    if (configurationVariable != null)
                    {
                        // Bit types hold one bit of a byte: the stored value, or the default when
                        // unset, is shifted to its position, e.g. a Bit3 entry with value 1 shows
                        // as 8. Only this one entry contributes, so other bit entries for the same
                        // CV are not combined into the byte.
                        switch (configurationVariable.Type)
                        {
                            case eConfigurationVariableType.Bit0:
                                // Bit 0 needs no shift, so the value is added as it stands.
                                cvIndexValue += configurationVariable.Value ?? configurationVariable.DefaultValue;
                                break;
                            case eConfigurationVariableType.Bit1:
                                cvIndexValue += (byte)((configurationVariable.Value ?? configurationVariable.DefaultValue) << 1);
                                break;
                            case eConfigurationVariableType.Bit2:
                                cvIndexValue += (byte)((configurationVariable.Value ?? configurationVariable.DefaultValue) << 2);
                                break;
                            case eConfigurationVariableType.Bit3:
                                cvIndexValue += (byte)((configurationVariable.Value ?? configurationVariable.DefaultValue) << 3);
                                break;
                            case eConfigurationVariableType.Bit4:
                                cvIndexValue += (byte)((configurationVariable.Value ?? configurationVariable.DefaultValue) << 4);
                                break;
                            case eConfigurationVariableType.Bit5:
                                cvIndexValue += (byte)((configurationVariable.Value ?? configurationVariable.DefaultValue) << 5);
                                break;
                            case eConfigurationVariableType.Bit6:
                                cvIndexValue += (byte)((configurationVariable.Value ?? configurationVariable.DefaultValue) << 6);
                                break;
                            case eConfigurationVariableType.Bit7:
                                // The cast keeps the low 8 bits, e.g. a Bit7 entry with value 1
                                // gives 128.
                                cvIndexValue += (byte)((configurationVariable.Value ?? configurationVariable.DefaultValue) << 7);
                                break;
                            default:
                                // Types other than the eight bit types are taken as the whole
                                // byte.
                                cvIndexValue += configurationVariable.Value ?? configurationVariable.DefaultValue;
                                break;
                        }
                    }
                    // When no entry is found, 0 is shown.
                    this.CvValue = cvIndexValue;
                }
                else if (this.IsCvSusi == true && (this.CurrentObject as IConfigurationVariables).HasSusiConfigurationVariables)
                {
                    // init output byte for adding .Values 
                    this.CvValue = 0x00;
                    // SUSI entries are found by bank and index and hold a whole byte, so no
                    // shifting is done.
                    ConfigurationVariableSusi configurationVariable = (this.CurrentObject as IConfigurationVariables).GetSusiConfigurationVariable(cv1021, cvIndex);
                    // extract values from list without bitwise functions to byte
                    if (configurationVariable != null)
                    {
                        // The stored value wins over the default.
                        this.CvValue = configurationVariable.Value ?? configurationVariable.DefaultValue;
                    }
                    else
                    {
                        // When no entry is found, 0 is shown.
                        this.CvValue = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Checks and parses the entries, then sends CvValue (or all four values for XPOM) along
        /// the same method choice as the read, showing the value the device returns or reports on a
        /// read-back. Without a command station the value is stored in the in-memory list and the
        /// read command refreshes the display.
        /// </summary>
        private async void ExecuteWriteCvCommand()
        {
            // An entry that is not a number writes nothing, rather than writing to CV 0 or to page,
            // bank or SUSI bank 0.
            if (!int.TryParse("0" + this.Cv31Entry, out _) || !int.TryParse("0" + this.Cv32Entry, out _) || !int.TryParse("0" + this.Cv1021Entry, out _) || !int.TryParse("0" + this.CvIndex, out _))
            {
                // Leaves all values and the device untouched.
                return;
            }

            // Convert input to correct bytes
            byte cv31 = (byte)(ParseEntry(this.Cv31Entry));
            byte cv32 = (byte)(ParseEntry(this.Cv32Entry));
            byte cv1021 = (byte)(ParseEntry(this.Cv1021Entry));
            ushort cvIndex = (ushort)(ParseEntry(this.CvIndex));

            // Round trip through text: CvValue 200 becomes "0200" and parses back to 200, so these
            // hold the current bytes unchanged.
            byte cvValue10 = (byte)(int.Parse("0" + CvValue));
            byte cvValue20 = (byte)(int.Parse("0" + CvValue2));
            byte cvValue30 = (byte)(int.Parse("0" + CvValue3));
            byte cvValue40 = (byte)(int.Parse("0" + CvValue4));

            // Check if command station is available
            if (this.IsCommandStation)
            {
                // Check if programing mode is activated
                if (this.IsProgramingMethodManaged)
                {
                    // Program on managed mode
                    if (this.SelectedManagedCar != null)
                    {
                        // Select whether it is a car or the programming track
                        if (this.SelectedManagedCar is IManagedCar)
                        {
                            // Same Id match as in the read handler, giving the decoder address of
                            // the station's own car object.
                            foreach (IManagedCar selectableCar in (this.CurrentObject as IManagedCars).GetManagedCars())
                            {
                                // Check if the selected car is equal to the selectable car
                                if (selectableCar.Id.Equals((this.SelectedManagedCar as IManagedCar).Id))
                                {
                                    if (this.CurrentObject is IConfigurationVariable)
                                    {
                                        // SUSI range: bank into CV 1021, a 300 ms pause, the value
                                        // written to the index, another 300 ms pause, then a
                                        // read-back that replaces CvValue with what the decoder
                                        // reports.
                                        if (cvIndex > 896 && cvIndex < 1025)
                                        {
                                            byte cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(0x00, 0x00, 1021, cv1021);
                                            cvIndexLokalValue.ToString();

                                            // Write the value into the decoder
                                            await Task.Delay(300);
                                            // Written in programming mode with both index bytes
                                            // zero, as in the read path.
                                            await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(0x00, 0x00, cvIndex, cvValue10);

                                            // Read the value back from Lokresource into cvValue10xx
                                            await Task.Delay(300);
                                            // The read-back replaces the typed value with what the
                                            // decoder reports.
                                            cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableProgMode(0x00, 0x00, cvIndex);
                                            this.CvValue = cvIndexLokalValue;
                                        }
                                        else
                                        {
                                            // Normal range on a car: a main-mode write to its
                                            // decoder address, then after 300 ms a main-mode read
                                            // so the field shows the decoder's value rather than
                                            // the typed one.
                                            await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableMainMode(selectableCar.Locomotive.Decoder.Address, cv31, cv32, cvIndex, cvValue10);

                                            // Read the value back from Lokresource into cvValue10xx
                                            await Task.Delay(300);
                                            this.CvValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableMainMode(selectableCar.Locomotive.Decoder.Address, cv31, cv32, cvIndex);
                                        }
                                    }
                                    // Break foreach because we got the loco
                                    break;
                                }
                            }
                        }
                        else if (this.SelectedManagedCar is IProgramingTrackCar)
                        {
                            // Programming track
                            if (this.CurrentObject is IConfigurationVariable)
                            {
                                // Same bank, write and read-back sequence with pauses as for a car
                                // in the SUSI range.
                                if (cvIndex > 896 && cvIndex < 1025)
                                {
                                    byte cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(0x00, 0x00, 1021, cv1021);
                                    cvIndexLokalValue.ToString();

                                    // Write the value into the decoder
                                    await Task.Delay(300);
                                    await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(0x00, 0x00, cvIndex, cvValue10);

                                    // Read the value back from Lokresource into cvValue10xx
                                    await Task.Delay(300);
                                    cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableProgMode(0x00, 0x00, cvIndex);
                                    this.CvValue = cvIndexLokalValue;
                                }
                                else
                                {
                                    // Normal range on the programming track uses both index bytes,
                                    // then reads back after 300 ms.
                                    await (CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(cv31, cv32, cvIndex, cvValue10);
                                    // Read the value back from Lokresource into cvValue10xx
                                    await Task.Delay(300);
                                    this.CvValue = await (this.CurrentObject as IConfigurationVariable).ReadConfigurationVariableProgMode(cv31, cv32, cvIndex);
                                }
                            }
                        }
                    }
                }
                else if (this.IsProgramingMethodRailCom)
                {
                    // Program on RailCom
                    try
                    {
                        // Same address parsing and range rule as the read handler; failures are
                        // swallowed and leave CvValue as it was.
                        ushort loco_address = ushort.Parse("0" + this.CarAddress);
                        if (loco_address < 0 || loco_address > 9999)
                        {
                            loco_address = 0;
                        }
                        if (this.CurrentObject is IConfigurationVariable)
                        {
                            // The byte returned by the write is shown; no separate read follows.
                            this.CvValue = await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableMainMode(loco_address, cv31, cv32, cvIndex, cvValue10);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (this.IsProgramingMethodXpom)
                {
                    // Program on XPOM
                    try
                    {
                        // Same address handling as the RailCom branch.
                        ushort loco_address = ushort.Parse("0" + this.CarAddress);
                        if (loco_address < 0 || loco_address > 9999)
                        {
                            loco_address = 0;
                        }
                        if (this.CurrentObject is IConfigurationVariable)
                        {
                            // write as 32bit value garanty its always an 4 bytes return, also if the list is not correct
                            byte[] cvLocalValue = await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableXpomMode(loco_address, cv31, cv32, (byte)((cvIndex - 1) & 0xFF), new byte[] { cvValue10, cvValue20, cvValue30, cvValue40 });
                            // The returned bytes replace the four fields in order.
                            this.CvValue = cvLocalValue[0];
                            this.CvValue2 = cvLocalValue[1];
                            this.CvValue3 = cvLocalValue[2];
                            this.CvValue4 = cvLocalValue[3];
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                else
                {
                    // Program on ACK or not special mode
                    try
                    {
                        // The ACK path writes without pauses and shows the byte returned by the
                        // write call itself.
                        if (this.CurrentObject is IConfigurationVariable)
                        {
                            if (cvIndex > 896 && cvIndex < 1025)
                            {
                                byte cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(0x00, 0x00, 1021, cv1021);
                                cvIndexLokalValue.ToString();
                                // The bank write comes first, so the value lands in the bank just
                                // selected through CV 1021.
                                cvIndexLokalValue = await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(0x00, 0x00, cvIndex, cvValue10);
                                this.CvValue = cvIndexLokalValue;
                            }
                            else
                            {
                                // Normal indexes write with both index bytes and show the returned
                                // byte.
                                this.CvValue = await (this.CurrentObject as IConfigurationVariable).WriteConfigurationVariableProgMode(cv31, cv32, cvIndex, cvValue10);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            else if (this.CurrentObject is IConfigurationVariables)
            {
                // In-memory normal list: the entry's Value takes the whole byte, and the display
                // is rebuilt by running the read command after 300 ms, so bit-type entries are
                // shown through the read path's shifting.
                if (this.IsCvSusi == false && (this.CurrentObject as IConfigurationVariables).HasConfigurationVariables)
                {
                    // CvValue is zeroed first; when no entry is found nothing is stored and the
                    // following read also shows 0.
                    this.CvValue = 0x00;
                    ConfigurationVariable configurationVariable = (this.CurrentObject as IConfigurationVariables).GetConfigurationVariable(cv31, cv32, cvIndex);
                    if (configurationVariable != null)
                    {
                        // set value to change array of configurationVariables
                        configurationVariable.Value = cvValue10;
                    }
                    // The pause comes before the display refresh.
                    await Task.Delay(300);
                    // update the output
                    ReadCvCommand.Execute(null);
                }
                else if (this.IsCvSusi == true && (this.CurrentObject as IConfigurationVariables).HasSusiConfigurationVariables)
                {
                    // SUSI list: same store-then-reread sequence, keyed by bank and index.
                    this.CvValue = 0x00;
                    ConfigurationVariableSusi configurationVariable = (this.CurrentObject as IConfigurationVariables).GetSusiConfigurationVariable(cv1021, cvIndex);
                    if (configurationVariable != null)
                    {
                        // set value to change array of configurationVariables
                        configurationVariable.Value = cvValue10;
                    }
                    // The read command rebuilds CvValue from the stored SUSI entry.
                    await Task.Delay(300);
                    // update the output
                    ReadCvCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// The leading "0" turns an empty or null entry into "0"; anything that still fails to
        /// parse gives 0, e.g. "abc" and "-5" (read as "0-5") both give 0, while "12" gives 12.
        /// </summary>
        private static int ParseEntry(string text)
        {
            int result;
            return int.TryParse("0" + text, out result) ? result : 0;
        }

        /// <summary>
        /// True for CV numbers 257 to 896, or whenever XPOM is chosen.
        /// </summary>
        public bool IsCvOver256
        {
            get
            {
                try
                {
                    // The ushort cast keeps the low 16 bits, so "70000" counts as 4464 and is
                    // false here; text that is not a number throws inside the try and yields
                    // false.
                    return (ushort)(int.Parse("0" + CvIndex)) > 256 && (ushort)(int.Parse("0" + CvIndex)) < 897 || this.IsProgramingMethodXpom;
                }
                catch (Exception)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// CV numbers above 896 count as SUSI. This hides the managed controls, forces ACK through
        /// the CvIndex setter and sends the in-memory paths to the SUSI list; text that is not a
        /// number gives false.
        /// </summary>
        public bool IsCvSusi
        {
            get
            {
                try
                {
                    // Same ushort truncation as IsCvOver256, so "70000" counts as 4464 and is
                    // true.
                    return (ushort)(int.Parse("0" + CvIndex)) > 896;
                }
                catch (Exception)
                {
                }
                return false;
            }
        }

        public string Cv31Entry 
        { 
            get
            {
                return cv31Entry;
            }
            set
            {
                this.SetProperty(ref this.cv31Entry, value);
                // Each entry setter reruns CheckCvDescription, so the description follows every
                // edit of the entry.
                this.CheckCvDescription();
            }
        }

        public string Cv32Entry
        {
            get
            {
                return cv32Entry;
            }
            set
            {
                this.SetProperty(ref this.cv32Entry, value);
                // The second index byte is part of every non-SUSI description key.
                this.CheckCvDescription();
            }
        }

        public string Cv1021Entry
        {
            get
            {
                return cv1021Entry;
            }
            set
            {
                this.SetProperty(ref this.cv1021Entry, value);
                // The bank entry forms the first part of SUSI description keys.
                this.CheckCvDescription();
            }
        }

        /// <summary>
        /// After storing the text, raises every property computed from the CV number; entering a
        /// SUSI-range number switches the method to ACK, which raises the method flags in turn.
        /// Leaving the range does not restore the previous method.
        /// </summary>
        public string CvIndex
        {
            get
            {
                return cvIndex;
            }
            set
            {
                this.SetProperty(ref this.cvIndex, value);
                // Raised first so the flags below see the new number.
                OnPropertyChanged("IsCvOver256");
                OnPropertyChanged("IsCvSusi");
                if (this.IsCvSusi)
                {
                    // The method setter acts only on true, so this switches to ACK and raises all
                    // method flags.
                    this.IsProgramingMethodAck = true;
                }
                OnPropertyChanged("IsCommandStationManaged");
                OnPropertyChanged("IsCommandStationUnmanaged");
                // The extra value titles show the CV number plus one, two and three, so they
                // change with the number.
                OnPropertyChanged("TitleCv2");
                OnPropertyChanged("TitleCv3");
                OnPropertyChanged("TitleCv4");
                this.CheckCvDescription();
            }
        }

        /// <summary>
        /// Raises the derived decimal, hex and eight bit properties only when the byte actually
        /// changes, so writing the same value twice notifies nothing. The CvValue name itself is
        /// not raised here.
        /// </summary>
        public byte CvValue
        {
            get
            {
                return cvValue;
            }
            set
            {
                // The equality check keeps a repeated assignment from notifying.
                if (this.cvValue != value)
                {
                    this.cvValue = value;
                    OnPropertyChanged("CvValueDec");
                    OnPropertyChanged("CvValueHex");
                    OnPropertyChanged("CvValueBin0");
                    OnPropertyChanged("CvValueBin1");
                    OnPropertyChanged("CvValueBin2");
                    OnPropertyChanged("CvValueBin3");
                    OnPropertyChanged("CvValueBin4");
                    OnPropertyChanged("CvValueBin5");
                    OnPropertyChanged("CvValueBin6");
                    OnPropertyChanged("CvValueBin7");
                }
            }
        }

        /// <summary>
        /// Second value byte with the same change rule; only XPOM sets it.
        /// </summary>
        public byte CvValue2
        {
            get
            {
                return cvValue2;
            }
            set
            {
                if (this.cvValue2 != value)
                {
                    this.cvValue2 = value;

                    OnPropertyChanged("CvValue2Dec");
                    OnPropertyChanged("CvValue2Hex");

                    OnPropertyChanged("CvValue2Bin0");
                    OnPropertyChanged("CvValue2Bin1");
                    OnPropertyChanged("CvValue2Bin2");
                    OnPropertyChanged("CvValue2Bin3");
                    OnPropertyChanged("CvValue2Bin4");
                    OnPropertyChanged("CvValue2Bin5");
                    OnPropertyChanged("CvValue2Bin6");
                    OnPropertyChanged("CvValue2Bin7");
                }
            }
        }

        /// <summary>
        /// Third value byte with the same change rule.
        /// </summary>
        public byte CvValue3
        {
            get
            {
                return cvValue3;
            }
            set
            {
                if (this.cvValue3 != value)
                {
                    this.cvValue3 = value;

                    OnPropertyChanged("CvValue3Dec");
                    OnPropertyChanged("CvValue3Hex");

                    OnPropertyChanged("CvValue3Bin0");
                    OnPropertyChanged("CvValue3Bin1");
                    OnPropertyChanged("CvValue3Bin2");
                    OnPropertyChanged("CvValue3Bin3");
                    OnPropertyChanged("CvValue3Bin4");
                    OnPropertyChanged("CvValue3Bin5");
                    OnPropertyChanged("CvValue3Bin6");
                    OnPropertyChanged("CvValue3Bin7");
                }
            }
        }

        /// <summary>
        /// Fourth value byte with the same change rule.
        /// </summary>
        public byte CvValue4
        {
            get
            {
                return cvValue4;
            }
            set
            {
                if (this.cvValue4 != value)
                {
                    this.cvValue4 = value;

                    OnPropertyChanged("CvValue4Dec");
                    OnPropertyChanged("CvValue4Hex");

                    OnPropertyChanged("CvValue4Bin0");
                    OnPropertyChanged("CvValue4Bin1");
                    OnPropertyChanged("CvValue4Bin2");
                    OnPropertyChanged("CvValue4Bin3");
                    OnPropertyChanged("CvValue4Bin4");
                    OnPropertyChanged("CvValue4Bin5");
                    OnPropertyChanged("CvValue4Bin6");
                    OnPropertyChanged("CvValue4Bin7");
                }
            }
        }

        /// <summary>
        /// Decimal view of CvValue: e.g. 7 shows as "7" without padding.
        /// </summary>
        public string CvValueDec
        {
            get
            {
                return CvValue.ToString();
            }
            set
            {
                byte lokal_value = 0;
                // Text that is not a number from 0 to 255 is ignored, e.g. "256" or an empty field
                // leave the value as it was.
                if (Byte.TryParse(value, out lokal_value))
                {
                    CvValue = lokal_value;
                }
            }
        }

        /// <summary>
        /// Hex view of CvValue with two uppercase digits, e.g. 10 shows as "0A".
        /// </summary>
        public string CvValueHex
        {
            get
            {
                return CvValue.ToString("X2");
            }
            set
            {
                byte lokal_value = 0;
                // Hex digits without prefix are accepted, e.g. "1F" gives 31, while "0x1F" fails
                // and is ignored. The field is set through SetProperty instead of through the
                // CvValue setter.
                if (Byte.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out lokal_value))
                {
                    this.SetProperty(ref this.cvValue, lokal_value);
                }
            }
        }

        /// <summary>
        /// Same parsing rules as CvValueDec, applied to the second value byte.
        /// </summary>
        public string CvValue2Dec
        {
            get
            {
                return CvValue2.ToString();
            }
            set
            {
                byte lokal_value = 0;
                if (Byte.TryParse(value, out lokal_value))
                {
                    CvValue2 = lokal_value;
                }
            }
        }

        /// <summary>
        /// Same hex rules as CvValueHex, applied to the second value byte.
        /// </summary>
        public string CvValue2Hex
        {
            get
            {
                return CvValue2.ToString("X2");
            }
            set
            {
                byte lokal_value = 0;
                if (Byte.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out lokal_value))
                {
                    this.SetProperty(ref this.cvValue2, lokal_value);
                }
            }
        }

        /// <summary>
        /// Same parsing rules as CvValueDec, applied to the third value byte.
        /// </summary>
        public string CvValue3Dec
        {
            get
            {
                return CvValue3.ToString();
            }
            set
            {
                byte lokal_value = 0;
                if (Byte.TryParse(value, out lokal_value))
                {
                    CvValue3 = lokal_value;
                }
            }
        }

        /// <summary>
        /// Same hex rules as CvValueHex, applied to the third value byte.
        /// </summary>
        public string CvValue3Hex
        {
            get
            {
                return CvValue3.ToString("X2");
            }
            set
            {
                byte lokal_value = 0;
                if (Byte.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out lokal_value))
                {
                    this.SetProperty(ref this.cvValue3, lokal_value);
                }
            }
        }

        /// <summary>
        /// Same parsing rules as CvValueDec, applied to the fourth value byte.
        /// </summary>
        public string CvValue4Dec
        {
            get
            {
                return CvValue4.ToString();
            }
            set
            {
                byte lokal_value = 0;
                if (Byte.TryParse(value, out lokal_value))
                {
                    CvValue4 = lokal_value;
                }
            }
        }

        /// <summary>
        /// Same hex rules as CvValueHex, applied to the fourth value byte.
        /// </summary>
        public string CvValue4Hex
        {
            get
            {
                return CvValue4.ToString("X2");
            }
            set
            {
                byte lokal_value = 0;
                if (Byte.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out lokal_value))
                {
                    this.SetProperty(ref this.cvValue4, lokal_value);
                }
            }
        }

        /// <summary>
        /// True only when the object implements IConfigurationVariable and reports XPOM support;
        /// false for every other object.
        /// </summary>
        public bool IsCommandStationSupportXpom
        {
            get
            {
                if (this.CurrentObject is IConfigurationVariable)
                {
                    return (this.CurrentObject as IConfigurationVariable).HasConfigurationVariableXpomMode;
                }
                return false;
            }
        }

        /// <summary>
        /// The second to fourth value fields are shown only for a DrateViaProgrammer object with
        /// XPOM chosen; ProgramingMethod raises these properties when the method changes.
        /// </summary>
        public bool HasCvValue2
        {
            get
            {
                return this.CurrentObject is DrateViaProgrammer && this.IsProgramingMethodXpom;
            }
        }

        /// <summary>
        /// Same rule as HasCvValue2.
        /// </summary>
        public bool HasCvValue3
        {
            get
            {
                return this.CurrentObject is DrateViaProgrammer && this.IsProgramingMethodXpom;
            }
        }

        /// <summary>
        /// Same rule as HasCvValue2.
        /// </summary>
        public bool HasCvValue4
        {
            get
            {
                return this.CurrentObject is DrateViaProgrammer && this.IsProgramingMethodXpom;
            }
        }

        /// <summary>
        /// Looks up description texts for the current entries. The table comes from the model of a
        /// BaseDecoder object or else from the application's temporary car, and the first non-null
        /// table is cached. Keys are "bank,index" in the SUSI range and "cv31,cv32,index"
        /// otherwise, plus three following keys for XPOM.
        /// </summary>
        private void CheckCvDescription()
        {
            // Show the described CV
            if (this.CurrentObject is BaseDecoder)
            {
                // A BaseDecoder without a model goes straight to the fallback; the temporary car
                // is not consulted in that case.
                if ((this.CurrentObject as BaseDecoder).Decoder.Model != null)
                {
                    if(this.decoderCvDescriptions == null)
                    {
                        // Cached once; later calls reuse this table even after the decoder's model
                        // changes.
                        this.decoderCvDescriptions = (this.CurrentObject as BaseDecoder).Decoder.Model.CvDescriptions;
                    }

                    if (this.decoderCvDescriptions != null)
                    {
                        // Empty keys stand for descriptions that do not apply, so the lookups
                        // below skip them.
                        string cvIndex = string.Empty;
                        string cvIndex2 = string.Empty;
                        string cvIndex3 = string.Empty;
                        string cvIndex4 = string.Empty;

                        // Get entered address
                        ushort index = (ushort)(ParseEntry(this.CvIndex));

                        // Susi Decoder
                        if (this.IsCvSusi)
                        {
                            byte cvBank = (byte)(ParseEntry(this.Cv1021Entry));
                            // E.g. bank 2 and CV 900 give the key "2,900".
                            cvIndex = string.Format("{0},{1}", cvBank, index);
                        }
                        // XPOM Decoder needs Cv31, Cv32 and four following indexes
                        else if (this.IsProgramingMethodXpom)
                        {
                            // The two index bytes come from the same entries as in the normal
                            // case; e.g. entries 0 and 0 with CV 5 give keys "0,0,5" to "0,0,8".
                            byte cv29 = (byte)(ParseEntry(this.Cv31Entry));
                            byte cv30 = (byte)(ParseEntry(this.Cv32Entry));
                            cvIndex = string.Format("{0},{1},{2}", cv29, cv30, index);
                            // The additions are done in int, so CV 65535 gives a key ending in
                            // 65536 rather than wrapping.
                            cvIndex2 = string.Format("{0},{1},{2}", cv29, cv30, index + 1);
                            cvIndex3 = string.Format("{0},{1},{2}", cv29, cv30, index + 2);
                            cvIndex4 = string.Format("{0},{1},{2}", cv29, cv30, index + 3);
                        }
                        // Normal decoder
                        else
                        {
                            byte cv31 = (byte)(ParseEntry(this.Cv31Entry));
                            byte cv32 = (byte)(ParseEntry(this.Cv32Entry));
                            // E.g. entries 0 and 0 with CV 29 give "0,0,29".
                            cvIndex = string.Format("{0},{1},{2}", cv31, cv32, index);
                        }

                        // Check for default index
                        if (!string.IsNullOrEmpty(cvIndex) && this.decoderCvDescriptions.ContainsKey(cvIndex))
                        {
                            // A key without an entry leaves the previous description in place
                            // rather than clearing it.
                            this.Description = this.decoderCvDescriptions[cvIndex].Translation;
                        }

                        // Check for default index + 1
                        if (!string.IsNullOrEmpty(cvIndex2) && this.decoderCvDescriptions.ContainsKey(cvIndex2))
                        {
                            // Only XPOM fills this key; in the other modes DescriptionCv2 keeps
                            // its previous text.
                            this.DescriptionCv2 = this.decoderCvDescriptions[cvIndex2].Translation;
                        }

                        // Check for default index + 2
                        if (!string.IsNullOrEmpty(cvIndex3) && this.decoderCvDescriptions.ContainsKey(cvIndex3))
                        {
                            this.DescriptionCv3 = this.decoderCvDescriptions[cvIndex3].Translation;
                        }

                        // Check for default index + 3
                        if (!string.IsNullOrEmpty(cvIndex4) && this.decoderCvDescriptions.ContainsKey(cvIndex4))
                        {
                            this.DescriptionCv4 = this.decoderCvDescriptions[cvIndex4].Translation;
                        }
                        // Returning here skips the clearing fallback, even when no key matched.
                        return;
                    }
                }
            }
            else if ((Xamarin.Forms.Application.Current as App).TemporaryCar != null
                && (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder != null 
                && (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Model != null)
            {
                // Same lookup with the temporary car's model as the source; a table cached by
                // either branch is reused by both.
                if (this.decoderCvDescriptions == null)
                {
                    this.decoderCvDescriptions = (Xamarin.Forms.Application.Current as App).TemporaryCar.Decoder.Model.CvDescriptions;
                }

                if (this.decoderCvDescriptions != null)
                {
                    string cvIndex = string.Empty;
                    string cvIndex2 = string.Empty;
                    string cvIndex3 = string.Empty;
                    string cvIndex4 = string.Empty;

                    // Get entered address
                    ushort index = (ushort)(ParseEntry(this.CvIndex));

                    // Susi Decoder
                    if (this.IsCvSusi)
                    {
                        byte cvBank = (byte)(ParseEntry(this.Cv1021Entry));
                        // Same SUSI key format as above.
                        cvIndex = string.Format("{0},{1}", cvBank, index);
                    }
                    // XPOM Decoder needs Cv31, Cv32 and four following indexes
                    else if (this.IsProgramingMethodXpom)
                    {
                        byte cv29 = (byte)(ParseEntry(this.Cv31Entry));
                        byte cv30 = (byte)(ParseEntry(this.Cv32Entry));
                        // Same four XPOM keys as above.
                        cvIndex = string.Format("{0},{1},{2}", cv29, cv30, index);
                        cvIndex2 = string.Format("{0},{1},{2}", cv29, cv30, index + 1);
                        cvIndex3 = string.Format("{0},{1},{2}", cv29, cv30, index + 2);
                        cvIndex4 = string.Format("{0},{1},{2}", cv29, cv30, index + 3);
                    }
                    // Normal decoder
                    else
                    {
                        byte cv31 = (byte)(ParseEntry(this.Cv31Entry));
                        byte cv32 = (byte)(ParseEntry(this.Cv32Entry));
                        // Same normal key format as above.
                        cvIndex = string.Format("{0},{1},{2}", cv31, cv32, index);
                    }

                    // Check for default index
                    if (!string.IsNullOrEmpty(cvIndex) && this.decoderCvDescriptions.ContainsKey(cvIndex))
                    {
                        this.Description = this.decoderCvDescriptions[cvIndex].Translation;
                    }

                    // Check for default index + 1
                    if (!string.IsNullOrEmpty(cvIndex2) && this.decoderCvDescriptions.ContainsKey(cvIndex2))
                    {
                        this.DescriptionCv2 = this.decoderCvDescriptions[cvIndex2].Translation;
                    }

                    // Check for default index + 2
                    if (!string.IsNullOrEmpty(cvIndex3) && this.decoderCvDescriptions.ContainsKey(cvIndex3))
                    {
                        this.DescriptionCv3 = this.decoderCvDescriptions[cvIndex3].Translation;
                    }

                    // Check for default index + 3
                    if (!string.IsNullOrEmpty(cvIndex4) && this.decoderCvDescriptions.ContainsKey(cvIndex4))
                    {
                        this.DescriptionCv4 = this.decoderCvDescriptions[cvIndex4].Translation;
                    }
                    // Skips the fallback as in the branch above.
                    return;
                }
            }

            // Fallback
            this.Description = string.Empty;
            // Reached only when no description table is available; all four texts are cleared
            // together.
            this.DescriptionCv2 = string.Empty;
            this.DescriptionCv3 = string.Empty;
            this.DescriptionCv4 = string.Empty;
        }

        /// <summary>
        /// Main description text, set only by CheckCvDescription.
        /// </summary>
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.SetProperty(ref this.description, value);
            }
        }


        /// <summary>
        /// Description of the CV after the entered one, filled only in XPOM.
        /// </summary>
        public string DescriptionCv2
        {
            get
            {
                return this.descriptionCv2;
            }
            set
            {
                this.SetProperty(ref this.descriptionCv2, value);
            }
        }

        /// <summary>
        /// Description of the CV two after the entered one, filled only in XPOM.
        /// </summary>
        public string DescriptionCv3
        {
            get
            {
                return this.descriptionCv3;
            }
            set
            {
                this.SetProperty(ref this.descriptionCv3, value);
            }
        }

        /// <summary>
        /// Description of the CV three after the entered one, filled only in XPOM.
        /// </summary>
        public string DescriptionCv4
        {
            get
            {
                return this.descriptionCv4;
            }
            set
            {
                this.SetProperty(ref this.descriptionCv4, value);
            }
        }

        /// <summary>
        /// Label for the value at the CV number plus one, built from a translated format. Text that
        /// is not a plain unsigned 16-bit number, including an empty field, falls back to the fixed
        /// label.
        /// </summary>
        public string TitleCv2
        {
            get
            {
                ushort cvIndex;
                if(ushort.TryParse(this.CvIndex, out cvIndex))
                {
                    cvIndex++;
                    // E.g. CvIndex "10" gives 11; the ushort increment wraps, so "65535" gives 0.
                    return string.Format(Translation.GetTranslation("label.cvValueAdditional", false), cvIndex);
                }
                return Translation.GetTranslation("label.cvValue2", false);
            }
        }

        /// <summary>
        /// Same as TitleCv2 with plus two: "10" gives 12, and "65534" wraps to 0.
        /// </summary>
        public string TitleCv3
        {
            get
            {
                ushort cvIndex;
                if (ushort.TryParse(this.CvIndex, out cvIndex))
                {
                    cvIndex += 2;
                    return string.Format(Translation.GetTranslation("label.cvValueAdditional", false), cvIndex);
                }
                return Translation.GetTranslation("label.cvValue3", false);
            }
        }

        /// <summary>
        /// Same as TitleCv2 with plus three: "10" gives 13.
        /// </summary>
        public string TitleCv4
        {
            get
            {
                ushort cvIndex;
                if (ushort.TryParse(this.CvIndex, out cvIndex))
                {
                    cvIndex += 3;
                    return string.Format(Translation.GetTranslation("label.cvValueAdditional", false), cvIndex);
                }
                return Translation.GetTranslation("label.cvValue4", false);
            }
        }

        #region CV 1 ToggleButtom START

        /// <summary>
        /// Each is assigned once in the constructor; the private setter keeps the bindings fixed
        /// afterwards.
        /// </summary>
        public ICommand CvValueBin0ToggleCommand { get; private set; }
        public ICommand CvValueBin1ToggleCommand { get; private set; }
        public ICommand CvValueBin2ToggleCommand { get; private set; }
        public ICommand CvValueBin3ToggleCommand { get; private set; }
        public ICommand CvValueBin4ToggleCommand { get; private set; }
        public ICommand CvValueBin5ToggleCommand { get; private set; }
        public ICommand CvValueBin6ToggleCommand { get; private set; }
        public ICommand CvValueBin7ToggleCommand { get; private set; }

        public ICommand CvValue2Bin0ToggleCommand { get; private set; }
        public ICommand CvValue2Bin1ToggleCommand { get; private set; }
        public ICommand CvValue2Bin2ToggleCommand { get; private set; }
        public ICommand CvValue2Bin3ToggleCommand { get; private set; }
        public ICommand CvValue2Bin4ToggleCommand { get; private set; }
        public ICommand CvValue2Bin5ToggleCommand { get; private set; }
        public ICommand CvValue2Bin6ToggleCommand { get; private set; }
        public ICommand CvValue2Bin7ToggleCommand { get; private set; }

        public ICommand CvValue3Bin0ToggleCommand { get; private set; }
        public ICommand CvValue3Bin1ToggleCommand { get; private set; }
        public ICommand CvValue3Bin2ToggleCommand { get; private set; }
        public ICommand CvValue3Bin3ToggleCommand { get; private set; }
        public ICommand CvValue3Bin4ToggleCommand { get; private set; }
        public ICommand CvValue3Bin5ToggleCommand { get; private set; }
        public ICommand CvValue3Bin6ToggleCommand { get; private set; }
        public ICommand CvValue3Bin7ToggleCommand { get; private set; }

        public ICommand CvValue4Bin0ToggleCommand { get; private set; }
        public ICommand CvValue4Bin1ToggleCommand { get; private set; }
        public ICommand CvValue4Bin2ToggleCommand { get; private set; }
        public ICommand CvValue4Bin3ToggleCommand { get; private set; }
        public ICommand CvValue4Bin4ToggleCommand { get; private set; }
        public ICommand CvValue4Bin5ToggleCommand { get; private set; }
        public ICommand CvValue4Bin6ToggleCommand { get; private set; }
        public ICommand CvValue4Bin7ToggleCommand { get; private set; }

        /// <summary>
        /// Static colours for the bit properties: set bits use the first, cleared bits the second.
        /// </summary>
        public static Color CvValueBinColorTrue { get; } = Color.DarkGreen;
        public static Color CvValueBinColorFalse { get; } = Color.Red;
        public static Color CvValueBinColorDisabled { get; } = Color.DarkGray;

        /// <summary>
        /// Green when bit 0 of CvValue is set, e.g. CvValue 5 (binary 101) shows bits 0 and 2 as
        /// set.
        /// </summary>
        public Color CvValueBin0
        {
            get
            {
                if((CvValue & (1 << 0)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Clears bit 0 when set and sets it otherwise, through the CvValue setter so the decimal,
        /// hex and bit properties update; e.g. 5 becomes 4 and 4 becomes 5. The explicit
        /// notification afterwards repeats the one the setter raised.
        /// </summary>
        private void ExecuteCvValueBin0ToggleCommand()
        {
            if ((CvValue & (1 << 0)) > 0)
            {
                // The mask is the complement of the bit; ~(1 << 0) is the negative int -2, so
                // unchecked truncation is needed to get 0xFE.
                CvValue &= unchecked((byte)(~(1 << 0)));
            }
            else
            {
                // The constant shift fits in a byte, so the compound assignment compiles without a
                // cast.
                CvValue |= 1 << 0;
            }
            OnPropertyChanged("CvValueBin0");
        }

        /// <summary>
        /// Bit 1 of CvValue, e.g. 2 or 3 show it set.
        /// </summary>
        public Color CvValueBin1
        {
            get
            {
                if ((CvValue & (1 << 1)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 1; e.g. 3 becomes 1.
        /// </summary>
        private void ExecuteCvValueBin1ToggleCommand()
        {
            if ((CvValue & (1 << 1)) > 0)
            {
                CvValue &= unchecked((byte)(~(1 << 1)));
            }
            else
            {
                CvValue |= 1 << 1;
            }
            OnPropertyChanged("CvValueBin1");
        }

        /// <summary>
        /// Bit 2 of CvValue, e.g. 4 shows it set.
        /// </summary>
        public Color CvValueBin2
        {
            get
            {
                if ((CvValue & (1 << 2)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 2; e.g. 0 becomes 4.
        /// </summary>
        private void ExecuteCvValueBin2ToggleCommand()
        {
            if ((CvValue & (1 << 2)) > 0)
            {
                CvValue &= unchecked((byte)(~(1 << 2)));
            }
            else
            {
                CvValue |= 1 << 2;
            }
            OnPropertyChanged("CvValueBin2");
        }

        /// <summary>
        /// Bit 3 of CvValue, e.g. 8 shows it set.
        /// </summary>
        public Color CvValueBin3
        {
            get
            {
                if ((CvValue & (1 << 3)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 3; e.g. 8 becomes 0.
        /// </summary>
        private void ExecuteCvValueBin3ToggleCommand()
        {
            if ((CvValue & (1 << 3)) > 0)
            {
                CvValue &= unchecked((byte)(~(1 << 3)));
            }
            else
            {
                CvValue |= 1 << 3;
            }
            OnPropertyChanged("CvValueBin3");
        }

        /// <summary>
        /// Bit 4 of CvValue, e.g. 0x10 shows it set.
        /// </summary>
        public Color CvValueBin4
        {
            get
            {
                if ((CvValue & (1 << 4)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 4; e.g. 0x10 becomes 0.
        /// </summary>
        private void ExecuteCvValueBin4ToggleCommand()
        {
            if ((CvValue & (1 << 4)) > 0)
            {
                CvValue &= unchecked((byte)(~(1 << 4)));
            }
            else
            {
                CvValue |= 1 << 4;
            }
            OnPropertyChanged("CvValueBin4");
        }

        /// <summary>
        /// Bit 5 of CvValue, e.g. 0x20 shows it set.
        /// </summary>
        public Color CvValueBin5
        {
            get
            {
                if ((CvValue & (1 << 5)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 5; e.g. 0 becomes 0x20.
        /// </summary>
        private void ExecuteCvValueBin5ToggleCommand()
        {
            if ((CvValue & (1 << 5)) > 0)
            {
                CvValue &= unchecked((byte)(~(1 << 5)));
            }
            else
            {
                CvValue |= 1 << 5;
            }
            OnPropertyChanged("CvValueBin5");
        }

        /// <summary>
        /// Bit 6 of CvValue, e.g. 0x40 shows it set.
        /// </summary>
        public Color CvValueBin6
        {
            get
            {
                if ((CvValue & (1 << 6)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 6; e.g. 0x41 becomes 0x01.
        /// </summary>
        private void ExecuteCvValueBin6ToggleCommand()
        {
            if ((CvValue & (1 << 6)) > 0)
            {
                CvValue &= unchecked((byte)(~(1 << 6)));
            }
            else
            {
                CvValue |= 1 << 6;
            }
            OnPropertyChanged("CvValueBin6");
        }

        /// <summary>
        /// Bit 7 of CvValue, e.g. any value of 128 or more shows it set.
        /// </summary>
        public Color CvValueBin7
        {
            get
            {
                if ((CvValue & (1 << 7)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        private void ExecuteCvValueBin7ToggleCommand()
        {
            if ((CvValue & (1 << 7)) > 0)
            {
                // For bit 7, ~(1 << 7) is -129, which truncates to 0x7F; e.g. 0xFF becomes 0x7F.
                CvValue &= unchecked((byte)(~(1 << 7)));
            }
            else
            {
                // E.g. 0x00 becomes 0x80.
                CvValue |= 1 << 7;
            }
            OnPropertyChanged("CvValueBin7");
        }

        /// <summary>
        /// Same colour rule as CvValueBin0, applied to the second value byte.
        /// </summary>
        public Color CvValue2Bin0
        {
            get
            {
                if ((CvValue2 & (1 << 0)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Toggles bit 0 of CvValue2 through its setter; e.g. 0x10 becomes 0x11.
        /// </summary>
        private void ExecuteCvValue2Bin0ToggleCommand()
        {
            if ((CvValue2 & (1 << 0)) > 0)
            {
                CvValue2 &= unchecked((byte)(~(1 << 0)));
            }
            else
            {
                CvValue2 |= 1 << 0;
            }
            OnPropertyChanged("CvValue2Bin0");
        }

        public Color CvValue2Bin1
        {
            get
            {
                if ((CvValue2 & (1 << 1)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 1 of CvValue2.
        /// </summary>
        private void ExecuteCvValue2Bin1ToggleCommand()
        {
            if ((CvValue2 & (1 << 1)) > 0)
            {
                CvValue2 &= unchecked((byte)(~(1 << 1)));
            }
            else
            {
                CvValue2 |= 1 << 1;
            }
            OnPropertyChanged("CvValue2Bin1");
        }

        public Color CvValue2Bin2
        {
            get
            {
                if ((CvValue2 & (1 << 2)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 2 of CvValue2.
        /// </summary>
        private void ExecuteCvValue2Bin2ToggleCommand()
        {
            if ((CvValue2 & (1 << 2)) > 0)
            {
                CvValue2 &= unchecked((byte)(~(1 << 2)));
            }
            else
            {
                CvValue2 |= 1 << 2;
            }
            OnPropertyChanged("CvValue2Bin2");
        }

        public Color CvValue2Bin3
        {
            get
            {
                if ((CvValue2 & (1 << 3)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 3 of CvValue2.
        /// </summary>
        private void ExecuteCvValue2Bin3ToggleCommand()
        {
            if ((CvValue2 & (1 << 3)) > 0)
            {
                CvValue2 &= unchecked((byte)(~(1 << 3)));
            }
            else
            {
                CvValue2 |= 1 << 3;
            }
            OnPropertyChanged("CvValue2Bin3");
        }

        public Color CvValue2Bin4
        {
            get
            {
                if ((CvValue2 & (1 << 4)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 4 of CvValue2.
        /// </summary>
        private void ExecuteCvValue2Bin4ToggleCommand()
        {
            if ((CvValue2 & (1 << 4)) > 0)
            {
                CvValue2 &= unchecked((byte)(~(1 << 4)));
            }
            else
            {
                CvValue2 |= 1 << 4;
            }
            OnPropertyChanged("CvValue2Bin4");
        }

        public Color CvValue2Bin5
        {
            get
            {
                if ((CvValue2 & (1 << 5)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 5 of CvValue2.
        /// </summary>
        private void ExecuteCvValue2Bin5ToggleCommand()
        {
            if ((CvValue2 & (1 << 5)) > 0)
            {
                CvValue2 &= unchecked((byte)(~(1 << 5)));
            }
            else
            {
                CvValue2 |= 1 << 5;
            }
            OnPropertyChanged("CvValue2Bin5");
        }

        public Color CvValue2Bin6
        {
            get
            {
                if ((CvValue2 & (1 << 6)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 6 of CvValue2.
        /// </summary>
        private void ExecuteCvValue2Bin6ToggleCommand()
        {
            if ((CvValue2 & (1 << 6)) > 0)
            {
                CvValue2 &= unchecked((byte)(~(1 << 6)));
            }
            else
            {
                CvValue2 |= 1 << 6;
            }
            OnPropertyChanged("CvValue2Bin6");
        }

        public Color CvValue2Bin7
        {
            get
            {
                if ((CvValue2 & (1 << 7)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 7 of CvValue2; e.g. 0xFF becomes 0x7F.
        /// </summary>
        private void ExecuteCvValue2Bin7ToggleCommand()
        {
            if ((CvValue2 & (1 << 7)) > 0)
            {
                CvValue2 &= unchecked((byte)(~(1 << 7)));
            }
            else
            {
                CvValue2 |= 1 << 7;
            }
            OnPropertyChanged("CvValue2Bin7");
        }

        /// <summary>
        /// Same colour rule as CvValueBin0, applied to the third value byte.
        /// </summary>
        public Color CvValue3Bin0
        {
            get
            {
                if ((CvValue3 & (1 << 0)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Toggles bit 0 of CvValue3 through its setter; e.g. 0x02 becomes 0x03.
        /// </summary>
        private void ExecuteCvValue3Bin0ToggleCommand()
        {
            if ((CvValue3 & (1 << 0)) > 0)
            {
                CvValue3 &= unchecked((byte)(~(1 << 0)));
            }
            else
            {
                CvValue3 |= 1 << 0;
            }
            OnPropertyChanged("CvValue3Bin0");
        }

        public Color CvValue3Bin1
        {
            get
            {
                if ((CvValue3 & (1 << 1)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 1 of CvValue3.
        /// </summary>
        private void ExecuteCvValue3Bin1ToggleCommand()
        {
            if ((CvValue3 & (1 << 1)) > 0)
            {
                CvValue3 &= unchecked((byte)(~(1 << 1)));
            }
            else
            {
                CvValue3 |= 1 << 1;
            }
            OnPropertyChanged("CvValue3Bin1");
        }

        public Color CvValue3Bin2
        {
            get
            {
                if ((CvValue3 & (1 << 2)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 2 of CvValue3.
        /// </summary>
        private void ExecuteCvValue3Bin2ToggleCommand()
        {
            if ((CvValue3 & (1 << 2)) > 0)
            {
                CvValue3 &= unchecked((byte)(~(1 << 2)));
            }
            else
            {
                CvValue3 |= 1 << 2;
            }
            OnPropertyChanged("CvValue3Bin2");
        }

        public Color CvValue3Bin3
        {
            get
            {
                if ((CvValue3 & (1 << 3)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 3 of CvValue3.
        /// </summary>
        private void ExecuteCvValue3Bin3ToggleCommand()
        {
            if ((CvValue3 & (1 << 3)) > 0)
            {
                CvValue3 &= unchecked((byte)(~(1 << 3)));
            }
            else
            {
                CvValue3 |= 1 << 3;
            }
            OnPropertyChanged("CvValue3Bin3");
        }

        public Color CvValue3Bin4
        {
            get
            {
                if ((CvValue3 & (1 << 4)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 4 of CvValue3.
        /// </summary>
        private void ExecuteCvValue3Bin4ToggleCommand()
        {
            if ((CvValue3 & (1 << 4)) > 0)
            {
                CvValue3 &= unchecked((byte)(~(1 << 4)));
            }
            else
            {
                CvValue3 |= 1 << 4;
            }
            OnPropertyChanged("CvValue3Bin4");
        }

        public Color CvValue3Bin5
        {
            get
            {
                if ((CvValue3 & (1 << 5)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 5 of CvValue3.
        /// </summary>
        private void ExecuteCvValue3Bin5ToggleCommand()
        {
            if ((CvValue3 & (1 << 5)) > 0)
            {
                CvValue3 &= unchecked((byte)(~(1 << 5)));
            }
            else
            {
                CvValue3 |= 1 << 5;
            }
            OnPropertyChanged("CvValue3Bin5");
        }

        public Color CvValue3Bin6
        {
            get
            {
                if ((CvValue3 & (1 << 6)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 6 of CvValue3.
        /// </summary>
        private void ExecuteCvValue3Bin6ToggleCommand()
        {
            if ((CvValue3 & (1 << 6)) > 0)
            {
                CvValue3 &= unchecked((byte)(~(1 << 6)));
            }
            else
            {
                CvValue3 |= 1 << 6;
            }
            OnPropertyChanged("CvValue3Bin6");
        }

        public Color CvValue3Bin7
        {
            get
            {
                if ((CvValue3 & (1 << 7)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 7 of CvValue3; e.g. 0x01 becomes 0x81.
        /// </summary>
        private void ExecuteCvValue3Bin7ToggleCommand()
        {
            if ((CvValue3 & (1 << 7)) > 0)
            {
                CvValue3 &= unchecked((byte)(~(1 << 7)));
            }
            else
            {
                CvValue3 |= 1 << 7;
            }
            OnPropertyChanged("CvValue3Bin7");
        }

        /// <summary>
        /// Same colour rule as CvValueBin0, applied to the fourth value byte.
        /// </summary>
        public Color CvValue4Bin0
        {
            get
            {
                if ((CvValue4 & (1 << 0)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Toggles bit 0 of CvValue4 through its setter; e.g. 0x00 becomes 0x01.
        /// </summary>
        private void ExecuteCvValue4Bin0ToggleCommand()
        {
            if ((CvValue4 & (1 << 0)) > 0)
            {
                CvValue4 &= unchecked((byte)(~(1 << 0)));
            }
            else
            {
                CvValue4 |= 1 << 0;
            }
            OnPropertyChanged("CvValue4Bin0");
        }

        public Color CvValue4Bin1
        {
            get
            {
                if ((CvValue4 & (1 << 1)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 1 of CvValue4.
        /// </summary>
        private void ExecuteCvValue4Bin1ToggleCommand()
        {
            if ((CvValue4 & (1 << 1)) > 0)
            {
                CvValue4 &= unchecked((byte)(~(1 << 1)));
            }
            else
            {
                CvValue4 |= 1 << 1;
            }
            OnPropertyChanged("CvValue4Bin1");
        }

        public Color CvValue4Bin2
        {
            get
            {
                if ((CvValue4 & (1 << 2)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 2 of CvValue4.
        /// </summary>
        private void ExecuteCvValue4Bin2ToggleCommand()
        {
            if ((CvValue4 & (1 << 2)) > 0)
            {
                CvValue4 &= unchecked((byte)(~(1 << 2)));
            }
            else
            {
                CvValue4 |= 1 << 2;
            }
            OnPropertyChanged("CvValue4Bin2");
        }

        public Color CvValue4Bin3
        {
            get
            {
                if ((CvValue4 & (1 << 3)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 3 of CvValue4.
        /// </summary>
        private void ExecuteCvValue4Bin3ToggleCommand()
        {
            if ((CvValue4 & (1 << 3)) > 0)
            {
                CvValue4 &= unchecked((byte)(~(1 << 3)));
            }
            else
            {
                CvValue4 |= 1 << 3;
            }
            OnPropertyChanged("CvValue4Bin3");
        }

        public Color CvValue4Bin4
        {
            get
            {
                if ((CvValue4 & (1 << 4)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 4 of CvValue4.
        /// </summary>
        private void ExecuteCvValue4Bin4ToggleCommand()
        {
            if ((CvValue4 & (1 << 4)) > 0)
            {
                CvValue4 &= unchecked((byte)(~(1 << 4)));
            }
            else
            {
                CvValue4 |= 1 << 4;
            }
            OnPropertyChanged("CvValue4Bin4");
        }

        public Color CvValue4Bin5
        {
            get
            {
                if ((CvValue4 & (1 << 5)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 5 of CvValue4.
        /// </summary>
        private void ExecuteCvValue4Bin5ToggleCommand()
        {
            if ((CvValue4 & (1 << 5)) > 0)
            {
                CvValue4 &= unchecked((byte)(~(1 << 5)));
            }
            else
            {
                CvValue4 |= 1 << 5;
            }
            OnPropertyChanged("CvValue4Bin5");
        }

        public Color CvValue4Bin6
        {
            get
            {
                if ((CvValue4 & (1 << 6)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 6 of CvValue4.
        /// </summary>
        private void ExecuteCvValue4Bin6ToggleCommand()
        {
            if ((CvValue4 & (1 << 6)) > 0)
            {
                CvValue4 &= unchecked((byte)(~(1 << 6)));
            }
            else
            {
                CvValue4 |= 1 << 6;
            }
            OnPropertyChanged("CvValue4Bin6");
        }

        public Color CvValue4Bin7
        {
            get
            {
                if ((CvValue4 & (1 << 7)) > 0)
                {
                    return CvValueBinColorTrue;
                }
                return CvValueBinColorFalse;
            }
        }
        /// <summary>
        /// Same toggle for bit 7 of CvValue4; e.g. 0x80 becomes 0x00.
        /// </summary>
        private void ExecuteCvValue4Bin7ToggleCommand()
        {
            if ((CvValue4 & (1 << 7)) > 0)
            {
                CvValue4 &= unchecked((byte)(~(1 << 7)));
            }
            else
            {
                CvValue4 |= 1 << 7;
            }
            OnPropertyChanged("CvValue4Bin7");
        }
        #endregion



        /// <summary>
        /// The four programming methods, each exposed through one flag property. Ack is zero, so it
        /// is the default value of programingMethod.
        /// </summary>
        private enum eProgramingMethod
        {
            Ack = 0x00,
            RailCom = 0x01,
            Managed = 0x02,
            XPOM = 0x03
        }
    }
}
