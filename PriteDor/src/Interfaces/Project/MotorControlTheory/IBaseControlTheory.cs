/*
 * Declares the base motor control settings, with HasBaseControlTheory as a flag above them all.
 * Each setting is a group of a Has flag, a value and its ConfigurationVariable array, an optional
 * maximum and multiplier, and its own FactoryReset method.
 */
using PriteDor.Models;
using System;

namespace PriteDor.Interfaces.Project.MotorControlTheory
{
    public interface IBaseControlTheory
    {
        bool HasBaseControlTheory { get; }

        bool HasControlTheoryEnabled { get; }
        bool IsControlTheoryEnabled { get; set; }
        ConfigurationVariable[] IsControlTheoryEnabledCv { get; }
        void IsControlTheoryEnabledFactoryReset();

        bool HasControlTheoryOffset { get; }
        byte ControlTheoryOffset { get; set; }
        ConfigurationVariable[] ControlTheoryOffsetCv { get; }
        uint ControlTheoryOffsetMaximum { get; }
        void ControlTheoryOffsetFactoryReset();

        bool HasControlTheoryMeasurementGapEMF { get; }
        byte ControlTheoryMeasurementGapEMF { get; set; }
        ConfigurationVariable[] ControlTheoryMeasurementGapEMFCv { get; }
        uint ControlTheoryMeasurementGapEMFMaximum { get; }
        double ControlTheoryMeasurementGapEMFMultiplier { get; }
        void ControlTheoryMeasurementGapEMFFactoryReset();

        bool HasKickPulse { get; }
        /// <summary>
        /// KickPulse is the only group here whose value and maximum are both UInt32, which is why
        /// System is imported; the other values are byte or bool.
        /// </summary>
        UInt32 KickPulse { get; set; }
        ConfigurationVariable[] KickPulseCv { get; }
        UInt32 KickPulseMaximum { get; }
        double KickPulseMultiplier { get; }
        void KickPulseFactoryReset();
    }
}
