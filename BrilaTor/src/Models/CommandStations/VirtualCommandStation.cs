/*
 * Simulates a command station with no hardware, such as for mocking, where being connected is just
 * the IsConnected flag. The constructor runs InitializeComponent and then Connect, so a new
 * instance starts out connected. CV reads report each variable's default value and CV writes
 * succeed, but only while connected; SUSI reads and writes always fail. While connected, the
 * handlers for accessory state, car function and locomotive speed find the matching items by Id
 * and apply the change to them directly.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.Decoders;
using BrilaTor.Translation;
using System;
using System.Threading.Tasks;
using BrilaTor.EventArgs;
using static BrilaTor.Models.Abstracts.iAccessory;

namespace BrilaTor.Models.CommandStations
{
    //black box, for example for mocking
    public class VirtualCommandStation : iCommandStation
    {

        public override string Model { get; } = String.Empty;
        public VirtualCommandStation()
        {
            InitializeComponent();
            Connect();
        }

        /// <summary>
        /// Connect goes through the OnConnected override, which only sets IsConnected and does not
        /// call the base method.
        /// </summary>
        public override void Connect()
        {
            OnConnected(new System.EventArgs());
        }
        protected override void OnConnected(System.EventArgs e)
        {
            IsConnected = true;
        }
        /// <summary>
        /// Sets the flag directly without going through OnDisconnected.
        /// </summary>
        public override void Disconnect()
        {
            IsConnected = false;
        }
        protected override void OnDisconnected(System.EventArgs e)
        {
            IsConnected = false;
            base.OnDisconnected(e);
        }
        private void InitializeVirtualItems()
        {
            Locomotive loco = new Locomotive(this, "3") { };
            loco.Decoder.Functions.Add(new Function(loco.Decoder, 0, new TranslationDictionary("Licht"), BrilaTor.Enums.RailCom.eFunctionIcon.HeadLight));
            OnNewCarDetected(new CommandStationNewCarDetectedEventArgs(loco));
        }
        protected override void OnNewCarDetected(CommandStationNewCarDetectedEventArgs e)
        {
            base.OnNewCarDetected(e);
        }

        /// <summary>
        /// Completes synchronously. When disconnected it returns false and leaves cv untouched.
        /// </summary>
        public override async Task<bool> ReadCV(iAccessory accessory, ConfigurationVariable cv)
        {
            if (IsConnected)
            {
                // A negative default is clamped, so a DefaultValue of -1 reads back as 0, while a
                // DefaultValue of 5 reads back as 5.
                if (cv.DefaultValue < 0)
                {
                    cv.Value = 0;
                }
                else
                {
                    cv.Value = cv.DefaultValue;
                }
                return true;
            }
            return false;

        }

        public override async Task<bool> ReadCV(iCar car, ConfigurationVariable cv)
        {
            if (IsConnected)
            {
                if (cv.DefaultValue < 0)
                {
                    cv.Value = 0;
                }
                else
                {
                    cv.Value = cv.DefaultValue;
                }
                return true;
            }
            return false;

        }
        /// <summary>
        /// SUSI variables are not simulated, so reads and writes always report failure.
        /// </summary>
        public override async Task<bool> ReadSusiCV(iCar car, ConfigurationVariableSusi cv)
        {
            return false;
        }
        public override async Task<bool> WriteSusiCV(iCar car, ConfigurationVariableSusi cv)
        {
            return false;
        }


        /// <summary>
        /// Nothing is stored, and the result only reflects the connection state.
        /// </summary>
        public override async Task<bool> WriteCV(iAccessory accessory, ConfigurationVariable cv)
        {
            return IsConnected;
        }

        public override async Task<bool> WriteCV(iCar car, ConfigurationVariable cv)
        {
            return IsConnected;
        }

        protected override void Accessory_StateChanged(object sender, AccessoryStateChangedEventArgs e)
        {
            if (IsConnected)
            {
                // Scans every accessory instead of stopping at the first match, so all entries
                // sharing the Id get the new state.
                for (int i = 0; i < this.Accessories.Count; i++)
                {
                    if (this.Accessories[i].Id.Equals(e.Accessory.Id))
                    {
                        this.Accessories[i].SetState(e.NewValue);
                    }
                }
                // Passes on the original sender rather than this, unlike OnAccessoryStateChanged.
                // When disconnected, no state is applied and no event is raised.
                AccessoryStateChanged?.Invoke(sender, e);
            }
        }

        protected override void Car_SetFunctionState(object sender, CarFunctionStateChangedEventArgs e)
        {
            if (IsConnected)
            {
                for (int i = 0; i < this.Cars.Count; i++)
                {
                    if (this.Cars[i].Id.Equals(e.Car.Id))
                    {
                        Function f = this.Cars[i].Decoder.GetFunction(e.Number);
                        // A function number the decoder does not define is skipped silently.
                        if (f != null)
                        {
                            f.SetState(e.Value);
                        }
                    }
                }
            }
        }

        protected override void Locomotive_SetSpeed(object sender, LocomotiveSpeedChangedEventArgs e)
        {
            if (IsConnected)
            {
                for (int i = 0; i < this.Cars.Count; i++)
                {
                    if (this.Cars[i].Id.Equals(e.Locomotive.Id))
                    {
                        // Every car whose Id matches the locomotive gets the speed.
                        this.Cars[i].Decoder.SetSpeed(e.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Reports that the main and programming track modes cannot be active at the same time.
        /// </summary>
        public override bool IsPowerModeSimultaneouslySupported => false;

        /// <summary>
        /// A new array is built on each access, so callers cannot change the list the station
        /// reports.
        /// </summary>
        public override Enums.eCommandStationPowerMode[] SupportedPowerModes => new Enums.eCommandStationPowerMode[] { Enums.eCommandStationPowerMode.TrackDigitalMain, Enums.eCommandStationPowerMode.TrackDigitalProg };

        public event EventHandler<AccessoryStateChangedEventArgs> AccessoryStateChanged;

        protected virtual void OnAccessoryStateChanged(AccessoryStateChangedEventArgs e)
        {
            // Copying the delegate first keeps a handler that unsubscribes between the null check
            // and the call from causing a null invocation.
            EventHandler<AccessoryStateChangedEventArgs> handler = AccessoryStateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Car_SetFunctionState does not raise this event; it is only raised through
        /// OnCarFunctionStateChanged.
        /// </summary>
        public event EventHandler<DecoderFunctionStateChangedEventArgs> CarFunctionStateChanged;

        protected virtual void OnCarFunctionStateChanged(DecoderFunctionStateChangedEventArgs e)
        {
            EventHandler<DecoderFunctionStateChangedEventArgs> handler = CarFunctionStateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
