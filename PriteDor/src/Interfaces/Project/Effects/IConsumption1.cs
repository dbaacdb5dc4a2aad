/*
 * Declares consumption 1 settings: an overall Has flag and two byte settings, a time and an empty
 * speed, each with its own Has flag, Cv array and uint Maximum.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Effects
{
    /// <summary>
    /// Internal by default, having no access modifier; neither setting declares a Multiplier or
    /// FactoryReset.
    /// </summary>
    interface IConsumption1
    {
        bool HasConsumption1 { get; }

        bool HasConsumption1Time { get; }

        byte Consumption1Time { get; set; }
        ConfigurationVariable[] Consumption1TimeCv { get; }

        uint Consumption1TimeMaximum { get; }

        bool HasConsumption1EmptySpeed { get; }

        byte Consumption1EmptySpeed { get; set; }
        ConfigurationVariable[] Consumption1EmptySpeedCv { get; }

        uint Consumption1EmptySpeedMaximum { get; }
    }

}
