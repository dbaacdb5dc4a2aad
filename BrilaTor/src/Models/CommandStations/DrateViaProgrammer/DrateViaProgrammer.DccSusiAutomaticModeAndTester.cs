using BrilaTor.Enums;
using BrilaTor.Exceptions;
using BrilaTor.Extensions;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Cars;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Translation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
    /// <summary>
    /// Implementation of the CommandStation interface for the Soldera SmartProgrammer.
    /// </summary>
    public partial class DrateViaProgrammer : iCommandStation
    {
        /// <summary>
        /// This method is used to add the specified DCC locomotive to the SmartProgrammer's internal list. 
        /// Although this method automatically returns TRUE, the locomotive may not be added to the internal list (If the internal list is full). 
        /// To get a list of all locomotives in the internal list, use the DccGetLocomotives method. 
        /// The locomotives is the SmartProgrammer's internal list may be updated via the DccLocomotiveSetSpeed and DccLocomotiveSetFunctions methods.
        /// </summary>
        /// <param name="address">DCC address of the locomotive to add (1 - 10239, 65535 = all locomotives).</param>
        /// <returns>True if the command was successfully excuted.</returns>
        public async Task<bool> DccAddLocomotive(ushort address)
        {
            // The address goes out high byte first, so 10239 is sent as 0x27 0xFF and 65535 as
            // 0xFF 0xFF. Any reply is ignored, so true only means the request was sent, not that
            // the locomotive was listed.
            await ExecuteCommand(eDrateViaProgrammerCommands.DccAddLocomotive, new byte[] { (byte)(address >> 8), (byte)(address & 255) }, false);

            return true;
        }

        /// <summary>
        /// This method is used to clear all the DCC locomotives from the SmartProgrammer's internal list.
        /// </summary>
        /// <returns>True if the command was successfully excuted.</returns>
        public async Task<bool> DccClearAllLocomotives()
        {
            // 65535 is the address that stands for all locomotives, so this clears the whole
            // internal list in one command.
            return await DccClearLocomotive(65535);
        }

        /// <summary>
        /// Locomotives may be removed from the internal list when they have not been used for 
        /// at least 5 minutes and if the Config variable is set to zero. 
        /// Use this method to manually remove a locomotive from the SmartProgrammer's internal list.
        /// </summary>
        /// <param name="address">DCC address of the locomotive to clear (0 - 10239, 65535 = all locomotives).</param>
        /// <returns>True if the command was successfully excuted.</returns>
        public async Task<bool> DccClearLocomotive(ushort address)
        {
            // The address is split high byte first, the same way as in DccAddLocomotive. The reply
            // is not inspected, so true is returned even if the address was not in the list.
            await ExecuteCommand(eDrateViaProgrammerCommands.DccClearLocomotive, new byte[] { (byte)(address >> 8), (byte)(address & 255)}, false);

            return true;
        }

        /// <summary>
        /// This method is used to obtain the DCC locomotives in the SmartProgrammer's internal list.
        /// </summary>
        /// <returns>The locomotives in the SmartProgrammer's internal list.</returns>
        public async Task<DccGetLocomotiveResponse[]> DccGetLocomotives()
        {
            // The device may answer with several messages, one per listed locomotive.
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.DccGetLocomotives, new byte[0], true);

            // When no message comes back at all, the code throws with response code 254.
            if (messages.Length > 0)
            {
                List<DccGetLocomotiveResponse> locomotives = new List<DccGetLocomotiveResponse>();
                foreach (DrateViaProgrammerMessage message in messages)
                {
                    // WaitForData is accepted alongside NoError, since a multi-message answer can
                    // carry it on its entries. Any other response code aborts the whole list with
                    // an exception.
                    if (message.ResponseCode == eDrateViaProgrammerResponseCodes.NoError || message.ResponseCode == eDrateViaProgrammerResponseCodes.WaitForData)
                    {
                        // Only messages echoing the DccAddLocomotive command describe a
                        // locomotive. Messages with other commands are skipped without error.
                        if (message.Command == eDrateViaProgrammerCommands.DccAddLocomotive)
                        {
                            // The address is big endian in Parameter[0..1], e.g. 0x27, 0xFF gives
                            // 10239. Each message needs at least 12 parameter bytes, or the
                            // indexing below throws.
                            ushort address = (ushort)(message.Parameter[0] << 8);
                            address += message.Parameter[1];
                            // Parameters 2 and 3 are passed through unchanged. The 8 bytes after
                            // them become a 64-bit BitArray of function states, least significant
                            // bit of each byte first.
                            locomotives.Add(new DccGetLocomotiveResponse(address,
                                message.Parameter[2], message.Parameter[3],
                                new BitArray(new byte[] { message.Parameter[4], message.Parameter[5], message.Parameter[6], message.Parameter[7], message.Parameter[8], message.Parameter[9], message.Parameter[10], message.Parameter[11] })));
                        }
                    }
                    else
                        throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)message.ResponseCode);
                }
                // This can be empty when messages arrived but none echoed DccAddLocomotive.
                return locomotives.ToArray();
            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);
        }

        /// <summary>
        /// This method is similar to the DccLocomotiveSetFunctions method. 
        /// The speed value of the specified locomotive is written to the DCC command station. 
        /// Once this method has been successfully executed, the specified locomotive will change speed when passing an appropriate block.
        /// </summary>
        /// <param name="address">(DCC) address of the locomotive (0 - 10239).</param>
        /// <param name="speed">Speed value.</param>
        /// <returns>A KeyValuePair: The Int16 is the locomotive address, the Speed the requested speed.</returns>
        public async Task<KeyValuePair<ushort, Speed>> DccLocomotiveSetSpeed(ushort address, Speed speed)
        {
            // Request layout: address high byte, address low byte, then the speed as one byte.
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.DccLocomotiveSetSpeed, new byte[] {
                (byte)(address >> 8), (byte)(address & 255), speed.ToByte()
            }, true);
            // A locomotive not yet in the device list is answered with LocoAddressNotInList. The
            // request is then resent once for each such message in the first reply. The loop keeps
            // walking the first reply, while messages is replaced by the newest answer.
            if (messages.Length > 0 && messages.Length > 0)
            {
                foreach(DrateViaProgrammerMessage message in messages)
                {
                    if(message.ResponseCode == eDrateViaProgrammerResponseCodes.LocoAddressNotInList)
                    {
                        // This 100 ms pause comes before each resend.
                        await Task.Delay(100);
                        messages = await ExecuteCommand(eDrateViaProgrammerCommands.DccLocomotiveSetSpeed, new byte[] {
                            (byte)(address >> 8), (byte)(address & 255), speed.ToByte()
                        }, true);
                    }
                }
            }

            // The first NoError message wins. The address and speed returned are the ones echoed
            // by the device, not the arguments.
            for(int i = 0; i < messages.Length; i++)
            {
                if (messages[i].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    ushort readAddress = (ushort)(messages[i].Parameter[0] << 8);
                    readAddress += messages[i].Parameter[1];
                    return new KeyValuePair<ushort, Speed>(readAddress, new Speed(messages[i].Parameter[2]));
                }
            }

            // No NoError message, including an empty reply, ends in response code 254.
            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);
        }

        /// <summary>
        /// This method writes the functions state(s) of the specified DCC locomotive address(es) to the DCC command station. 
        /// Once this method has been successfully executed, the specified locomotive will switch the function(s) accordingly when passing an appropriate block.
        /// </summary>
        /// <param name="address">(DCC) address of the locomotive (1 - 9999).</param>
        /// <param name="functions">State of the function(s) to be turned on/off (0 - 68). Intended for testruns only.</param>
        /// <returns>A KeyValuePair: The Int16 is the locomotive address, the array the requested functions.</returns>
        public async Task<KeyValuePair<ushort, bool[]>> DccLocomotiveSetFunctions(ushort address, bool[] functions)
        {
            // The 11 bytes are the 2 address bytes (high first) and then 9 function bytes. That is
            // 72 bits, enough for functions 0 to 68.
            byte[] data = new byte[] { (byte)(address >> 8), (byte)(address & 255), 0, 0, 0, 0, 0, 0, 0, 0, 0 };

            #region "convert booleans to bytes"
            // Functions past the end of the array count as off, so a shorter array is accepted.
            // Entries beyond index 68 are ignored.
            for (int i = 0; i < 69; i++)
            {
                if (i < functions.Length && functions[i])
                {
                    switch (i)
                    {
                        // F0 sits in bit 4 of the first function byte, and F1 to F4 in bits 0 to
                        // 3.
                        case 0: data[2] |= 0b00010000; break;
                        case 1: data[2] |= 0b00000001; break;
                        case 2: data[2] |= 0b00000010; break;
                        case 3: data[2] |= 0b00000100; break;
                        case 4: data[2] |= 0b00001000; break;
                        // From F5 on, function i goes to bit (i + 3) % 8 of byte (i + 3) / 8 + 2.
                        // So F5 is data[3] bit 0, F12 is data[3] bit 7, F13 is data[4] bit 0, and
                        // F68 is data[10] bit 7, the last bit of the array.
                        default: data[(int)Math.Floor((double)((i + 3) / 8)) + 2] |= (byte)(1 << ((i + 3) % 8)); break;
                    }
                }
            }
            #endregion
            
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.DccLocomotiveSetFunctions, data, true);
            if (messages.Length > 0 && messages.Length > 0)
            {
                foreach (DrateViaProgrammerMessage message in messages)
                {
                    if (message.ResponseCode == eDrateViaProgrammerResponseCodes.LocoAddressNotInList)
                    {
                        // This blocks the current thread for 100 ms before the resend.
                        Thread.Sleep(100);
                        messages = await ExecuteCommand(eDrateViaProgrammerCommands.DccLocomotiveSetFunctions, data, true);
                    }
                }
            }

            if (messages.Length > 0)
            {
                foreach (DrateViaProgrammerMessage message in messages)
                {
                    if (message.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                    {
                        try
                        {
                            ushort readAddress = (ushort)(message.Parameter[0] << 8);
                            readAddress += message.Parameter[1];

                            // The 9 echoed function bytes give 72 bits. BitArray numbers them byte
                            // by byte, least significant bit first, which mirrors the packing
                            // above.
                            BitArray data2 = new BitArray(new byte[] { message.Parameter[2], message.Parameter[3], message.Parameter[4], message.Parameter[5], message.Parameter[6], message.Parameter[7], message.Parameter[8], message.Parameter[9], message.Parameter[10] });
                            List<bool> resendFunctions = new List<bool>();

                            #region "convert bytes to booleans"
                            // This reverses the packing: F0 from bit 4, F1 to F4 from bits 0 to 3,
                            // and Fi from bit i + 3. For example, F5 reads bit 8, which is bit 0
                            // of the second byte. With 72 bits, F68 reads bit 71, so the else
                            // branch is never reached at this size.
                            for (int i = 0; i < 69; i++)
                            {
                                if (data2.Length > i + 3)
                                {
                                    switch (i)
                                    {
                                        case 0: resendFunctions.Add(data2[4]); break;
                                        case 1: resendFunctions.Add(data2[0]); break;
                                        case 2: resendFunctions.Add(data2[1]); break;
                                        case 3: resendFunctions.Add(data2[2]); break;
                                        case 4: resendFunctions.Add(data2[3]); break;
                                        default: resendFunctions.Add(data2[i + 3]); break;
                                    }
                                }
                                else
                                    resendFunctions.Add(false);
                            }
                            #endregion
                            
                            return new KeyValuePair<ushort, bool[]>(readAddress, resendFunctions.ToArray()); ;
                        }
                        catch (Exception)
                        {
                            // If the echoed parameters are too short to parse, the requested
                            // address and functions are returned as if confirmed.
                            return new KeyValuePair<ushort, bool[]>(address, functions);
                        }
                    }
                }
            }

            // This is reached when no message reports NoError.
            throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);
        }

        /// <summary>
        /// This method writes the position of the specified DCC accessory to the DCC command station. 
        /// Once this method has been successfully executed, the specified accessory will switch the position accordingly when passing an appropriate block.
        /// </summary>
        /// <param name="address">(DCC) accessory address (1 - 2044).</param>
        /// <param name="position">Position of the action (0 = off, 1 = on).</param>
        /// <returns></returns>
        public async Task<KeyValuePair<ushort, byte>> DccAccessorySetState(ushort address, byte position)
        {
            // Request layout: address high byte, address low byte, then position. Only the first
            // reply message is examined.
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.DccAccessorySetState, new byte[] { (byte)(address >> 8), (byte)(address & 255), position }, true);

            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    ushort readAddress = (ushort)(messages[0].Parameter[0] << 8);
                    readAddress += messages[0].Parameter[1];
                    // The returned address and position are the device's echo, not the arguments.
                    return new KeyValuePair<ushort, byte>(readAddress, messages[0].Parameter[2]);
                }
                throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)messages[0].ResponseCode);
            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);
        }
        
        /// <summary>
        /// This method defines if a DCC locomotive on the SUSI bus should receive DCC commands from the track. 
        /// This means that, if activated, a SUSI locomotive will react like a DCC locomotive receiving commands directly from the DCC command station. 
        /// For this to happen, the connection between the Prog-In and Main-Out RJ-45 connectors on the rear of the SmartProgrammer have to be made. 
        /// If this method is called with action = 0, the track signal will receive commands from a DCC command station but they are not forwarded to a SUSI locomotive. 
        /// In this case, the track may be used as an additional power source. This feature is also used by the SusiDecoder-Tester. 
        /// If this method is called with action = 1, any DCC command will be sent to all DCC receivers. Please note that all Prog-In RJ-12 pins are used.
        /// It is advised to retain this setting in the config sector of a SUSI decoder built on a developer board as it will return DCC commands when powered up. 
        /// This method works together with the Susi_Get method in the SUSI library.
        /// </summary>
        /// <param name="isEnabled">Current status of the track signal reception (0 = deactivated 1 = activated).</param>
        /// <returns></returns>
        public async Task<bool> DccSusiSetState(bool isEnabled)
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.DccSusiSetState, new byte[] { (byte)(isEnabled ? 1 : 0) }, true);

            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    // Only a reported value of exactly 1 counts as enabled.
                    return messages[0].Parameter[0] == 1;
                }
                throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)messages[0].ResponseCode);
            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);
        }

        public bool DccSusiState
        {
            get { return dccSusiState; }
            set
            {
                // This blocks until the device answers. The field stores the state the device
                // reports, which can differ from the assigned value. A device error propagates out
                // of the setter, and the field is left unchanged.
                dccSusiState = AsyncHelpers.RunSync<bool>(async () => await DccSusiSetState(value));
                OnPropertyChanged(nameof(DccSusiState));
            }
        }

        /// <summary>
        /// This method is used to assign a speed value to the SUSI interface. It will be sent to the next locomotive with SUSI decoder passing the 
        /// SmartProgrammer. Depending on the current speed value stored in the SUSI decoder, this locomotive will automatically increase/decrease its speed.
        /// </summary>
        /// <param name="speed">Requested speed value (0 - 3).</param>
        /// <returns></returns>
        public async Task<byte> SusiSetRequestedSpeed(byte speed)
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SusiSetRequestedSpeed, new byte[] { speed }, true);

            if (messages.Length > 0)
            {
                // SusiBusy is treated as success here, like NoError.
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError || messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.SusiBusy)
                {
                    try
                    {
                        // If the reply carries no parameter, the exception is swallowed. The
                        // method then returns whatever the field already held, e.g. the value just
                        // assigned through the setter.
                        susiRequestedSpeed = messages[0].Parameter[0];
                        OnPropertyChanged(nameof(SusiRequestedSpeed));
                    }
                    catch (Exception) { }

                    return SusiRequestedSpeed;
                }
                throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)messages[0].ResponseCode);
            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);
        }

        public byte SusiRequestedSpeed
        {
            get { return susiRequestedSpeed; }
            set
            {
                susiRequestedSpeed = value;
                // This call is not awaited. The setter returns at once with the assigned value
                // stored, and the field may change again when the device echoes its own value.
                // Errors from the task do not reach the caller.
                SusiSetRequestedSpeed(value);
            }
        }
        
        /// <summary>
        /// This method can be used to set the current speed value in the SUSI decoder.
        /// </summary>
        /// <param name="speed">Speed value (0 - 7). 0 = Locomotive stops 7 = Locomotive runs at full power</param>
        /// <returns></returns>
        public async Task<byte> SusiSetSpeed(byte speed)
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SusiSetSpeed, new byte[] { speed }, true);

            if (messages.Length > 0)
            {
                // The first NoError or SusiBusy message is used. If there is none, the exception
                // carries the code of the first message.
                for (int i = 0; i < messages.Length; i++)
                {
                    if (messages[i].ResponseCode == eDrateViaProgrammerResponseCodes.NoError || messages[i].ResponseCode == eDrateViaProgrammerResponseCodes.SusiBusy)
                    {
                        try
                        {
                            // SetProperty stores the echoed speed and raises the change
                            // notification. A missing parameter leaves the previous value in
                            // place.
                            SetProperty(ref susiSpeed, messages[i].Parameter[0], nameof(SusiSpeed));
                        }
                        catch (Exception) { }

                        return SusiSpeed;
                    }
                }

                throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)messages[0].ResponseCode);
            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);
        }
        public byte SusiSpeed
        {
            get { return susiSpeed; }
            set
            {
                susiSpeed = value;
                // This is not awaited, in the same way as the SusiRequestedSpeed setter.
                SusiSetSpeed(value);
            }
        }

        /// <summary>
        /// This method is used to set the speed regulation value in the SUSI decoder.
        /// </summary>
        /// <param name="regulation">Regulation value (0 - 31). 0 = Reversible dc-motor - no speed regulation 1 - 31 = PWM motor with speed regulation</param>
        /// <returns></returns>
        public async Task<byte> SusiSetRegulation(byte regulation)
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SusiSetRegulation, new byte[] { regulation }, true);
                
            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    // The stored regulation is the device's echo (0 to 31), not the requested
                    // value.
                    SetProperty(ref susiRegulation, messages[0].Parameter[0], nameof(SusiRegulation));
                    return SusiRegulation;
                }
                throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)messages[0].ResponseCode);

            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);

        }
        public byte SusiRegulation
        {
            get { return susiRegulation; }
            set
            {
                susiRegulation = value;
                // This is not awaited. The setter returns before the device confirms.
                SusiSetRegulation(value);
            }
        }

        /// <summary>
        /// This method transmits the functions state array through the SUSI bus to the next SUSI locomotive.
        /// </summary>
        /// <param name="functions">Contains the boolean values of the states of functions 0 - 68, index 0 = Function 0, ...</param>
        /// <returns></returns>
        public async Task<bool[]> SusiSetFunctions(bool[] functions)
        {
            // The SUSI packet has no address, only 9 function bytes, 72 bits for F0 to F68.
            byte[] data = new byte[9];

            #region "convert booleans to bytes"
            for(int i = 0; i < 69; i++)
            {
                if(i < functions.Length && functions[i])
                {
                    switch(i)
                    {
                        case 0: data[0] |= 0b00010000; break;
                        case 1: data[0] |= 0b00000001; break;
                        case 2: data[0] |= 0b00000010; break;
                        case 3: data[0] |= 0b00000100; break;
                        case 4: data[0] |= 0b00001000; break;
                        // F0 to F4 use the same bits of data[0] as in the DCC layout. From F5 on,
                        // function i goes to bit (i - 5) % 8 of byte (i - 5) / 8 + 1. So F5 is
                        // data[1] bit 0, F13 is data[2] bit 0, and F68 is data[8] bit 7.
                        default: data[(int)Math.Floor((double)((i - 5) / 8)) + 1] |= (byte)(1 << ((i - 5) % 8)); break;
                    }
                }
            }
            #endregion
            
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.SusiSetFunctions, data, true);

            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError || messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.SusiBusy)
                {
                    List<bool> resendFunctions = new List<bool>();

                    #region "convert bytes to booleans"
                    for (int i = resendFunctions.Count; i < 69; i++)
                        resendFunctions.Add(false);
                    #endregion

                    return resendFunctions.ToArray();
                }
                throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)messages[0].ResponseCode);
            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);
        }

        /// <summary>
        /// This method switches the automatic mode of the SUSI decoder on or off.
        /// </summary>
        /// <param name="isEnabled">True - The SUSI decoder intelligent functions will be turned on. False - The SUSI decoder intelligent functions will be turned off.</param>
        /// <returns></returns>
        public async Task<bool> AutomaticModeSetStatus(bool isEnabled)
        {
            // The device expects 255 for on and 0 for off, and it reports the state in the same
            // coding.
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.AutomaticModeStatus, new byte[] { (byte)(isEnabled ? 255 : 0) }, true);

            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError || messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.SusiBusy)
                {
                    // Any reported value other than 255 is read as off.
                    automaticModeStatus = messages[0].Parameter[0] == 255;
                    OnPropertyChanged(nameof(AutomaticModeStatus));
                    return automaticModeStatus;
                }
                throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)messages[0].ResponseCode);

            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);
        }

        public bool AutomaticModeStatus
        {
            get { return automaticModeStatus; }
            set
            {
                // The setter only issues the command. The field and the PropertyChanged event are
                // updated inside AutomaticModeSetStatus from the device's answer.
                AsyncHelpers.RunSync<bool>(async () => await AutomaticModeSetStatus(value));
            }
        }

        /// <summary>
        /// This method is used to update SUSI automat functions.
        /// </summary>
        /// <param name="data">Data of size 1 - 33024</param>
        /// <returns></returns>
        public Task<bool> AutomaticModeUpdate(byte[] data, IProgressState state = null)
        {
            // The returned task never faults. Any exception, including a null data array,
            // completes it with false.
            TaskCompletionSource<bool> response = new TaskCompletionSource<bool>();

            // The transfer runs on a pool thread, and the caller observes it only through the
            // returned task.
            Task.Run(async () =>
            {
                try
                {
                    int length = data.Length;
                    if (state != null)
                    {
                        state.Current = 0;
                        // Total counts every data byte plus two extra steps, one for the length
                        // header and one for finishing. For 1000 bytes, Total is 1002. Current is
                        // 1 after the header, 1001 after the last byte, and 1002 at the end.
                        state.Total = (uint)data.Length + 2;
                        state.Message = Translation.Translation.GetTranslation("process.preparing");
                        state.OnStart(this, new System.EventArgs());
                    }
                    // The total length is announced first as four bytes, big endian. For example,
                    // 33024 is sent as 0x00 0x00 0x81 0x00.
                    await ExecuteCommand(eDrateViaProgrammerCommands.AutomaticModeStore, new byte[] { (byte)((length >> 24) & 0xff), (byte)((length >> 16) & 0xff), (byte)((length >> 8) & 0xff), (byte)(length & 0xff) }, true);
                    if (state != null)
                    {
                        state.Current = 1;
                        state.Message = Translation.Translation.GetTranslation("process.transfering");
                    }

                    int pointer = 0;
                    while (pointer < data.Length)
                    {
                        List<byte> bytes = new List<byte>();
                        // Data is streamed in chunks of at most 65 bytes. For example, 33024 bytes
                        // need 508 full chunks plus one of 4 bytes. The last chunk is shorter
                        // whenever the length is not a multiple of 65.
                        for (byte i = 0; i < 65; i++)
                        {
                            if (pointer < data.Length)
                            {
                                bytes.Add(data[pointer]);
                                pointer++;
                                if (state != null)
                                    state.Current = (uint)(pointer + 1);
                            }
                        }

                        // Stream chunks do not wait on a reply, so the pause below is the only
                        // pacing between them.
                        await ExecuteCommand(eDrateViaProgrammerCommands.AutomaticModeUpdateStream, bytes.ToArray(), false);
                        // This 50 ms pause follows every chunk. For 509 chunks it adds about 25
                        // seconds to the transfer.
                        await Task.Delay(50);
                    }

                    if (state != null)
                    {
                        state.Current = state.Total;
                        state.Message = Translation.Translation.GetTranslation("process.finishing");
                        state.OnFinish(this, new System.EventArgs());
                    }
                    response.SetResult(true);
                }
                catch (Exception)
                {
                    response.SetResult(false);
                }
            });

            return response.Task;
        }

        #region "test commands"
        /// <summary>
        /// This method can be used to check status of the six signals on the Aux I/O Port.
        /// </summary>
        /// <returns></returns>
        public async Task<DrateViaTesterAuxiliariesChangedArgs> TesterGetAux()
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.TesterGetAux, new byte[0], true);

            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    // The raw parameter bytes are handed over as a whole for the event args to
                    // interpret.
                    return new DrateViaTesterAuxiliariesChangedArgs(messages[0].Parameter);
                }
                throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)messages[0].ResponseCode);
            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);
        }
        /// <summary>
        /// This method can be used to check status of an attached DC- or PWM motor (DCM def pin 3 & 6).
        /// </summary>
        /// <returns></returns>
        public async Task<KeyValuePair<eDirections,byte>> TesterGetMotor()
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.TesterGetMotor, new byte[0], true);

            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    // Parameter[0] is the motor value. Parameter[1] equal to 1 means forward, and
                    // any other value means backward.
                    return new KeyValuePair<eDirections, byte>(messages[0].Parameter[1] == 1 ? eDirections.Forward : eDirections.Backward, messages[0].Parameter[0]);
                }
                throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)messages[0].ResponseCode);
            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);
        }
        /// <summary>
        /// This method can be used to check if a SUSI decoder is connected with the SmartProgrammer. 
        /// The SUSI bus voltage level is detected on SUSI clock, data and power pins.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> TesterGetSusi()
        {
            DrateViaProgrammerMessage[] messages = await ExecuteCommand(eDrateViaProgrammerCommands.TesterGetSusi, new byte[0], true);

            if (messages.Length > 0)
            {
                if (messages[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
                {
                    return false;
                }
                throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)messages[0].ResponseCode);
            }
            else
                throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.WrongResponse);
        }
        #endregion
    }
}
