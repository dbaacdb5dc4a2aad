/*
 * Builds a printable summary of the project's decoder setup and exposes the SUSI protocol settings
 * of the project. GeneratePrintDocument copies the project name, article number, locomotive name,
 * address, connectors, function keys, mapped outputs and sound slots into a
 * DecoderInformationDocument. Before it reads the function mappings, it converts simple mappings
 * to complex ones. Each SUSI value property reads its stored value from File.Behavior, using a
 * default when none is stored. Its setter writes File.Behavior first and then passes the value on
 * to DecoderInternal when that decoder implements ISusi. Capability flags, maxima, multipliers and
 * CV arrays come only from an ISusi decoder, with fixed fallbacks otherwise.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using BrilaTor.Files;
using BrilaTor.Extensions;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Sound;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using System.Linq.Expressions;
using PriteDor.Interfaces.Project.Effects;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile : IProject
    {
        /// <summary>
        /// Fills a new document in four passes: header fields, then one entry per connector, then
        /// one entry per function key, then the mapped outputs attached to those function entries,
        /// and finally the sound slots when the project has them. The function pass must run before
        /// the mapping pass, because mappings are matched against document.Functions by number.
        /// </summary>
        private DecoderInformationDocument GeneratePrintDocument()
        {
            var document = new DecoderInformationDocument();

            document.Title = ProjectName;
            document.Project = SolderaArticleNumber;
            document.Name = RailComLocomotiveName;
            // When no address is stored, the document shows address 3.
            document.Address = File.Behavior.Address ?? 3;

            var connectors = this.GetConnectors();
            for (int i = 0; i < connectors.Length; i++)
            {
                var connArticle = new DecoderInformationDocument.DocumentConnector();
                connArticle.Name = connectors[i].Name;
                connArticle.Description = connectors[i].Description;
                document.Connectors.Add(connArticle);
            }

            var functionKeys = this.GetFunctionKeys();
            for (int i = 0; i < functionKeys.Length; i++)
            {
                var funcArticle = new DecoderInformationDocument.DocumentFunction();
                funcArticle.Number = functionKeys[i].Number;
                funcArticle.IsAnalog = functionKeys[i].EnabledAtDirectCurrent;
                funcArticle.Name = functionKeys[i].Name;
                // Only keys that implement IRailcomFunction supply the moment flag, inverse flag
                // and icon path. Other keys keep whatever defaults DocumentFunction has for these
                // fields.
                if (functionKeys[i] is IRailcomFunction)
                {
                    funcArticle.IsMoment = (functionKeys[i] as IRailcomFunction).IsFunctionMoment;
                    funcArticle.IsInverse = (functionKeys[i] as IRailcomFunction).IsFunctionInverse;
                    // The RailCom icon value is cast to byte and resolved with a black colour.
                    funcArticle.IconPath = SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath((byte)(functionKeys[i] as IRailcomFunction).FunctionRailComIcon, true, eIconColor.black);
                }

                document.Functions.Add(funcArticle);
            }
            // Runs the asynchronous conversion to completion and discards its result, so that
            // GetFunctionMappings below returns the converted mappings.
            _ = AsyncHelpers.RunSync(() => ConvertSimpleMappingToComplexMapping());
            var mapping = this.GetFunctionMappings();
            // For each mapping, the last entry in Ons is taken as the owning function, and the
            // earlier entries become KeysOn. For example, Ons numbers [1, 4, 7] attach an output
            // to function 7 with KeysOn [1, 4]. The break after a match attaches a mapping to at
            // most one function. A mapping whose last On number matches no function key is left
            // out of the document.
            for (int i = 0; i < mapping.Length; i++)
            {
                for (int j = 0; j < document.Functions.Count; j++)
                {
                    // A mapping with no On entries has no owning function, so it is skipped for
                    // every function entry.
                    if (mapping[i].Ons.Count == 0)
                    {
                        continue;
                    }
                    if (document.Functions[j].Number == mapping[i].Ons[mapping[i].Ons.Count - 1].Number)
                    {
                        var functionOutputArticle = new DecoderInformationDocument.DocumentFunctionOutput();

                        if (mapping[i].Ons != null)
                        {
                            // The bound stops one short of the end, so the owning function's own
                            // number is not listed among its KeysOn.
                            for (int k = 0; k < mapping[i].Ons.Count - 1; k++)
                            {
                                functionOutputArticle.KeysOn.Add(mapping[i].Ons[k].Number);
                            }
                        }
                        if (mapping[i].Offs != null)
                        {
                            for (int k = 0; k < mapping[i].Offs.Count; k++)
                            {
                                functionOutputArticle.KeysOff.Add(mapping[i].Offs[k].Number);
                            }
                        }
                        // The driving and direction conditions are copied unchanged from the
                        // mapping, whatever its key lists hold.
                        functionOutputArticle.IsDriving = mapping[i].Driving;
                        functionOutputArticle.IsDirection = mapping[i].Direction;
                        if (mapping[i].OutsLogical != null)
                        {
                            for (int k = 0; k < mapping[i].OutsLogical.Count; k++)
                            {
                                functionOutputArticle.Logics.Add(mapping[i].OutsLogical[k]);
                            }
                        }
                        if (mapping[i].OutsPhysical != null)
                        {
                            for (int k = 0; k < mapping[i].OutsPhysical.Count; k++)
                            {
                                functionOutputArticle.Connectors.Add(mapping[i].OutsPhysical[k]);
                            }
                        }
                        if (mapping[i].OutsSound != null)
                        {
                            for (int k = 0; k < mapping[i].OutsSound.Count; k++)
                            {
                                // Sound outputs are recorded by their Id, which matches the Number
                                // given to sound slots further down.
                                functionOutputArticle.Sounds.Add(mapping[i].OutsSound[k].Id);
                            }
                        }

                        document.Functions[j].FunctionOutputs.Add(functionOutputArticle);
                        break;
                    }

                }
            }

            // Sound slots are listed only when this project implements ISounds. Otherwise the
            // document's Soundslots list gets no entries here.
            if (this is ISounds)
            {
                var soundslots = ((ISounds)this).GetSoundslots();
                for (int i = 0; i < soundslots.Length; i++)
                {
                    var soundslotArticle = new DecoderInformationDocument.DocumentSoundslot();
                    soundslotArticle.Number = soundslots[i].Id;
                    soundslotArticle.Name = soundslots[i].Name;

                    document.Soundslots.Add(soundslotArticle);
                }
            }

            GC.Collect();

            return document;
        }

        /// <summary>
        /// Each Has… flag reports false when DecoderInternal is not an ISusi decoder, whatever
        /// File.Behavior holds.
        /// </summary>
        public bool HasSusiProtocol => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocol : false;

        public bool HasSusiProtocolDelayPackets => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolDelayPackets : false;

        /// <summary>
        /// The getter returns the stored value, or 0 if none is stored. The setter stores the value
        /// cast to byte. In the default unchecked context a value such as 300 is therefore saved as
        /// 44, while the decoder receives the full 300.
        /// </summary>
        public ushort SusiProtocolDelayPackets
        {
            get => File.Behavior.SusiProtocolDelayPackets ?? 0;
            // The file is updated first. When there is no ISusi decoder, only the file changes and
            // the decoder is not touched.
            set { File.Behavior.SusiProtocolDelayPackets = (byte)value; if (DecoderInternal is ISusi decoder) decoder.SusiProtocolDelayPackets = value; }
        }

        /// <summary>
        /// Without an ISusi decoder the maximum reads as 0, so no range above zero is offered.
        /// </summary>
        public ushort SusiProtocolDelayPacketsMaximum => DecoderInternal is ISusi decoder ? decoder.SusiProtocolDelayPacketsMaximum : (ushort)0;

        /// <summary>
        /// Multipliers fall back to 1 when there is no ISusi decoder.
        /// </summary>
        public double SusiProtocolDelayPacketsMultiplier => DecoderInternal is ISusi decoder ? decoder.SusiProtocolDelayPacketsMultiplier : 1d;

        /// <summary>
        /// The CV array is null when there is no ISusi decoder, so callers must check for null
        /// before using it.
        /// </summary>
        public ConfigurationVariable[] SusiProtocolDelayPacketsCv => DecoderInternal is ISusi decoder ? decoder.SusiProtocolDelayPacketsCv : null;

        public bool HasSusiProtocolDelayTransmission => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolDelayTransmission : false;

        public ushort SusiProtocolDelayTransmission
        {
            // Uses the same store-then-forward pattern, backed by
            // File.Behavior.SusiProtocolTransmissionDelay and defaulting to 0.
            get => File.Behavior.SusiProtocolTransmissionDelay ?? 0;
            set { File.Behavior.SusiProtocolTransmissionDelay = (byte)value; if (DecoderInternal is ISusi decoder) decoder.SusiProtocolDelayTransmission = value; }
        }

        public ushort SusiProtocolDelayTransmissionMaximum => DecoderInternal is ISusi decoder ? decoder.SusiProtocolDelayTransmissionMaximum : (ushort)0;

        public double SusiProtocolDelayTransmissionMultiplier => DecoderInternal is ISusi decoder ? decoder.SusiProtocolDelayTransmissionMultiplier : 1d;

        public ConfigurationVariable[] SusiProtocolDelayTransmissionCv => DecoderInternal is ISusi decoder ? decoder.SusiProtocolDelayTransmissionCv : null;

        public bool HasSusiProtocolTimeoutResponse => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolTimeoutResponse : false;

        public ushort SusiProtocolTimeoutResponse
        {
            // Unlike the other SUSI numeric settings, the response timeout defaults to 1 rather
            // than 0 when nothing is stored.
            get => File.Behavior.SusiProtocolTransmissionTimeout ?? 1;
            set { File.Behavior.SusiProtocolTransmissionTimeout = (byte)value; if (DecoderInternal is ISusi decoder) decoder.SusiProtocolTimeoutResponse = value; }
        }

        /// <summary>
        /// As with the other maxima, this falls back to 0 without an ISusi decoder, and the
        /// multiplier on the next property falls back to 1.
        /// </summary>
        public ushort SusiProtocolTimeoutResponseMaximum => DecoderInternal is ISusi decoder ? decoder.SusiProtocolTimeoutResponseMaximum : (ushort)0;

        public double SusiProtocolTimeoutResponseMultiplier => DecoderInternal is ISusi decoder ? decoder.SusiProtocolTimeoutResponseMultiplier : 1d;

        public ConfigurationVariable[] SusiProtocolTimeoutResponseCv => DecoderInternal is ISusi decoder ? decoder.SusiProtocolTimeoutResponseCv : null;

        public bool HasSusiProtocolClockSpeed => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolClockSpeed : false;

        public ushort SusiProtocolClockSpeed
        {
            // The clock speed is stored as a byte like the delays, so values above 255 lose their
            // high bits in the file but not on the decoder.
            get => File.Behavior.SusiProtocolClockSpeed ?? 0;
            set { File.Behavior.SusiProtocolClockSpeed = (byte)value; if (DecoderInternal is ISusi decoder) decoder.SusiProtocolClockSpeed = value; }
        }

        public ushort SusiProtocolClockSpeedMaximum => DecoderInternal is ISusi decoder ? decoder.SusiProtocolClockSpeedMaximum : (ushort)0;

        public double SusiProtocolClockSpeedMultiplier => DecoderInternal is ISusi decoder ? decoder.SusiProtocolClockSpeedMultiplier : 1d;

        public ConfigurationVariable[] SusiProtocolClockSpeedCv => DecoderInternal is ISusi decoder ? decoder.SusiProtocolClockSpeedCv : null;

        public bool HasSusiProtocolSendSpeedTarget => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolSendSpeedTarget : false;

        /// <summary>
        /// The boolean options default to false when nothing is stored. Their setters store the
        /// value unchanged and then pass it to an ISusi decoder.
        /// </summary>
        public bool IsSusiProtocolSendSpeedTarget
        {
            get => File.Behavior.SusiProtocolSendSpeedTarget ?? false;
            set { File.Behavior.SusiProtocolSendSpeedTarget = value; if (DecoderInternal is ISusi decoder) decoder.IsSusiProtocolSendSpeedTarget = value; }
        }

        public ConfigurationVariable[] IsSusiProtocolSendSpeedTargetCv => DecoderInternal is ISusi decoder ? decoder.IsSusiProtocolSendSpeedTargetCv : null;

        /// <summary>
        /// Sending the actual speed is a separate flag from sending the target speed, with its own
        /// capability check and CV array.
        /// </summary>
        public bool HasSusiProtocolSendSpeedActual => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolSendSpeedActual : false;

        public bool IsSusiProtocolSendSpeedActual
        {
            get => File.Behavior.SusiProtocolSendSpeedActual ?? false;
            set { File.Behavior.SusiProtocolSendSpeedActual = value; if (DecoderInternal is ISusi decoder) decoder.IsSusiProtocolSendSpeedActual = value; }
        }

        public ConfigurationVariable[] IsSusiProtocolSendSpeedActualCv => DecoderInternal is ISusi decoder ? decoder.IsSusiProtocolSendSpeedActualCv : null;

        /// <summary>
        /// Legacy speed mode follows the same read, store and forward pattern, but its stored field
        /// is File.Behavior.IsSusiSettingsSendSpeedLegacyMode.
        /// </summary>
        public bool HasSusiSettingsSendSpeedLegacyMode => DecoderInternal is ISusi decoder ? decoder.HasSusiSettingsSendSpeedLegacyMode : false;

        public bool IsSusiSettingsSendSpeedLegacyMode
        {
            get => File.Behavior.IsSusiSettingsSendSpeedLegacyMode ?? false;
            set { File.Behavior.IsSusiSettingsSendSpeedLegacyMode = value; if (DecoderInternal is ISusi decoder) decoder.IsSusiSettingsSendSpeedLegacyMode = value; }
        }

        public ConfigurationVariable[] IsSusiSettingsSendSpeedLegacyModeCv => DecoderInternal is ISusi decoder ? decoder.IsSusiSettingsSendSpeedLegacyModeCv : null;

        /// <summary>
        /// The load flag, like the other send options, is only offered when the decoder reports the
        /// capability. The stored value is read whatever the decoder reports.
        /// </summary>
        public bool HasSusiProtocolSendLoad => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolSendLoad : false;

        public bool IsSusiProtocolSendLoad
        {
            get => File.Behavior.SusiProtocolSendLoad ?? false;
            set { File.Behavior.SusiProtocolSendLoad = value; if (DecoderInternal is ISusi decoder) decoder.IsSusiProtocolSendLoad = value; }
        }

        public ConfigurationVariable[] IsSusiProtocolSendLoadCv => DecoderInternal is ISusi decoder ? decoder.IsSusiProtocolSendLoadCv : null;

        /// <summary>
        /// The four function-group flags are independent. Setting one does not change the stored
        /// value of any other group.
        /// </summary>
        public bool HasSusiProtocolSendFunctionGroup1 => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolSendFunctionGroup1 : false;

        public bool IsSusiProtocolSendFunctionGroup1
        {
            get => File.Behavior.SusiProtocolSendFunctionGroup1 ?? false;
            set { File.Behavior.SusiProtocolSendFunctionGroup1 = value; if (DecoderInternal is ISusi decoder) decoder.IsSusiProtocolSendFunctionGroup1 = value; }
        }

        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup1Cv => DecoderInternal is ISusi decoder ? decoder.IsSusiProtocolSendFunctionGroup1Cv : null;

        public bool HasSusiProtocolSendFunctionGroup2 => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolSendFunctionGroup2 : false;

        public bool IsSusiProtocolSendFunctionGroup2
        {
            get => File.Behavior.SusiProtocolSendFunctionGroup2 ?? false;
            set { File.Behavior.SusiProtocolSendFunctionGroup2 = value; if (DecoderInternal is ISusi decoder) decoder.IsSusiProtocolSendFunctionGroup2 = value; }
        }

        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup2Cv => DecoderInternal is ISusi decoder ? decoder.IsSusiProtocolSendFunctionGroup2Cv : null;

        public bool HasSusiProtocolSendFunctionGroup3 => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolSendFunctionGroup3 : false;

        public bool IsSusiProtocolSendFunctionGroup3
        {
            get => File.Behavior.SusiProtocolSendFunctionGroup3 ?? false;
            set { File.Behavior.SusiProtocolSendFunctionGroup3 = value; if (DecoderInternal is ISusi decoder) decoder.IsSusiProtocolSendFunctionGroup3 = value; }
        }

        public ConfigurationVariable[] IsSusiProtocolSendFunctionGroup3Cv => DecoderInternal is ISusi decoder ? decoder.IsSusiProtocolSendFunctionGroup3Cv : null;

        public bool HasSusiProtocolSendFunctionGroup4 => DecoderInternal is ISusi decoder ? decoder.HasSusiProtocolSendFunctionGroup4 : false;

        /// <summary>
        /// The group 4 setter also writes File.Behavior before the decoder, so the stored project
        /// value is set even when DecoderInternal is not an ISusi decoder.
        /// </summary>
        public bool IsSusiProtocolSendFunctionGroup4
        {
            get => File.Behavior.SusiProtocolSendFunctionGroup4 ?? false;
            set { File.Behavior.SusiProtocolSendFunctionGroup4 = value; if (DecoderInternal is ISusi decoder) decoder.IsSusiProtocolSendFunctionGroup4 = value; }
        }
    }
}
