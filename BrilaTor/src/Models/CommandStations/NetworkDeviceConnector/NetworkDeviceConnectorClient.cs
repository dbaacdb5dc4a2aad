/*
 * A command station type in the iCommandStation hierarchy that overrides its members for
 * connecting, reading and writing CVs and SUSI CVs, handling state changes and power modes. It
 * reports an empty model string and exposes a Picture stream that only this class can assign.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BrilaTor.EventArgs;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Accessories;
using BrilaTor.Models.Cars;
using BrilaTor.Models.Decoders;
using BrilaTor.Helpers;
using BrilaTor.Enums;
using Xamarin.Forms;

namespace BrilaTor.Models.CommandStations.NetworkDeviceConnector
{
    public class NetworkDeviceConnectorClient : iCommandStation
    {
        /// <summary>
        /// An empty string rather than null, so code that shows or compares Model always gets a
        /// non-null value.
        /// </summary>
        public override string Model { get; } = string.Empty;
        /// <summary>
        /// The setter is private, so other code can read the stream but only this class can replace
        /// it; until then it is null.
        /// </summary>
        public Stream Picture { get; private set; }

        /// <summary>
        /// Unlike the Esu stations, it takes no IP address or data and only chains to the base
        /// parameterless constructor.
        /// </summary>
        public NetworkDeviceConnectorClient() : base()
        {
            
        }

        public override void Connect()
        {
            throw new NotImplementedException();
        }

        public override void Disconnect()
        {
            throw new NotImplementedException();
        }

        public override Task<bool> ReadCV(iAccessory accessory, ConfigurationVariable cv)
        {
            throw new NotImplementedException();
        }

        public override Task<bool> ReadCV(iCar car, ConfigurationVariable cv)
        {
            throw new NotImplementedException();
        }

        public override Task<bool> WriteCV(iAccessory accessory, ConfigurationVariable cv)
        {
            throw new NotImplementedException();
        }

        public override Task<bool> WriteCV(iCar car, ConfigurationVariable cv)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The (sender, event args) signature matches
        /// EventHandler&lt;AccessoryStateChangedEventArgs&gt;, so it can be attached to events that
        /// carry that argument type.
        /// </summary>
        protected override void Accessory_StateChanged(object sender, AccessoryStateChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The same signature pattern for car function changes, taking a
        /// CarFunctionStateChangedEventArgs.
        /// </summary>
        protected override void Car_SetFunctionState(object sender, CarFunctionStateChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        protected override void Locomotive_SetSpeed(object sender, LocomotiveSpeedChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        public override Task<bool> ReadSusiCV(iCar car, ConfigurationVariableSusi cv)
        {
            throw new NotImplementedException();
        }

        public override Task<bool> WriteSusiCV(iCar car, ConfigurationVariableSusi cv)
        {
            throw new NotImplementedException();
        }
        public override bool IsPowerModeSimultaneouslySupported => throw new NotImplementedException();

        public override eCommandStationPowerMode[] SupportedPowerModes => throw new NotImplementedException();
    }
}
