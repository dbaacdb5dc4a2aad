/*
 * This interface has no access modifier, so it is internal. It lists blink generators and holds
 * one speed setting with a Has flag, a byte value, a Cv array, a Maximum, a Multiplier and a
 * reset.
 */
using BrilaTor.Enums;

namespace PriteDor.Interfaces.Project
{
    interface IExtendedBlinkGenerators
    {
        bool HasExtendedBlinkGenerators
        { get; }

        Effects.IExtendedBlinkGenerator[] GetBlinkGenerators();

        bool HasBlinkGeneratorSpeed
        { get; }

        byte BlinkGeneratorSpeed
        { get; set; }
        PriteDor.Models.ConfigurationVariable[] BlinkGeneratorSpeedCv
        { get; }
        uint BlinkGeneratorSpeedMaximum
        { get; }
        double BlinkGeneratorSpeedMultiplier
        { get; }
        void BlinkGeneratorSpeedFactoryReset();
    }
}
