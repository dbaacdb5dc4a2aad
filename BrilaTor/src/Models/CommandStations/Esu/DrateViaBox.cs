/*
 * Represents a SOLDERA SmartBox command station on top of the shared Esu Base class. The
 * constructor passes the IP address and the optional data dictionary to Base, then marks the car
 * and accessory lists as managed. A static event lets listeners hear about each box that is found.
 */
using System;
using System.Collections.Generic;
using System.Net;
using BrilaTor.EventArgs;
using BrilaTor.Helpers;
using BrilaTor.Models.CommandStations.Esu;
using BrilaTor.Models.CommandStations.Esu.Platform2;

namespace BrilaTor.Models.CommandStations.Esu
{
    public class DrateViaBox : Base
    {
        public override string Model { get; } = "SOLDERA SmartBox";

        public DrateViaBox(IPAddress ipAddress, Dictionary<string, string> data = null) : base(ipAddress, data)
        {
            HasManagedCarList = true;
            HasManagedAccessoryList = true;
        }

        public static event EventHandler<DrateViaBoxFoundEventArgs> DrateViaBoxFound;

        public static void OnDrateViaBoxFound(DrateViaBoxFoundEventArgs e)
        {
            EventHandler<DrateViaBoxFoundEventArgs> handler = DrateViaBoxFound;
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot cause a null reference; the sender is the found box from the event
            // args.
            handler?.Invoke(e.DrateViaBox, e);
        }
    }
}
