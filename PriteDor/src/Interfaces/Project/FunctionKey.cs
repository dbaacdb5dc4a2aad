/*
 * Models function keys and their collection. IFunctionKeys returns, adds and removes IFunctionKey
 * objects, and handles toggling between keys: one member lists the possible partners for a key,
 * one returns warnings for a pair, and ToggleFunctionKey acts on that pair.
 */
using BrilaTor.Enums;
using PriteDor.Models;
using System.ComponentModel;

namespace PriteDor.Interfaces.Project
{
    public interface IFunctionKey: System.ComponentModel.INotifyPropertyChanged
    {
        byte Number
        { get; }
        string Name
        { get; set; }

        bool CanEnabledAtDirectCurrent
        { get; }
        Models.ConfigurationVariable[] EnabledAtDirectCurrentCv
        { get; }
        bool EnabledAtDirectCurrent
        { get; set; }
        void EnabledAtDirectCurrentFactoryReset();

        bool CanControlledByConsistAddress
        { get; }
        bool IsControlledByConsistAddress
        { get; set; }
        Models.ConfigurationVariable[] IsControlledByConsistAddressCv
        { get; }
        void IsControlledByConsistAddressFactoryReset();

        /// <summary>
        /// Backwards consist control has a Can flag and a value but, unlike the forward consist
        /// control above, no Cv array or reset.
        /// </summary>
        bool CanControlledByConsistAddressBackwards
        { get; }
        bool IsControlledByConsistAddressBackwards
        { get; set; }
        bool CanToggleFunctionKey
        { get; }
    }
    public interface IFunctionKeys
    {
        IFunctionKey[] GetFunctionKeys();
        IFunctionKey AddFunctionKey(byte number);
        void RemoveFunctionKey(IFunctionKey functionKey);

        bool CanToggleFunctionKey
        { get; }
        IFunctionKey[] GetToggleFunctionKeyPossibilities(IFunctionKey functionKey);
        string[] GetToggleFunctionKeyWarnings(IFunctionKey functionKey1, IFunctionKey functionKey2);
        void ToggleFunctionKey(IFunctionKey functionKey1, IFunctionKey functionKey2);
    }
}
