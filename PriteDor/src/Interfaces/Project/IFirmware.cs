/*
 * Covers firmware updates: the current version as key and value string pairs, a void availability
 * check beside two availability properties, and an asynchronous install. The install takes an
 * IProgressState and optional data that defaults to null.
 */
using BrilaTor.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriteDor.Interfaces.Project
{
    public interface IFirmware: System.ComponentModel.INotifyPropertyChanged
    {
        bool HasFirmwareUpdate
        { get; }

        KeyValuePair<string,string>[] FirmwareVersionCurrent
        { get; }
        bool IsFirmwareUpdateAvailable
        { get; }
        void CheckFirmwareUpdateAvailable();
        string[] FirmwareUpdateAvailable
        { get; }
        Task<bool> InstallFirmwareUpdate(IProgressState progressState, byte[] data = null);
    }
}
