using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using System.Collections.Generic;
using System.ComponentModel;

namespace PriteDor.Models.Implementions;

public partial class ZendalixIntelliDrive : BaseDecoder,
    IDirectCurrent, IRailcom, IMfx, ISelectrix, IMM,
    IFunctionKeys, IFunctionKeyManipulation, IIntellimatic,
    IABC, IDC, IConstantBrakingDistance, IShuntingTango,
    IConnectors,
    IAdvancedConnectorSettings, IBlinkGenerator1, IFade, IEnergySavingLamp, INeonLight, IFireboxesFlicker,
    IExtendedBlinkGenerators, ICoupling, ISmokeUnit, IServo1, IServo2,
    IBaseControlTheory, IDynamicPeriode, IAnalog, ISX, IPID,
    IEngineDirectCurrent,
    ILissy,
    IFunctionMappings,
    IErrorLog,
    IDecoderDetail,
    IPowerManagement,
    INotifyPropertyChanged,
    ISimulation,
    IReset,
    IEngineSpeedRate2,
    IEngineSpeedRate3
{
    #region IIntellimatic
    /// <summary>
    /// The Intellimatic program occupies one CV per line, from CV 257 up to and including CV 511,
    /// which gives 255 lines. The getter always returns 255 bytes, one for each of these CVs. Line
    /// labels run from 1 to 255 ("Line 1" is CV 257).
    /// </summary>
    public byte[] IntellimaticProgramLines
    {
        get
        {
            List<byte> values = [];

            // The upper bound is exclusive, so the last CV read is 511. The label i - 256 keeps
            // the line number one-based.
            for (ushort i = 257; i < 256 + 256; i++)
            {
                BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable = Decoder.GetConfigurationVariable(8, 5, i, eConfigurationVariableType.Byte8, "Intellimatic Program", $"Line {i - 256}", 255);
                // A CV that has not been read yet has a null Value. It is reported as 255, the
                // same value passed as the default to GetConfigurationVariable. So unread lines
                // cannot be told apart from lines that really hold 255.
                values.Add(configurationVariable.Value ?? 255);
            }

            return [.. values];
        }
        set
        {
            // The setter walks the same CV range as the getter. Element 0 of the array goes to CV
            // 257, and element k goes to CV 257 + k.
            for (ushort i = 257; i < 256 + 256; i++)
            {
                // Only positions that exist in the array are written. A shorter array leaves the
                // remaining CVs untouched, and entries beyond index 254 are ignored. An empty
                // array changes nothing.
                if (value.Length > i - 257)
                {
                    // The CV is looked up with the same parameters and labels as in the getter, so
                    // both sides address the same variable.
                    BrilaTor.Models.Decoders.ConfigurationVariable configurationVariable = Decoder.GetConfigurationVariable(8, 5, i, eConfigurationVariableType.Byte8, "Intellimatic Program", $"Line {i - 256}", 255);
                    configurationVariable.Value = value[i - 257];
                }
            }
        }
    }
    #endregion

    #region ISolderaProduct

    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendeten ConfigurationVariable[] für die Bestimmung der Artikelnummer zurück.
    /// Es handelt sich dabei meistens, wenn nicht sogar fast immer, um die Variablen: 315, 316, 317, 318.
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable[] SolderaArticleNumberConfigurationVariable
    {
        get
        {
            // The four CVs are created once and cached. Element order sets digit order: CV 315
            // gives the first two digits and CV 318 the last two.
            return solderaArticleNumberConfigurationVariable ??=
            [
                DecoderInternal.GetConfigurationVariable(0, 255, 315, eConfigurationVariableType.Byte8, "Soldera Article Number #1"),
                DecoderInternal.GetConfigurationVariable(0, 255, 316, eConfigurationVariableType.Byte8, "Soldera Article Number #2"),
                DecoderInternal.GetConfigurationVariable(0, 255, 317, eConfigurationVariableType.Byte8, "Soldera Article Number #3"),
                DecoderInternal.GetConfigurationVariable(0, 255, 318, eConfigurationVariableType.Byte8, "Soldera Article Number #4"),
            ];
        }
    }

    /// <summary>
    /// Gibt die aus dem Decoder ausgelesene Artikelnummer im dezimalen Format zurück.
    /// </summary>
    public override string SolderaArticleNumber
    {
        // Each CV is printed as exactly two decimal digits, and the results are concatenated.
        // Leading zeros are then trimmed. Example: 0, 12, 34, 56 gives "00123456", which becomes
        // "123456". A CV byte above 99 prints three digits, which shifts the following digits.
        get
        {
            return string.Format("{0:00}{1:00}{2:00}{3:00}", SolderaArticleNumberConfigurationVariable[0].Value, SolderaArticleNumberConfigurationVariable[1].Value, SolderaArticleNumberConfigurationVariable[2].Value, SolderaArticleNumberConfigurationVariable[3].Value).TrimStart('0');
        }
        set
        {
            // The input is left-padded with zeros, and only the last eight characters are kept.
            // Example: "123456" becomes "00000000123456" and then "00123456". An input longer than
            // eight digits keeps only its last eight.
            value = "00000000" + value;
            value = value[(value.Length - 8)..];
            // The product lookup flag is cleared before the CVs change, so a new article number is
            // resolved again later.
            solderaProductLookup = false;
            // Each two-character slice is parsed as a decimal byte, so "00123456" is written as 0,
            // 12, 34, 56. A non-digit character makes byte.Parse throw. If that happens partway
            // through, the CVs written before the failing slice keep their new values.
            SolderaArticleNumberConfigurationVariable[0].Value = byte.Parse(value[0..2]);
            SolderaArticleNumberConfigurationVariable[1].Value = byte.Parse(value[2..4]);
            SolderaArticleNumberConfigurationVariable[2].Value = byte.Parse(value[4..6]);
            SolderaArticleNumberConfigurationVariable[3].Value = byte.Parse(value[6..8]);
        }
    }

    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendeten ConfigurationVariable[] für die Bestimmung der Artikelversion zurück.
    /// Es handelt sich dabei meistens, wenn nicht sogar fast immer, um die Variablen: 319, 320.
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable[] SolderaArticleVersionConfigurationVariable
    {
        get
        {
            // The two CVs are created once and cached. CV 319 holds the high byte and CV 320 the
            // low byte.
            return solderaArticleVersionConfigurationVariable ??=
            [
                DecoderInternal.GetConfigurationVariable(0, 255, 319, eConfigurationVariableType.Byte8, "Soldera Article Version #1"),
                DecoderInternal.GetConfigurationVariable(0, 255, 320, eConfigurationVariableType.Byte8, "Soldera Article Version #2"),
            ];
        }
    }

    /// <summary>
    /// Gibt die aus dem Decoder ausgelesene Artikelversion im int-Format zurück.
    /// </summary>
    public override int SolderaArticleVersion
    {
        get
        {
            // The version is the high byte times 256 plus the low byte, with unread CVs counted as
            // 0. Example: 1 and 2 give 258.
            return (SolderaArticleVersionConfigurationVariable[0].Value ?? 0) * 256 + (SolderaArticleVersionConfigurationVariable[1].Value ?? 0);
        }
        set
        {
            // This splits the version back into a high byte and a low byte, so 258 is written as 1
            // and 2. The byte cast keeps only the low eight bits of the quotient, so values above
            // 65535 do not round-trip.
            SolderaArticleVersionConfigurationVariable[0].Value = (byte)(value / 256);
            SolderaArticleVersionConfigurationVariable[1].Value = (byte)(value % 256);
        }
    }
    #endregion

    #region IABC
    #region IsAbcEnabled
    /// <summary>
    /// Gibt an ob der ABC Modus aktiviert ist wenn isAbcLeftTrackPositiv oder isAbcRightTrackPositiv == true ist.
    /// Setzt isAbcLeftTrackPositiv== true und  isAbcRightTrackPositiv==true,wenn value==true.
    /// </summary>
    public bool IsAbcEnabled
    {
        get
        {
            // ABC counts as enabled as soon as either rail is marked positive.
            return IsAbcLeftTrackPositiv || IsAbcRightTrackPositiv;
        }
        set
        {
            // Both rails are set to the same value. Each of these setters runs its own rule for
            // braking in direction and its own change notification.
            IsAbcLeftTrackPositiv = value;
            IsAbcRightTrackPositiv = value;
        }
    }

    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendeten ConfigurationVariable[] zurück,
    /// wenn der Fahrweg links + rechts positiv ist.
    /// </summary>
    public ConfigurationVariable[] IsAbcEnabledCv
    {
        get
        {
            return
            [
                new ConfigurationVariable(IsAbcRightTrackPositivConfigurationVariable, true),
                new ConfigurationVariable(IsAbcLeftTrackPositivConfigurationVariable, true),
            ];
        }
    }

    /// <summary>
    /// Setzt die werrksseitige Einstellung um isAbcEnabled auszulesen.
    /// </summary>
    /// <remarks>
    /// Dieser Decoder ab diese Funktion nicht.
    /// </remarks>
    public virtual void IsAbcEnabledFactoryReset()
    {
    }
    #endregion

    #region IsAbcLeftTrackPositiv
    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendete ConfigurationVariable für IsAbcLeftTrack zurück.
    /// Use Abc Left Track Positiv(Decoder Manual, Package2, Seite 4)
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable IsAbcLeftTrackPositivConfigurationVariable
    {
        get
        {
            // This CV, the right-rail CV, the brake-in-direction CV and both DC brake CVs all sit
            // on CV 27. Which part of the byte each one addresses is decided by the
            // eConfigurationVariableType passed here.
            return isAbcLeftTrackPositivConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 27, eConfigurationVariableType.Bit1, "Use Abc Left Track Positiv");
        }
    }

    /// <summary>
    /// Gibt an ob ein positive ABC am linken Schienenweg vorliegt.
    /// Wenn linker UND rechter Fahrweg positiv sind, wird die ABC-Bremsung in Fahrtrichtung deaktiviert.
    /// </summary>
    public bool IsAbcLeftTrackPositiv
    {
        get
        {
            // An unread CV falls back to its DefaultValue. Only a value of exactly 1 counts as
            // true.
            return (IsAbcLeftTrackPositivConfigurationVariable.Value ?? IsAbcLeftTrackPositivConfigurationVariable.DefaultValue) == 1;
        }
        set
        {
            IsAbcLeftTrackPositivConfigurationVariable.Value = (byte)(value ? 1 : 0);
            // When both rails are positive, braking in direction is switched off.
            // HasAbcBrakeControlInDirection is false in that state anyway.
            if (IsAbcLeftTrackPositiv && IsAbcRightTrackPositiv)
            {
                IsAbcBrakeControlInDirectionEnabled = false;
            }
            // HasAbcBrakeControlInDirection is derived from both rails and has no setter of its
            // own. This notification is therefore the only way bound views learn that it changed.
            OnPropertyChanged(nameof(HasAbcBrakeControlInDirection));
        }
    }

    /// <summary>
    /// Setzt die werrksseitige Einstellung um IsAbcLeftTrackPositiv auszulesen.
    /// </summary>
    public virtual void IsAbcLeftTrackPositivFactoryReset()
    {
        IsAbcLeftTrackPositivConfigurationVariable.Value = IsAbcLeftTrackPositivConfigurationVariable.DefaultValue;
        // After the reset, the same rule as in the setter is applied, so both rails positive never
        // leaves braking in direction on.
        if (IsAbcLeftTrackPositiv && IsAbcRightTrackPositiv)
        {
            IsAbcBrakeControlInDirectionEnabled = false;
        }
    }

    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendeten ConfigurationVariable[] zurück,
    /// wenn der Fahrweg links positiv ist.
    /// </summary>
    public ConfigurationVariable[] IsAbcLeftTrackPositivCv
    {
        get
        {
            return
            [
                new ConfigurationVariable(IsAbcLeftTrackPositivConfigurationVariable, true),
            ];
        }
    }
    #endregion

    #region IsAbcRightTrackPositiv
    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendete ConfigurationVariable für IsAbcRightTrack zurück.
    /// Use Abc Right Track Positiv
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable IsAbcRightTrackPositivConfigurationVariable
    {
        get
        {
            // This shares CV 27 with the left-rail flag but uses a different
            // eConfigurationVariableType, so it addresses another part of the same CV.
            return isAbcRightTrackPositivConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 27, eConfigurationVariableType.Bit0, "Use Abc Right Track Positiv"); ;
        }
    }

    /// <summary>
    /// Gibt an ob ein positive ABC am rechten Schienenweg vorliegt.
    /// Wenn linker UND rechter Fahrweg positiv sind, wird die ABC-Bremsung in Fahrtrichtung deaktiviert.
    /// </summary>
    public bool IsAbcRightTrackPositiv
    {
        get
        {
            return (IsAbcRightTrackPositivConfigurationVariable.Value ?? IsAbcRightTrackPositivConfigurationVariable.DefaultValue) == 1;
        }
        set
        {
            IsAbcRightTrackPositivConfigurationVariable.Value = (byte)(value ? 1 : 0);
            // This is the same rule as in the left-rail setter. Whichever rail is set last, the
            // combined state is checked after the write.
            if (IsAbcLeftTrackPositiv && IsAbcRightTrackPositiv)
            {
                IsAbcBrakeControlInDirectionEnabled = false;
            }
            OnPropertyChanged(nameof(HasAbcBrakeControlInDirection));
        }
    }

    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendeten ConfigurationVariable[] zurück,
    /// wenn der Fahrweg rechts positiv ist.
    /// </summary>
    public ConfigurationVariable[] IsAbcRightTrackPositivCv
    {
        get
        {
            return new ConfigurationVariable[]
            {
                new ConfigurationVariable(IsAbcRightTrackPositivConfigurationVariable, true),
            };
        }
    }

    /// <summary>
    /// Setzt die werrksseitige Einstellung um IsAbcRightTrackPositiv auszulesen.
    /// </summary>
    public virtual void IsAbcRightTrackPositivFactoryReset()
    {
        IsAbcRightTrackPositivConfigurationVariable.Value = IsAbcRightTrackPositivConfigurationVariable.DefaultValue;
        if (IsAbcLeftTrackPositiv && IsAbcRightTrackPositiv)
        {
            IsAbcBrakeControlInDirectionEnabled = false;
        }
    }
    #endregion

    #region AbcBrakeControlInDirection
    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendete ConfigurationVariable für AbcBrakeControlInDirection zurück.
    /// Abc Brake control in Direction(Decoder Manual, Package2, Seite 4)
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable AbcBrakeControlInDirectionConfigurationVariable
    {
        get
        {
            return abcBrakeControlInDirectionConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 27, eConfigurationVariableType.ByteBool, "Abc brake in direction");
        }
    }

    /// <summary>
    /// Gibt an ob der ABC Modus mit ABC-Bremsung so funktioniert.
    /// Fahrtrichtung VOR ABC-Bremsung (Ja)
    /// wenn nur ein ABC-Fahrweg hergestellt ist,
    /// (IsAbcLeftTrackPositiv && !IsAbcRightTrackPositiv) oder (!IsAbcLeftTrackPositiv && IsAbcRightTrackPositiv).
    /// </summary>
    public bool HasAbcBrakeControlInDirection
    {
        get
        {
            // This is true only when exactly one rail is positive, which is an exclusive or of the
            // two flags.
            return (IsAbcLeftTrackPositiv && !IsAbcRightTrackPositiv) || (!IsAbcLeftTrackPositiv && IsAbcRightTrackPositiv);
        }
    }
    /// <summary>
    /// Gibt an ob der ABC Modus mit ABC-Bremsung aktiviert ist.
    /// Fahrtrichtung VOR ABC-Bremsung (Ja)
    /// </summary>
    public bool IsAbcBrakeControlInDirectionEnabled
    {
        get
        {
            // An unread CV falls back to its DefaultValue, and only a value of 1 counts as
            // enabled.
            return (AbcBrakeControlInDirectionConfigurationVariable.Value ?? AbcBrakeControlInDirectionConfigurationVariable.DefaultValue) == 1;
        }
        set
        {
            AbcBrakeControlInDirectionConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }
    }

    /// <summary>
    /// Gibt eine ConfigurationVariable zurück um IsAbcBrakeControlInDirectionDetection auszulesen
    /// </summary>
    public ConfigurationVariable[] IsAbcBrakeControlInDirectionEnabledCv
    {
        get
        {
            return
            [
                new ConfigurationVariable(AbcBrakeControlInDirectionConfigurationVariable, true),
            ];
        }
    }

    /// <summary>
    /// Setzt die werrksseitige Einstellung um AbcBrakeControlInDirection auszulesen.
    /// </summary>
    public void AbcBrakeControlInDirectionFactoryReset()
    {
        AbcBrakeControlInDirectionConfigurationVariable.Value = AbcBrakeControlInDirectionConfigurationVariable.DefaultValue;
    }
    #endregion

    #region AbcBrakeVoltageDifference
    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendete ConfigurationVariable für AbcBrakeVoltageDifference zurück.
    /// CV97 - Abc Brake Voltage Difference
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable AbcBrakeVoltageDifferenceConfigurationVariable
    {
        get
        {
            // CV 97 defaults to 8 when it has not been read.
            return abcBrakeVoltageDifferenceConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 97, eConfigurationVariableType.Byte8, "Abc Brake", "Voltage Difference", 8);
        }
    }

    /// <summary>
    /// Gibt den einstellbaren Wert für AbcBrakeVoltageDifference zurück.
    /// CV97 - Abc Brake Voltage Difference
    /// </summary>
    public byte AbcBrakeVoltageDifference
    {
        get
        {
            return AbcBrakeVoltageDifferenceConfigurationVariable.Value ?? AbcBrakeVoltageDifferenceConfigurationVariable.DefaultValue;
        }
        set
        {
            AbcBrakeVoltageDifferenceConfigurationVariable.Value = value;
        }
    }

    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendeten ConfigurationVariable[] zurück,
    /// die für die Einstellungen von ABC-Bremsung-Spannungsdifferenz gebraucht wird.
    /// </summary>
    public ConfigurationVariable[] AbcBrakeVoltageDifferenceCv
    {
        get
        {
            return
            [
                new ConfigurationVariable(AbcBrakeVoltageDifferenceConfigurationVariable, true),
            ];
        }
    }

    /// <summary>
    /// Gibt den Maximalwert des AbcBrakeVoltageDifference-Wertes im byte-Format zurück.
    /// </summary>
    public uint AbcBrakeVoltageDifferenceMaximum
    {
        get
        {
            // The full byte range is allowed for CV 97.
            return 255;
        }
    }

    /// <summary>
    /// Gibt den Basewert der Eingabe für die AbcBrakeVoltageDifference-Einstellung zurück.
    /// </summary>
    public double AbcBrakeVoltageDifferenceBaseVoltage { get; }

    /// <summary>
    /// Gibt den Multiplikator für die AbcBrakeVoltageDifference-Einstellung zurück.
    /// </summary>
    public double AbcBrakeVoltageDifferenceMultiplier
    {
        get
        {
            // This is the display factor for one step. Example: the default value of 8 shows as 8
            // × 0.120 = 0.96.
            return 0.120;
        }
    }

    /// <summary>
    /// Setzt die werrksseitige Einstellung um AbcBrakeVoltageDifference auszulesen.
    /// </summary>
    public virtual void AbcBrakeVoltageDifferenceFactoryReset()
    {
        AbcBrakeVoltageDifferenceConfigurationVariable.Value = AbcBrakeVoltageDifferenceConfigurationVariable.DefaultValue;
    }
    #endregion

    #region AbcUseAbv
    /// <summary>
    /// Suggests whether it supports AbcUseAbvboolean) in the decoder.
    /// </summary>
    public virtual bool HasAbcUseAbv
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets and sets whether Abc using s possible.
    /// </summary>
    public virtual eConnectorLogical AbcUseAbv
    {
        // The properties below report that their feature is unsupported and return fixed values.
        // Their setters store nothing and only raise a change notification, so a bound control
        // falls back to the fixed value.
        get
        {
            return 0;
        }
        set
        {
            OnPropertyChanged(nameof(AbcUseAbv));
            return;
        }
    }

    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendeten ConfigurationVariable[] für AbcUseAbv zurück.
    /// </summary>
    public virtual ConfigurationVariable[] AbcUseAbvCv { get; }

    /// <summary>
    /// Setzt die werrksseitige Einstellung um AbcUseAbv auszulesen.
    /// </summary>
    public virtual void AbcUseAbvFactoryReset()
    {
    }
    #endregion

    #region AbcShuttleTrainControl
    /// <summary>
    /// Suggests whether it supports on decoder AbcShuttleTrainControl.
    /// </summary>
    public virtual bool HasAbcShuttleTrainControl
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets and sets whether AbcShuttleTrainControl.
    /// </summary>
    public virtual bool IsAbcShuttleTrainControlEnabled
    {
        get
        {
            return false;
        }
        set
        {
            OnPropertyChanged(nameof(IsAbcShuttleTrainControlEnabled));
            return;
        }
    }

    /// <summary>
    /// Gets and sets the CV in the decoder AbcShuttleTrainControl.
    /// </summary>
    public virtual ConfigurationVariable[] IsAbcShuttleTrainControlEnabledCv { get; }

    /// <summary>
    /// Sets the factory setting for AbcShuttleTrainControl.
    /// </summary>
    public virtual void IsAbcShuttleTrainControlEnabledFactoryReset()
    {

    }
    #endregion

    #region ABC Langsamfahrt
    /// <summary>
    /// Suggests whether CV to decoder abclangsamfahrt supports.
    /// </summary>
    public virtual bool HasAbcSlowSpeed
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Suggests whether CV on decoder AbcDriveSlowAtStopTrack supports.
    /// </summary>
    public virtual bool HasAbcDriveSlowAtStopTrack
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets and sets whether AbcDriveSlowAtStopTrack can.
    /// </summary>
    public virtual bool IsAbcDriveSlowAtStopTrack
    {
        get
        {
            return false;
        }
        set
        {
            OnPropertyChanged(nameof(IsAbcDriveSlowAtStopTrack));
            return;
        }
    }

    /// <summary>
    /// Gets and sets the range for the AbcDriveSlowAtStopTrack CV in the decoder.
    /// </summary>
    public virtual ConfigurationVariable[] IsAbcDriveSlowAtStopTrackCv { get; }

    /// <summary>
    /// Sets the factory setting to AbcDriveSlowAtStopTrack.
    /// </summary>
    public virtual void IsAbcDriveSlowStStopTrackFactoryReset()
    {

    }

    /// <summary>
    /// Gets and sets whether the ABC is enabled on the left-hand track.
    /// </summary>
    public virtual bool IsAbcSlowSpeedLeftTrackPositiv
    {
        get
        {
            return false;
        }
        set
        {
            OnPropertyChanged(nameof(IsAbcSlowSpeedLeftTrackPositiv));
            return;
        }
    }

    /// <summary>
    /// Gets and sets the scope for the ABC left track setting CV in the decodr.
    /// </summary>
    public virtual ConfigurationVariable[] IsAbcSlowSpeedLeftTrackPositivCv { get; }

    /// <summary>
    /// Sets the factory setting for the ABC left track.
    /// </summary>
    public virtual void IsAbcSlowSpeedLeftTrackPositivFactoryReset()
    {

    }

    /// <summary>
    /// Gets and sets whether the ABC is enabled on the right-hand side.
    /// </summary>
    public virtual bool IsAbcSlowSpeedRightTrackPositiv
    {
        get
        {
            return false;
        }
        set
        {
            OnPropertyChanged(nameof(IsAbcSlowSpeedRightTrackPositiv));
            return;
        }
    }

    /// <summary>
    /// Gets and sets the range of the ABC right track setting in the decoder.
    /// </summary>
    public virtual ConfigurationVariable[] IsAbcSlowSpeedRightTrackPositivCv { get; }

    /// <summary>
    /// Sets the factory setting for the ABC right track.
    /// </summary>
    public virtual void IsAbcSlowSpeedRightTrackPositivFactoryReset()
    {

    }
    #endregion

    #region AbcBrakeSpeed
    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendete ConfigurationVariable für AbcBrakeSpeed zurück.
    /// CV98 - Abc Brake Speed
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable AbcBrakeSpeedConfigurationVariable
    {
        get
        {
            // CV 98 defaults to 30 when it has not been read.
            return abcBrakeSpeedConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 98, eConfigurationVariableType.Byte8, "Abc Brake", "Speed", 30); ;
        }
    }

    /// <summary>
    /// Gibt den einstellbaren Wert für AbcBrakeSpeed zurück.
    /// CV98 - Abc Brake Speed
    /// </summary>
    public byte AbcBrakeSpeed
    {
        get
        {
            return AbcBrakeSpeedConfigurationVariable.Value ?? AbcBrakeSpeedConfigurationVariable.DefaultValue;
        }
        set
        {
            AbcBrakeSpeedConfigurationVariable.Value = value;
        }
    }

    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendeten ConfigurationVariable[] zurück,
    /// die für die Einstellungen von ABC-Bremsung-Geschwindigkeit gebraucht wird.
    /// </summary>
    public ConfigurationVariable[] AbcBrakeSpeedCv
    {
        get
        {
            return
            [
                new ConfigurationVariable(AbcBrakeSpeedConfigurationVariable, true),
            ];
        }
    }

    /// <summary>
    /// Gibt den Maximalwert des AbcBrakeSpeed-Wertes im byte-Format zurück.
    /// </summary>
    public uint AbcBrakeSpeedMaximum
    {
        get
        {
            return 255;
        }
    }

    /// <summary>
    /// Gibt den Multiplikator für die AbcBrakeSpeed-Einstellung zurück.
    /// </summary>
    public double AbcBrakeSpeedMultiplier
    {
        get
        {
            // This is about 100 / 255, so the byte range 0 to 255 maps onto 0 to 100. Example: the
            // default of 30 shows as about 11.8, and 255 shows as 100.
            return 0.39215686;
        }
    }

    /// <summary>
    /// Setzt die werrksseitige Einstellung um AbcBrakeSpeed auszulesen.
    /// </summary>
    public virtual void AbcBrakeSpeedFactoryReset()
    {
        AbcBrakeSpeedConfigurationVariable.Value = AbcBrakeSpeedConfigurationVariable.DefaultValue;
    }
    #endregion

    #region AbcWaitTimeOnDirectionChange
    /// <summary>
    /// Suggests whether AbcWaitTimeOnDirectionChange on the decoder.
    /// </summary>
    public virtual bool HasAbcWaitTimeOnDirectionChange
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets and sets the AbcWaitTimeOnDirectionChange value
    /// </summary>
    public virtual byte AbcWaitTimeOnDirectionChange
    {
        get
        {
            return 0;
        }
        set
        {
            // This assignment only changes the local parameter. Nothing is stored.
            value = 0;
            OnPropertyChanged(nameof(AbcWaitTimeOnDirectionChange));
            return;
        }
    }

    /// <summary>
    /// Gets and sets the CV in the decoder to AbcWaitTimeOnDirectionChange.
    /// </summary>
    public virtual ConfigurationVariable[] AbcWaitTimeOnDirectionChangeCv { get; }

    /// <summary>
    /// Sets the factory setting for AbcWaitTimeOnDirectionChange.
    /// </summary>
    public virtual void AbcWaitTimeOnDirectionChangeFactoryReset()
    {

    }
    #endregion

    #region IsAbcDisabledInDirectionOfTravel
    /// <summary>
    /// Suggests whether CV is IsAbcDisabledInDirectionOfTravel supported.
    /// </summary>
    public virtual bool HasAbcDisabledInDirectionOfTravel
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets and sets the IsAbcDisabledInDirectionOfTravel value.
    /// </summary>
    public virtual bool IsAbcDisabledInDirectionOfTravel
    {
        get
        {
            return false;
        }
        set
        {
            OnPropertyChanged(nameof(IsAbcDisabledInDirectionOfTravel));
            return;
        }
    }

    /// <summary>
    /// Gets and sets the CV to IsAbcDisabledInDirectionOfTravel.
    /// </summary>
    public virtual ConfigurationVariable[] IsAbcDisabledInDirectionOfTravelCv { get; }

    /// <summary>
    /// Sets the factory setting for IsAbcDisabledInDirectionOfTravel.
    /// </summary>
    public virtual void IsAbcDisabledInDirectionOfTravelFactoryReset()
    {

    }
    #endregion

    #region IsAbcDisabledAgainstDirectionOfTravel
    /// <summary>
    /// Suggests whether there is a change for IsAbcDisabledAgainstDirectionOfTravel in the decoder
    /// </summary>
    public virtual bool HasAbcDisabledAgainstDirectionOfTravel
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets and sets the IsAbcDisabledAgainstDirectionOfTravelvalue.
    /// </summary>
    public virtual bool IsAbcDisabledAgainstDirectionOfTravel
    {
        get
        {
            return false;
        }
        set
        {
            OnPropertyChanged(nameof(IsAbcDisabledAgainstDirectionOfTravel));
            return;
        }
    }

    /// <summary>
    /// Gets and sets the range of IsAbcDisabledAgainstDirectionOfTravel in the decoder.
    /// </summary>
    public virtual ConfigurationVariable[] IsAbcDisabledAgainstDirectionOfTravelCv { get; }

    /// <summary>
    /// Sets the factory setting for IsAbcDisabledAgainstDirectionOfTravel.
    /// </summary>
    public virtual void IsAbcDisabledAgainstDirectionOfTravelFactoryReset()
    {

    }
    #endregion
    #endregion

    #region IDC
    /// <summary>
    /// Gibt an ob die DC Bremse so aktiviert ist,
    /// wenn Fahrtrichtung vor DC-Bremsung(Ja) ODER Fahrtrichtung nach DC-Bremsung(Ja) true sind.
    /// Setzt Fahrtrichtung vor DC-Bremsung(Ja) ODER Fahrtrichtung nach DC-Bremsung(Ja) auf value.
    /// </summary>
    public bool IsDcBrakeEnabled
    {
        get
        {
            // The DC brake counts as enabled as soon as either direction is allowed.
            return IsDcBrakeInDirection || IsDcBrakeContrariwiseDirection;
        }
        set
        {
            // The chained assignment sets the contrariwise direction first and then the
            // in-direction flag, both to the same value.
            IsDcBrakeInDirection = IsDcBrakeContrariwiseDirection = value;
        }
    }
    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendeten ConfigurationVariable[] zurück,
    /// wenn der Fahrtrichtung vor/nach DC-Bremsung(Ja) true ist.
    /// </summary>
    public ConfigurationVariable[] IsDcBrakeEnabledCv
    {
        get
        {
            return
            [
                new ConfigurationVariable(IsDcBrakeContrariwiseDirectionConfigurationVariable, true),
                new ConfigurationVariable(IsDcBrakeInDirectionConfigurationVariable, true),
            ];
        }
    }

    /// <summary>
    /// Setzt die werrksseitige Einstellung um IsDcBrakeEnabled auszulesen.
    /// </summary>
    /// <remarks>
    /// Dieser Decoder ab diese Funktion nicht.
    /// </remarks>
    public virtual void IsDcBrakeEnabledFactoryReset()
    {
    }

    #region IsDcBrakeInDirection
    private BrilaTor.Models.Decoders.ConfigurationVariable isDcBrakeInDirectionConfigurationVariable;
    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendete ConfigurationVariable für IsDcBrakeInDirection zurück.
    /// Use DC Brake In Direction(Decoder Manual, Package2, Seite 4)
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable IsDcBrakeInDirectionConfigurationVariable
    {
        get
        {
            // This is the third setting that lives on CV 27. The part of the byte it addresses is
            // chosen by eConfigurationVariableType.DcBraking.
            return isDcBrakeInDirectionConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 27, eConfigurationVariableType.Bit5, "Use DC Brake in Direction");
        }
    }

    /// <summary>
    /// Gibt an ob die DC Bremse in Fahrrichtung aktiviert ist.
    /// </summary>
    public bool IsDcBrakeInDirection
    {
        get
        {
            return (IsDcBrakeInDirectionConfigurationVariable.Value ?? IsDcBrakeInDirectionConfigurationVariable.DefaultValue) == 1;
        }
        set
        {
            IsDcBrakeInDirectionConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }
    }

    /// <summary>
    /// Gibt den Bit-Werkszustand für IsDcBrakeInDirection CV: 27 zurück.
    /// True bedeutet: DC-Bremse Vorwärts zulässig.
    /// </summary>
    public bool IsDcBrakeInDirectionFactory
    {
        get
        {
            // Once a product has been resolved, its configured factory value wins. Without a
            // product, the CV default is used, and it counts as true only when it is 1.
            return (SolderaProduct?.Configuration.IsDcBrakeInDirection ?? IsDcBrakeInDirectionConfigurationVariable.DefaultValue == 1);
        }
    }

    /// <summary>
    /// Gibt eine ConfigurationVariable zurück um IsDcBrakeInDirection auszulesen
    /// </summary>
    public ConfigurationVariable[] IsDcBrakeInDirectionCv
    {
        get
        {
            return
            [
                new ConfigurationVariable(IsDcBrakeInDirectionConfigurationVariable, true),
            ];
        }
    }

    /// <summary>
    /// Setzt die werrksseitige Einstellung um IsDcBrakeInDirection auszulesen.
    /// </summary>
    public virtual void IsDcBrakeInDirectionFactoryReset()
    {
        IsDcBrakeInDirectionConfigurationVariable.Value = IsDcBrakeInDirectionConfigurationVariable.DefaultValue;
    }
    #endregion

    #region IsDcBrakeContrariwiseDirection
    private BrilaTor.Models.Decoders.ConfigurationVariable isDcBrakeContrariwiseDirectionConfigurationVariable;
    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendete ConfigurationVariable für IsDcBrakeContrariwiseDirection zurück.
    /// Use DC Brake In Contrariwise Direction(Decoder Manual, Package2, Seite 4)
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable IsDcBrakeContrariwiseDirectionConfigurationVariable
    {
        get
        {
            // This setting also lives on CV 27. The part of the byte it addresses is chosen by the
            // type passed here.
            return isDcBrakeContrariwiseDirectionConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 27, eConfigurationVariableType.Bit4, "Use DC Brake in Contrariwise Direction");
        }
    }

    /// <summary>
    /// Gibt an ob die DC Bremse gegen Fahrrichtung aktiviert ist.
    /// </summary>
    public bool IsDcBrakeContrariwiseDirection
    {
        get
        {
            return (IsDcBrakeContrariwiseDirectionConfigurationVariable.Value ?? IsDcBrakeContrariwiseDirectionConfigurationVariable.DefaultValue) == 1;
        }
        set
        {
            IsDcBrakeContrariwiseDirectionConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }
    }

    /// <summary>
    /// Gibt eine ConfigurationVariable zurück um IsDcBrakeContrariwiseDirection auszulesen
    /// </summary>
    public ConfigurationVariable[] IsDcBrakeContrariwiseDirectionCv
    {
        get
        {
            return
            [
                new ConfigurationVariable(IsDcBrakeContrariwiseDirectionConfigurationVariable, true),
            ];
        }
    }

    /// <summary>
    /// Setzt die werrksseitige Einstellung um IsDcBrakeContrariwiseDirection auszulesen.
    /// </summary>
    public virtual void IsDcBrakeContrariwiseDirectionFactoryReset()
    {
        IsDcBrakeContrariwiseDirectionConfigurationVariable.Value = IsDcBrakeContrariwiseDirectionConfigurationVariable.DefaultValue;
    }

    #endregion
    #endregion

    #region IConstantBrakingDistance
    #region IsConstantBrakingDistanceEnabled
    /// <summary>
    /// Gibt an ob ein konstanter Bremsweg aktiviert ist, wenn ein Bremsvorgang davon betroffen ist.
    /// </summary>
    public bool IsConstantBrakingDistanceEnabled
    {
        get
        {
            // The ABC and DC triggers count only while that brake itself is enabled. The
            // speed-step-0 and DCC triggers count on their own.
            return IsConstantBrakingDistanceActivatingSpeed0 || 
                   (IsAbcEnabled && IsConstantBrakingDistanceActivatingAbc) || 
                   (IsDcBrakeEnabled && IsConstantBrakingDistanceActivatingDc) || 
                   IsConstantBrakingDistanceActivatingDcc;
        }
        set
        {
            // All four triggers are written to the same value, whether or not ABC or DC braking is
            // currently enabled.
            IsConstantBrakingDistanceActivatingSpeed0 = value;
            IsConstantBrakingDistanceActivatingAbc = value;
            IsConstantBrakingDistanceActivatingDc = value;
            IsConstantBrakingDistanceActivatingDcc = value;
        }
    }

    /// <summary>
    /// This is the whole CV 143 as a byte. The individual trigger flags are separate views onto the
    /// same CV.
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable ConstantBrakingDistanceEnabledConfigurationVariable
    {
        get
        {
            return constantBrakingDistanceEnabledConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 143, eConfigurationVariableType.Byte8, "Konstanter Bremsweg");
        }
    }

    /// <summary>
    /// This returns null while any trigger is active and a one-element array otherwise. Callers
    /// must handle both cases.
    /// </summary>
    public ConfigurationVariable[] IsConstantBrakingDistanceEnabledCv
    {
        get
        {
            return IsConstantBrakingDistanceEnabled
                ? null
                : [
                new ConfigurationVariable(ConstantBrakingDistanceEnabledConfigurationVariable, true),
                ];
        }
    }

    /// <summary>
    /// Setzt die werrksseitige Einstellung um IsConstantBrakingDistanceEnabled auszulesen.
    /// </summary>
    public virtual void IsConstantBrakingDistanceEnabledFactoryReset()
    {
        ConstantBrakingDistanceEnabledConfigurationVariable.Value = ConstantBrakingDistanceEnabledConfigurationVariable.DefaultValue;
    }
    #endregion

    #region IsConstantBrakingDistanceActivatingSpeed0
    /// <summary>
    /// Gibt an ob der konstante Bremsweg in Sollfahrstufe 0 unterstützt wird.
    /// </summary>
    public bool HasConstantBrakingDistanceActivatingSpeed0
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendete ConfigurationVariable für die Aktivierung des konstanten Bremswegs in Sollfahrstufe 0 zurück.
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable
    {
        get
        {
            // This is the speed-step-0 trigger inside CV 143, selected by
            // eConfigurationVariableType.Bit0.
            return isConstantBrakingDistanceActivatingSpeed0ConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 143, eConfigurationVariableType.Bit0, "Konstanter Bremsweg in cm", "0: aus, 1: Sollfahrstufe = 0");
        }
    }

    public bool IsConstantBrakingDistanceActivatingSpeed0
    {
        get
        {
            // Any non-zero value counts as active. An unread CV falls back to its DefaultValue.
            return (IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable.Value ?? IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable.DefaultValue) > 0;
        }
        set
        {
            IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable.Value = (byte)(value ? 1 : 0);
            // Enabling this trigger raises a speed threshold of 0 to 1. Disabling the trigger
            // leaves the threshold unchanged.
            if (value && ConstantBrakingDistanceSpeedThreshold == 0)
            {
                ConstantBrakingDistanceSpeedThreshold = 1;
            }
        }
    }

    public ConfigurationVariable[] IsConstantBrakingDistanceActivatingSpeed0Cv
    {
        get
        {
            return new ConfigurationVariable[]
            {
                new ConfigurationVariable(IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable, true),
            };
        }
    }

    /// <summary>
    /// Setzt die werrksseitige Einstellung um IsConstantBrakingDistanceActivatingSpeed0 auszulesen.
    /// </summary>
    public virtual void IsConstantBrakingDistanceActivatingSpeed0FactoryReset()
    {
        IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable.Value = IsConstantBrakingDistanceActivatingSpeed0ConfigurationVariable.DefaultValue;
    }
    #endregion

    #region IsConstantBrakingDistanceActivatingAbc
    /// <summary>
    /// Gibt an ob der konstante Bremsweg bei ABC-Bremsung unterstützt wird.
    /// </summary>
    public bool HasConstantBrakingDistanceActivatingAbc
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Gibt die in dieser Decoderklasse verwendete ConfigurationVariable für die Aktivierung des konstanten Bremswegs in ABC-Bremsung zurück.
    /// </summary>
    public BrilaTor.Models.Decoders.ConfigurationVariable IsConstantBrakingDistanceActivatingAbcConfigurationVariable
    {
        get
        {
            // This is the ABC trigger inside CV 143. The part of the byte it addresses is chosen
            // by eConfigurationVariableType.FlagBits.
            return isConstantBrakingDistanceActivatingAbcConfigurationVariable ??= Decoder.GetConfigurationVariable(0, 0, 143, eConfigurationVariableType.FlagBits, "Konstanter Bremsweg in cm", "0: aus, 1: ABC Bremsen");
        }
    }

    public bool IsConstantBrakingDistanceActivatingAbc
    {
        get
        {
            // Any non-zero value counts as active. An unread CV falls back to its DefaultValue.
            return (IsConstantBrakingDistanceActivatingAbcConfigurationVariable.Value ?? IsConstantBrakingDistanceActivatingAbcConfigurationVariable.DefaultValue) > 0;
        }
        set
        {
            IsConstantBrakingDistanceActivatingAbcConfigurationVariable.Value = (byte)(value ? 1 : 0);
        }
    }

    public ConfigurationVariable[] IsConstantBrakingDistanceActivatingAbcCv
    {
        get
        {
            return new ConfigurationVariable[]
            {
                new ConfigurationVariable(IsConstantBrakingDistanceActivatingAbcConfigurationVariable, true),
            };
        }
    }
    #endregion
    #endregion
}
