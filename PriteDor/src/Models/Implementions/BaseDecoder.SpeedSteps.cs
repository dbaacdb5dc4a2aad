/*
 * Exposes twenty-four numbered speed step values of a decoder as byte properties, each a thin view
 * over its own SpeedStepNConfigurationVariable field of the class. Reads fall back to the
 * variable's DefaultValue while its Value is null, writes store straight into Value, and each
 * matching Cv property hands out that variable wrapped in a one-element ConfigurationVariable
 * array. ExtendedSpeedStepsFactoryReset walks the backing variables in step order and copies each
 * DefaultValue into Value, so after a reset every step it covers holds an explicit value rather
 * than null.
 */
using System.ComponentModel;
using BrilaTor.Enums;
using BrilaTor.Models.Decoders;
using PriteDor.Interfaces.Project;

namespace PriteDor.Models.Implementions
{
    public abstract partial class BaseDecoder : IProject, IDecoder, INotifyPropertyChanged
    {

        #region SpeedSteps 28
     

        /// <summary>
        /// Virtual so a derived decoder can replace how step 1 is read or written; the property
        /// itself keeps no state, and all storage lives in SpeedStep1ConfigurationVariable.
        /// </summary>
        public virtual byte SpeedStep1
        {
            // The coalesce yields a byte, which means DefaultValue is a plain byte and only Value
            // can be null: with Value null and DefaultValue 10 the getter returns 10, and once
            // Value is set to 5 it returns 5 whatever the default is.
            get => SpeedStep1ConfigurationVariable.Value ?? SpeedStep1ConfigurationVariable.DefaultValue;
            // The setter accepts any byte from 0 to 255 and does no range check of its own, so any
            // limit would have to come from ConfigurationVariable's Value setter or from the
            // caller.
            set
            {
                // Writing a byte makes Value non-null, so from then on the default no longer shows
                // through the getter until a factory reset or other code assigns Value again.
                SpeedStep1ConfigurationVariable.Value = value;
            }
        }        

        /// <summary>
        /// Builds a new array and a new ConfigurationVariable on every read, passing the backing
        /// variable and true to the constructor; two reads give distinct instances, so reference
        /// comparisons between them fail and replacing an element of a returned array does not
        /// reach later reads.
        /// </summary>
        public virtual ConfigurationVariable[] SpeedStep1Cv => new[] {  new ConfigurationVariable(SpeedStep1ConfigurationVariable,true) };

        /// <summary>
        /// Step 2 repeats the step 1 pattern against SpeedStep2ConfigurationVariable; each numbered
        /// property touches only its own variable, so changing one step never alters a neighbour
        /// through this code.
        /// </summary>
        public virtual byte SpeedStep2
        {
            get => SpeedStep2ConfigurationVariable.Value ?? SpeedStep2ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep2ConfigurationVariable.Value = value;
            }
        }

        /// <summary>
        /// Like every Cv property here, the array always has exactly one element, the wrapped
        /// backing variable for the same step number.
        /// </summary>
        public virtual ConfigurationVariable[] SpeedStep2Cv => new[] {  new ConfigurationVariable(SpeedStep2ConfigurationVariable,true) };

        public virtual byte SpeedStep3
        {
            get => SpeedStep3ConfigurationVariable.Value ?? SpeedStep3ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep3ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep3Cv => new[] {  new ConfigurationVariable(SpeedStep3ConfigurationVariable,true) };

        public virtual byte SpeedStep4
        {
            get => SpeedStep4ConfigurationVariable.Value ?? SpeedStep4ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep4ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep4Cv => new[] {  new ConfigurationVariable(SpeedStep4ConfigurationVariable,true) };

        public virtual byte SpeedStep5
        {
            get => SpeedStep5ConfigurationVariable.Value ?? SpeedStep5ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep5ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep5Cv => new[] {  new ConfigurationVariable(SpeedStep5ConfigurationVariable,true) };

        public virtual byte SpeedStep6
        {
            get => SpeedStep6ConfigurationVariable.Value ?? SpeedStep6ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep6ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep6Cv => new[] {  new ConfigurationVariable(SpeedStep6ConfigurationVariable,true) };

        public virtual byte SpeedStep7
        {
            get => SpeedStep7ConfigurationVariable.Value ?? SpeedStep7ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep7ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep7Cv => new[] {  new ConfigurationVariable(SpeedStep7ConfigurationVariable,true) };

        public virtual byte SpeedStep8
        {
            get => SpeedStep8ConfigurationVariable.Value ?? SpeedStep8ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep8ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep8Cv => new[] {  new ConfigurationVariable(SpeedStep8ConfigurationVariable,true) };

        public virtual byte SpeedStep9
        {
            get => SpeedStep9ConfigurationVariable.Value ?? SpeedStep9ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep9ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep9Cv => new[] {  new ConfigurationVariable(SpeedStep9ConfigurationVariable,true) };

        /// <summary>
        /// From step 10 on the names gain a second digit, but the mapping stays one to one:
        /// SpeedStep10 reads and writes SpeedStep10ConfigurationVariable and nothing else.
        /// </summary>
        public virtual byte SpeedStep10
        {
            get => SpeedStep10ConfigurationVariable.Value ?? SpeedStep10ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep10ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep10Cv => new[] {  new ConfigurationVariable(SpeedStep10ConfigurationVariable,true) };

        public virtual byte SpeedStep11
        {
            get => SpeedStep11ConfigurationVariable.Value ?? SpeedStep11ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep11ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep11Cv => new[] {  new ConfigurationVariable(SpeedStep11ConfigurationVariable,true) };

        public virtual byte SpeedStep12
        {
            get => SpeedStep12ConfigurationVariable.Value ?? SpeedStep12ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep12ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep12Cv => new[] {  new ConfigurationVariable(SpeedStep12ConfigurationVariable,true) };

        public virtual byte SpeedStep13
        {
            get => SpeedStep13ConfigurationVariable.Value ?? SpeedStep13ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep13ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep13Cv => new[] {  new ConfigurationVariable(SpeedStep13ConfigurationVariable,true) };

        /// <summary>
        /// Step 14 behaves like the rest: a null Value reads as DefaultValue, so a step that was
        /// never written shows its default without anything being stored.
        /// </summary>
        public virtual byte SpeedStep14
        {
            get => SpeedStep14ConfigurationVariable.Value ?? SpeedStep14ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep14ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep14Cv => new[] {  new ConfigurationVariable(SpeedStep14ConfigurationVariable,true) };

        public virtual byte SpeedStep15
        {
            get => SpeedStep15ConfigurationVariable.Value ?? SpeedStep15ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep15ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep15Cv => new[] {  new ConfigurationVariable(SpeedStep15ConfigurationVariable,true) };

        public virtual byte SpeedStep16
        {
            get => SpeedStep16ConfigurationVariable.Value ?? SpeedStep16ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep16ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep16Cv => new[] {  new ConfigurationVariable(SpeedStep16ConfigurationVariable,true) };

        public virtual byte SpeedStep17
        {
            get => SpeedStep17ConfigurationVariable.Value ?? SpeedStep17ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep17ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep17Cv => new[] {  new ConfigurationVariable(SpeedStep17ConfigurationVariable,true) };

        public virtual byte SpeedStep18
        {
            get => SpeedStep18ConfigurationVariable.Value ?? SpeedStep18ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep18ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep18Cv => new[] {  new ConfigurationVariable(SpeedStep18ConfigurationVariable,true) };

        public virtual byte SpeedStep19
        {
            get => SpeedStep19ConfigurationVariable.Value ?? SpeedStep19ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep19ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep19Cv => new[] {  new ConfigurationVariable(SpeedStep19ConfigurationVariable,true) };

        public virtual byte SpeedStep20
        {
            get => SpeedStep20ConfigurationVariable.Value ?? SpeedStep20ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep20ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep20Cv => new[] {  new ConfigurationVariable(SpeedStep20ConfigurationVariable,true) };

        public virtual byte SpeedStep21
        {
            get => SpeedStep21ConfigurationVariable.Value ?? SpeedStep21ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep21ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep21Cv => new[] {  new ConfigurationVariable(SpeedStep21ConfigurationVariable,true) };

        public virtual byte SpeedStep22
        {
            get => SpeedStep22ConfigurationVariable.Value ?? SpeedStep22ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep22ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep22Cv => new[] {  new ConfigurationVariable(SpeedStep22ConfigurationVariable,true) };

        public virtual byte SpeedStep23
        {
            get => SpeedStep23ConfigurationVariable.Value ?? SpeedStep23ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep23ConfigurationVariable.Value = value;
            }
        }

        public virtual ConfigurationVariable[] SpeedStep23Cv => new[] {  new ConfigurationVariable(SpeedStep23ConfigurationVariable,true) };

        /// <summary>
        /// Step 24 is the highest step with a byte property and a Cv array here; overriding any
        /// step in a subclass leaves the factory reset untouched, because the reset writes the
        /// variables directly rather than going through these properties.
        /// </summary>
        public virtual byte SpeedStep24
        {
            get => SpeedStep24ConfigurationVariable.Value ?? SpeedStep24ConfigurationVariable.DefaultValue;
            set
            {
                SpeedStep24ConfigurationVariable.Value = value;
            }
        }

        /// <summary>
        /// Last Cv accessor; like the others it builds its array anew on each access and nothing
        /// caches it.
        /// </summary>
        public virtual ConfigurationVariable[] SpeedStep24Cv => new[] {  new ConfigurationVariable(SpeedStep24ConfigurationVariable,true) };

        #endregion

        #region factory reset
        /// <inheritdoc />
		public virtual void ExtendedSpeedStepsFactoryReset()
        {
            // Assigns DefaultValue into Value instead of clearing Value to null, so after the
            // reset each getter still returns the default, for example 10 when DefaultValue is 10,
            // but the variable now carries that number as a set value. The assignments go straight
            // to the fields, so overridden SpeedStepN setters are not called.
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
            // Each assignment is independent of the others, so the step order of these lines does
            // not change the end state.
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
            // The reset goes on past step 24 to the variables for steps 25 through 28, which have
            // no byte or Cv property above, so a reset restores 28 steps while the properties
            // above expose 24.
            SpeedStep25ConfigurationVariable.Value = SpeedStep25ConfigurationVariable.DefaultValue;
            SpeedStep26ConfigurationVariable.Value = SpeedStep26ConfigurationVariable.DefaultValue;
            SpeedStep27ConfigurationVariable.Value = SpeedStep27ConfigurationVariable.DefaultValue;
            // Last assignment; the method returns nothing and raises no notification itself, so
            // any refresh of displayed values depends on ConfigurationVariable or on the caller
            // reading the properties again.
            SpeedStep28ConfigurationVariable.Value = SpeedStep28ConfigurationVariable.DefaultValue;
        }

        #endregion

    }
}
