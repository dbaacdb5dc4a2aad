/*
 * Asks the programmer for its automatic-send settings with one command and turns the first
 * parameter byte of the first reply into four boolean fields. Any failure, whether an error code
 * or an empty reply, goes to the Error event instead of being thrown.
 */
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.EventArgs;
using System;
using Xamarin.Forms;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    /// <summary>
    /// DrateViaProgrammer
    /// </summary>
    public partial class DrateViaProgrammer : iCommandStation
    {
        /// <summary>
        /// Lese Einstellung automatische Uebertragung
        /// </summary>
        private async void ReadSettingAutoSend()
        {
            try
            {
                DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SettingGetAutoSend);
                // An empty reply array is treated as no answer and reported as NotResponding.
                if (messages.Length > 0)
                {
                    if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                    {
                        // Each flag is one bit of the first parameter byte: bit 0 is voltage, bit
                        // 1 is LED, bit 4 is tester and bit 6 is tester Susi. For 0b00010011 the
                        // first three are true and the Susi flag is false.
                        SetProperty(ref isAutoSendVoltage, (messages[0].Parameter[0] & 0b00000001) != 0, "SettingGetAutoSend");
                        SetProperty(ref isAutoSendLed, (messages[0].Parameter[0] & 0b00000010) != 0, "SettingGetAutoSend");
                        SetProperty(ref isAutoSendTester, (messages[0].Parameter[0] & 0b00010000) != 0, "SettingGetAutoSend");
                        SetProperty(ref isAutoSendTesterSusi, (messages[0].Parameter[0] & 0b01000000) != 0, "SettingGetAutoSend");
                    }
                    else
                    {
                        throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)messages[0].ResponseCode);
                    }
                }
                else
                {
                    throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.NotResponding);
                }
            }
            catch (Exception exception)
            {
                // The method is async void, so no caller can await its exceptions; they end up
                // here and go to Error subscribers.
                OnError(exception);
            }
        }

        /// <summary>Raised with the failure of a background request (one nobody awaits).</summary>
        public event EventHandler<Exception> Error;
        protected virtual void OnError(Exception exception)
        {
            Error?.Invoke(this, exception);
        }
    }
}
