/*
 * Exposes one automatic-mode scenario's accessory mapping as editable rows. Accessories is built
 * once from the scenario's mapping dictionary, with one row per key. Each row sends any change of
 * address or inversion straight back through SetAutomaticModeMappingAccessory. The scenario image
 * is also read lazily and cached. The mapping is not read again after the first build, so the rows
 * show the scenario as it was when Accessories was first read.
 */
using System.Linq;

namespace PriteDor.ViewModels.AutomaticMode
{
    public class ScenarioAccessoriesViewModel : BaseViewModel
    {
        private Xamarin.Forms.ImageSource scenarioImage;

        private ScenarioAccessoryViewModel[] accessories;
        
        public object CurrentObject { get; private set; }

        public PriteDor.Interfaces.CommandStation.IAutomaticModeScenario Scenario { get; private set; }

        public ScenarioAccessoriesViewModel(object currentObject, PriteDor.Interfaces.CommandStation.IAutomaticModeScenario scenario)
        {
            CurrentObject = currentObject;
            Scenario = scenario;
            Title = string.Format("{0} - {1}", BrilaTor.Translation.Translation.GetTranslation("title.automaticModeScenario"), BrilaTor.Translation.Translation.GetTranslation("title.automaticModeAccessories"));
        }

        public Xamarin.Forms.ImageSource ScenarioImage
        {
            get
            {
                // The image is cached only once it is non-null, so if the scenario returns null
                // the next read asks it again.
                if (scenarioImage is null)
                {
                    scenarioImage = Scenario.Image;
                }

                return scenarioImage;
            }
        }

        public ScenarioAccessoryViewModel[] Accessories
        {
            get
            {
                // The rows are built on first access and reused afterwards, following the
                // dictionary's key order.
                if (accessories is null)
                {
                    var list = new System.Collections.Generic.List<ScenarioAccessoryViewModel>();
                    
                    var automaticModeMappingDictionary = Scenario.GetAutomaticModeMappingAccessories();

                    foreach (byte key in automaticModeMappingDictionary.Keys)
                    {
                        list.Add(new ScenarioAccessoryViewModel(Scenario, key, automaticModeMappingDictionary[key]));
                    }

                    accessories = list.ToArray();
                }

                return accessories;
            }
        }

        public class ScenarioAccessoryViewModel : BaseViewModel
        {
            public PriteDor.Interfaces.CommandStation.IAutomaticModeScenario Scenario { get; private set; }

            /// <summary>
            /// A row keeps the default address 3, not inverted, when its mapping value is null;
            /// such a row writes nothing back.
            /// </summary>
            private ushort accessoryAddress = 3;
            private bool isInverted;

            public ScenarioAccessoryViewModel(PriteDor.Interfaces.CommandStation.IAutomaticModeScenario scenario, byte key, System.Collections.Generic.KeyValuePair<ushort, bool>? accessory)
            {
                Scenario = scenario;

                Key = key;

                // The key is shown as it is, with no offset: key 4 gives "W4".
                Title = string.Format("W{0}", key);

                // The values go through the setters, so only values that differ from the current
                // fields reach the scenario. For (3, true) the address setter skips and IsInverted
                // writes (key, 3, true). For (10, true) the address setter writes (key, 10,
                // false), and then IsInverted writes (key, 10, true).
                if (accessory.HasValue)
                {
                    AccessoryAddress = accessory.Value.Key;
                    IsInverted = accessory.Value.Value;
                }
            }

            public byte Key { get; private set; }

            public ushort AccessoryAddress
            {
                get { return accessoryAddress; }
                set
                {
                    // Each change sends the full triple, so the row's current inversion goes along
                    // with the new address.
                    if (AccessoryAddress != value)
                    {
                        SetProperty(ref accessoryAddress, value);
                        Scenario.SetAutomaticModeMappingAccessory(Key, AccessoryAddress, IsInverted);
                    }
                }
            }

            public bool IsInverted
            {
                get { return isInverted; }
                set
                {
                    // The current address is sent along with the new inversion, for the same
                    // reason.
                    if (IsInverted != value)
                    {
                        SetProperty(ref isInverted, value);
                        Scenario.SetAutomaticModeMappingAccessory(Key, AccessoryAddress, IsInverted);
                    }
                }
            }
        }
    }
}
