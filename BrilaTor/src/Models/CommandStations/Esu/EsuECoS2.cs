/*
 * Represents an ESU ECoS2 command station on the shared Esu Base class. The constructor passes the
 * address and optional data to Base and marks the car and accessory lists as managed. A static
 * event reports each ECoS2 that is found.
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
    public class EsuECoS2 : Base
    {
        public override string Model { get; } = "ESU ECoS2";

        public EsuECoS2(IPAddress ipAddress, Dictionary<string, string> data = null) : base(ipAddress, data)
        {
            HasManagedCarList = true;
            HasManagedAccessoryList = true;
        }

        public static event EventHandler<EsuECoS2FoundEventArgs> EsuECoS2Found;

        public static void OnEsuECoS2Found(EsuECoS2FoundEventArgs e)
        {
            EventHandler<EsuECoS2FoundEventArgs> handler = EsuECoS2Found;
            // The sender passed on is e.EsuECoS2, the station that was found.
            handler?.Invoke(e.EsuECoS2, e);
        }
    }
}
