/*
 * Service contract that lists cars and accessories as arrays and offers CV read and write
 * overloads for each. It also has state, function and speed calls that take event-args objects.
 * Reads return a ConfigurationVariable; writes and the three setters return bool.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using BrilaTor.EventArgs;

namespace BrilaTor.Models.CommandStations.NetworkDeviceConnector
{
    public interface INetworkDeviceConnectorService
    {
        iCar[] Cars { get; }        
        iAccessory[] Accessories { get; }

        ConfigurationVariable ReadCV(iAccessory accessory, ConfigurationVariable cv);
        ConfigurationVariable ReadCV(iCar car, ConfigurationVariable cv);

        bool WriteCV(iAccessory accessory, ConfigurationVariable cv);

        bool WriteCV(iCar car, ConfigurationVariable cv);

        bool Accessory_SetState(AccessoryStateChangedEventArgs e);
        bool Car_SetFunctionState(CarFunctionStateChangedEventArgs e);

        bool Locomotive_SetSpeed(LocomotiveSpeedChangedEventArgs e);
    }
}
