using System.ComponentModel;
using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;

namespace PriteDor.Models.Implementions
{
    public abstract partial class BaseDecoder : IProject, IDecoder, INotifyPropertyChanged
    {

        #region SpeedSteps 28
     

        ///<summary>
        ///ConfigurationVariable CV 67
        ///</summary>
        private ConfigurationVariable SpeedStep1ConfigurationVariable
        {
            // Each step's entry is created on first access and then cached in its backing field.
            // All later reads, writes, the Cv array and the factory reset share that one instance.
            get
            {
                // A null field means the entry was never requested. After the first call it is
                // never reset to null here, so the creation arguments below are used only once per
                // decoder object.
                if (speedStep1ConfigurationVariable is null)
                {
                    // The CV number is 66 plus the step number: step 1 maps to 67 and step 25 to
                    // 91. Changing one number moves that step onto a different variable in the
                    // decoder.
                    speedStep1ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        67,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 1",
                        1);
                }
                // The same cached instance is returned every time, so values written through
                // SpeedStep1 are seen by SpeedStep1Cv and by the factory reset.
                return speedStep1ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep1
        {
            // A null Value means nothing has been set or read for this step yet. The getter then
            // reports DefaultValue, so callers always get a byte and never see the null.
            get => SpeedStep1ConfigurationVariable.Value ?? SpeedStep1ConfigurationVariable.DefaultValue;
            set
            {
                // Writing only changes the cached entry's Value. Nothing here sends it to the
                // decoder; the value reaches the hardware only through whatever consumes the Cv
                // arrays.
                SpeedStep1ConfigurationVariable.Value = value;
            }
        }        

        /// <summary>
        /// A new one-element array and a new ConfigurationVariable are built on every access from
        /// the cached entry. Callers should not keep the result and expect it to follow later
        /// changes to SpeedStep1.
        /// </summary>
        public virtual ConfigurationVariable[] SpeedStep1Cv => new[] {  new ConfigurationVariable(SpeedStep1ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 68
        ///</summary>
        private ConfigurationVariable SpeedStep2ConfigurationVariable
        {
            // Same lazy pattern as step 1, with CV 68 for step 2.
            get
            {
                if (speedStep2ConfigurationVariable is null)
                {
                    // The last argument differs from step to step and rises with the step number.
                    // Keep each step's arguments together when editing.
                    speedStep2ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        68,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 2",
                        2);
                }
                return speedStep2ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep2
        {
            // Falls back to DefaultValue while no Value is set, as for step 1.
            get => SpeedStep2ConfigurationVariable.Value ?? SpeedStep2ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep2ConfigurationVariable.Value = value;
            }
        }

        /// <summary>
        /// Builds a fresh wrapper on each access, so every read gives a separate array.
        /// </summary>
        public virtual ConfigurationVariable[] SpeedStep2Cv => new[] {  new ConfigurationVariable(SpeedStep2ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 69
        ///</summary>
        private ConfigurationVariable SpeedStep3ConfigurationVariable
        {
            get
            {
                if (speedStep3ConfigurationVariable is null)
                {
                    // CV 69 is 66 plus 3. The region keeps this fixed offset for every step.
                    speedStep3ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        69,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 3",
                        4);
                }
                return speedStep3ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep3
        {
            // The ?? fallback means an unset step reads as its default, not as zero.
            get => SpeedStep3ConfigurationVariable.Value ?? SpeedStep3ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep3ConfigurationVariable.Value = value;
            }
        }

        /// <summary>
        /// The array holds exactly one entry because each speed step lives in a single variable.
        /// </summary>
        public virtual ConfigurationVariable[] SpeedStep3Cv => new[] {  new ConfigurationVariable(SpeedStep3ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 70
        ///</summary>
        private ConfigurationVariable SpeedStep4ConfigurationVariable
        {
            get
            {
                if (speedStep4ConfigurationVariable is null)
                {
                    // CV 70 for step 4. Steps map to consecutive variable numbers with no gaps.
                    speedStep4ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        70,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 4",
                        7);
                }
                return speedStep4ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep4
        {
            // Same null-to-default rule as the other steps.
            get => SpeedStep4ConfigurationVariable.Value ?? SpeedStep4ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep4ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep4Cv => new[] {  new ConfigurationVariable(SpeedStep4ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 71
        ///</summary>
        private ConfigurationVariable SpeedStep5ConfigurationVariable
        {
            get
            {
                if (speedStep5ConfigurationVariable is null)
                {
                    // CV 71 for step 5.
                    speedStep5ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        71,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 5",
                        10);
                }
                return speedStep5ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep5
        {
            // An unset Value yields DefaultValue.
            get => SpeedStep5ConfigurationVariable.Value ?? SpeedStep5ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep5ConfigurationVariable.Value = value;
            }
        }

        /// <summary>
        /// A fresh wrapper is built on each access.
        /// </summary>
        public virtual ConfigurationVariable[] SpeedStep5Cv => new[] {  new ConfigurationVariable(SpeedStep5ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 72
        ///</summary>
        private ConfigurationVariable SpeedStep6ConfigurationVariable
        {
            get
            {
                if (speedStep6ConfigurationVariable is null)
                {
                    // CV 72 for step 6.
                    speedStep6ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        72,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 6",
                        14);
                }
                return speedStep6ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep6
        {
            get => SpeedStep6ConfigurationVariable.Value ?? SpeedStep6ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep6ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep6Cv => new[] {  new ConfigurationVariable(SpeedStep6ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 73
        ///</summary>
        private ConfigurationVariable SpeedStep7ConfigurationVariable
        {
            get
            {
                if (speedStep7ConfigurationVariable is null)
                {
                    // CV 73 for step 7.
                    speedStep7ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        73,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 7",
                        18);
                }
                return speedStep7ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep7
        {
            get => SpeedStep7ConfigurationVariable.Value ?? SpeedStep7ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep7ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep7Cv => new[] {  new ConfigurationVariable(SpeedStep7ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 74
        ///</summary>
        private ConfigurationVariable SpeedStep8ConfigurationVariable
        {
            get
            {
                if (speedStep8ConfigurationVariable is null)
                {
                    // CV 74 for step 8.
                    speedStep8ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        74,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 8",
                        23);
                }
                return speedStep8ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep8
        {
            get => SpeedStep8ConfigurationVariable.Value ?? SpeedStep8ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep8ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep8Cv => new[] {  new ConfigurationVariable(SpeedStep8ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 75
        ///</summary>
        private ConfigurationVariable SpeedStep9ConfigurationVariable
        {
            get
            {
                if (speedStep9ConfigurationVariable is null)
                {
                    // CV 75 for step 9.
                    speedStep9ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        75,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 9",
                        28);
                }
                return speedStep9ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep9
        {
            get => SpeedStep9ConfigurationVariable.Value ?? SpeedStep9ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep9ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep9Cv => new[] {  new ConfigurationVariable(SpeedStep9ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 76
        ///</summary>
        private ConfigurationVariable SpeedStep10ConfigurationVariable
        {
            get
            {
                if (speedStep10ConfigurationVariable is null)
                {
                    // CV 76 for step 10. From here on the label text has two digits but keeps the
                    // same leading space as the earlier labels.
                    speedStep10ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        76,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 10",
                        35);
                }
                return speedStep10ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep10
        {
            get => SpeedStep10ConfigurationVariable.Value ?? SpeedStep10ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep10ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep10Cv => new[] {  new ConfigurationVariable(SpeedStep10ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 77
        ///</summary>
        private ConfigurationVariable SpeedStep11ConfigurationVariable
        {
            get
            {
                if (speedStep11ConfigurationVariable is null)
                {
                    // CV 77 for step 11.
                    speedStep11ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        77,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 11",
                        40);
                }
                return speedStep11ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep11
        {
            get => SpeedStep11ConfigurationVariable.Value ?? SpeedStep11ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep11ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep11Cv => new[] {  new ConfigurationVariable(SpeedStep11ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 78
        ///</summary>
        private ConfigurationVariable SpeedStep12ConfigurationVariable
        {
            get
            {
                if (speedStep12ConfigurationVariable is null)
                {
                    // CV 78 for step 12.
                    speedStep12ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        78,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 12",
                        47);
                }
                return speedStep12ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep12
        {
            get => SpeedStep12ConfigurationVariable.Value ?? SpeedStep12ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep12ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep12Cv => new[] {  new ConfigurationVariable(SpeedStep12ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 79
        ///</summary>
        private ConfigurationVariable SpeedStep13ConfigurationVariable
        {
            get
            {
                if (speedStep13ConfigurationVariable is null)
                {
                    // CV 79 for step 13.
                    speedStep13ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        79,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 13",
                        54);
                }
                return speedStep13ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep13
        {
            get => SpeedStep13ConfigurationVariable.Value ?? SpeedStep13ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep13ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep13Cv => new[] {  new ConfigurationVariable(SpeedStep13ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 80
        ///</summary>
        private ConfigurationVariable SpeedStep14ConfigurationVariable
        {
            get
            {
                if (speedStep14ConfigurationVariable is null)
                {
                    // CV 80 for step 14, the midpoint of the 28 steps.
                    speedStep14ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        80,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 14",
                        62);
                }
                return speedStep14ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep14
        {
            get => SpeedStep14ConfigurationVariable.Value ?? SpeedStep14ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep14ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep14Cv => new[] {  new ConfigurationVariable(SpeedStep14ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 81
        ///</summary>
        private ConfigurationVariable SpeedStep15ConfigurationVariable
        {
            get
            {
                if (speedStep15ConfigurationVariable is null)
                {
                    // CV 81 for step 15.
                    speedStep15ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        81,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 15",
                        71);
                }
                return speedStep15ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep15
        {
            get => SpeedStep15ConfigurationVariable.Value ?? SpeedStep15ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep15ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep15Cv => new[] {  new ConfigurationVariable(SpeedStep15ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 82
        ///</summary>
        private ConfigurationVariable SpeedStep16ConfigurationVariable
        {
            get
            {
                if (speedStep16ConfigurationVariable is null)
                {
                    // CV 82 for step 16.
                    speedStep16ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        82,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 16",
                        79);
                }
                return speedStep16ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep16
        {
            get => SpeedStep16ConfigurationVariable.Value ?? SpeedStep16ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep16ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep16Cv => new[] {  new ConfigurationVariable(SpeedStep16ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 83
        ///</summary>
        private ConfigurationVariable SpeedStep17ConfigurationVariable
        {
            get
            {
                if (speedStep17ConfigurationVariable is null)
                {
                    // CV 83 for step 17.
                    speedStep17ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        83,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 17",
                        84);
                }
                return speedStep17ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep17
        {
            get => SpeedStep17ConfigurationVariable.Value ?? SpeedStep17ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep17ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep17Cv => new[] {  new ConfigurationVariable(SpeedStep17ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 84
        ///</summary>
        private ConfigurationVariable SpeedStep18ConfigurationVariable
        {
            get
            {
                if (speedStep18ConfigurationVariable is null)
                {
                    // CV 84 for step 18.
                    speedStep18ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        84,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 18",
                        98);
                }
                return speedStep18ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep18
        {
            get => SpeedStep18ConfigurationVariable.Value ?? SpeedStep18ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep18ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep18Cv => new[] {  new ConfigurationVariable(SpeedStep18ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 85
        ///</summary>
        private ConfigurationVariable SpeedStep19ConfigurationVariable
        {
            get
            {
                if (speedStep19ConfigurationVariable is null)
                {
                    // CV 85 for step 19.
                    speedStep19ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        85,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 19",
                        108);
                }
                return speedStep19ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep19
        {
            get => SpeedStep19ConfigurationVariable.Value ?? SpeedStep19ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep19ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep19Cv => new[] {  new ConfigurationVariable(SpeedStep19ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 86
        ///</summary>
        private ConfigurationVariable SpeedStep20ConfigurationVariable
        {
            get
            {
                if (speedStep20ConfigurationVariable is null)
                {
                    // CV 86 for step 20.
                    speedStep20ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        86,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 20",
                        120);
                }
                return speedStep20ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep20
        {
            get => SpeedStep20ConfigurationVariable.Value ?? SpeedStep20ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep20ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep20Cv => new[] {  new ConfigurationVariable(SpeedStep20ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 87
        ///</summary>
        private ConfigurationVariable SpeedStep21ConfigurationVariable
        {
            get
            {
                if (speedStep21ConfigurationVariable is null)
                {
                    // CV 87 for step 21.
                    speedStep21ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        87,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 21",
                        133);
                }
                return speedStep21ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep21
        {
            get => SpeedStep21ConfigurationVariable.Value ?? SpeedStep21ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep21ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep21Cv => new[] {  new ConfigurationVariable(SpeedStep21ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 88
        ///</summary>
        private ConfigurationVariable SpeedStep22ConfigurationVariable
        {
            get
            {
                if (speedStep22ConfigurationVariable is null)
                {
                    // CV 88 for step 22.
                    speedStep22ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        88,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 22",
                        147);
                }
                return speedStep22ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep22
        {
            get => SpeedStep22ConfigurationVariable.Value ?? SpeedStep22ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep22ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep22Cv => new[] {  new ConfigurationVariable(SpeedStep22ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 89
        ///</summary>
        private ConfigurationVariable SpeedStep23ConfigurationVariable
        {
            get
            {
                if (speedStep23ConfigurationVariable is null)
                {
                    // CV 89 for step 23.
                    speedStep23ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        89,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 23",
                        162);
                }
                return speedStep23ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep23
        {
            get => SpeedStep23ConfigurationVariable.Value ?? SpeedStep23ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep23ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep23Cv => new[] {  new ConfigurationVariable(SpeedStep23ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 90
        ///</summary>
        private ConfigurationVariable SpeedStep24ConfigurationVariable
        {
            get
            {
                if (speedStep24ConfigurationVariable is null)
                {
                    // CV 90 for step 24.
                    speedStep24ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        90,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 24",
                        178);
                }
                return speedStep24ConfigurationVariable;
            }

        }
        public virtual byte SpeedStep24
        {
            get => SpeedStep24ConfigurationVariable.Value ?? SpeedStep24ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep24ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep24Cv => new[] {  new ConfigurationVariable(SpeedStep24ConfigurationVariable,true) };

        ///<summary>
        ///ConfigurationVariable CV 91
        ///</summary>
        private ConfigurationVariable SpeedStep25ConfigurationVariable
        {
            get
            {
                if (speedStep25ConfigurationVariable is null)
                {
                    // CV 91 for step 25.
                    speedStep25ConfigurationVariable =
                        DecoderInternal.GetConfigurationVariable(
                        0,
                        0,
                        91,
                        eConfigurationVariableType.DecimalDataType,
                        "Speed",
                        " Step 25",
                        195);
                }
                return speedStep25ConfigurationVariable;
            }

        }
        #endregion

        #region factory reset
        /// <inheritdoc />
		public virtual void ExtendedSpeedStepsFactoryReset()
        {
            // Each property access here creates the entry if it does not exist yet, so a reset on
            // a fresh decoder object builds all step entries. Afterwards every Value is set, not
            // null, so the getters return the stored default directly instead of falling back to
            // it. The steps are reset one after another in order. If an entry cannot be created
            // partway through, the earlier steps stay reset and the later ones stay unchanged.
            SpeedStep1ConfigurationVariable.Value = SpeedStep1ConfigurationVariable.DefaultValue;
            SpeedStep2ConfigurationVariable.Value = SpeedStep2ConfigurationVariable.DefaultValue;
            SpeedStep3ConfigurationVariable.Value = SpeedStep3ConfigurationVariable.DefaultValue;
            SpeedStep4ConfigurationVariable.Value = SpeedStep4ConfigurationVariable.DefaultValue;
            SpeedStep5ConfigurationVariable.Value = SpeedStep5ConfigurationVariable.DefaultValue;
            SpeedStep6ConfigurationVariable.Value = SpeedStep6ConfigurationVariable.DefaultValue;
            SpeedStep7ConfigurationVariable.Value = SpeedStep7ConfigurationVariable.DefaultValue;
            SpeedStep8ConfigurationVariable.Value = SpeedStep8ConfigurationVariable.DefaultValue;
            SpeedStep9ConfigurationVariable.Value = SpeedStep9ConfigurationVariable.DefaultValue;
            SpeedStep10ConfigurationVariable.Value = SpeedStep10ConfigurationVariable.DefaultValue;
            SpeedStep11ConfigurationVariable.Value = SpeedStep11ConfigurationVariable.DefaultValue;
            SpeedStep12ConfigurationVariable.Value = SpeedStep12ConfigurationVariable.DefaultValue;
            SpeedStep13ConfigurationVariable.Value = SpeedStep13ConfigurationVariable.DefaultValue;
            SpeedStep14ConfigurationVariable.Value = SpeedStep14ConfigurationVariable.DefaultValue;
            SpeedStep15ConfigurationVariable.Value = SpeedStep15ConfigurationVariable.DefaultValue;
            SpeedStep16ConfigurationVariable.Value = SpeedStep16ConfigurationVariable.DefaultValue;
            SpeedStep17ConfigurationVariable.Value = SpeedStep17ConfigurationVariable.DefaultValue;
            SpeedStep18ConfigurationVariable.Value = SpeedStep18ConfigurationVariable.DefaultValue;
            SpeedStep19ConfigurationVariable.Value = SpeedStep19ConfigurationVariable.DefaultValue;
            SpeedStep20ConfigurationVariable.Value = SpeedStep20ConfigurationVariable.DefaultValue;
            SpeedStep21ConfigurationVariable.Value = SpeedStep21ConfigurationVariable.DefaultValue;
            SpeedStep22ConfigurationVariable.Value = SpeedStep22ConfigurationVariable.DefaultValue;
            SpeedStep23ConfigurationVariable.Value = SpeedStep23ConfigurationVariable.DefaultValue;
            SpeedStep24ConfigurationVariable.Value = SpeedStep24ConfigurationVariable.DefaultValue;
            SpeedStep25ConfigurationVariable.Value = SpeedStep25ConfigurationVariable.DefaultValue;
            // Steps 26 to 28 are reset through the same pattern, so the reset covers the full
            // 28-step curve.
            SpeedStep26ConfigurationVariable.Value = SpeedStep26ConfigurationVariable.DefaultValue;
            SpeedStep27ConfigurationVariable.Value = SpeedStep27ConfigurationVariable.DefaultValue;
            SpeedStep28ConfigurationVariable.Value = SpeedStep28ConfigurationVariable.DefaultValue;
        }

        #endregion

    }
}
