/*
 * Turns a stored Intellimatic program, held as a flat byte array, into one view model per program
 * line, and exposes each line's parameter byte through properties an editor can bind to.
 * ProgramViewModel walks Model.ProgramLines once in its constructor and reads each byte as a
 * command. Commands that take a parameter claim the following byte, and the walk skips over it.
 * Each ProgramLineViewModel classifies its command as a picker (a choice of function key or flag)
 * or a slider (a byte shown as a percentage or as seconds), and reads and writes Parameters[0]
 * accordingly. Every line receives the same CurrentObject so pickers can label function keys with
 * their names.
 */
namespace PriteDor.ViewModels.Intellimatic
{
    /// <summary>
    /// One decoded program line: a command plus the raw parameter bytes that followed it in the
    /// program. Every accessor checks Parameters.Count first, so a short or empty list yields empty
    /// text or zero instead of an exception.
    /// </summary>
    public class ProgramLineViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as NOP and is overwritten by the constructor. The accessors switch on this field,
        /// so its value decides which of picker, slider or neither applies.
        /// </summary>
        private BrilaTor.Enums.eIntellimaticCommand command = BrilaTor.Enums.eIntellimaticCommand.NOP;

        /// <summary>
        /// Raw parameter bytes in program order. The picker and slider setters add index 0 when the
        /// list is empty and otherwise overwrite it, so the list never grows past one entry through
        /// them.
        /// </summary>
        public System.Collections.Generic.List<byte> Parameters { get; set; } = new System.Collections.Generic.List<byte>();

        /// <summary>
        /// Used only to label function keys in PickerSource. When it doesn't implement
        /// IFunctionKeys, the labels show just the key number.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// AddRange copies the passed bytes into this line's own list, so later changes to the
        /// caller's array don't reach it. The command goes straight into the field, so no change
        /// notification is raised during construction.
        /// </summary>
        public ProgramLineViewModel(object currentObject, BrilaTor.Enums.eIntellimaticCommand command, byte[] parameters)
        {
            CurrentObject = currentObject;

            this.command = command;
            this.Parameters.AddRange(parameters);
        }

        /// <summary>
        /// Setting Command raises only its own change notification. IsPicker, IsSlider,
        /// PickerSource and the value texts are recomputed from the field on each read.
        /// </summary>
        public BrilaTor.Enums.eIntellimaticCommand Command { get => command; set => SetProperty(ref command, value); }

        /// <summary>
        /// Gives the first parameter byte as decimal text, so 200 becomes "200", or an empty string
        /// when there is no parameter. Parameter2 and Parameter3 read indexes 1 and 2 the same way.
        /// </summary>
        public string Parameter1
        {
            get
            {
                if (Parameters.Count > 0) return Parameters[0].ToString();
                else return string.Empty;
            }
        }

        public string Parameter2
        {
            get
            {
                if (Parameters.Count > 1) return Parameters[1].ToString();
                else return string.Empty;
            }
        }

        public string Parameter3
        {
            get
            {
                if (Parameters.Count > 2) return Parameters[2].ToString();
                else return string.Empty;
            }
        }

        public bool IsParameters => false;

        #region Switch

        public bool IsSwitch => false;

        public bool SwitchIsToggled
        {
            get
            {
                if (IsSwitch) { };

                if (IsPickerAndSwitch) { }

                return false;
            }
            set
            {

            }
        }
        #endregion

        #region Picker
        /// <summary>
        /// Lists the commands whose first parameter selects an entry from PickerSource: the F8
        /// function key group, the F15 group and the flag commands. This list must match the cases
        /// in PickerSource and PickerSelectedItem. A command listed here but missing there would
        /// show an empty picker or no selection.
        /// </summary>
        public bool IsPicker
        {
            get
            {
                switch (command)
                {
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_HasTimeElapsed: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_HasTimeElapsed_reverse_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.CallF_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.CallF_HasTimeElapsed_reverse_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearState_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearToggleState_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.ToggleF_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.ResetF_F8: // new F-Keys

                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_HasTimeElapsed_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_HasTimeElapsed_reverse_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.CallF_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.CallF_HasTimeElapsed_reverse_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearState_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearToggleState_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.ToggleF_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.ResetF_F15:

                    case BrilaTor.Enums.eIntellimaticCommand.SetFlag:
                    case BrilaTor.Enums.eIntellimaticCommand.ClearFlag:
                    case BrilaTor.Enums.eIntellimaticCommand.ToggleFlag:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnFlagTrue:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnFlagFalse:
                    case BrilaTor.Enums.eIntellimaticCommand.CallOnFlagTrue:
                    case BrilaTor.Enums.eIntellimaticCommand.CallOnFlagFalse:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Builds a fresh choice list on every read. An entry's position is the byte stored in
        /// Parameters[0], so the order of entries is part of the stored program format.
        /// </summary>
        public string[] PickerSource
        {
            get
            {
                var list = new System.Collections.Generic.List<string>();

                if (IsPicker || IsPickerAndSwitch)
                {
                    switch (Command)
                    {
                        // F-Keys
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_HasTimeElapsed:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_HasTimeElapsed_reverse_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.CallF_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.CallF_HasTimeElapsed_reverse_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearState_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearToggleState_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.ToggleF_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.ResetF_F8:
                            // F8 group: 45 entries from F0 to F44, where the index equals the key
                            // number. All function keys are scanned for each number, and if
                            // several share a number, the last one's name wins. For example, key 3
                            // named "Horn" yields "F3: Horn", and an unnamed number yields plain
                            // "F3".
                            for (byte i = 0; i < 45; i++)
                            {
                                var pickerSource = string.Empty;

                                if (CurrentObject is Interfaces.Project.IFunctionKeys)
                                    foreach (var item in (CurrentObject as Interfaces.Project.IFunctionKeys).GetFunctionKeys())
                                        if (item.Number == i)
                                            pickerSource = $": {item.Name}";
                                list.Add(string.Format("F{0}{1}", i, pickerSource));
                            }
                            break;
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_HasTimeElapsed_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_HasTimeElapsed_reverse_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.CallF_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.CallF_HasTimeElapsed_reverse_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearState_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearToggleState_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.ToggleF_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.ResetF_F15:
                            // F15 group: only F22 to F28, seven entries, so the stored byte is
                            // offset by 22. Byte 0 shows "F22" and byte 6 shows "F28", while the
                            // label still carries the real key number.
                            for (byte i = 22; i < 29; i++)
                            {
                                var pickerSource = string.Empty;

                                if (CurrentObject is Interfaces.Project.IFunctionKeys)
                                    foreach (var item in (CurrentObject as Interfaces.Project.IFunctionKeys).GetFunctionKeys())
                                        if (item.Number == i)
                                            pickerSource = $": {item.Name}";
                                list.Add(string.Format("F{0}{1}", i, pickerSource));
                            }
                            break;

                        // Flags
                        case BrilaTor.Enums.eIntellimaticCommand.SetFlag:
                        case BrilaTor.Enums.eIntellimaticCommand.ClearFlag:
                        case BrilaTor.Enums.eIntellimaticCommand.ToggleFlag:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnFlagTrue:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnFlagFalse:
                        case BrilaTor.Enums.eIntellimaticCommand.CallOnFlagTrue:
                        case BrilaTor.Enums.eIntellimaticCommand.CallOnFlagFalse:
                            // Flags are shown one-based: byte 0 is "Flag 1" and byte 7 is "Flag
                            // 8".
                            for (byte i = 0; i < 8; i++)
                            {
                                list.Add(string.Format("Flag {0}", i + 1));
                            }
                            break;
                    }
                }

                return list.ToArray();
            }
        }


        /// <summary>
        /// Maps the stored byte back to its PickerSource text, which is the inverse of the setter
        /// below.
        /// </summary>
        public string PickerSelectedItem
        {
            get
            {
                if (IsPicker || IsPickerAndSwitch)
                    switch (Command)
                    {
                        // F-Keys
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_HasTimeElapsed:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_HasTimeElapsed_reverse_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.CallF_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.CallF_HasTimeElapsed_reverse_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearState_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearToggleState_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.ToggleF_F8:
                        case BrilaTor.Enums.eIntellimaticCommand.ResetF_F8:

                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_HasTimeElapsed_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_HasTimeElapsed_reverse_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.CallF_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.CallF_HasTimeElapsed_reverse_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearState_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearToggleState_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.ToggleF_F15:
                        case BrilaTor.Enums.eIntellimaticCommand.ResetF_F15:

                        // Flags
                        case BrilaTor.Enums.eIntellimaticCommand.SetFlag:
                        case BrilaTor.Enums.eIntellimaticCommand.ClearFlag:
                        case BrilaTor.Enums.eIntellimaticCommand.ToggleFlag:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnFlagTrue:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnFlagFalse:
                        case BrilaTor.Enums.eIntellimaticCommand.CallOnFlagTrue:
                        case BrilaTor.Enums.eIntellimaticCommand.CallOnFlagFalse:
                            // A missing parameter, or a byte at or past the list end, returns an
                            // empty string instead of throwing. For example, 7 against the
                            // seven-entry F15 list is out of range. PickerSource is rebuilt for
                            // each access here.
                            if (Parameters.Count > 0)
                            {
                                if (PickerSource.Length > Parameters[0])
                                    return PickerSource[Parameters[0]];
                            }
                            break;
                    }

                return string.Empty;
            }

            // Finds value by exact string match, including any ": name" suffix, and stores the
            // matching position as the parameter byte. Text that matches no entry leaves
            // Parameters unchanged. No change notification is raised either way.
            set
            {
                var pickerSource = PickerSource;

                // For example, with an F15 command, choosing "F24" matches position 2, so
                // Parameters[0] becomes 2.
                for (var i = 0; i < pickerSource.Length; i++)
                    if (pickerSource[i].Equals(value))
                    {
                        if (Parameters.Count == 0)
                            Parameters.Add((byte)i);
                        else
                            Parameters[0] = (byte)i;
                        return;
                    }
            }
        }
        #endregion

        #region PickerAndSwitch
        /// <summary>
        /// Only CallSubTimerPattern counts here. This check also lets PickerSource and
        /// PickerSelectedItem enter their switches for that command.
        /// </summary>
        public bool IsPickerAndSwitch => command == BrilaTor.Enums.eIntellimaticCommand.CallSubTimerPattern;
        #endregion        

        #region SLider
        /// <summary>
        /// Lists the commands whose first parameter is edited as a raw byte on a slider. It must
        /// cover the same commands as the switches in SliderValue and SliderValueText, or those
        /// properties fall back to 0 and an empty string.
        /// </summary>
        public bool IsSlider
        {
            get
            {
                switch (command)
                {
                    case BrilaTor.Enums.eIntellimaticCommand.OutputVoltage: // OutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnOutputVoltage: // JumpOnOutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.CallOnOutputVoltage: // CallOnOutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.AddOutputVoltage: // AddOutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.SubOutputVoltage: // SubOutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.LimitOutputVoltage: // LimitOutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.BackDelayTime: // BackDelayTime
                    
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnBackDelayTime: // JumpOnBackDelayTime
                    case BrilaTor.Enums.eIntellimaticCommand.CallOnBackDelayTime: // CallOnBackDelayTime
                    case BrilaTor.Enums.eIntellimaticCommand.AddBackDelayTime: // AddBackDelayTime
                    case BrilaTor.Enums.eIntellimaticCommand.SubBackDelayTime: // SubBackDelayTime

                    case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitOutputVoltage: // ScalingLimitOutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitOutputVoltage_Inverted: // ScalingLimitOutputVoltage_Inverted
                    case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitDelayTime: // ScalingLimitDelayTime                    
                    case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitDelayTime_Inverted: // ScalingLimitDelayTime_Inverted
                    case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitCurrent: //ScalingLimitCurrent
                    case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitCurrent_Inverted: //ScalingLimitCurrent_Inverted

                    case BrilaTor.Enums.eIntellimaticCommand.ReadCurrentThreshold: //ReadCurrentThreshold
                    case BrilaTor.Enums.eIntellimaticCommand.ReadCurrentThreshold_10x: //ReadCurrentThreshold_10x
                    case BrilaTor.Enums.eIntellimaticCommand.ClearState: //ClearState
                    case BrilaTor.Enums.eIntellimaticCommand.ClearState_10x: //ClearState_10x

                    case BrilaTor.Enums.eIntellimaticCommand.StartDelay:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns Parameters[0] widened to uint, or 0 when the command isn't a slider command or
        /// has no parameter yet.
        /// </summary>
        public uint SliderValue
        {
            get
            {
                if (IsSlider)
                {
                    switch (command)
                    {
                        // OutputVoltage
                        case BrilaTor.Enums.eIntellimaticCommand.OutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.CallOnOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.AddOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.SubOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.LimitOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.BackDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnBackDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.CallOnBackDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.AddBackDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.SubBackDelayTime:

                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitOutputVoltage_Inverted:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitDelayTime_Inverted:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitCurrent:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitCurrent_Inverted:

                        case BrilaTor.Enums.eIntellimaticCommand.ReadCurrentThreshold:
                        case BrilaTor.Enums.eIntellimaticCommand.ReadCurrentThreshold_10x:
                        case BrilaTor.Enums.eIntellimaticCommand.ClearState:
                        case BrilaTor.Enums.eIntellimaticCommand.ClearState_10x:

                        case BrilaTor.Enums.eIntellimaticCommand.StartDelay:

                            if (Parameters.Count > 0) return Parameters[0];

                            break;
                    }
                }

                return 0;
            }
            set
            {

                if (IsSlider)
                {
                    switch (command)
                    {                     
                        case BrilaTor.Enums.eIntellimaticCommand.OutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.CallOnOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.AddOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.SubOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.LimitOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.BackDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnBackDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.CallOnBackDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.AddBackDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.SubBackDelayTime:

                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitOutputVoltage_Inverted:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitDelayTime_Inverted:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitCurrent:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitCurrent_Inverted:

                        case BrilaTor.Enums.eIntellimaticCommand.ReadCurrentThreshold:
                        case BrilaTor.Enums.eIntellimaticCommand.ReadCurrentThreshold_10x:
                        case BrilaTor.Enums.eIntellimaticCommand.ClearState:
                        case BrilaTor.Enums.eIntellimaticCommand.ClearState_10x:

                        case BrilaTor.Enums.eIntellimaticCommand.StartDelay:

                            // The unchecked byte cast keeps only the low 8 bits, so 300 would be
                            // stored as 44. A value is stored as given only within 0 to 255.
                            if (Parameters.Count == 0)
                                Parameters.Add((byte)value);
                            else
                                Parameters[0] = (byte)value;
                            break;

                        default:
                            break;

                    }

                }

                // Raised on every set, even when nothing was stored, and only for SliderValueText.
                // SliderValue itself isn't announced here.
                OnPropertyChanged(nameof(SliderValueText));
            }
        }

        /// <summary>
        /// Converts the slider byte into display text whose unit depends on the command. Commands
        /// outside both cases give an empty string.
        /// </summary>
        public string SliderValueText
        {
            get
            {
                if (IsSlider)
                    switch (command)
                    {                        
                        case BrilaTor.Enums.eIntellimaticCommand.OutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.CallOnOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.AddOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.SubOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.LimitOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.BackDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.JumpOnBackDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.CallOnBackDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.AddBackDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.SubBackDelayTime:

                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitOutputVoltage:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitOutputVoltage_Inverted:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitDelayTime:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitDelayTime_Inverted:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitCurrent:
                        case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitCurrent_Inverted:

                        case BrilaTor.Enums.eIntellimaticCommand.ReadCurrentThreshold:
                        case BrilaTor.Enums.eIntellimaticCommand.ReadCurrentThreshold_10x:
                        case BrilaTor.Enums.eIntellimaticCommand.ClearState:
                        case BrilaTor.Enums.eIntellimaticCommand.ClearState_10x:
                            // Shows a percentage of 255, truncated toward zero by the uint cast:
                            // 128 / 2.55 = 50.19, shown as "50 %".
                            return $"{(uint)(SliderValue / 2.55 /* SliderValue*100/255 */)} %";

                        case BrilaTor.Enums.eIntellimaticCommand.StartDelay:
                            // Counts fifths of a second with two decimals in the current culture:
                            // 10 gives "2.00 s" and 255 gives "51.00 s".
                            return $"{SliderValue * .2 /* SliderValue/5 */:0.00} s";
                    }

                return string.Empty;
            }
        }

        #endregion
    }

    /// <summary>
    /// Editor view of one stored program. It decodes Model.ProgramLines into Lines once at
    /// construction and mirrors Name into the model.
    /// </summary>
    public class ProgramViewModel : BaseViewModel
    {
        public PriteDor.Interfaces.Project.IIntellimaticProgram Model { get; }

        /// <summary>
        /// Passed unchanged to every line so their pickers can name function keys.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// Filled only by the constructor, one entry per command byte, in program order.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProgramLineViewModel> Lines { get; }

        public ProgramViewModel(object currentObject, Interfaces.Project.IIntellimaticProgram intellimaticProgram)
        {
            Lines = new System.Collections.ObjectModel.ObservableCollection<ProgramLineViewModel>();

            // The backing field is initialised before Name is assigned, so the Name setter
            // compares against an empty string and not null.
            name = string.Empty;

            CurrentObject = currentObject;

            Model = intellimaticProgram;

            Name = Model.Name;

            var bytes = Model.ProgramLines;

            for (var i = 0; i < bytes.Length; i++)
            {
                var parameters = new System.Collections.Generic.List<byte>();

                // Each byte reached at index i is read as a command. Casting any byte to the enum
                // succeeds, so an unknown value falls to the default case and gets no parameter.
                switch ((BrilaTor.Enums.eIntellimaticCommand)bytes[i])
                {
                    // Parameters Byte
                    case BrilaTor.Enums.eIntellimaticCommand.OutputVoltage: // OutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_HasTimeElapsed: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnOutputVoltage:  // JumpOnOutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_HasTimeElapsed_reverse_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.CallF_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.CallOnOutputVoltage:  // CallOnOutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.CallF_HasTimeElapsed_reverse_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearState_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearToggleState_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.ToggleF_F8: // new F-Keys
                    case BrilaTor.Enums.eIntellimaticCommand.ResetF_F8: // new F-Keys

                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_HasTimeElapsed_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnF_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_HasTimeElapsed_reverse_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.CallF_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.CallF_HasTimeElapsed_reverse_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearState_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOfF_ClearToggleState_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.ToggleF_F15:
                    case BrilaTor.Enums.eIntellimaticCommand.ResetF_F15:

                    case BrilaTor.Enums.eIntellimaticCommand.BackDelayTime: // BackDelayTime
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnBackDelayTime: // JumpOnBackDelayTime
                    case BrilaTor.Enums.eIntellimaticCommand.CallOnBackDelayTime: // CallOnBackDelayTime
                    case BrilaTor.Enums.eIntellimaticCommand.AddOutputVoltage: // AddOutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.SubOutputVoltage: // SubOutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.AddBackDelayTime: // AddBackDelayTime
                    case BrilaTor.Enums.eIntellimaticCommand.SubBackDelayTime: // SubBackDelayTime
                    case BrilaTor.Enums.eIntellimaticCommand.LimitOutputVoltage: // LimitOutputVoltage

                    case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitOutputVoltage: // ScalingLimitOutputVoltage
                    case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitOutputVoltage_Inverted: // ScalingLimitOutputVoltage_Inverted
                    case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitDelayTime: // ScalingLimitDelayTime
                    case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitDelayTime_Inverted: // ScalingLimitDelayTime_Inverted
                    case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitCurrent: //ScalingLimitCurrent
                    case BrilaTor.Enums.eIntellimaticCommand.ScalingLimitCurrent_Inverted: //ScalingLimitCurrent_Inverted

                    case BrilaTor.Enums.eIntellimaticCommand.ReadCurrentThreshold: //ReadCurrentThreshold
                    case BrilaTor.Enums.eIntellimaticCommand.ReadCurrentThreshold_10x: //ReadCurrentThreshold_10x
                    case BrilaTor.Enums.eIntellimaticCommand.ClearState: //ClearState
                    case BrilaTor.Enums.eIntellimaticCommand.ClearState_10x: //ClearState_10x

                    #region Flags
                    case BrilaTor.Enums.eIntellimaticCommand.SetFlag:
                    case BrilaTor.Enums.eIntellimaticCommand.ClearFlag:
                    case BrilaTor.Enums.eIntellimaticCommand.ToggleFlag:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnFlagTrue:
                    case BrilaTor.Enums.eIntellimaticCommand.JumpOnFlagFalse:
                    case BrilaTor.Enums.eIntellimaticCommand.CallOnFlagTrue:
                    case BrilaTor.Enums.eIntellimaticCommand.CallOnFlagFalse:
                    #endregion

                    case BrilaTor.Enums.eIntellimaticCommand.StartDelay:
                    case BrilaTor.Enums.eIntellimaticCommand.CallSubTimerPattern:
                        // The command's single parameter is taken from the next byte.
                        parameters.Add(bytes[i+1]);
                        break;

                    // These attenuation commands take no parameter, so the byte after them is read
                    // as the next command.
                    case BrilaTor.Enums.eIntellimaticCommand.AttenuationCompensationSwitchon:
                    case BrilaTor.Enums.eIntellimaticCommand.AttenuationCompensationSwitchon_ControlVoltage:
                    case BrilaTor.Enums.eIntellimaticCommand.AttenuationCompensationSwitchon_ControlVoltage_10V:
                    case BrilaTor.Enums.eIntellimaticCommand.AttenuationCompensationSwitchon_Voltage:
                        break;

                    case BrilaTor.Enums.eIntellimaticCommand.NOP:
                    case BrilaTor.Enums.eIntellimaticCommand.ReleaseF_HasTimeElapsed:
                    case BrilaTor.Enums.eIntellimaticCommand.ResetAdditionalTimerPattern:
                    default:
                        break;
                }

                // Every command byte becomes a line, including NOP and unknown values. Each line
                // gets its own copy of the parameters.
                Lines.Add(new ProgramLineViewModel(currentObject, (BrilaTor.Enums.eIntellimaticCommand)bytes[i], parameters.ToArray()));

                // Skips past the parameter bytes just consumed, so the loop's increment lands on
                // the next command. For example, bytes [OutputVoltage, 128, NOP] yield two lines:
                // OutputVoltage with parameter 128, then NOP.
                i += parameters.Count;
            }

            OnPropertyChanged(nameof(Lines));
        }

        string name;

        /// <summary>
        /// Writes the new name to Model first, on every set. Then SetProperty updates the backing
        /// field and raises the change notification for this property.
        /// </summary>
        public string Name
        {
            get => name;
            set
            {
                Model.Name = value;
                SetProperty(ref name, value);
            }
        }
    }
}
