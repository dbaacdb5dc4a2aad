/*
 * Builds the left-hand menu for one device or project object and opens its first page. The
 * constructor stores the object, then assigns the menu id. The Menu setter does the work: it
 * clears the list and picks a case by id. That case tests which interfaces and flags the object
 * has and adds a LeftMenuItem for each page it supports. Many items get handlers that keep their
 * titles in step with the name or description they show. After the list is built, the first
 * navigable item is opened as CurrentPage when no page is showing. RefreshMenu and the
 * connector-change handler rebuild the menu by assigning the same id again.
 */
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using PriteDor.Enums;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.Models;
using PriteDor.Models.Implementions;
using PriteDor.ViewModels.AnalogConfiguration;
using PriteDor.ViewModels.Throttle;
using PriteDor.Views;
using PriteDor.Views.AnalogConfiguration;
using PriteDor.Views.AutomaticMode;
using PriteDor.Views.CV;
using PriteDor.Views.Debugger;
using PriteDor.Views.Engine;
using PriteDor.Views.Equipment;
using PriteDor.Views.FunctionKeys;
using PriteDor.Views.FunctionMapping;
using PriteDor.Views.Information;
using PriteDor.Views.Intellimatic;
using PriteDor.Views.ManagedObjects;
using PriteDor.Views.DrateViaMeasureCar;
using PriteDor.Views.Sound;
using PriteDor.Views.Throttle;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using BrilaTor.Models.CommandStations.Esu;
using PriteDor.Views.CV;
using PriteDor.Views.Debugger;
using DrateViaBox = PriteDor.Models.Implementions.DrateViaBox;
using Log = PriteDor.Views.Debugger.Log;

namespace PriteDor.ViewModels
{
    /// <summary>
    /// Menu based view model class
    /// </summary>
    public class MasterViewModel : BaseViewModel
    {
        /// <summary>
        /// Left menu collection
        /// </summary>
        public ObservableCollection<ILeftMenuItem> LeftMenuItems { get; private set; } = new ObservableCollection<ILeftMenuItem>();

        /// <summary>
        /// The current object for menu a selection
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// Backing field written by the HasSearchBar setter through SetProperty.
        /// </summary>
        private bool hasSearchBar = false;
        /// <summary>
        /// Selection or search mode
        /// </summary>
        public bool HasSearchBar { get { return (false); } set { SetProperty(ref hasSearchBar, value); } }

        /// <summary>
        /// Starts as an empty string, so readers of SearchTerm never get null before the first
        /// assignment.
        /// </summary>
        private string searchTerm = string.Empty; 
        /// <summary>
        /// Current SearchTerm
        /// </summary>
        public string SearchTerm { get { return (searchTerm); } set { SetProperty(ref searchTerm, value); } } 


        /// <summary>
        /// Starts true, so a search result counts as hidden until the setter changes it. The setter
        /// also raises a change for SearchResultVisible, which is computed as its negation and has
        /// no field of its own, so bindings to both properties update together.
        /// </summary>
        private bool searchResultNotVisible = true;
        /// <summary>
        /// SearchResult is not visible
        /// </summary>
        public bool SearchResultNotVisible { get { return (searchResultNotVisible); } set { SetProperty(ref searchResultNotVisible, value); OnPropertyChanged("SearchResultVisible"); } } 
  
        /// <summary>
        /// SearchResult is visible
        /// </summary>
        public bool SearchResultVisible { get { return (!SearchResultNotVisible); } }  

        /// <summary>
        /// Holds the last menu id that was built. It is written only at the end of the setter,
        /// after the item list is complete.
        /// </summary>
        private string menu = string.Empty; 
        /// <summary>
        /// Menu ID
        /// </summary>
        public string Menu { 
            // Every assignment rebuilds the whole menu, even when the value is unchanged.
            // RefreshMenu depends on this.
            get { return (menu); } 
            // The steps run in a fixed order. The connector handler is removed, the list is
            // cleared, the page view is logged, the case for the id fills the list, the id is
            // stored, and finally a first page may be opened. Moving the store or the auto-open
            // before the switch would expose a half-built or empty list.
            set {       
                // Remove the connector-list handler before rebuilding. Only the "equipment" case
                // subscribes it again, so it is never attached twice and no other menu reacts to
                // connector changes.
                if (CurrentObject is INotifyPropertyChanged)
                    (CurrentObject as INotifyPropertyChanged).PropertyChanged -= MasterViewModel_Connectors_PropertyChanged;

                // The list is rebuilt from scratch, so items and their title handlers from the
                // previous menu no longer appear in it.
                LeftMenuItems.Clear(); 
                // A telemetry entry with the menu id is recorded on every assignment, so
                // RefreshMenu and connector-triggered rebuilds log it again as well.
                BrilaTor.Models.DataStore.Telemetry.CreateEntry("app.page", new Dictionary<string, string>() { { "page", "leftmenu" }, { "menu", value } });

                // The id is matched as an exact, case-sensitive string. An id with no case reaches
                // default, which leaves the list empty and the Title unchanged.
                switch (value)
                {
                    // The full throttle menu lists the locomotive or car throttle first, then the
                    // tester, simulation, analog, SUSI, decoder, signal tower and direct CV
                    // entries. Each entry appears only when its interface or flag allows it, and
                    // the auto-open picks the first of them that is present.
                    case "throttle":
                        Title = Translation.GetTranslation("title.throttle");

                        // Only command stations get a locomotive throttle entry. Tester,
                        // simulation and analog entries below do not depend on this test.
                        if (CurrentObject is ICommandStation)
                        {
                            // When managed cars exist, the car list page takes the place of the
                            // single locomotive throttle. Both use the "throttleLocomotive" key,
                            // so exactly one such entry is shown.
                            bool hasManagedCars = false;

                            // The cast is safe here because the is-test on the left runs first. &&
                            // stops before HasManagedCars is read on an object that lacks the
                            // interface.
                            if (CurrentObject is IManagedCars && (CurrentObject as IManagedCars).HasManagedCars)
                            {
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleLocomotive", Destination = typeof(ThrottleCarsPage), Parameters = new object[] { CurrentObject } });
                                hasManagedCars = true;
                            }

                            // A command station without IManagedCars also lands here, because
                            // hasManagedCars stays false. It therefore gets the single locomotive
                            // throttle.
                            if (!hasManagedCars)
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleLocomotive", Destination = typeof(ThrottleLocomotivePage), Parameters = new object[] { CurrentObject } });
                        }

                        // The tester entry needs both the interface and HasTester to be true.
                        // Implementing ITester alone is not enough.
                        if (CurrentObject is ITester && (CurrentObject as ITester).HasTester)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleSmartTester", Destination = typeof(TesterPage), Parameters = new object[] { CurrentObject } });

                        if (CurrentObject is ISimulation && (CurrentObject as ISimulation).HasSimulation)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleSimulation", Destination = typeof(SimulationPage), Parameters = new object[] { CurrentObject } });

                        // Any object with IAnalogTrack gets the direct-current throttle. No
                        // further flag is checked.
                        if (CurrentObject is IAnalogTrack)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleDirectCurrent", Destination = typeof(ThrottleAnalogPage), Parameters = new object[] { CurrentObject } });

                        // ISusi is written with its full namespace because both the CommandStation
                        // and the Project.Protocol namespaces are imported and each has an ISusi.
                        // This one is the command-station type, and its entry shows only in Expert
                        // mode.
                        if (CurrentObject is Interfaces.CommandStation.ISusi && Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleSusi", Destination = typeof(ThrottleSusiPage), Parameters = new object[] { CurrentObject } });

                        // Decoder details are offered only when the station drives a single
                        // locomotive directly, not through managed cars.
                        if (CurrentObject is ICommandStation && CurrentObject is IManagedCars && !(CurrentObject as IManagedCars).HasManagedCars)
                        {
                            // The view model is created while the menu is built, not when the page
                            // opens, so each rebuild makes a new one. The page receives this view
                            // model as its parameter instead of the device object.
                            DecoderdetailsViewModel viewModel = new DecoderdetailsViewModel(CurrentObject);
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "decoderInformation", Destination = typeof(DecoderdetailsPage), Parameters = new object[] { viewModel } });
                        }

                        // Every command station gets a signal tower entry. It is added after the
                        // throttle and decoder entries, so it is never the page opened
                        // automatically when a throttle entry exists.
                        if (CurrentObject is ICommandStation)
                        {
                            // The second parameter, false, is passed to the SignalTowerPage
                            // constructor, which must accept (object, bool).
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleSignalTower", Destination = typeof(SignalTowerPage), Parameters = new object[] { CurrentObject, false } });

                            // This adds the direct CV page inside the throttle menu, but only for
                            // command stations that also implement IConfigurationVariable.
                            if (CurrentObject is IConfigurationVariable)
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "cvDirect", Destination = typeof(ConfigurationVariablePage), Parameters = new object[] { CurrentObject } });
                        }

                        break;

                    // The compact throttle menu is the same idea in a shorter form. It has no
                    // signal tower or direct CV entries, it lists simulation before tester, and it
                    // shows decoder information only in Expert mode.
                    case "throttle_compact":
                        Title = Translation.GetTranslation("title.throttle");

                        if (CurrentObject is ICommandStation)
                        {
                            // This flag has the same role as hasManagedCars in the full throttle
                            // menu: only one throttleLocomotive entry is added.
                            bool hasManagedObject = false;

                            if (CurrentObject is IManagedCars && (CurrentObject as IManagedCars).HasManagedCars)
                            {
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleLocomotive", Destination = typeof(ThrottleCarsPage), Parameters = new object[] { CurrentObject } });
                                hasManagedObject = true;
                            }

                            if (!hasManagedObject)
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleLocomotive", Destination = typeof(ThrottleLocomotivePage), Parameters = new object[] { CurrentObject, false, false } });
                        }

                        // In the compact menu the simulation entry comes before the tester, while
                        // the full throttle menu uses the opposite order.
                        if (CurrentObject is ISimulation && (CurrentObject as ISimulation).HasSimulation)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleSimulation", Destination = typeof(SimulationPage), Parameters = new object[] { CurrentObject } });

                        if (CurrentObject is ITester && (CurrentObject as ITester).HasTester)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleSmartTester", Destination = typeof(Views.Throttle.TesterPage), Parameters = new object[] { CurrentObject, false, false } });

                        if (CurrentObject is IAnalogTrack)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleDirectCurrent", Destination = typeof(ThrottleAnalogPage), Parameters = new object[] { CurrentObject } });

                        if (CurrentObject is Interfaces.CommandStation.ISusi && Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "throttleSusi", Destination = typeof(ThrottleSusiPage), Parameters = new object[] { CurrentObject } });

                        // This repeats the decoder-information condition from the full throttle
                        // menu and also requires Expert mode.
                        if (Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert && CurrentObject is ICommandStation && CurrentObject is IManagedCars && !(CurrentObject as IManagedCars).HasManagedCars)
                        {
                            DecoderdetailsViewModel viewModel = new DecoderdetailsViewModel(CurrentObject);
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "decoderInformation", Destination = typeof(DecoderdetailsPage), Parameters = new object[] { viewModel } });
                        }

                        break;

                    // The information menu starts with decoder details and name, then protocol,
                    // symbol, address, error log and WiFi. Expert mode adds SUSI protocol, power
                    // management and reset.
                    case "information":
                        Title = Translation.GetTranslation("title.information");

                        // IDecoderDetail and DecoderDetailPage are separate types from
                        // IDecoderDetails and DecoderdetailsPage used elsewhere. This page
                        // receives the object itself, not a view model.
                        if (CurrentObject is IDecoderDetail && (CurrentObject as IDecoderDetail).HasDecoderDetail)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "decoderInformation", Destination = typeof(DecoderDetailPage), Parameters = new object[] { CurrentObject } });

                        // Any object with IProjectInformation gets the name page. No flag is
                        // checked.
                        if (CurrentObject is IProjectInformation)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "locomotiveName", Destination = typeof(NamePage), Parameters = new object[] { CurrentObject } });

                        // These flags collect the result of several protocol checks, so the symbol
                        // and address pages are each added at most once.
                        bool hasSymbol = false;
                        // Address starts false. If the object has no RailCom, mfx or DCC flag set,
                        // no address page is listed.
                        bool hasAddress = false;

                        // RailCom and mfx both provide a symbol and an address. DCC alone provides
                        // only an address.
                        if (CurrentObject is IRailcom && (CurrentObject as IRailcom).HasRailcom) { hasSymbol = true; hasAddress = true; }
                        // Checking mfx after RailCom has no effect on order, because both only set
                        // flags. The pages are added later in a fixed order: protocol, symbol,
                        // address.
                        if (CurrentObject is IMfx && (CurrentObject as IMfx).HasMfx) { hasSymbol = true; hasAddress = true; }
                        // DCC sets only hasAddress, so a DCC-only object gets an address page but
                        // no symbol page.
                        if (CurrentObject is IDcc && (CurrentObject as IDcc).HasDcc) { hasAddress = true; }

                        // The protocol configuration page opens with the All view, so every
                        // protocol section is shown. Its entry is placed before the symbol and
                        // address pages.
                        if (CurrentObject is IProtocolConfiguration)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "commandStationTrackPower", Destination = typeof(CommandStationProtocolConfigurationPage), Parameters = new object[] { CurrentObject, ViewModels.Information.CommandStationProtocolConfigurationViewModel.eConfigurationView.All } });

                        if (hasSymbol)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "locomotiveSymbol", Destination = typeof(SymbolPage), Parameters = new object[] { CurrentObject } });

                        if (hasAddress)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "locomotiveAddress", Destination = typeof(AddressPage), Parameters = new object[] { CurrentObject } });

                        // Every IErrorLog object gets the error log entry. No flag is checked.
                        if (CurrentObject is IErrorLog)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "errorLog", Destination = typeof(ErrorPage), Parameters = new object[] { CurrentObject } });

                        // WiFi configuration needs both the interface and HasWiFiConfiguration to
                        // be true.
                        if (CurrentObject is IWiFiConfiguration && (CurrentObject as IWiFiConfiguration).HasWiFiConfiguration)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "configurationWiFi", Destination = typeof(WiFiConfigurationPage), Parameters = new object[] { CurrentObject } });

                        // Everything in this block appears only in Expert mode. A user in another
                        // interface mode sees the information menu without these entries.
                        if (Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                        {
                            // This ISusi is the Project.Protocol type, written with its full
                            // namespace to tell it apart from the command-station ISusi.
                            if (CurrentObject is Interfaces.Project.Protocol.ISusi && (CurrentObject as Interfaces.Project.Protocol.ISusi).HasSusiProtocol)
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "susiProtocol", Destination = typeof(SusiProtocolPage), Parameters = new object[] { CurrentObject } });

                            // An XP5_1 decoder is cast to IPowerManagement. It has to implement
                            // that interface for this check to run.
                            if (CurrentObject is DrateViaDecoder4_1G || (CurrentObject is DrateViaDecoderXP5_1 && (CurrentObject as IPowerManagement).HasPowerBatteryChargingEnabled))
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "powerManagement", Destination = typeof(PowerManagementPage), Parameters = new object[] { CurrentObject } });

                            // If an IReset object can do neither kind of reset, no reset entry is
                            // added.
                            if (CurrentObject is IReset)
                            {
                                // Both reset levels lead to the same page. The advanced check
                                // comes first, so an object that supports both still adds only one
                                // entry.
                                if ((CurrentObject as IReset).CanResetAdvancedSettings)
                                    LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "decoderReset", Destination = typeof(DecoderResetPage), Parameters = new object[] { CurrentObject } });
                                else if ((CurrentObject as IReset).CanResetBasicSettings)
                                    LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "decoderReset", Destination = typeof(DecoderResetPage), Parameters = new object[] { CurrentObject } });
                            }
                        }

                        break;

                    // The analog menu shows DC and AC protocol pages, function keys, connectors,
                    // voltage and motor theory. Each entry appears only when the object reports
                    // support for it.
                    case "analog":
                        Title = Translation.GetTranslation("title.analogConfiguration");

                        // Both protocol entries lead to AnalogProtocolsPage. They differ only in
                        // the eShowParameter value, which the page constructor receives as its
                        // second argument.
                        if (CurrentObject is IDirectCurrent)
                        {
                            if ((CurrentObject as IDirectCurrent).HasDirectCurrent)
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "protocolDirectCurrent", Destination = typeof(AnalogProtocolsPage), Parameters = new object[] { CurrentObject, AnalogProtocolsViewModel.eShowParameter.DirectCurrent } });

                            if ((CurrentObject as IDirectCurrent).HasAlternatingCurrent)
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "protocolAlternatingCurrent", Destination = typeof(AnalogProtocolsPage), Parameters = new object[] { CurrentObject, AnalogProtocolsViewModel.eShowParameter.AlternatingCurrent } });
                        }

                        // If the object has no function keys, or none can be enabled on direct
                        // current, the loop adds nothing and the entry is absent.
                        if (CurrentObject is IFunctionKeys)
                        {
                            // One entry is enough. The loop stops at the first function key that
                            // can be enabled on direct current.
                            foreach (IFunctionKey function in (CurrentObject as IFunctionKeys).GetFunctionKeys())
                            {
                                if (function.CanEnabledAtDirectCurrent)
                                {
                                    LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "analogFunctionKeys", Destination = typeof(AnalogFunctionKeysPage), Parameters = new object[] { CurrentObject } });
                                    break;
                                }
                            }
                        }

                        // As with function keys, connectors that cannot be enabled on direct
                        // current never cause an entry.
                        if (CurrentObject is IConnectors)
                        {
                            // As with function keys, a single connector that works on direct
                            // current is enough to show the connectors page.
                            foreach (IConnector connector in (CurrentObject as IConnectors).GetConnectors())
                            {
                                if (connector.CanEnabledAtDirectCurrent)
                                {
                                    LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "analogConnectors", Destination = typeof(AnalogConnectorsPage), Parameters = new object[] { CurrentObject } });
                                    break;
                                }
                            }
                        }

                        // The voltage page needs HasEngineDirectCurrent. The interface alone is
                        // not enough.
                        if (CurrentObject is IEngineDirectCurrent && (CurrentObject as IEngineDirectCurrent).HasEngineDirectCurrent)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "analogVoltage", Destination = typeof(AnalogVoltagePage), Parameters = new object[] { CurrentObject } });

                        // The motor theory page depends on HasMotorControlTheoryAnalog from
                        // IAnalog.
                        if (CurrentObject is IAnalog && (CurrentObject as IAnalog).HasMotorControlTheoryAnalog)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "analogMotorTheory", Destination = typeof(AnalogMotorTheoryPage), Parameters = new object[] { CurrentObject } });

                        break;

                    // The equipment menu starts with a general page and a separator. Then it adds
                    // one entry per matching connector, the input connector when it is used as an
                    // output, and the train bus page.
                    case "equipment":
                        Title = Translation.GetTranslation("title.equipment");

                        // The general page is always added first, so it is the page opened
                        // automatically for this menu. The separator after it is skipped.
                        LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "equipmentGeneral", Destination = typeof(EquipmentGeneralPage), Parameters = new object[] { CurrentObject } });

                        LeftMenuItems.Add(new LeftMenuSeparator());

                        // Without IConnectors the menu holds only the general page, the separator
                        // and perhaps the train bus entry. In that case no connector handler is
                        // subscribed.
                        if (CurrentObject is IConnectors)
                        {
                            // The filter holds boxed enum values of two types, so it is an object
                            // array and not a typed enum array.
                            object[] filterConnectorsWithEquipment;

                            // With a separate logical configuration, the filter adds the logical
                            // _P2 outputs and leaves out the Extended AUX/IO connectors. Without
                            // it, the filter uses the Extended connectors instead.
                            if ((CurrentObject as IConnectors).HasConnectorsLogicalSeparateConfiguration)
                            {
                                // Membership is all that counts here. The entries appear in the
                                // order GetConnectors returns them, not in the order of this
                                // array.
                                filterConnectorsWithEquipment = new object[]
                                {
                                    BrilaTor.Enums.eConnectorPhysical.AUX0_FRONT, BrilaTor.Enums.eConnectorPhysical.AUX0_REAR, BrilaTor.Enums.eConnectorPhysical.AUX1, BrilaTor.Enums.eConnectorPhysical.AUX2,
                                    BrilaTor.Enums.eConnectorPhysical.AUX3, BrilaTor.Enums.eConnectorPhysical.AUX4, BrilaTor.Enums.eConnectorPhysical.AUX5, BrilaTor.Enums.eConnectorPhysical.AUX6,
                                    BrilaTor.Enums.eConnectorPhysical.AUX7, BrilaTor.Enums.eConnectorPhysical.AUX8, BrilaTor.Enums.eConnectorPhysical.AUX9, BrilaTor.Enums.eConnectorPhysical.AUX10,
                                    BrilaTor.Enums.eConnectorLogical.AUX0_P2, BrilaTor.Enums.eConnectorLogical.AUX0_FRONT_P2, BrilaTor.Enums.eConnectorLogical.AUX0_REAR_P2, BrilaTor.Enums.eConnectorLogical.AUX1_P2,
                                    BrilaTor.Enums.eConnectorLogical.AUX2_P2, BrilaTor.Enums.eConnectorLogical.AUX3_P2, BrilaTor.Enums.eConnectorLogical.AUX4_P2, BrilaTor.Enums.eConnectorLogical.AUX5_P2,
                                    BrilaTor.Enums.eConnectorLogical.AUX6_P2, BrilaTor.Enums.eConnectorLogical.AUX7_P2, BrilaTor.Enums.eConnectorLogical.AUX8_P2, BrilaTor.Enums.eConnectorLogical.AUX9_P2,
                                    BrilaTor.Enums.eConnectorLogical.AUX10_P2, 
                                    BrilaTor.Enums.eConnectorPhysical.LocoA1, BrilaTor.Enums.eConnectorPhysical.LocoA2, BrilaTor.Enums.eConnectorPhysical.LocoA3, BrilaTor.Enums.eConnectorPhysical.LocoA4,
                                    BrilaTor.Enums.eConnectorPhysical.LocoA5, BrilaTor.Enums.eConnectorPhysical.LocoA6, BrilaTor.Enums.eConnectorPhysical.LocoA7,
                                    BrilaTor.Enums.eConnectorPhysical.TrainBusA1, BrilaTor.Enums.eConnectorPhysical.TrainBusA2, BrilaTor.Enums.eConnectorPhysical.TrainBusA3, BrilaTor.Enums.eConnectorPhysical.TrainBusA4, BrilaTor.Enums.eConnectorPhysical.TrainBusA5,
                                    BrilaTor.Enums.eConnectorPhysical.TrainBusA6, BrilaTor.Enums.eConnectorPhysical.TrainBusA7, BrilaTor.Enums.eConnectorPhysical.TrainBusA8, BrilaTor.Enums.eConnectorPhysical.TrainBusA9, BrilaTor.Enums.eConnectorPhysical.TrainBusA10,
                                    BrilaTor.Enums.eConnectorPhysical.TrainBusA12, BrilaTor.Enums.eConnectorPhysical.TrainBusA13
                                };
                            }
                            else
                            {
                                // This filter lists the Extended AUX and IO connectors and no
                                // logical _P2 values.
                                filterConnectorsWithEquipment = new object[]
                                {
                                    BrilaTor.Enums.eConnectorPhysical.AUX0_FRONT, BrilaTor.Enums.eConnectorPhysical.AUX0_REAR, BrilaTor.Enums.eConnectorPhysical.AUX1, BrilaTor.Enums.eConnectorPhysical.AUX2,
                                    BrilaTor.Enums.eConnectorPhysical.AUX3, BrilaTor.Enums.eConnectorPhysical.AUX4, BrilaTor.Enums.eConnectorPhysical.AUX5, BrilaTor.Enums.eConnectorPhysical.AUX6,
                                    BrilaTor.Enums.eConnectorPhysical.AUX7, BrilaTor.Enums.eConnectorPhysical.AUX8, BrilaTor.Enums.eConnectorPhysical.AUX9, BrilaTor.Enums.eConnectorPhysical.AUX10,
                                    BrilaTor.Enums.eConnectorPhysical.LocoA1, BrilaTor.Enums.eConnectorPhysical.LocoA2, BrilaTor.Enums.eConnectorPhysical.LocoA3, BrilaTor.Enums.eConnectorPhysical.LocoA4,
                                    BrilaTor.Enums.eConnectorPhysical.LocoA5, BrilaTor.Enums.eConnectorPhysical.LocoA6, BrilaTor.Enums.eConnectorPhysical.LocoA7,
                                    BrilaTor.Enums.eConnectorPhysical.ExtendedAUX1, BrilaTor.Enums.eConnectorPhysical.ExtendedAUX2, BrilaTor.Enums.eConnectorPhysical.ExtendedAUX3, BrilaTor.Enums.eConnectorPhysical.ExtendedAUX4,
                                    BrilaTor.Enums.eConnectorPhysical.ExtendedAUX5, BrilaTor.Enums.eConnectorPhysical.ExtendedIO1, BrilaTor.Enums.eConnectorPhysical.ExtendedIO2,
                                    BrilaTor.Enums.eConnectorPhysical.TrainBusA1, BrilaTor.Enums.eConnectorPhysical.TrainBusA2, BrilaTor.Enums.eConnectorPhysical.TrainBusA3, BrilaTor.Enums.eConnectorPhysical.TrainBusA4, BrilaTor.Enums.eConnectorPhysical.TrainBusA5,
                                    BrilaTor.Enums.eConnectorPhysical.TrainBusA6, BrilaTor.Enums.eConnectorPhysical.TrainBusA7, BrilaTor.Enums.eConnectorPhysical.TrainBusA8, BrilaTor.Enums.eConnectorPhysical.TrainBusA9, BrilaTor.Enums.eConnectorPhysical.TrainBusA10,
                                    BrilaTor.Enums.eConnectorPhysical.TrainBusA12, BrilaTor.Enums.eConnectorPhysical.TrainBusA13
                                };
                            }

                            // Each connector that passes the filter gets one entry and one title
                            // handler.
                            foreach (IConnector connector in (CurrentObject as IConnectors).GetConnectors())
                            {
                                // Array.IndexOf compares with Equals. A name matches only if both
                                // its enum type and its value are in the filter, so a physical and
                                // a logical value with the same number are not confused.
                                // Connectors with an empty NameString are left out.
                                if (!string.IsNullOrEmpty(connector.NameString) && Array.IndexOf(filterConnectorsWithEquipment, connector.Name) > -1)
                                {
                                    // The title cuts descriptions longer than 10 characters to
                                    // their first 8 plus " (...)". For example, AUX1 with the
                                    // description "Headlight front" (15 characters) shows as
                                    // "AUX1: Headligh (...)". A 10-character description is shown
                                    // in full, and an empty one leaves just the name.
                                    LeftMenuItem leftMenuItem = new LeftMenuItem()
                                    {
                                        Title = string.IsNullOrEmpty(connector.Description) ? connector.NameString : (string.Format("{0}: {1}", connector.NameString, connector.Description.Length > 10 ? connector.Description.Substring(0, 8) + " (...)" : connector.Description)),
                                        Destination = typeof(ConnectorPage),
                                        Parameters = new object[] { CurrentObject, connector.Name }
                                    };

                                    // This keeps the menu title in step when the description is
                                    // edited on the connector page. Each handler closes over its
                                    // own connector and its own item.
                                    connector.PropertyChanged += delegate (object sender, System.ComponentModel.PropertyChangedEventArgs e) {
                                        // The handler rebuilds the title with the same truncation
                                        // rule as the initializer, so the two title expressions
                                        // have to be kept identical.
                                        if (e.PropertyName.Equals("Description"))
                                            leftMenuItem.Title = string.IsNullOrEmpty(connector.Description) ? connector.NameString : (string.Format("{0}: {1}", connector.NameString, connector.Description.Length > 10 ? connector.Description.Substring(0, 8) + " (...)" : connector.Description));
                                    };

                                    // Items are added as they are found, so they follow the
                                    // connector order reported by the device.
                                    LeftMenuItems.Add(leftMenuItem);
                                }
                            }

                            // Input connector 1 gets an equipment entry only when it is configured
                            // to be used as an output.
                            if ((CurrentObject as IConnectors).GetInputConnector1() != null)
                            {
                                // The getter is called a second time here. The item uses the
                                // connector it returns.
                                IConnector connector = (CurrentObject as IConnectors).GetInputConnector1();

                                // The comparison is ordinal and case-sensitive. Only the exact
                                // value "output" adds the entry.
                                if (connector.ConnectorInputUsing.Equals("output"))
                                {
                                    // Its title and handler follow the same truncation rule as the
                                    // filtered connectors above.
                                    LeftMenuItem leftMenuItem = new LeftMenuItem()
                                    {
                                        Title = string.IsNullOrEmpty(connector.Description) ? connector.NameString : (string.Format("{0}: {1}", connector.NameString, connector.Description.Length > 10 ? connector.Description.Substring(0, 8) + " (...)" : connector.Description)),
                                        Destination = typeof(ConnectorPage),
                                        Parameters = new object[] { CurrentObject, connector.Name }
                                    };

                                    // The handler captures this connector and this item, so later
                                    // description edits update only this entry's title.
                                    connector.PropertyChanged += delegate (object sender, System.ComponentModel.PropertyChangedEventArgs e) {
                                        if (e.PropertyName.Equals("Description"))
                                            leftMenuItem.Title = string.IsNullOrEmpty(connector.Description) ? connector.NameString : (string.Format("{0}: {1}", connector.NameString, connector.Description.Length > 10 ? connector.Description.Substring(0, 8) + " (...)" : connector.Description));
                                    };

                                    // The input connector entry comes after all the filtered
                                    // connectors.
                                    LeftMenuItems.Add(leftMenuItem);
                                }
                            }

                            // Subscribe so that a change to the connector list rebuilds this menu.
                            // The setter removes this handler on the next rebuild.
                            if(CurrentObject is INotifyPropertyChanged)
                                (CurrentObject as INotifyPropertyChanged).PropertyChanged += MasterViewModel_Connectors_PropertyChanged;
                        }

                        // The train bus entry is added whether or not the object has connectors,
                        // as long as HasTrainBus is true.
                        if (CurrentObject is ITrainBusMapping && (CurrentObject as ITrainBusMapping).HasTrainBus)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "equipmentTrainBus", Destination = typeof(TrainBusPage), Parameters = new object[] { CurrentObject } });

                        break;

                    // The motor control menu lists speed, control theory (Expert mode only), speed
                    // factor, brake control, shunting and measuring-car calibration, each gated by
                    // its interface.
                    case "engine":
                        Title = Translation.GetTranslation("title.motorControl");

                        // IEngineBase adds two entries, speed here and speed factor below. In
                        // Expert mode the control theory entry sits between them.
                        if (CurrentObject is IEngineBase)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "motorSpeed", Destination = typeof(SpeedSettingsPage), Parameters = new object[] { CurrentObject } });

                        if (CurrentObject is IBaseControlTheory && (CurrentObject as IBaseControlTheory).HasBaseControlTheory && Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "motorControlTheory", Destination = typeof(MotorControlTheoryPage), Parameters = new object[] { CurrentObject } });

                        if (CurrentObject is IEngineBase)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "speedFactor", Destination = typeof(SpeedFactorPage), Parameters = new object[] { CurrentObject } });

                        // A single brake control entry covers all three braking interfaces, so an
                        // object with any one of them gets it, and one with several still gets
                        // only one.
                        if (CurrentObject is IABC || CurrentObject is IDC || CurrentObject is IConstantBrakingDistance)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "brakeControl", Destination = typeof(BrakeControlPage), Parameters = new object[] { CurrentObject } });

                        if (CurrentObject is IShuntingTango)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "shuntingTango", Destination = typeof(ShuntingTangoPage), Parameters = new object[] { CurrentObject } });

                        // The calibration drives the decoder's locomotive past the measuring car, so it needs a car on a command station.
                        if (CurrentObject is BaseDecoder && (CurrentObject as BaseDecoder).Decoder.Car?.CommandStation != null)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "calibrateSpeedWithMeasureCar", Destination = typeof(CalibrateWithMeasureCarPage), Parameters = new object[] { CurrentObject } });

                        break;

                    // The function menu has a general page, an add task for projects, a separator
                    // and then one entry per function key.
                    case "function":
                        Title = Translation.GetTranslation("title.functionKeys");

                        // The general page is added for every object, so it is the page opened
                        // automatically even when the object has no function keys.
                        LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "functionKeysGeneral", Destination = typeof(FunctionKeysGeneralPage), Parameters = new object[] { CurrentObject } });

                        // A project adds the lowest function key it lacks, as the mapping menu adds a mapping.
                        if (CurrentObject is IProject && CurrentObject is IFunctionKeys)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "add", Task = delegate () {
                                // The search starts at 0 and counts up until a number is free. For
                                // example, with keys 0, 1 and 3 the loop stops at 2.
                                byte number = 0;
                                while (Array.Exists((CurrentObject as IFunctionKeys).GetFunctionKeys(), k => k.Number == number)) number++;
                                IFunctionKey function = (CurrentObject as IFunctionKeys).AddFunctionKey(number);
                                LeftMenuItems.Add(FunctionKeyMenuItem(function));
                                // The task adds the new key to the menu and returns its toggle
                                // page, built directly instead of through Activator.
                                return new ToggleFunctionKeyPage(CurrentObject as IFunctionKeys, function);
                            } });

                        // The separator sits between the general and add entries and the list of
                        // keys.
                        LeftMenuItems.Add(new LeftMenuSeparator());

                        // Each key entry is built by FunctionKeyMenuItem, which also keeps its
                        // title up to date.
                        if (CurrentObject is IFunctionKeys)
                            foreach (IFunctionKey function in (CurrentObject as IFunctionKeys).GetFunctionKeys())
                                LeftMenuItems.Add(FunctionKeyMenuItem(function));

                        break;

                    // The compact function menu lists only a header and the keys. It has no
                    // general page or add task.
                    case "function_compact":
                        Title = Translation.GetTranslation("title.functionKeys");

                        // This header has no Destination, so it is never opened automatically and
                        // only labels the list below.
                        LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "functionKey" });

                        // If the object has no IFunctionKeys, only the header is listed. Because
                        // the header has no Destination, no page is opened.
                        if (CurrentObject is IFunctionKeys)
                            foreach (IFunctionKey function in (CurrentObject as IFunctionKeys).GetFunctionKeys())
                                LeftMenuItems.Add(FunctionKeyMenuItem(function));

                        break;

                    // The mapping menu shows general and light pages, an add task when mappings
                    // can be added, and one entry per existing mapping.
                    case "mapping":

                        Title = Translation.GetTranslation("title.functionMapping");

                        // The general mapping page is listed first and opened automatically.
                        LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "functionMappingGeneral", Destination = typeof(FunctionMappingGeneralPage), Parameters = new object[] { CurrentObject } });

                        // The lights page appears only when the object reports at least one
                        // equipment.
                        if (CurrentObject is IEquipments && (CurrentObject as IEquipments).GetEquipments().Length > 0)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "functionMappingLights", Destination = typeof(LightFunctionsPage), Parameters = new object[] { CurrentObject } });


                        if (CurrentObject is IFunctionMappings)
                        {
                            // CanAddFunctionMapping is read only when the menu is built. The task
                            // itself still handles a null result when the list is already full.
                            if ((CurrentObject as IFunctionMappings).CanAddFunctionMapping)
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "add", Task = delegate () {
                                    // The task runs only when the user picks the add item. Its
                                    // return value is the page to show for the new mapping, or
                                    // null.
                                    IFunctionMapping functionMapping = (CurrentObject as IFunctionMappings).AddFunctionMapping();

                                    // A null mapping means no further mapping can be added. The
                                    // user is told this in an alert on the main thread.
                                    if (functionMapping != null)
                                    {
                                        // The new item's title starts as the mapping's name and is
                                        // kept current by the handler below.
                                        LeftMenuItem leftMenuItem = new LeftMenuItem() { Title = functionMapping.Name, Destination = typeof(MappingDetailPage), Parameters = new object[] { CurrentObject, functionMapping } };

                                        functionMapping.PropertyChanged += delegate (object sender, System.ComponentModel.PropertyChangedEventArgs e) {
                                            if (e.PropertyName.Equals("Name"))
                                                leftMenuItem.Title = functionMapping.Name;
                                        };

                                        // The new mapping is appended at the end of the list,
                                        // after the existing mappings.
                                        LeftMenuItems.Add(leftMenuItem);

                                        // The returned page is built directly with the project
                                        // object and the new mapping, the same arguments the menu
                                        // item carries.
                                        return new MappingDetailPage(CurrentObject, functionMapping);
                                    }
                                    else
                                    {
                                        // Show fullmessage fullmessage
                                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Translation.GetTranslation("dialog.functionMappingFullTitle"), Translation.GetTranslation("dialog.functionMappingFullMessage"), Translation.GetTranslation("dialog.ok"));
                                        });
                                    }

                                    // Null is returned both after the alert and when no mapping
                                    // was added, so no page is opened in that case.
                                    return null;
                                } });

                            LeftMenuItems.Add(new LeftMenuSeparator());

                            // Existing mappings are listed in the order GetFunctionMappings
                            // returns them, each with a handler that follows its name.
                            foreach (IFunctionMapping functionMapping in (CurrentObject as IFunctionMappings).GetFunctionMappings())
                            {
                                // Each item shows the mapping name as its title and opens the
                                // detail page with the project object and that mapping.
                                LeftMenuItem leftMenuItem = new LeftMenuItem() { Title = functionMapping.Name, Destination = typeof(MappingDetailPage), Parameters = new object[] { CurrentObject, functionMapping } };

                                functionMapping.PropertyChanged += delegate (object sender, System.ComponentModel.PropertyChangedEventArgs e) {
                                    if (e.PropertyName.Equals("Name"))
                                        leftMenuItem.Title = functionMapping.Name;
                                };

                                LeftMenuItems.Add(leftMenuItem);
                            }
                        }

                        break;

                    // The sound menu shows general, load control and sound file pages, an add task
                    // for projects, and one entry per sound slot.
                    case "sound":
                        Title = Translation.GetTranslation("title.sound");

                        LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "soundGeneral", Destination = typeof(SoundGeneralPage), Parameters = new object[] { CurrentObject } });

                        // Load control needs HasLoadControl. Sound files need HasSoundfiles on
                        // ISounds.
                        if (CurrentObject is ILoadControl && (CurrentObject as ILoadControl).HasLoadControl)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "soundLoadControl", Destination = typeof(SoundLoadControlPage), Parameters = new object[] { CurrentObject } });

                        if (CurrentObject is ISounds && (CurrentObject as ISounds).HasSoundfiles)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "soundFiles", Destination = typeof(SoundfilesPage), Parameters = new object[] { CurrentObject } });

                        if (CurrentObject is IProject && CurrentObject is ISounds)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "add", Task = delegate () {
                                // The slot is created with a null argument, so the new entry's
                                // title shows "-" in place of a name. For example, a slot with Id
                                // 3 is titled "S3: -".
                                ISoundslot soundSlot = (CurrentObject as ISounds).AddSoundslot(null);
                                LeftMenuItems.Add(new LeftMenuItem() { Title = string.Format("S{0}: -", soundSlot.Id), Destination = typeof(SoudslotPage), Parameters = new object[] { CurrentObject, soundSlot } });
                                // The page is built directly with the object cast to IProject,
                                // which the add item's condition guarantees.
                                return new SoudslotPage(CurrentObject as IProject, soundSlot);
                            } });


                        // Slots follow GetSoundslots order. Each title is "S" plus the Id, then
                        // the name or "-". For example, Id 2 with the name "Horn" gives "S2:
                        // Horn", and an empty name gives "S2: -".
                        if (CurrentObject is ISounds)
                            foreach (ISoundslot soundSlot in (CurrentObject as ISounds).GetSoundslots())
                            {

                                LeftMenuItem item = new LeftMenuItem()
                                {
                                    Title = string.Format("S{0}: {1}", soundSlot.Id, string.IsNullOrEmpty(soundSlot.Name) ? "-" : soundSlot.Name),
                                    Destination = typeof(SoudslotPage),
                                    Parameters = new object[] { CurrentObject, soundSlot }
                                };

                                // The handler rebuilds the title with the same format whenever the
                                // slot's Name changes.
                                soundSlot.PropertyChanged += delegate (object sender, System.ComponentModel.PropertyChangedEventArgs e) {
                                    if (e.PropertyName.Equals("Name"))
                                        item.Title = string.Format("S{0}: {1}", soundSlot.Id, string.IsNullOrEmpty(soundSlot.Name) ? "-" : soundSlot.Name);
                                };

                                LeftMenuItems.Add(item);
                            }

                        break;

                    // The CV menu shows direct access, changed and export lists, all CVs for
                    // projects, SUSI CVs and decoder details, each behind its interface checks.
                    case "cv":
                        Title = Translation.GetTranslation("title.cv");

                        // The else-if makes sure at most one direct CV entry is added, even when
                        // the object implements both CV interfaces.
                        if (CurrentObject is IConfigurationVariable)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "cvDirect", Destination = typeof(ConfigurationVariablePage), Parameters = new object[] { CurrentObject } });
                        else if (CurrentObject is IConfigurationVariables)
                        {
                            // With IConfigurationVariables alone, the direct entry needs at least
                            // one kind of CV, normal or SUSI.
                            if ((CurrentObject as IConfigurationVariables).HasConfigurationVariables || (CurrentObject as IConfigurationVariables).HasSusiConfigurationVariables)
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "cvDirect", Destination = typeof(ConfigurationVariablePage), Parameters = new object[] { CurrentObject } });
                        }

                        // The changed and export entries need the collection interface and at
                        // least one kind of CV, either normal or SUSI.
                        if (CurrentObject is IConfigurationVariables && ((CurrentObject as IConfigurationVariables).HasConfigurationVariables || (CurrentObject as IConfigurationVariables).HasSusiConfigurationVariables))
                        {
                            // Changed and export entries each need their own flag, on top of the
                            // CV check above.
                            if ((CurrentObject as IConfigurationVariables).HasChangedConfigurationVariables)
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "cvChanged", Destination = typeof(ChangedConfigurationVariablesPage), Parameters = new object[] { CurrentObject } });
                                
                            if((CurrentObject as IConfigurationVariables).HasExportConfigurationVariables)
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "cvExport", Destination = typeof(ExportConfigurationVariablesPage), Parameters = new object[] { CurrentObject } });

                            // The page listing all CVs is only for projects.
                            if (CurrentObject is IProject)
                                LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "cvAll", Destination = typeof(ProjectConfigurationVariablesPage), Parameters = new object[] { CurrentObject } });
                        }

                        // A command station's SUSI module (the CV tile shows for it).
                        if (CurrentObject is Interfaces.CommandStation.ISusi && (CurrentObject as Interfaces.CommandStation.ISusi).CanEditConfigurationVariables)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "cvSusi", Destination = typeof(SusiConfigurationVariablesPage), Parameters = new object[] { CurrentObject } });

                        // As in the throttle menu, a new DecoderdetailsViewModel is created on
                        // every rebuild and handed to the page instead of the object.
                        if (CurrentObject is IDecoderDetails)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "decoderInformation", Destination = typeof(DecoderdetailsPage), Parameters = new object[] { new DecoderdetailsViewModel(CurrentObject) } });
                        break;

                    // The managed-objects menu adds one entry per managed-object interface the
                    // object implements.
                    case "managedObjects":

                        Title = Translation.GetTranslation("title.managedObjects");

                        // Locomotives and accessories open their own list pages, while the LocoNet
                        // and booster entries below open AboutPage.
                        if (CurrentObject is IManagedCars)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "managedLocomotives", Destination = typeof(CarListPage), Parameters = new object[] { CurrentObject } });

                        if (CurrentObject is IManagedAccessories)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "managedAccessories", Destination = typeof(AccessoryListPage), Parameters = new object[] { CurrentObject } });

                        if (CurrentObject is IManagedLocoNet)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "managedLocoNet", Destination = typeof(AboutPage), Parameters = new object[] { CurrentObject } });

                        if (CurrentObject is IManagedBooster)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "managedBooster", Destination = typeof(AboutPage), Parameters = new object[] { CurrentObject } });

                        break;

                    // The shuttle menu lists information, scenario, sensors and, when a scenario
                    // is active, its sensors, cars and accessories.
                    case "shuttle":

                        Title = "Pendelzug";

                        // The information page is always added first, so it is the one opened
                        // automatically.
                        LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "powerautomaticModeInformation", Destination = typeof(InformationPage), Parameters = new object[] { CurrentObject } });

                        if (CurrentObject is IAutomaticMode && (CurrentObject as IAutomaticMode).HasScenario)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "automaticModeScenario", Destination = typeof(ScenarioPage), Parameters = new object[] { CurrentObject } });

                        // Any IEquipmentSensors object gets the sensors entry. No flag is checked.
                        if (CurrentObject is IEquipmentSensors) 
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "powerautomaticModeSensors", Destination = typeof(SensorsPage), Parameters = new object[] { CurrentObject } });

                        // The scenario pages take the active scenario as a parameter, so they are
                        // listed only when one is set.
                        if (CurrentObject is IAutomaticMode && (CurrentObject as IAutomaticMode).HasScenario && (CurrentObject as IAutomaticMode).AutomaticModeActiveScenario != null)
                        {
                            // Each of the three entries reads AutomaticModeActiveScenario when the
                            // menu is built, so they keep that scenario object until the next
                            // rebuild.
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "powerautomaticModeScenarioSensors", Destination = typeof(ScenarioSensorsPage), Parameters = new object[] { CurrentObject, (CurrentObject as IAutomaticMode).AutomaticModeActiveScenario } });
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "powerautomaticModeCars", Destination = typeof(ScenarioLocomotivesPage), Parameters = new object[] { CurrentObject, (CurrentObject as IAutomaticMode).AutomaticModeActiveScenario } });
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "powerautomaticModeAccessories", Destination = typeof(ScenarioAccessoriesPage), Parameters = new object[] { CurrentObject, (CurrentObject as IAutomaticMode).AutomaticModeActiveScenario } });
                        }

                        break;

                    // The debugger menu shows current state, the box configuration and command
                    // pages, firmware update and the log.
                    case "debugger":
                        Title = Translation.GetTranslation("title.debugger");

                        if (CurrentObject is ICurrentStateInformation)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "information", Destination = typeof(CommandStationCurrentStatePage), Parameters = new object[] { CurrentObject } });

                        // DrateViaBox resolves to the Models.Implementions type through the using
                        // alias at the top of the file.
                        if (CurrentObject is DrateViaBox)
                        {
                            // These two entries use fixed titles instead of translation keys.
                            LeftMenuItems.Add(new LeftMenuItem() { Title = "Soldera SmartBox", Destination = typeof(DrateViaBoxConfigPage), Parameters = new object[] { CurrentObject } });
                            LeftMenuItems.Add(new LeftMenuItem() { Title = "Direkt Befehl", Destination = typeof(DrateViaBoxCommandPage), Parameters = new object[] { CurrentObject } });
                        }

                        // The firmware entry needs HasFirmwareUpdate to be true, not just the
                        // interface.
                        if (CurrentObject is IFirmware && (CurrentObject as IFirmware).HasFirmwareUpdate)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "update", Destination = typeof(FirmwarePage), Parameters = new object[] { CurrentObject } });

                        if(CurrentObject is ILog)
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "log", Destination = typeof(Log), Parameters = new object[] { CurrentObject } });

                        break;

                    // The measuring-car menu always has three entries, whatever the object's type.
                    // The graph and settings entries open AboutPage.
                    case "smartmeasurecar":
                        Title = Translation.GetTranslation("title.drateViaMeasureCar");

                        LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "drateViaMeasureCarMeasurements", Destination = typeof(CurrentDataPage), Parameters = new object[] { CurrentObject } });
                        LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "drateViaMeasureCarGraph", Destination = typeof(AboutPage), Parameters = new object[] { CurrentObject } });
                        LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "drateViaMeasureCarSettings", Destination = typeof(AboutPage), Parameters = new object[] { CurrentObject } });

                        break;

                    case "intellimatic":
                        Title = Translation.GetTranslation("title.intellimatic");

                        if (CurrentObject is IIntellimatic)
                        {
                            // The general page comes first and is opened automatically, followed
                            // by a separator and the programs.
                            LeftMenuItems.Add(new LeftMenuItem() { TranslationKey = "intellimaticGeneral", Destination = typeof(IntellimaticGeneralPage), Parameters = new object[] { CurrentObject } });
                            LeftMenuItems.Add(new LeftMenuSeparator());

                            // Each program gets its own entry, titled with the program name and
                            // opened with that program.
                            foreach (IIntellimaticProgram program in (CurrentObject as IIntellimatic).GetIntellimaticPrograms())
                                LeftMenuItems.Add(new LeftMenuItem() { Title = program.Name, Destination = typeof(ProgramPage), Parameters = new object[] { CurrentObject, program } });
                        }

                        break;

                    // An unknown id leaves the list empty, so the auto-open below finds nothing
                    // and CurrentPage stays as it was.
                    default:
                        break;
                }

                // The backing field is stored only after the list is complete, so anything that
                // reacts to Menu sees the finished items.
                SetProperty(ref menu, value);

                // On iOS phones no page is opened automatically. The user has to pick an entry
                // from the menu.
                if (!(Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS && Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Phone))
                {
                    // A page is opened only when none is shown. That way a refresh through
                    // RefreshMenu keeps the page the user is on.
                    if (CurrentPage == null)
                    {
                        // An empty list skips the loop, so no page is opened.
                        if (LeftMenuItems.Count > 0)
                        {
                            for (int counter = 0; counter < LeftMenuItems.Count; counter++)
                            {
                                // Separators and items without a Destination are skipped, such as
                                // the "functionKey" header and the "add" task item. The first
                                // navigable item becomes the active page.
                                if (LeftMenuItems[counter] is LeftMenuItem && (LeftMenuItems[counter] as LeftMenuItem).Destination != null)
                                {
                                    (LeftMenuItems[counter] as LeftMenuItem).IsActive = true;
                                    BrilaTor.Models.DataStore.Telemetry.CreateEntry("app.page", new Dictionary<string, string>() { { "page", (LeftMenuItems[counter] as LeftMenuItem).Destination.ToString() } });
                                    // Activator.CreateInstance picks the page constructor that
                                    // matches the Parameters array. The number and types of the
                                    // parameters must fit a constructor of the page, or creation
                                    // throws.
                                    CurrentPage = (Xamarin.Forms.ContentPage)Activator.CreateInstance((LeftMenuItems[counter] as LeftMenuItem).Destination, (LeftMenuItems[counter] as LeftMenuItem).Parameters);
                                    // Returning here ends the setter after one page is opened, so
                                    // later items are not examined.
                                    return;
                                }
                            }
                        }
                    }
                }
            } 
        
        
        } 


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="currentObject">Current decoder object</param>
        /// <param name="menu">The menu id</param>
        /// <param name="destination">The current open page</param>
        public MasterViewModel(object currentObject, string menu, LeftMenuItem destination = null)
        {
            // CurrentObject has to be set before Menu, because the Menu setter reads it to decide
            // which items to build.
            CurrentObject = currentObject;
            // This is replaced by a translated title for every known menu id. Only an unknown id
            // keeps the raw id as its title.
            Title = menu;
            // If no page is open yet, this may already open the first menu page and mark it
            // active. A given destination replaces that page below.
            Menu = menu;

            // Without a destination, the constructor leaves whatever the Menu setter opened, or
            // nothing on an iOS phone.
            if (destination != null)
            {
                // The requested page replaces any page the Menu setter opened. The loop below
                // moves the active mark to the matching item.
                this.CurrentPage = (Xamarin.Forms.ContentPage)Activator.CreateInstance(destination.Destination, destination.Parameters);

                // Every LeftMenuItem is first set inactive, including one the Menu setter marked
                // active. Only matching items are set active again.
                if (LeftMenuItems.Count > 0)
                    for (int counter = 0; counter < LeftMenuItems.Count; counter++)
                    {
                        if (LeftMenuItems[counter] is LeftMenuItem)
                        {
                            (LeftMenuItems[counter] as LeftMenuItem).IsActive = false;

                            // An item matches only when its Destination type and the number of its
                            // parameters are the same as the requested ones.
                            if ((LeftMenuItems[counter] as LeftMenuItem).Destination == destination.Destination && (LeftMenuItems[counter] as LeftMenuItem).Parameters.Length == destination.Parameters.Length)
                            {
                                // The flag starts true, so an item whose destination and
                                // parameters both have zero entries matches with no comparisons.
                                bool foundParameter = true;
                                // Parameters are compared one by one in position. For example, an
                                // item with the parameters {CurrentObject} matches a destination
                                // with {CurrentObject} only when both refer to the same object.
                                for (int counterParameter = 0; counterParameter < (LeftMenuItems[counter] as LeftMenuItem).Parameters.Length; counterParameter++)
                                {
                                    // The != operator on object compares references. Boxed values
                                    // such as a connector Name or a false flag therefore match
                                    // only when they are the same boxed instance, not just equal
                                    // values.
                                    if ((LeftMenuItems[counter] as LeftMenuItem).Parameters[counterParameter] != destination.Parameters[counterParameter])
                                    {
                                        // The first mismatch ends the comparison for this item.
                                        foundParameter = false;
                                        break;
                                    }
                                }

                                // The outer loop has no break, so if several items match they are
                                // all marked active.
                                if(foundParameter)
                                    (LeftMenuItems[counter] as LeftMenuItem).IsActive = true;
                            }
                        }
                    }
            }
        }

        // <summary>
        // Refresh the menu
        // </summary>
        internal void RefreshMenu()
        {
            // Assigning the current value again makes the setter rebuild the item list.
            Menu = Menu;
        }

        /// <summary>
        /// A function key's menu entry, whose title follows the key's name.
        /// </summary>
        private LeftMenuItem FunctionKeyMenuItem(IFunctionKey function)
        {
            // The title is "F" plus the key number, then the name. For example, key 3 named "Horn"
            // shows as "F3: Horn".
            LeftMenuItem leftMenuItem = new LeftMenuItem()
            {
                Title = string.Format("F{0}: {1}", function.Number.ToString(), function.Name),
                Destination = typeof(ToggleFunctionKeyPage),
                Parameters = new object[] { CurrentObject, function }
            };

            // The handler captures this key and this item, so a rename updates only this entry's
            // title. The number in the title is the one the key has when the name changes.
            function.PropertyChanged += delegate (object sender, System.ComponentModel.PropertyChangedEventArgs e) {
                if (e.PropertyName.Equals("Name"))
                    leftMenuItem.Title = string.Format("F{0}: {1}", function.Number.ToString(), function.Name);
            };

            // The item is not added here. The caller decides where it goes in LeftMenuItems.
            return leftMenuItem;
        }

        /// <summary>
        /// Connector changed
        /// </summary>
        /// <param name="sender">IConnectors</param>
        /// <param name="e">Event on connectors changed</param>
        private void MasterViewModel_Connectors_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to the connector list rebuild the menu. Other property changes on the
            // device are ignored here.
            if (e.PropertyName.Equals("GetConnectors") || e.PropertyName.Equals("Connectors"))
                RefreshMenu();
        }

        /// <summary>
        /// The Menu setter reads this field through CurrentPage. While it is not null, a rebuild
        /// opens no page.
        /// </summary>
        private Xamarin.Forms.ContentPage currentPage;
        /// <summary>
        /// Current page object
        /// </summary>
        public Xamarin.Forms.ContentPage CurrentPage
        {
            // Returns the page currently open, or null before the first page is opened.
            get { return (currentPage); }
            // The constructor and the Menu setter both assign pages through this setter, which
            // uses the base class's SetProperty.
            set { SetProperty(ref currentPage, value); }
        }
    }
}
