/*
 * Controls SUSI. It covers an enable switch, choosing a device from a list of key/label pairs,
 * throttle speeds and regulation, drive lock status, function switching, and async reading and
 * writing of configuration variables. CanEditConfigurationVariables and HasSusiThrottle are the
 * feature flags for those groups.
 */
using BrilaTor.Models.Cars;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriteDor.Interfaces.CommandStation
{
    public interface ISusi
    {
        // Property: SUSI is enabled
        public bool IsSusiEnabled { get; set; }

        /// <summary>
        /// Each entry pairs an object key with a display string. SusiSelectedDevice is nullable, so
        /// no device may be selected.
        /// </summary>
        public KeyValuePair<object, string>[] GetSusiAvailableDevices();
        public KeyValuePair<object, string>? SusiSelectedDevice { get; set; }

        public bool HasSusiThrottle { get; }
        /// <summary>
        /// The requested speed and the current speed are separate Speed values, and both are
        /// settable.
        /// </summary>
        public Speed SusiRequestedSpeed { get; set; }
        public Speed SusiCurrentSpeed { get; set; }
        public byte SusiRegulation { get; set; }

        public bool IsSusiDriveLock { get; }
        public event EventHandler<System.EventArgs>? SusiDriveLockStateChanged;
        /// <summary>
        /// IsSusiDriveLock is read-only. CheckSusiDriveLock requests a check, and
        /// SusiDriveLockStateChanged reports the change.
        /// </summary>
        public void CheckSusiDriveLock();

        public void SetSusiFunctionState(byte function, bool value);

        public bool CanEditConfigurationVariables { get; }
        /// <summary>
        /// Both read and write address a variable by a cv124 byte and an index, and both return a
        /// byte.
        /// </summary>
        public Task<byte> SusiConfigurationVariableRead(byte cv124, byte index);
        public Task<byte> SusiConfigurationVariableWrite(byte cv124, byte index, byte value);
    }
}
