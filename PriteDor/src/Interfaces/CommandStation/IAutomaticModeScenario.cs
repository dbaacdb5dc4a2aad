/*
 * A named scenario with an image, an editable list of states and three mappings. Sensors are keyed
 * by a ushort paired with a TranslationDictionary. Cars and accessories are keyed by a byte id
 * whose nullable value pairs an address with an inverted flag, so an id can be listed with no
 * address. The car and accessory setters take the id, address and flag separately; the sensor
 * setter takes a byte id and the sensor.
 */
using BrilaTor.Translation;
using Xamarin.Forms;
using System.Collections.Generic;
using PriteDor.Interfaces.Project;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IAutomaticModeScenario
    {
        string Name
        {
            get;
            set;
        }

        ImageSource Image
        {
            get;
        }

        IAutomaticModeScenarioState[] GetStates();

        IAutomaticModeScenarioState AddState();

        void RemoveState(IAutomaticModeScenarioState state);


        Dictionary<KeyValuePair<ushort, TranslationDictionary>, IEquipmentSensor> GetAutomaticModeMappingSensors();

        void SetAutomaticModeMappingSensors(byte sensor_id, IEquipmentSensor sensor);


        Dictionary<byte, KeyValuePair<ushort, bool>?> GetAutomaticModeMappingCars();

        void SetAutomaticModeMappingCar(byte car_id, ushort car_address, bool is_inverted);


        Dictionary<byte, KeyValuePair<ushort, bool>?> GetAutomaticModeMappingAccessories();

        void SetAutomaticModeMappingAccessory(byte accessory_id, ushort accessory_address, bool is_inverted);
    }
}
