/*
 * Exposes an automatic-mode scenario's car mapping as editable rows. Cars is built once from
 * GetAutomaticModeMappingCars, with one row per key. Each change to a row's address or inversion
 * is written back at once through SetAutomaticModeMappingCar, using that row's key.
 */
using System.Linq;

namespace PriteDor.ViewModels.AutomaticMode
{
    public class ScenarioCarsViewModel : BaseViewModel
    {
        private ScenarioCarViewModel[] cars;
        
        public object CurrentObject { get; private set; }

        public PriteDor.Interfaces.CommandStation.IAutomaticModeScenario Scenario { get; private set; }

        public ScenarioCarsViewModel(object currentObject, PriteDor.Interfaces.CommandStation.IAutomaticModeScenario scenario)
        {
            CurrentObject = currentObject;
            Scenario = scenario;
            Title = string.Format("{0} - {1}", BrilaTor.Translation.Translation.GetTranslation("title.automaticModeScenario"), BrilaTor.Translation.Translation.GetTranslation("title.automaticModeCars"));
        }

        public ScenarioCarViewModel[] Cars
        {
            get
            {
                // The rows are built on first read and then reused, so later changes made to the
                // scenario elsewhere do not show here.
                if (cars is null)
                {
                    var list = new System.Collections.Generic.List<ScenarioCarViewModel>();

                    var automaticModeMappingDictionary = Scenario.GetAutomaticModeMappingCars();

                    foreach (byte key in automaticModeMappingDictionary.Keys)
                    {
                        list.Add(new ScenarioCarViewModel(Scenario, key, automaticModeMappingDictionary[key]));
                    }

                    cars = list.ToArray();
                }
                
                return cars;
            }
        }

        public class ScenarioCarViewModel : BaseViewModel
        {
            public PriteDor.Interfaces.CommandStation.IAutomaticModeScenario Scenario { get; private set; }

            /// <summary>
            /// This is the address a row shows when its mapping value is null; no write happens for
            /// such a row.
            /// </summary>
            private ushort carAddress = 3;
            private bool isInverted;

            public ScenarioCarViewModel(PriteDor.Interfaces.CommandStation.IAutomaticModeScenario scenario, byte key, System.Collections.Generic.KeyValuePair<ushort, bool>? car)
            {
                Scenario = scenario;

                Key = key;

                // Titles are one-based while Key stays zero-based: key 0 gives "Lok 1" but is
                // still written back as key 0.
                Title = string.Format("Lok {0}", key + 1);

                if (car.HasValue)
                {
                    // The values go through the setters, so a non-default address or a true
                    // inversion is written back during construction, while an entry of (3, false)
                    // writes nothing.
                    CarAddress = car.Value.Key;
                    IsInverted = car.Value.Value;
                }
            }

            public byte Key { get; private set; }

            public ushort CarAddress
            {
                get { return carAddress; }
                set
                {
                    // The address is sent together with the row's current inversion, because the
                    // scenario takes both in one call.
                    if (value != CarAddress)
                    {
                        SetProperty(ref carAddress, value);
                        Scenario.SetAutomaticModeMappingCar(Key, CarAddress, IsInverted);
                    }
                }
            }

            public bool IsInverted
            {
                get { return isInverted; }
                set
                {
                    if (IsInverted != value)
                    {
                        SetProperty(ref isInverted, value);
                        Scenario.SetAutomaticModeMappingCar(Key, CarAddress, IsInverted);
                    }
                }
            }
        }
    }
}
