/*
 * Builds the light function mapping screen from an IEquipments model: one AuxiliaryViewModel per
 * connector and one EquipmentViewModel per equipment. Each row holds a back reference to this
 * parent so it can reach Model. Toggling an auxiliary row sets or clears a test output on the
 * model and flips a local flag that drives the row's icon and colors. Setting IsLoaded on the
 * parent pushes the same value to every equipment row. It also attaches or detaches change
 * handlers on the decoder or project file, so bindings follow model changes only while the screen
 * is loaded.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using PriteDor.Models.Implementions;
using Xamarin.Forms;

namespace PriteDor.ViewModels.FunctionMapping
{
    public class LightFunctionsViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for ImagePath, filled from the model's base image at the end of the
        /// constructor.
        /// </summary>
        private ImageSource imagePath;

        public IEquipments Model { get; private set; }

        public ObservableCollection<AuxiliaryViewModel> Auxiliaries { get; } = new ObservableCollection<AuxiliaryViewModel>();
        public ObservableCollection<EquipmentViewModel> Equipments { get; } = new ObservableCollection<EquipmentViewModel>();


        /// <summary>
        /// Rows are built in the order GetEquipmentConnectors and GetEquipments return them, so
        /// both lists follow the model's order. An empty array gives an empty list.
        /// </summary>
        public LightFunctionsViewModel(IEquipments equipments)
            : base()
        {
            Model = equipments;
            Title = string.Format("{0} - {1}", Translation.GetTranslation("title.functionMapping"), Translation.GetTranslation("menu.functionMappingLights"));

            var connectors = Model.GetEquipmentConnectors();
            for (int i = 0; i < connectors.Length; i++)
            {
                Auxiliaries.Add(new AuxiliaryViewModel(this, connectors[i]));
            }

            var equipmentList = Model.GetEquipments();
            for (int i = 0; i < equipmentList.Length; i++)
            {
                Equipments.Add(new EquipmentViewModel(this, equipmentList[i]));
            }
            ImagePath = Model.EquipmentsBaseImage.GetStreamImage();
        }

        public ImageSource ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                _ = SetProperty(ref imagePath, value);
            }
        }


        /// <summary>
        /// The loading state fans out: each equipment row gets the same value, which makes it
        /// attach or drop its own handler on its equipment.
        /// </summary>
        public override bool IsLoaded
        {
            get
            {
                return base.IsLoaded;
            }
            set
            {
                base.IsLoaded = value;
                foreach (var equipment in Equipments)
                {
                    equipment.IsLoaded = value;
                }
                // On load, handlers are attached to whichever sources Model provides. The two
                // checks are separate, so a model that is both a BaseDecoder and a ProjectFile
                // gets both handlers, and a model that is neither gets none.
                if (value)
                {
                    if (Model is BaseDecoder)
                    {
                        (Model as BaseDecoder).LocoProcessor.PropertyChanged += LocoProcessor_PropertyChanged;
                    }
                    if (Model is ProjectFile)
                    {
                        (Model as ProjectFile).PropertyChanged += ProjectFile_PropertyChanged;
                    }
                }
                else
                {
                    // Unloading removes the same handlers, so the decoder's processor and the
                    // project file drop their references to this view model.
                    if (Model is BaseDecoder)
                    {
                        (Model as BaseDecoder).LocoProcessor.PropertyChanged -= LocoProcessor_PropertyChanged;
                    }
                    if (Model is ProjectFile)
                    {
                        (Model as ProjectFile).PropertyChanged -= ProjectFile_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the project file's notification into one named
        /// LightControllerInvertedFunctionKeysString, so bindings on that name re-read it. Every
        /// other property name is ignored.
        /// </summary>
        private void ProjectFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("LocoProcessorInvertedFunctionKeys"))
            {
                OnPropertyChanged("LightControllerInvertedFunctionKeysString");
            }
        }

        /// <summary>
        /// Same mapping as for the project file, but the decoder's processor reports the change
        /// under the name InvertedFunctionKeys.
        /// </summary>
        private void LocoProcessor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("InvertedFunctionKeys"))
            {
                OnPropertyChanged("LightControllerInvertedFunctionKeysString");
            }
        }

        /// <summary>
        /// One row per connector. Its on/off flag lives only here, starts false and is never read
        /// back from the model, so a newly built screen shows every output as off.
        /// </summary>
        public class AuxiliaryViewModel : BaseViewModel
        {
            private bool state;


            public AuxiliaryViewModel(LightFunctionsViewModel lightFunctionsViewModel, IConnector connector)
                : base()
            {
                LightFunctionsViewModel = lightFunctionsViewModel;
                Auxiliary = connector;
                AuxiliaryToogleCommand = new Command(OnAuxiliaryToogleCommand);
            }

            public LightFunctionsViewModel LightFunctionsViewModel { get; }
            public IConnector Auxiliary { get; }



            /// <summary>
            /// Each connector type picks its own symbol id for GetSolderaFunctionSymbolIconPath,
            /// checked in the order coupling, motor, servo, steam, with a fallback id for any other
            /// type. The flag is passed along and also selects a white icon when on and a black one
            /// when off.
            /// </summary>
            public ImageSource Image
            {
                get
                {
                    if (Auxiliary.IsConnectorTypeCoupling)
                    {
                        return ImageSource.FromFile(SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath(11, state, state ? eIconColor.white : eIconColor.black));
                    }
                    else if (Auxiliary.IsConnectorTypeMotor)
                    {
                        return ImageSource.FromFile(SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath(19, state, state ? eIconColor.white : eIconColor.black));
                    }
                    else if (Auxiliary.IsConnectorTypeServo)
                    {
                        return ImageSource.FromFile(SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath(13, state, state ? eIconColor.white : eIconColor.black));
                    }
                    else if (Auxiliary.IsConnectorTypeSteam)
                    {
                        return ImageSource.FromFile(SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath(12, state, state ? eIconColor.white : eIconColor.black));
                    }

                    return ImageSource.FromFile(SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath(3, state, state ? eIconColor.white : eIconColor.black));
                }
            }

            /// <summary>
            /// Looks up a translation key built from the connector name; for example, a name X
            /// gives the key eConnectorName.X.
            /// </summary>
            public override string Title
            {
                get
                {
                    return Translation.GetTranslation("eConnectorName." + Auxiliary.Name.ToString());
                }
            }
            /// <summary>
            /// Shows the connector description, or a dash when the description is null or empty.
            /// </summary>
            public string Name
            {
                get
                {
                    if (!string.IsNullOrEmpty(Auxiliary.Description))
                    {
                        return Auxiliary.Description;
                    }
                    return "-";
                }
            }

            /// <summary>
            /// TextColor and BackgroundColor each pick between two application resource entries
            /// according to the flag.
            /// </summary>
            public Color TextColor
            {
                get
                {
                    if (!state)
                    {
                        return (Color)Application.Current.Resources["LabelActive"];
                    }
                    return (Color)Application.Current.Resources["BackgroundPrimary"];
                }
            }
            public Color BackgroundColor
            {
                get
                {
                    if (!state)
                    {
                        return (Color)Application.Current.Resources["ButtonDark"];
                    }
                    return (Color)Application.Current.Resources["LabelInactive"];
                }
            }

            public ICommand AuxiliaryToogleCommand { get; }
            /// <summary>
            /// The model call is chosen from the flag's value before it flips: off calls
            /// SetTestEquipmentAuxiliary, on calls ClearTestEquipmentAuxiliary. Afterwards the
            /// three flag-derived properties are announced so the row redraws.
            /// </summary>
            private void OnAuxiliaryToogleCommand()
            {
                if (state)
                {
                    LightFunctionsViewModel.Model.ClearTestEquipmentAuxiliary(Auxiliary.Name);
                }
                else
                {
                    LightFunctionsViewModel.Model.SetTestEquipmentAuxiliary(Auxiliary.Name);
                }
                state = !state;
                OnPropertyChanged("Image");
                OnPropertyChanged("TextColor");
                OnPropertyChanged("BackgroundColor");
            }
        }

        /// <summary>
        /// One row per equipment. Its values are read straight from the IEquipment on each access
        /// rather than kept here.
        /// </summary>
        public class EquipmentViewModel : BaseViewModel
        {
            public EquipmentViewModel(LightFunctionsViewModel lightFunctionsViewModel, IEquipment equipment)
                : base()
            {
                LightFunctionsViewModel = lightFunctionsViewModel;
                Equipment = equipment;
                // The handler is attached only while the screen is loaded, so the equipment does
                // not keep this view model alive afterwards.
            }

            /// <summary>
            /// Removing the handler before any add keeps at most one subscription, even if IsLoaded
            /// is set true more than once. After subscribing, Opacity and State are announced so
            /// the row catches up with changes made while it was not listening.
            /// </summary>
            public override bool IsLoaded
            {
                get
                {
                    return base.IsLoaded;
                }
                set
                {
                    base.IsLoaded = value;
                    Equipment.PropertyChanged -= Equipment_PropertyChanged;
                    if (value)
                    {
                        Equipment.PropertyChanged += Equipment_PropertyChanged;
                        OnPropertyChanged("Opacity");
                        OnPropertyChanged("State");
                    }
                }
            }

            /// <summary>
            /// Only a State change matters here. Opacity is derived from State, so both are
            /// announced together.
            /// </summary>
            private void Equipment_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName.Equals("State"))
                {
                    OnPropertyChanged("Opacity");
                    OnPropertyChanged("State");
                }
            }
            public LightFunctionsViewModel LightFunctionsViewModel { get; }
            public IEquipment Equipment { get; }

            public string Name
            {
                get
                {
                    return Equipment.Type.ToString();
                }
            }

            /// <summary>
            /// Calls GetStreamImage on every read, and Opacity reads it as well.
            /// </summary>
            public ImageSource ImagePath
            {
                get
                {
                    return Equipment.Image.GetStreamImage();
                }
            }

            public eConnectorState State
            {
                get
                {
                    return Equipment.State;
                }
            }

            /// <summary>
            /// Maps each connector state to its own opacity, stepping down by 0.06 from 1 for
            /// StandardMode to 0.46 for Pumpblock. A state not listed gives 0, which makes the
            /// image fully transparent. Without an image the state is not consulted and 1 is
            /// returned.
            /// </summary>
            public float Opacity
            {
                get
                {
                    if (ImagePath == null)
                    {
                        return 1;
                    }

                    switch (Equipment.State)
                    {
                        case eConnectorState.StandardMode:
                            return 1f;
                        case eConnectorState.MultiLochtyp:
                            return 0.94f;
                        case eConnectorState.Licht_Switch:
                            return 0.88f;
                        case eConnectorState.AuxiliaryFunctionOutput:
                            return 0.82f;
                        case eConnectorState.OutputMotorblock:
                            return 0.76f;
                        case eConnectorState.InvertedOutputMotorblock:
                            return 0.7f;
                        case eConnectorState.Servoblock:
                            return 0.64f;
                        case eConnectorState.Rule17Blocking:
                            return 0.58f;
                        case eConnectorState.ShakerFireboxWithSensor:
                            return 0.52f;
                        case eConnectorState.Pumpblock:
                            return 0.46f;
                    }
                    return 0f;
                }
            }
        }
    }
}
