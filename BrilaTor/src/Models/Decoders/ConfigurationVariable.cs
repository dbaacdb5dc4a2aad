/*
 * Models one configuration variable of a decoder, or one bit or field of it, as a bindable view
 * over byte storage that the iDecoder keeps per page, bank and index. Readers take the pending
 * (Temporary) byte first, then the byte known from the device, then the stored default, and decode
 * the field chosen by Type. Writers merge the new field into that byte and save it as pending.
 * Several instances can share one address with different Types, so a change raises Value
 * notifications on those siblings. Read and Write go through the command station of the decoder's
 * accessory or car, and automatic writing waits on a timer until edits stop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Models.Abstracts;

namespace BrilaTor.Models.Decoders
{
    /// <summary>
    /// The instance holds no byte value of its own apart from the fallback default. Every value
    /// property looks up the decoder's storage again on each access, so two instances at the same
    /// address always see the same byte.
    /// </summary>
    public class ConfigurationVariable : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the raw, undecoded device byte for the variable's address. It returns null when
        /// there is no storage entry or when no device byte is known yet.
        /// </summary>
        public static byte? GetFullByteCVDecoder(ConfigurationVariable cv)
        {
            var storage = cv.Decoder.GetConfigurationVariableStorage(cv.Page, cv.Bank, cv.Index);
            if (storage == null) return null;
            return storage.Decoder;
        }

        /// <summary>
        /// Returns the raw, undecoded pending byte, or null when there is no storage entry or
        /// nothing is pending.
        /// </summary>
        public static byte? GetFullByteCVTemporary(ConfigurationVariable cv)
        {
            var storage = cv.Decoder.GetConfigurationVariableStorage(cv.Page, cv.Bank, cv.Index);
            if (storage == null) return null;
            return storage.Temporary;
        }

        /// <summary>
        /// Returns the whole raw byte with the same precedence the Value getter uses: pending
        /// first, then device, then the stored default. It returns 0 when there is no storage
        /// entry. Unlike Value, it never starts a read.
        /// </summary>
        public static byte GetFullByteCV(ConfigurationVariable cv)
        {
            byte value = 0;
            var storage = cv.Decoder.GetConfigurationVariableStorage(cv.Page, cv.Bank, cv.Index);
            if (storage != null)
            {
                value = storage.Default;
                if (storage.Temporary != null)
                    value = storage.Temporary.Value;
                else if(storage.Decoder != null)
                    value = storage.Decoder.Value;
            }
            return value;
        }
        /// <summary>
        /// Collects the four raw bytes of the aligned block that contains the variable, each chosen
        /// with the same precedence as GetFullByteCV. It returns them together with a three-byte
        /// address of page, bank and the block's first index minus an offset.
        /// </summary>
        public static System.Collections.Generic.KeyValuePair<byte[], byte[]> GetFullXBlock(ConfigurationVariable cv)
        {
            // Rounds down to the first index of a block of four, counting from 1. For Index 7: 6/4
            // = 1.5, floor gives 1, times 4 is 4, plus 1 gives 5, so the block is CV5 to CV8.
            ushort startCVXBlock = (ushort)((Math.Floor((cv.Index - 1) / 4d) * 4) + 1);
            List<byte> values = new List<byte>();
            for (ushort blockIndex = 0; blockIndex < 4; ++blockIndex)
            {
                byte value = 0;
                var storage = cv.Decoder.GetConfigurationVariableStorage(cv.Page, cv.Bank, (ushort)(startCVXBlock + blockIndex));
                if (storage != null)
                {
                    value = storage.Default;
                    if (storage.Temporary != null)
                        value = storage.Temporary.Value;
                    else if (storage.Decoder != null)
                        value = storage.Decoder.Value;
                }
                values.Add(value);
            }
            // Blocks that start below 258 subtract 1 from the start index for the address byte, so
            // the block at 5 gives 4. Later blocks subtract 257, so the block at 261 gives 4.
            if (startCVXBlock < 258)
                return new KeyValuePair<byte[], byte[]>(new byte[] { cv.Page, cv.Bank, (byte)(startCVXBlock - 1) }, values.ToArray());
            else
                return new KeyValuePair<byte[], byte[]>(new byte[] { cv.Page, cv.Bank, (byte)(startCVXBlock - 257) }, values.ToArray());
        }

        /// <summary>
        /// Extracts the field that Type selects from a whole byte. A null input gives 0. For 0xA5:
        /// Bit2 gives 1, LowNib gives 5 and HighNib gives 10. Any type without a case, including
        /// Byte8, returns the byte unchanged.
        /// </summary>
        public static byte ByteToConfigurationVariableValue(eConfigurationVariableType type, byte? value)
        {
            if (value == null) return 0;
            switch(type)
            {
                case eConfigurationVariableType.Bit0: return (byte)(((value & 0x1) == 0x0) ? 0 : 1);
                case eConfigurationVariableType.Bit1: return (byte)(((value & 0x2) == 0x0) ? 0 : 1);
                case eConfigurationVariableType.Bit2: return (byte)(((value & 0x4) == 0x0) ? 0 : 1);
                case eConfigurationVariableType.Bit3: return (byte)(((value & 0x8) == 0x0) ? 0 : 1);
                case eConfigurationVariableType.Bit4: return (byte)(((value & 0x10) == 0x00) ? 0 : 1);
                case eConfigurationVariableType.Bit5: return (byte)(((value & 0x20) == 0x00) ? 0 : 1);
                case eConfigurationVariableType.Bit6: return (byte)(((value & 0x40) == 0x00) ? 0 : 1);
                case eConfigurationVariableType.Bit7: return (byte)(((value & 0x80) == 0x00) ? 0 : 1);
                case eConfigurationVariableType.LowNib: return (byte)(value & 0xF);
                case eConfigurationVariableType.HighNib: return (byte)((value >> 4) & 0xF);
                case eConfigurationVariableType.Byte6: return (byte)(value & 0x3F);
                case eConfigurationVariableType.Byte7: return (byte)(value & 0x7F);
                default: return value.Value;
            }
        }

        /// <summary>
        /// Shortcut for page 0 and bank 0. Type stays Byte8, and the name is built from the index.
        /// </summary>
        public ConfigurationVariable(iDecoder decoder, ushort index, byte? value = null) :
            this(decoder, 0, 0, index, value)
        { }
        public eConfigurationVariableType Type { get; protected set; } = eConfigurationVariableType.Byte8;
        /// <summary>
        /// Debounce state shared between the Value setter, which resets it on every change, and the
        /// timer callback, which polls it.
        /// </summary>
        private AutomaticWriteTimerStatus automaticWriteTimerStatus = new AutomaticWriteTimerStatus();
        /// <summary>
        /// Created by the Value setter only when automatic writing is on. It is set back to null by
        /// its own callback just before the write.
        /// </summary>
        private Timer automaticWriteTimer;
        /// <summary>
        /// A non-null value is pushed into the decoder's storage right away through
        /// SetConfigurationVariableStorage, so the construction already changes shared state.
        /// </summary>
        public ConfigurationVariable(iDecoder decoder, byte page, byte bank, ushort index, byte? value = null)
        {
            Decoder = decoder;
            Index = index;
            Page = page;
            Bank = bank;
            Name = "CV" + index.ToString();
            if(value != null)
                Decoder.SetConfigurationVariableStorage(page, bank, index, value.Value);
        }
        public ConfigurationVariable(iDecoder decoder, ushort index, string name, string description, byte defaultValue, eConfigurationVariableType type, byte? value = null) :
            this(decoder, 0, 0, index, name, description, defaultValue, type, value)
        {        }
        /// <summary>
        /// Same as the other full constructor, but it also keeps the description, a fallback
        /// default and the field Type. The fallback default is used only while no storage entry
        /// exists.
        /// </summary>
        public ConfigurationVariable(iDecoder decoder, byte page, byte bank, ushort index, string name, string description, byte defaultValue, eConfigurationVariableType type, byte? value = null)
        {
            Decoder = decoder;
            Page = page;
            Bank = bank;
            Index = index;
            Name = name;
            Description = description;
            DefaultValue = defaultValue;
            Type = type;
            if (value != null)
                Decoder.SetConfigurationVariableStorage(page, bank, index, value.Value);
        }
		public iDecoder Decoder { get; protected set; }
		public byte Page { get; protected set; }
        public byte Bank { get; protected set; }
        public ushort Index { get; protected set; }
		public string Name { get; protected set; }
		public string Description { get; set; }
        private byte defaultValue;
        /// <summary>
        /// Returns the decoded field of the stored default when a storage entry exists. Otherwise
        /// it decodes the value given to the constructor.
        /// </summary>
        public byte DefaultValue
        {
            get
            {
                var storage = Decoder.GetConfigurationVariableStorage(Page, Bank, Index);
                if (storage != null)
                    return ByteToConfigurationVariableValue(Type, storage.Default);
                else
                    return ByteToConfigurationVariableValue(Type, defaultValue);
            }
            protected set { defaultValue = value; }
        }
        /// <summary>
        /// Text that shows Page as CV31 and Bank as CV32.
        /// </summary>
        public string CV31CV32
        {
            get
            {
                return "CV31 = " + Page.ToString() + ", CV32 = " + Bank.ToString();
            }
        }

        /// <summary>
        /// Decoded field of the storage's Original byte, or null when either the entry or that byte
        /// is missing.
        /// </summary>
        public byte? ValueOriginal
        {
            get
            {
                var storage = Decoder.GetConfigurationVariableStorage(Page, Bank, Index);
                if (storage != null)
                    return (storage.Original == null ? null : (byte?)ByteToConfigurationVariableValue(Type, storage.Original.Value));
                return null;
            }
        }

        /// <summary>
        /// Returns the decoded field of the pending byte, else of the device byte. When neither
        /// exists, it may read from the device first, before falling back to the default.
        /// </summary>
        public byte? Value
        {
            get
            {
                var storage = Decoder.GetConfigurationVariableStorage(Page, Bank, Index);
                if (storage != null)
                {
                    if (storage.Temporary != null)
                        return ByteToConfigurationVariableValue(Type, storage.Temporary.Value);
                    else if (storage.Decoder != null)
                        return ByteToConfigurationVariableValue(Type, storage.Decoder.Value);
                }
                // With automatic reading on, or with the car's command station in power mode 2 and
                // a decoder that supports Railcom, the getter blocks on a device read. It then
                // returns DecoderValue, which stays null if the read did not fill the device byte.
                if (Decoder.AutomaticReadConfigurationVariable || (Decoder.Car != null && Decoder.Car.CommandStation.PowerMode == 2 && Decoder.IsSupportingRailcom))
                {
                    AsyncHelpers.RunSync(async () => { return await Read(); });
                    return DecoderValue;
                }
                if (storage == null)
                    return ByteToConfigurationVariableValue(Type, 0);
                else
                    return ByteToConfigurationVariableValue(Type, storage.Default);
            }
            // Setting a value makes it pending through TemporaryValue. The value is sent to the
            // device either by the debounce timer or by a caller that invokes Write.
            set
            {
                var storage = Decoder.GetConfigurationVariableStorage(Page, Bank, Index);
                byte? current = null;
                if (storage != null)
                {
                    if (storage.Temporary != null)
                        current = storage.Temporary.Value;
                    else if (storage.Decoder != null)
                        current = storage.Decoder.Value;
                }
                // The update goes ahead when no current byte is known or when the decoded field
                // differs. Setting the same field value again does nothing, not even a
                // notification.
                if(current != null ? ByteToConfigurationVariableValue(Type, current) != value : true)
                { 
                    IsValueChangedInSession = true;
                    TemporaryValue = value;
                    if (value != null)
                    {
                        if (Decoder.AutomaticWriteConfigurationVariable)
                        {
                            // Each change restarts the debounce. A timer that already exists is
                            // reused, so rapid edits lead to one write of the latest pending byte.
                            automaticWriteTimerStatus.Reset();
                            if (automaticWriteTimer == null)
                            {
                                // The status object's WriteNext getter returns false on the first
                                // tick after a Reset and true on the next one. The write therefore
                                // fires only after a full 500 ms period passes with no further
                                // change. A single edit is written at about the second tick, near
                                // 1000 ms.
                                automaticWriteTimer = new Timer((object state) =>
                                {
                                    if((state as AutomaticWriteTimerStatus).WriteNext)
                                    {
                                        try
                                        {
                                            automaticWriteTimer.Dispose();
                                            automaticWriteTimer = null;
                                        }
                                        catch (Exception) { }
                                        // Blocks the timer thread until the device write finishes.
                                        // On success, the pending byte read back at that moment is
                                        // passed to SetConfigurationVariableStorage and the
                                        // bindings are refreshed. On failure, the byte stays
                                        // pending.
                                        AsyncHelpers.RunSync(async () => {
                                            if( await Write())
                                            {
                                                storage = Decoder.GetConfigurationVariableStorage(Page, Bank, Index);
                                                if (storage != null && storage.Temporary != null)
                                                {
                                                    Decoder.SetConfigurationVariableStorage(Page, Bank, Index, storage.Temporary.Value);
                                                    OnPropertyChanged("Value");
                                                    OnPropertyChanged("TemporaryValue");
                                                }
                                            }
                                        });
                                    }
                                }, automaticWriteTimerStatus, 500, 500);
                            }
                        }
                        else
                        {
                            // Without automatic writing, the bindings are refreshed at once and
                            // the value stays pending until a caller invokes Write.
                            OnPropertyChanged("Value");
                            OnPropertyChanged("TemporaryValue");
                        }
                        // Siblings decode other fields of the same byte, so they must refresh too.
                        // This is skipped while the decoder reports a bulk update.
                        if (!Decoder.IsConfigurationVariablesUpdating)
                            foreach (var sibling in Siblings)
                                sibling.OnPropertyChanged("Value");
                    }
                }
            }
        }
        /// <summary>
        /// Decoded field of the pending byte, or null when nothing is pending. The IsWritten and
        /// IsValueChanged properties depend on this null.
        /// </summary>
        public byte? TemporaryValue
        {
            get
            {
                var storage = Decoder.GetConfigurationVariableStorage(Page, Bank, Index);
                if (storage != null)
                    return (storage.Temporary == null ? null : (byte?)ByteToConfigurationVariableValue(Type, storage.Temporary.Value));
                return null;
            }
            // ReadOnly variables ignore writes. A whole-byte type saves the value as given.
            private set
            {
                if (Type == eConfigurationVariableType.ReadOnly)
                    return;
                // A Byte8 variable, and each whole-byte kind after HighNib, stores the value as is,
                // including null. Partial types merge their field into the existing byte instead.
                if(Type == eConfigurationVariableType.Byte8 || Type > eConfigurationVariableType.HighNib)
                {
                    Decoder.SaveConfigurationVariableStorage(Page, Bank, Index, value);
                    OnPropertyChanged("Value");
                    return;
                }
                // A null value is treated as 0 for a partial field, so it clears the field instead
                // of dropping the pending byte.
                if (value == null)
                    value = 0;
                // The base byte is the pending byte, else the device byte, else the stored
                // default, else 0, as in GetFullByteCV.
                byte storageValue = 0;
                var storage = Decoder.GetConfigurationVariableStorage(Page, Bank, Index);
                if (storage != null)
                {
                    storageValue = storage.Default;
                    if (storage.Temporary != null)
                        storageValue = storage.Temporary.Value;
                    else if (storage.Decoder != null)
                        storageValue = storage.Decoder.Value;
                }
                // Each case clears its own bits and ORs in the new field, keeping the other bits.
                // With a base byte of 0xA5, setting LowNib to 3 gives 0xA3. Setting HighNib to
                // 0x12 keeps only 2 and gives 0x25. For Bit fields, any non-zero value sets the
                // bit.
                switch (Type)
                {
                    case eConfigurationVariableType.Bit0:
                        storageValue &= 0xFE;
                        if (value != 0)
                            storageValue |= 0x01;
                        break;
                    case eConfigurationVariableType.Bit1:
                        storageValue &= 0xFD;
                        if (value != 0)
                            storageValue |= 0x02;
                        break;
                    case eConfigurationVariableType.Bit2:
                        storageValue &= 0xFB;
                        if (value != 0)
                            storageValue |= 0x04;
                        break;
                    case eConfigurationVariableType.Bit3:
                        storageValue &= 0xF7;
                        if (value != 0)
                            storageValue |= 0x08;
                        break;
                    case eConfigurationVariableType.Bit4:
                        storageValue &= 0xEF;
                        if (value != 0)
                            storageValue |= 0x10;
                        break;
                    case eConfigurationVariableType.Bit5:
                        storageValue &= 0xDF;
                        if (value != 0)
                            storageValue |= 0x20;
                        break;
                    case eConfigurationVariableType.Bit6:
                        storageValue &= 0xBF;
                        if (value != 0)
                            storageValue |= 0x40;
                        break;
                    case eConfigurationVariableType.Bit7:
                        storageValue &= 0x7F;
                        if (value != 0)
                            storageValue |= 0x80;
                        break;
                    // Only bit 7 survives here. A value of 0 therefore leaves just that bit, so
                    // 0xA5 becomes 0x80.
                    case eConfigurationVariableType.Byte7:
                        storageValue &= 0x80;
                        if (value != 0)
                            storageValue |= (byte)(value & 0x7F);
                        break;
                    case eConfigurationVariableType.Byte6:
                        storageValue &= 0xC0;
                        if (value != 0)
                            storageValue |= (byte)(value & 0x3F);
                        break;
                    case eConfigurationVariableType.LowNib:
                        storageValue &= 0xF0;
                        if (value != 0)
                            storageValue |= (byte)(value & 0xF);
                        break;
                    case eConfigurationVariableType.HighNib:
                        storageValue &= 0x0F;
                        if (value != 0)
                            storageValue |= (byte)((value & 0xF) << 4);
                        break;
                }
                // The merged whole byte becomes the pending byte for every instance at this
                // address.
                Decoder.SaveConfigurationVariableStorage(Page, Bank, Index, storageValue);
                OnPropertyChanged("Value");
            }
        }
        /// <summary>
        /// Decoded field of the byte last known from the device, or null. Unlike Value, it never
        /// starts a read.
        /// </summary>
        public byte? DecoderValue
        {
            get
            {
                var storage = Decoder.GetConfigurationVariableStorage(Page, Bank, Index);
                if (storage != null)
                    return (storage.Decoder == null ? null : (byte?)ByteToConfigurationVariableValue(Type, storage.Decoder.Value));
                return null;
            }
        }
        /// <summary>
        /// True when nothing is pending, which includes the case where no storage entry exists.
        /// </summary>
        public bool IsWritten
        {
            get
            {
                return (TemporaryValue == null);
            }
        }
        public bool IsValueChanged
        {
            get
            {
                return (TemporaryValue != null);
            }
        }
        private bool isValueChangedInSession = false;
        /// <summary>
        /// Set by the Value setter whenever the field actually changes. It is cleared only by
        /// ResetIsValueChangedInSession, so it outlives a successful write.
        /// </summary>
        public bool IsValueChangedInSession
        {
            get
            {
                return isValueChangedInSession;
            }
            private set
            {
                isValueChangedInSession = value;
            }
        }
        public void ResetIsValueChangedInSession()
        {
            isValueChangedInSession = false;
        }
        /// <summary>
        /// Stores a byte that came from the device when forward is true and notifies the siblings
        /// that share it. With forward false, it only refreshes this instance's bindings.
        /// </summary>
        public void SetValueFromRead(byte value, bool forward = true)
        {
            var storage = Decoder.GetConfigurationVariableStorage(Page, Bank, Index);
            if (forward)
            {
                Decoder.SetConfigurationVariableStorage(Page, Bank, Index, value);
                if(!Decoder.IsConfigurationVariablesUpdating)
                    foreach (var sibling in Siblings)
                        sibling.OnPropertyChanged("Value");
            }
            OnPropertyChanged("Value");
        }
        /// <summary>
        /// Same as SetValueFromRead for a read of a whole block of four. values must hold at least
        /// four bytes; they are stored to the block's first index and the next three, in order.
        /// </summary>
        public void SetValueFromXRead(byte[] values, bool forward = true)
        {
            var storage = Decoder.GetConfigurationVariableStorage(Page, Bank, Index);
            if (forward)
            {
                // Same block start as in GetFullXBlock, so for Index 7 the bytes go to CV5 to CV8.
                ushort startCVXBlock = (ushort)((Math.Floor((Index - 1) / 4d) * 4) + 1);
                Decoder.SetConfigurationVariableStorage(Page, Bank, startCVXBlock, values[0]);
                Decoder.SetConfigurationVariableStorage(Page, Bank, (ushort)(startCVXBlock + 1), values[1]);
                Decoder.SetConfigurationVariableStorage(Page, Bank, (ushort)(startCVXBlock + 2), values[2]);
                Decoder.SetConfigurationVariableStorage(Page, Bank, (ushort)(startCVXBlock + 3), values[3]);
                if (!Decoder.IsConfigurationVariablesUpdating)
                    foreach (var sibling in Siblings)
                        sibling.OnPropertyChanged("Value");
            }
            OnPropertyChanged("Value");
        }
        /// <summary>
        /// Only sets default value, needed for configuration variable creation.
        /// </summary>
        /// <param name="values"></param>
        public void SetDefaultValueFromXRead(byte[] values)
        {
            // Uses the block arithmetic of SetValueFromXRead, but only fills the default slot of
            // each of the four entries.
            ushort startCVXBlock = (ushort)((Math.Floor((Index - 1) / 4d) * 4) + 1);
            Decoder.SetConfigurationVariableStorageDefault(Page, Bank, startCVXBlock, values[0]);
            Decoder.SetConfigurationVariableStorageDefault(Page, Bank, (ushort)(startCVXBlock + 1), values[1]);
            Decoder.SetConfigurationVariableStorageDefault(Page, Bank, (ushort)(startCVXBlock + 2), values[2]);
            Decoder.SetConfigurationVariableStorageDefault(Page, Bank, (ushort)(startCVXBlock + 3), values[3]);
        }
        /// <summary>
        /// Scans all of the decoder's variables on each access for others at the same page, bank
        /// and index with a different Type. This excludes this instance and any duplicates of the
        /// same Type.
        /// </summary>
        public ConfigurationVariable[] Siblings
        {
            get
            {
                List<ConfigurationVariable> response = new List<ConfigurationVariable>();
                for(int n = 0; n < Decoder.ConfigurationVariables.Count; ++n)
                {
                    if (Decoder.ConfigurationVariables[n].Page == Page && Decoder.ConfigurationVariables[n].Bank == Bank && Decoder.ConfigurationVariables[n].Index == Index
                        && Decoder.ConfigurationVariables[n].Type != Type)
                        response.Add(Decoder.ConfigurationVariables[n]);
                }
                return response.ToArray();
            }
        }
        /// <summary>
        /// One-shot flag for the debounce: Reset clears it, and reading WriteNext sets it.
        /// </summary>
        public class AutomaticWriteTimerStatus
        {
            private bool writeNext = false;
            public void Reset()
            {
                writeNext = false;
            }
            public bool WriteNext
            {
                get
                {
                    // The getter has a side effect. The first read after a Reset arms the flag and
                    // returns false, and the next read returns true.
                    if (writeNext)
                        return true;
                    writeNext = true;
                    return false;
                }
            }
        }

        /// <summary>
        /// Asks the command station of the decoder's accessory to read this variable, or that of
        /// its car when there is no accessory. It returns false when there is neither or when the
        /// call throws.
        /// </summary>
        public async Task<bool> Read()
        {
            bool response = false;
            var cts = new System.Threading.CancellationTokenSource();
            await Task.Run(async () =>
            {
                try
                {
                    if (Decoder.Accessory != null)
                    {
                        response = await Decoder.Accessory.CommandStation.ReadCV(Decoder.Accessory, this);
                    }
                    else if (Decoder.Car != null)
                    {
                        response = await Decoder.Car.CommandStation.ReadCV(Decoder.Car, this);
                    }
                }
                catch (Exception) { }
                // Reached on every path, including after a swallowed exception, so the wait below
                // always gets its handle signalled.
                cts.Cancel();
            });
            WaitHandle.WaitAll(new WaitHandle[] { cts.Token.WaitHandle });

            return response;
        }

        /// <summary>
        /// Mirrors Read for writing. Accessory comes before car, and exceptions are swallowed,
        /// giving false.
        /// </summary>
        public async Task<bool> Write()
        {
            bool response = false;
            var cts = new System.Threading.CancellationTokenSource();
            await Task.Run(async () =>
            {
                try
                {
                    if (Decoder.Accessory != null)
                    {
                        response = await Decoder.Accessory.CommandStation.WriteCV(Decoder.Accessory, this);
                    }
                    else if (Decoder.Car != null)
                    {
                        response = await Decoder.Car.CommandStation.WriteCV(Decoder.Car, this);
                    }
                }
                catch (Exception) { }
                cts.Cancel();
            });
            WaitHandle.WaitAll(new WaitHandle[] { cts.Token.WaitHandle });

            return response;
        }

        /// <summary>
        /// PropertyChange notifications.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local so that a subscriber removed between the null check and
        /// the call cannot cause a null call. The property name defaults to the calling member's
        /// name.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
