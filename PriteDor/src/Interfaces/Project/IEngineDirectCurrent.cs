/*
 * Declares the direct-current settings of the engine. They are three boolean motor-control
 * switches, a speed adjustment, a minimum voltage and a separate minimum voltage for sound, a
 * maximum voltage, a hysteresis and a maximum speed. Every setting has a Has flag, a
 * ConfigurationVariable array and a parameterless FactoryReset, and the numeric settings are
 * shorts with a short Maximum. Only some also declare a double Multiplier, and
 * HasEngineDirectCurrent covers the group as a whole.
 */
namespace PriteDor.Interfaces.Project
{
    public interface IEngineDirectCurrent
    {

        bool HasEngineDirectCurrent
        { get; }

        #region Engine direct current modes

        #region no capacitor mode

        bool HasMotorControlTheoryAnalogNoSpeedCheck
        { get; }

        bool UseMotorControlTheoryAnalogNoSpeedCheck
        { get; set; }
        Models.ConfigurationVariable[] UseMotorControlTheoryAnalogNoSpeedCheckCv
        { get; }
        /// <summary>
        /// This reset name drops the Check suffix that the property and Cv members carry, so search
        /// for it by this exact name.
        /// </summary>
        void UseMotorControlTheoryAnalogNoSpeedFactoryReset();


        bool HasDirectCurrentDirectVoltageSpeedAdjust
        { get; }

        /// <summary>
        /// A signed short with a Maximum but no Minimum or Multiplier.
        /// </summary>
        short DirectCurrentDirectVoltageSpeedAdjust
        { get; set; }
        short DirectCurrentDirectVoltageSpeedAdjustMaximum
        { get; }
        Models.ConfigurationVariable[] DirectCurrentDirectVoltageSpeedAdjustCv
        { get; }
        void DirectCurrentDirectVoltageSpeedAdjustFactoryReset();

        #endregion

        #region Max speed adjustment

        bool HasMotorControlTheoryAnalogMaxSpeedCheck
        { get; }

        bool UseMotorControlTheoryAnalogMaxSpeedCheck
        { get; set; }
        Models.ConfigurationVariable[] UseMotorControlTheoryAnalogMaxSpeedCheckCv
        { get; }
        void UseMotorControlTheoryAnalogMaxSpeedCheckFactoryReset();


        bool HasMotorControlTheoryAnalogMaxSpeedCheckVoltage
        { get; }

        bool UseMotorControlTheoryAnalogMaxSpeedCheckVoltage
        { get; set; }
        Models.ConfigurationVariable[] UseMotorControlTheoryAnalogMaxSpeedCheckVoltageCv
        { get; }
        void UseMotorControlTheoryAnalogMaxSpeedCheckVoltageFactoryReset();

        #endregion

        #endregion


        #region Direct current parameter

        #region Minimum voltage

        bool HasDirectCurrentMinimumVoltage
        { get; }

        /// <summary>
        /// A short, so the type allows -32768 to 32767; the short Maximum below narrows that range,
        /// and the Multiplier is a double.
        /// </summary>
        short DirectCurrentMinimumVoltage
        { get; set; }
        short DirectCurrentMinimumVoltageMaximum
        { get; }
        double DirectCurrentMinimumVoltageMultiplier
        { get; }
        Models.ConfigurationVariable[] DirectCurrentMinimumVoltageCv
        { get; }
        void DirectCurrentMinimumVoltageFactoryReset();


        bool HasDirectCurrentMinimumVoltageSound
        { get; }

        /// <summary>
        /// The sound minimum is its own settable property, with its own Maximum, Multiplier, Cv
        /// array and reset.
        /// </summary>
        short DirectCurrentMinimumVoltageSound
        { get; set; }
        short DirectCurrentMinimumVoltageSoundMaximum
        { get; }
        double DirectCurrentMinimumVoltageSoundMultiplier
        { get; }
        Models.ConfigurationVariable[] DirectCurrentMinimumVoltageSoundCv
        { get; }
        void DirectCurrentMinimumVoltageSoundFactoryReset();

        #endregion

        #region Maximum voltage

        bool HasDirectCurrentMaximumVoltage
        { get; }

        short DirectCurrentMaximumVoltage
        { get; set; }

        short DirectCurrentMaximumVoltageMaximum
        { get; }
        double DirectCurrentMaximumVoltageMultiplier
        { get; }
        Models.ConfigurationVariable[] DirectCurrentMaximumVoltageCv
        { get; }
        void DirectCurrentMaximumVoltageFactoryReset();

        #endregion


        #region Hysterese

        bool HasDirectCurrentHysterese
        { get; }

        /// <summary>
        /// Hysterese has a Maximum but no Multiplier, like the speed adjustment above.
        /// </summary>
        short DirectCurrentHysterese
        { get; set; }
        short DirectCurrentHystereseMaximum
        { get; }
        Models.ConfigurationVariable[] DirectCurrentHystereseCv
        { get; }
        void DirectCurrentHystereseFactoryReset();

        #endregion

        #region maximum speed

        bool HasDirectCurrentMaximumSpeed
        { get; }

        /// <summary>
        /// Maximum speed carries its own short Maximum as well as a Multiplier.
        /// </summary>
        short DirectCurrentMaximumSpeed
        { get; set; }
        short DirectCurrentMaximumSpeedMaximum
        { get; }
        double DirectCurrentMaximumSpeedMultiplier
        { get; }
        Models.ConfigurationVariable[] DirectCurrentMaximumSpeedCv
        { get; }
        void DirectCurrentMaximumSpeedFactoryReset();

        #endregion


        #endregion


    }

}
