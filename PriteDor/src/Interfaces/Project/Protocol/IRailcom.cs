/*
 * Declares two contracts for a project's RailCom settings. IRailcom groups each setting as a value
 * property, a ConfigurationVariable array for that value and a FactoryReset method, and each
 * option group also carries a get-only Has flag. IRailcomFunction adds per-function RailCom
 * settings on top of IFunctionKey, and listeners can subscribe to PropertyChanged through
 * INotifyPropertyChanged.
 */
using System.ComponentModel;
using BrilaTor.Enums.RailCom;
using PriteDor.Models;

namespace PriteDor.Interfaces.Project.Protocol
{
    public interface IRailcom
    {
        #region LOCOMOTIVE_TYPES

        /// <summary>
        /// HasRailcom is get-only while IsRailcomEnabled is settable, so whether the feature exists
        /// and whether it is switched on are held separately; nothing in the interface ties one to
        /// the other.
        /// </summary>
        public bool HasRailcom { get; }

        public bool IsRailcomEnabled { get; set; }

        public ConfigurationVariable[] IsRailcomEnabledCv { get; }

        void IsRailcomEnabledFactoryReset();

        /// <summary>
        /// The name, type and icon groups have no Has flag of their own, only a value, its
        /// ConfigurationVariable array and a reset.
        /// </summary>
        public string RailComLocomotiveName { get; set; }

        public ConfigurationVariable[] RailComLocomotiveNameCv { get; }

        void RailComLocomotiveNameFactoryReset();

        public eEsuLocoType RailComLocomotiveType { get; set; }

        public ConfigurationVariable[] RailComLocomotiveTypeCv { get; }

        void RailComLocomotiveTypeFactoryReset();

        public eEsuLocoIcon RailComLocomotiveIcon { get; set; }

        public ConfigurationVariable[] RailComLocomotiveIconCv { get; }

        void RailComLocomotiveIconFactoryReset();

        #endregion LOCOMOTIVE_TYPES

        #region OPTIONS

        #region OPTION_RAILCOM_CHANNEL_1

        public bool HasRailcomChannel1 { get; }

        public bool IsRailcomChannel1Enabled { get; set; }

        public ConfigurationVariable[] IsRailcomChannel1EnabledCv { get; }

        void IsRailcomChannel1EnabledFactoryReset();

        #endregion OPTION_RAILCOM_CHANNEL_1

        #region OPTION_RAILCOM_CHANNEL_2

        public bool HasRailcomChannel2 { get; }

        public bool IsRailcomChannel2Enabled { get; set; }

        public ConfigurationVariable[] IsRailcomChannel2EnabledCv { get; }

        void IsRailcomChannel2EnabledFactoryReset();

        #endregion OPTION_RAILCOM_CHANNEL_2

        #region OPTION_RAILCOM_CHANNEL_1_AUTO_OFF

        public bool HasRailcomChannel1AutoOff { get; }

        public bool IsRailcomChannel1AutoOffEnabled { get; set; }

        public ConfigurationVariable[] IsRailcomChannel1AutoOffEnabledCv { get; }

        void IsRailcomChannel1AutoOffEnabledFactoryReset();

        #endregion OPTION_RAILCOM_CHANNEL_1_AUTO_OFF

        #region OPTION_RAILCOM_PLUS

        public bool HasRailcomPlus { get; }

        public bool IsRailcomPlusEnabled { get; set; }

        public ConfigurationVariable[] IsRailcomPlusEnabledCv { get; }

        void IsRailcomPlusEnabledFactoryReset();

        #endregion OPTION_RAILCOM_PLUS

        #region OPTION_RAILCOM_DYNAMIC_SPEED_FACTOR

        public bool HasRailcomRealSpeedFactor { get; }

        /// <summary>
        /// Unlike the other option groups this value is a byte rather than a bool, so it ranges
        /// from 0 to 255, and no Maximum or Multiplier is declared for it.
        /// </summary>
        public byte RailcomRealSpeedFactor { get; set; }

        public ConfigurationVariable[] RailcomRealSpeedFactorCv { get; }

        void RailcomRealSpeedFactorFactoryReset();

        #endregion OPTION_RAILCOM_DYNAMIC_SPEED_FACTOR

        #endregion OPTIONS
    }

    /// <summary>
    /// Because this extends IFunctionKey, each RailCom function setting belongs to a function key
    /// object, and INotifyPropertyChanged lets listeners follow changes to it.
    /// </summary>
    public interface IRailcomFunction : IFunctionKey, INotifyPropertyChanged
    {
        #region RAILCOM_FUNCTION_TYPE

        /// <summary>
        /// HasRailcomFunction and FunctionRailComType form the only group here with no
        /// ConfigurationVariable array or factory reset; the inverse, moment and icon groups each
        /// have both.
        /// </summary>
        public bool HasRailcomFunction { get; }

        public eFunctionType FunctionRailComType { get; set; }

        #endregion RAILCOM_FUNCTION_TYPE

        #region INVERSE_FUNCTION

        public bool IsFunctionInverse { get; set; }

        public ConfigurationVariable[] IsFunctionInverseCv { get; }

        void IsFunctionInverseFactoryReset();

        #endregion INVERSE_FUNCTION

        #region MOMENT_FUNCTION

        public bool IsFunctionMoment { get; set; }

        public ConfigurationVariable[] IsFunctionMomentCv { get; }

        void IsFunctionMomentFactoryReset();

        #endregion MOMENT_FUNCTION

        #region RAILCOM_FUNCTION_ICON

        public eFunctionIcon FunctionRailComIcon { get; set; }

        public ConfigurationVariable[] FunctionRailComIconCv { get; }

        void FunctionRailComIconFactoryReset();

        #endregion RAILCOM_FUNCTION_ICON
    }
}
