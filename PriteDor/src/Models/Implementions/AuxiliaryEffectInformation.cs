using System.Collections.Generic;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Describes the two parameters (PWM 2 and PWM 3) that an output effect code of the XP 5.1
    /// decoder takes: whether each is used, its label, its range and the factor of its raw value.
    /// Codes without an entry take no parameters.
    /// </summary>
    public class AuxiliaryEffectInformation
    {
        /// <summary>
        /// The known parameter descriptions by effect code. The project ships none, so every code
        /// reads as one without parameters until entries are added here.
        /// </summary>
        public static Dictionary<byte, AuxiliaryEffectInformation> Effects { get; } = new Dictionary<byte, AuxiliaryEffectInformation>();

        public byte Code { get; set; }

        public bool HasPwm2 { get; set; }
        public string Pwm2Translation { get; set; } = string.Empty;
        public double Pwm2Min { get; set; }
        public double Pwm2Max { get; set; } = 1;
        public double Pwm2Factor { get; set; } = 1.0;

        public bool HasPwm3 { get; set; }
        public string Pwm3Translation { get; set; } = string.Empty;
        public double Pwm3Min { get; set; }
        public double Pwm3Max { get; set; } = 1;
        public double Pwm3Factor { get; set; } = 1.0;

        /// <summary>
        /// The description of the given effect code, or null when the code has none.
        /// </summary>
        public static AuxiliaryEffectInformation GetAuxiliaryEffectInformation(byte code)
        {
            return Effects.TryGetValue(code, out var information) ? information : null;
        }
    }
}
