/*
 * Chooses between simple and complex function mapping for this decoder, and turns an existing
 * simple mapping into complex mapping entries. The choice is stored in CV 96, which is created
 * once and cached. Reads treat the codes 2 and 6 as complex. Writes pick 6 or 2 depending on the
 * firmware version, and 1 for simple. The conversion reads the simple mapping CVs 33–46, the key
 * CVs 154–157 and the direction masks in CVs 97/98 into a working list. It then turns complex
 * mapping on and creates one mapping per function key, or one per direction when the two
 * directions differ. CanAddFunctionMapping reports whether any mapping slot is still free.
 */
using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using PriteDor.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;

namespace PriteDor.Models.Implementions
{
	/// <summary>
	/// Klasse SmartDecoderXP5.1 des SmartProgrammers
	/// </summary>
    public partial class DrateViaDecoderXP5_1 : BaseDecoder,
		IBaseControlTheory, IControlTheoryXP5_1,
		 IRailcom, IDccCommandStationImprovments, IMfx, ISelectrix, IMM, IRadio, ISusi, IExtendedBlinkGenerators, ISoundDucking, ISoundNoiseGate,
		IFirmware, IReset,
		IDC, IABC, IHLU, IConstantBrakingDistance, IEngineSpeedRate2, IEngineSpeedRate3,
		ICoupling, IEnergySavingLamp, INeonLight, IFade,
		IServo1, IServo2, IServo3, IServo4, IServo5, IServo6,
		IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4,
		IAutoOff, IShuntingTango,
		IWatchdog, IPowerManagement, ISounds,
		ISoundVolumeControl, ILoadControl, IEngineDirectCurrent, ISoundSpeedStep, ISoundStageAlternativeProcessing,
		IErrorLog, IFunctionKeyEventTrigger1, IEquipments
    {
        /// <summary>
        /// ConfigurationVariable zu Verwendeter Zuordnung von Funktionen
        /// </summary>
        public BrilaTor.Models.Decoders.ConfigurationVariable IsComplexMappingEnabledConfigurationVariable
        {
            get
            {
                // The CV object is created on first access only. Every later read returns that
                // same instance, so a Value set through it is kept and seen by
                // IsComplexMappingEnabled.
                if (isComplexMappingEnabledConfigurationVariable == null)
                {
                    // CV 96 defaults to 1. When Value is still null, the getter below uses this
                    // default, so an unread decoder counts as simple mapping.
                    isComplexMappingEnabledConfigurationVariable = DecoderInternal.GetConfigurationVariable(0, 0, 96, eConfigurationVariableType.Byte8, "Method of used function mapping", "0= nicht implementiert / 1= Funktionszuordnung über CV33…CV46 / 6= Erweiterte Funktionszuordnung", 1);
                }
                return isComplexMappingEnabledConfigurationVariable;
            }
        }

        /// <summary>
        /// true, wenn Complex Mapping verwendet wird
        /// </summary>
        public override bool IsComplexMappingEnabled
        {
            get
            {
                // Value wins over DefaultValue when set. Only 2 or 6 mean complex: for example, 6
                // gives true, while 1, 0 or any other code gives false.
                return  (IsComplexMappingEnabledConfigurationVariable.Value ?? IsComplexMappingEnabledConfigurationVariable.DefaultValue) == 2
                    || (IsComplexMappingEnabledConfigurationVariable.Value ?? IsComplexMappingEnabledConfigurationVariable.DefaultValue) == 6
                    ;
            }
            set
            {
                if (FirmwareVersionXP5_1 > new Version(1, 6, 12, 0))
                {
                    IsComplexMappingEnabledConfigurationVariable.Value = (byte)(value ? 6 : 1);
                }
                else
                {
                    IsComplexMappingEnabledConfigurationVariable.Value = (byte)(value ? 2 : 1);
                }
                // Raised after the CV write, so listeners see the new code when they query the
                // property.
                OnPropertyChanged(nameof(IsComplexMappingEnabled));
            }
        }

        /// <summary>
        /// Sammlung verwendeter Grundkonfigurationsvariablen
        /// </summary>
        public override ConfigurationVariable[] IsComplexMappingEnabledCv
        {
            get
            {
                // A new array and a new wrapper are built on every call. Both wrap the single
                // cached CV 96 object.
                return new ConfigurationVariable[] { new ConfigurationVariable(IsComplexMappingEnabledConfigurationVariable, true) };
            }
        }

        /// <summary>
        /// true um die verfügbarkeit eines Sound zum Mapping anzuzeigen
        /// </summary>
        public override bool HasMappingSoundFlag
        {
            get
            {
                // Fixed to true for this decoder type. No CV is read.
                return true;
            }
        }
        
        /// <summary>
        /// umhängen von Simple Mapping zu Complex Mapping
        /// </summary>
        public override async Task<bool> ConvertSimpleMappingToComplexMapping()
        {
            // Already complex: the method returns at once and reads or writes no CV, leaving the
            // existing mappings untouched.
            if(IsComplexMappingEnabled)
            {
                return true;
            }

            // Automatic writing is switched off so the many single changes below are not sent one
            // by one. It is set back to its previous state when the method ends.
            bool automaticWrite = Decoder.AutomaticWriteConfigurationVariable;
            Decoder.AutomaticWriteConfigurationVariable = false;
            try
            {

            // A list of pairs is used instead of a dictionary because keys repeat: CV 33 and CV 34
            // both yield key 0, and the ABV and staging steps may append more entries.
            List<KeyValuePair<byte, ConvertSimpleMappingToComplexMappingDummy>> functions = new List<KeyValuePair<byte, ConvertSimpleMappingToComplexMappingDummy>>();

            // Covers CV 33 through CV 46 inclusive, which is 14 CVs. Each one yields exactly one
            // entry.
            for (ushort i = 33; i < 47; i++)
            {
                byte f = 0;
                // Worked keys: CV 33 and CV 34 both give 0, because 34 equals 0x22 and is not
                // greater than it. CV 35 gives 1, and CV 46 gives 46 - 34 = 12.
                if(i > 0x22)
                {
                    f = (byte)(i - 0x22);
                }
                KeyValuePair<byte, ConvertSimpleMappingToComplexMappingDummy> entry = new KeyValuePair<byte, ConvertSimpleMappingToComplexMappingDummy>(f, new ConvertSimpleMappingToComplexMappingDummy());
                // A CV without a value reads as 0. Its entry then gets no outputs, but it is still
                // added to the list.
                byte cv = Decoder.GetConfigurationVariable(0, 0, i, eConfigurationVariableType.Byte8, "Einfaches Function Mapping", "", 0).Value ?? 0;
                switch(i)
                {
                    case 33:
                    case 34:
                    case 35:
                    case 36:
                    case 37:
                        {
                            // For CVs 33–37, bits 0x01..0x80 select AUX0_FRONT, AUX0_REAR, then
                            // AUX1..AUX6. CV 33 leaves bits 0x04 and up out of the backward list.
                            // CV 34 leaves bits 0x02 and up out of the forward list. Bit 0x01
                            // always goes forward, and bit 0x02 always goes backward.
                            if ((cv & 0x01) > 0)
                            {
                                // Ausgänge
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_FRONT);
                                // Nur nicht für F0 vorwärts
                                if (i != 0x21)
                                {
                                    entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_FRONT);
                                }
                            }
                            // Example: CV 33 = 0x02 puts AUX0_REAR into both lists of key 0. CV 34
                            // = 0x02 puts it into the backward list only.
                            if ((cv & 0x02) > 0)
                            {
                                // Nur nicht für F0 rückwärts
                                if (i != 0x22)
                                {
                                    entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_REAR);
                                }
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX0_REAR);
                            }
                            if ((cv & 0x04) > 0)
                            {
                                // Nur nicht für F0 rückwärts
                                if (i != 0x22)
                                {
                                    entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX1);
                                }
                                // Nur nicht für F0 vorwärts
                                if (i != 0x21)
                                {
                                    entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX1);
                                }
                            }
                            if ((cv & 0x08) > 0)
                            {
                                // Nur nicht für F0 rückwärts
                                if (i != 0x22)
                                {
                                    entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);
                                }
                                // Nur nicht für F0 vorwärts
                                if (i != 0x21)
                                {
                                    entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);
                                }
                            }
                            if ((cv & 0x10) > 0)
                            {
                                // Nur nicht für F0 rückwärts
                                if (i != 0x22)
                                {
                                    entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);
                                }
                                // Nur nicht für F0 vorwärts
                                if (i != 0x21)
                                {
                                    entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);
                                }
                            }
                            if ((cv & 0x20) > 0)
                            {
                                // Nur nicht für F0 rückwärts
                                if (i != 0x22)
                                {
                                    entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX4);
                                }
                                // Nur nicht für F0 vorwärts
                                if (i != 0x21)
                                {
                                    entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX4);
                                }
                            }
                            if ((cv & 0x40) > 0)
                            {
                                // Nur nicht für F0 rückwärts
                                if (i != 0x22)
                                {
                                    entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX5);
                                }
                                // Nur nicht für F0 vorwärts
                                if (i != 0x21)
                                {
                                    entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX5);
                                }
                            }
                            if ((cv & 0x80) > 0)
                            {
                                // Nur nicht für F0 rückwärts
                                if (i != 0x22)
                                {
                                    entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX6);
                                }
                                // Nur nicht für F0 vorwärts
                                if (i != 0x21)
                                {
                                    entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX6);
                                }
                            }
                        }
                        break;

                    case 38:
                    case 39:
                    case 40:
                    case 41:
                    case 42:
                        {
                            // For CVs 38–42, bits 0x01..0x80 select AUX2..AUX9, and each set bit
                            // is added to both directions alike. Example: 0x05 gives AUX2 and AUX4
                            // forward and backward.
                            if ((cv & 0x01) > 0)
                            {
                                // Ausgänge
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX2);
                            }
                            if ((cv & 0x02) > 0)
                            {
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX3);
                            }
                            if ((cv & 0x04) > 0)
                            {
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX4);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX4);
                            }
                            if ((cv & 0x08) > 0)
                            {
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX5);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX5);
                            }
                            if ((cv & 0x10) > 0)
                            {
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX6);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX6);
                            }
                            if ((cv & 0x20) > 0)
                            {
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX7);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX7);
                            }
                            if ((cv & 0x40) > 0)
                            {
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX8);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX8);
                            }
                            if ((cv & 0x80) > 0)
                            {
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX9);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX9);
                            }
                        }
                        break;

                    case 43:
                    case 44:
                    case 45:
                    case 46:
                        {
                            // For CVs 43–46, only the low five bits are read, selecting AUX5..AUX9
                            // in both directions. Bits 0x20, 0x40 and 0x80 are ignored here.
                            if ((cv & 0x01) > 0)
                            {
                                // Ausgänge
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX5);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX5);
                            }
                            if ((cv & 0x02) > 0)
                            {
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX6);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX6);
                            }
                            if ((cv & 0x04) > 0)
                            {
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX7);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX7);
                            }
                            if ((cv & 0x08) > 0)
                            {
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX8);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX8);
                            }
                            if ((cv & 0x10) > 0)
                            {
                                entry.Value.ForwardsConnectorsPhysical.Add(eConnectorPhysical.AUX9);
                                entry.Value.BackwardsConnectorsPhysical.Add(eConnectorPhysical.AUX9);
                            }
                        }
                        break;
                }
                // The entry is appended even when both its lists are empty.
                functions.Add(entry);
            }
            
            // CV 154 names the key for logical output ABV1. Both the default 255 and a null value
            // (0xff) fall outside the accepted range, so the step is skipped unless a lower key is
            // stored.
            byte ABV1 = Decoder.GetConfigurationVariable(0, 0, 154, eConfigurationVariableType.Byte8, "Funktionstaste ABV1 aktiv", "", 255).Value ?? 0xff;
            if (ABV1 < 0x45)
            {
                bool fk = false;
                for (int i = 0; i < functions.Count; i++)
                {
                    // Every entry with a matching key is extended, not just the first. Key 0
                    // therefore adds ABV1 to both the CV 33 and CV 34 entries.
                    if (functions[i].Key == ABV1)
                    {
                        functions[i].Value.ForwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                        functions[i].Value.BackwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                        fk = true;
                    }
                }
                // No entry carries this key, for example key 20 when the list only holds 0..12. A
                // new entry is appended that holds only the logical output.
                if (!fk)
                {
                    KeyValuePair<byte, ConvertSimpleMappingToComplexMappingDummy> function = new KeyValuePair<byte, ConvertSimpleMappingToComplexMappingDummy>(ABV1, new ConvertSimpleMappingToComplexMappingDummy());
                    function.Value.ForwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                    function.Value.BackwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                    functions.Add(function);
                }
            }
            // CV 155 follows the same steps as CV 154, but for logical output ABV2.
            byte ABV2 = Decoder.GetConfigurationVariable(0, 0, 155, eConfigurationVariableType.Byte8, "Funktionstaste ABV2 aktiv", "", 255).Value ?? 0xff;
            if (ABV2 < 0x45)
            {
                bool fk = false;
                for (int i = 0; i < functions.Count; i++)
                {
                    if (functions[i].Key == ABV2)
                    {
                        functions[i].Value.ForwardsConnectorsLogical.Add(eConnectorLogical.ABV2);
                        functions[i].Value.BackwardsConnectorsLogical.Add(eConnectorLogical.ABV2);
                        fk = true;
                    }
                }
                if (!fk)
                {
                    KeyValuePair<byte, ConvertSimpleMappingToComplexMappingDummy> function = new KeyValuePair<byte, ConvertSimpleMappingToComplexMappingDummy>(ABV2, new ConvertSimpleMappingToComplexMappingDummy());
                    function.Value.ForwardsConnectorsLogical.Add(eConnectorLogical.ABV2);
                    function.Value.BackwardsConnectorsLogical.Add(eConnectorLogical.ABV2);
                    functions.Add(function);
                }
            }
            // CV 156 also adds ABV1, not a separate output. If CV 154 and CV 156 name the same
            // key, ABV1 is added to that entry twice.
            byte ABV = Decoder.GetConfigurationVariable(0, 0, 156, eConfigurationVariableType.Byte8, "Funktionstaste ABV aus", "", 255).Value ?? 0xff;
            if (ABV < 0x45)
            {
                bool fk = false;
                for (int i = 0; i < functions.Count; i++)
                {
                    if (functions[i].Key == ABV)
                    {
                        functions[i].Value.ForwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                        functions[i].Value.BackwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                        fk = true;
                    }
                }
                if (!fk)
                {
                    KeyValuePair<byte, ConvertSimpleMappingToComplexMappingDummy> function = new KeyValuePair<byte, ConvertSimpleMappingToComplexMappingDummy>(ABV, new ConvertSimpleMappingToComplexMappingDummy());
                    function.Value.ForwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                    function.Value.BackwardsConnectorsLogical.Add(eConnectorLogical.ABV1);
                    functions.Add(function);
                }
            }
            // CV 157 attaches the Staging logical output by the same match-or-append steps.
            byte STAGING = Decoder.GetConfigurationVariable(0, 0, 157, eConfigurationVariableType.Byte8, "Funktionstaste Rangiergang", "", 255).Value ?? 0xff;
            if (STAGING < 0x45)
            {
                bool fk = false;
                for (int i = 0; i < functions.Count; i++)
                {
                    if (functions[i].Key == STAGING)
                    {
                        functions[i].Value.ForwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                        functions[i].Value.BackwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                        fk = true;
                    }
                }
                if (!fk)
                {
                    KeyValuePair<byte, ConvertSimpleMappingToComplexMappingDummy> function = new KeyValuePair<byte, ConvertSimpleMappingToComplexMappingDummy>(STAGING, new ConvertSimpleMappingToComplexMappingDummy());
                    function.Value.ForwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                    function.Value.BackwardsConnectorsLogical.Add(eConnectorLogical.Staging);
                    functions.Add(function);
                }
            }

            // CV 97 bits 0x01..0x80 strip AUX1..AUX8 from every entry's forward physical list.
            // AUX0_FRONT, AUX0_REAR and AUX9 are never stripped, and logical outputs stay as they
            // are.
            byte offVor = Decoder.GetConfigurationVariable(0, 0, 97, eConfigurationVariableType.Byte8, "Einfaches Mapping Vorwärts AUS", "", 0).Value ?? 0;
            for (int i = 0; i < functions.Count; i++)
            {
                if ((offVor & 0x01) > 0)
                {
                    functions[i].Value.ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX1);
                }
                if ((offVor & 0x02) > 0)
                {
                    functions[i].Value.ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX2);
                }
                if ((offVor & 0x04) > 0)
                {
                    functions[i].Value.ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX3);
                }
                if ((offVor & 0x08) > 0)
                {
                    functions[i].Value.ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX4);
                }
                if ((offVor & 0x10) > 0)
                {
                    functions[i].Value.ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX5);
                }
                if ((offVor & 0x20) > 0)
                {
                    functions[i].Value.ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX6);
                }
                if ((offVor & 0x40) > 0)
                {
                    functions[i].Value.ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX7);
                }
                if ((offVor & 0x80) > 0)
                {
                    functions[i].Value.ForwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX8);
                }
            }
            // CV 98 works like CV 97, but only on the backward physical lists. Stripping one
            // direction alone makes that entry's directions differ, so it is later split into two
            // mappings.
            byte offZur = Decoder.GetConfigurationVariable(0, 0, 98, eConfigurationVariableType.Byte8, "Einfaches Mapping Rückwärts AUS", "", 0).Value ?? 0;
            for (int i = 0; i < functions.Count; i++)
            {
                if ((offZur & 0x01) > 0)
                {
                    functions[i].Value.BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX1);
                }
                if ((offZur & 0x02) > 0)
                {
                    functions[i].Value.BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX2);
                }
                if ((offZur & 0x04) > 0)
                {
                    functions[i].Value.BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX3);
                }
                if ((offZur & 0x08) > 0)
                {
                    functions[i].Value.BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX4);
                }
                if ((offZur & 0x10) > 0)
                {
                    functions[i].Value.BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX5);
                }
                if ((offZur & 0x20) > 0)
                {
                    functions[i].Value.BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX6);
                }
                if ((offZur & 0x40) > 0)
                {
                    functions[i].Value.BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX7);
                }
                if ((offZur & 0x80) > 0)
                {
                    functions[i].Value.BackwardsConnectorsPhysical.Remove(eConnectorPhysical.AUX8);
                }
            }

            // Slots are prepared before complex mode is turned on and before any slot is touched
            // below.
            InitFunctionMappingSlots();
            // This writes CV 96 through the setter: 6 or 2 depending on firmware. With automatic
            // writing off, the change is held until the write step near the end.
            IsComplexMappingEnabled = true;
            // Each used slot is cut loose from its previous mapping, so the mappings added below
            // start from slots with no old links.
            for (byte i = 0; i < functionMappingSlots.Length; i++)
            {
                if (functionMappingSlots[i].IsUsed)
                {
                    functionMappingSlots[i].ConnectedFunctionMapping = null;
                }
            }
            for (int i = 0; i < functions.Count; i++)
            {
                // If no function key exists for the number, the whole entry is skipped and nothing
                // is created for it.
                IFunctionKey fkey = GetFunctionKey(functions[i].Key);
                if (fkey != null)
                {
                    // One combined mapping is only possible when both directions hold the same
                    // number of logical outputs and the same number of physical outputs. Two
                    // entries with no outputs also pass this test.
                    bool toConnect = functions[i].Value.ForwardsConnectorsLogical.Count == functions[i].Value.BackwardsConnectorsLogical.Count
                        && functions[i].Value.ForwardsConnectorsPhysical.Count == functions[i].Value.BackwardsConnectorsPhysical.Count;
                    if (toConnect)
                    {
                        // With equal counts, every forward item must also be in the backward list.
                        // Example: forward {AUX1, AUX2} and backward {AUX2, AUX1} stay combined,
                        // while {AUX1} against {AUX3} fails.
                        for (int j = 0; j < functions[i].Value.ForwardsConnectorsLogical.Count; j++)
                        {
                            if (!functions[i].Value.BackwardsConnectorsLogical.Contains(functions[i].Value.ForwardsConnectorsLogical[j]))
                            {
                                toConnect = false;
                                break;
                            }
                        }
                    }
                    if (toConnect)
                    {
                        for (int j = 0; j < functions[i].Value.ForwardsConnectorsPhysical.Count; j++)
                        {
                            if (!functions[i].Value.BackwardsConnectorsPhysical.Contains(functions[i].Value.ForwardsConnectorsPhysical[j]))
                            {
                                toConnect = false;
                                break;
                            }
                        }
                    }
                    // Both directions match, so a single mapping without a Direction is made and
                    // named after the key, for example "F3". An entry with no outputs at all still
                    // gets a mapping that holds only its key.
                    if (toConnect)
                    {
                        IFunctionMapping fEntry = AddFunctionMapping();
                        fEntry.Name = string.Format("F{0}", fkey.Number);
                        fEntry.Ons.Add(fkey);
                        foreach (eConnectorLogical connector in functions[i].Value.ForwardsConnectorsLogical)
                        {
                            // Logical and physical connectors are stored as eConnectorName, so both
                            // enums must keep values that line up with it.
                            fEntry.OutsLogical.Add(connector);
                        }
                        foreach (eConnectorPhysical connector in functions[i].Value.ForwardsConnectorsPhysical)
                        {
                            fEntry.OutsPhysical.Add(connector);
                        }
                    }
                    else
                    {
                        // The directions differ, so one mapping per direction that has any output
                        // is created. A direction with nothing mapped gets no mapping.
                        if (functions[i].Value.ForwardsConnectorsLogical.Count > 0
                            || functions[i].Value.ForwardsConnectorsPhysical.Count > 0)
                        {
                            IFunctionMapping fEntry = AddFunctionMapping();
                            fEntry.Direction = eDirections.Forward;
                            // The name carries the enum name of the direction, for example "F0:
                            // Forward".
                            fEntry.Name = string.Format("F{0}: {1}", fkey.Number, fEntry.Direction.ToString());
                            fEntry.Ons.Add(fkey);
                            foreach (eConnectorLogical connector in functions[i].Value.ForwardsConnectorsLogical)
                            {
                                fEntry.OutsLogical.Add(connector);
                            }
                            foreach (eConnectorPhysical connector in functions[i].Value.ForwardsConnectorsPhysical)
                            {
                                fEntry.OutsPhysical.Add(connector);
                            }
                        }
                        // The backward counterpart is built independently. An entry with only
                        // backward outputs gets just this one mapping.
                        if (functions[i].Value.BackwardsConnectorsLogical.Count > 0
                            || functions[i].Value.BackwardsConnectorsPhysical.Count > 0)
                        {
                            IFunctionMapping fEntry = AddFunctionMapping();
                            fEntry.Direction = eDirections.Backward;
                            fEntry.Name = string.Format("F{0}: {1}", fkey.Number, fEntry.Direction.ToString());
                            fEntry.Ons.Add(fkey);
                            foreach (eConnectorLogical connector in functions[i].Value.BackwardsConnectorsLogical)
                            {
                                fEntry.OutsLogical.Add(connector);
                            }
                            foreach (eConnectorPhysical connector in functions[i].Value.BackwardsConnectorsPhysical)
                            {
                                fEntry.OutsPhysical.Add(connector);
                            }
                        }
                    }
                }
            }
            // All pending CV changes, including CV 96, are sent only when direct writing is
            // enabled. Otherwise they stay changed locally and unsent.
            if (Datastore.IsWriteCvDirectEnabled)
            {
                await Decoder.WriteChangedConfigurationVariables();
                Decoder.AutomaticWriteConfigurationVariable = true;
            }
            }
            finally
            {
                // Runs on success and on exception, putting automatic writing back to the value
                // saved at the start. This also replaces the true set just above.
                Decoder.AutomaticWriteConfigurationVariable = automaticWrite;
            }
            // The method reports true both here and on the early return. An exception thrown
            // inside the try block still propagates after the finally block.
            return true;
        }

        public override bool CanAddFunctionMapping
        {
            get
            {
                // The mappings are set up first so that the slot array exists before it is
                // scanned.
                InitFunctionMappings();
                // Returns true at the first unused slot found.
                for (int i = 0; i < functionMappingSlots.Length; i++)
                {
                    if(!functionMappingSlots[i].IsUsed)
                    {
                        return true;
                    }
                }
                // Reached when every slot is used, or when there are no slots.
                return false;
            }
        }
    }
}
