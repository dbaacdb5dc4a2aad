/*
 * Lets the user assign an equipment sensor to each sensor slot of an automatic-mode scenario. The
 * outer view model lazily fetches the available sensors by casting CurrentObject to
 * IEquipmentSensors. It lazily builds one row per entry in the scenario's sensor mapping, and
 * every row shares that same available-sensor array. Each row offers a picker whose first entry
 * "-" means no sensor, so picker indices are array index plus one. Choosing a sensor writes the
 * mapping back to the scenario.
 */
using BrilaTor.Translation;
using PriteDor.Interfaces.Project;
using System.Collections.Generic;
using Xamarin.Forms;
using PriteDor.Interfaces.CommandStation;

namespace PriteDor.ViewModels.AutomaticMode
{
    public class ScenarioSensorsViewModel : BaseViewModel
    {
        private IEquipmentSensor[] availableSensors;
        private ImageSource scenarioImage;
        private ScenarioSensorViewModel[] sensors;

        public object CurrentObject { get; private set; }
        public IAutomaticModeScenario Scenario { get; private set; }

        public ScenarioSensorsViewModel(object currentObject, IAutomaticModeScenario scenario)
        {
            this.CurrentObject = currentObject;
            this.Scenario = scenario;

            this.Title = $"{Translation.GetTranslation("title.automaticModeScenario")} - {Translation.GetTranslation("title.automaticModeSensors")}";
        }

        public IEquipmentSensor[] AvailableSensors
        {
            get
            {
                if (this.availableSensors == null)
                {
                    // The cast throws if CurrentObject does not implement IEquipmentSensors. The
                    // array is cached after the first read, so later changes to the equipment's
                    // sensors are not picked up.
                    this.availableSensors = ((IEquipmentSensors)this.CurrentObject).GetEquipmentSensors();
                }
                return this.availableSensors;
            }
        }

        public ImageSource ScenarioImage
        {
            get
            {
                if ((this.scenarioImage == null) && (this.Scenario != null))
                {
                    this.scenarioImage = this.Scenario.Image;
                }
                return this.scenarioImage;
            }
        }

        public ScenarioSensorViewModel[] Sensors
        {
            get
            {
                if (this.sensors == null)
                {
                    List<ScenarioSensorViewModel> scenarioSensorList = new List<ScenarioSensorViewModel>();

                    // Without a scenario an empty array is returned but not cached, so a later
                    // read builds the list again.
                    if (this.Scenario == null)
                    {
                        return scenarioSensorList.ToArray();
                    }

                    // Each key pairs a slot number with a translated label, and each value is the
                    // sensor currently mapped to that slot; a row treats a null sensor as the "-"
                    // entry.
                    Dictionary<KeyValuePair<ushort, TranslationDictionary>, IEquipmentSensor> scenarioSensors = this.Scenario.GetAutomaticModeMappingSensors();

                    foreach (KeyValuePair<ushort, TranslationDictionary> sensor in scenarioSensors.Keys)
                    {
                        scenarioSensorList.Add(new ScenarioSensorViewModel(Scenario, sensor.Key, sensor.Value, scenarioSensors[sensor], this.AvailableSensors));
                    }

                    this.sensors = scenarioSensorList.ToArray();
                }

                return this.sensors;
            }
        }

        public class ScenarioSensorViewModel : BaseViewModel
        {
            private ushort key;

            /// <summary>
            /// The current selection for this slot, replaced whenever a sensor is picked.
            /// </summary>
            public IEquipmentSensor EquipmentSensor;
            private IEquipmentSensor[] availableSensors;

            public IAutomaticModeScenario Scenario { get; private set; }
            public string Name { get; private set; }

            public ScenarioSensorViewModel(IAutomaticModeScenario scenario, ushort key, TranslationDictionary value, IEquipmentSensor equipmentSensor, IEquipmentSensor[] availableSensors)
            {
                this.Scenario = scenario;
                this.key = key;
                this.Name = value.Translation;
                this.EquipmentSensor = equipmentSensor;
                this.availableSensors = availableSensors;
            }

            public string[] PickerSensorSource
            {
                get
                {
                    List<string> sensorList = new List<string>();
                    // "-" at position 0 stands for no sensor, which shifts available sensor i to
                    // picker position i + 1.
                    sensorList.Add("-");

                    foreach (IEquipmentSensor sensor in this.availableSensors)
                    {
                        sensorList.Add(sensor.Name);
                    }

                    return sensorList.ToArray();
                }
            }

            public int PickerSensorIndex
            {
                get
                {
                    // Example: a mapped sensor equal to availableSensors[2] gives index 3; a null
                    // sensor, or one not found in the list, gives 0, the "-" entry.
                    if (this.EquipmentSensor != null)
                    {
                        for (int i = 0; i < this.availableSensors.Length; i++)
                        {
                            if (this.availableSensors[i].Equals(this.EquipmentSensor))
                            {
                                return i + 1;
                            }
                        }
                    }
                    return 0;
                }
                set
                {
                    if (this.IsLoaded)
                    {
                        // An out-of-range index or a failing write lands in the empty catch, so
                        // the change is dropped without a notification.
                        try
                        {
                            // Picking "-" (index 0) leaves both EquipmentSensor and the scenario
                            // mapping unchanged and only raises the notification; index 1 selects
                            // availableSensors[0]. The slot key is passed as a byte, so only its
                            // low 8 bits reach the scenario.
                            if (value > 0)
                            {
                                this.EquipmentSensor = this.availableSensors[value - 1];
                                this.Scenario.SetAutomaticModeMappingSensors((byte)key, this.EquipmentSensor);
                            }
                            OnPropertyChanged(nameof(PickerSensorIndex));
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
            }
        }
    }
}
