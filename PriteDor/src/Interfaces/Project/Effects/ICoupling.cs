/*
 * Declares coupling settings: a repeat count, activating, holding and break times, a holding
 * current, holding and activating Pwm values, and an interchange switch. Each has its own Has flag
 * beside the overall HasCoupling flag, plus a value and a ConfigurationVariable array. The byte
 * settings add a uint Maximum, and all of them except the repeat count add a double Multiplier. No
 * reset method is declared for any of them.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    public interface ICoupling
    {
        bool HasCoupling { get; }

        bool HasCouplingRepeat { get; }

        /// <summary>
        /// As a byte, the repeat count is held to 0 through 255 by its type, whatever
        /// CouplingRepeatMaximum reports.
        /// </summary>
        byte CouplingRepeat { get; set; }
        ConfigurationVariable[] CouplingRepeatCv { get; }
        uint CouplingRepeatMaximum { get; }

        bool HasCouplingTimeActivating { get; }

        byte CouplingTimeActivating { get; set; }
        ConfigurationVariable[] CouplingTimeActivatingCv { get; }
        uint CouplingTimeActivatingMaximum { get; }
        double CouplingTimeActivatingMultiplier { get; }

        bool HasCouplingTimeHolding { get; }

        byte CouplingTimeHolding { get; set; }
        ConfigurationVariable[] CouplingTimeHoldingCv { get; }
        uint CouplingTimeHoldingMaximum { get; }
        double CouplingTimeHoldingMultiplier { get; }

        bool HasCouplingCurrentHolding { get; }

        byte CouplingCurrentHolding { get; set; }
        ConfigurationVariable[] CouplingCurrentHoldingCv { get; }
        uint CouplingCurrentHoldingMaximum { get; }
        double CouplingCurrentHoldingMultiplier { get; }

        bool HasCouplingTimeBreak { get; }

        byte CouplingTimeBreak { get; set; }
        ConfigurationVariable[] CouplingTimeBreakCv { get; }
        uint CouplingTimeBreakMaximum { get; }
        double CouplingTimeBreakMultiplier { get; }

        bool HasCouplingPwmHolding { get; }

        byte CouplingPwmHolding { get; set; }
        ConfigurationVariable[] CouplingPwmHoldingCv { get; }
        uint CouplingPwmHoldingMaximum { get; }
        double CouplingPwmHoldingMultiplier { get; }

        bool HasCouplingPwmActivating { get; }

        byte CouplingPwmActivating { get; set; }
        ConfigurationVariable[] CouplingPwmActivatingCv { get; }
        uint CouplingPwmActivatingMaximum { get; }
        double CouplingPwmActivatingMultiplier { get; }

        bool HasCouplingInterchanged { get; }

        /// <summary>
        /// This is the only bool setting in the interface, so it has no Maximum or Multiplier.
        /// </summary>
        bool IsCouplingInterchanged { get; set; }
        ConfigurationVariable[] IsCouplingInterchangedCv { get; }
    }
}
