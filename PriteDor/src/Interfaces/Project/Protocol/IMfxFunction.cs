/*
 * Extends IFunctionKey and INotifyPropertyChanged, so implementers must also provide the
 * PropertyChanged event. It adds the mfx function icon and a moment flag, each with its variables
 * and a reset method.
 */
using BrilaTor.Enums.Mfx;
using PriteDor.Models;
using System.ComponentModel;

namespace PriteDor.Interfaces.Project.Protocol
{
    public interface IMfxFunction : IFunctionKey, INotifyPropertyChanged
    {
        bool HasMfxFunction { get; }

        eFunctionIcon FunctionMfxIcon { get; set; }
        ConfigurationVariable[] FunctionMfxIconCv { get; }
        void FunctionMfxIconFactoryReset();
        bool IsFunctionMoment { get; set; }
        ConfigurationVariable[] IsFunctionMomentCv { get; }

        void IsFunctionMomentFactoryReset();
    }
}
