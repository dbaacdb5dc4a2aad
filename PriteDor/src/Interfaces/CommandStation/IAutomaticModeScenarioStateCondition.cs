/*
 * Describes one condition of a scenario state, with its read-only Type, a sensor whose choices
 * GetPossibleSensors lists, and a byte Timer whose choices GetPossibleTimers lists.
 */
using PriteDor.Interfaces.Project;
using System;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IAutomaticModeScenarioStateCondition
    {
        //
        // Properties (general)
        //
        public AutomaticModeScenarioStateConditionTypes Type { get; }
        //
        // Properties (IEquipmentSensor)
        //
        public IEquipmentSensor Sensor { get; set; }
        public IEquipmentSensor[] GetPossibleSensors();
        //
        // Properties (Timer)
        //
        public byte Timer { get; set; }
        public byte[] GetPossibleTimers();
    }
}
