/*
 * Wraps one decoder function as an editable function key whose settings live in configuration
 * variables of the DrateViaDecoderXP5_1 decoder, kept separately for RailCom and mfx. The
 * constructor derives two base indices from the function number. The RailCom index holds the type,
 * inverse and momentary bits, with the icon in the next byte. The mfx index holds three icon bytes
 * and a momentary bit. Each variable is requested from Function.Decoder on first access and cached
 * in a private field. Setters write the variable, some also copy the value onto the Function
 * model, and most raise PropertyChanged; the Cv properties report the variables behind each
 * setting.
 */
using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project.Protocol;
using System.ComponentModel;
using System;

namespace PriteDor.Models.Implementions;

public partial class DrateViaDecoderXP5_1
{
    public partial class SmartDecoderXP5_1FunctionKey : BaseDecoderFunctionKey,
        Interfaces.Project.IFunctionKey, INotifyPropertyChanged, IRailcomFunction, IMfxFunction
    {
        /// <summary>
        /// Wrapper decoder consulted for HasMfx, FirmwareVersionXP5_1 and the car's command
        /// station; the configuration variables themselves are requested through Function.Decoder.
        /// </summary>
        public DrateViaDecoderXP5_1 Decoder { get; }

        public SmartDecoderXP5_1FunctionKey(DrateViaDecoderXP5_1 decoder, BrilaTor.Models.Decoders.Function function) : base(function)
        {
            Decoder = decoder;
            // Two bytes per function starting at 257: F0 uses 257 and 258, and F3 uses 263 and
            // 264. This must be assigned before the name check below, because reading
            // FunctionRailComIcon builds its variable from this index.
            railComFunctionIndex = (ushort) (257 + function.Number * 2);
            // A name still equal to F plus the number is replaced by a label. Icons 0 and 1, and
            // functions above 63 (which have no RailCom byte), get "-". Any other icon gets its
            // translated RailCom icon name. The assignment goes through the Name setter, which
            // also stores decoder details.
            if (Name.Equals($"F{function.Number}"))
            {
                if ((byte) FunctionRailComIcon == 0 || (byte) FunctionRailComIcon == 1 || function.Number > 63)
                {
                    Name = "-";
                }
                else
                {
                    Name = Translation.GetTranslation("eFunctionIconRailCom." + FunctionRailComIcon, false);
                }
            }

            // The same condition chooses 32 instead of 16 mfx functions in HasMfxFunction, so both
            // places must change together.
            if (Decoder.Decoder.Car.CommandStation is VirtualCommandStation ||
                Decoder.FirmwareVersionXP5_1 >= new Version(1, 4, 18))
            {
                // Three bytes per function, matching the three mfx icon bytes: F1 starts at 260
                // and F2 at 263. The other layout spaces functions 15 apart, so there F2 starts at
                // 287.
                mfxFunctionIndex = (ushort) (257 + function.Number * 3);
            }
            else
            {
                mfxFunctionIndex = (ushort) (257 + function.Number * 15);
            }
        }

        public new string Name
        {
            get
            {
                // An empty translation counts as unset and falls back to the base name.
                var name = Function.Name;
                if (name != null && name.Translation != String.Empty)
                {
                    return Function.Name.Translation;
                }

                return base.Name;
            }
            set
            {
                // Creates the dictionary on the first rename. The cast below needs
                // Function.Decoder to be the BrilaTor DrateViaDecoderXP5_1 model; with any other
                // decoder type the as-cast gives null and the call throws.
                Function.Name ??= new TranslationDictionary();
                Function.Name.Translation = value;
                (Function.Decoder as BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1).StoreDecoderDetails();
                OnPropertyChanged(nameof(Name));
            }
        }

        private ushort railComFunctionIndex;

        /// <summary>
        /// F0 to F63 have a RailCom byte, which matches the above-63 check in the constructor.
        /// </summary>
        public bool HasRailcomFunction => Function.Number < 64;

        private BrilaTor.Models.Decoders.ConfigurationVariable functionRailComType5ConfigurationVariable;

        /// <summary>
        /// Bits 5 and 6 of the RailCom byte together form the function type; see
        /// FunctionRailComType.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable FunctionRailComType5ConfigurationVariable
        {
            get
            {
                // Created on first access and cached, so later reads return the same instance;
                // every private variable property below follows this pattern.
                if (functionRailComType5ConfigurationVariable == null)
                {
                    functionRailComType5ConfigurationVariable = Function.Decoder.GetConfigurationVariable(1,
                        1,
                        railComFunctionIndex,
                        eConfigurationVariableType.Bit5,
                        $"RailCom Plus F{Function.Number}",
                        "Kategorie1");
                }

                return functionRailComType5ConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable functionRailComType6ConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable FunctionRailComType6ConfigurationVariable
        {
            get
            {
                if (functionRailComType6ConfigurationVariable == null)
                {
                    functionRailComType6ConfigurationVariable = Function.Decoder.GetConfigurationVariable(1,
                        1,
                        railComFunctionIndex,
                        eConfigurationVariableType.Bit6,
                        $"RailCom Plus F{Function.Number}",
                        "Kategorie2");
                }

                return functionRailComType6ConfigurationVariable;
            }
        }

        public eFunctionType FunctionRailComType
        {
            get
            {
                // Bit 5 becomes bit 0 and bit 6 becomes bit 1 of the type, giving 0 to 3. For
                // example, bit 5 clear and bit 6 set yields 2.
                byte type = 0;
                // If a Value is unset, the cast from nullable to int throws. The exception is
                // swallowed and the bits gathered so far are returned, which is 0 when bit 5 is
                // unset.
                try
                {
                    type = (byte) (type | (int) FunctionRailComType5ConfigurationVariable.Value);
                    type = (byte) (type | ((int) FunctionRailComType6ConfigurationVariable.Value << 1));
                }
                catch (Exception)
                {
                }

                return (eFunctionType) type;
            }
            set
            {
                // Bit 0 of the enum value goes to the bit 5 variable and bit 1 to the bit 6
                // variable, so value 3 sets both.
                if (FunctionRailComType5ConfigurationVariable != null)
                {
                    FunctionRailComType5ConfigurationVariable.Value =
                        Convert.ToByte(Convert.ToBoolean((int) value & 1));
                }

                if (FunctionRailComType6ConfigurationVariable != null)
                {
                    FunctionRailComType6ConfigurationVariable.Value =
                        Convert.ToByte(Convert.ToBoolean((int) value & 2));
                }

                OnPropertyChanged(nameof(FunctionRailComType));
            }
        }

        public ConfigurationVariable[] FunctionRailComTypeCv => new ConfigurationVariable[2]
        {
            new ConfigurationVariable(FunctionRailComType5ConfigurationVariable, true),
            new ConfigurationVariable(FunctionRailComType6ConfigurationVariable, true)
        };

        private BrilaTor.Models.Decoders.ConfigurationVariable functionRailComIconConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable FunctionRailComIconConfigurationVariable
        {
            get
            {
                if (functionRailComIconConfigurationVariable == null)
                {
                    // The icon is the byte right after the RailCom flag byte, for example 258 for
                    // F0.
                    functionRailComIconConfigurationVariable = Function.Decoder.GetConfigurationVariable(1, 1,
                        (ushort) (railComFunctionIndex + 1), eConfigurationVariableType.Byte8,
                        "F" + Function.Number + " Railcom Icon");
                }

                return functionRailComIconConfigurationVariable;
            }
        }

        public eFunctionIcon FunctionRailComIcon
        {
            get { return (eFunctionIcon) FunctionRailComIconConfigurationVariable.Value.GetValueOrDefault(FunctionRailComIconConfigurationVariable.DefaultValue); }
            set
            {
                // Copied to Function.RailcomIcon so the function model shows the same icon.
                FunctionRailComIconConfigurationVariable.Value = (byte) value;
                Function.RailcomIcon = value;
                OnPropertyChanged(nameof(FunctionRailComIcon));
            }
        }

        public ConfigurationVariable[] FunctionRailComIconCv => new ConfigurationVariable[1]
        {
            new ConfigurationVariable(FunctionRailComIconConfigurationVariable, true)
        };

        public virtual void FunctionRailComIconFactoryReset()
        {
            // Restores the default, then copies the resulting icon back to the Function model
            // through the getter.
            FunctionRailComIconConfigurationVariable.Value = FunctionRailComIconConfigurationVariable.DefaultValue;
            Function.RailcomIcon = FunctionRailComIcon;
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable isFunctionMomentRailComConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable IsFunctionMomentRailComConfigurationVariable
        {
            get
            {
                if (isFunctionMomentRailComConfigurationVariable == null)
                {
                    // Bit 7 of the same RailCom byte that carries the type and inverse bits.
                    isFunctionMomentRailComConfigurationVariable = Function.Decoder.GetConfigurationVariable(1,
                        1,
                        railComFunctionIndex,
                        eConfigurationVariableType.Bit7,
                        "F" + Function.Number + "RailCom Moment");
                }

                return isFunctionMomentRailComConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable isFunctionMomentMfxConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable IsFunctionMomentMfxConfigurationVariable
        {
            get
            {
                if (isFunctionMomentMfxConfigurationVariable == null)
                {
                    // Built at the mfx index with the same first arguments, 19 and 0, as the mfx
                    // icon bytes; the code here touches it only when HasMfxFunction is true.
                    isFunctionMomentMfxConfigurationVariable = Function.Decoder.GetConfigurationVariable(19, 0,
                        mfxFunctionIndex,
                        eConfigurationVariableType.Bit7,
                        "F" + Function.Number + " mfx Moment");
                }

                return isFunctionMomentMfxConfigurationVariable;
            }
        }

        public virtual bool IsFunctionMoment
        {
            get
            {
                // Read from the RailCom bit only; the setter writes the mfx bit, but it is not
                // read back here. Functions above 63 report false.
                if (!HasRailcomFunction)
                {
                    return false;
                }

                return IsFunctionMomentRailComConfigurationVariable.Value.GetValueOrDefault(IsFunctionMomentRailComConfigurationVariable.DefaultValue) == 1;
            }
            set
            {
                if (HasRailcomFunction)
                {
                    IsFunctionMomentRailComConfigurationVariable.Value = (byte) (value ? 1 : 0);
                }

                // Both protocols get the same flag, and Function.IsMoment is updated even when
                // neither variable is written.
                if (HasMfxFunction)
                {
                    IsFunctionMomentMfxConfigurationVariable.Value = (byte) (value ? 1 : 0);
                }

                Function.IsMoment = value;
                OnPropertyChanged(nameof(IsFunctionMoment));
            }
        }

        public virtual ConfigurationVariable[] IsFunctionMomentCv
        {
            get
            {
                // The RailCom variable is always listed, and the mfx one only when the function is
                // within the mfx range.
                if (HasMfxFunction)
                {
                    return new ConfigurationVariable[2]
                    {
                        new ConfigurationVariable(IsFunctionMomentRailComConfigurationVariable, true),
                        new ConfigurationVariable(IsFunctionMomentMfxConfigurationVariable, true)
                    };
                }

                return new ConfigurationVariable[1]
                {
                    new ConfigurationVariable(IsFunctionMomentRailComConfigurationVariable, true)
                };
            }
        }

        public virtual void IsFunctionMomentFactoryReset()
        {
            // Goes through the property setter, so both protocol bits, Function.IsMoment and the
            // change notification are reset together.
            IsFunctionMoment = false;
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable isFunctionInverseConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable IsFunctionInverseConfigurationVariable
        {
            get
            {
                if (isFunctionInverseConfigurationVariable == null)
                {
                    // Bit 4 of the RailCom byte.
                    isFunctionInverseConfigurationVariable = Function.Decoder.GetConfigurationVariable(1,
                        1,
                        railComFunctionIndex,
                        eConfigurationVariableType.Bit4,
                        $"F{Function.Number}RailCom Inverse");
                }

                return isFunctionInverseConfigurationVariable;
            }
        }

        public bool IsFunctionInverse
        {
            get
            {
                return IsFunctionInverseConfigurationVariable.Value.GetValueOrDefault(IsFunctionInverseConfigurationVariable.DefaultValue) == 1;
            }
            set
            {
                // Copies the value onto Function.IsInverted; this setter raises no
                // PropertyChanged.
                IsFunctionInverseConfigurationVariable.Value = (byte) (value ? 1 : 0);
                Function.IsInverted = value;
            }
        }

        public ConfigurationVariable[] IsFunctionInverseCv => new ConfigurationVariable[1]
        {
            new ConfigurationVariable(IsFunctionInverseConfigurationVariable, true)
        };

        public virtual void IsFunctionInverseFactoryReset()
        {
            // Only the variable is reset; Function.IsInverted keeps its previous value.
            IsFunctionInverseConfigurationVariable.Value = IsFunctionInverseConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// True only for F0 to F12, the only numbers mapped below.
        /// </summary>
        public override bool CanEnabledAtDirectCurrent =>
            EnabledAtDirectCurrentConfigurationVariable != null;

        private BrilaTor.Models.Decoders.ConfigurationVariable enabledAtDirectCurrentConfigurationVariable;

        public BrilaTor.Models.Decoders.ConfigurationVariable EnabledAtDirectCurrentConfigurationVariable
        {
            get
            {
                // Number 13 and above never get a variable, so the property returns null for them.
                if (enabledAtDirectCurrentConfigurationVariable == null && Number < 13)
                {
                    ushort index = 0;
                    eConfigurationVariableType type = eConfigurationVariableType.Byte8;
                    // F1 to F8 take bits 0 to 7 of index 13. F0 takes bit 0 and F9 to F12 take
                    // bits 4 to 7 of index 14, and bit 1 of index 14 is the F0 backwards flag
                    // below. Example: F10 maps to index 14, Bit5.
                    switch (Number)
                    {
                        case 0:
                            index = 14;
                            type = eConfigurationVariableType.Bit0;
                            break;
                        case 1:
                            index = 13;
                            type = eConfigurationVariableType.Bit0;
                            break;
                        case 2:
                            index = 13;
                            type = eConfigurationVariableType.Bit1;
                            break;
                        case 3:
                            index = 13;
                            type = eConfigurationVariableType.Bit2;
                            break;
                        case 4:
                            index = 13;
                            type = eConfigurationVariableType.Bit3;
                            break;
                        case 5:
                            index = 13;
                            type = eConfigurationVariableType.Bit4;
                            break;
                        case 6:
                            index = 13;
                            type = eConfigurationVariableType.Bit5;
                            break;
                        case 7:
                            index = 13;
                            type = eConfigurationVariableType.Bit6;
                            break;
                        case 8:
                            index = 13;
                            type = eConfigurationVariableType.Bit7;
                            break;
                        case 9:
                            index = 14;
                            type = eConfigurationVariableType.Bit4;
                            break;
                        case 10:
                            index = 14;
                            type = eConfigurationVariableType.Bit5;
                            break;
                        case 11:
                            index = 14;
                            type = eConfigurationVariableType.Bit6;
                            break;
                        case 12:
                            index = 14;
                            type = eConfigurationVariableType.Bit7;
                            break;
                    }

                    enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(
                        0,
                        0,
                        index,
                        type,
                        $"Enable F{Number} in Enable Direct Current");
                }

                return enabledAtDirectCurrentConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable enabledAtDirectCurrentF0BConfigurationVariable;

        public BrilaTor.Models.Decoders.ConfigurationVariable EnabledAtDirectCurrentF0BConfigurationVariable
        {
            get
            {
                // Created only for F0 and null for every other function.
                if (enabledAtDirectCurrentF0BConfigurationVariable == null && Function.Number == 0)
                {
                    enabledAtDirectCurrentF0BConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0,
                        14, eConfigurationVariableType.Bit1,
                        $"Enable F{Number} Backwards in Enable Direct Current");
                }

                return enabledAtDirectCurrentF0BConfigurationVariable;
            }
        }

        public override bool EnabledAtDirectCurrent
        {
            get
            {
                if (EnabledAtDirectCurrentConfigurationVariable == null)
                {
                    return false;
                }

                // A null Value compares unequal to 1, so an unread variable reads as false.
                return EnabledAtDirectCurrentConfigurationVariable.Value == 1;
            }
            set
            {
                if (EnabledAtDirectCurrentConfigurationVariable != null)
                {
                    EnabledAtDirectCurrentConfigurationVariable.Value = (byte) (value ? 1 : 0);
                    // F0 has separate forward and backward flags, and the setter writes both with
                    // the same value.
                    if (Function.Number == 0)
                    {
                        EnabledAtDirectCurrentF0BConfigurationVariable.Value = (byte) (value ? 1 : 0);
                    }
                }

                OnPropertyChanged(nameof(EnabledAtDirectCurrent));
            }
        }

        public override ConfigurationVariable[] EnabledAtDirectCurrentCv
        {
            get
            {
                if (EnabledAtDirectCurrentConfigurationVariable != null)
                {
                    // F0 reports its forward and backward variables, F1 to F12 report one, and
                    // functions without a variable get null.
                    if (Function.Number != 0)
                    {
                        return new ConfigurationVariable[1]
                        {
                            new ConfigurationVariable(EnabledAtDirectCurrentConfigurationVariable, true)
                        };
                    }

                    return new ConfigurationVariable[2]
                    {
                        new ConfigurationVariable(EnabledAtDirectCurrentConfigurationVariable, true),
                        new ConfigurationVariable(EnabledAtDirectCurrentF0BConfigurationVariable, true)
                    };
                }

                return null;
            }
        }

        public override void EnabledAtDirectCurrentFactoryReset()
        {
            // Call only when CanEnabledAtDirectCurrent is true, because the variable is null for
            // F13 and above. The F0 backwards flag is not reset here.
            EnabledAtDirectCurrentConfigurationVariable.Value = EnabledAtDirectCurrentConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// False without mfx. Otherwise functions below 32 qualify, or below 16 on a non-virtual
        /// command station with firmware older than 1.4.18. Example: on firmware 1.4.17, F15 has
        /// mfx and F16 does not.
        /// </summary>
        public bool HasMfxFunction =>
            !Decoder.HasMfx
                ? false
                : Number < ((Decoder.Decoder.Car.CommandStation is VirtualCommandStation ||
                             Decoder.FirmwareVersionXP5_1 >= new Version(1, 4, 18) ? 32 : 16));

        private ushort mfxFunctionIndex;

        private BrilaTor.Models.Decoders.ConfigurationVariable functionMfxIcon1ConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable FunctionMfxIcon1ConfigurationVariable
        {
            get
            {
                if (functionMfxIcon1ConfigurationVariable == null)
                {
                    // The three icon bytes sit at the mfx index and the next two addresses, so
                    // with the three-byte layout F1 uses 260 to 262.
                    functionMfxIcon1ConfigurationVariable = Function.Decoder.GetConfigurationVariable(19, 0,
                        mfxFunctionIndex,
                        eConfigurationVariableType.Byte8,
                        "MFX F" + Function.Number + " Icon", "Byte1");
                }

                return functionMfxIcon1ConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable functionMfxIcon2ConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable FunctionMfxIcon2ConfigurationVariable
        {
            get
            {
                if (functionMfxIcon2ConfigurationVariable == null)
                {
                    functionMfxIcon2ConfigurationVariable = Function.Decoder.GetConfigurationVariable(19, 0,
                        (ushort) (mfxFunctionIndex + 1),
                        eConfigurationVariableType.Byte8,
                        "MFX F" + Function.Number + " Icon", "Byte2");
                }

                return functionMfxIcon2ConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable functionMfxIcon3ConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable FunctionMfxIcon3ConfigurationVariable
        {
            get
            {
                if (functionMfxIcon3ConfigurationVariable == null)
                {
                    functionMfxIcon3ConfigurationVariable = Function.Decoder.GetConfigurationVariable(19, 0,
                        (ushort) (mfxFunctionIndex + 2),
                        eConfigurationVariableType.Byte8,
                        "MFX F" + Function.Number + " Icon", "Byte3");
                }

                return functionMfxIcon3ConfigurationVariable;
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable isControlledByConsistAddressConfigurationVariable;

        private BrilaTor.Models.Decoders.ConfigurationVariable isControlledByConsistAddressBackwardsConfigurationVariable;
    }
}
