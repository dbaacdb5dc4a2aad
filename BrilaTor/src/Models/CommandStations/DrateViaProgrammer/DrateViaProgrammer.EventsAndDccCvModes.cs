/*
 * Raises the programmer's and tester's state events and runs DCC configuration-variable commands
 * in programming mode and POM mode. Each On… method forwards its argument to the matching event.
 * OnTesterAuxiliariesChanged also splits one combined auxiliary update into ten per-output events,
 * and OnButtonPressed turns an LED bitmask into eight LED events. Sensor states are kept in the
 * sensorStates dictionary, which GetSensorState reads and SetSensorState updates, raising
 * SensorStateChanged only on a real change. The CV methods send the index, and the address where
 * there is one, as high byte then low byte through ExecuteCommand, take the first NoError response
 * as success, and otherwise throw DrateViaProgrammerException or return false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.EventArgs;
using BrilaTor.Models.Decoders;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    public partial class DrateViaProgrammer : iCommandStation
    {
        /// <summary>
        /// Raising through the null-conditional operator makes the call a no-op when nobody has
        /// subscribed, and derived classes can override it to hook in before or after the event.
        /// </summary>
        protected virtual void OnTrackVoltageCurrentChanged(DrateViaProgrammerTrackVoltageCurrentChangedArgs e)
        {
            TrackVoltageCurrentChanged?.Invoke(this, e);
        }
        public event EventHandler<DrateViaTesterAuxiliariesChangedArgs> TesterAuxiliariesChanged;
        /// <summary>
        /// Raises the combined event first and then one event per auxiliary output. The three
        /// arrays in the argument must each hold at least ten entries, or indexing throws partway
        /// through.
        /// </summary>
        protected virtual void OnTesterAuxiliariesChanged(DrateViaTesterAuxiliariesChangedArgs e)
        {
            TesterAuxiliariesChanged?.Invoke(this, e);
            // Fixed index mapping: 0 is Aux0 front, 1 is Aux0 rear, and 2 to 9 are Aux1 to Aux8.
            // These lines invoke the events directly, so overrides of the OnTesterAux…Changed
            // methods are not called from here. If a handler of the combined event throws, none of
            // the per-output events are raised.
            TesterAux0FrontChanged?.Invoke(this, new DrateViaTesterAuxiliaryChangedArgs(e.AuxiliaryIntervals[0],
                e.AuxiliaryPWMs[0], e.AuxiliaryFrequencies[0]));
            TesterAux0RearChanged?.Invoke(this, new DrateViaTesterAuxiliaryChangedArgs(e.AuxiliaryIntervals[1],
                e.AuxiliaryPWMs[1], e.AuxiliaryFrequencies[1]));
            TesterAux1Changed?.Invoke(this, new DrateViaTesterAuxiliaryChangedArgs(e.AuxiliaryIntervals[2],
                e.AuxiliaryPWMs[2], e.AuxiliaryFrequencies[2]));
            TesterAux2Changed?.Invoke(this, new DrateViaTesterAuxiliaryChangedArgs(e.AuxiliaryIntervals[3],
                e.AuxiliaryPWMs[3], e.AuxiliaryFrequencies[3]));
            TesterAux3Changed?.Invoke(this, new DrateViaTesterAuxiliaryChangedArgs(e.AuxiliaryIntervals[4],
                e.AuxiliaryPWMs[4], e.AuxiliaryFrequencies[4]));
            TesterAux4Changed?.Invoke(this, new DrateViaTesterAuxiliaryChangedArgs(e.AuxiliaryIntervals[5], 
                e.AuxiliaryPWMs[5], e.AuxiliaryFrequencies[5]));
            TesterAux5Changed?.Invoke(this, new DrateViaTesterAuxiliaryChangedArgs(e.AuxiliaryIntervals[6],
                e.AuxiliaryPWMs[6], e.AuxiliaryFrequencies[6]));
            TesterAux6Changed?.Invoke(this, new DrateViaTesterAuxiliaryChangedArgs(e.AuxiliaryIntervals[7],
                e.AuxiliaryPWMs[7], e.AuxiliaryFrequencies[7]));
            TesterAux7Changed?.Invoke(this, new DrateViaTesterAuxiliaryChangedArgs(e.AuxiliaryIntervals[8],
                e.AuxiliaryPWMs[8], e.AuxiliaryFrequencies[8]));
            TesterAux8Changed?.Invoke(this, new DrateViaTesterAuxiliaryChangedArgs(e.AuxiliaryIntervals[9],
                e.AuxiliaryPWMs[9], e.AuxiliaryFrequencies[9]));
        }
        /// <summary>
        /// Fired once per LED for every button report, so listeners may receive repeated On or Off
        /// values that did not change.
        /// </summary>
        public event EventHandler<ProgrammerLedStateChangedArgs> ProgrammerLedStateChanged;
        protected virtual void OnProgrammerLedStateChanged(ProgrammerLedStateChangedArgs e)
        {
            ProgrammerLedStateChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Each per-output event can be raised alone through its own On… method, or together with
        /// the others through OnTesterAuxiliariesChanged.
        /// </summary>
        public event EventHandler<DrateViaTesterAuxiliaryChangedArgs> TesterAux0FrontChanged;
        protected virtual void OnTesterAux0FrontChanged(DrateViaTesterAuxiliaryChangedArgs e)
        {
            TesterAux0FrontChanged?.Invoke(this, e);
        }
        public event EventHandler<DrateViaTesterAuxiliaryChangedArgs> TesterAux0RearChanged;
        protected virtual void OnTesterAux0RearChanged(DrateViaTesterAuxiliaryChangedArgs e)
        {
            TesterAux0RearChanged?.Invoke(this, e);
        }
        public event EventHandler<DrateViaTesterAuxiliaryChangedArgs> TesterAux1Changed;
        protected virtual void OnTesterAux1Changed(DrateViaTesterAuxiliaryChangedArgs e)
        {
            TesterAux1Changed?.Invoke(this, e);
        }
        public event EventHandler<DrateViaTesterAuxiliaryChangedArgs> TesterAux2Changed;
        protected virtual void OnTesterAux2Changed(DrateViaTesterAuxiliaryChangedArgs e)
        {
            TesterAux2Changed?.Invoke(this, e);
        }
        public event EventHandler<DrateViaTesterAuxiliaryChangedArgs> TesterAux3Changed;
        protected virtual void OnTesterAux3Changed(DrateViaTesterAuxiliaryChangedArgs e)
        {
            TesterAux3Changed?.Invoke(this, e);
        }
        public event EventHandler<DrateViaTesterAuxiliaryChangedArgs> TesterAux4Changed;
        protected virtual void OnTesterAux4Changed(DrateViaTesterAuxiliaryChangedArgs e)
        {
            TesterAux4Changed?.Invoke(this, e);
        }
        public event EventHandler<DrateViaTesterAuxiliaryChangedArgs> TesterAux5Changed;
        protected virtual void OnTesterAux5Changed(DrateViaTesterAuxiliaryChangedArgs e)
        {
            TesterAux5Changed?.Invoke(this, e);
        }
        public event EventHandler<DrateViaTesterAuxiliaryChangedArgs> TesterAux6Changed;
        protected virtual void OnTesterAux6Changed(DrateViaTesterAuxiliaryChangedArgs e)
        {
            TesterAux6Changed?.Invoke(this, e);
        }
        public event EventHandler<DrateViaTesterAuxiliaryChangedArgs> TesterAux7Changed;
        protected virtual void OnTesterAux7Changed(DrateViaTesterAuxiliaryChangedArgs e)
        {
            TesterAux7Changed?.Invoke(this, e);
        }
        public event EventHandler<DrateViaTesterAuxiliaryChangedArgs> TesterAux8Changed;
        protected virtual void OnTesterAux8Changed(DrateViaTesterAuxiliaryChangedArgs e)
        {
            TesterAux8Changed?.Invoke(this, e);
        }
        /// <summary>
        /// The SUSI and rail update events below only forward their arguments. Any progress or
        /// state logic is carried entirely by the argument types.
        /// </summary>
        public event EventHandler<DrateViaProgrammerSusiUpdateStateChangedArgs> SusiUpdateStateChanged;
        protected virtual void OnSusiUpdateStateChanged(DrateViaProgrammerSusiUpdateStateChangedArgs e)
        {
            SusiUpdateStateChanged?.Invoke(this, e);
        }

        public event EventHandler<DrateViaProgrammerRailUpdateStateChangedArgs> RailUpdateStateChanged;

        protected virtual void OnRailUpdateStateChanged(DrateViaProgrammerRailUpdateStateChangedArgs e)
        {
            RailUpdateStateChanged?.Invoke(this, e);
        }

        public event EventHandler<DrateViaProgrammerRailUpdateV2StateChangedArgs> RailUpdateV2StateChanged;

        protected virtual void OnRailUpdateV2StateChanged(DrateViaProgrammerRailUpdateV2StateChangedArgs e)
        {
            RailUpdateV2StateChanged?.Invoke(this, e);
        }

        public event EventHandler<DrateViaProgrammerRailUpdateCvBlockReceivedArgs> RailUpdateCvBlockReceived;

        protected virtual void OnRailUpdateCvBlockReceived(DrateViaProgrammerRailUpdateCvBlockReceivedArgs e)
        {
            RailUpdateCvBlockReceived?.Invoke(this, e);
        }
        public event EventHandler<DrateViaProgrammerAutomaticModeActiveStateChangedArgs> AutomaticModeActiveStateChanged;

        protected virtual void OnAutomaticModeActiveStateChanged(DrateViaProgrammerAutomaticModeActiveStateChangedArgs e)
        {
            AutomaticModeActiveStateChanged?.Invoke(this, e);
        }
        public event EventHandler<DrateViaTesterMotorChangedArgs> TesterMotorChanged;

        protected virtual void OnTesterMotorChanged(DrateViaTesterMotorChangedArgs e)
        {
            TesterMotorChanged?.Invoke(this, e);
        }
        public event EventHandler<DrateViaTesterSusiDataArgs> TesterSusiData;

        protected virtual void OnTesterSusiData(DrateViaTesterSusiDataArgs e)
        {
            TesterSusiData?.Invoke(this, e);
        }

        /// <summary>
        /// Raises only LED events, exactly eight of them, one for each bit of the low byte of
        /// LedStates. For example, LedStates 0x05 turns CurrentLimitSwitch and Prog On and leaves
        /// the other six Off.
        /// </summary>
        protected virtual void OnButtonPressed(DrateViaProgrammerButtonPressedEventArgs e)
        {
            // Bit 0 (value 1) drives the current-limit-switch LED, bit 1 (2) the long-address LED,
            // and bit 2 (4) the Prog LED.
            OnProgrammerLedStateChanged(new ProgrammerLedStateChangedArgs(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLed.CurrentLimitSwitch,
                (e.LedStates & 1) > 0 ?
                BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.On
                : BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.Off));
            OnProgrammerLedStateChanged(new ProgrammerLedStateChangedArgs(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLed.LongAddress,
                (e.LedStates & 2) > 0 ?
                BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.On
                : BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.Off));
            OnProgrammerLedStateChanged(new ProgrammerLedStateChangedArgs(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLed.Prog,
                (e.LedStates & 4) > 0 ?
                BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.On
                : BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.Off));

            // Bits 3 to 7 (values 8 to 128) map in order to Led1 through Led5. Bits above 7 are
            // ignored.
            OnProgrammerLedStateChanged(new ProgrammerLedStateChangedArgs(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLed.Led1,
                (e.LedStates & 8) > 0 ?
                BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.On
                : BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.Off));
            OnProgrammerLedStateChanged(new ProgrammerLedStateChangedArgs(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLed.Led2,
                (e.LedStates & 16) > 0 ?
                BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.On
                : BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.Off));
            OnProgrammerLedStateChanged(new ProgrammerLedStateChangedArgs(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLed.Led3,
                (e.LedStates & 32) > 0 ?
                BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.On
                : BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.Off));
            OnProgrammerLedStateChanged(new ProgrammerLedStateChangedArgs(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLed.Led4,
                (e.LedStates & 64) > 0 ?
                BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.On
                : BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.Off));
            OnProgrammerLedStateChanged(new ProgrammerLedStateChangedArgs(BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLed.Led5,
                (e.LedStates & 128) > 0 ?
                BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.On
                : BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums.eDrateViaProgrammerLedState.Off));
        }

        /// <summary>
        /// A sensor that has no entry in sensorStates reads as false rather than throwing.
        /// </summary>
        public bool GetSensorState(eDrateViaProgrammerSensor sensor)
        {
            return sensorStates.ContainsKey(sensor) && sensorStates[sensor];
        }

        /// <summary>
        /// Only sensors that already have an entry in sensorStates can be set. A sensor without an
        /// entry is ignored without adding it or raising an event, and setting the value it already
        /// holds raises nothing.
        /// </summary>
        public void SetSensorState(eDrateViaProgrammerSensor sensor, bool state)
        {
            if (sensorStates.ContainsKey(sensor) && sensorStates[sensor] != state)
            {
                // The dictionary is updated before the event is raised, so a handler that calls
                // GetSensorState already sees the new value.
                sensorStates[sensor] = state;
                OnSensorStateChanged(new DrateViaProgrammerSensorStateChangedEventArgs(sensor, state));
            }
        }

        public event EventHandler<DrateViaProgrammerSensorStateChangedEventArgs> SensorStateChanged;
        protected virtual void OnSensorStateChanged(DrateViaProgrammerSensorStateChangedEventArgs e)
        {
            SensorStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Schreibt einen DCC CV im Programmiermodus
        /// </summary>
        /// <param name="index">Der Index der zu schreibenden CV</param>
        /// <param name="value">Der Wert der neuen CV</param>
        /// <returns>Den Index und den Wert der geschriebenen CV</returns>
        /// <exception cref="DrateViaProgrammerException">Fehler bei der Ausführung des Befehls</exception>
        public async Task<KeyValuePair<ushort, byte>> DccConfigurationVariableProgModeWrite(ushort index, byte value)
        {
            // The 16-bit index goes high byte first. For example, index 1025 (0x0401) is sent as
            // 0x04, 0x01, followed by the value byte.
            DrateViaProgrammerMessage[] responses = await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariableProgModeWrite,
                new[] { (byte)(index >> 8), (byte)(index & 0xFF), value }, true);
            if (responses.Length > 0)
            {
                // Responses are scanned in order, and the first NoError response decides the
                // result. Any responses after it are ignored.
                foreach (DrateViaProgrammerMessage response in responses)
                {
                    if (response.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                    {
                        // Rebuilds the index from the echoed high and low bytes, and the value
                        // comes from Parameter[2]. For Parameter {0x04, 0x01, 0x2A} the result is
                        // (1025, 42). The pair therefore reflects what the device reported, not
                        // the caller's arguments.
                        ushort responseIndex = (ushort)(response.Parameter[0] << 8);
                        responseIndex += response.Parameter[1];
                        return new KeyValuePair<ushort, byte>(responseIndex, response.Parameter[2]);
                    }
                }
                // No response reported success. After a 250 ms pause the method throws with the
                // response code of the last response received.
                await Task.Delay(250);
                throw new DrateViaProgrammerException(responses[responses.Length - 1].ResponseCode.Value);
            }
            else
            {
                // An empty response array is reported as Unknown, again after a 250 ms pause.
                await Task.Delay(250);
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.Unknown);
            }
        }

        /// <summary>
        /// Liest einen DCC CV im Programmiermodus
        /// </summary>
        /// <param name="index">Der Index der zu lesenden CV</param>
        /// <returns>Den Index und den Wert der gelesenen CV</returns>
        /// <exception cref="DrateViaProgrammerException">Fehler bei der Ausführung des Befehls</exception>
        public async Task<KeyValuePair<ushort, byte>> DccConfigurationVariableProgModeRead(ushort index)
        {
            // Sends only the two index bytes. The value read comes back in the third parameter
            // byte of the successful response.
            DrateViaProgrammerMessage[] responses = await ExecuteCommand(
                eDrateViaProgrammerCommands.DccConfigurationVariableProgModeRead,
                new[] { (byte)(index >> 8), (byte)(index & 0xFF) }, true);
            if (responses.Length > 0)
            {
                foreach (DrateViaProgrammerMessage response in responses)
                {
                    if (response.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                    {
                        // Same big-endian decoding as the write: Parameter[0] is the high byte of
                        // the index, Parameter[1] the low byte, and Parameter[2] the value read.
                        ushort responseIndex = (ushort)(response.Parameter[0] << 8);
                        responseIndex += response.Parameter[1];
                        return new KeyValuePair<ushort, byte>(responseIndex, response.Parameter[2]);
                    }
                }
                // Failure handling matches the write: a 250 ms pause, then either the last
                // response code or Unknown when nothing came back.
                await Task.Delay(250);
                throw new DrateViaProgrammerException(responses[responses.Length - 1].ResponseCode.Value);
            }
            else
            {
                await Task.Delay(250);
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.Unknown);
            }
        }

        /// <summary>
        /// Verifiziert einen DCC CV im Programmiermodus.
        /// </summary>
        /// <param name="index">Der Index der zu verifizierenden CV</param>
        /// <param name="value">Der Wert der zu verifizierenden CV</param>
        /// <returns>Auswertungsergebnis</returns>
        public async Task<bool> DccConfigurationVariableProgModeVerify(ushort index, byte value)
        {
            DrateViaProgrammerMessage[] responses = await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariableProgModeVerify,
                new[] { (byte)(index >> 8), (byte)(index & 0xFF), value }, true);
            if (responses.Length > 0)
            {
                foreach (DrateViaProgrammerMessage response in responses)
                {
                    if (response.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Schreibt einen DCC CV im POM Modus
        /// </summary>
        /// <param name="address">Die Adresse des zu manipulierenden Dekoders</param>
        /// <param name="index">Der Index der zu schreibenden CV</param>
        /// <param name="value">Der Wert der neuen CV</param>
        /// <returns>Den Index und den Wert der geschriebenen CV</returns>
        /// <exception cref="DrateViaProgrammerException">Fehler bei der Ausführung des Befehls</exception>
        public async Task<KeyValuePair<ushort, byte>> DccConfigurationVariablePomModeWrite(ushort address, ushort index, byte value)
        {
            // The payload is five bytes: decoder address high and low, CV index high and low, then
            // the value. Address 3 with index 29 and value 6 becomes 0x00, 0x03, 0x00, 0x1D, 0x06.
            DrateViaProgrammerMessage[] responses = await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeWrite,
                new[] { (byte)(address >> 8), (byte)(address & 0xFF), (byte)(index >> 8), (byte)(index & 0xFF), value }, true);
            if (responses.Length > 0)
            {
                foreach (DrateViaProgrammerMessage response in responses)
                {
                    if (response.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                    {
                        ushort responseIndex = (ushort)(response.Parameter[0] << 8);
                        responseIndex += response.Parameter[1];
                        // The 50 ms pause happens only on success, before returning. Unlike the
                        // programming-mode methods, failures here throw at once with no pause.
                        await Task.Delay(50); //Las die Zentrale einmal schnaufen
                        return new KeyValuePair<ushort, byte>(responseIndex, response.Parameter[2]);
                    }
                }
                // Throws with the code of the last response when none succeeded, or with Unknown
                // when the response array is empty.
                throw new DrateViaProgrammerException(responses[responses.Length - 1].ResponseCode.Value);
            }
            else
            {
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.Unknown);
            }
        }

        /// <summary>
        /// Liest einen DCC CV im POM Modus
        /// </summary>
        /// <param name="address">Die Adresse des zu manipulierenden Dekoders</param>
        /// <param name="index">Der Index der zu lesenden CV</param>
        /// <returns>Den Index und den Wert der gelesenen CV</returns>
        /// <exception cref="DrateViaProgrammerException">Fehler bei der Ausführung des Befehls</exception>
        public async Task<KeyValuePair<ushort, byte>> DccConfigurationVariablePomModeRead(ushort address, ushort index)
        {
            // Four-byte payload: address then index, each high byte first. The successful response
            // echoes the index in its first two parameter bytes and the value in the third.
            DrateViaProgrammerMessage[] responses = await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariablePomModeRead,
                new[] { (byte)(address >> 8), (byte)(address & 0xFF), (byte)(index >> 8), (byte)(index & 0xFF) }, true);
            if (responses.Length > 0)
            {
                foreach (DrateViaProgrammerMessage response in responses)
                {
                    if (response.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                    {
                        ushort responseIndex = (ushort)(response.Parameter[0] << 8);
                        responseIndex += response.Parameter[1];
                        // A shorter 10 ms pause than the POM write, again only on the success
                        // path.
                        await Task.Delay(10); //Las die Zentrale einmal schnaufen
                        return new KeyValuePair<ushort, byte>(responseIndex, response.Parameter[2]);
                    }
                }
                throw new DrateViaProgrammerException(responses[responses.Length - 1].ResponseCode.Value);
            }
            else
            {
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.Unknown);
            }
        }

        /// <summary>
        /// Schreibt einen Nicht-DCC CV im POM Modus
        /// </summary>
        /// <param name="address">Die Adresse des zu manipulierenden Dekoders</param>
        /// <param name="page">Die zu setzende Page</param>
        /// <param name="bank">Die zu setzende Bank</param>
        /// <param name="index">Der Index der CV innerhalb der Page und Bank</param>
        /// <param name="values">Die 4 zu schreibenden Werte</param>
        /// <returns>Den Index und die Werte der geschriebenen CV</returns>
        /// <exception cref="DrateViaProgrammerException">Fehler bei der Ausführung des Befehls</exception>
        public async Task<KeyValuePair<byte, byte[]>> DccConfigurationVariableXPomModeWrite(ushort address, byte page, byte bank, byte index, byte[] values)
        {
            // The values array must hold exactly four bytes, or the method throws Unknown before
            // anything is sent. A null array fails here with a NullReferenceException when Length
            // is read.
            if (values.Length != 4) throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.Unknown);
            // Nine-byte payload: address high and low, page, bank, index, then the four values in
            // array order.
            DrateViaProgrammerMessage[] responses = await ExecuteCommand(eDrateViaProgrammerCommands.DccConfigurationVariableXPomModeWrite,
                new[] {
                    (byte)(address >> 8), (byte)(address & 0xFF), page,
                    bank, index, values[0], values[1], values[2], values[3]
                }, true);
            // An empty response array skips the loop and falls through to the throw below.
            foreach (DrateViaProgrammerMessage response in responses)
            {
                if (response.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    // Returns the caller's own index and the same values array instance, not data
                    // parsed from the response. A caller that later changes the array also changes
                    // the returned pair.
                    return new KeyValuePair<byte, byte[]>(index, values);
                }
            }
            // Every failure is reported as Unknown, regardless of the response codes the device
            // returned.
            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.Unknown);
        }
    }
}
