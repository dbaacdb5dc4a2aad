/*
 * Declares two event triggers of identical shape, each tied to a function key. For each trigger, a
 * Has flag and a Can flag sit beside an enable switch that has its own Cv array. A method returns
 * the candidate keys, and a settable property holds the selected IFunctionKey with a second Cv
 * array.
 */
using PriteDor.Models;

namespace PriteDor.Interfaces.Project
{
    public interface IFunctionKeyEventTrigger1
    {
        bool HasFunctionKeyEventTrigger1
        { get; }

        bool CanFunctionKeyEventTrigger1Enabled
        { get; }
        bool IsFunctionKeyEventTrigger1Enabled
        { get; set; }
        ConfigurationVariable[] IsFunctionKeyEventTrigger1EnabledCv
        { get; }

        IFunctionKey[] GetFunctionKeyEventTrigger1PossibleFunctionKeys();
        IFunctionKey FunctionKeyEventTrigger1FunctionKey
        { get; set; }
        ConfigurationVariable[] FunctionKeyEventTrigger1FunctionKeyCv
        { get; }
    }
    public interface IFunctionKeyEventTrigger2
    {
        bool HasFunctionKeyEventTrigger2
        { get; }

        bool CanFunctionKeyEventTrigger2Enabled
        { get; }
        bool IsFunctionKeyEventTrigger2Enabled
        { get; set; }
        ConfigurationVariable[] IsFunctionKeyEventTrigger2EnabledCv
        { get; }

        IFunctionKey[] GetFunctionKeyEventTrigger2PossibleFunctionKeys();
        IFunctionKey FunctionKeyEventTrigger2FunctionKey
        { get; set; }
        ConfigurationVariable[] FunctionKeyEventTrigger2FunctionKeyCv
        { get; }
    }
}
