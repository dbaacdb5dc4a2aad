/*
 * Applies remote requests to a wrapped CommandStation, reached through the iCommandStation base
 * type. It returns its cars and accessories as array snapshots. It applies accessory state, car
 * function and locomotive speed changes to the first object whose Id matches. It forwards CV reads
 * and writes to the station. CommandStation must be set before any member is used, because each
 * one reads it without a null check. User details are looked up lazily through DependencyService
 * and cached.
 */
using System.Collections.Generic;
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
    public class NetworkDeviceConnectorServer : INetworkDeviceConnectorService
    {
        private ICurrentUserDetails userDetails;

        public iCommandStation CommandStation { get; private set; } //<= polymorph reference

        /// <summary>
        /// Each get builds a new array from the station's current list. Cars added later do not
        /// show in an earlier array, and changing the array does not change the station, though the
        /// car objects are shared.
        /// </summary>
        public iCar[] Cars
        {
            get
            {
                List<iCar> resolvedCars = new List<iCar>();

                foreach (iCar item in CommandStation.Cars)
                {
                    resolvedCars.Add(item);
                }

                return resolvedCars.ToArray();
            }
        }

        public iAccessory[] Accessories
        {
            get
            {
                List<iAccessory> resolvedAccessories = new List<iAccessory>();

                foreach (iAccessory item in CommandStation.Accessories)
                {
                    resolvedAccessories.Add(item);
                }

                return resolvedAccessories.ToArray();
            }
        }

        /// <summary>
        /// A linear search by Id. Only the first match is updated. It returns false when no
        /// accessory has that Id.
        /// </summary>
        public bool Accessory_SetState(AccessoryStateChangedEventArgs e)
        {
            foreach (iAccessory item in CommandStation.Accessories)
            {
                if (item.Id == e.Accessory.Id)
                {
                    item.State = e.NewValue;
                    return true;
                }
            }

            return false;
        }

        public bool Car_SetFunctionState(CarFunctionStateChangedEventArgs e)
        {
            foreach (iCar item in CommandStation.Cars)
            {
                if (item.Id == e.Car.Id)
                {
                    Function func = item.GetFunction(e.Number);

                    if (func == null)
                    {
                        // This break leaves the whole loop, so an unknown function number returns
                        // false without checking any later car that has the same Id.
                        break;
                    }

                    // Reports true once the state is applied, whether the function is switched
                    // on or off.
                    func.State = e.Value;
                    return true;
                }
            }

            return false;
        }

        public bool Locomotive_SetSpeed(LocomotiveSpeedChangedEventArgs e)
        {
            foreach (iCar item in CommandStation.Cars)
            {
                // A non-locomotive car with a matching Id is skipped, and the search goes on.
                if (item is Locomotive && item.Id == e.Locomotive.Id)
                {
                    (item as Locomotive).Speed = e.Value;
                    return true;
                }
            }

            return false;
        }

        public ConfigurationVariable ReadCV(iAccessory accessory, ConfigurationVariable cv)
        {
            CommandStation.ReadCV(accessory, cv);
            // Gives back the same cv object that was passed in, so any value the station writes
            // into it can be seen by the caller.
            return cv;
        }

        public ConfigurationVariable ReadCV(iCar car, ConfigurationVariable cv)
        {
            CommandStation.ReadCV(car, cv);
            return cv;
        }

        public bool WriteCV(iAccessory accessory, ConfigurationVariable cv)
        {
            // .Result blocks the calling thread until the write task ends; an exception in the
            // task comes back wrapped in an AggregateException.
            return CommandStation.WriteCV(accessory, cv).Result;
        }

        public bool WriteCV(iCar car, ConfigurationVariable cv)
        {
            return CommandStation.WriteCV(car, cv).Result;
        }

        public ICurrentUserDetails UserDetails {
            get {
                // The first access resolves the service and caches it. If Get returns null, the
                // lookup runs again on the next access.
                if(userDetails == null)
                {
                    userDetails = DependencyService.Get<ICurrentUserDetails>();
                }

                return userDetails;
            }
        }

        /// <summary>
        /// A nested contract for the current user: a picture as raw bytes and a display name.
        /// </summary>
        public interface ICurrentUserDetails {
            byte[] Picture { get; }
            string Name { get; }
        }
    }


}
