using System.Collections.Generic;

namespace PriteDor.Models.Implementions
{
    /// <summary>
    /// Describes the two parameters (PWM 2 and PWM 3) of an XP5.1 output effect code: whether the
    /// effect has them, their label, range and display factor. GetAuxiliaryEffectInformation gives
    /// null for an effect code without a description, and the connector then shows no parameters.
    /// </summary>
    public class AuxiliaryEffectInformation
    {
        // Effect code -> description. The code names the parameters of no effect code yet, so the
        // table holds none and every effect reads as one without parameters.
        private static readonly Dictionary<byte, AuxiliaryEffectInformation> Descriptions = new Dictionary<byte, AuxiliaryEffectInformation>();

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

        public static AuxiliaryEffectInformation GetAuxiliaryEffectInformation(byte effect)
        {
            return Descriptions.TryGetValue(effect, out var information) ? information : null;
        }
    }
}
