namespace BrilaTor.Enums
{
    /// <summary>
    /// The identifiers sit in bits 6 and 7. For example, Head2Controller = 2 &lt;&lt; 6 = 128,
    /// which leaves bits 0 to 5 free for other data.
    /// </summary>
    public enum eTrainBusFirmwareIdentifier
    {
        MainController     = 0x00 << 6,
        Head1Controller    = 0x01 << 6,
        Head2Controller    = 0x02 << 6,                          
        // Only shown and compared (TrainBusViewModel); no identifier value shows for them.
        APPLICATION,
        BOOTLOADER,
        SUSI,
    }
}
