/*
 * Builds the in-memory decoder wrapper that fits the project's decoder type and connector plug,
 * then copies the project's settings onto it. Two decoder types are built directly. All others
 * scan the list returned by DecoderModel.GetDecoderModels, take the first entry that fits on
 * manufacturer, socket, class and sound feature, and fall back to a DefaultDecoder when none fits.
 * After a 500 ms pause, each settings group is copied only when DecoderInternal implements that
 * group's interface, and many single values also depend on the wrapper's Has or Can flags.
 * Connectors, function keys, sounds and mappings are matched by name, number or id, and at the end
 * the wrapper's change events are forwarded to the project, with IsInitDecoder set for the whole
 * run.
 */
using static BrilaTor.Files.LocomotiveProgrammingFile;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Interfaces.Decoder;
using BrilaTor.Models.Cars;
using BrilaTor.Models.CommandStations;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.DataStore;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using Xamarin.Forms;
using IDecoder = PriteDor.Interfaces.Project.IDecoder;
using ISusi = PriteDor.Interfaces.Project.Protocol.ISusi;

namespace PriteDor.Models.Implementions;

public partial class ProjectFile : INotifyPropertyChanged, IProject, IProjectInformation, IDecoder, IDcc, IDccCommandStationImprovments, IRailcom, IMM, ISelectrix, IMfx, IRadio, IDirectCurrent, IEngineBase, IAnalog, IEngineDirectCurrent, IFunctionKeys, IFunctionKeyManipulation, IFunctionMappings, IABC, IDC, IConstantBrakingDistance, IHLU, IShuntingTango, IIntellimatic, IConnectors, IExtendedBlinkGenerators, IBlinkGenerator1, IBlinkGenerator2, IBlinkGenerator3, IBlinkGenerator4, ICoupling, IEnergySavingLamp, IFade, IAutoOff, IFireboxesFlicker, INeonLight, IServo1, IServo2, IServo3, IServo4, IServo5, IServo6, ISmokeUnit, IWatchdog, ISounds, IBaseControlTheory, IDynamicPeriode, ISX, IPID, ILissy, ILoadControl, ISoundFader, ISoundPitch, ISoundTrigger, ISoundVolume, ISoundRandomizer, ISoundVolumeControl, ISoundDucking, ISoundNoiseGate, ISoundStageAlternativeProcessing, IPrint, IConfigurationVariables, IPowerManagement, ISimulation, IEngineSpeedRate2, IEngineSpeedRate3, IConsumption1, ISoundSpeedStep, IFunctionKeyEventTrigger1, IFunctionKeyEventTrigger2, IControlTheoryXP5_1, IEquipments, ITrainBusMapping
{
	/// <summary>
	/// Runs as one async pass: choose a wrapper, wait, copy the settings, then hook the events.
	/// Nothing is returned. The result is the object placed in decoderInternal and the state
	/// written onto it, and the returned Task completes only after every step below.
	/// </summary>
	private async Task InitDecoder()
	{
		// IsInitDecoder stays true for the whole pass, including the awaited model lookup and the
		// half-second delay. Only the last statement clears it, so code that reads it can tell the
		// wrapper is still being filled.
		IsInitDecoder = true;
		// Clearing the field first lets the null test after the model scan detect that no list
		// entry matched. Without it, a wrapper from an earlier run would survive a scan that found
		// nothing.
		decoderInternal = null;
		// Two decoder types skip the model list and build their wrapper directly, so they never
		// reach the DefaultDecoder fallback.
		if (DecoderType == eDecoderModel.Soldera56126)
		{
			// The connector count in the project's file picks the wrapper. More than four
			// connectors, say six, gives the 56124 wrapper with false as the last argument. Four
			// or fewer gives the 46212 wrapper with true. Both wrap the same 56124 model class, so
			// only the wrapper type and that flag differ.
			if (File.Connectors.Count > 4)
			{
				decoderInternal = new SolderaFunctionDecoder56124(new BrilaTor.Models.Decoders.DecoderModels.SolderaFunctionDecoder56124(new Locomotive(new VirtualCommandStation(), "3"), null, false));
			}
			else
			{
				decoderInternal = new SolderaFunctionDecoder46212(new BrilaTor.Models.Decoders.DecoderModels.SolderaFunctionDecoder56124(new Locomotive(new VirtualCommandStation(), "3"), null, true));
			}
		}
		else if (DecoderType == eDecoderModel.SolderaSoundModul_4_1)
		{
			// The sound module is built with the SolderaSoundModul power-device value passed to
			// its model constructor.
			decoderInternal = new SolderaSoundModul4_1(new BrilaTor.Models.Decoders.DecoderModels.SolderaSoundModul4_1(new Locomotive(new VirtualCommandStation(), "3"), eDrateViaProgrammerSusiPowerDevice.SolderaSoundModul));
		}
		else
		{
			// The awaited list is scanned in its own order, and each successful branch ends with
			// break, so the first entry that fits wins and later entries are never examined. If
			// the list is empty or nothing fits, decoderInternal stays null and the fallback after
			// the loop applies.
			foreach (DecoderModel d in await DecoderModel.GetDecoderModels())
			{
				// Entries whose Manufacturer string differs from this fixed value are skipped
				// before any plug test.
				if (!d.Manufacturer.Equals("A2000000"))
				{
					continue;
				}
				// Three plug kinds share one block. Two tests pick XP5_1 entries with a fixed
				// socket string, split by sound feature. The third matches one of three fixed
				// model strings.
				if (ConnectorPlug == eConnectorPlug.COMMON_MOTOTOLA_NMRA_DCC || ConnectorPlug == eConnectorPlug.Special || ConnectorPlug == eConnectorPlug.G_PCB)
				{
					// XP5_1S and XP5_1 build the same wrapper type. XP5_1S needs an entry with
					// HasFeatureSolderaSound and XP5_1 needs one without it, so the chosen model
					// entry carries the difference.
					if (DecoderType == eDecoderModel.SolderaXP5_1S && d.Class.Equals("XP5_1") && d.Socket.Equals("36511") && d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoderXP5_1G(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1G(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType == eDecoderModel.SolderaXP5_1 && d.Class.Equals("XP5_1") && d.Socket.Equals("36511") && !d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoderXP5_1G(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1G(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					// This test does not look at DecoderType. Each entry runs all three tests in
					// turn, so whichever fitting entry comes first in the list decides the
					// wrapper.
					if (d.Model.Equals("240C3229") || d.Model.Equals("25170A29") || d.Model.Equals("25180A29"))
					{
						// The last argument is true only when DecoderType is Soldera4_1S. For
						// example, Soldera4_1 with the same entry gives false.
						decoderInternal = new DrateViaDecoder4_1G(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1_G(new Locomotive(new VirtualCommandStation(), "3"), d, null, DecoderType == eDecoderModel.Soldera4_1S));
						break;
					}
					// An entry that fails all three tests moves on here. The continue also keeps
					// it out of the plug blocks below, which test other plug values.
					continue;
				}
				// For the 651 socket only DecoderType is tested, with no Class or sound-feature
				// check as on the other sockets. The first 651 entry from the manufacturer is
				// therefore taken for either 4_1 type.
				if (ConnectorPlug == eConnectorPlug.NMRA_NEM651 && d.Socket.Equals("651"))
				{
					if (DecoderType == eDecoderModel.Soldera4_1S)
					{
						// Soldera4_1S gets the sound wrapper from any 651 entry, whether or not
						// that entry reports the sound feature.
						decoderInternal = new DrateViaDecoder4_1Sound(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					// Any DecoderType other than the two 4_1 types finds nothing on this socket
					// and skips every 651 entry. It then ends in the DefaultDecoder fallback,
					// because no other block accepts this plug.
					if (DecoderType != eDecoderModel.Soldera4_1)
					{
						continue;
					}
					decoderInternal = new DrateViaDecoder4_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1(new Locomotive(new VirtualCommandStation(), "3"), d));
					break;
				}
				// The 652 block, and the PluX and Next18 blocks after it, test four cases in the
				// same order. XP5_1S needs Class XP5_1 with sound, and XP5_1 needs XP5_1 without
				// sound. 4_1S needs a Class starting with IntelliDrive2 with sound, and 4_1 needs
				// IntelliDrive2 without sound.
				if (ConnectorPlug == eConnectorPlug.NMRA_NEM652 && d.Socket.Equals("652"))
				{
					if (DecoderType == eDecoderModel.SolderaXP5_1S && d.Class.Equals("XP5_1") && d.HasFeatureSolderaSound)
					{
						// On these sockets the XP5_1 types get the DrateViaDecoderXP5_1 wrapper,
						// while the shared block above uses DrateViaDecoderXP5_1G.
						decoderInternal = new DrateViaDecoderXP5_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType == eDecoderModel.SolderaXP5_1 && d.Class.Equals("XP5_1") && !d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoderXP5_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					// StartsWith lets any Class beginning with IntelliDrive2 match, so several
					// class variants qualify and the first one in list order is used.
					if (DecoderType == eDecoderModel.Soldera4_1S && d.Class.StartsWith("IntelliDrive2") && d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoder4_1Sound(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					// This is the inverse of the plain 4_1 match: a DrateVia_4_1 type with an
					// IntelliDrive2 class and no sound flag. Anything else moves on to the next
					// entry.
					if (DecoderType != eDecoderModel.Soldera4_1 || !d.Class.StartsWith("IntelliDrive2") || d.HasFeatureSolderaSound)
					{
						continue;
					}
					// The plain 4_1 wrapper is reached only when the negated test above was false
					// for this entry.
					decoderInternal = new DrateViaDecoder4_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1(new Locomotive(new VirtualCommandStation(), "3"), d));
					break;
				}
				// PluX12 repeats the 652 rules with its own socket string, and only entries with
				// that socket are examined.
				if (ConnectorPlug == eConnectorPlug.NMRA_PluX12 && d.Socket.Equals("65812"))
				{
					if (DecoderType == eDecoderModel.SolderaXP5_1S && d.Class.Equals("XP5_1") && d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoderXP5_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType == eDecoderModel.SolderaXP5_1 && d.Class.Equals("XP5_1") && !d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoderXP5_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType == eDecoderModel.Soldera4_1S && d.Class.StartsWith("IntelliDrive2") && d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoder4_1Sound(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType != eDecoderModel.Soldera4_1 || !d.Class.StartsWith("IntelliDrive2") || d.HasFeatureSolderaSound)
					{
						continue;
					}
					decoderInternal = new DrateViaDecoder4_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1(new Locomotive(new VirtualCommandStation(), "3"), d));
					break;
				}
				// PluX16 uses the same four-case order with its own socket string. An entry that
				// passes none of the cases hits continue.
				if (ConnectorPlug == eConnectorPlug.NMRA_PluX16 && d.Socket.Equals("65816"))
				{
					if (DecoderType == eDecoderModel.SolderaXP5_1S && d.Class.Equals("XP5_1") && d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoderXP5_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType == eDecoderModel.SolderaXP5_1 && d.Class.Equals("XP5_1") && !d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoderXP5_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType == eDecoderModel.Soldera4_1S && d.Class.StartsWith("IntelliDrive2") && d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoder4_1Sound(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType != eDecoderModel.Soldera4_1 || !d.Class.StartsWith("IntelliDrive2") || d.HasFeatureSolderaSound)
					{
						continue;
					}
					decoderInternal = new DrateViaDecoder4_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1(new Locomotive(new VirtualCommandStation(), "3"), d));
					break;
				}
				// PluX22 follows the same pattern. Each plug block needs both its plug and its
				// socket, so an entry whose socket belongs to another plug is skipped by every
				// block and the loop moves on.
				if (ConnectorPlug == eConnectorPlug.NMRA_PluX22 && d.Socket.Equals("65822"))
				{
					if (DecoderType == eDecoderModel.SolderaXP5_1S && d.Class.Equals("XP5_1") && d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoderXP5_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType == eDecoderModel.SolderaXP5_1 && d.Class.Equals("XP5_1") && !d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoderXP5_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType == eDecoderModel.Soldera4_1S && d.Class.StartsWith("IntelliDrive2") && d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoder4_1Sound(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType != eDecoderModel.Soldera4_1 || !d.Class.StartsWith("IntelliDrive2") || d.HasFeatureSolderaSound)
					{
						continue;
					}
					decoderInternal = new DrateViaDecoder4_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1(new Locomotive(new VirtualCommandStation(), "3"), d));
					break;
				}
				// Both Next18 plug kinds accept either of two socket strings. A project on one of
				// them can therefore match an entry carrying the other socket.
				if (ConnectorPlug == eConnectorPlug.NMRA_Next18 || ConnectorPlug == eConnectorPlug.NMRA_Next18S)
				{
					// An entry needs at least one of the two sockets, and the test rejects it only
					// when both differ.
					if (!d.Socket.Equals("662") && !d.Socket.Equals("6621"))
					{
						continue;
					}
					if (DecoderType == eDecoderModel.SolderaXP5_1S && d.Class.Equals("XP5_1") && d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoderXP5_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType == eDecoderModel.SolderaXP5_1 && d.Class.Equals("XP5_1") && !d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoderXP5_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoderXP5_1(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					if (DecoderType == eDecoderModel.Soldera4_1S && d.Class.StartsWith("IntelliDrive2") && d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoder4_1Sound(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1Sound(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
					// Here the fourth case is written as a positive test. If it fails, the block
					// ends and the loop reaches its next entry without an explicit continue.
					if (DecoderType == eDecoderModel.Soldera4_1 && d.Class.StartsWith("IntelliDrive2") && !d.HasFeatureSolderaSound)
					{
						decoderInternal = new DrateViaDecoder4_1(new BrilaTor.Models.Decoders.DecoderModels.DrateViaDecoder4_1(new Locomotive(new VirtualCommandStation(), "3"), d));
						break;
					}
				}
			}
			// Reached after a full scan with no match, including an empty model list. The
			// DefaultDecoder wraps an UnknowDecoder, so the copying below still has an object to
			// work on.
			if (decoderInternal == null)
			{
				decoderInternal = new DefaultDecoder(new UnknowDecoder(new Locomotive(new VirtualCommandStation(), "3")));
			}
		}
		// The pass pauses for 500 ms after the wrapper exists and before any setting is copied.
		// Callers awaiting the task therefore wait at least this long.
		await Task.Delay(500);
		// From here every group follows one rule: it is copied only when DecoderInternal
		// implements the group's interface. Otherwise the group is skipped and the decoder keeps
		// its own values. Article number and version come first.
		if (DecoderInternal is IProjectInformation)
		{
			(DecoderInternal as IProjectInformation).SolderaArticleNumber = SolderaArticleNumber;
			(DecoderInternal as IProjectInformation).SolderaArticleVersion = SolderaArticleVersion;
		}
		// The serial is written only when the project holds one. GetValueOrDefault cannot fall
		// back to the default here, because HasValue was checked.
		if (DecoderSerial.HasValue)
		{
			DecoderInternal.Decoder.SetSerial(DecoderSerial.GetValueOrDefault());
		}
		// The three current-type flags are copied as they stand, with no check between them.
		if (DecoderInternal is IDirectCurrent)
		{
			((IDirectCurrent)DecoderInternal).IsAlternatingCurrentEnabled = IsAlternatingCurrentEnabled;
			((IDirectCurrent)DecoderInternal).IsDirectCurrentAutomaticSwitchEnabled = IsDirectCurrentAutomaticSwitchEnabled;
			((IDirectCurrent)DecoderInternal).IsDirectCurrentEnabled = IsDirectCurrentEnabled;
		}
		// DCC values are copied as stored. Short and long addresses are both written whatever
		// HasLongDccAddress says, and no range check is made here.
		if (DecoderInternal is IDcc)
		{
			((IDcc)DecoderInternal).IsDccEnabled = IsDccEnabled;
			((IDcc)DecoderInternal).HasLongDccAddress = HasLongDccAddress;
			((IDcc)DecoderInternal).ShortDccAddress = ShortDccAddress;
			((IDcc)DecoderInternal).LongDccAddress = LongDccAddress;
			((IDcc)DecoderInternal).ConsistAddress = ConsistAddress;
			((IDcc)DecoderInternal).IsConsistDirectionToggled = IsConsistDirectionToggled;
			((IDcc)DecoderInternal).ProgramingLock = ProgramingLock;
			((IDcc)DecoderInternal).IsSpeedSteps28Enabled = IsSpeedSteps28Enabled;
			((IDcc)DecoderInternal).DccAckPulseLength = DccAckPulseLength;
			((IDcc)DecoderInternal).UseDccProgAddress3 = UseDccProgAddress3;
			((IDcc)DecoderInternal).DccAcceptProgramingCommandWithoutRepeat = DccAcceptProgramingCommandWithoutRepeat;
		}
		// The two command-station compatibility flags are copied only to wrappers that support
		// them.
		if (DecoderInternal is IDccCommandStationImprovments)
		{
			((IDccCommandStationImprovments)DecoderInternal).NceAcceptDcc28StopAtDcc128Mode = NceAcceptDcc28StopAtDcc128Mode;
			((IDccCommandStationImprovments)DecoderInternal).NceDccLegacyCommandRegistrymodeAndPagedMode = NceDccLegacyCommandRegistrymodeAndPagedMode;
		}
		// IsRailcomEnabled is set to true for every wrapper that supports RailCom and is not taken
		// from the project. The channel flags, speed factor, name, type and icon are copied from
		// the project.
		if (DecoderInternal is IRailcom)
		{
			((IRailcom)DecoderInternal).IsRailcomEnabled = true;
			((IRailcom)DecoderInternal).RailComLocomotiveName = RailComLocomotiveName;
			((IRailcom)DecoderInternal).RailComLocomotiveType = RailComLocomotiveType;
			((IRailcom)DecoderInternal).RailComLocomotiveIcon = RailComLocomotiveIcon;
			((IRailcom)DecoderInternal).IsRailcomChannel1Enabled = IsRailcomChannel1Enabled;
			((IRailcom)DecoderInternal).IsRailcomChannel1AutoOffEnabled = IsRailcomChannel1AutoOffEnabled;
			((IRailcom)DecoderInternal).IsRailcomChannel2Enabled = IsRailcomChannel2Enabled;
			((IRailcom)DecoderInternal).IsRailcomPlusEnabled = IsRailcomPlusEnabled;
			((IRailcom)DecoderInternal).RailcomRealSpeedFactor = RailcomRealSpeedFactor;
		}
		// Motorola addresses two to four are copied together with their enable flags, and each
		// pair is independent of the others.
		if (DecoderInternal is IMM)
		{
			((IMM)DecoderInternal).IsMotorolaEnabled = IsMotorolaEnabled;
			((IMM)DecoderInternal).MotorolaAddress2 = MotorolaAddress2;
			((IMM)DecoderInternal).IsMotorolaAddress2Enabled = IsMotorolaAddress2Enabled;
			((IMM)DecoderInternal).MotorolaAddress3 = MotorolaAddress3;
			((IMM)DecoderInternal).IsMotorolaAddress3Enabled = IsMotorolaAddress3Enabled;
			((IMM)DecoderInternal).MotorolaAddress4 = MotorolaAddress4;
			((IMM)DecoderInternal).IsMotorolaAddress4Enabled = IsMotorolaAddress4Enabled;
		}
		// Radio carries only an enable flag, and so does Selectrix below.
		if (DecoderInternal is IRadio)
		{
			((IRadio)DecoderInternal).IsRadioEnabled = IsRadioEnabled;
		}
		if (DecoderInternal is ISelectrix)
		{
			((ISelectrix)DecoderInternal).IsSelectrixEnabled = IsSelectrixEnabled;
		}
		// The mfx enable flag, name and icon are copied together.
		if (DecoderInternal is IMfx)
		{
			((IMfx)DecoderInternal).IsMfxEnabled = IsMfxEnabled;
			((IMfx)DecoderInternal).MfxLocomotiveName = MfxLocomotiveName;
			((IMfx)DecoderInternal).MfxLocomotiveIcon = MfxLocomotiveIcon;
		}
		// Engine voltages, rates, adjustments, trims and the direction-change wait are copied in
		// one block. The 28-entry speed table follows, written one value at a time from SpeedStep1
		// to SpeedStep28 without checking that the values rise.
		if (DecoderInternal is IEngineBase)
		{
			((IEngineBase)DecoderInternal).IsEngineDirectionToggled = IsEngineDirectionToggled;
			((IEngineBase)DecoderInternal).EngineVoltageMinimum = EngineVoltageMinimum;
			((IEngineBase)DecoderInternal).EngineVoltageMedium = EngineVoltageMedium;
			((IEngineBase)DecoderInternal).EngineVoltageMaximum = EngineVoltageMaximum;
			((IEngineBase)DecoderInternal).EngineVoltageMaximumAlternativeForward = EngineVoltageMaximumAlternativeForward;
			((IEngineBase)DecoderInternal).EngineVoltageMaximumAlternativeBackward = EngineVoltageMaximumAlternativeBackward;
			((IEngineBase)DecoderInternal).SpeedRateAcceleration = SpeedRateAcceleration;
			((IEngineBase)DecoderInternal).SpeedRateDeceleration = SpeedRateDeceleration;
			((IEngineBase)DecoderInternal).SpeedAdjustAcceleration = SpeedAdjustAcceleration;
			((IEngineBase)DecoderInternal).SpeedAdjustDeceleration = SpeedAdjustDeceleration;
			((IEngineBase)DecoderInternal).SpeedTrimForward = SpeedTrimForward;
			((IEngineBase)DecoderInternal).SpeedTrimReverse = SpeedTrimReverse;
			((IEngineBase)DecoderInternal).WaitTimeOnDirectionChange = WaitTimeOnDirectionChange;
			((IEngineBase)DecoderInternal).UsedInternalSpeedCharacteristics = UsedInternalSpeedCharacteristics;
			((IEngineBase)DecoderInternal).UseExtendedSpeedCharacteristics = UseExtendedSpeedCharacteristics;
			((IEngineBase)DecoderInternal).SpeedStep1 = SpeedStep1;
			((IEngineBase)DecoderInternal).SpeedStep2 = SpeedStep2;
			((IEngineBase)DecoderInternal).SpeedStep3 = SpeedStep3;
			((IEngineBase)DecoderInternal).SpeedStep4 = SpeedStep4;
			((IEngineBase)DecoderInternal).SpeedStep5 = SpeedStep5;
			((IEngineBase)DecoderInternal).SpeedStep6 = SpeedStep6;
			((IEngineBase)DecoderInternal).SpeedStep7 = SpeedStep7;
			((IEngineBase)DecoderInternal).SpeedStep8 = SpeedStep8;
			((IEngineBase)DecoderInternal).SpeedStep9 = SpeedStep9;
			((IEngineBase)DecoderInternal).SpeedStep10 = SpeedStep10;
			((IEngineBase)DecoderInternal).SpeedStep11 = SpeedStep11;
			((IEngineBase)DecoderInternal).SpeedStep12 = SpeedStep12;
			((IEngineBase)DecoderInternal).SpeedStep13 = SpeedStep13;
			((IEngineBase)DecoderInternal).SpeedStep14 = SpeedStep14;
			((IEngineBase)DecoderInternal).SpeedStep15 = SpeedStep15;
			((IEngineBase)DecoderInternal).SpeedStep16 = SpeedStep16;
			((IEngineBase)DecoderInternal).SpeedStep17 = SpeedStep17;
			((IEngineBase)DecoderInternal).SpeedStep18 = SpeedStep18;
			((IEngineBase)DecoderInternal).SpeedStep19 = SpeedStep19;
			((IEngineBase)DecoderInternal).SpeedStep20 = SpeedStep20;
			((IEngineBase)DecoderInternal).SpeedStep21 = SpeedStep21;
			((IEngineBase)DecoderInternal).SpeedStep22 = SpeedStep22;
			((IEngineBase)DecoderInternal).SpeedStep23 = SpeedStep23;
			((IEngineBase)DecoderInternal).SpeedStep24 = SpeedStep24;
			((IEngineBase)DecoderInternal).SpeedStep25 = SpeedStep25;
			((IEngineBase)DecoderInternal).SpeedStep26 = SpeedStep26;
			((IEngineBase)DecoderInternal).SpeedStep27 = SpeedStep27;
			((IEngineBase)DecoderInternal).SpeedStep28 = SpeedStep28;
		}
		// Four analog-mode flags are copied one to one.
		if (DecoderInternal is IAnalog)
		{
			((IAnalog)DecoderInternal).IsDirectCurrentIsEngineControlUnitEnabled = IsDirectCurrentIsEngineControlUnitEnabled;
			((IAnalog)DecoderInternal).DirectCurrentUsePID = DirectCurrentUsePID;
			((IAnalog)DecoderInternal).DirectCurrentUseSX = DirectCurrentUseSX;
			((IAnalog)DecoderInternal).UseDirectCurrentIsEngineControlUnitDynamicRepeatRate = UseDirectCurrentIsEngineControlUnitDynamicRepeatRate;
		}
		// DC voltage thresholds, hysteresis and maximum speed are copied as stored, without
		// comparing minimum against maximum.
		if (DecoderInternal is IEngineDirectCurrent)
		{
			((IEngineDirectCurrent)DecoderInternal).UseMotorControlTheoryAnalogNoSpeedCheck = UseMotorControlTheoryAnalogNoSpeedCheck;
			((IEngineDirectCurrent)DecoderInternal).DirectCurrentDirectVoltageSpeedAdjust = DirectCurrentDirectVoltageSpeedAdjust;
			((IEngineDirectCurrent)DecoderInternal).UseMotorControlTheoryAnalogMaxSpeedCheck = UseMotorControlTheoryAnalogMaxSpeedCheck;
			((IEngineDirectCurrent)DecoderInternal).UseMotorControlTheoryAnalogMaxSpeedCheckVoltage = UseMotorControlTheoryAnalogMaxSpeedCheckVoltage;
			((IEngineDirectCurrent)DecoderInternal).DirectCurrentMinimumVoltage = DirectCurrentMinimumVoltage;
			((IEngineDirectCurrent)DecoderInternal).DirectCurrentMinimumVoltageSound = DirectCurrentMinimumVoltageSound;
			((IEngineDirectCurrent)DecoderInternal).DirectCurrentMaximumVoltage = DirectCurrentMaximumVoltage;
			((IEngineDirectCurrent)DecoderInternal).DirectCurrentHysterese = DirectCurrentHysterese;
			((IEngineDirectCurrent)DecoderInternal).DirectCurrentMaximumSpeed = DirectCurrentMaximumSpeed;
		}
		// The second and third rate pairs each have their own interface. A wrapper without them
		// skips these blocks and keeps only the first pair from the engine block.
		if (DecoderInternal is IEngineSpeedRate2)
		{
			((IEngineSpeedRate2)DecoderInternal).SpeedRateAcceleration2 = SpeedRateAcceleration2;
			((IEngineSpeedRate2)DecoderInternal).SpeedRateDeceleration2 = SpeedRateDeceleration2;
		}
		if (DecoderInternal is IEngineSpeedRate3)
		{
			((IEngineSpeedRate3)DecoderInternal).SpeedRateAcceleration3 = SpeedRateAcceleration3;
			((IEngineSpeedRate3)DecoderInternal).SpeedRateDeceleration3 = SpeedRateDeceleration3;
		}
		// Emergency brake deceleration is a single value in its own interface.
		if (DecoderInternal is IEmergencyBrakeDeceleration)
		{
			((IEmergencyBrakeDeceleration)DecoderInternal).EmergencyBrakeDeceleration = EmergencyBrakeDeceleration;
		}
		// All fourteen ABC values are copied together, including the separate left and right
		// polarity flags for normal and slow speed.
		if (DecoderInternal is IABC)
		{
			((IABC)DecoderInternal).IsAbcEnabled = IsAbcEnabled;
			((IABC)DecoderInternal).IsAbcLeftTrackPositiv = IsAbcLeftTrackPositiv;
			((IABC)DecoderInternal).IsAbcRightTrackPositiv = IsAbcRightTrackPositiv;
			((IABC)DecoderInternal).IsAbcBrakeControlInDirectionEnabled = IsAbcBrakeControlInDirectionEnabled;
			((IABC)DecoderInternal).AbcBrakeVoltageDifference = AbcBrakeVoltageDifference;
			((IABC)DecoderInternal).AbcBrakeSpeed = AbcBrakeSpeed;
			((IABC)DecoderInternal).AbcUseAbv = AbcUseAbv;
			((IABC)DecoderInternal).AbcWaitTimeOnDirectionChange = AbcWaitTimeOnDirectionChange;
			((IABC)DecoderInternal).IsAbcShuttleTrainControlEnabled = IsAbcShuttleTrainControlEnabled;
			((IABC)DecoderInternal).IsAbcDriveSlowAtStopTrack = IsAbcDriveSlowAtStopTrack;
			((IABC)DecoderInternal).IsAbcSlowSpeedLeftTrackPositiv = IsAbcSlowSpeedLeftTrackPositiv;
			((IABC)DecoderInternal).IsAbcSlowSpeedRightTrackPositiv = IsAbcSlowSpeedRightTrackPositiv;
			((IABC)DecoderInternal).IsAbcDisabledInDirectionOfTravel = IsAbcDisabledInDirectionOfTravel;
			((IABC)DecoderInternal).IsAbcDisabledAgainstDirectionOfTravel = IsAbcDisabledAgainstDirectionOfTravel;
		}
		// DC brake and HLU brake each have their own interface, so a decoder can receive one
		// without the other.
		if (DecoderInternal is IDC)
		{
			((IDC)DecoderInternal).IsDcBrakeEnabled = IsDcBrakeEnabled;
			((IDC)DecoderInternal).IsDcBrakeInDirection = IsDcBrakeInDirection;
			((IDC)DecoderInternal).IsDcBrakeContrariwiseDirection = IsDcBrakeContrariwiseDirection;
		}
		if (DecoderInternal is IHLU)
		{
			((IHLU)DecoderInternal).IsHluBrakeEnabled = IsHluBrakeEnabled;
		}
		// For constant braking distance, the activating triggers, threshold, the four distances
		// and the test function key are copied as one block.
		if (DecoderInternal is IConstantBrakingDistance)
		{
			((IConstantBrakingDistance)DecoderInternal).IsConstantBrakingDistanceEnabled = IsConstantBrakingDistanceEnabled;
			((IConstantBrakingDistance)DecoderInternal).IsConstantBrakingDistanceActivatingSpeed0 = IsConstantBrakingDistanceActivatingSpeed0;
			((IConstantBrakingDistance)DecoderInternal).IsConstantBrakingDistanceActivatingAbc = IsConstantBrakingDistanceActivatingAbc;
			((IConstantBrakingDistance)DecoderInternal).IsConstantBrakingDistanceActivatingDc = IsConstantBrakingDistanceActivatingDc;
			((IConstantBrakingDistance)DecoderInternal).IsConstantBrakingDistanceActivatingDcc = IsConstantBrakingDistanceActivatingDcc;
			((IConstantBrakingDistance)DecoderInternal).IsConstantBrakingDistanceActivatingDccAddress = IsConstantBrakingDistanceActivatingDccAddress;
			((IConstantBrakingDistance)DecoderInternal).ConstantBrakingDistanceSpeedThreshold = ConstantBrakingDistanceSpeedThreshold;
			((IConstantBrakingDistance)DecoderInternal).ConstantBrakingDistanceStoppingDistance = ConstantBrakingDistanceStoppingDistance;
			((IConstantBrakingDistance)DecoderInternal).ConstantBrakingDistanceAlternativeStoppingDistance = ConstantBrakingDistanceAlternativeStoppingDistance;
			((IConstantBrakingDistance)DecoderInternal).ConstantBrakingDistanceSlowSpeedDistance = ConstantBrakingDistanceSlowSpeedDistance;
			((IConstantBrakingDistance)DecoderInternal).ConstantBrakingDistanceMaxSpeedDistance = ConstantBrakingDistanceMaxSpeedDistance;
			((IConstantBrakingDistance)DecoderInternal).ConstantBrakingDistanceTestFunctionKey = ConstantBrakingDistanceTestFunctionKey;
		}
		// Shunting values are copied as a block: enable flag, speed and the four push and pull
		// times.
		if (DecoderInternal is IShuntingTango)
		{
			((IShuntingTango)DecoderInternal).IsShuntingTangoEnabled = IsShuntingTangoEnabled;
			((IShuntingTango)DecoderInternal).ShuntingTangoSpeed = ShuntingTangoSpeed;
			((IShuntingTango)DecoderInternal).ShuntingTangoTimePush = ShuntingTangoTimePush;
			((IShuntingTango)DecoderInternal).ShuntingTangoTimePull = ShuntingTangoTimePull;
			((IShuntingTango)DecoderInternal).ShuntingTangoTimePullConnect = ShuntingTangoTimePullConnect;
			((IShuntingTango)DecoderInternal).ShuntingTangoTimePullDisconnect = ShuntingTangoTimePullDisconnect;
		}
		// Coupling timing, PWM and holding current are copied together with the interchange flag
		// and the repeat count.
		if (DecoderInternal is ICoupling)
		{
			((ICoupling)DecoderInternal).IsCouplingInterchanged = IsCouplingInterchanged;
			((ICoupling)DecoderInternal).CouplingRepeat = CouplingRepeat;
			((ICoupling)DecoderInternal).CouplingTimeActivating = CouplingTimeActivating;
			((ICoupling)DecoderInternal).CouplingTimeHolding = CouplingTimeHolding;
			((ICoupling)DecoderInternal).CouplingTimeBreak = CouplingTimeBreak;
			((ICoupling)DecoderInternal).CouplingPwmHolding = CouplingPwmHolding;
			((ICoupling)DecoderInternal).CouplingCurrentHolding = CouplingCurrentHolding;
			((ICoupling)DecoderInternal).CouplingPwmActivating = CouplingPwmActivating;
		}
		// Energy-saving lamp and fade effects each carry two timing values.
		if (DecoderInternal is IEnergySavingLamp)
		{
			((IEnergySavingLamp)DecoderInternal).EnergySavingLampEffectBrightness = EnergySavingLampEffectBrightness;
			((IEnergySavingLamp)DecoderInternal).EnergySavingLampEffectOnTime = EnergySavingLampEffectOnTime;
		}
		if (DecoderInternal is IFade)
		{
			((IFade)DecoderInternal).FadeEffectTime = FadeEffectTime;
			((IFade)DecoderInternal).FadeEffectOutTime = FadeEffectOutTime;
		}
		// Each blink generator has its own interface, so a wrapper that implements only some of
		// them gets only those on and off pairs.
		if (DecoderInternal is IBlinkGenerator1)
		{
			((IBlinkGenerator1)DecoderInternal).BlinkGenerator1OnTime = BlinkGenerator1OnTime;
			((IBlinkGenerator1)DecoderInternal).BlinkGenerator1OffTime = BlinkGenerator1OffTime;
		}
		if (DecoderInternal is IBlinkGenerator2)
		{
			((IBlinkGenerator2)DecoderInternal).BlinkGenerator2OnTime = BlinkGenerator2OnTime;
			((IBlinkGenerator2)DecoderInternal).BlinkGenerator2OffTime = BlinkGenerator2OffTime;
		}
		if (DecoderInternal is IBlinkGenerator3)
		{
			((IBlinkGenerator3)DecoderInternal).BlinkGenerator3OnTime = BlinkGenerator3OnTime;
			((IBlinkGenerator3)DecoderInternal).BlinkGenerator3OffTime = BlinkGenerator3OffTime;
		}
		if (DecoderInternal is IBlinkGenerator4)
		{
			((IBlinkGenerator4)DecoderInternal).BlinkGenerator4OnTime = BlinkGenerator4OnTime;
			((IBlinkGenerator4)DecoderInternal).BlinkGenerator4OffTime = BlinkGenerator4OffTime;
		}
		// The auto-off effect gets its time and speed.
		if (DecoderInternal is IAutoOff)
		{
			((IAutoOff)DecoderInternal).AutoOffEffectTime = AutoOffEffectTime;
			((IAutoOff)DecoderInternal).AutoOffEffectSpeed = AutoOffEffectSpeed;
		}
		// Firebox flicker gets its rhythm, brightness and maximum-brightness flag.
		if (DecoderInternal is IFireboxesFlicker)
		{
			((IFireboxesFlicker)DecoderInternal).FireboxesFlickerRhythm = FireboxesFlickerRhythm;
			((IFireboxesFlicker)DecoderInternal).FireboxesFlickerBrightness = FireboxesFlickerBrightness;
			((IFireboxesFlicker)DecoderInternal).IsFireboxesFlickerMaxBrightness = IsFireboxesFlickerMaxBrightness;
		}
		if (DecoderInternal is INeonLight)
		{
			((INeonLight)DecoderInternal).NeonLightFlashTime = NeonLightFlashTime;
			((INeonLight)DecoderInternal).NeonLightFlashCount = NeonLightFlashCount;
		}
		// ISusi here is the project's alias from the using directives, not the library type of the
		// same name. The SUSI timing values, the nine function-group send flags and the four
		// evaluate-state flags are copied whenever it is implemented.
		if (DecoderInternal is ISusi)
		{
			((ISusi)DecoderInternal).SusiProtocolDelayPackets = SusiProtocolDelayPackets;
			((ISusi)DecoderInternal).SusiProtocolDelayTransmission = SusiProtocolDelayTransmission;
			((ISusi)DecoderInternal).SusiProtocolTimeoutResponse = SusiProtocolTimeoutResponse;
			((ISusi)DecoderInternal).SusiProtocolClockSpeed = SusiProtocolClockSpeed;
			((ISusi)DecoderInternal).IsSusiProtocolSendSpeedTarget = IsSusiProtocolSendSpeedTarget;
			((ISusi)DecoderInternal).IsSusiProtocolSendSpeedActual = IsSusiProtocolSendSpeedActual;
			((ISusi)DecoderInternal).IsSusiProtocolSendLoad = IsSusiProtocolSendLoad;
			((ISusi)DecoderInternal).IsSusiProtocolSendFunctionGroup1 = IsSusiProtocolSendFunctionGroup1;
			((ISusi)DecoderInternal).IsSusiProtocolSendFunctionGroup2 = IsSusiProtocolSendFunctionGroup2;
			((ISusi)DecoderInternal).IsSusiProtocolSendFunctionGroup3 = IsSusiProtocolSendFunctionGroup3;
			((ISusi)DecoderInternal).IsSusiProtocolSendFunctionGroup4 = IsSusiProtocolSendFunctionGroup4;
			((ISusi)DecoderInternal).IsSusiProtocolSendFunctionGroup5 = IsSusiProtocolSendFunctionGroup5;
			((ISusi)DecoderInternal).IsSusiProtocolSendFunctionGroup6 = IsSusiProtocolSendFunctionGroup6;
			((ISusi)DecoderInternal).IsSusiProtocolSendFunctionGroup7 = IsSusiProtocolSendFunctionGroup7;
			((ISusi)DecoderInternal).IsSusiProtocolSendFunctionGroup8 = IsSusiProtocolSendFunctionGroup8;
			((ISusi)DecoderInternal).IsSusiProtocolSendFunctionGroup9 = IsSusiProtocolSendFunctionGroup9;
			((ISusi)DecoderInternal).IsSusiEvaluateStateWait = IsSusiEvaluateStateWait;
			((ISusi)DecoderInternal).IsSusiEvaluateStateSlow = IsSusiEvaluateStateSlow;
			((ISusi)DecoderInternal).IsSusiEvaluateStateHold = IsSusiEvaluateStateHold;
			((ISusi)DecoderInternal).IsSusiEvaluateStateStop = IsSusiEvaluateStateStop;
			((ISusi)DecoderInternal).SusiStopFunctionImplementation = SusiStopFunctionImplementation;
			((ISusi)DecoderInternal).SusiStateReadInterval = SusiStateReadInterval;
		}
		// The base control values apply to every wrapper with IBaseControlTheory. The
		// XP5_1-specific block that follows adds motor type, limits and damping.
		if (DecoderInternal is IBaseControlTheory)
		{
			((IBaseControlTheory)DecoderInternal).IsControlTheoryEnabled = IsControlTheoryEnabled;
			((IBaseControlTheory)DecoderInternal).ControlTheoryOffset = ControlTheoryOffset;
			((IBaseControlTheory)DecoderInternal).ControlTheoryMeasurementGapEMF = ControlTheoryMeasurementGapEMF;
			((IBaseControlTheory)DecoderInternal).KickPulse = KickPulse;
		}
		if (DecoderInternal is IControlTheoryXP5_1)
		{
			((IControlTheoryXP5_1)DecoderInternal).ControlTheoryMotorType = ControlTheoryMotorType;
			((IControlTheoryXP5_1)DecoderInternal).IsControlTheoryControlPackageWidth = IsControlTheoryControlPackageWidth;
			((IControlTheoryXP5_1)DecoderInternal).IsControlTheoryKPeriod = IsControlTheoryKPeriod;
			((IControlTheoryXP5_1)DecoderInternal).IsControlTheoryIsMinMaxAdaptivEnabled = IsControlTheoryIsMinMaxAdaptivEnabled;
			((IControlTheoryXP5_1)DecoderInternal).ControlTheoryMeasurementOffsetMotorBEMF = ControlTheoryMeasurementOffsetMotorBEMF;
			((IControlTheoryXP5_1)DecoderInternal).ControlTheoryMinimumPwmPacketLength = ControlTheoryMinimumPwmPacketLength;
			((IControlTheoryXP5_1)DecoderInternal).ControlTheoryProportionalRisingLimitDigital = ControlTheoryProportionalRisingLimitDigital;
			((IControlTheoryXP5_1)DecoderInternal).ControlTheoryProportionalRisingLimitAnalog = ControlTheoryProportionalRisingLimitAnalog;
			((IControlTheoryXP5_1)DecoderInternal).ControlTheoryProportionalFallingLimitDigital = ControlTheoryProportionalFallingLimitDigital;
			((IControlTheoryXP5_1)DecoderInternal).ControlTheoryProportionalFallingLimitAnalog = ControlTheoryProportionalFallingLimitAnalog;
			((IControlTheoryXP5_1)DecoderInternal).ControlTheoryOffsetFastPushDown = ControlTheoryOffsetFastPushDown;
			((IControlTheoryXP5_1)DecoderInternal).ControlTheoryDampingWhenSlipping = ControlTheoryDampingWhenSlipping;
			((IControlTheoryXP5_1)DecoderInternal).IsControlTheoryDisableMotor = IsControlTheoryDisableMotor;
		}
		// The dynamic period's enable flags, duration and speed range are copied as stored.
		if (DecoderInternal is IDynamicPeriode)
		{
			((IDynamicPeriode)DecoderInternal).IsControlTheoryDynamicPeriodeEnabled = IsControlTheoryDynamicPeriodeEnabled;
			((IDynamicPeriode)DecoderInternal).ControlTheoryDynamicPeriodeDuration = ControlTheoryDynamicPeriodeDuration;
			((IDynamicPeriode)DecoderInternal).IsControlTheoryDynamicPeriodeSpeedDependentEnabled = IsControlTheoryDynamicPeriodeSpeedDependentEnabled;
			((IDynamicPeriode)DecoderInternal).ControlTheoryDynamicPeriodeMinimumSpeed = ControlTheoryDynamicPeriodeMinimumSpeed;
			((IDynamicPeriode)DecoderInternal).ControlTheoryDynamicPeriodeMaximumSpeed = ControlTheoryDynamicPeriodeMaximumSpeed;
			((IDynamicPeriode)DecoderInternal).ControlTheoryDynamicPeriodeMaximumDuration = ControlTheoryDynamicPeriodeMaximumDuration;
		}
		// The SX and PID control constants come from their own interfaces. Their enable flags are
		// copied independently, with no check that only one is on.
		if (DecoderInternal is ISX)
		{
			((ISX)DecoderInternal).IsControlTheorySXEnabled = IsControlTheorySXEnabled;
			((ISX)DecoderInternal).ControlTheorySXConstantMinus = ControlTheorySXConstantMinus;
			((ISX)DecoderInternal).ControlTheorySXConstantPlus = ControlTheorySXConstantPlus;
		}
		if (DecoderInternal is IPID)
		{
			((IPID)DecoderInternal).IsControlTheoryPIDEnabled = IsControlTheoryPIDEnabled;
			((IPID)DecoderInternal).ControlTheoryPIDConstantP = ControlTheoryPIDConstantP;
			((IPID)DecoderInternal).ControlTheoryPIDConstantI = ControlTheoryPIDConstantI;
			((IPID)DecoderInternal).ControlTheoryPIDConstantD = ControlTheoryPIDConstantD;
		}
		// Lissy carries an enable flag and a category.
		if (DecoderInternal is ILissy)
		{
			((ILissy)DecoderInternal).IsLissyEnabled = IsLissyEnabled;
			((ILissy)DecoderInternal).LissyCategory = LissyCategory;
		}
		// Each power-management value is written only when the wrapper reports that capability
		// through its Has flag. A missing capability leaves the decoder's value as it is, even
		// when the project holds one.
		if (DecoderInternal is IPowerManagement)
		{
			if (((IPowerManagement)DecoderInternal).HasPowerLostSpeedRecover)
			{
				((IPowerManagement)DecoderInternal).IsPowerLostSpeedRecoverEnabled = IsPowerLostSpeedRecoverEnabled;
			}
			if (((IPowerManagement)DecoderInternal).HasPowerLostFunctionStateRecover)
			{
				((IPowerManagement)DecoderInternal).IsPowerLostFunctionStateRecoverEnabled = IsPowerLostFunctionStateRecoverEnabled;
			}
			if (((IPowerManagement)DecoderInternal).HasPowerLostDataTimeout)
			{
				((IPowerManagement)DecoderInternal).PowerLostDataTimeout = PowerLostDataTimeout;
			}
			if (((IPowerManagement)DecoderInternal).HasPowerLostBatteryTimeout)
			{
				((IPowerManagement)DecoderInternal).PowerLostBatteryTimeout = PowerLostBatteryTimeout;
			}
			if (((IPowerManagement)DecoderInternal).HasPowerBatteryChargingOffset)
			{
				((IPowerManagement)DecoderInternal).PowerBatteryChargingOffset = PowerBatteryChargingOffset;
			}
			if (((IPowerManagement)DecoderInternal).HasPowerBatteryChargingEnabled)
			{
				((IPowerManagement)DecoderInternal).IsPowerBatteryChargingEnabled = IsPowerBatteryChargingEnabled;
			}
			if (((IPowerManagement)DecoderInternal).HasPowerBatteryFastChargingEnabled)
			{
				((IPowerManagement)DecoderInternal).IsPowerBatteryFastChargingEnabled = IsPowerBatteryFastChargingEnabled;
			}
		}
		// Pitch, randomizer, trigger and volume each copy a minimum and maximum or an offset and
		// gain pair, without comparing the two.
		if (DecoderInternal is ISoundPitch)
		{
			((ISoundPitch)DecoderInternal).SoundPitchMinimum = SoundPitchMinimum;
			((ISoundPitch)DecoderInternal).SoundPitchMaximum = SoundPitchMaximum;
		}
		if (DecoderInternal is ISoundRandomizer)
		{
			((ISoundRandomizer)DecoderInternal).SoundRandomizerMinimum = SoundRandomizerMinimum;
			((ISoundRandomizer)DecoderInternal).SoundRandomizerMaximum = SoundRandomizerMaximum;
		}
		if (DecoderInternal is ISoundTrigger)
		{
			((ISoundTrigger)DecoderInternal).SoundTriggerOffset = SoundTriggerOffset;
			((ISoundTrigger)DecoderInternal).SoundTriggerGain = SoundTriggerGain;
		}
		if (DecoderInternal is ISoundVolume)
		{
			((ISoundVolume)DecoderInternal).SoundVolumeMinimum = SoundVolumeMinimum;
			((ISoundVolume)DecoderInternal).SoundVolumeMaximum = SoundVolumeMaximum;
		}
		// The eight alternative-processing stages are copied one by one.
		if (DecoderInternal is ISoundStageAlternativeProcessing)
		{
			((ISoundStageAlternativeProcessing)DecoderInternal).SoundStageAlternativeProcessing1 = SoundStageAlternativeProcessing1;
			((ISoundStageAlternativeProcessing)DecoderInternal).SoundStageAlternativeProcessing2 = SoundStageAlternativeProcessing2;
			((ISoundStageAlternativeProcessing)DecoderInternal).SoundStageAlternativeProcessing3 = SoundStageAlternativeProcessing3;
			((ISoundStageAlternativeProcessing)DecoderInternal).SoundStageAlternativeProcessing4 = SoundStageAlternativeProcessing4;
			((ISoundStageAlternativeProcessing)DecoderInternal).SoundStageAlternativeProcessing5 = SoundStageAlternativeProcessing5;
			((ISoundStageAlternativeProcessing)DecoderInternal).SoundStageAlternativeProcessing6 = SoundStageAlternativeProcessing6;
			((ISoundStageAlternativeProcessing)DecoderInternal).SoundStageAlternativeProcessing7 = SoundStageAlternativeProcessing7;
			((ISoundStageAlternativeProcessing)DecoderInternal).SoundStageAlternativeProcessing8 = SoundStageAlternativeProcessing8;
		}
		// Each connector option below needs two agreeing flags, the project's Can flag and the
		// wrapper's. If either is false, the decoder keeps its current option.
		if (DecoderInternal is IConnectors)
		{
			if (CanInterchangeFrontRearLights && (DecoderInternal as IConnectors).CanInterchangeFrontRearLights)
			{
				(DecoderInternal as IConnectors).AreFrontRearLightsInterchanged = AreFrontRearLightsInterchanged;
			}
			if (CanUseHighPwmFrequency && (DecoderInternal as IConnectors).CanUseHighPwmFrequency)
			{
				(DecoderInternal as IConnectors).UseHighPwmFrequency = UseHighPwmFrequency;
			}
			if (CanUseSusiConnectorsAsLogicInputs && (DecoderInternal as IConnectors).CanUseSusiConnectorsAsLogicInputs)
			{
				(DecoderInternal as IConnectors).UseSusiConnectorsAsLogicInputs = UseSusiConnectorsAsLogicInputs;
			}
			// Records whether SUSI pins were set as logic outputs from the project value. It stays
			// false on the special-model path below.
			bool susiUsedAsLogicOutputs = false;
			if (CanUseSusiConnectorsAsLogicOutputs && (DecoderInternal as IConnectors).CanUseSusiConnectorsAsLogicOutputs)
			{
				// For the one model string compared here, SUSI logic outputs are forced on
				// regardless of the project setting, and the local flag stays false. Example: that
				// model with a project value of false still gets true, and because
				// susiUsedAsLogicOutputs stays false, the servo option below can still be written.
				if (decoderInternal.Decoder.Model.Model.Equals("2E281429"))
				{
					(DecoderInternal as IConnectors).UseSusiConnectorsAsLogicOutputs = true;
				}
				else
				{
					susiUsedAsLogicOutputs = UseSusiConnectorsAsLogicOutputs;
					(DecoderInternal as IConnectors).UseSusiConnectorsAsLogicOutputs = UseSusiConnectorsAsLogicOutputs;
				}
			}
			// SUSI servos are written only when SUSI was not just switched to logic outputs from
			// the project. Example: another model with project outputs true gets true above and
			// skips servos. With project outputs false, servos are written if both Can flags allow
			// it.
			if (!susiUsedAsLogicOutputs && CanUseSusiConnectorsAsServos && (DecoderInternal as IConnectors).CanUseSusiConnectorsAsServos)
			{
				(DecoderInternal as IConnectors).UseSusiConnectorsAsServos = UseSusiConnectorsAsServos;
			}
			(DecoderInternal as IConnectors).SmokeUnitCalibrationWheelTrigger = SmokeUnitCalibrationWheelTrigger;
			// The decoder's connectors are fetched once, and each project connector is then
			// matched against them by Name. A project connector with no counterpart changes
			// nothing, and a decoder connector with no counterpart keeps its values. The inner
			// loop has no break, so every decoder connector sharing that Name receives the values.
			IConnector[] connectors = (DecoderInternal as IConnectors).GetConnectors();
			foreach (EquipmentsConnector connector in GetConnectors())
			{
				for (int i = 0; i < connectors.Length; i++)
				{
					if (connectors[i].Name != connector.Name)
					{
						continue;
					}
					// The description is copied for every name match, before the connector type is
					// decided.
					connectors[i].Description = connector.Description;
					// The type is settled by the first pair where the decoder offers a type and
					// the project uses it, tested in the order coupling, motor, servo, steam. If
					// none fits, the connector is marked as light. Example: a project servo on a
					// connector without servo support becomes a light connector.
					if (connectors[i].HasConnectorTypeCoupling && connector.IsConnectorTypeCoupling)
					{
						connectors[i].IsConnectorTypeCoupling = true;
						// For the XP5_1 wrapper, a coupling on AUX4 or AUX5 rewrites the
						// LightEffect of the project's own connector object. The LightEffect copy
						// further down then carries the new effect, and the project keeps it
						// afterwards.
						if (DecoderInternal is DrateViaDecoderXP5_1)
						{
							if (connectors[i].Name == eConnectorPhysical.AUX4)
							{
								connector.LightEffect = eConnectorEffect.DirectionMapping;
							}
							else if (connectors[i].Name == eConnectorPhysical.AUX5)
							{
								connector.LightEffect = eConnectorEffect.BlinkGeneratorExtended;
							}
						}
					}
					else if (connectors[i].HasConnectorTypeMotor && connector.IsConnectorTypeMotor)
					{
						connectors[i].IsConnectorTypeMotor = true;
					}
					else if (connectors[i].HasConnectorTypeServo && connector.IsConnectorTypeServo)
					{
						connectors[i].IsConnectorTypeServo = true;
					}
					else if (connectors[i].HasConnectorTypeSteam && connector.IsConnectorTypeSteam)
					{
						connectors[i].IsConnectorTypeSteam = true;
						// For the XP5_1 wrapper, the project connector's steam flags are adjusted
						// before the steam fields are copied below. SteamPwmDrive clears
						// IsSteamActivityRegulated. Any other effect sets IsSteamPwmBasedOnLoad to
						// the comparison, which is false in that branch.
						if (DecoderInternal is DrateViaDecoderXP5_1)
						{
							if (connector.LightEffect == eConnectorEffect.SteamPwmDrive)
							{
								connector.IsSteamActivityRegulated = false;
							}
							else
							{
								connector.IsSteamPwmBasedOnLoad = connector.LightEffect == eConnectorEffect.SteamPwmDrive;
							}
						}
					}
					else
					{
						connectors[i].IsConnectorTypeLight = true;
					}
					// From here, each optional field is copied only when the decoder connector
					// reports it through its Has flag. Unsupported fields are left alone.
					if (connectors[i].HasDim1)
					{
						connectors[i].Dim1 = connector.Dim1;
					}
					if (connectors[i].HasDim2)
					{
						connectors[i].Dim2 = connector.Dim2;
					}
					if (connectors[i].HasTurnOnEffect)
					{
						connectors[i].TurnOnEffect = connector.TurnOnEffect;
					}
					if (connectors[i].HasTurnOnEffect2)
					{
						connectors[i].TurnOnEffect2 = connector.TurnOnEffect2;
					}
					if (connectors[i].HasLightEffect)
					{
						connectors[i].LightEffect = connector.LightEffect;
					}
					if (connectors[i].HasLightEffect2)
					{
						connectors[i].LightEffect2 = connector.LightEffect2;
					}
					// A second chain in the same order copies the type-specific fields. It repeats
					// the tests rather than reusing the result above, and motor and light
					// connectors get no extra fields.
					if (connectors[i].HasConnectorTypeCoupling && connector.IsConnectorTypeCoupling)
					{
						if (connectors[i].HasCouplingPwmActivating)
						{
							connectors[i].CouplingPwmActivating = connector.CouplingPwmActivating;
						}
					}
					else if (connectors[i].HasConnectorTypeSteam && connector.IsConnectorTypeSteam)
					{
						// A steam connector takes up to twelve values, each guarded by its own Has
						// flag. Apart from the regulation and load-based flags, they form two sets
						// of activating PWM, load, load threshold, drive and speed threshold.
						if (connectors[i].HasSteamActivityRegulated)
						{
							connectors[i].IsSteamActivityRegulated = connector.IsSteamActivityRegulated;
						}
						if (connectors[i].HasSteamPwmActivating)
						{
							connectors[i].SteamPwmActivating = connector.SteamPwmActivating;
						}
						if (connectors[i].HasSteamPwmLoad)
						{
							connectors[i].SteamPwmLoad = connector.SteamPwmLoad;
						}
						if (connectors[i].HasSteamPwmBasedOnLoad)
						{
							connectors[i].IsSteamPwmBasedOnLoad = connector.IsSteamPwmBasedOnLoad;
						}
						if (connectors[i].HasSteamLoadThreshold)
						{
							connectors[i].SteamLoadThreshold = connector.SteamLoadThreshold;
						}
						if (connectors[i].HasSteamPwmDrive)
						{
							connectors[i].SteamPwmDrive = connector.SteamPwmDrive;
						}
						if (connectors[i].HasSteamSpeedThreshold)
						{
							connectors[i].SteamSpeedThreshold = connector.SteamSpeedThreshold;
						}
						if (connectors[i].HasSteamPwmActivating2)
						{
							connectors[i].SteamPwmActivating2 = connector.SteamPwmActivating2;
						}
						if (connectors[i].HasSteamPwmLoad2)
						{
							connectors[i].SteamPwmLoad2 = connector.SteamPwmLoad2;
						}
						if (connectors[i].HasSteamLoadThreshold2)
						{
							connectors[i].SteamLoadThreshold2 = connector.SteamLoadThreshold2;
						}
						if (connectors[i].HasSteamPwmDrive2)
						{
							connectors[i].SteamPwmDrive2 = connector.SteamPwmDrive2;
						}
						if (connectors[i].HasSteamSpeedThreshold2)
						{
							connectors[i].SteamSpeedThreshold2 = connector.SteamSpeedThreshold2;
						}
					}
					else if (connectors[i].HasConnectorTypeServo && connector.IsConnectorTypeServo)
					{
						// A servo connector takes positions A and B and its speed, each only when
						// supported.
						if (connectors[i].HasServoPositionA)
						{
							connectors[i].ServoPositionA = connector.ServoPositionA;
						}
						if (connectors[i].HasServoPositionB)
						{
							connectors[i].ServoPositionB = connector.ServoPositionB;
						}
						if (connectors[i].HasServoSpeed)
						{
							connectors[i].ServoSpeed = connector.ServoSpeed;
						}
					}
					// Each auto-off group is copied whole when supported: enable flag, direction,
					// the three speed-dependent flags, re-on and time.
					if (connectors[i].HasAutoOff)
					{
						connectors[i].IsAutoOffTimeEnabled = connector.IsAutoOffTimeEnabled;
						connectors[i].AutoOffTimeDirectional = connector.AutoOffTimeDirectional;
						connectors[i].AutoOffTimeSpeedDependentStopEnabled = connector.AutoOffTimeSpeedDependentStopEnabled;
						connectors[i].AutoOffTimeSpeedDependentSlowEnabled = connector.AutoOffTimeSpeedDependentSlowEnabled;
						connectors[i].AutoOffTimeSpeedDependentFastEnabled = connector.AutoOffTimeSpeedDependentFastEnabled;
						connectors[i].AutoOffTimeReOn = connector.AutoOffTimeReOn;
						connectors[i].AutoOffTime = connector.AutoOffTime;
					}
					if (connectors[i].HasAutoOff2)
					{
						connectors[i].IsAutoOff2TimeEnabled = connector.IsAutoOff2TimeEnabled;
						connectors[i].AutoOff2TimeDirectional = connector.AutoOff2TimeDirectional;
						connectors[i].AutoOff2TimeSpeedDependentStopEnabled = connector.AutoOff2TimeSpeedDependentStopEnabled;
						connectors[i].AutoOff2TimeSpeedDependentSlowEnabled = connector.AutoOff2TimeSpeedDependentSlowEnabled;
						connectors[i].AutoOff2TimeSpeedDependentFastEnabled = connector.AutoOff2TimeSpeedDependentFastEnabled;
						connectors[i].AutoOff2TimeReOn = connector.AutoOff2TimeReOn;
						connectors[i].AutoOff2Time = connector.AutoOff2Time;
					}
					// These three values are written for every matched connector with no
					// capability check.
					connectors[i].EnabledAtDirectCurrent = connector.EnabledAtDirectCurrent;
					connectors[i].ExtendedBlinkGeneratorIndex = connector.ExtendedBlinkGeneratorIndex;
					connectors[i].ExtendedBlinkGenerator2Index = connector.ExtendedBlinkGenerator2Index;
					// This XP5_1 block runs after the general copy, so its values override those
					// set above for the same connector.
					if (DecoderInternal is DrateViaDecoderXP5_1)
					{
						// A coupling on AUX4 gets DirectionMapping and on AUX5 gets
						// BlinkGeneratorExtended, this time on the decoder connector itself. This
						// matches the project-side rewrite done earlier.
						if (connectors[i].HasConnectorTypeCoupling && connector.IsConnectorTypeCoupling)
						{
							connectors[i].IsConnectorTypeCoupling = true;
							if (connectors[i].Name == eConnectorPhysical.AUX4)
							{
								connectors[i].LightEffect = eConnectorEffect.DirectionMapping;
							}
							else if (connectors[i].Name == eConnectorPhysical.AUX5)
							{
								connectors[i].LightEffect = eConnectorEffect.BlinkGeneratorExtended;
							}
						}
						else if (connectors[i].HasConnectorTypeSteam && connector.IsConnectorTypeSteam)
						{
							connectors[i].IsConnectorTypeSteam = true;
							// The project's LightEffect picks the steam mode. SteamPwmConstant
							// turns activity regulation off, SteamPwmDrive makes the PWM follow
							// load, and every other effect makes it follow drive and speed.
							if (connector.LightEffect == eConnectorEffect.SteamPwmConstant)
							{
								connectors[i].IsSteamActivityRegulated = false;
							}
							else if (connector.LightEffect == eConnectorEffect.SteamPwmDrive)
							{
								connectors[i].IsSteamPwmBasedOnLoad = true;
								// DecoderParameterA1 and A2 replace the values copied above only
								// when they are greater than zero. Example: effect SteamPwmDrive
								// with A1 = 0 and A2 = 40 keeps the SteamPwmLoad copied earlier
								// and sets SteamLoadThreshold to 40.
								if (connector.DecoderParameterA1 > 0)
								{
									connectors[i].SteamPwmLoad = connector.DecoderParameterA1;
								}
								if (connector.DecoderParameterA2 > 0)
								{
									connectors[i].SteamLoadThreshold = connector.DecoderParameterA2;
								}
							}
							else
							{
								// In drive mode, A1 feeds SteamPwmDrive and A2 feeds
								// SteamSpeedThreshold, with the same greater-than-zero rule.
								connectors[i].IsSteamPwmBasedOnLoad = false;
								if (connector.DecoderParameterA1 > 0)
								{
									connectors[i].SteamPwmDrive = connector.DecoderParameterA1;
								}
								if (connector.DecoderParameterA2 > 0)
								{
									connectors[i].SteamSpeedThreshold = connector.DecoderParameterA2;
								}
							}
						}
					}
				}
			}
		}
		// The extended blink generators share one speed value.
		if (DecoderInternal is IExtendedBlinkGenerators)
		{
			((IExtendedBlinkGenerators)DecoderInternal).BlinkGeneratorSpeed = BlinkGeneratorSpeed;
		}
		// The smoke unit's times, load threshold, both PWM modes and its connector are copied
		// together.
		if (DecoderInternal is ISmokeUnit)
		{
			((ISmokeUnit)DecoderInternal).SmokeUnitWaitingTime = SmokeUnitWaitingTime;
			((ISmokeUnit)DecoderInternal).SmokeUnitStartingTime = SmokeUnitStartingTime;
			((ISmokeUnit)DecoderInternal).SmokeUnitLoadThreshold = SmokeUnitLoadThreshold;
			((ISmokeUnit)DecoderInternal).SmokeUnitPwmDrivingMode = SmokeUnitPwmDrivingMode;
			((ISmokeUnit)DecoderInternal).SmokeUnitPwmIdleMode = SmokeUnitPwmIdleMode;
			((ISmokeUnit)DecoderInternal).SmokeUnitConnector = SmokeUnitConnector;
		}
		// Intellimatic needs both the interface and HasIntellimatic before its enable flag is
		// written.
		if (DecoderInternal is IIntellimatic && (DecoderInternal as IIntellimatic).HasIntellimatic)
		{
			(DecoderInternal as IIntellimatic).IsIntellimaticEnabled = IsIntellimaticEnabled;
		}
		// Each project function key is requested from the wrapper by number through
		// AddFunctionKey. When that returns null, the key is skipped.
		if (DecoderInternal is IFunctionKeys)
		{
			foreach (ProjectFileFunctionKey functionKey in GetFunctionKeys())
			{
				IFunctionKey decoderFunctionKey = (DecoderInternal as IFunctionKeys).AddFunctionKey(functionKey.Number);
				if (decoderFunctionKey != null)
				{
					decoderFunctionKey.Name = functionKey.Name;
					// The DC enable flag is written only where the decoder key allows it, while
					// the two consist flags are always written.
					if (decoderFunctionKey.CanEnabledAtDirectCurrent)
					{
						decoderFunctionKey.EnabledAtDirectCurrent = functionKey.EnabledAtDirectCurrent;
					}
					decoderFunctionKey.IsControlledByConsistAddress = functionKey.IsControlledByConsistAddress;
					decoderFunctionKey.IsControlledByConsistAddressBackwards = functionKey.IsControlledByConsistAddressBackwards;
					// The RailCom and mfx extras each need both the interface and the Has flag.
					// IsFunctionMoment is written by both blocks from the same project value, so
					// the result is the same whichever blocks run.
					if (decoderFunctionKey is IRailcomFunction && (decoderFunctionKey as IRailcomFunction).HasRailcomFunction)
					{
						(decoderFunctionKey as IRailcomFunction).FunctionRailComType = functionKey.FunctionRailComType;
						(decoderFunctionKey as IRailcomFunction).IsFunctionInverse = functionKey.IsFunctionInverse;
						(decoderFunctionKey as IRailcomFunction).IsFunctionMoment = functionKey.IsFunctionMoment;
						(decoderFunctionKey as IRailcomFunction).FunctionRailComIcon = functionKey.FunctionRailComIcon;
					}
					if (decoderFunctionKey is IMfxFunction && (decoderFunctionKey as IMfxFunction).HasMfxFunction)
					{
						(decoderFunctionKey as IMfxFunction).FunctionMfxIcon = functionKey.FunctionMfxIcon;
						(decoderFunctionKey as IMfxFunction).IsFunctionMoment = functionKey.IsFunctionMoment;
					}
				}
			}
		}
		// Sound settings need the wrapper to implement ISounds and its underlying Decoder to be an
		// ISoundDecoder. A wrapper that meets only one of the two gets no sound settings, sound
		// files or slots.
		if (DecoderInternal is ISounds && decoderInternal.Decoder is ISoundDecoder)
		{
			((ISounds)DecoderInternal).VolumeDefault = VolumeDefault;
			((ISounds)DecoderInternal).MaxVolumeDefault = MaxVolumeDefault;
			((ISounds)DecoderInternal).VolumeMute = VolumeMute;
			((ISounds)DecoderInternal).IsSoundSettingDriveLockEnabled = IsSoundSettingDriveLockEnabled;
			((ISounds)DecoderInternal).IsSoundSettingDriveStopEnabled = IsSoundSettingDriveStopEnabled;
			((ISounds)DecoderInternal).IsSoundSettingDriveHoldEnabled = IsSoundSettingDriveHoldEnabled;
			((ISounds)DecoderInternal).IsSoundSettingDriveSlowEnabled = IsSoundSettingDriveSlowEnabled;
			((ISounds)DecoderInternal).IsSoundSettingDriveLockAnalogEnabled = IsSoundSettingDriveLockAnalogEnabled;
			((ISounds)DecoderInternal).IsSoundSettingCouplingEnabled = IsSoundSettingCouplingEnabled;
			((ISounds)DecoderInternal).IsSoundSettingUseWheelSensor = IsSoundSettingUseWheelSensor;
			((ISounds)DecoderInternal).SoundSettingsCountGears = SoundSettingsCountGears;
			((ISounds)DecoderInternal).SoundSettingsCountCylinders = SoundSettingsCountCylinders;
			// Sound files are added by Id, and the returned object then receives the project's
			// name and data.
			foreach (ISoundfile soundfile in GetSoundfiles())
			{
				ISoundfile decoderSoundfile = (DecoderInternal as ISounds).AddSoundfile(soundfile.Id);
				decoderSoundfile.Name = soundfile.Name;
				decoderSoundfile.Data = soundfile.Data;
			}
			// Every sound slot of the project's file is converted with ToSoundslot against the
			// sound decoder and added, in the order the dictionary yields its keys.
			foreach (byte key in File.Soundslots.Keys)
			{
				(decoderInternal.Decoder as ISoundDecoder).AddSoundslot(File.Soundslots[key].ToSoundslot(decoderInternal.Decoder as ISoundDecoder));
			}
		}
		// Mappings also require IFunctionKeys, because every mapping stores function key objects
		// obtained from the wrapper.
		if (DecoderInternal is IFunctionMappings && DecoderInternal is IFunctionKeys)
		{
			// The 56124 and 46212 decoders have a fixed set of mappings. Rather than rebuild them,
			// each project mapping with at least one key and exactly one output is matched to an
			// existing mapping by its output.
			if (DecoderInternal is SolderaFunctionDecoder56124 || DecoderInternal is SolderaFunctionDecoder46212)
			{
				// The decoder mappings are read once and edited in place. Nothing is added or
				// removed, so a project mapping with no matching output is ignored.
				IFunctionMapping[] functionMappings = (DecoderInternal as IFunctionMappings).GetFunctionMappings();
				foreach (Mapping mapping in File.Mappings)
				{
					// Skips mappings with no key, and mappings whose physical plus logical output
					// count is not exactly one. For example, one physical and one logical output
					// gives two, so that mapping is skipped.
					if (mapping.Ons.Count == 0 || mapping.OutsPhysical.Count + mapping.OutsLogical.Count != 1)
					{
						continue;
					}
					for (int j = 0; j < functionMappings.Length; j++)
					{
						bool isMatch = false;
						// The output comparison is an else-if chain, and only the first branch
						// whose null and count test holds makes a comparison. Example: a decoder
						// mapping with physical outputs and a project mapping with one physical
						// output compares only those first entries, even if the logical lists
						// would also agree.
						if (functionMappings[j].OutsPhysical != null && mapping.OutsPhysical.Count == 1)
						{
							if (functionMappings[j].OutsPhysical[0] == mapping.OutsPhysical[0])
							{
								isMatch = true;
							}
						}
						else if (functionMappings[j].OutsPhysical != null && mapping.OutsLogical.Count == 1)
						{
							if (functionMappings[j].OutsPhysical[0] == mapping.OutsLogical[0])
							{
								isMatch = true;
							}
						}
						else if (functionMappings[j].OutsLogical != null && mapping.OutsPhysical.Count == 1)
						{
							if (functionMappings[j].OutsLogical[0] == mapping.OutsPhysical[0])
							{
								isMatch = true;
							}
						}
						else if (functionMappings[j].OutsLogical != null && mapping.OutsLogical.Count == 1 && functionMappings[j].OutsLogical[0] == mapping.OutsLogical[0])
						{
							isMatch = true;
						}
						if (!isMatch)
						{
							continue;
						}
						// A decoder mapping with exactly one key has it replaced. One with no key
						// or several keys gets the new key appended.
						if (functionMappings[j].Ons.Count == 1)
						{
							functionMappings[j].Ons.RemoveAt(0);
						}
						// Only the project mapping's first key is used. The 56124 cast yields null
						// on the 46212 wrapper, so ?? falls back to the 46212 lookup, and the
						// guard above makes sure one of the two applies.
						functionMappings[j].Ons.Add((DecoderInternal as SolderaFunctionDecoder56124)?.GetFunctionKey(mapping.Ons[0]) ?? (DecoderInternal as SolderaFunctionDecoder46212).GetFunctionKey(mapping.Ons[0]));
						// Direction is copied only where the mapping supports it. A project value
						// of null clears the direction, true gives Forward and false gives
						// Backward.
						if (functionMappings[j].HasDirection)
						{
							bool? direction = mapping.Direction;
							if (direction.HasValue)
							{
								IFunctionMapping functionMapping = functionMappings[j];
								direction = mapping.Direction;
								functionMapping.Direction = (direction.Value ? eDirections.Forward : eDirections.Backward);
							}
							else
							{
								functionMappings[j].Direction = null;
							}
						}
						// Stops at the first matching decoder mapping, so one project mapping
						// edits at most one decoder mapping.
						break;
					}
				}
			}
			else if ((DecoderInternal as IFunctionMappings).HasFunctionMapping)
			{
				// Complex mapping is switched on whenever the wrapper supports it, before any
				// mapping is added.
				if ((DecoderInternal as IFunctionMappings).IsComplexMappingSupported)
				{
					(DecoderInternal as IFunctionMappings).IsComplexMappingEnabled = true;
				}
				// Every existing decoder mapping is removed first, looping over an array taken
				// before removal. The result therefore holds only mappings built from the project.
				IFunctionMapping[] decoderFunctionMappings = (DecoderInternal as IFunctionMappings).GetFunctionMappings();
				for (int k = 0; k < decoderFunctionMappings.Length; k++)
				{
					(DecoderInternal as IFunctionMappings).RemoveFunctionMapping(decoderFunctionMappings[k]);
				}
				foreach (Mapping projectMapping in File.Mappings)
				{
					// Project mappings without any key are not transferred.
					if (projectMapping.Ons.Count == 0)
					{
						continue;
					}
					// When the wrapper returns no new mapping, this project mapping is dropped and
					// the loop goes on with the next one.
					IFunctionMapping decoderFunctionMapping = (DecoderInternal as IFunctionMappings).AddFunctionMapping();
					if (decoderFunctionMapping == null)
					{
						continue;
					}
					// The mapping name takes the Translation of the project mapping's name.
					decoderFunctionMapping.Name = projectMapping.Name.Translation;
					// The allowed output arrays are read once per mapping. They are used below to
					// place each project output into the decoder's logical list, physical list,
					// both or neither.
					eConnectorName[] possibleOutsPhysical = decoderFunctionMapping.PossibleOutsPhysical;
					eConnectorName[] possibleOutsLogical = decoderFunctionMapping.PossibleOutsLogical;
					// Each key number is turned into a key object through AddFunctionKey, the same
					// call used for the function keys earlier.
					foreach (byte on in projectMapping.Ons)
					{
						decoderFunctionMapping.Ons.Add((DecoderInternal as IFunctionKeys).AddFunctionKey(on));
					}
					// Off keys are copied only when the mapping supports them.
					if (decoderFunctionMapping.HasOffs)
					{
						foreach (byte off in projectMapping.Offs)
						{
							decoderFunctionMapping.Offs.Add((DecoderInternal as IFunctionKeys).AddFunctionKey(off));
						}
					}
					// Here a null project direction leaves the decoder mapping's direction
					// untouched, unlike the fixed-mapping path, which sets it to null.
					if (decoderFunctionMapping.HasDirection)
					{
						bool? direction = projectMapping.Direction;
						if (direction.HasValue)
						{
							decoderFunctionMapping.Direction = (direction.Value ? eDirections.Forward : eDirections.Backward);
						}
					}
					// Driving follows the same rule: only a non-null project value is written.
					if (decoderFunctionMapping.HasDriving)
					{
						bool? driving = projectMapping.Driving;
						if (driving.HasValue)
						{
							decoderFunctionMapping.Driving = driving == true;
						}
					}
					// Project physical outputs are placed only when the decoder mapping has a
					// physical list. Each output is tested against both allowed arrays, so an
					// output allowed in both is added twice, once to each list.
					if (decoderFunctionMapping.OutsPhysical != null)
					{
						foreach (eConnectorName item in projectMapping.OutsPhysical)
						{
							// For the model string compared here, AUX3 is redirected to SUSICLK
							// and AUX4 to SUSIDATA, in line with that model's SUSI pins being
							// forced to logic outputs in the connector block. Example: a project
							// mapping to AUX3 on that model maps SUSICLK wherever it is allowed
							// and never AUX3 itself.
							if (decoderInternal.Decoder.Model.Model.Equals("2E281429") && item == eConnectorPhysical.AUX3)
							{
								// Each redirected pin goes to whichever of the two lists allows
								// it, possibly both.
								if (Array.IndexOf(possibleOutsLogical, eConnectorPhysical.SUSICLK) > -1)
								{
									decoderFunctionMapping.OutsLogical.Add(eConnectorPhysical.SUSICLK);
								}
								if (Array.IndexOf(possibleOutsPhysical, eConnectorPhysical.SUSICLK) > -1)
								{
									decoderFunctionMapping.OutsPhysical.Add(eConnectorPhysical.SUSICLK);
								}
							}
							else if (decoderInternal.Decoder.Model.Model.Equals("2E281429") && item == eConnectorPhysical.AUX4)
							{
								if (Array.IndexOf(possibleOutsLogical, eConnectorPhysical.SUSIDATA) > -1)
								{
									decoderFunctionMapping.OutsLogical.Add(eConnectorPhysical.SUSIDATA);
								}
								if (Array.IndexOf(possibleOutsPhysical, eConnectorPhysical.SUSIDATA) > -1)
								{
									decoderFunctionMapping.OutsPhysical.Add(eConnectorPhysical.SUSIDATA);
								}
							}
							else
							{
								// All other outputs keep their own name and are placed by the same
								// two lookups. An output allowed in neither list is left out
								// without any notice.
								if (Array.IndexOf(possibleOutsLogical, item) > -1)
								{
									decoderFunctionMapping.OutsLogical.Add(item);
								}
								if (Array.IndexOf(possibleOutsPhysical, item) > -1)
								{
									decoderFunctionMapping.OutsPhysical.Add(item);
								}
							}
						}
					}
					// Project logical outputs use the same placement without the model redirect.
					// This block depends on the decoder mapping having a logical list, not a
					// physical one.
					if (decoderFunctionMapping.OutsLogical != null)
					{
						foreach (eConnectorName item in projectMapping.OutsLogical)
						{
							if (Array.IndexOf(possibleOutsLogical, item) > -1)
							{
								decoderFunctionMapping.OutsLogical.Add(item);
							}
							if (Array.IndexOf(possibleOutsPhysical, item) > -1)
							{
								decoderFunctionMapping.OutsPhysical.Add(item);
							}
						}
					}
					// Sound outputs are matched by slot Id against the allowed sound slots, and
					// project ids with no allowed slot are dropped.
					if (decoderFunctionMapping.OutsSound != null)
					{
						ISoundslot[] possibleOutsSound = decoderFunctionMapping.PossibleOutsSound;
						if (possibleOutsSound != null)
						{
							foreach (byte sound in projectMapping.OutsSound)
							{
								// The loop does not stop at the first match, so every allowed slot
								// sharing that Id is added.
								for (int l = 0; l < possibleOutsSound.Length; l++)
								{
									if (possibleOutsSound[l].Id == sound)
									{
										decoderFunctionMapping.OutsSound.Add(possibleOutsSound[l]);
									}
								}
							}
						}
					}
					// The sound flag is copied without a condition, and Truncate runs last, after
					// all lists have been filled.
					decoderFunctionMapping.OutSoundFlag = projectMapping.OutsSoundFlag;
					decoderFunctionMapping.Truncate();
				}
			}
		}
		// Servos 1 to 6 follow one pattern. Positions, speed and the swap flag are always written,
		// and the servo is bound either to a connector or to a function key, as the wrapper's Has
		// flag decides.
		if (DecoderInternal is IServo1)
		{
			((IServo1)DecoderInternal).Servo1PositionA = Servo1PositionA;
			((IServo1)DecoderInternal).Servo1PositionB = Servo1PositionB;
			((IServo1)DecoderInternal).Servo1Speed = Servo1Speed;
			((IServo1)DecoderInternal).IsServo1PositionsSwapped = IsServo1PositionsSwapped;
			if (((IServo1)DecoderInternal).HasServo1MappedToConnector)
			{
				((IServo1)DecoderInternal).Servo1MappedToConnector = Servo1MappedToConnector;
			}
			else
			{
				((IServo1)DecoderInternal).Servo1MappedToFunctionKey = Servo1MappedToFunctionKey;
			}
			((IServo1)DecoderInternal).IsServo1ValueByConnectorStateEnabled = IsServo1ValueByConnectorStateEnabled;
			// When RailCom consumption drives the servo, its own consumption flag and value are
			// written.
			if (IsServo1ValueByRailComConsumptionEnabled)
			{
				((IServo1)DecoderInternal).IsServo1ValueByRailComConsumptionEnabled = IsServo1ValueByRailComConsumptionEnabled;
				((IServo1)DecoderInternal).Servo1ValueByRailComConsumption = Servo1ValueByRailComConsumption;
			}
			// The DCC analog channel source is written only when the project enables it. When it
			// is disabled, the decoder's own flag is not touched, so it is never switched off from
			// here.
			if (IsServo1ValueByDccAnalogChannelEnabled)
			{
				((IServo1)DecoderInternal).IsServo1ValueByDccAnalogChannelEnabled = IsServo1ValueByDccAnalogChannelEnabled;
				((IServo1)DecoderInternal).Servo1ValueByDccAnalogChannel = Servo1ValueByDccAnalogChannel;
			}
		}
		if (DecoderInternal is IServo2)
		{
			((IServo2)DecoderInternal).Servo2PositionA = Servo2PositionA;
			((IServo2)DecoderInternal).Servo2PositionB = Servo2PositionB;
			((IServo2)DecoderInternal).Servo2Speed = Servo2Speed;
			((IServo2)DecoderInternal).IsServo2PositionsSwapped = IsServo2PositionsSwapped;
			// As for servo 1, only one of the connector and function key bindings is written for
			// servo 2, and the other keeps the decoder's value.
			if (((IServo2)DecoderInternal).HasServo2MappedToConnector)
			{
				((IServo2)DecoderInternal).Servo2MappedToConnector = Servo2MappedToConnector;
			}
			else
			{
				((IServo2)DecoderInternal).Servo2MappedToFunctionKey = Servo2MappedToFunctionKey;
			}
			((IServo2)DecoderInternal).IsServo2ValueByConnectorStateEnabled = IsServo2ValueByConnectorStateEnabled;
			if (IsServo2ValueByRailComConsumptionEnabled)
			{
				((IServo2)DecoderInternal).IsServo2ValueByRailComConsumptionEnabled = IsServo2ValueByRailComConsumptionEnabled;
				((IServo2)DecoderInternal).Servo2ValueByRailComConsumption = Servo2ValueByRailComConsumption;
			}
			if (IsServo2ValueByDccAnalogChannelEnabled)
			{
				((IServo2)DecoderInternal).IsServo2ValueByDccAnalogChannelEnabled = IsServo2ValueByDccAnalogChannelEnabled;
				((IServo2)DecoderInternal).Servo2ValueByDccAnalogChannel = Servo2ValueByDccAnalogChannel;
			}
		}
		if (DecoderInternal is IServo3)
		{
			((IServo3)DecoderInternal).Servo3PositionA = Servo3PositionA;
			((IServo3)DecoderInternal).Servo3PositionB = Servo3PositionB;
			((IServo3)DecoderInternal).Servo3Speed = Servo3Speed;
			((IServo3)DecoderInternal).IsServo3PositionsSwapped = IsServo3PositionsSwapped;
			if (((IServo3)DecoderInternal).HasServo3MappedToConnector)
			{
				((IServo3)DecoderInternal).Servo3MappedToConnector = Servo3MappedToConnector;
			}
			else
			{
				((IServo3)DecoderInternal).Servo3MappedToFunctionKey = Servo3MappedToFunctionKey;
			}
			((IServo3)DecoderInternal).IsServo3ValueByConnectorStateEnabled = IsServo3ValueByConnectorStateEnabled;
			if (IsServo3ValueByRailComConsumptionEnabled)
			{
				((IServo3)DecoderInternal).IsServo3ValueByRailComConsumptionEnabled = IsServo3ValueByRailComConsumptionEnabled;
				((IServo3)DecoderInternal).Servo3ValueByRailComConsumption = Servo3ValueByRailComConsumption;
			}
			if (IsServo3ValueByDccAnalogChannelEnabled)
			{
				((IServo3)DecoderInternal).IsServo3ValueByDccAnalogChannelEnabled = IsServo3ValueByDccAnalogChannelEnabled;
				((IServo3)DecoderInternal).Servo3ValueByDccAnalogChannel = Servo3ValueByDccAnalogChannel;
			}
		}
		if (DecoderInternal is IServo4)
		{
			((IServo4)DecoderInternal).Servo4PositionA = Servo4PositionA;
			((IServo4)DecoderInternal).Servo4PositionB = Servo4PositionB;
			((IServo4)DecoderInternal).Servo4Speed = Servo4Speed;
			((IServo4)DecoderInternal).IsServo4PositionsSwapped = IsServo4PositionsSwapped;
			if (((IServo4)DecoderInternal).HasServo4MappedToConnector)
			{
				((IServo4)DecoderInternal).Servo4MappedToConnector = Servo4MappedToConnector;
			}
			else
			{
				((IServo4)DecoderInternal).Servo4MappedToFunctionKey = Servo4MappedToFunctionKey;
			}
			((IServo4)DecoderInternal).IsServo4ValueByConnectorStateEnabled = IsServo4ValueByConnectorStateEnabled;
			if (IsServo4ValueByRailComConsumptionEnabled)
			{
				((IServo4)DecoderInternal).IsServo4ValueByRailComConsumptionEnabled = IsServo4ValueByRailComConsumptionEnabled;
				((IServo4)DecoderInternal).Servo4ValueByRailComConsumption = Servo4ValueByRailComConsumption;
			}
			if (IsServo4ValueByDccAnalogChannelEnabled)
			{
				((IServo4)DecoderInternal).IsServo4ValueByDccAnalogChannelEnabled = IsServo4ValueByDccAnalogChannelEnabled;
				((IServo4)DecoderInternal).Servo4ValueByDccAnalogChannel = Servo4ValueByDccAnalogChannel;
			}
		}
		if (DecoderInternal is IServo5)
		{
			((IServo5)DecoderInternal).Servo5PositionA = Servo5PositionA;
			((IServo5)DecoderInternal).Servo5PositionB = Servo5PositionB;
			((IServo5)DecoderInternal).Servo5Speed = Servo5Speed;
			((IServo5)DecoderInternal).IsServo5PositionsSwapped = IsServo5PositionsSwapped;
			if (((IServo5)DecoderInternal).HasServo5MappedToConnector)
			{
				((IServo5)DecoderInternal).Servo5MappedToConnector = Servo5MappedToConnector;
			}
			else
			{
				((IServo5)DecoderInternal).Servo5MappedToFunctionKey = Servo5MappedToFunctionKey;
			}
			((IServo5)DecoderInternal).IsServo5ValueByConnectorStateEnabled = IsServo5ValueByConnectorStateEnabled;
			if (IsServo5ValueByRailComConsumptionEnabled)
			{
				((IServo5)DecoderInternal).IsServo5ValueByRailComConsumptionEnabled = IsServo5ValueByRailComConsumptionEnabled;
				((IServo5)DecoderInternal).Servo5ValueByRailComConsumption = Servo5ValueByRailComConsumption;
			}
			if (IsServo5ValueByDccAnalogChannelEnabled)
			{
				((IServo5)DecoderInternal).IsServo5ValueByDccAnalogChannelEnabled = IsServo5ValueByDccAnalogChannelEnabled;
				((IServo5)DecoderInternal).Servo5ValueByDccAnalogChannel = Servo5ValueByDccAnalogChannel;
			}
		}
		if (DecoderInternal is IServo6)
		{
			((IServo6)DecoderInternal).Servo6PositionA = Servo6PositionA;
			((IServo6)DecoderInternal).Servo6PositionB = Servo6PositionB;
			((IServo6)DecoderInternal).Servo6Speed = Servo6Speed;
			((IServo6)DecoderInternal).IsServo6PositionsSwapped = IsServo6PositionsSwapped;
			if (((IServo6)DecoderInternal).HasServo6MappedToConnector)
			{
				((IServo6)DecoderInternal).Servo6MappedToConnector = Servo6MappedToConnector;
			}
			else
			{
				((IServo6)DecoderInternal).Servo6MappedToFunctionKey = Servo6MappedToFunctionKey;
			}
			((IServo6)DecoderInternal).IsServo6ValueByConnectorStateEnabled = IsServo6ValueByConnectorStateEnabled;
			if (IsServo6ValueByRailComConsumptionEnabled)
			{
				((IServo6)DecoderInternal).IsServo6ValueByRailComConsumptionEnabled = IsServo6ValueByRailComConsumptionEnabled;
				((IServo6)DecoderInternal).Servo6ValueByRailComConsumption = Servo6ValueByRailComConsumption;
			}
			if (IsServo6ValueByDccAnalogChannelEnabled)
			{
				((IServo6)DecoderInternal).IsServo6ValueByDccAnalogChannelEnabled = IsServo6ValueByDccAnalogChannelEnabled;
				((IServo6)DecoderInternal).Servo6ValueByDccAnalogChannel = Servo6ValueByDccAnalogChannel;
			}
		}
		// Consumption values need HasConsumption1 and then each need their own Has flag.
		if (DecoderInternal is IConsumption1 && ((IConsumption1)DecoderInternal).HasConsumption1)
		{
			if (((IConsumption1)DecoderInternal).HasConsumption1Time)
			{
				((IConsumption1)DecoderInternal).Consumption1Time = Consumption1Time;
			}
			if (((IConsumption1)DecoderInternal).HasConsumption1EmptySpeed)
			{
				((IConsumption1)DecoderInternal).Consumption1EmptySpeed = Consumption1EmptySpeed;
			}
		}
		// Watchdog limits for temperature and both currents are written together when HasWatchdog
		// is true.
		if (DecoderInternal is IWatchdog && ((IWatchdog)DecoderInternal).HasWatchdog)
		{
			((IWatchdog)DecoderInternal).WatchdogTemperature = WatchdogTemperature;
			((IWatchdog)DecoderInternal).WatchdogAuxiliaryCurrent = WatchdogAuxiliaryCurrent;
			((IWatchdog)DecoderInternal).WatchdogEngineCurrent = WatchdogEngineCurrent;
		}
		// The trigger's function key is written whenever the trigger exists, but its enable flag
		// only when the wrapper allows changing it. Trigger 2 works the same way.
		if (DecoderInternal is IFunctionKeyEventTrigger1 && ((IFunctionKeyEventTrigger1)DecoderInternal).HasFunctionKeyEventTrigger1)
		{
			if (((IFunctionKeyEventTrigger1)DecoderInternal).CanFunctionKeyEventTrigger1Enabled)
			{
				((IFunctionKeyEventTrigger1)DecoderInternal).IsFunctionKeyEventTrigger1Enabled = IsFunctionKeyEventTrigger1Enabled;
			}
			((IFunctionKeyEventTrigger1)DecoderInternal).FunctionKeyEventTrigger1FunctionKey = FunctionKeyEventTrigger1FunctionKey;
		}
		if (DecoderInternal is IFunctionKeyEventTrigger2 && ((IFunctionKeyEventTrigger2)DecoderInternal).HasFunctionKeyEventTrigger2)
		{
			if (((IFunctionKeyEventTrigger2)DecoderInternal).CanFunctionKeyEventTrigger2Enabled)
			{
				((IFunctionKeyEventTrigger2)DecoderInternal).IsFunctionKeyEventTrigger2Enabled = IsFunctionKeyEventTrigger2Enabled;
			}
			((IFunctionKeyEventTrigger2)DecoderInternal).FunctionKeyEventTrigger2FunctionKey = FunctionKeyEventTrigger2FunctionKey;
		}
		if (DecoderInternal is ISoundFader)
		{
			((ISoundFader)DecoderInternal).FunctionKeyForSoundFader = FunctionKeyForSoundFader;
		}
		// The volume-control key and its three steps are always written. The potentiometer option
		// is written only when the wrapper supports it.
		if (DecoderInternal is ISoundVolumeControl)
		{
			((ISoundVolumeControl)DecoderInternal).FunctionKeyForVolumeControl = FunctionKeyForVolumeControl;
			((ISoundVolumeControl)DecoderInternal).VolumeControlStep1 = VolumeControlStep1;
			((ISoundVolumeControl)DecoderInternal).VolumeControlStep2 = VolumeControlStep2;
			((ISoundVolumeControl)DecoderInternal).VolumeControlStep3 = VolumeControlStep3;
			if (((ISoundVolumeControl)DecoderInternal).HasVolumeControlByPotentiometer)
			{
				((ISoundVolumeControl)DecoderInternal).IsVolumeControlByPotentiometer = IsVolumeControlByPotentiometer;
			}
		}
		// Load control's zero offsets, hysteresis, sensitivity, peak load and configuration are
		// copied as stored.
		if (DecoderInternal is ILoadControl)
		{
			((ILoadControl)DecoderInternal).IsLoadControlEnabled = IsLoadControlEnabled;
			((ILoadControl)DecoderInternal).LoadControlZeroOffsetSlow = LoadControlZeroOffsetSlow;
			((ILoadControl)DecoderInternal).LoadControlZeroOffsetFast = LoadControlZeroOffsetFast;
			((ILoadControl)DecoderInternal).LoadControlZeroHysteresis = LoadControlZeroHysteresis;
			((ILoadControl)DecoderInternal).LoadControlSensitivityGradient = LoadControlSensitivityGradient;
			((ILoadControl)DecoderInternal).LoadControlPeakLoadThreshold = LoadControlPeakLoadThreshold;
			((ILoadControl)DecoderInternal).LoadControlPeakLoadTime = LoadControlPeakLoadTime;
			((ILoadControl)DecoderInternal).LoadControlConfiguration = LoadControlConfiguration;
		}
		// The noise gate's attack, release and both thresholds, and the ducking's attack and
		// release, are copied without comparing the values with each other.
		if (DecoderInternal is ISoundNoiseGate)
		{
			((ISoundNoiseGate)DecoderInternal).SoundNoiseGateAttack = SoundNoiseGateAttack;
			((ISoundNoiseGate)DecoderInternal).SoundNoiseGateRelease = SoundNoiseGateRelease;
			((ISoundNoiseGate)DecoderInternal).SoundNoiseGateThresholdClose = SoundNoiseGateThresholdClose;
			((ISoundNoiseGate)DecoderInternal).SoundNoiseGateThresholdOpen = SoundNoiseGateThresholdOpen;
		}
		if (DecoderInternal is ISoundDucking)
		{
			((ISoundDucking)DecoderInternal).SoundDuckingAttack = SoundDuckingAttack;
			((ISoundDucking)DecoderInternal).SoundDuckingRelease = SoundDuckingRelease;
		}
		// Forty sound speed steps are copied, plus the curve-squeal and brake-noise values.
		if (DecoderInternal is ISoundSpeedStep)
		{
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep1 = SoundSpeedStep1;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep2 = SoundSpeedStep2;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep3 = SoundSpeedStep3;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep4 = SoundSpeedStep4;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep5 = SoundSpeedStep5;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep6 = SoundSpeedStep6;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep7 = SoundSpeedStep7;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep8 = SoundSpeedStep8;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep9 = SoundSpeedStep9;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep10 = SoundSpeedStep10;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep11 = SoundSpeedStep11;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep12 = SoundSpeedStep12;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep13 = SoundSpeedStep13;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep14 = SoundSpeedStep14;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep15 = SoundSpeedStep15;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep16 = SoundSpeedStep16;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep17 = SoundSpeedStep17;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep18 = SoundSpeedStep18;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep19 = SoundSpeedStep19;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep20 = SoundSpeedStep20;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep21 = SoundSpeedStep21;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep22 = SoundSpeedStep22;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep23 = SoundSpeedStep23;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep24 = SoundSpeedStep24;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep25 = SoundSpeedStep25;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep26 = SoundSpeedStep26;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep27 = SoundSpeedStep27;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep28 = SoundSpeedStep28;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep29 = SoundSpeedStep29;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep30 = SoundSpeedStep30;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep31 = SoundSpeedStep31;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep32 = SoundSpeedStep32;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep33 = SoundSpeedStep33;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep34 = SoundSpeedStep34;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep35 = SoundSpeedStep35;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep36 = SoundSpeedStep36;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep37 = SoundSpeedStep37;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep38 = SoundSpeedStep38;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep39 = SoundSpeedStep39;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedStep40 = SoundSpeedStep40;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedCurveSqueal = SoundSpeedCurveSqueal;
			(DecoderInternal as ISoundSpeedStep).SoundSpeedBrakeNoise = SoundSpeedBrakeNoise;
		}
		// Event forwarding is attached only after all copying, so the assignments above do not
		// reach OnPropertyChanged through this handler. Later changes on the wrapper are raised
		// again with the same property name.
		decoderInternal.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(e.PropertyName);
		};
		if (decoderInternal != null)
		{
			// Store-state changes on the wrapper are passed on to OnStoreChangesStateChanged with
			// the same arguments.
			decoderInternal.StoreChangesStateChanged += delegate(object sender, EventArgs e)
			{
				OnStoreChangesStateChanged(e);
			};
		}
		// The changed-state reset comes after every write above. Moving it earlier would leave the
		// later writes outside the reset.
		if (DecoderInternal is IConfigurationVariables)
		{
			(DecoderInternal as IConfigurationVariables).ResetChangedConfigurationVariablesState();
		}
		// Inverted function keys are transferred only to a BaseDecoder whose LocoProcessor reports
		// HasLocoProcessor.
		if (decoderInternal is BaseDecoder && (decoderInternal as BaseDecoder).LocoProcessor.HasLocoProcessor)
		{
			// The project's list pairs a key with a bool, and an empty list ends this step.
			KeyValuePair<IFunctionKey, bool>[] invertedFunctionKeys = LocoProcessorInvertedFunctionKeys;
			if (invertedFunctionKeys.Length != 0)
			{
				IFunctionKey[] functionKeys2 = (decoderInternal as BaseDecoder).GetFunctionKeys();
				for (int j = 0; j < invertedFunctionKeys.Length; j++)
				{
					// Each project entry is matched by Number to the decoder's own key object,
					// which is stored with the project's bool. The break keeps only the first
					// decoder key with that number, and project entries with no match are dropped.
					for (int k = 0; k < functionKeys2.Length; k++)
					{
						if (functionKeys2[k].Number == invertedFunctionKeys[j].Key.Number)
						{
							(decoderInternal as BaseDecoder).LocoProcessor.InvertedFunctionKeys.Add(new KeyValuePair<IFunctionKey, bool>(functionKeys2[k], invertedFunctionKeys[j].Value));
							break;
						}
					}
				}
			}
		}
		// Cleared only here, after all data is copied and the events are hooked.
		IsInitDecoder = false;
	}
}
