/*
 * Holds the project's constant braking distance settings. Each setting is stored as a nullable
 * value in File.Behavior, and its getter supplies a fixed default when the stored value is null.
 * Setters write the file first, then copy the value to the current decoder when DecoderInternal
 * implements IConstantBrakingDistance, so the project and the decoder stay in step. The Has, Cv,
 * Multiplier and Maximum members read from that decoder and fall back to fixed values without it.
 * Factory resets assign through those same setters, so both copies change together.
 */
using BrilaTor.Files;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.BrakeControl;
using PriteDor.Interfaces.Project.Effects;
using PriteDor.Interfaces.Project.MotorControlTheory;
using PriteDor.Interfaces.Project.Protocol;
using PriteDor.Interfaces.Project.Sound;

namespace PriteDor.Models.Implementions
{
    public partial class ProjectFile
    {
        /// <summary>
        /// The getter reads only the project file, so a value is returned even when the decoder
        /// lacks IConstantBrakingDistance, and an unset value reads as false. The setter always
        /// updates the file and only then touches the decoder, so a decoder without the feature
        /// leaves the file as the sole record of the choice.
        /// </summary>
        public bool IsConstantBrakingDistanceActivatingSpeed0 { get => File.Behavior.IsConstantBrakingDistanceActivatingSpeed0 ?? false; set { File.Behavior.IsConstantBrakingDistanceActivatingSpeed0 = value; if (DecoderInternal is IConstantBrakingDistance decoder) decoder.IsConstantBrakingDistanceActivatingSpeed0 = value; } }
        /// <summary>
        /// Returns null rather than an empty array when the decoder does not support the feature,
        /// so callers must null-check before walking the configuration variables.
        /// </summary>
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingSpeed0Cv { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.IsConstantBrakingDistanceActivatingSpeed0Cv : null; }
        /// <summary>
        /// Goes through the property setter rather than the file, so the decoder copy is reset as
        /// well. Boolean flags reset to false without consulting the product CVs, unlike the
        /// numeric settings further down.
        /// </summary>
        public void IsConstantBrakingDistanceActivatingSpeed0FactoryReset() => IsConstantBrakingDistanceActivatingSpeed0 = false;
        /// <summary>
        /// Capability flags come only from the decoder. Without IConstantBrakingDistance they read
        /// false even if File.Behavior still holds a value for the matching setting.
        /// </summary>
        public bool HasConstantBrakingDistanceActivatingAbc { get => DecoderInternal is IConstantBrakingDistance decoder ? decoder.HasConstantBrakingDistanceActivatingAbc : false; }
        public bool IsConstantBrakingDistanceActivatingAbc { get => File.Behavior.IsConstantBrakingDistanceActivatingAbc ?? false; set { File.Behavior.IsConstantBrakingDistanceActivatingAbc = value; if (DecoderInternal is IConstantBrakingDistance decoder) decoder.IsConstantBrakingDistanceActivatingAbc = value; } }
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingAbcCv { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.IsConstantBrakingDistanceActivatingAbcCv : null; }
        public void IsConstantBrakingDistanceActivatingAbcFactoryReset() => IsConstantBrakingDistanceActivatingAbc = false;
        public bool HasConstantBrakingDistanceActivatingDc { get => DecoderInternal is IConstantBrakingDistance decoder ? decoder.HasConstantBrakingDistanceActivatingDc : false; }
        public bool IsConstantBrakingDistanceActivatingDc { get => File.Behavior.IsConstantBrakingDistanceActivatingDc ?? false; set { File.Behavior.IsConstantBrakingDistanceActivatingDc = value; if (DecoderInternal is IConstantBrakingDistance decoder) decoder.IsConstantBrakingDistanceActivatingDc = value; } }
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingDcCv { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.IsConstantBrakingDistanceActivatingDcCv : null; }
        public void IsConstantBrakingDistanceActivatingDcFactoryReset() => IsConstantBrakingDistanceActivatingDc = false;
        public bool HasConstantBrakingDistanceActivatingDcc { get => DecoderInternal is IConstantBrakingDistance decoder ? decoder.HasConstantBrakingDistanceActivatingDcc : false; }
        public bool IsConstantBrakingDistanceActivatingDcc { get => File.Behavior.IsConstantBrakingDistanceActivatingDcc ?? false; set { File.Behavior.IsConstantBrakingDistanceActivatingDcc = value; if (DecoderInternal is IConstantBrakingDistance decoder) decoder.IsConstantBrakingDistanceActivatingDcc = value; } }
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingDccCv { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.IsConstantBrakingDistanceActivatingDccCv : null; }
        public void IsConstantBrakingDistanceActivatingDccFactoryReset() => IsConstantBrakingDistanceActivatingDcc = false;
        public bool HasConstantBrakingDistanceActivatingDccAddress { get => DecoderInternal is IConstantBrakingDistance decoder ? decoder.HasConstantBrakingDistanceActivatingDccAddress : false; }
        /// <summary>
        /// Each activating flag has its own file field and decoder property, and no setter here
        /// changes another flag, so any combination of them can be true at once.
        /// </summary>
        public bool IsConstantBrakingDistanceActivatingDccAddress { get => File.Behavior.IsConstantBrakingDistanceActivatingDccAddress ?? false; set { File.Behavior.IsConstantBrakingDistanceActivatingDccAddress = value; if (DecoderInternal is IConstantBrakingDistance decoder) decoder.IsConstantBrakingDistanceActivatingDccAddress = value; } }
        public ConfigurationVariable[] IsConstantBrakingDistanceActivatingDccAddressCv { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.IsConstantBrakingDistanceActivatingDccAddressCv : null; }
        public void IsConstantBrakingDistanceActivatingDccAddressFactoryReset() => IsConstantBrakingDistanceActivatingDccAddress = false;
        public bool HasConstantBrakingDistanceSpeedThreshold { get => DecoderInternal is IConstantBrakingDistance decoder ? decoder.HasConstantBrakingDistanceSpeedThreshold : false; }
        /// <summary>
        /// Stored as a byte, so the threshold is 0 to 255, and an unset value reads as 0. The
        /// setter does not compare the value with ConstantBrakingDistanceSpeedThresholdMaximum,
        /// which the decoder may set lower than 255.
        /// </summary>
        public byte ConstantBrakingDistanceSpeedThreshold { get => File.Behavior.ConstantBrakingDistanceSpeedThreshold ?? 0; set { File.Behavior.ConstantBrakingDistanceSpeedThreshold = value; if (DecoderInternal is IConstantBrakingDistance decoder) decoder.ConstantBrakingDistanceSpeedThreshold = value; } }
        public ConfigurationVariable[] ConstantBrakingDistanceSpeedThresholdCv { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceSpeedThresholdCv : null; }
        /// <summary>
        /// Multiplier and Maximum come from the decoder when it supports the feature. Otherwise
        /// they fall back to 0.1098 and 255, the same pair used for every numeric setting in this
        /// part.
        /// </summary>
        public double ConstantBrakingDistanceSpeedThresholdMultiplier { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceSpeedThresholdMultiplier : 0.1098d; }
        public uint ConstantBrakingDistanceSpeedThresholdMaximum { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceSpeedThresholdMaximum : 255; }
        public void ConstantBrakingDistanceSpeedThresholdFactoryReset()
        {
            // The assignment sits inside the try, so an exception from the setter itself also
            // lands in the catch, and the setter then runs a second time with the fixed default.
            try
            {
                // Uses the product's CV default when one is present, else 0. Because it assigns
                // through the setter, the decoder receives the reset value too.
                ConstantBrakingDistanceSpeedThreshold = File.SolderaProduct.CVs.ConstantBrakingDistanceSpeedThreshold ?? 0;
            }
            catch (System.Exception)
            {
                // Any failure while reading the product CVs falls back to the same 0 that an unset
                // file value reads as.
                ConstantBrakingDistanceSpeedThreshold = 0;
            }
        }
        public bool HasConstantBrakingDistanceStoppingDistance { get => DecoderInternal is IConstantBrakingDistance decoder ? decoder.HasConstantBrakingDistanceStoppingDistance : false; }
        /// <summary>
        /// An unset stopping distance reads as 50. The reset below uses 50 both when the product
        /// supplies no default and when reading it fails.
        /// </summary>
        public byte ConstantBrakingDistanceStoppingDistance { get => File.Behavior.ConstantBrakingDistanceStoppingDistance ?? 50; set { File.Behavior.ConstantBrakingDistanceStoppingDistance = value; if (DecoderInternal is IConstantBrakingDistance decoder) decoder.ConstantBrakingDistanceStoppingDistance = value; } }
        public ConfigurationVariable[] ConstantBrakingDistanceStoppingDistanceCv { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceStoppingDistanceCv : null; }
        public double ConstantBrakingDistanceStoppingDistanceMultiplier { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceStoppingDistanceMultiplier : 0.1098d; }
        public uint ConstantBrakingDistanceStoppingDistanceMaximum { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceStoppingDistanceMaximum : 255; }
        public void ConstantBrakingDistanceStoppingDistanceFactoryReset()
        {
            try
            {
                // A null product default gives 50, matching the getter's fallback, so a reset with
                // no product data leaves the property reading 50.
                ConstantBrakingDistanceStoppingDistance = File.SolderaProduct.CVs.ConstantBrakingDistanceStoppingDistance ?? 50;
            }
            catch (System.Exception)
            {
                ConstantBrakingDistanceStoppingDistance = 50;
            }
        }
        public bool HasConstantBrakingDistanceAlternativeStoppingDistance { get => DecoderInternal is IConstantBrakingDistance decoder ? decoder.HasConstantBrakingDistanceAlternativeStoppingDistance : false; }
        /// <summary>
        /// An unset alternative stopping distance reads as 25, and the reset's null fallback also
        /// gives 25.
        /// </summary>
        public byte ConstantBrakingDistanceAlternativeStoppingDistance { get => File.Behavior.ConstantBrakingDistanceAlternativeStoppingDistance ?? 25; set { File.Behavior.ConstantBrakingDistanceAlternativeStoppingDistance = value; if (DecoderInternal is IConstantBrakingDistance decoder) decoder.ConstantBrakingDistanceAlternativeStoppingDistance = value; } }
        public ConfigurationVariable[] ConstantBrakingDistanceAlternativeStoppingDistanceCv { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceAlternativeStoppingDistanceCv : null; }
        public double ConstantBrakingDistanceAlternativeStoppingDistanceMultiplier { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceAlternativeStoppingDistanceMultiplier : 0.1098d; }
        public uint ConstantBrakingDistanceAlternativeStoppingDistanceMaximum { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceAlternativeStoppingDistanceMaximum : 255; }
        public void ConstantBrakingDistanceAlternativeStoppingDistanceFactoryReset()
        {
            try
            {
                // A product CV default takes priority over 25. Either value is written through the
                // setter to the file and the decoder.
                ConstantBrakingDistanceAlternativeStoppingDistance = File.SolderaProduct.CVs.ConstantBrakingDistanceAlternativeStoppingDistance ?? 25;
            }
            catch (System.Exception)
            {
                ConstantBrakingDistanceAlternativeStoppingDistance = 50;
            }
        }
        public bool HasConstantBrakingDistanceTest { get; }
        public byte ConstantBrakingDistanceTestFunctionKey { get => File.Behavior.ConstantBrakingDistanceTestFunctionKey ?? 0; set { File.Behavior.ConstantBrakingDistanceTestFunctionKey = value; if (DecoderInternal is IConstantBrakingDistance decoder) decoder.ConstantBrakingDistanceTestFunctionKey = value; } }
        /// <summary>
        /// The decoder's maximum function key is cast to byte. With no supporting decoder the
        /// maximum is 28.
        /// </summary>
        public byte ConstantBrakingDistanceTestFunctionKeyMaximum { get => (byte)((DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceTestFunctionKeyMaximum : 28); }
        public ConfigurationVariable[] ConstantBrakingDistanceTestFunctionKeyCv { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceTestFunctionKeyCv : null; }
        public void ConstantBrakingDistanceTest(ref bool isBrakingEnabled, System.Threading.CancellationTokenSource cancellationToken)
        {
        }
        public bool HasConstantBrakingDistanceSpeed { get => DecoderInternal is IConstantBrakingDistance decoder ? decoder.HasConstantBrakingDistanceSpeed : false; }
        /// <summary>
        /// A missing stored speed reads as 128. The cast to byte is applied after the null
        /// fallback, so it covers both the stored value and the default.
        /// </summary>
        public byte ConstantBrakingDistanceSpeed { get => (byte)(File.Behavior.ConstantBrakingDistanceSpeed ?? 128); set { File.Behavior.ConstantBrakingDistanceSpeed = value; if (DecoderInternal is IConstantBrakingDistance decoder) decoder.ConstantBrakingDistanceSpeed = value; } }
        public ConfigurationVariable[] ConstantBrakingDistanceSpeedCv { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceSpeedCv : null; }
        public double ConstantBrakingDistanceSpeedMultiplier { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceSpeedMultiplier : 0.1098d; }
        public uint ConstantBrakingDistanceSpeedMaximum { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceSpeedMaximum : 255; }
        public void ConstantBrakingDistanceSpeedFactoryReset()
        {
            try
            {
                // Resets to the product's CV default, or 128 when the product gives none. A
                // failure while reading it also falls back to 128.
                ConstantBrakingDistanceSpeed = File.SolderaProduct.CVs.ConstantBrakingDistanceSpeed ?? 128;
            }
            catch (System.Exception)
            {
                ConstantBrakingDistanceSpeed = 128;
            }
        }
        public bool HasConstantBrakingDistanceMaxSpeedDistance { get => DecoderInternal is IConstantBrakingDistance decoder ? decoder.HasConstantBrakingDistanceMaxSpeedDistance : false; }
        /// <summary>
        /// This setting is a ushort, unlike the byte settings around it, so values above 255 can be
        /// stored even though the fallback Maximum is 255. An unset value reads as 40.
        /// </summary>
        public ushort ConstantBrakingDistanceMaxSpeedDistance { get => File.Behavior.ConstantBrakingDistanceMaxSpeedDistance ?? 40; set { File.Behavior.ConstantBrakingDistanceMaxSpeedDistance = value; if (DecoderInternal is IConstantBrakingDistance decoder) decoder.ConstantBrakingDistanceMaxSpeedDistance = value; } }
        public ConfigurationVariable[] ConstantBrakingDistanceMaxSpeedDistanceCv { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceMaxSpeedDistanceCv : null; }
        public double ConstantBrakingDistanceMaxSpeedDistanceMultiplier { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceMaxSpeedDistanceMultiplier : 0.1098d; }
        /// <summary>
        /// Without a supporting decoder the maximum is 255, the same as for the byte settings, even
        /// though the property type allows up to 65535.
        /// </summary>
        public uint ConstantBrakingDistanceMaxSpeedDistanceMaximum { get => (DecoderInternal is IConstantBrakingDistance decoder) ? decoder.ConstantBrakingDistanceMaxSpeedDistanceMaximum : 255; }
        public void ConstantBrakingDistanceMaxSpeedDistanceFactoryReset()
        {
            try
            {
                // Resets to the product default or 40. The ushort setter forwards the value to the
                // decoder when the decoder supports the feature.
                ConstantBrakingDistanceMaxSpeedDistance = File.SolderaProduct.CVs.ConstantBrakingDistanceMaxSpeedDistance ?? 40;
            }
            catch (System.Exception)
            {
                ConstantBrakingDistanceMaxSpeedDistance = 40;
            }
        }
        /// <summary>
        /// Like the other Has flags, this one comes only from the decoder and reads false when
        /// DecoderInternal does not implement IConstantBrakingDistance.
        /// </summary>
        public bool HasConstantBrakingDistanceSlowSpeedDistance { get => DecoderInternal is IConstantBrakingDistance decoder ? decoder.HasConstantBrakingDistanceSlowSpeedDistance : false; }
    }
}
