/*
 * The enums list the action kinds a scenario state can have (Accessory, Locomotive or Timer) and
 * the condition kinds (Sensor or Timer). IAutomaticMode reports through its Has flags which
 * features are offered and lists its scenarios. It starts or stops the run through
 * AutomaticModeIsRunning and exposes the active scenario and state.
 */
using BrilaTor.Models.SolderaProductDatabase;
using System.ComponentModel;
using Xamarin.Forms;

namespace PriteDor.Interfaces.CommandStation
{     
    public enum AutomaticModeScenarioStateActionTypes
    {
        Accessory,
        Locomotive,
        Timer
    }

    public enum AutomaticModeScenarioStateConditionTypes
    {
        Sensor,
        Timer
    }

    public interface IAutomaticMode : INotifyPropertyChanged
    { 
        bool HasAutomaticMode { get; }

        bool HasScenario { get; }

        IAutomaticModeScenario[] GetAutomaticModeScenarios();

        bool HasMultipleScenarios { get;  }

        bool HasAutomaticModeIsRunning { get; }

        bool AutomaticModeIsRunning { get; set; }

        IAutomaticModeScenario AutomaticModeActiveScenario { get; }

        IAutomaticModeScenarioState AutomaticModeActiveScenarioState { get; }

        IAutomaticModeScenario AutomaticModeImportScenario(AutomaticModeScenario automaticModeScenario);
    }
}
