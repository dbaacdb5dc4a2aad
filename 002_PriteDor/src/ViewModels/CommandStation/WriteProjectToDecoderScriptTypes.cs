namespace PriteDor.ViewModels.CommandStation
{
    // Names the programmer script in CopySoundDataXP5_1 uses. Nothing in the tree shows the values
    // the programmer gives them; where the name carries no number they are numbered in order.

    /// <summary>
    /// Script variables, by the number in their names.
    /// </summary>
    public enum eScriptVariables : byte
    {
        SCRIPT_VARIABLE_2 = 2,
        SCRIPT_VARIABLE_3 = 3,
        SCRIPT_VARIABLE_4 = 4,
        SCRIPT_VARIABLE_5 = 5,
        SCRIPT_VARIABLE_6 = 6,
    }

    /// <summary>
    /// Jump marks a script sets with POINTER_SET and jumps back to with GOTO_SCRIPT_POINTER.
    /// </summary>
    public enum eScriptPointer : byte
    {
        OUTER_LOOP_0,
        OUTER_LOOP_1,
        INNER_LOOP_0,
    }

    /// <summary>
    /// Clock lines a GOTO_SCRIPT_POINTER step names.
    /// </summary>
    public enum ePowerCellWireMapping : byte
    {
        CLOCK_1_1,
        CLOCK_1_2,
        CLOCK_2_1,
        CLOCK_2_2,
    }

    /// <summary>
    /// Results a script's ERROR step and the sound transfer report.
    /// </summary>
    public enum eCurrentGaugingDataError : byte
    {
        DATA_TRANSFER_WRONG,
        DATA_TRANSFER_FINISHED,
    }

    /// <summary>
    /// States of a sound module.
    /// </summary>
    public enum ePowerCellState : byte
    {
        SETUP,
    }

    /// <summary>
    /// Values the sound copy writes to SUSI CV 0x400.
    /// </summary>
    public enum iSusiDefines : byte
    {
        DRATEVIA_DECODER_4_1_SOUND_STATE_DATA_LAST,
    }

    /// <summary>
    /// Places in the parameters of a SUSI_CV_WRITE_BY_ARRAY step, laid out as
    /// { CV number, packet, data }.
    /// </summary>
    public enum iSusiWriteMode
    {
        PACKET = 1,
        DATA = 2,
    }
}
