using BrilaTor.Enums;
using BrilaTor.Enums.RailCom;
using BrilaTor.Files;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.Decoders;
using BrilaTor.Models.Decoders.DecoderModels;
using BrilaTor.Translation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Wraps one decoder model and exposes its settings through the project interfaces listed
    /// below. Almost every real setting follows one pattern: a private field caches a
    /// ConfigurationVariable on first use, a public getter returns Value or DefaultValue, a setter
    /// stores a new Value, a ...Cv property wraps the handle for editors, and a ...FactoryReset
    /// method copies DefaultValue back into Value. Members for features this decoder lacks return
    /// constants.
    /// </summary>
    public class SolderaFunctionDecoder56124 : BaseDecoder,
        PriteDor.Interfaces.Project.Effects.IFade,
        PriteDor.Interfaces.Project.Effects.INeonLight,
        PriteDor.Interfaces.Project.Effects.IAutoOff,
        PriteDor.Interfaces.Project.Effects.IBlinkGenerator1,
        PriteDor.Interfaces.Project.IConnectors,
        PriteDor.Interfaces.Project.IFunctionMappings,
        PriteDor.Interfaces.Project.IReset
    {
        /// <summary>
        /// Filled by GetConnectors on its first call and never rebuilt, so connectors added to the
        /// decoder model later do not appear in the returned array.
        /// </summary>
        private PriteDor.Interfaces.Project.IConnector[] connectors;
        /// <summary>
        /// Filled by GetFunctionMappings. The mapping constructors read their CVs to load Ons, so
        /// building the array once keeps one Ons collection per output and avoids reloading it on
        /// each call.
        /// </summary>
        private PriteDor.Interfaces.Project.IFunctionMapping[] functionMapping;

        /// <summary>
        /// Keeps the typed model in Decoder as well as passing it to the base class; the CV getters
        /// below fetch their handles through either Decoder or DecoderInternal.
        /// </summary>
        public SolderaFunctionDecoder56124(BrilaTor.Models.Decoders.DecoderModels.SolderaFunctionDecoder56124 decoder) : base(decoder)
        {
            Decoder = decoder;
        }

        /// <summary>
        /// Hides the base member with the model's concrete type, so this class and its nested
        /// wrappers can use the model without casting.
        /// </summary>
        public new BrilaTor.Models.Decoders.DecoderModels.SolderaFunctionDecoder56124 Decoder { get; private set; }

        /// <summary>
        /// No motor output: the engine, voltage, acceleration, trim and speed-step members below
        /// return fixed values and keep no assignment.
        /// </summary>
        public override bool HasEngine { get; } = false;

        public override bool HasMfx { get; } = false;
        /// <summary>
        /// Assigning to value only changes the setter's own parameter, so the getter keeps
        /// returning false whatever a caller writes; the same form recurs for every unsupported
        /// setting in this file.
        /// </summary>
        public override bool IsMfxEnabled { get { return false; } set { value = false; } }

        public override bool HasSelectrix { get { return false; } }
        public override bool IsSelectrixEnabled { get { return false; } set { value = false; } }



        /// <summary>
        /// Bit 4 of CV 49, created with default 0. Bits 0, 1 and 3 of the same CV back the DC, AC
        /// and Motorola flags below, so all four protocol switches share one byte.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable isDccEnabledConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable IsDccEnabledConfigurationVariable
        {
            get
            {
                // Fetched once and then returned from the field, so every caller sees the same
                // handle and the same pending Value.
                if (isDccEnabledConfigurationVariable == null)
                {
                    isDccEnabledConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(0, 0, 49, BrilaTor.Enums.eConfigurationVariableType.Bit4, "Active Protocols", "DCC", 0x0);
                }

                return this.isDccEnabledConfigurationVariable;
            }
        }
        /// <summary>
        /// The bit is inverted: 0 means DCC is on. A null Value falls back to the default 0, so an
        /// unread decoder reports DCC enabled; setting true writes 0 and setting false writes 1.
        /// </summary>
        public override bool IsDccEnabled { get { return (this.IsDccEnabledConfigurationVariable.Value ?? this.IsDccEnabledConfigurationVariable.DefaultValue) == 0; } set { this.IsDccEnabledConfigurationVariable.Value = (value ? ((byte)0) : ((byte)1)); } }
        /// <summary>
        /// Builds a new one-element array on every read, wrapping the cached handle in a new
        /// ConfigurationVariable.
        /// </summary>
        public override ConfigurationVariable[] IsDccEnabledCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(this.IsDccEnabledConfigurationVariable, true)
                };
            }
        }
        /// <summary>
        /// Passes the model's flag through unchanged.
        /// </summary>
        public bool IsFunctionDecoderMini { get { return this.Decoder.IsFunctionDecoderMini; } }

        /// <summary>
        /// Speed characteristics, voltage levels, acceleration, deceleration and trim have no CV
        /// here; each getter returns a constant and each setter discards its input.
        /// </summary>
        public override bool UseExtendedSpeedCharacteristics { get { return false; } set { value = false; } }
        public override bool HasEngineVoltageMinimum { get; } = false;
        public override byte EngineVoltageMinimum { get { return 0; } set { value = 0; } }
        public override bool HasEngineVoltageMedium { get; } = false;
        public override byte EngineVoltageMedium { get { return 1; } set { value = 1; } }
        public override bool HasEngineVoltageMaximum { get; } = false;
        public override byte EngineVoltageMaximum { get { return 2; } set { value = 2; } }
        public override bool HasSpeedRateAcceleration { get; } = false;
        public override byte SpeedRateAcceleration { get { return 0; } set { value = 0; } }
        public override bool HasSpeedRateDeceleration { get; } = false;
        public override byte SpeedRateDeceleration { get { return 0; } set { value = 0; } }
        public override bool HasSpeedTrimForward { get; } = false;
        public override byte SpeedTrimForward { get { return 0; } set { value = 0; } }
        public override bool HasSpeedTrimReverse { get; } = false;
        public override byte SpeedTrimReverse { get { return 0; } set { value = 0; } }
        /// <summary>
        /// The 28 speed steps are reported as the identity table 1..28, so SpeedStep1 returns 1 and
        /// SpeedStep28 returns 28; no CV backs them and writes are ignored.
        /// </summary>
        public override byte SpeedStep1 { get { return 1; } set { value = 1; } }
        public override byte SpeedStep2 { get { return 2; } set { value = 2; } }
        public override byte SpeedStep3 { get { return 3; } set { value = 3; } }
        public override byte SpeedStep4 { get { return 4; } set { value = 4; } }
        public override byte SpeedStep5 { get { return 5; } set { value = 5; } }
        public override byte SpeedStep6 { get { return 6; } set { value = 6; } }
        public override byte SpeedStep7 { get { return 7; } set { value = 7; } }
        public override byte SpeedStep8 { get { return 8; } set { value = 8; } }
        public override byte SpeedStep9 { get { return 9; } set { value = 9; } }
        public override byte SpeedStep10 { get { return 10; } set { value = 10; } }
        public override byte SpeedStep11 { get { return 11; } set { value = 11; } }
        public override byte SpeedStep12 { get { return 12; } set { value = 12; } }
        public override byte SpeedStep13 { get { return 13; } set { value = 13; } }
        public override byte SpeedStep14 { get { return 14; } set { value = 14; } }
        public override byte SpeedStep15 { get { return 15; } set { value = 15; } }
        public override byte SpeedStep16 { get { return 16; } set { value = 16; } }
        public override byte SpeedStep17 { get { return 17; } set { value = 17; } }
        public override byte SpeedStep18 { get { return 18; } set { value = 18; } }
        public override byte SpeedStep19 { get { return 19; } set { value = 19; } }
        public override byte SpeedStep20 { get { return 20; } set { value = 20; } }
        public override byte SpeedStep21 { get { return 21; } set { value = 21; } }
        public override byte SpeedStep22 { get { return 22; } set { value = 22; } }
        public override byte SpeedStep23 { get { return 23; } set { value = 23; } }
        public override byte SpeedStep24 { get { return 24; } set { value = 24; } }
        public override byte SpeedStep25 { get { return 25; } set { value = 25; } }
        public override byte SpeedStep26 { get { return 26; } set { value = 26; } }
        public override byte SpeedStep27 { get { return 27; } set { value = 27; } }
        public override byte SpeedStep28 { get { return 28; } set { value = 28; } }
        /// <summary>
        /// No programming lock: the lock value reads 0 and SetProgramingLockKey ignores the key it
        /// receives.
        /// </summary>
        public override byte ProgramingLock { get { return 0; } set { value = 0; } }
        public override void SetProgramingLockKey(byte key) { }
        


        /// <summary>
        /// Bit 0 of CV 49 with default 1, so DC operation reads as on until the CV holds a value
        /// saying otherwise.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable isDirectCurrentEnabledConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable IsDirectCurrentEnabledConfigurationVariable
        {
            get
            {
                if (isDirectCurrentEnabledConfigurationVariable == null)
                {
                    isDirectCurrentEnabledConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(0, 0, 49, BrilaTor.Enums.eConfigurationVariableType.Bit0, "Active Protocols", "DC (Direct Current)", 0x1);
                }

                return this.isDirectCurrentEnabledConfigurationVariable;
            }
        }
        /// <summary>
        /// Unlike the DCC and Motorola flags this bit is not inverted: 1 means enabled. A null
        /// Value falls back to the default 1 and gives true; setting false writes 0.
        /// </summary>
        public override bool IsDirectCurrentEnabled { get { return (this.IsDirectCurrentEnabledConfigurationVariable.Value ?? this.IsDirectCurrentEnabledConfigurationVariable.DefaultValue) == 1; } set { this.IsDirectCurrentEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0); } }
        public override ConfigurationVariable[] IsDirectCurrentEnabledCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(this.IsDirectCurrentEnabledConfigurationVariable, true)
                };
            }
        }
        /// <summary>
        /// Copies DefaultValue into Value, so afterwards the getter reports the default state
        /// whether or not the decoder was ever read.
        /// </summary>
        public override void IsDirectCurrentEnabledFactoryReset()
        {
            this.IsDirectCurrentEnabledConfigurationVariable.Value = this.IsDirectCurrentEnabledConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Bit 1 of CV 49 with default 1, read and written the same way as the DC flag.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable isAlternatingCurrentEnabledConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable IsAlternatingCurrentEnabledConfigurationVariable
        {
            get
            {
                if (isAlternatingCurrentEnabledConfigurationVariable == null)
                {
                    isAlternatingCurrentEnabledConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(0, 0, 49, BrilaTor.Enums.eConfigurationVariableType.Bit1, "Active Protocols", "AC (Alternating Current)", 0x1);
                }
                
                return this.isAlternatingCurrentEnabledConfigurationVariable;
            }
        }
        /// <summary>
        /// 1 means enabled; a null Value uses the default 1 and reads true. Setting false stores 0.
        /// </summary>
        public override bool IsAlternatingCurrentEnabled { get { return (this.IsAlternatingCurrentEnabledConfigurationVariable.Value ?? this.IsAlternatingCurrentEnabledConfigurationVariable.DefaultValue) == 1; } set { this.IsAlternatingCurrentEnabledConfigurationVariable.Value = (byte)(value ? 1 : 0); } }
        public override ConfigurationVariable[] IsAlternatingCurrentEnabledCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(this.IsAlternatingCurrentEnabledConfigurationVariable, true)
                };
            }
        }
        /// <summary>
        /// Copies DefaultValue (1) into Value, which the getter then reads as enabled.
        /// </summary>
        public override void IsAlternatingCurrentEnabledFactoryReset()
        {
            this.IsAlternatingCurrentEnabledConfigurationVariable.Value = this.IsAlternatingCurrentEnabledConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Bit 0 of CV 49 under the group "Automatic Switch", created with default 0, so automatic
        /// switching reads as off until a value is set.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable isDirectCurrentAutomaticSwitchConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable IsDirectCurrentAutomaticSwitchConfigurationVariable
        {
            get
            {
                if (isDirectCurrentAutomaticSwitchConfigurationVariable == null)
                {
                    isDirectCurrentAutomaticSwitchConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(0, 0, 49, BrilaTor.Enums.eConfigurationVariableType.Bit0, "Automatic Switch", "Digital / Analog", 0x0);
                }

                return this.isDirectCurrentAutomaticSwitchConfigurationVariable;
            }
        }
        /// <summary>
        /// Enabled when the bit reads 1; setting true writes 1 and setting false writes 0.
        /// </summary>
        public override bool IsDirectCurrentAutomaticSwitchEnabled { get { return (this.IsDirectCurrentAutomaticSwitchConfigurationVariable.Value ?? this.IsDirectCurrentAutomaticSwitchConfigurationVariable.DefaultValue) == 1; } set { this.IsDirectCurrentAutomaticSwitchConfigurationVariable.Value = (byte)(value ? 1 : 0); } }
        public override ConfigurationVariable[] IsDirectCurrentAutomaticSwitchEnabledCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(this.IsDirectCurrentAutomaticSwitchConfigurationVariable, true)
                };
            }
        }
        /// <summary>
        /// Copies DefaultValue (0) back into Value, so the flag reads false afterwards.
        /// </summary>
        public override void IsDirectCurrentAutomaticSwitchEnabledFactoryReset()
        {
            this.IsDirectCurrentAutomaticSwitchConfigurationVariable.Value = this.IsDirectCurrentAutomaticSwitchConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// Bit 3 of CV 49, default 0.
        /// </summary>
        private BrilaTor.Models.Decoders.ConfigurationVariable isMotorolaEnabledConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable IsMotorolaEnabledConfigurationVariable
        {
            get
            {
                if (isMotorolaEnabledConfigurationVariable == null)
                {
                    isMotorolaEnabledConfigurationVariable = this.DecoderInternal.GetConfigurationVariable(0, 0, 49, BrilaTor.Enums.eConfigurationVariableType.Bit3, "Active Protocols", "Motorola", 0x0);
                }

                return this.isMotorolaEnabledConfigurationVariable;
            }
        }
        /// <summary>
        /// Inverted like the DCC flag: 0 means Motorola is on. Example: Value null with default 0
        /// gives true; setting false stores 1, after which the getter returns false.
        /// </summary>
        public override bool IsMotorolaEnabled { get { return (this.IsMotorolaEnabledConfigurationVariable.Value ?? this.IsMotorolaEnabledConfigurationVariable.DefaultValue) == 0; } set { this.IsMotorolaEnabledConfigurationVariable.Value = (byte)(value ? 0 : 1); } }
        public override ConfigurationVariable[] IsMotorolaEnabledCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(this.IsMotorolaEnabledConfigurationVariable, true)
                };
            }
        }


        #region Lights


        /// <summary>
        /// Swapping the front and rear lights is always offered; the setting lives in bit 6 of CV
        /// 49 below.
        /// </summary>
        public override bool CanInterchangeFrontRearLights { get { return true; } }
        private BrilaTor.Models.Decoders.ConfigurationVariable areFrontRearLightsInterchangedConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable AreFrontRearLightsInterchangedConfigurationVariable
        {
            get
            {
                if (areFrontRearLightsInterchangedConfigurationVariable == null)
                {
                    // Bit 6 of CV 49 with default 0, so the lights start unswapped. This handle is
                    // fetched through Decoder rather than DecoderInternal.
                    areFrontRearLightsInterchangedConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 49, BrilaTor.Enums.eConfigurationVariableType.Bit6, "Lichtausgänge tauschen", "", 0x0);
                }

                return this.areFrontRearLightsInterchangedConfigurationVariable;
            }
        }
        /// <summary>
        /// 1 means swapped; a null Value falls back to the default 0 and reads false.
        /// </summary>
        public override bool AreFrontRearLightsInterchanged { get { return (this.AreFrontRearLightsInterchangedConfigurationVariable.Value ?? this.AreFrontRearLightsInterchangedConfigurationVariable.DefaultValue) == 1; } set { this.AreFrontRearLightsInterchangedConfigurationVariable.Value = (byte)(value ? 1 : 0); } }
        public override ConfigurationVariable[] AreFrontRearLightsInterchangedCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(this.AreFrontRearLightsInterchangedConfigurationVariable, true)
                };
            }
        }


        #endregion Lights
        #region FunctionKeys


        /// <summary>
        /// Returns a wrapper for an existing function with the given number. Only if none matches
        /// does it create a new Function with icon Light1 and both flags false and append it to the
        /// model, so repeated calls with the same number never add a second Function.
        /// </summary>
        public override PriteDor.Interfaces.Project.IFunctionKey AddFunctionKey(byte number)
        {
            foreach (BrilaTor.Models.Decoders.Function function in Decoder.Functions)
            {
                if (function.Number == number)
                {
                    return new SolderaFunctionDecoder56124FunctionKey(function);
                }
            }

            // The new Function is added to the model's list before it is wrapped, so later
            // GetFunctionKeys calls include it.
            var f = new BrilaTor.Models.Decoders.Function(this.Decoder, number, null, BrilaTor.Enums.RailCom.eFunctionIcon.Light1, false, false);
            Decoder.Functions.Add(f);
            return new SolderaFunctionDecoder56124FunctionKey(f);
        }


        /// <summary>
        /// Builds a fresh wrapper for each model Function on every call, in the model's order.
        /// Wrappers are not cached, so two calls return different objects for the same function;
        /// the comparisons in this file therefore match keys by Number.
        /// </summary>
        public override PriteDor.Interfaces.Project.IFunctionKey[] GetFunctionKeys()
        {
            List<SolderaFunctionDecoder56124FunctionKey> functionKeys = new List<SolderaFunctionDecoder56124FunctionKey>();

            foreach (BrilaTor.Models.Decoders.Function function in Decoder.Functions)
            {
                functionKeys.Add(new SolderaFunctionDecoder56124FunctionKey(function));
            }

            return functionKeys.ToArray();
        }

        /// <summary>
        /// Looks the function up through the model by number and wraps it; returns null when the
        /// model has no function with that number. The mapping constructors use this to turn a
        /// stored CV value back into a key.
        /// </summary>
        public PriteDor.Interfaces.Project.IFunctionKey GetFunctionKey(byte functionKeyNumber)
        {
            var f = Decoder.GetFunction(functionKeyNumber);

            if (f != null)
            {
                return new SolderaFunctionDecoder56124FunctionKey(f);
            }
            return null;
        }

        public override bool CanToggleFunctionKey { get { return true; } }
        /// <summary>
        /// Lists every function key except the one passed in, matching by Number, as candidates to
        /// swap with. With keys F0..F3 and F1 passed, the result is F0, F2, F3.
        /// </summary>
        public override PriteDor.Interfaces.Project.IFunctionKey[] GetToggleFunctionKeyPossibilities(PriteDor.Interfaces.Project.IFunctionKey functionKey)
        {
            List<PriteDor.Interfaces.Project.IFunctionKey> functionKeys = new List<PriteDor.Interfaces.Project.IFunctionKey>();

            foreach (PriteDor.Interfaces.Project.IFunctionKey f in this.GetFunctionKeys())
            {
                if (f.Number != functionKey.Number)
                {
                    functionKeys.Add(f);
                }
            }

            return functionKeys.ToArray();
        }

        /// <summary>
        /// Swaps two function keys across all output mappings and returns only after the swap, the
        /// optional CV write and the store have finished. The work runs on a thread-pool task, and
        /// the calling thread waits on the cancellation token's wait handle, which the task signals
        /// by cancelling in its finally block, so the wait also ends when the task throws.
        /// </summary>
        public override void ToggleFunctionKey(PriteDor.Interfaces.Project.IFunctionKey functionKey1, PriteDor.Interfaces.Project.IFunctionKey functionKey2)
        {
            CancellationTokenSource cts = new CancellationTokenSource();
            Task.Run(async () =>
            {
              try
              {
                // set ons
                foreach (PriteDor.Interfaces.Project.IFunctionMapping mapping in this.GetFunctionMappings())
                {
                    // Only the first entry of each mapping's Ons is examined; mappings with an
                    // empty Ons are skipped.
                    if (mapping.Ons.Count > 0)
                    {
                        // Removing and then adding fires two CollectionChanged events on the
                        // mapping: the removal clears its CVs and the addition writes the new
                        // number. Example for the AUX1 two-CV mapping switching F1, swapping F1
                        // and F4: CV 35/36 go to 0/0, then to 128/4.
                        if (mapping.Ons[0].Number == functionKey1.Number)
                        {
                            mapping.Ons.RemoveAt(0);
                            mapping.Ons.Add(functionKey2);
                        }
                        else if (mapping.Ons[0].Number == functionKey2.Number)
                        {
                            mapping.Ons.RemoveAt(0);
                            mapping.Ons.Add(functionKey1);
                        }
                    }
                }

                // When direct CV writing is on, changed CVs are written to the decoder and the
                // model's AutomaticWriteConfigurationVariable is set to true; the decoder details
                // are stored in either case.
                if (Datastore.IsWriteCvDirectEnabled)
                {
                    await this.DecoderInternal.WriteChangedConfigurationVariables();
                    this.Decoder.AutomaticWriteConfigurationVariable = true;
                }
                await this.DecoderInternal.StoreDecoderDetails();
              }
              finally
              {
                // Being in the finally block, the cancel runs even when a write or the store
                // throws, so the caller's wait below always ends.
                cts.Cancel();
              }
            });
            // Blocks the calling thread until the token is cancelled, which makes this method
            // synchronous from the caller's point of view.
            WaitHandle.WaitAll(new WaitHandle[] { cts.Token.WaitHandle });
        }

        #endregion FunctionKeys
        #region Effects


        #region Fade


        /// <summary>
        /// Fade is one shared time in CV 124 for all outputs that use fading; which outputs fade is
        /// chosen per Connector through TurnOnEffect.
        /// </summary>
        public bool HasFadeEffect { get { return true; } }
        /// <summary>
        /// Seconds per step: the stored byte times 0.005. The default 0x1E (30) gives 30 × 0.005 =
        /// 0.15 s and the maximum 255 gives 1.275 s.
        /// </summary>
        public double FadeEffectTimeMultiplier { get { return 0.005; } }
        public ConfigurationVariable[] FadeEffectTimeCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(this.FadeEffectTimeConfigurationVariable, true)
                };
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable fadeEffectTimeConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable FadeEffectTimeConfigurationVariable
        {
            get
            {
                if (this.fadeEffectTimeConfigurationVariable == null)
                {
                    // CV 124 as a full byte, default 0x1E.
                    this.fadeEffectTimeConfigurationVariable = this.Decoder.GetConfigurationVariable(0, 0, 124, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Ein - und Ausblenden", "Blendzeit(Wert * 5ms)", 0x1E);
                }

                return this.fadeEffectTimeConfigurationVariable;
            }
        }
        /// <summary>
        /// Returns Value when present, otherwise DefaultValue. The setter stores the byte without
        /// clamping; FadeEffectTimeMaximum reports 255 as the top.
        /// </summary>
        public byte FadeEffectTime { get { var value = this.FadeEffectTimeConfigurationVariable.Value;return (value.HasValue ? value.GetValueOrDefault() : this.FadeEffectTimeConfigurationVariable.DefaultValue); } set { this.FadeEffectTimeConfigurationVariable.Value = value; } }
        public uint FadeEffectTimeMaximum { get { return 0xFF; } }
        /// <summary>
        /// Copies DefaultValue into Value; virtual, so a derived decoder can replace the reset.
        /// </summary>
        public virtual void FadeEffectTimeFactoryReset()
        {
            this.FadeEffectTimeConfigurationVariable.Value = this.FadeEffectTimeConfigurationVariable.DefaultValue;
        }

        /// <summary>
        /// No separate fade-out time: the flag is false, the getter returns 0, the CV array is null
        /// and the reset does nothing.
        /// </summary>
        public virtual bool HasFadeEffectOutTime { get; } = false;
        public virtual byte FadeEffectOutTime { get { return 0; } set { value = 0; } }
        public virtual ConfigurationVariable[] FadeEffectOutTimeCv { get; } = null;
        public virtual void FadeEffectOutTimeFactoryReset() { }

        #endregion Fade
        #region AutoOff


        /// <summary>
        /// Auto-off is one shared switch-off time in CV 55; which outputs use it is chosen per
        /// Connector through bits of CV 54.
        /// </summary>
        public bool HasAutoOffEffectTime { get { return true; } }
        /// <summary>
        /// Half a second per step. The default 4 gives 4 × 0.5 = 2 s; 255 gives 127.5 s.
        /// </summary>
        public double AutoOffEffectTimeMultiplier { get { return 0.5; } }
        public ConfigurationVariable[] AutoOffEffectTimeCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(this.AutoOffEffectTimeConfigurationVariable, true)
                };
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable autoOffEffectTimeConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable AutoOffEffectTimeConfigurationVariable
        {
            get
            {
                if (this.autoOffEffectTimeConfigurationVariable == null)
                {
                    // CV 55 as a full byte, default 4.
                    this.autoOffEffectTimeConfigurationVariable = this.Decoder.GetConfigurationVariable(0, 0, 55, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Ausschaltzeit", "(Zeitkonstante 0,5 Sekunden)", 0x4);
                }

                return this.autoOffEffectTimeConfigurationVariable;
            }
        }
        /// <summary>
        /// Value when present, otherwise the default 4; the setter stores any byte.
        /// </summary>
        public byte AutoOffEffectTime { get { var value = this.AutoOffEffectTimeConfigurationVariable.Value; return (value.HasValue ? value.GetValueOrDefault() : this.AutoOffEffectTimeConfigurationVariable.DefaultValue); } set { this.AutoOffEffectTimeConfigurationVariable.Value = value; } }
        public uint AutoOffEffectTimeMaximum { get { return 0xFF; } }
        public virtual void AutoOffEffectTimeFactoryReset()
        {
            this.AutoOffEffectTimeConfigurationVariable.Value = this.AutoOffEffectTimeConfigurationVariable.DefaultValue;
        }
        /// <summary>
        /// No speed-dependent auto-off: the setter only calls OnPropertyChanged with the property
        /// name and stores nothing.
        /// </summary>
        public virtual bool HasAutoOffEffectSpeed { get; } = false;
        public virtual byte AutoOffEffectSpeed { get { return 0; } set { OnPropertyChanged("AutoOffEffectSpeed"); } }
        public virtual ConfigurationVariable[] AutoOffEffectSpeedCv { get; } = null;
        public virtual uint AutoOffEffectSpeedMaximum { get; } = 1;
        public virtual double AutoOffEffectSpeedMultiplier { get; } = 1;
        public virtual void AutoOffEffectSpeedFactoryReset()
        {

        }


        #endregion AutoOff


        #region NeonLight


        /// <summary>
        /// The neon start effect uses a shared flash time in CV 126 and a shared maximum flash
        /// count in CV 127; each Connector switches it on through its bit in CV 125.
        /// </summary>
        public bool HasNeonLightEffect { get { return true; } }
        public ConfigurationVariable[] NeonLightFlashTimeCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(this.NeonLightFlashTimeConfigurationVariable, true)
                };
            }
        }
        private BrilaTor.Models.Decoders.ConfigurationVariable neonLightFlashTimeConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable NeonLightFlashTimeConfigurationVariable
        {
            get
            {
                if (this.neonLightFlashTimeConfigurationVariable == null)
                {
                    // CV 126 as a full byte, default 0x14.
                    this.neonLightFlashTimeConfigurationVariable = this.Decoder.GetConfigurationVariable(0, 0, 126, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Neonröhren Einschalteffekt", "Blitzzeit (Wert * 5ms)", 0x14);
                }

                return this.neonLightFlashTimeConfigurationVariable;
            }
        }
        /// <summary>
        /// 5 ms per step; the default 0x14 (20) gives 20 × 0.005 = 0.1 s and 255 gives 1.275 s.
        /// </summary>
        public double NeonLightFlashTimeMultiplier { get { return 0.005; } }
        /// <summary>
        /// Value when present, otherwise the default; the setter stores any byte.
        /// </summary>
        public byte NeonLightFlashTime { get { var value = this.NeonLightFlashTimeConfigurationVariable.Value; return (value.HasValue ? value.GetValueOrDefault() : this.NeonLightFlashTimeConfigurationVariable.DefaultValue); } set { this.NeonLightFlashTimeConfigurationVariable.Value = value; } }
        public uint NeonLightFlashTimeMaximum { get { return 0xFF; } }
        public virtual void NeonLightFlashTimeFactoryReset()
        {
            this.NeonLightFlashTimeConfigurationVariable.Value = this.NeonLightFlashTimeConfigurationVariable.DefaultValue;
        }

        public ConfigurationVariable[] NeonLightFlashCountCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(this.NeonLightFlashCountConfigurationVariable, true)
                };
            }
        }

        private BrilaTor.Models.Decoders.ConfigurationVariable neonLightFlashCountConfigurationVariable;

        public BrilaTor.Models.Decoders.ConfigurationVariable NeonLightFlashCountConfigurationVariable
        {
            get
            {
                if (this.neonLightFlashCountConfigurationVariable == null)
                {
                    // CV 127, default 0x14 (20); the count is used as is, with no multiplier.
                    this.neonLightFlashCountConfigurationVariable = this.Decoder.GetConfigurationVariable(0, 0, 127, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Neonröhren Einschalteffekt", "maximale Blitzanzahl", 0x14);
                }

                return this.neonLightFlashCountConfigurationVariable;
            }
        }

        /// <summary>
        /// Value when present, otherwise the default 20; the setter accepts any byte up to
        /// NeonLightFlashCountMaximum 255.
        /// </summary>
        public byte NeonLightFlashCount { get { var value = this.NeonLightFlashCountConfigurationVariable.Value; return (value.HasValue ? value.GetValueOrDefault() : this.NeonLightFlashCountConfigurationVariable.DefaultValue); } set { this.NeonLightFlashCountConfigurationVariable.Value = value; } }

        /// <summary>
        /// Initialised to true and never changed.
        /// </summary>
        public bool HasNeonLightFlashCount { get; } = true;
        public uint NeonLightFlashCountMaximum { get { return 0xFF; } }
        public virtual void NeonLightFlashCountFactoryReset()
        {
            this.NeonLightFlashCountConfigurationVariable.Value = this.NeonLightFlashCountConfigurationVariable.DefaultValue;
        }


        #endregion NeonLight
        #region BlinkGenerator1


        /// <summary>
        /// One blink generator with separate on and off times in CV 57 and CV 58; outputs join it
        /// through their bit in CV 56, set by Connector.LightEffect.
        /// </summary>
        public bool HasBlinkGenerator1 { get { return true; } }

        private BrilaTor.Models.Decoders.ConfigurationVariable blinkGenerator1OnTimeConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGenerator1OnTimeConfigurationVariable
        {
            get
            {
                if (this.blinkGenerator1OnTimeConfigurationVariable == null)
                {
                    // CV 57 as a full byte, default 0x0A (10).
                    this.blinkGenerator1OnTimeConfigurationVariable = this.Decoder.GetConfigurationVariable(0, 0, 57, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Blinkzeit: AN", "(Zeitkonstante 50 ms)", 0x0A);
                }

                return this.blinkGenerator1OnTimeConfigurationVariable;
            }
        }

        /// <summary>
        /// Value when present, otherwise the default 10; the setter stores the byte directly.
        /// </summary>
        public byte BlinkGenerator1OnTime
        {
            get
            {
                var value = this.BlinkGenerator1OnTimeConfigurationVariable.Value;
                return (value.HasValue ? value.GetValueOrDefault() : this.BlinkGenerator1OnTimeConfigurationVariable.DefaultValue);
            }
            set
            {
                this.BlinkGenerator1OnTimeConfigurationVariable.Value = value;
            }
        }

        public ConfigurationVariable[] BlinkGenerator1OnTimeCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(this.BlinkGenerator1OnTimeConfigurationVariable, true)
                };
            }
        }

        /// <summary>
        /// 50 ms per step: the default 10 gives 10 × 0.05 = 0.5 s on and 255 gives 12.75 s.
        /// </summary>
        public double BlinkGenerator1OnTimeMultiplier { get { return 0.05; } }
        public uint BlinkGenerator1OnTimeMaximum { get { return 0xFF; } }
        public virtual void BlinkGenerator1OnTimeFactoryReset()
        {
            this.BlinkGenerator1OnTimeConfigurationVariable.Value = this.BlinkGenerator1OnTimeConfigurationVariable.DefaultValue;
        }


        /// <summary>
        /// The off phase has its own CV, so on and off times can differ; with both at their default
        /// 10 an output blinks 0.5 s on, 0.5 s off.
        /// </summary>
        public bool HasBlinkGenerator1OffTime { get { return true; } }

        private BrilaTor.Models.Decoders.ConfigurationVariable blinkGenerator1OffTimeConfigurationVariable;
        public BrilaTor.Models.Decoders.ConfigurationVariable BlinkGenerator1OffTimeConfigurationVariable
        {
            get
            {
                if (this.blinkGenerator1OffTimeConfigurationVariable == null)
                {
                    // CV 58 as a full byte, default 0x0A (10).
                    this.blinkGenerator1OffTimeConfigurationVariable = this.Decoder.GetConfigurationVariable(0, 0, 58, BrilaTor.Enums.eConfigurationVariableType.Byte8, "Blinkzeit: AUS", "(Zeitkonstante 50 ms)", 0x0A);
                }

                return this.blinkGenerator1OffTimeConfigurationVariable;
            }
        }

        public byte BlinkGenerator1OffTime
        {
            get
            {
                var value = this.BlinkGenerator1OffTimeConfigurationVariable.Value;
                return (value.HasValue ? value.GetValueOrDefault() : this.BlinkGenerator1OffTimeConfigurationVariable.DefaultValue);
            }
            set
            {
                this.BlinkGenerator1OffTimeConfigurationVariable.Value = value;
            }
        }

        public ConfigurationVariable[] BlinkGenerator1OffTimeCv
        {
            get
            {
                return new ConfigurationVariable[]
                {
                    new ConfigurationVariable(this.BlinkGenerator1OffTimeConfigurationVariable, true)
                };
            }
        }

        /// <summary>
        /// Same scale as the on time: value × 0.05 s.
        /// </summary>
        public double BlinkGenerator1OffTimeMultiplier { get { return 0.05; } }
        public uint BlinkGenerator1OffTimeMaximum { get { return 0xFF; } }
        public virtual void BlinkGenerator1OffTimeFactoryReset()
        {
            this.BlinkGenerator1OffTimeConfigurationVariable.Value = this.BlinkGenerator1OffTimeConfigurationVariable.DefaultValue;
        }


        #endregion BlinkGenerator1
        #endregion Effects
        #region Connectors


        /// <summary>
        /// Wraps each model connector in a Connector on the first call and returns the same array
        /// afterwards, so all callers share these wrappers and their cached CV handles.
        /// </summary>
        public override PriteDor.Interfaces.Project.IConnector[] GetConnectors()
        {
            if (this.connectors == null)
            {
                List<Connector> connectors = new List<Connector>();

                foreach (BrilaTor.Models.Decoders.Connector connector in this.Decoder.Connectors)
                {
                    // Each wrapper gets the typed model so it can fetch its own per-output CVs.
                    connectors.Add(new Connector(this.Decoder, connector));
                }

                this.connectors = connectors.ToArray();
            }

            return this.connectors;
        }

        #endregion Connectors
        #region FunctionMappings


        /// <summary>
        /// Mapping is fixed: one entry per output, no complex mapping, and no mapping can be added
        /// or removed.
        /// </summary>
        public override bool HasFunctionMapping { get { return true; } }
        public override bool IsComplexMappingSupported { get { return false; } }
        public override bool IsComplexMappingEnabled { get { return false; } set { value = false; } }
        public override ConfigurationVariable[] IsComplexMappingEnabledCv { get { return null; } }
        public override bool CanAddFunctionMapping { get { return false; } }

        /// <summary>
        /// Builds the twelve fixed mappings once and caches them. AUX1..AUX4 each get two entries,
        /// the physical output and its logical _P2 partner, each stored in a high/low CV pair;
        /// AUX5..AUX8 get one single-CV entry each. Every constructor reads its CVs straight away
        /// to load Ons.
        /// </summary>
        public override PriteDor.Interfaces.Project.IFunctionMapping[] GetFunctionMappings()
        {
            if (this.functionMapping == null)
            {
                this.functionMapping = new PriteDor.Interfaces.Project.IFunctionMapping[]
                {
                    new FunctionDecoder56124FunctionMapping2CVs(this, eConnectorPhysical.AUX1),
                    new FunctionDecoder56124FunctionMapping2CVs(this, eConnectorLogical.AUX1_P2),
                    new FunctionDecoder56124FunctionMapping2CVs(this, eConnectorPhysical.AUX2),
                    new FunctionDecoder56124FunctionMapping2CVs(this, eConnectorLogical.AUX2_P2),
                    new FunctionDecoder56124FunctionMapping2CVs(this, eConnectorPhysical.AUX3),
                    new FunctionDecoder56124FunctionMapping2CVs(this, eConnectorLogical.AUX3_P2),
                    new FunctionDecoder56124FunctionMapping2CVs(this, eConnectorPhysical.AUX4),
                    new FunctionDecoder56124FunctionMapping2CVs(this, eConnectorLogical.AUX4_P2),
                    new FunctionDecoder56124FunctionMapping1CV(this, eConnectorPhysical.AUX5),
                    new FunctionDecoder56124FunctionMapping1CV(this, eConnectorPhysical.AUX6),
                    new FunctionDecoder56124FunctionMapping1CV(this, eConnectorPhysical.AUX7),
                    new FunctionDecoder56124FunctionMapping1CV(this, eConnectorPhysical.AUX8)
                };
            }

            return this.functionMapping;
        }

        /// <summary>
        /// Always null, in line with CanAddFunctionMapping returning false.
        /// </summary>
        public override PriteDor.Interfaces.Project.IFunctionMapping AddFunctionMapping()
        {
            return null;
        }

        /// <summary>
        /// Does nothing; every mapping reports CanRemove false and stays in the cached array.
        /// </summary>
        public override void RemoveFunctionMapping(PriteDor.Interfaces.Project.IFunctionMapping functionMapping)
        {
        }

        #endregion FunctionMappings

        #region XmlLocomotiveProgrammingFile


        /// <summary>
        /// Gathers the current settings into a LocomotiveProgrammingFile: header information,
        /// behaviour flags and effect times, then connectors, function names and mappings. Values
        /// come through the same properties as everywhere else, so most CVs without a Value
        /// contribute their DefaultValue.
        /// </summary>
        protected override BrilaTor.Files.LocomotiveProgrammingFile GetLocomotiveProgrammingFile()
        {
            var locomotiveProgrammingFile = new BrilaTor.Files.LocomotiveProgrammingFile(eDecoderModel.Soldera56126);

            // DateTime.ToString() formats the local time with the current culture's default
            // pattern.
            locomotiveProgrammingFile.Information.Date = DateTime.Now.ToString();
            locomotiveProgrammingFile.Information.Project = String.Empty;
            locomotiveProgrammingFile.Information.Version = 1;
            locomotiveProgrammingFile.Information.Plug = Decoder.ConnectorPlug;
            locomotiveProgrammingFile.Information.DecoderSerial = null;
            // The name dictionary is keyed by the current UI culture's two-letter language code in
            // lower case; the connector names below are keyed by Translation.Language instead.
            locomotiveProgrammingFile.Information.Name = new Dictionary<string, string>(); locomotiveProgrammingFile.Information.Name.Add(System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower(), this.ProjectName);


            locomotiveProgrammingFile.Behavior.LocomotiveName = this.ProjectName;
            // Writes the long address when one is in use, otherwise the short one.
            locomotiveProgrammingFile.Behavior.Address = this.HasLongDccAddress ? this.LongDccAddress : this.ShortDccAddress;
            locomotiveProgrammingFile.Behavior.ConsistAddress = this.ConsistAddress;
            locomotiveProgrammingFile.Behavior.AreFrontRearLightsInterchanged = this.AreFrontRearLightsInterchanged;
            locomotiveProgrammingFile.Behavior.HasSpeedSteps28 = this.IsSpeedSteps28Enabled;
            locomotiveProgrammingFile.Behavior.IsDccEnabled = this.IsDccEnabled;
            // Fixed false; no RailCom CV is read.
            locomotiveProgrammingFile.Behavior.IsRailcomEnabled = false;
            locomotiveProgrammingFile.Behavior.IsMotorolaEnabled = this.IsMotorolaEnabled;
            locomotiveProgrammingFile.Behavior.IsDirectCurrentEnabled = this.IsDirectCurrentEnabled;
            locomotiveProgrammingFile.Behavior.IsAlternatingCurrentEnabled = this.IsAlternatingCurrentEnabled;
            locomotiveProgrammingFile.Behavior.IsDirectCurrentAutomaticSwitchEnabled = this.IsDirectCurrentAutomaticSwitchEnabled;

            locomotiveProgrammingFile.Behavior.IsConsistDirectionToggled = this.IsConsistDirectionToggled;
            locomotiveProgrammingFile.Behavior.BlinkGeneratorOnTime = this.BlinkGenerator1OnTime;
            locomotiveProgrammingFile.Behavior.BlinkGeneratorOffTime = this.BlinkGenerator1OffTime;
            locomotiveProgrammingFile.Behavior.FadeTime = this.FadeEffectTime;
            locomotiveProgrammingFile.Behavior.AutoOffTime = this.AutoOffEffectTime;
            locomotiveProgrammingFile.Behavior.NeonLightFlashTime = this.NeonLightFlashTime;
            locomotiveProgrammingFile.Behavior.NeonLightFlashCount = this.NeonLightFlashCount;

            // Only connectors whose name is in this list are exported; any other connector from
            // GetConnectors is skipped. AUX8 contributes only its name, and for AUX5..AUX7 the
            // dimming and effect getters yield 0, FADE_NEONLIGHT_OFF and None, because those
            // Connector properties apply to AUX1..AUX4 only.
            foreach (PriteDor.Interfaces.Project.IConnector c in this.GetConnectors())
            {
                if (new BrilaTor.Enums.eConnectorPhysical[] { eConnectorPhysical.AUX0_FRONT, eConnectorPhysical.AUX0_REAR, eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4, eConnectorPhysical.AUX5, eConnectorPhysical.AUX6, eConnectorPhysical.AUX7, eConnectorPhysical.AUX8 }.Contains(c.Name))
                {
                    bool found = false;
                    // Reuses an entry already in the file with the same physical name instead of
                    // adding a second one; entries without a NamePhysical are passed over.
                    foreach (var c2 in locomotiveProgrammingFile.Connectors)
                    {
                        if (c2.NamePhysical != null && c.Name.Equals(c2.NamePhysical))
                        {
                            found = true;
                            // The description is stored under the current translation language's
                            // two-letter code, replacing any text already held there.
                            c2.Name[BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower()] = c.Description;
                            
                            // AUX8 stops after the name, leaving the entry's dimming and effect
                            // fields untouched.
                            if (c.Name == eConnectorPhysical.AUX8)
                            {
                                break;
                            }
                            c2.Dim1 = c.Dim1;
                            c2.Dim2 = c.Dim2;
                            c2.TurnOnEffect = c.TurnOnEffect;
                            c2.Effect = c.LightEffect;

                            break;
                        }
                    }

                    // No matching entry was found, so a new one is built under the same rules,
                    // with AUX8 again getting only its name.
                    if (found == false)
                    {
                        BrilaTor.Files.LocomotiveProgrammingFile.Connector connector = new BrilaTor.Files.LocomotiveProgrammingFile.Connector();
                        connector.NamePhysical = c.Name;
                        connector.Name[BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower()] = c.Description;

                        if (c.Name != eConnectorPhysical.AUX8)
                        {
                            connector.Dim1 = c.Dim1;
                            connector.Dim2 = c.Dim2;
                            connector.TurnOnEffect = c.TurnOnEffect;
                            connector.Effect = c.LightEffect;
                        }

                        locomotiveProgrammingFile.Connectors.Add(connector);
                    }
                }
            }

            // Creates a file entry for each function number that is not there yet, then sets its
            // name. IsAnalog is written only for numbers below 16, the keys that have a bit in CV
            // 13 or CV 14.
            foreach (PriteDor.Interfaces.Project.IFunctionKey f in this.GetFunctionKeys())
            {
                if (!locomotiveProgrammingFile.Functions.ContainsKey(f.Number))
                {
                    locomotiveProgrammingFile.Functions.Add(f.Number, new LocomotiveProgrammingFile.Function(f.Number));
                }

                locomotiveProgrammingFile.Functions[f.Number].Name.Translation = f.Name;

                if (f.CanEnabledAtDirectCurrent)
                {
                    locomotiveProgrammingFile.Functions[f.Number].IsAnalog = f.EnabledAtDirectCurrent;
                }

            }

            // Adds one file mapping per entry from GetFunctionMappings, in that order. Ons becomes
            // the list of function numbers; Direction is set to true for Forward and false for
            // Backward, and is not assigned when the mapping reports no direction.
            foreach (PriteDor.Interfaces.Project.IFunctionMapping m in this.GetFunctionMappings())
            {
                BrilaTor.Files.LocomotiveProgrammingFile.Mapping mapping = new BrilaTor.Files.LocomotiveProgrammingFile.Mapping();
                mapping.Index = m.Index;
                mapping.Ons.AddRange(m.Ons.GetList());

                if (m.HasDirection)
                {
                    if (m.Direction == eDirections.Forward)
                    {
                        mapping.Direction = true;
                    }
                    if (m.Direction == eDirections.Backward)
                    {
                        mapping.Direction = false;
                    }
                }

                // Two-CV mappings fill either OutsPhysical (AUX1..AUX4) or OutsLogical (the _P2
                // entries) and leave the other null, and the single-CV mappings return null for
                // OutsLogical, so both are checked.
                if (m.OutsPhysical != null)
                {
                    mapping.OutsPhysical.AddRange(m.OutsPhysical.GetList());
                }
                if (m.OutsLogical != null)
                {
                    mapping.OutsLogical.AddRange(m.OutsLogical.GetList());
                }

                // The mapping name is the connector's name text, stored as the translation of a
                // new dictionary.
                mapping.Name = new TranslationDictionary();
                mapping.Name.Translation = m.Name;
                locomotiveProgrammingFile.Mappings.Add(mapping);
            }

            return locomotiveProgrammingFile;
        }


        #endregion XmlLocomotiveProgrammingFile

        #region Others


        /// <summary>
        /// Basic reset is supported; advanced reset and copying to factory settings are not.
        /// </summary>
        public bool CanResetBasicSettings { get { return true; } }
        /// <summary>
        /// Writes 1 to CV 59 twice with a 250 ms pause between, then has the model reset its basic
        /// CVs to factory values and drops the cached effect handles so the next access fetches
        /// fresh ones. Returns true once these steps have run.
        /// </summary>
        public async Task<bool> ResetBasicSettings()
        {
            var resetCv = Decoder.GetConfigurationVariable(0, 0, 59,
                eConfigurationVariableType.Byte8,
                "Reset",
                "",
                0x0);
            // The same handle with Value 1 is written twice below, separated by Task.Delay(250).
            resetCv.Value = 0x01;
            await resetCv.Write();
            await Task.Delay(250);
            await resetCv.Write();

            // Runs after both writes, so the model's basic CVs are reset only once the decoder has
            // received the reset value.
            Decoder.ResetToBasicCvsToFactory();

            // Reset Basic Settings. Build new on property changed
            this.areFrontRearLightsInterchangedConfigurationVariable = null;
            this.blinkGenerator1OffTimeConfigurationVariable = null;
            this.blinkGenerator1OnTimeConfigurationVariable = null;
            this.fadeEffectTimeConfigurationVariable = null;
            this.autoOffEffectTimeConfigurationVariable = null;
            this.neonLightFlashCountConfigurationVariable = null;
            this.neonLightFlashTimeConfigurationVariable = null;

            return true;
        }

        /// <summary>
        /// Advanced reset is unavailable: no options are offered and the method returns false
        /// without touching the decoder.
        /// </summary>
        public bool CanResetAdvancedSettings { get { return false; } }
        public string[] ResetAvailableAdvancedSettings { get { return new string[] { }; } }
        public async Task<bool> ResetAdvancedSettings(string[] options)
        {
            return false;
        }
        /// <summary>
        /// A get-only auto-property that is never assigned, so it reads false.
        /// </summary>
        public bool CanCopyActiveSettingsToFactorySettings { get; }
        /// <summary>
        /// Returns false after a 1 ms delay; nothing is copied.
        /// </summary>
        public async Task<bool> CopyActiveSettingsToFactorySettings()
        {
            await Task.Delay(1);
            return false;
        }


        /// <summary>
        /// Model is a fixed display string; product, serial and assembly date are empty.
        /// </summary>
        public override string Model { get { return "SOLDERA Function Decoder"; } }
        public override string Product { get { return String.Empty; } }
        public override string Serial { get { return String.Empty; } }
        public override string AssembledDate { get { return String.Empty; } }

        /// <summary>
        /// Starts from the base document, then sets Hardware to the fixed model string and Software
        /// to Firmware.
        /// </summary>
        internal override DecoderInformationDocument PreparePdfDocument()
        {
            var decoderInformationDocument = base.PreparePdfDocument();
            decoderInformationDocument.Hardware = this.Model;
            decoderInformationDocument.Software = this.Firmware;
            return decoderInformationDocument;
        }
        #endregion Others
        #region FunctionKeyClass


        /// <summary>
        /// Function key wrapper that adds the DC-operation flag: functions F0..F15 each have one
        /// bit in CV 13 or CV 14, higher numbers have none.
        /// </summary>
        public class SolderaFunctionDecoder56124FunctionKey : PriteDor.Models.Implementions.BaseDecoder.BaseDecoderFunctionKey
        {
            public SolderaFunctionDecoder56124FunctionKey(BrilaTor.Models.Decoders.Function function) : base(function)
            { }

            private BrilaTor.Models.Decoders.ConfigurationVariable enabledAtDirectCurrentConfigurationVariable;
            public BrilaTor.Models.Decoders.ConfigurationVariable EnabledAtDirectCurrentConfigurationVariable
            {
                get
                {
                    if (enabledAtDirectCurrentConfigurationVariable == null)
                    {
                        // F0..F7 use bits 0..7 of CV 13 and F8..F15 bits 0..7 of CV 14. Example:
                        // F10 is case 10, CV 14 bit 2. Numbers 16 and above match no case, so the
                        // field stays null and the switch runs again on each read.
                        switch (Function.Number)
                        {
                            case 0: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 13, eConfigurationVariableType.Bit0); break;
                            case 1: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 13, eConfigurationVariableType.Bit1); break;
                            case 2: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 13, eConfigurationVariableType.Bit2); break;
                            case 3: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 13, eConfigurationVariableType.Bit3); break;
                            case 4: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 13, eConfigurationVariableType.Bit4); break;
                            case 5: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 13, eConfigurationVariableType.Bit5); break;
                            case 6: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 13, eConfigurationVariableType.Bit6); break;
                            case 7: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 13, eConfigurationVariableType.Bit7); break;
                            case 8: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 14, eConfigurationVariableType.Bit0); break;
                            case 9: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 14, eConfigurationVariableType.Bit1); break;
                            case 10: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 14, eConfigurationVariableType.Bit2); break;
                            case 11: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 14, eConfigurationVariableType.Bit3); break;
                            case 12: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 14, eConfigurationVariableType.Bit4); break;
                            case 13: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 14, eConfigurationVariableType.Bit5); break;
                            case 14: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 14, eConfigurationVariableType.Bit6); break;
                            case 15: enabledAtDirectCurrentConfigurationVariable = Function.Decoder.GetConfigurationVariable(0, 0, 14, eConfigurationVariableType.Bit7); break;
                        }
                    }

                    return this.enabledAtDirectCurrentConfigurationVariable;
                }
            }

            /// <summary>
            /// Null for keys without a bit, otherwise a one-element array wrapping that bit.
            /// </summary>
            public override ConfigurationVariable[] EnabledAtDirectCurrentCv
            {
                get
                {
                    if (this.EnabledAtDirectCurrentConfigurationVariable == null)
                    {
                        return null;
                    }
                    else
                    {
                        return new ConfigurationVariable[]
                        {
                            new ConfigurationVariable(this.EnabledAtDirectCurrentConfigurationVariable, true)
                        };
                    }
                }
            }

            /// <summary>
            /// True exactly for F0..F15, the numbers that have a case in the switch above.
            /// </summary>
            public override bool CanEnabledAtDirectCurrent { get { return Function.Number < 16; } }
            public override bool EnabledAtDirectCurrent
            {
                get
                {
                    if (this.EnabledAtDirectCurrentConfigurationVariable != null)
                    {
                        // A missing Value counts as 0, not as the CV's default, so an unread bit
                        // reports false.
                        return (this.EnabledAtDirectCurrentConfigurationVariable.Value ?? 0) == 1;
                    }
                    else
                    {
                        return false;
                    }

                }
                set
                {
                    // Writes for numbers 16 and above are dropped, since those keys have no CV.
                    if (this.EnabledAtDirectCurrentConfigurationVariable != null)
                    {
                        this.EnabledAtDirectCurrentConfigurationVariable.Value = ((byte)(value ? 0x01 : 0x00));
                    }
                }
            }
        }


        #endregion FunctionKeyClass
            #region Connector


        /// <summary>
        /// One decoder output. AUX1..AUX4 are light outputs with two dimming levels, a fade or neon
        /// turn-on effect, blinking and auto-off, each kept in a per-output CV or CV bit;
        /// AUX5..AUX8 are logic outputs with none of these. Every CV handle is fetched lazily and
        /// kept for the life of the wrapper.
        /// </summary>
        public class Connector : PriteDor.Interfaces.Project.IConnector, INotifyPropertyChanged
        {
            public Connector(BrilaTor.Models.Decoders.DecoderModels.SolderaFunctionDecoder56124 decoder, BrilaTor.Models.Decoders.Connector connector)
            {
                Decoder = decoder;
                DecoderConnector = connector;
                // Assigns the model's current name back through the Description setter, which
                // writes DecoderConnector.Name.Translation.
                Description = this.DecoderConnector.Name.Translation;
            }

            public BrilaTor.Models.Decoders.DecoderModels.SolderaFunctionDecoder56124 Decoder { get; private set; }
            public BrilaTor.Models.Decoders.Connector DecoderConnector { get; private set; }

            /// <summary>
            /// The model's physical connector name; every AUX test below compares against it.
            /// </summary>
            public eConnectorName Name { get { return this.DecoderConnector.NamePhysical; } }
            /// <summary>
            /// Looks up display text under "eConnectorName." followed by Name.ToString(), without
            /// the flag the call passes as false.
            /// </summary>
            public string NameString { get { return BrilaTor.Translation.Translation.GetTranslation("eConnectorName." + this.Name.ToString(), false); } }

            public string Description { get { return this.DecoderConnector.Name.Translation; } set { this.DecoderConnector.Name.Translation = value; } }
            public bool HasConnectorTypeSusi { get { return false; } }
            public bool HasConnectorTypeOff { get { return false; } }
            public bool HasConnectorTypeCoupling { get { return false; } }
            /// <summary>
            /// Only AUX1..AUX4 count as light outputs; no other connector type is offered.
            /// </summary>
            public bool HasConnectorTypeLight { get { return Name.Equals(eConnectorPhysical.AUX1) || Name.Equals(eConnectorPhysical.AUX2) || Name.Equals(eConnectorPhysical.AUX3) || Name.Equals(eConnectorPhysical.AUX4); } }
            public bool HasConnectorTypeMotor { get { return false; } }
            public bool HasConnectorTypeServo { get { return false; } }
            public bool HasConnectorTypeSteam { get { return false; } }

            public bool IsConnectorTypeSusi { get { return false; } set { value = false; } }
            public bool IsConnectorTypeOff { get { return false; } set { value = false; } }
            public bool IsConnectorTypeCoupling { get { return false; } set { value = false; } }
            /// <summary>
            /// Reads as light for AUX1..AUX4 and false otherwise; the setter ignores its input, so
            /// the type cannot be changed.
            /// </summary>
            public bool IsConnectorTypeLight { get { return this.HasConnectorTypeLight; } set { value = true; } }
            public bool IsConnectorTypeMotor { get { return false; } set { value = false; } }
            public bool IsConnectorTypeServo { get { return false; } set { value = false; } }
            public bool IsConnectorTypeSteam { get { return false; } set { value = false; } }

            public ConfigurationVariable[] IsConnectorTypeLightCv { get { return null; } }
            public ConfigurationVariable[] IsConnectorTypeCouplingCv { get { return null; } }
            public ConfigurationVariable[] IsConnectorTypeSteamCv { get { return null; } }
            public ConfigurationVariable[] IsConnectorTypeServoCv { get { return null; } }
            public ConfigurationVariable[] IsConnectorTypeMotorCv { get { return null; } }
            public ConfigurationVariable[] IsConnectorTypeSusiCv { get { return null; } }
            public ConfigurationVariable[] IsConnectorTypeOffCv { get { return null; } }

            /// <summary>
            /// Dimming exists on AUX1..AUX4; the same four-name test gates Dim2, the turn-on effect
            /// and the light effect.
            /// </summary>
            public bool HasDim1
            {
                get
                {
                    eConnectorName[] names = { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4 };
                    return Array.IndexOf(names, this.Name) > -1;
                }
            }
            private BrilaTor.Models.Decoders.ConfigurationVariable dim1ConfigurationVariable;
            public BrilaTor.Models.Decoders.ConfigurationVariable Dim1ConfigurationVariable
            {
                get
                {
                    // Fetched once and only for outputs with dimming, so for AUX5..AUX8 the handle
                    // stays null.
                    if (this.dim1ConfigurationVariable == null && this.HasDim1)
                    {
                        if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            // CV 60..63 hold the first dimming level for AUX1..AUX4 in order, each
                            // defaulting to 0x40 (64).
                            this.dim1ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 60, eConfigurationVariableType.Byte8, "Dimmung für AUX1", "Wert", 0x40);
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            this.dim1ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 61, eConfigurationVariableType.Byte8, "Dimmung für AUX2", "Wert", 0x40);
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            this.dim1ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 62, eConfigurationVariableType.Byte8, "Dimmung für AUX3", "Wert", 0x40);
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            this.dim1ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 63, eConfigurationVariableType.Byte8, "Dimmung für AUX4", "Wert", 0x40);
                        }
                    }

                    return dim1ConfigurationVariable;
                }
            }
            public byte Dim1
            {
                get
                {
                    // Outputs without dimming read 0 before the null handle is touched.
                    if (!this.HasDim1) return 0;
                    var value = this.Dim1ConfigurationVariable.Value; return (value.HasValue ? value.GetValueOrDefault() : this.Dim1ConfigurationVariable.DefaultValue);
                }
                set
                {
                    if (this.HasDim1)
                    {
                        // Values above 64 are clamped: setting 200 stores 64. 64 is also
                        // Dim1Maximum, and Dim1Multiplier scales it to 64 × 1.5625 = 100.
                        if (value > 64) value = 64;
                        this.Dim1ConfigurationVariable.Value = value;
                    }
                }
            }
            public ConfigurationVariable[] Dim1Cv
            {
                get
                {
                    // Null for outputs without dimming, so no CV is listed for them.
                    if (!this.HasDim1)
                    {
                        return null;
                    }

                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(this.Dim1ConfigurationVariable, true)
                    };
                }
            }
            public uint Dim1Maximum { get { return 0x40; } }
            /// <summary>
            /// 1.5625 maps the 0..64 range onto 0..100; the default 64 shows as 100.
            /// </summary>
            public double Dim1Multiplier { get { return 1.5625; } }

            public bool HasDim2
            {
                get
                {
                    eConnectorName[] names = { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4 };
                    return Array.IndexOf(names, this.Name) > -1;
                }
            }
            private BrilaTor.Models.Decoders.ConfigurationVariable dim2ConfigurationVariable;
            public BrilaTor.Models.Decoders.ConfigurationVariable Dim2ConfigurationVariable
            {
                get
                {
                    if (this.dim2ConfigurationVariable == null && this.HasDim2)
                    {
                        if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            // CV 115..118 hold the second dimming level for AUX1..AUX4 in order,
                            // each defaulting to 0x20 (32), which scales to 32 × 1.5625 = 50.
                            this.dim2ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 115, eConfigurationVariableType.Byte8, "2. Dimmung für AUX1", "Wert", 0x20);
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            this.dim2ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 116, eConfigurationVariableType.Byte8, "2. Dimmung für AUX2", "Wert", 0x20);
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            this.dim2ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 117, eConfigurationVariableType.Byte8, "2. Dimmung für AUX3", "Wert", 0x20);
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            this.dim2ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 118, eConfigurationVariableType.Byte8, "2. Dimmung für AUX4", "Wert", 0x20);
                        }
                    }

                    return dim2ConfigurationVariable;
                }
            }
            public byte Dim2
            {
                get
                {
                    // Outputs without a second level read 0 before the null handle is touched.
                    if (!this.HasDim2) return 0;
                    var value = this.Dim2ConfigurationVariable.Value; return (value.HasValue ? value.GetValueOrDefault() : this.Dim2ConfigurationVariable.DefaultValue);
                }
                set
                {
                    if (this.HasDim2)
                    {
                        // Clamped to 64 the same way as Dim1.
                        if (value > 64) value = 64;
                        this.Dim2ConfigurationVariable.Value = value;
                    }
                }
            }
            public ConfigurationVariable[] Dim2Cv
            {
                get
                {
                    if (!this.HasDim2)
                    {
                        return null;
                    }

                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(this.Dim2ConfigurationVariable, true)
                    };
                }
            }
            public uint Dim2Maximum { get { return 0x40; } }
            public double Dim2Multiplier { get { return 1.5625; } }

            /// <summary>
            /// No extended blink generator cross: constants, ignored writes and null CVs.
            /// </summary>
            public bool HasExtendedBlinkGeneratorCross { get { return false; } }
            public bool IsExtendedBlinkGeneratorCross { get { return false; } set { value = false; } }
            public ConfigurationVariable[] IsExtendedBlinkGeneratorCrossCv { get { return null; } }
            public byte ExtendedBlinkGeneratorIndex { get { return 0; } set { value = 0; } }
            public ConfigurationVariable[] ExtendedBlinkGenertatorPickerCv { get { return null; } }

            /// <summary>
            /// Turn-on effects are available on AUX1..AUX4 only.
            /// </summary>
            public bool HasTurnOnEffect
            {
                get
                {
                    eConnectorName[] names = { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4 };
                    return Array.IndexOf(names, this.Name) > -1;
                }
            }
            private BrilaTor.Models.Decoders.ConfigurationVariable turnOnEffectFadeConfigurationVariable;
            
            public BrilaTor.Models.Decoders.ConfigurationVariable TurnOnEffectFadeConfigurationVariable
            {
                get
                {
                    if (this.turnOnEffectFadeConfigurationVariable == null && this.HasTurnOnEffect)
                    {
                        if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            // Fade enable uses bits 0..3 of CV 123, one per output from AUX1 to
                            // AUX4; these calls pass no default value.
                            this.turnOnEffectFadeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 123, eConfigurationVariableType.Bit0, "Einblenden / Überblenden", "AUX1");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            this.turnOnEffectFadeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 123, eConfigurationVariableType.Bit1, "Einblenden / Überblenden", "AUX2");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            this.turnOnEffectFadeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 123, eConfigurationVariableType.Bit2, "Einblenden / Überblenden", "AUX3");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            this.turnOnEffectFadeConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 123, eConfigurationVariableType.Bit3, "Einblenden / Überblenden", "AUX4");
                        }
                    }

                    return turnOnEffectFadeConfigurationVariable;
                }
            }

            private BrilaTor.Models.Decoders.ConfigurationVariable turnOnEffectNeonLightConfigurationVariable;
            public BrilaTor.Models.Decoders.ConfigurationVariable TurnOnEffectNeonLightConfigurationVariable
            {
                get
                {
                    if (this.turnOnEffectNeonLightConfigurationVariable == null && this.HasTurnOnEffect)
                    {
                        if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            // Neon enable uses the matching bit of CV 125, from AUX1 on bit 0 to
                            // AUX4 on bit 3.
                            this.turnOnEffectNeonLightConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 125, eConfigurationVariableType.Bit0, "Neonlampeeffekt", "AUX1");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            this.turnOnEffectNeonLightConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 125, eConfigurationVariableType.Bit1, "Neonlampeeffekt", "AUX2");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            this.turnOnEffectNeonLightConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 125, eConfigurationVariableType.Bit2, "Neonlampeeffekt", "AUX3");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            this.turnOnEffectNeonLightConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 125, eConfigurationVariableType.Bit3, "Neonlampeeffekt", "AUX4");
                        }
                    }

                    return turnOnEffectNeonLightConfigurationVariable;
                }
            }
            /// <summary>
            /// Combines two independent bits into one choice. Fade is checked first, so if both
            /// bits are 1 the result is Fade. A null Value compares unequal to 1, so an unread bit
            /// counts as off and the CV default is not consulted.
            /// </summary>
            public eConnectorTurnOnEffect TurnOnEffect
            {
                get
                {
                    if (TurnOnEffectFadeConfigurationVariable != null)
                    {
                        if (TurnOnEffectFadeConfigurationVariable.Value == 1)
                        {
                            return eConnectorTurnOnEffect.Fade;
                        }
                    }

                    if (this.TurnOnEffectNeonLightConfigurationVariable != null)
                    {
                        if (TurnOnEffectNeonLightConfigurationVariable.Value == 1)
                        {
                            return eConnectorTurnOnEffect.NeonLight;
                        }
                    }

                    return eConnectorTurnOnEffect.FADE_NEONLIGHT_OFF;
                }
                // Writes both bits every time so at most one is set: Fade writes fade 1, neon 0;
                // NeonLight writes fade 0, neon 1; FADE_NEONLIGHT_OFF writes 0 to both. Outputs
                // without these CVs only raise the change notification.
                set
                {
                    if (TurnOnEffectFadeConfigurationVariable != null)
                    {
                        TurnOnEffectFadeConfigurationVariable.Value = ((byte)(value == eConnectorTurnOnEffect.Fade ? 0x01 : 0x00));
                    }
                    if (this.TurnOnEffectNeonLightConfigurationVariable != null)
                    {
                        TurnOnEffectNeonLightConfigurationVariable.Value = ((byte)(value == eConnectorTurnOnEffect.NeonLight ? 0x01 : 0x00));
                    }

                    OnPropertyChanged();
                }
            }
            /// <summary>
            /// The three states the setter can produce.
            /// </summary>
            public eConnectorTurnOnEffect[] PossibleTurnOnEffects { get { return new eConnectorTurnOnEffect[] { eConnectorTurnOnEffect.FADE_NEONLIGHT_OFF, eConnectorTurnOnEffect.Fade, eConnectorTurnOnEffect.NeonLight }; } }
            /// <summary>
            /// Both bit CVs are listed together because one setting writes both.
            /// </summary>
            public ConfigurationVariable[] TurnOnEffectCv
            {
                get
                {
                    if (this.HasTurnOnEffect == false)
                    {
                        return null;
                    }
                    else
                    {
                        return new ConfigurationVariable[]
                        {
                            new ConfigurationVariable(this.TurnOnEffectFadeConfigurationVariable, true),
                            new ConfigurationVariable(this.TurnOnEffectNeonLightConfigurationVariable, true)
                        };
                    }
                }
            }

            /// <summary>
            /// Blinking is offered on AUX1..AUX4; HasAutoOff reuses this test.
            /// </summary>
            public bool HasLightEffect
            {
                get
                {
                    eConnectorName[] names = { eConnectorPhysical.AUX1, eConnectorPhysical.AUX2, eConnectorPhysical.AUX3, eConnectorPhysical.AUX4 };
                    return Array.IndexOf(names, this.Name) > -1;
                }
            }
            private BrilaTor.Models.Decoders.ConfigurationVariable lightEffectBlinkGenerator1ConfigurationVariable;
            public BrilaTor.Models.Decoders.ConfigurationVariable LightEffectBlinkGenerator1ConfigurationVariable
            {
                get
                {
                    if (this.lightEffectBlinkGenerator1ConfigurationVariable == null && this.HasLightEffect)
                    {
                        if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            // Bits 0..3 of CV 56 connect AUX1..AUX4 to the blink generator whose
                            // times are in CV 57 and CV 58.
                            this.lightEffectBlinkGenerator1ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 56, eConfigurationVariableType.Bit0, "Blinken", "AUX1");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            this.lightEffectBlinkGenerator1ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 56, eConfigurationVariableType.Bit1, "Blinken", "AUX2");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            this.lightEffectBlinkGenerator1ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 56, eConfigurationVariableType.Bit2, "Blinken", "AUX3");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            this.lightEffectBlinkGenerator1ConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 56, eConfigurationVariableType.Bit3, "Blinken", "AUX4");
                        }
                    }

                    return lightEffectBlinkGenerator1ConfigurationVariable;
                }
            }
            /// <summary>
            /// BlinkGenerator1 when the bit reads 1; a null Value or 0 gives None.
            /// </summary>
            public eConnectorEffect LightEffect
            {
                get
                {
                    if (this.LightEffectBlinkGenerator1ConfigurationVariable != null)
                    {
                        if (LightEffectBlinkGenerator1ConfigurationVariable.Value == 1)
                        {
                            return eConnectorEffect.BlinkGenerator1;
                        }
                    }

                    return eConnectorEffect.None;
                }
                // Writes 1 for BlinkGenerator1 and 0 for any other choice, then notifies.
                set
                {
                    LightEffectBlinkGenerator1ConfigurationVariable.Value = ((byte)(value == eConnectorEffect.BlinkGenerator1 ? 0x01 : 0x00));

                    OnPropertyChanged();
                }
            }
            /// <summary>
            /// The two values the setter distinguishes.
            /// </summary>
            public eConnectorEffect[] PossibleLightEffects { get { return new eConnectorEffect[] { eConnectorEffect.None, eConnectorEffect.BlinkGenerator1 }; } }
            public ConfigurationVariable[] LightEffectCv
            {
                get
                {
                    if (this.HasLightEffect == false)
                    {
                        return null;
                    }
                    else
                    { 
                        return new ConfigurationVariable[]
                        {
                            new ConfigurationVariable(this.LightEffectBlinkGenerator1ConfigurationVariable, true)
                        };
                    }
                }
            }


            #region Motor


            /// <summary>
            /// Coupling, servo and steam features do not exist on these outputs: each Has... is
            /// false, values are constants, CV arrays are null, and maximum and multiplier are 1.
            /// </summary>
            public bool HasCouplingPwmActivating { get { return false; } }
            public byte CouplingPwmActivating { get { return 0; } set { value = 0; } }
            public ConfigurationVariable[] CouplingPwmActivatingCv { get { return null; } }
            public uint CouplingPwmActivatingMaximum { get { return 1; } }
            public double CouplingPwmActivatingMultiplier { get { return 1; } }


            #endregion Motor
            #region Servo


            public bool HasServoPositionA { get { return false; } }
            public byte ServoPositionA { get { return 0; } set { value = 0; } }
            public ConfigurationVariable[] ServoPositionACv { get { return null; } }
            public uint ServoPositionAMaximum { get { return 1; } }
            public double ServoPositionAMultiplier { get { return 1; } }

            public bool HasServoPositionB { get { return false; } }
            public byte ServoPositionB { get { return 0; } set { value = 0; } }
            public ConfigurationVariable[] ServoPositionBCv { get { return null; } }
            public uint ServoPositionBMaximum { get { return 1; } }
            public double ServoPositionBMultiplier { get { return 1; } }

            public bool HasServoSpeed { get { return false; } }
            public byte ServoSpeed { get { return 0; } set { value = 0; } }
            public ConfigurationVariable[] ServoSpeedCv { get { return null; } }
            public uint ServoSpeedMaximum { get { return 1; } }
            public double ServoSpeedMultiplier { get { return 1; } }


            #endregion Servo
            #region Steam


            public bool HasSteamActivityRegulated { get { return false; } }
            public bool IsSteamActivityRegulated { get { return false; } set { value = false; } }
            public ConfigurationVariable[] IsSteamActivityRegulatedCv { get { return null; } }

            public bool HasSteamPwmActivating { get { return false; } }
            public byte SteamPwmActivating { get { return 0; } set { value = 0; } }
            public ConfigurationVariable[] SteamPwmActivatingCv { get { return null; } }
            public uint SteamPwmActivatingMaximum { get { return 1; } }
            public double SteamPwmActivatingMultiplier { get { return 1; } }

            public bool HasSteamPwmBasedOnLoad { get { return false; } }
            /// <summary>
            /// Setters in this style store nothing and only raise PropertyChanged for their own
            /// name.
            /// </summary>
            public bool IsSteamPwmBasedOnLoad { get { return false; } set { OnPropertyChanged(); } }
            public ConfigurationVariable[] IsSteamPwmBasedOnLoadCv { get { return null; } }

            public virtual bool HasSteamLoadThreshold { get; } = false;
            public virtual byte SteamLoadThreshold { get { return 0; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] SteamLoadThresholdCv { get; } = null;
            public virtual uint SteamLoadThresholdMaximum { get; } = 1;
            public virtual double SteamLoadThresholdMultiplier { get; } = 1;

            public virtual bool HasSteamPwmDrive { get; } = false;
            public virtual byte SteamPwmDrive { get { return 0; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] SteamPwmDriveCv { get; } = null;
            public virtual uint SteamPwmDriveMaximum { get; } = 1;
            public virtual double SteamPwmDriveMultiplier { get; } = 1;

            public virtual bool HasSteamSpeedThreshold { get; } = false;
            public virtual byte SteamSpeedThreshold { get { return 0; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] SteamSpeedThresholdCv { get; } = null;
            public virtual uint SteamSpeedThresholdMaximum { get; } = 1;
            public virtual double SteamSpeedThresholdMultiplier { get; } = 1;


            #endregion Steam
            #region Logic


            /// <summary>
            /// AUX5..AUX8 are the logic outputs, the complement of the light set AUX1..AUX4.
            /// </summary>
            public bool HasConnectorTypeLogic
            {
                get
                {
                    eConnectorName[] names = { eConnectorPhysical.AUX5, eConnectorPhysical.AUX6, eConnectorPhysical.AUX7, eConnectorPhysical.AUX8 };
                    return Array.IndexOf(names, this.Name) > -1;
                }
            }
            /// <summary>
            /// Mirrors HasConnectorTypeLogic; assignments are ignored.
            /// </summary>
            public bool IsConnectorTypeLogic { get { return this.HasConnectorTypeLogic; } set { value = false; } }

            /// <summary>
            /// No motor PWM or timing on any output; virtual so a derived connector could supply
            /// them.
            /// </summary>
            public virtual bool HasMotorPwm { get; } = false;
            public virtual byte MotorPwm { get { return 0; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] MotorPwmCv { get; } = null;
            public virtual uint MotorPwmMaximum { get; } = 1;
            public virtual double MotorPwmMultiplier { get; } = 1;

            public virtual bool HasMotorStartUpTime { get; } = false;
            public virtual byte MotorStartUpTime { get { return 0; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] MotorStartUpTimeCv { get; } = null;
            public virtual uint MotorStartUpTimeMaximum { get; } = 1;
            public virtual double MotorStartUpTimeMultiplier { get; } = 1;

            public virtual bool HasMotorStoppingTime { get; } = false;
            public virtual byte MotorStoppingTime { get { return 0; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] MotorStoppingTimeCv { get; } = null;
            public virtual uint MotorStoppingTimeMaximum { get; } = 1;
            public virtual double MotorStoppingTimeMultiplier { get; } = 1;


            #endregion Logic
            #region Options


            public ConfigurationVariable[] IsConnectorTypeLogicCv
            {
                get
                {
                    return null;
                }
            }

            #endregion Options


            #region Only At Analog Current


            /// <summary>
            /// Connectors carry no DC-only switching; that flag lives on the function keys instead.
            /// </summary>
            public bool CanEnabledAtDirectCurrent { get { return false; } }
            public ConfigurationVariable[] EnabledAtDirectCurrentCv { get { return null; } }
            public bool EnabledAtDirectCurrent { get { return false; } set { OnPropertyChanged(); } }
            public void EnabledAtDirectCurrentFactoryReset()
            {
            }


            #endregion Only At Analog Current


                #region FlashGeneratorCross


            /// <summary>
            /// A second blink cross, second turn-on effect, second light effect and the extra steam
            /// values below are all absent; their choice lists are empty arrays.
            /// </summary>
            public bool HasExtendedBlinkGenerator2Cross { get { return false; } }
            public bool IsExtendedBlinkGenerator2Cross { get { return false; } set { OnPropertyChanged(); } }
            public ConfigurationVariable[] IsExtendedBlinkGenerator2CrossCv { get { return null; } }

            public byte ExtendedBlinkGenerator2Index { get { return 0; } set { OnPropertyChanged(); } }
            public ConfigurationVariable[] ExtendedBlinkGenertator2PickerCv { get { return null; } }


                #endregion FlashGeneratorCross
                #region TurnOnEffect


            public bool HasTurnOnEffect2 { get { return false; } }
            public eConnectorTurnOnEffect TurnOnEffect2 { get { return eConnectorTurnOnEffect.FADE_NEONLIGHT_OFF; } set { OnPropertyChanged(); } }
            public eConnectorTurnOnEffect[] PossibleTurnOnEffects2 { get { return new eConnectorTurnOnEffect[] { }; } }
            public ConfigurationVariable[] TurnOnEffect2Cv { get { return null; } }


                #endregion TurnOnEffect
                #region OutBlinkGenerator1


            public bool HasLightEffect2 { get { return false; } }
            public eConnectorEffect LightEffect2 { get { return eConnectorEffect.None; } set { OnPropertyChanged(); } }
            public eConnectorEffect[] PossibleLightEffects2 { get { return new eConnectorEffect[] { }; } }
            public ConfigurationVariable[] LightEffect2Cv { get { return null; } }


                #endregion OutBlinkGenerator1
                #region BlinkFrequency


            public bool HasSteamPwmLoad { get { return false; } }
            public byte SteamPwmLoad { get { return 0; } set { OnPropertyChanged(); } }
            public ConfigurationVariable[] SteamPwmLoadCv { get { return null; } }
            public uint SteamPwmLoadMaximum { get { return 1; } }
            public double SteamPwmLoadMultiplier { get { return 1; } }


                #endregion BlinkFrequency
                #region Fog


            public bool HasSteamPwmActivating2 { get { return false; } }
            public byte SteamPwmActivating2 { get { return 0; } set { OnPropertyChanged(); } }
            public ConfigurationVariable[] SteamPwmActivating2Cv { get { return null; } }
            public uint SteamPwmActivating2Maximum { get { return 1; } }
            public double SteamPwmActivating2Multiplier { get { return 1; } }

            public bool HasSteamPwmLoad2 { get { return false; } }
            public byte SteamPwmLoad2 { get { return 0; } set { OnPropertyChanged(); } }
            public ConfigurationVariable[] SteamPwmLoad2Cv { get { return null; } }
            public uint SteamPwmLoad2Maximum { get { return 1; } }
            public double SteamPwmLoad2Multiplier { get { return 1; } }
            public virtual bool HasSteamLoadThreshold2 { get; } = false;
            public virtual byte SteamLoadThreshold2 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] SteamLoadThreshold2Cv { get; } = null;
            public virtual uint SteamLoadThreshold2Maximum { get; } = 1;
            public virtual double SteamLoadThreshold2Multiplier { get; } = 1;

            public virtual bool HasSteamPwmDrive2 { get; } = false;
            public virtual byte SteamPwmDrive2 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] SteamPwmDrive2Cv { get; } = null;
            public virtual uint SteamPwmDrive2Maximum { get; } = 1;
            public virtual double SteamPwmDrive2Multiplier { get; } = 1;

            public virtual bool HasSteamSpeedThreshold2 { get; } = false;
            public virtual byte SteamSpeedThreshold2 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] SteamSpeedThreshold2Cv { get; } = null;
            public virtual uint SteamSpeedThreshold2Maximum { get; } = 1;
            public virtual double SteamSpeedThreshold2Multiplier { get; } = 1;


                #endregion Fog
                #region Auto off


            /// <summary>
            /// Auto-off is offered on the outputs that can blink, AUX1..AUX4.
            /// </summary>
            public bool HasAutoOff
            {
                get
                {
                    return this.HasLightEffect;
                }
            }

            /// <summary>
            /// False because the time itself is the decoder-wide AutoOffEffectTime in CV 55, not a
            /// per-output value; only the enable bit is per output.
            /// </summary>
            public bool HasAutoOffTime { get { return false; } }
            private BrilaTor.Models.Decoders.ConfigurationVariable isAutoOffTimeEnabledConfigurationVariable;
            public BrilaTor.Models.Decoders.ConfigurationVariable IsAutoOffTimeEnabledConfigurationVariable
            {
                get
                {
                    // This handle has no Has... guard; for AUX5..AUX8 no branch matches, so the
                    // field stays null and the lookup runs again on each read.
                    if (this.isAutoOffTimeEnabledConfigurationVariable == null)
                    {
                        if (Name.Equals(eConnectorPhysical.AUX1))
                        {
                            // Bits 0..3 of CV 54 enable timed switch-off for AUX1..AUX4.
                            this.isAutoOffTimeEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 54, eConfigurationVariableType.Bit0, "Zeitlich begrenzt schalten", "AUX1");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX2))
                        {
                            this.isAutoOffTimeEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 54, eConfigurationVariableType.Bit1, "Zeitlich begrenzt schalten", "AUX2");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX3))
                        {
                            this.isAutoOffTimeEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 54, eConfigurationVariableType.Bit2, "Zeitlich begrenzt schalten", "AUX3");
                        }
                        else if (Name.Equals(eConnectorPhysical.AUX4))
                        {
                            this.isAutoOffTimeEnabledConfigurationVariable = Decoder.GetConfigurationVariable(0, 0, 54, eConfigurationVariableType.Bit3, "Zeitlich begrenzt schalten", "AUX4");
                        }
                    }

                    return isAutoOffTimeEnabledConfigurationVariable;
                }
            }
            public bool IsAutoOffTimeEnabled
            {
                get
                {
                    if (this.IsAutoOffTimeEnabledConfigurationVariable != null)
                    {
                        // Value when present, otherwise DefaultValue, compared with 1; outputs
                        // without the bit read false.
                        var value = this.IsAutoOffTimeEnabledConfigurationVariable.Value; return (value.HasValue ? value.GetValueOrDefault() : this.IsAutoOffTimeEnabledConfigurationVariable.DefaultValue) == 1;
                    }

                    return false;
                }
                set
                {
                    if (this.IsAutoOffTimeEnabledConfigurationVariable != null)
                    {
                        this.IsAutoOffTimeEnabledConfigurationVariable.Value = ((byte)(value ? 0x01 : 0x00));
                    }
                    // Notifies even when the output has no bit and nothing was stored.
                    OnPropertyChanged();
                }
            }
            public ConfigurationVariable[] IsAutoOffTimeEnabledCv
            {
                get
                {
                    // Gated on HasLightEffect, the same AUX1..AUX4 set for which the handle lookup
                    // finds a bit.
                    if (this.HasLightEffect == false)
                    {
                        return null;
                    }
                    else
                    {
                        return new ConfigurationVariable[]
                        {
                            new ConfigurationVariable(this.IsAutoOffTimeEnabledConfigurationVariable, true)
                        };
                    }
                }

            }

            /// <summary>
            /// Direction, speed-dependent and re-on options for auto-off are absent; each reads its
            /// fixed value and keeps nothing.
            /// </summary>
            public bool HasAutoOffTimeDirectional { get; } = false;
            public eDirections? AutoOffTimeDirectional { get { return null; } set { OnPropertyChanged(); } }
            public ConfigurationVariable[] AutoOffTimeDirectionalCv { get; } = null;

            public bool HasAutoOffTimeSpeedDependentStop { get; } = false;
            public bool AutoOffTimeSpeedDependentStopEnabled { get { return false; } set { OnPropertyChanged(); } }

            public bool HasAutoOffTimeSpeedDependentSlow { get; } = false;
            public bool AutoOffTimeSpeedDependentSlowEnabled { get { return false; } set { OnPropertyChanged(); } }

            public bool HasAutoOffTimeSpeedDependentFast { get; } = false;
            public bool AutoOffTimeSpeedDependentFastEnabled { get { return false; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] AutoOffTimeSpeedDependentCv { get; } = null;

            public bool HasAutoOffTimeReOn { get; } = false;
            public bool AutoOffTimeReOn { get { return false; } set { OnPropertyChanged(); } }
            public ConfigurationVariable[] AutoOffTimeReOnCv { get; } = null;

            /// <summary>
            /// Per-output auto-off time is fixed at 0; the time that applies is the decoder-wide CV
            /// 55.
            /// </summary>
            public uint AutoOffTime { get { return 0; } set { OnPropertyChanged(); } }
            public uint AutoOffTimeMaximum { get; } = 1;
            public double AutoOffTimeMultiplier { get; } = 1;
            public ConfigurationVariable[] AutoOffTimeCv { get { return null; } }
            public void AutoOffTimeFactoryReset()
            {
            }


                #endregion Auto off
                #region AutoOff 2


            /// <summary>
            /// A second auto-off block is not supported; every member reads its fixed value.
            /// </summary>
            public bool HasAutoOff2 { get { return false; } }
            public bool HasAutoOff2Time { get { return false; } }
            public bool IsAutoOff2TimeEnabled { get { return false; } set { OnPropertyChanged(); } }
            public ConfigurationVariable[] IsAutoOff2TimeEnabledCv { get { return null; } }

            public uint AutoOff2Time { get { return 0; } set { OnPropertyChanged(); } }
            public uint AutoOff2TimeMaximum { get; } = 1;
            public double AutoOff2TimeMultiplier { get; } = 1;
            public ConfigurationVariable[] AutoOff2TimeCv { get { return null; } }

            public bool HasAutoOff2TimeDirectional { get; } = false;
            public eDirections? AutoOff2TimeDirectional { get { return null; } set { OnPropertyChanged(); } }
            public ConfigurationVariable[] AutoOff2TimeDirectionalCv { get; } = null;

            public bool HasAutoOff2TimeSpeedDependentStop { get; } = false;
            public bool AutoOff2TimeSpeedDependentStopEnabled { get { return false; } set { OnPropertyChanged(); } }

            public bool HasAutoOff2TimeSpeedDependentSlow { get; } = false;
            public bool AutoOff2TimeSpeedDependentSlowEnabled { get { return false; } set { OnPropertyChanged(); } }

            public bool HasAutoOff2TimeSpeedDependentFast { get; } = false;
            public bool AutoOff2TimeSpeedDependentFastEnabled { get { return false; } set { OnPropertyChanged(); } }

            public ConfigurationVariable[] AutoOff2TimeSpeedDependentCv { get; } = null;

            public bool HasAutoOff2TimeReOn { get; } = false;
            public bool AutoOff2TimeReOn { get { return false; } set { OnPropertyChanged(); } }
            public ConfigurationVariable[] AutoOff2TimeReOnCv { get; } = null;

            public void AutoOff2TimeFactoryReset()
            {
            }


                #endregion AutoOff 2
                #region Effects


            /// <summary>
            /// No per-effect parameters; virtual placeholders with range 0..1.
            /// </summary>
            public virtual bool HasCurrentLightEffectParameter1 { get; } = false;
            public virtual String CurrentLightEffectParameter1Translation { get { return String.Empty; } }
            public virtual double CurrentLightEffectParameter1Minimum { get; } = 0;
            public virtual double CurrentLightEffectParameter1Maximum { get; } = 1;
            public virtual double CurrentLightEffectParameter1 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual double CurrentLightEffectParameter1Multiplier { get; } = 1;
            public virtual ConfigurationVariable[] CurrentLightEffectParameter1Cv { get; } = null;

            public virtual bool HasCurrentLightEffectParameter2 { get; } = false;
            public virtual String CurrentLightEffectParameter2Translation { get { return String.Empty; } }
            public virtual double CurrentLightEffectParameter2Minimum { get; } = 0;
            public virtual double CurrentLightEffectParameter2Maximum { get; } = 1;
            public virtual double CurrentLightEffectParameter2 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual double CurrentLightEffectParameter2Multiplier { get; } = 1;
            public virtual ConfigurationVariable[] CurrentLightEffectParameter2Cv { get; } = null;

            public virtual bool HasCurrentLightEffect2Parameter1 { get; } = false;
            public virtual String CurrentLightEffect2Parameter1Translation { get { return String.Empty; } }
            public virtual double CurrentLightEffect2Parameter1Minimum { get; } = 0;
            public virtual double CurrentLightEffect2Parameter1Maximum { get; } = 1;
            public virtual double CurrentLightEffect2Parameter1 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual double CurrentLightEffect2Parameter1Multiplier { get; } = 1;
            public virtual ConfigurationVariable[] CurrentLightEffect2Parameter1Cv { get; } = null;

            public virtual bool HasCurrentLightEffect2Parameter2 { get; } = false;
            public virtual String CurrentLightEffect2Parameter2Translation { get { return String.Empty; } }
            public virtual double CurrentLightEffect2Parameter2Minimum { get; } = 0;
            public virtual double CurrentLightEffect2Parameter2Maximum { get; } = 1;
            public virtual double CurrentLightEffect2Parameter2 { get { return 0; } set { OnPropertyChanged(); } }
            public virtual double CurrentLightEffect2Parameter2Multiplier { get; } = 1;
            public virtual ConfigurationVariable[] CurrentLightEffect2Parameter2Cv { get; } = null;


                #endregion Effects
                #region InputUsing


            /// <summary>
            /// Outputs cannot act as inputs: usage, pull-up or pull-down, trigger and timeout all
            /// report unsupported with empty choices.
            /// </summary>
            public virtual bool HasConnectorInputUsing { get { return false; } }
            public virtual eConnectorInputUsing ConnectorInputUsing { get { return eConnectorInputUsing.None; } set { OnPropertyChanged(); } }
            public virtual eConnectorInputUsing[] ConnectorInputUsings { get { return new eConnectorInputUsing[] { }; } }
            public virtual ConfigurationVariable[] ConnectorInputUsingCv { get; } = null;


                #endregion InputUsing
                #region InputPullUpPullDown


            public virtual bool HasConnectorInputPullUpPullDown { get { return false; } }
            public virtual eConnectorInputPullUpPullDown ConnectorInputPullUpPullDown { get { return eConnectorInputPullUpPullDown.None; } set { OnPropertyChanged(); } }
            public virtual eConnectorInputPullUpPullDown[] ConnectorInputPullUpPullDowns { get { return new eConnectorInputPullUpPullDown[] { }; } }
            public virtual ConfigurationVariable[] ConnectorInputPullUpPullDownCv { get; } = null;


                #endregion InputPullUpPullDown
                #region InputTrigger


            public virtual bool HasConnectorInputTrigger { get { return false; } }
            public virtual eConnectorInputTrigger ConnectorInputTrigger { get { return default(eConnectorInputTrigger); } set { OnPropertyChanged(); } }
            public virtual eConnectorInputTrigger[] ConnectorInputTriggers { get { return new eConnectorInputTrigger[] { }; } }
            public virtual ConfigurationVariable[] ConnectorInputTriggerCv { get; } = null;


                #endregion InputTrigger
                #region InputTriggerTimeout


            public virtual bool HasConnectorInputTriggerTimeout { get { return false; } }
            public virtual int ConnectorInputTriggerTimeout { get { return 0; } set { OnPropertyChanged(); } }
            public virtual int ConnectorInputTriggerTimeoutMaximum { get { return 1; } }
            public virtual double ConnectorInputTriggerTimeoutMultiplier { get { return 1; } }
            public virtual ConfigurationVariable[] ConnectorInputTriggerTimeoutCv { get; } = null;


                #endregion InputTriggerTimeout
            #region INotifyPropertyChanged


            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// CallerMemberName fills propertyName with the calling member's name, so setters call
            /// OnPropertyChanged() with no argument. The handler is copied to a local first so an
            /// unsubscribe between the null check and the call cannot lead to invoking null.
            /// </summary>
            protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                PropertyChangedEventHandler handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }


            #endregion INotifyPropertyChanged
        }


            #endregion Connector
            #region FunctionMapping


        /// <summary>
        /// Mapping for AUX1..AUX4 and their _P2 partners. The switching function is kept in two
        /// byte CVs: the high CV holds 128 (0x80) when a function is assigned and the low CV holds
        /// its number. Changes to Ons are turned into CV writes by Ons_CollectionChanged.
        /// </summary>
        public class FunctionDecoder56124FunctionMapping2CVs : PriteDor.Interfaces.Project.IFunctionMapping,
            INotifyPropertyChanged
        {
            public FunctionDecoder56124FunctionMapping2CVs(SolderaFunctionDecoder56124 functionDecoder, eConnectorName connectorName)
            {
                this.FunctionDecoder = functionDecoder;
                this.ConnectorName = connectorName;

                // Loads the stored assignment: only high 128 with low below 29 counts as a
                // function. The defaults are 0x80 and 0xFF, so an untouched mapping has high 128
                // but low 255 and starts with an empty Ons. Example: high 128, low 5 loads F5.
                if ((this.FunctionKeyHighConfigurationVariable.Value ?? this.FunctionKeyHighConfigurationVariable.DefaultValue) == 128)
                {
                    if ((this.FunctionKeyLowConfigurationVariable.Value ?? this.FunctionKeyLowConfigurationVariable.DefaultValue) < 29)
                    {
                        // The key is added before the CollectionChanged handler is attached, so
                        // loading the current state does not write the CVs back.
                        Ons.Add(this.FunctionDecoder.GetFunctionKey(this.FunctionKeyLowConfigurationVariable.Value ?? this.FunctionKeyLowConfigurationVariable.DefaultValue));
                    }
                }
                // From here on every change to Ons writes the CVs.
                Ons.CollectionChanged += new NotifyCollectionChangedEventHandler(this.Ons_CollectionChanged);

                // Physical outputs list themselves in OutsPhysical; the _P2 entries use
                // OutsLogical and leave OutsPhysical null.
                if (this.ConnectorName.Equals(eConnectorPhysical.AUX1) || this.ConnectorName.Equals(eConnectorPhysical.AUX2) || this.ConnectorName.Equals(eConnectorPhysical.AUX3) || this.ConnectorName.Equals(eConnectorPhysical.AUX4))
                {
                    this.OutsPhysical = new FunctionDecoder56124MappingOutsPhysical();
                    this.OutsPhysical.Add(this.ConnectorName);
                }
                else
                {
                    this.OutsLogical = new FunctionDecoder56124MappingOutsLogical();
                    this.OutsLogical.Add(this.ConnectorName);
                }

            }

            public SolderaFunctionDecoder56124 FunctionDecoder { get; private set; }
            public eConnectorName ConnectorName { get; private set; }



            #region SelectBitForFunctionKeyVariable


            /// <summary>
            /// Turns list changes into CV values. A pure removal writes 0 to both CVs. Any change
            /// with exactly one new item writes 128 and that key's number, e.g. adding F7 gives
            /// high 128, low 7. A Replace carries both old and new items, so only the second branch
            /// runs. Clear raises a Reset event with no item lists, so it writes nothing.
            /// </summary>
            private void Ons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (e.OldItems != null && e.NewItems == null)
                {
                    this.FunctionKeyHighConfigurationVariable.Value = 0;
                    this.FunctionKeyLowConfigurationVariable.Value = 0;
                }

                if (e.NewItems != null && e.NewItems.Count == 1)
                {
                    this.FunctionKeyHighConfigurationVariable.Value = 128;
                    this.FunctionKeyLowConfigurationVariable.Value = ((Interfaces.Project.IFunctionKey)e.NewItems[0]).Number;
                }
            }

            private BrilaTor.Models.Decoders.ConfigurationVariable functionKeyHighConfigurationVariable;
            public BrilaTor.Models.Decoders.ConfigurationVariable FunctionKeyHighConfigurationVariable
            {
                get
                {
                    if (functionKeyHighConfigurationVariable == null)
                    {
                        // 0 marks no CV found; the chain picks CV 35/37/39/41 for AUX1..AUX4 and
                        // CV 107/109/111/113 for their _P2 partners.
                        byte cvNumber = 0x00;
                        if (ConnectorName.Equals(eConnectorPhysical.AUX1))
                        {
                            cvNumber = 35;
                        }
                        else if (ConnectorName.Equals(eConnectorLogical.AUX1_P2))
                        {
                            cvNumber = 107;
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX2))
                        {
                            cvNumber = 37;
                        }
                        else if (ConnectorName.Equals(eConnectorLogical.AUX2_P2))
                        {
                            cvNumber = 109;
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX3))
                        {
                            cvNumber = 39;
                        }
                        else if (ConnectorName.Equals(eConnectorLogical.AUX3_P2))
                        {
                            cvNumber = 111;
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX4))
                        {
                            cvNumber = 41;
                        }
                        else if (ConnectorName.Equals(eConnectorLogical.AUX4_P2))
                        {
                            cvNumber = 113;
                        }
                        
                        // For any other connector the handle stays null.
                        if (cvNumber > 0x00)
                        {
                            // Default 0x80 (128), the marker value the constructor and handler
                            // treat as an assigned function.
                            functionKeyHighConfigurationVariable = FunctionDecoder.Decoder.GetConfigurationVariable(0, 0, cvNumber, eConfigurationVariableType.Byte8, "FunctionMapping High", ConnectorName.ToString(), 0x80);
                        }
                    }

                    return functionKeyHighConfigurationVariable;
                }
            }

            private BrilaTor.Models.Decoders.ConfigurationVariable functionKeyLowConfigurationVariable;
            public BrilaTor.Models.Decoders.ConfigurationVariable FunctionKeyLowConfigurationVariable
            {
                get
                {
                    if (functionKeyLowConfigurationVariable == null)
                    {
                        // The low CV is the next number up: 36/38/40/42 for AUX1..AUX4 and
                        // 108/110/112/114 for the _P2 entries. Example: AUX2_P2 uses 109 high and
                        // 110 low.
                        byte cvNumber = 0x00;
                        if (ConnectorName.Equals(eConnectorPhysical.AUX1))
                        {
                            cvNumber = 36;
                        }
                        else if (ConnectorName.Equals(eConnectorLogical.AUX1_P2))
                        {
                            cvNumber = 108;
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX2))
                        {
                            cvNumber = 38;
                        }
                        else if (ConnectorName.Equals(eConnectorLogical.AUX2_P2))
                        {
                            cvNumber = 110;
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX3))
                        {
                            cvNumber = 40;
                        }
                        else if (ConnectorName.Equals(eConnectorLogical.AUX3_P2))
                        {
                            cvNumber = 112;
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX4))
                        {
                            cvNumber = 42;
                        }
                        else if (ConnectorName.Equals(eConnectorLogical.AUX4_P2))
                        {
                            cvNumber = 114;
                        }
                        
                        if (cvNumber > 0x00)
                        {
                            // Default 0xFF, which is not below 29, so an untouched mapping loads
                            // no function.
                            functionKeyLowConfigurationVariable = FunctionDecoder.Decoder.GetConfigurationVariable(0, 0, cvNumber, eConfigurationVariableType.Byte8, "FunctionMapping Low", ConnectorName.ToString(), 0xFF);
                        }
                    }

                    return functionKeyLowConfigurationVariable;
                }
            }


            #endregion SelectBitForFunctionKeyVariable


            /// <summary>
            /// Taken from the connector's InternalValue; it drives CompareTo and becomes the
            /// exported mapping index.
            /// </summary>
            public int Index { get { return this.ConnectorName.InternalValue; } }

            /// <summary>
            /// Mappings sort by connector order, as the 46212 mappings do.
            /// </summary>
            public int CompareTo(PriteDor.Interfaces.Project.IFunctionMapping other)
            {
                // A null other sorts before this mapping.
                if (other == null)
                    return 1;

                // Orders by Index ascending; two mappings for the same connector compare as 0.
                return Index.CompareTo(other.Index);
            }
            /// <summary>
            /// The name follows the connector and cannot be changed; the setter only raises a
            /// notification.
            /// </summary>
            public string Name { get { return this.ConnectorName.ToString(); } set { OnPropertyChanged(); } }

            public bool CanRemove { get { return false; } }
            public bool IsOnsMultiSelect { get { return false; } }
            /// <summary>
            /// Every function key of the decoder is offered, as a new array of wrappers on each
            /// read.
            /// </summary>
            public PriteDor.Interfaces.Project.IFunctionKey[] PossibleSwitchingFunctions { get { return this.FunctionDecoder.GetFunctionKeys(); } }

            public ConfigurationVariable[] OnsCv
            {
                get
                {
                    // Both bytes are listed because one assignment writes both.
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(this.FunctionKeyHighConfigurationVariable, true),
                        new ConfigurationVariable(this.FunctionKeyLowConfigurationVariable, true)
                    };
                }
            }
            /// <summary>
            /// Initialised before the constructor body runs, so the constructor can add to it and
            /// subscribe to its events.
            /// </summary>
            public PriteDor.Interfaces.Project.IFunctionMappingOns Ons { get; private set; } = new FunctionDecoder56124MappingOns();

            public bool HasOffs { get { return false; } }
            public PriteDor.Interfaces.Project.IFunctionMappingOffs Offs { get { return null; } }
            public ConfigurationVariable[] OffsCv { get { return null; } }

            public bool HasShiftMode { get { return false; } }
            public bool IsShiftMode { get { return false; } set { value = false; } }
            public ConfigurationVariable[] IsShiftModeCv { get { return null; } }

            public bool HasDriving { get { return false; } }
            public bool? Driving { get { return false; } set { value = false; } }
            public ConfigurationVariable[] DrivingCv { get { return null; } }

            /// <summary>
            /// Direction is supported on the physical outputs AUX1..AUX4; the _P2 entries have
            /// none.
            /// </summary>
            public bool HasDirection
            {
                get
                {
                    return ConnectorName.Equals(eConnectorPhysical.AUX1) || ConnectorName.Equals(eConnectorPhysical.AUX2) || ConnectorName.Equals(eConnectorPhysical.AUX3) || ConnectorName.Equals(eConnectorPhysical.AUX4);
                }
            }
            private BrilaTor.Models.Decoders.ConfigurationVariable directionForwardsConfigurationVariable;
            public BrilaTor.Models.Decoders.ConfigurationVariable DirectionForwardsConfigurationVariable
            {
                get
                {
                    if (directionForwardsConfigurationVariable == null)
                    {
                        // 254 cast to the enum serves as the no-bit-chosen value; only AUX1..AUX4
                        // replace it with bit 0..3.
                        eConfigurationVariableType type = (eConfigurationVariableType)254;
                        if (ConnectorName.Equals(eConnectorPhysical.AUX1))
                        {
                            type = eConfigurationVariableType.Bit0;
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX2))
                        {
                            type = eConfigurationVariableType.Bit1;
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX3))
                        {
                            type = eConfigurationVariableType.Bit2;
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX4))
                        {
                            type = eConfigurationVariableType.Bit3;
                        }

                        if (type != (eConfigurationVariableType)254)
                        {
                            // Bit n of CV 52 for AUX n+1, e.g. AUX3 uses bit 2; the Direction
                            // getter reads a set bit here as Backward.
                            directionForwardsConfigurationVariable = FunctionDecoder.Decoder.GetConfigurationVariable(0, 0, 52, type, "FunctionMapping Direction Backward", ConnectorName.ToString());
                        }
                    }

                    return directionForwardsConfigurationVariable;
                }
            }

            private BrilaTor.Models.Decoders.ConfigurationVariable directionBackwardsConfigurationVariable;
            public BrilaTor.Models.Decoders.ConfigurationVariable DirectionBackwardsConfigurationVariable
            {
                get
                {
                    if (directionBackwardsConfigurationVariable == null)
                    {
                        eConfigurationVariableType type = (eConfigurationVariableType)254;
                        if (ConnectorName.Equals(eConnectorPhysical.AUX1))
                        {
                            type = eConfigurationVariableType.Bit0;
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX2))
                        {
                            type = eConfigurationVariableType.Bit1;
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX3))
                        {
                            type = eConfigurationVariableType.Bit2;
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX4))
                        {
                            type = eConfigurationVariableType.Bit3;
                        }

                        if (type != (eConfigurationVariableType)254)
                        {
                            // Bit n of CV 53 for AUX n+1; the Direction getter reads a set bit
                            // here as Forward when the CV 52 bit is clear.
                            directionBackwardsConfigurationVariable = FunctionDecoder.Decoder.GetConfigurationVariable(0, 0, 53, type, "FunctionMapping Direction Forward", ConnectorName.ToString());
                        }
                    }

                    return directionBackwardsConfigurationVariable;
                }
            }
            /// <summary>
            /// A nonzero CV 52 bit gives Backward; otherwise a nonzero CV 53 bit gives Forward;
            /// both clear gives null. The _P2 entries always read null.
            /// </summary>
            public eDirections? Direction
            {
                get
                {
                    if (this.HasDirection)
                    {
                        if ((this.DirectionForwardsConfigurationVariable.Value ?? this.DirectionForwardsConfigurationVariable.DefaultValue) > 0)
                        {
                            return eDirections.Backward;
                        }
                        else if ((this.DirectionBackwardsConfigurationVariable.Value ?? this.DirectionBackwardsConfigurationVariable.DefaultValue) > 0)
                        {
                            return eDirections.Forward;
                        }
                    }

                    return null;
                }
                // Keeps the two bits exclusive: Forward writes 0 to CV 52 and 1 to CV 53, Backward
                // the reverse, and null clears both. Example: AUX2 set to Backward stores CV 52
                // bit 1 = 1 and CV 53 bit 1 = 0.
                set
                {
                    if (this.HasDirection)
                    {
                        if (value == eDirections.Forward)
                        {
                            this.DirectionForwardsConfigurationVariable.Value = 0;
                            this.DirectionBackwardsConfigurationVariable.Value = 1;
                        }
                        else if (value == eDirections.Backward)
                        {
                            this.DirectionForwardsConfigurationVariable.Value = 1;
                            this.DirectionBackwardsConfigurationVariable.Value = 0;
                        }
                        else
                        {
                            this.DirectionForwardsConfigurationVariable.Value = 0;
                            this.DirectionBackwardsConfigurationVariable.Value = 0;
                        }
                    }
                }
            }

            public ConfigurationVariable[] DirectionCv
            {
                get
                {
                    // Null for the _P2 entries; otherwise both bit CVs, since the setter always
                    // writes both.
                    if (!this.HasDirection)
                    {
                        return null;
                    }
                    else
                    {
                        return new ConfigurationVariable[]
                        {
                            new ConfigurationVariable(this.DirectionForwardsConfigurationVariable, true),
                            new ConfigurationVariable(this.DirectionBackwardsConfigurationVariable, true)
                        };
                    }
                }
            }

            /// <summary>
            /// Uses HasDirection as the physical test: AUX1..AUX4 may only switch themselves here,
            /// while the _P2 entries get null here and their own name in PossibleOutsLogical.
            /// </summary>
            public eConnectorName[] PossibleOutsPhysical { get { if (!this.HasDirection) { return null; } else { return new eConnectorName[] { this.ConnectorName }; } } }
            /// <summary>
            /// Set once in the constructor; null for the _P2 entries.
            /// </summary>
            public PriteDor.Interfaces.Project.IFunctionMappingOutsPhysical OutsPhysical { get; private set; }

            public eConnectorName[] PossibleOutsLogical { get { if (!this.HasDirection) { return new eConnectorName[] { this.ConnectorName }; } else { return null; } } }
            public PriteDor.Interfaces.Project.IFunctionMappingOutsLogical OutsLogical { get; private set; }

            public PriteDor.Interfaces.Project.Sound.ISoundslot[] PossibleOutsSound { get { return null; } }
            public PriteDor.Interfaces.Project.IFunctionMappingOutsSound OutsSound { get { return null; } }

            public ConfigurationVariable[] OutsCv { get { return null; } }

            public bool HasFunctionMappingInfo { get { return false; } }
            public string FunctionMappingInfo { get { return string.Empty; } }


            #region Sound


            /// <summary>
            /// No sound outputs: the flag reads 0 and writes only notify.
            /// </summary>
            public virtual byte OutSoundFlag { get { return 0x00; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] OutSoundFlagCv { get { return null; } }


            #endregion Sound
            #region INotifyPropertyChanged


            /// <summary>
            /// Stores value only when it differs under the default equality comparer, runs
            /// onChanged, and posts the change notification to the Xamarin.Forms main thread;
            /// returns whether anything changed.
            /// </summary>
            protected bool SetProperty<T>(ref T backingStore, T value,
                [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "",
                Action onChanged = null)
            {
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;

                backingStore = value;
                if (onChanged != null) onChanged();
                onChanged = null;

                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => OnPropertyChanged(propertyName));

                return true;
            }
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raises PropertyChanged synchronously on the current thread, unlike SetProperty,
            /// which posts to the main thread.
            /// </summary>
            protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                PropertyChangedEventHandler handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }


            #endregion INotifyPropertyChanged


            /// <summary>
            /// The mappings are fixed: Remove refuses and Truncate reports success without doing
            /// anything.
            /// </summary>
            public bool Remove()
            {
                return false;
            }

            public bool Truncate()
            {
                return true;
            }
        }


        /// <summary>
        /// Mapping for AUX5..AUX8, each kept in one byte CV that holds the function number itself,
        /// with 255 meaning unassigned. It has no direction and a fixed physical output.
        /// </summary>
        public class FunctionDecoder56124FunctionMapping1CV : PriteDor.Interfaces.Project.IFunctionMapping,
            INotifyPropertyChanged
        {
            public FunctionDecoder56124FunctionMapping1CV(SolderaFunctionDecoder56124 functionDecoder, eConnectorName connectorName)
            {
                this.FunctionDecoder = functionDecoder;
                this.ConnectorName = connectorName;

                // Values below 29 are read as function numbers; the default 0xFF (255) leaves Ons
                // empty. Example: CV 121 holding 3 gives AUX7 the key F3. Loading happens before
                // the handler is attached, so nothing is written back.
                if ((this.FunctionKeyConfigurationVariable.Value ?? this.FunctionKeyConfigurationVariable.DefaultValue) < 29)
                {
                    Ons.Add(this.FunctionDecoder.GetFunctionKey(this.FunctionKeyConfigurationVariable.Value ?? this.FunctionKeyConfigurationVariable.DefaultValue));
                }
                Ons.CollectionChanged += new NotifyCollectionChangedEventHandler(this.Ons_CollectionChanged);

                // OutsPhysical already exists from its initializer, so the connector can be added
                // here.
                OutsPhysical.Add(this.ConnectorName);
            }

            public SolderaFunctionDecoder56124 FunctionDecoder { get; private set; }
            public eConnectorName ConnectorName { get; private set; }



            #region SelectBitForFunctionKeyVariable


            /// <summary>
            /// A removal writes 255, which the constructor's below-29 test reads as unassigned next
            /// time; adding one key writes its number, e.g. F12 stores 12. As in the two-CV class,
            /// Replace takes only the second branch and Clear writes nothing.
            /// </summary>
            private void Ons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (e.OldItems != null && e.NewItems == null)
                {
                    this.FunctionKeyConfigurationVariable.Value = 255;
                }

                if (e.NewItems != null && e.NewItems.Count == 1)
                {
                    this.FunctionKeyConfigurationVariable.Value = ((PriteDor.Interfaces.Project.IFunctionKey)e.NewItems[0]).Number;
                }
            }

            private BrilaTor.Models.Decoders.ConfigurationVariable functionKeyConfigurationVariable;
            public BrilaTor.Models.Decoders.ConfigurationVariable FunctionKeyConfigurationVariable
            {
                get
                {
                    if (functionKeyConfigurationVariable == null)
                    {
                        // CV 119..122 serve AUX5..AUX8 in order, each defaulting to 0xFF; any
                        // other connector leaves the handle null.
                        if (ConnectorName.Equals(eConnectorPhysical.AUX5))
                        {
                            functionKeyConfigurationVariable = FunctionDecoder.Decoder.GetConfigurationVariable(0, 0, 119, eConfigurationVariableType.Byte8, "FunctionMapping", ConnectorName.ToString(), 0xFF);
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX6))
                        {
                            functionKeyConfigurationVariable = FunctionDecoder.Decoder.GetConfigurationVariable(0, 0, 120, eConfigurationVariableType.Byte8, "FunctionMapping", ConnectorName.ToString(), 0xFF);
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX7))
                        {
                            functionKeyConfigurationVariable = FunctionDecoder.Decoder.GetConfigurationVariable(0, 0, 121, eConfigurationVariableType.Byte8, "FunctionMapping", ConnectorName.ToString(), 0xFF);
                        }
                        else if (ConnectorName.Equals(eConnectorPhysical.AUX8))
                        {
                            functionKeyConfigurationVariable = FunctionDecoder.Decoder.GetConfigurationVariable(0, 0, 122, eConfigurationVariableType.Byte8, "FunctionMapping", ConnectorName.ToString(), 0xFF);
                        }
                    }

                    return functionKeyConfigurationVariable;
                }
            }


            #endregion SelectBitForFunctionKeyVariable


            /// <summary>
            /// Same ordering rule as the two-CV mappings, so all twelve entries sort together by
            /// connector.
            /// </summary>
            public int Index { get { return this.ConnectorName.InternalValue; } }

            /// <summary>
            /// Mappings sort by connector order, as the 46212 mappings do.
            /// </summary>
            public int CompareTo(PriteDor.Interfaces.Project.IFunctionMapping other)
            {
                // A null other sorts before this mapping.
                if (other == null)
                    return 1;

                return Index.CompareTo(other.Index);
            }
            public string Name { get { return this.ConnectorName.ToString(); } set { OnPropertyChanged(); } }

            public bool CanRemove { get { return false; } }
            public bool IsOnsMultiSelect { get { return false; } }
            /// <summary>
            /// Every key is offered, as a new array of wrappers on each read.
            /// </summary>
            public PriteDor.Interfaces.Project.IFunctionKey[] PossibleSwitchingFunctions { get { return this.FunctionDecoder.GetFunctionKeys(); } }

            public ConfigurationVariable[] OnsCv
            {
                get
                {
                    return new ConfigurationVariable[]
                    {
                        new ConfigurationVariable(this.FunctionKeyConfigurationVariable, true),
                    };
                }
            }
            public PriteDor.Interfaces.Project.IFunctionMappingOns Ons { get; private set; } = new FunctionDecoder56124MappingOns();

            public bool HasOffs { get { return false; } }
            public PriteDor.Interfaces.Project.IFunctionMappingOffs Offs { get { return null; } }
            public ConfigurationVariable[] OffsCv { get { return null; } }

            public bool HasShiftMode { get { return false; } }
            public bool IsShiftMode { get { return false; } set { value = false; } }
            public ConfigurationVariable[] IsShiftModeCv { get { return null; } }

            public bool HasDriving { get { return false; } }
            public bool? Driving { get { return null; } set { value = null; } }
            public ConfigurationVariable[] DrivingCv { get { return null; } }

            /// <summary>
            /// No direction for logic outputs; the getter returns null and assignments are ignored.
            /// </summary>
            public bool HasDirection { get { return false; } }
            public eDirections? Direction { get { return null; } set { value = null; } }

            public ConfigurationVariable[] DirectionCv { get { return null; } }

            /// <summary>
            /// The only possible output is the connector itself; there are no logical outputs.
            /// </summary>
            public eConnectorName[] PossibleOutsPhysical { get { return new eConnectorName[] { this.ConnectorName }; } }
            public eConnectorName[] PossibleOutsLogical { get { return null; } }

            public PriteDor.Interfaces.Project.IFunctionMappingOutsLogical OutsLogical { get { return null; } }
            /// <summary>
            /// Created by its initializer and filled in the constructor.
            /// </summary>
            public PriteDor.Interfaces.Project.IFunctionMappingOutsPhysical OutsPhysical { get; private set; } = new FunctionDecoder56124MappingOutsPhysical();

            public PriteDor.Interfaces.Project.Sound.ISoundslot[] PossibleOutsSound { get { return null; } }
            public PriteDor.Interfaces.Project.IFunctionMappingOutsSound OutsSound { get { return null; } }

            public ConfigurationVariable[] OutsCv { get { return null; } }

            public bool HasFunctionMappingInfo { get { return false; } }
            public string FunctionMappingInfo { get { return string.Empty; } }


            #region Sound


            /// <summary>
            /// No sound flag; reads 0 and writes only notify.
            /// </summary>
            public virtual byte OutSoundFlag { get { return 0x00; } set { OnPropertyChanged(); } }
            public virtual ConfigurationVariable[] OutSoundFlagCv { get { return null; } }


            #endregion Sound
            #region INotifyPropertyChanged


            /// <summary>
            /// Same change check and main-thread notification as in the two-CV class.
            /// </summary>
            protected bool SetProperty<T>(ref T backingStore, T value,
                [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "",
                Action onChanged = null)
            {
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;

                backingStore = value;
                if (onChanged != null) onChanged();
                onChanged = null;

                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => OnPropertyChanged(propertyName));

                return true;
            }
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raises PropertyChanged synchronously, with the handler copied to a local before the
            /// null check.
            /// </summary>
            protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                PropertyChangedEventHandler handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }


            #endregion INotifyPropertyChanged


            /// <summary>
            /// Fixed mapping: removal is refused and truncation reports success without changing
            /// anything.
            /// </summary>
            public bool Remove()
            {
                return false;
            }

            public bool Truncate()
            {
                return true;
            }
        }


        /// <summary>
        /// Ons list for both mapping classes; as an ObservableCollection it raises the
        /// CollectionChanged events that the mappings turn into CV writes.
        /// </summary>
        public class FunctionDecoder56124MappingOns : System.Collections.ObjectModel.ObservableCollection<PriteDor.Interfaces.Project.IFunctionKey>, PriteDor.Interfaces.Project.IFunctionMappingOns
        {
            /// <summary>
            /// Returns the function numbers in list order, e.g. a list holding F4 gives {4}; an
            /// empty list gives an empty array. Used when exporting mappings to the programming
            /// file.
            /// </summary>
            public byte[] GetList()
            {
                List<byte> ns = new List<byte>();
                foreach (PriteDor.Interfaces.Project.IFunctionKey f in this)
                {
                    ns.Add(f.Number);
                }

                return ns.ToArray();
            }
        }
        /// <summary>
        /// Observable list of physical output names; GetList copies it in order for export.
        /// </summary>
        public class FunctionDecoder56124MappingOutsPhysical : System.Collections.ObjectModel.ObservableCollection<eConnectorName>, PriteDor.Interfaces.Project.IFunctionMappingOutsPhysical
        {
            public eConnectorName[] GetList()
            {
                List<eConnectorName> ns = new List<eConnectorName>();
                foreach (eConnectorName c in this)
                {
                    ns.Add(c);
                }

                return ns.ToArray();
            }
        }
        /// <summary>
        /// Observable list of logical output names, used by the _P2 mappings; GetList copies it in
        /// order for export.
        /// </summary>
        public class FunctionDecoder56124MappingOutsLogical : System.Collections.ObjectModel.ObservableCollection<eConnectorName>, PriteDor.Interfaces.Project.IFunctionMappingOutsLogical
        {
            public eConnectorName[] GetList()
            {
                List<eConnectorName> ns = new List<eConnectorName>();
                foreach (eConnectorName c in this)
                {
                    ns.Add(c);
                }

                return ns.ToArray();
            }
        }


        #endregion FunctionMapping
    }
}
