/*
 * Describes one state of an automatic-mode scenario: an Id that cannot be set through the
 * interface, an editable Name, a list of conditions, a list of actions and a Target state.
 * Conditions and actions are created by passing a type to AddCondition or AddAction;
 * GetPossibleConditionTypes and GetPossibleActionTypes list the type choices. Because Target has
 * the same interface type, one state can point to another state.
 */
using BrilaTor.Models.Cars;

namespace PriteDor.Interfaces.CommandStation
{
    public interface IAutomaticModeScenarioState
    {
        //
        // Properties (general)
        //
        public ushort Id { get; }
        public string Name { get; set; }
        //
        // Conditions
        //
        public AutomaticModeScenarioStateConditionTypes[] GetPossibleConditionTypes();
        public IAutomaticModeScenarioStateCondition[] GetConditions();
        /// <summary>
        /// Returns the new condition object, and RemoveCondition later takes that same object.
        /// </summary>
        public IAutomaticModeScenarioStateCondition AddCondition(AutomaticModeScenarioStateConditionTypes type);
        public void RemoveCondition(IAutomaticModeScenarioStateCondition state);
        //
        // Actions
        //
        public AutomaticModeScenarioStateActionTypes[] GetPossibleActionTypes();
        public IAutomaticModeScenarioStateAction[] GetActions();
        /// <summary>
        /// Returns the new action object, and RemoveAction later takes that same object.
        /// </summary>
        public IAutomaticModeScenarioStateAction AddAction(AutomaticModeScenarioStateActionTypes type);
        public void RemoveAction(IAutomaticModeScenarioStateAction state);
        //
        // Properties (targets)
        //
        public IAutomaticModeScenarioState Target { get; set; }
    }
}
