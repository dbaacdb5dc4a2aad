/*
 * Exposes smoke-unit calibration, four blink generators and fade timing as project properties that
 * keep the saved project and the attached decoder in step. Each value property reads its byte from
 * File.Behavior and substitutes a default when the stored value is null. On write it stores into
 * File.Behavior first, then forwards to DecoderInternal only when that object implements the
 * matching capability interface. The Has, Cv, Multiplier and Maximum members store nothing: they
 * ask the decoder when it has the capability and otherwise return fixed fallbacks. FactoryReset
 * methods assign through the value properties, so one reset updates both the project and the
 * decoder.
 */
using Newtonsoft.Json;
using BrilaTor;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;
using System;
using System.ComponentModel;
using IExtendedBlinkGenerators = PriteDor.Interfaces.Project.IExtendedBlinkGenerators;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// this is the project class! with this class we can pass the whole project to the UI
    /// all configuration is setup here! Es wird kontrolliert ob die jeweiligen Attribute/Eigenschaften in der jeweiligen Schnittstellen vorhanden sind.
    /// Wenn vorhanden wird der jeweiligen Schnittstelle die entsprechende Funktion zugwiesen.
    /// Dadurch wird die ProjektDatei immer zur hauptinstanz geleitet. Anderungen im Code hier betreffen allso das gesamte Programm. Fals eine Instanz eines Interfaces es begehrt die internen Variablen zu ändern.
    /// Dieses vorgehen ist aus folgenden Gründen nötig gewisen. Um automatisches Attachen eines Events bei änderungen im UI zu ermoglichen.
    /// Sounds und Einstellungen in der BIN Datei eines Stückguts können sich überschneiden, desshalb muss auch bei änderung der internen Variabeln der automatische Event getriggert werden um und gegebenenfalls die Soundeinstellungen
    /// an die Einstellungen einzupflegen.
    /// Ein anderer grund ist, dass auch durch neue Sounds/Einstellungen/Projekte die richtige Position in der BIN Datei einzuaflegen.
    /// </summary>
    public partial class ProjectFile : INotifyPropertyChanged, IProject, IDecoder, IDccCommandStationImprovments
    {

        /// <summary>
        /// The fallbacks of 1 here differ from the blink and fade fallbacks of 255 and 0.01. They
        /// apply whenever DecoderInternal does not implement IConnectors, including when it is
        /// null, because an is-pattern test is false for null.
        /// </summary>
        public uint SmokeUnitCalibrationWheelTriggerMaximum => (DecoderInternal is IConnectors decoder) ? decoder.SmokeUnitCalibrationWheelTriggerMaximum : 1;

        public double SmokeUnitCalibrationWheelTriggerMultiplier => (DecoderInternal is IConnectors decoder) ? decoder.SmokeUnitCalibrationWheelTriggerMultiplier : 1;

        /// <summary>
        /// Returns null rather than an empty array when the decoder lacks IConnectors, so callers
        /// must check for null before enumerating.
        /// </summary>
        public ConfigurationVariable[] SmokeUnitCalibrationWheelTriggerCv => (DecoderInternal is IConnectors decoder) ? decoder.SmokeUnitCalibrationWheelTriggerCv : null;

        public void SmokeUnitCalibrationWheelTriggerFactoryReset()
        {
            // Writes 0xa0 (160) through the SmokeUnitCalibrationWheelTrigger property rather than
            // a field, so that setter's handling also runs on reset. Unlike the blink resets, the
            // value is a fixed constant with no product CV lookup.
            SmokeUnitCalibrationWheelTrigger = 0xa0;
        }


        #region Extended Blink Generators
        /// <summary>
        /// Capability comes only from the decoder, never from the project file, so this is false
        /// until a decoder implementing IBlinkGenerator1 is attached.
        /// </summary>
        public bool HasBlinkGenerator1 => (DecoderInternal is IBlinkGenerator1 decoder) ? decoder.HasBlinkGenerator1 : false;

        public byte BlinkGenerator1OnTime
        {
            // The value is read from the project, not the decoder, so it is available without a
            // decoder; a null stored value reads as 5. Generator 1 uses the unnumbered Behavior
            // field BlinkGeneratorOnTime, while generators 2 to 4 use numbered names.
            get => File.Behavior.BlinkGeneratorOnTime ?? 5; //5

            set
            {

                // The project is updated before the decoder. Without an IBlinkGenerator1 decoder
                // only File.Behavior changes, and if the decoder setter throws, the project
                // already holds the new value.
                File.Behavior.BlinkGeneratorOnTime = value;
                if (DecoderInternal is IBlinkGenerator1 decoder)
                {
                    decoder.BlinkGenerator1OnTime = value;
                }
            }
        }

        /// <summary>
        /// Null when the decoder lacks IBlinkGenerator1; callers must handle null.
        /// </summary>
        public ConfigurationVariable[] BlinkGenerator1OnTimeCv => (DecoderInternal is IBlinkGenerator1 decoder) ? decoder.BlinkGenerator1OnTimeCv : null;

        /// <summary>
        /// The 0.01 and 255 fallbacks repeat for every blink and fade property. If a consumer
        /// scales the raw byte by the multiplier, the default 5 gives 0.05 and 255 gives 2.55.
        /// </summary>
        public double BlinkGenerator1OnTimeMultiplier => (DecoderInternal is IBlinkGenerator1 decoder) ? decoder.BlinkGenerator1OnTimeMultiplier : 0.01;

        /// <summary>
        /// A fallback of 255 equals byte.MaxValue, so without a decoder the range is bounded only
        /// by the byte type.
        /// </summary>
        public uint BlinkGenerator1OnTimeMaximum => (DecoderInternal is IBlinkGenerator1 decoder) ? decoder.BlinkGenerator1OnTimeMaximum : 255;

        public void BlinkGenerator1OnTimeFactoryReset()
        {
            try
            {
                // Takes the product's stored default from File.SolderaProduct.CVs and uses 5 when
                // that entry is null. Assigning through the property also pushes the value to the
                // decoder.
                BlinkGenerator1OnTime = File.SolderaProduct.CVs.BlinkGeneratorOnTime ?? 5; //to 5 
            }
            catch (Exception e)
            {
                // Any exception, such as a NullReferenceException when File, SolderaProduct or CVs
                // is null, lands here. The fixed 5 also goes through the setter, so project and
                // decoder stay consistent.
                BlinkGenerator1OnTime = 5;
            }
        }


        /// <summary>
        /// Off time has its own capability flag from the same IBlinkGenerator1 interface, so a
        /// decoder can report generator 1 while reporting no off-time support.
        /// </summary>
        public bool HasBlinkGenerator1OffTime => (DecoderInternal is IBlinkGenerator1 decoder) ? decoder.HasBlinkGenerator1OffTime : false;

        public byte BlinkGenerator1OffTime
        {
            // Stored separately from the on time in BlinkGeneratorOffTime; both fall back to 5
            // independently.
            get => File.Behavior.BlinkGeneratorOffTime ?? 5; //5

            set
            {
                // Same write order as the on time: project first, then the decoder only if it
                // implements IBlinkGenerator1.
                File.Behavior.BlinkGeneratorOffTime = value;
                if (DecoderInternal is IBlinkGenerator1 decoder)
                {
                    decoder.BlinkGenerator1OffTime = value;
                }
            }
        }
        public ConfigurationVariable[] BlinkGenerator1OffTimeCv => (DecoderInternal is IBlinkGenerator1 decoder) ? decoder.BlinkGenerator1OffTimeCv : null;

        public double BlinkGenerator1OffTimeMultiplier => (DecoderInternal is IBlinkGenerator1 decoder) ? decoder.BlinkGenerator1OffTimeMultiplier : 0.01;

        public uint BlinkGenerator1OffTimeMaximum => (DecoderInternal is IBlinkGenerator1 decoder) ? decoder.BlinkGenerator1OffTimeMaximum : 255;

        public void BlinkGenerator1OffTimeFactoryReset()
        {
            try
            {
                // Reads the product's BlinkGeneratorOffTime entry; a null entry or any exception
                // along the lookup ends at 5.
                BlinkGenerator1OffTime = File.SolderaProduct.CVs.BlinkGeneratorOffTime ?? 5; //to 5
            }
            catch (Exception e)
            {
                BlinkGenerator1OffTime = 5;
            }
        }


        /// <summary>
        /// Generator 2 repeats the generator 1 pattern against IBlinkGenerator2. When adding a
        /// generator, the interface, Behavior field and product CV name must all be changed
        /// together.
        /// </summary>
        public bool HasBlinkGenerator2 => (DecoderInternal is IBlinkGenerator2 decoder) ? decoder.HasBlinkGenerator2 : false;

        public byte BlinkGenerator2OnTime
        {
            // Reads the numbered Behavior field BlinkGenerator2OnTime; null reads as 5.
            get => File.Behavior.BlinkGenerator2OnTime ?? 5; //5

            set
            {
                // The project is written first, then the decoder only when it implements
                // IBlinkGenerator2.
                File.Behavior.BlinkGenerator2OnTime = value;
                if (DecoderInternal is IBlinkGenerator2 decoder)
                {
                    decoder.BlinkGenerator2OnTime = value;
                }
            }
        }

        public ConfigurationVariable[] BlinkGenerator2OnTimeCv => (DecoderInternal is IBlinkGenerator2 decoder) ? decoder.BlinkGenerator2OnTimeCv : null;

        public double BlinkGenerator2OnTimeMultiplier => (DecoderInternal is IBlinkGenerator2 decoder) ? decoder.BlinkGenerator2OnTimeMultiplier : 0.01;

        public uint BlinkGenerator2OnTimeMaximum => (DecoderInternal is IBlinkGenerator2 decoder) ? decoder.BlinkGenerator2OnTimeMaximum : 255;

        public void BlinkGenerator2OnTimeFactoryReset()
        {
            try
            {
                // The product CV name matches the Behavior field name, BlinkGenerator2OnTime,
                // keeping reset and stored value paired.
                BlinkGenerator2OnTime = File.SolderaProduct.CVs.BlinkGenerator2OnTime ?? 5; //to 5
            }
            catch (Exception e)
            {
                BlinkGenerator2OnTime = 5;
            }
        }

        public bool HasBlinkGenerator2OffTime => (DecoderInternal is IBlinkGenerator2 decoder) ? decoder.HasBlinkGenerator2OffTime : false;

        public byte BlinkGenerator2OffTime
        {
            get => File.Behavior.BlinkGenerator2OffTime ?? 5; //5

            set
            {
                // Off time for generator 2 is independent of its on time and only reaches decoders
                // implementing IBlinkGenerator2.
                File.Behavior.BlinkGenerator2OffTime = value;
                if (DecoderInternal is IBlinkGenerator2 decoder)
                {
                    decoder.BlinkGenerator2OffTime = value;
                }
            }
        }


        public ConfigurationVariable[] BlinkGenerator2OffTimeCv => (DecoderInternal is IBlinkGenerator2 decoder) ? decoder.BlinkGenerator2OffTimeCv : null;

        public double BlinkGenerator2OffTimeMultiplier => (DecoderInternal is IBlinkGenerator2 decoder) ? decoder.BlinkGenerator2OffTimeMultiplier : 0.01;

        public uint BlinkGenerator2OffTimeMaximum => (DecoderInternal is IBlinkGenerator2 decoder) ? decoder.BlinkGenerator2OffTimeMaximum : 255;

        public void BlinkGenerator2OffTimeFactoryReset()
        {
            try
            {
                // Falls back to 5 on a null product entry or any exception during the lookup.
                BlinkGenerator2OffTime = File.SolderaProduct.CVs.BlinkGenerator2OffTime ?? 5; //to 5
            }
            catch (Exception e)
            {
                BlinkGenerator2OffTime = 5;
            }
        }

        /// <summary>
        /// Generator 3 follows the same pattern against IBlinkGenerator3.
        /// </summary>
        public bool HasBlinkGenerator3 => (DecoderInternal is IBlinkGenerator3 decoder) ? decoder.HasBlinkGenerator3 : false;


        public byte BlinkGenerator3OnTime
        {
            // Null in BlinkGenerator3OnTime reads as 5.
            get => File.Behavior.BlinkGenerator3OnTime ?? 5; //5

            set
            {
                File.Behavior.BlinkGenerator3OnTime = value;
                if (DecoderInternal is IBlinkGenerator3 decoder)
                {
                    decoder.BlinkGenerator3OnTime = value;
                }
            }
        }
        public ConfigurationVariable[] BlinkGenerator3OnTimeCv => (DecoderInternal is IBlinkGenerator3 decoder) ? decoder.BlinkGenerator3OnTimeCv : null;

        public double BlinkGenerator3OnTimeMultiplier => (DecoderInternal is IBlinkGenerator3 decoder) ? decoder.BlinkGenerator3OnTimeMultiplier : 0.01;

        public uint BlinkGenerator3OnTimeMaximum => (DecoderInternal is IBlinkGenerator3 decoder) ? decoder.BlinkGenerator3OnTimeMaximum : 255;

        public void BlinkGenerator3OnTimeFactoryReset()
        {
            try
            {
                // Uses the product CV BlinkGenerator3OnTime; on any exception the catch still
                // writes 5 through the setter.
                BlinkGenerator3OnTime = File.SolderaProduct.CVs.BlinkGenerator3OnTime ?? 5; //to 5 
            }
            catch (Exception e)
            {
                BlinkGenerator3OnTime = 5;
            }
        }

        public bool HasBlinkGenerator3OffTime => (DecoderInternal is IBlinkGenerator3 decoder) ? decoder.HasBlinkGenerator3OffTime : false;

        public byte BlinkGenerator3OffTime
        {
            // Null in BlinkGenerator3OffTime reads as 5.
            get => File.Behavior.BlinkGenerator3OffTime ?? 5;//5

            set
            {
                File.Behavior.BlinkGenerator3OffTime = value;
                if (DecoderInternal is IBlinkGenerator3 decoder)
                {
                    decoder.BlinkGenerator3OffTime = value;
                }
            }
        }
        public ConfigurationVariable[] BlinkGenerator3OffTimeCv => (DecoderInternal is IBlinkGenerator3 decoder) ? decoder.BlinkGenerator3OffTimeCv : null;

        public double BlinkGenerator3OffTimeMultiplier => (DecoderInternal is IBlinkGenerator3 decoder) ? decoder.BlinkGenerator3OffTimeMultiplier : 0.01;

        public uint BlinkGenerator3OffTimeMaximum => (DecoderInternal is IBlinkGenerator3 decoder) ? decoder.BlinkGenerator3OffTimeMaximum : 255;

        public void BlinkGenerator3OffTimeFactoryReset()
        {
            try
            {
                // A null product entry gives 5 through the coalesce; a failing lookup gives 5
                // through the catch.
                BlinkGenerator3OffTime = File.SolderaProduct.CVs.BlinkGenerator3OffTime ?? 5; //to 5
            }
            catch (Exception e)
            {
                BlinkGenerator3OffTime = 5;
            }
        }

        /// <summary>
        /// Generator 4 follows the same pattern against IBlinkGenerator4.
        /// </summary>
        public bool HasBlinkGenerator4 => (DecoderInternal is IBlinkGenerator4 decoder) ? decoder.HasBlinkGenerator4 : false;

        public byte BlinkGenerator4OnTime
        {
            get => File.Behavior.BlinkGenerator4OnTime ?? 5; //5

            set
            {
                // The project is written first, then decoders implementing IBlinkGenerator4.
                File.Behavior.BlinkGenerator4OnTime = value;
                if (DecoderInternal is IBlinkGenerator4 decoder)
                {
                    decoder.BlinkGenerator4OnTime = value;
                }
            }
        }

        public ConfigurationVariable[] BlinkGenerator4OnTimeCv => (DecoderInternal is IBlinkGenerator4 decoder) ? decoder.BlinkGenerator4OnTimeCv : null;

        public double BlinkGenerator4OnTimeMultiplier => (DecoderInternal is IBlinkGenerator4 decoder) ? decoder.BlinkGenerator4OnTimeMultiplier : 0.01;

        public uint BlinkGenerator4OnTimeMaximum => (DecoderInternal is IBlinkGenerator4 decoder) ? decoder.BlinkGenerator4OnTimeMaximum : 255;

        public void BlinkGenerator4OnTimeFactoryReset()
        {
            try
            {
                BlinkGenerator4OnTime = File.SolderaProduct.CVs.BlinkGenerator4OnTime ?? 5; //to 5
            }
            catch (Exception e)
            {
                BlinkGenerator4OnTime = 5;
            }
        }

        public bool HasBlinkGenerator4OffTime => (DecoderInternal is IBlinkGenerator4 decoder) ? decoder.HasBlinkGenerator4OffTime : false;

        public byte BlinkGenerator4OffTime
        {
            get => File.Behavior.BlinkGenerator4OffTime ?? 5; //5

            set
            {
                // Off time for generator 4 is stored in BlinkGenerator4OffTime and forwarded only
                // to IBlinkGenerator4 decoders.
                File.Behavior.BlinkGenerator4OffTime = value;
                if (DecoderInternal is IBlinkGenerator4 decoder)
                {
                    decoder.BlinkGenerator4OffTime = value;
                }
            }
        }

        public ConfigurationVariable[] BlinkGenerator4OffTimeCv => (DecoderInternal is IBlinkGenerator4 decoder) ? decoder.BlinkGenerator4OffTimeCv : null;

        public double BlinkGenerator4OffTimeMultiplier => (DecoderInternal is IBlinkGenerator4 decoder) ? decoder.BlinkGenerator4OffTimeMultiplier : 0.01;

        public uint BlinkGenerator4OffTimeMaximum => (DecoderInternal is IBlinkGenerator4 decoder) ? decoder.BlinkGenerator4OffTimeMaximum : 255;

        public void BlinkGenerator4OffTimeFactoryReset()
        {
            try
            {
                // Product CV BlinkGenerator4OffTime, else 5; exceptions also end at 5.
                BlinkGenerator4OffTime = File.SolderaProduct.CVs.BlinkGenerator4OffTime ?? 5; //to 5
            }
            catch (Exception e)
            {
                BlinkGenerator4OffTime = 5;
            }

        }

        /// <summary>
        /// Fade capability comes from IFade; fade properties default to 30, not the blink default
        /// of 5.
        /// </summary>
        public bool HasFadeEffect => (DecoderInternal is IFade decoder) ? decoder.HasFadeEffect : false;

        public byte FadeEffectTime
        {
            // A null FadeTime reads as 30.
            get => File.Behavior.FadeTime ?? 30;
            set
            {
                // Same write order as the blink setters: project first, then an IFade decoder if
                // present.
                File.Behavior.FadeTime = value;
                if (DecoderInternal is IFade decoder)
                {
                    decoder.FadeEffectTime = value;
                }
            }
        }

        public ConfigurationVariable[] FadeEffectTimeCv => (DecoderInternal is IFade decoder) ? decoder.FadeEffectTimeCv : null;

        public double FadeEffectTimeMultiplier => (DecoderInternal is IFade decoder) ? decoder.FadeEffectTimeMultiplier : 0.01;

        public uint FadeEffectTimeMaximum => (DecoderInternal is IFade decoder) ? decoder.FadeEffectTimeMaximum : 255;

        public void FadeEffectTimeFactoryReset()
        {
            // Resets to a constant 30 with no product CV lookup, so no try/catch is used; the
            // setter still forwards to an IFade decoder.
            FadeEffectTime = 30;
        }

        /// <summary>
        /// Fade-out has its own capability flag on IFade, separate from HasFadeEffect.
        /// </summary>
        public bool HasFadeEffectOutTime => (DecoderInternal is IFade decoder) ? decoder.HasFadeEffectOutTime : false;

        public byte FadeEffectOutTime
        {
            // Fade-out is stored in FadeTimeOut, independent of FadeTime; null reads as 30.
            get => File.Behavior.FadeTimeOut ?? 30;

            set
            {
                // The project is updated before the decoder; decoders without IFade receive
                // nothing.
                File.Behavior.FadeTimeOut = value;
                if (DecoderInternal is IFade decoder)
                {
                    decoder.FadeEffectOutTime = value;
                }
            }
        }
        #endregion
    }
}
