namespace BrilaTor.Models.Cars.SolderaMeasureCar
{
    /// <summary>
    /// Bytes received from a measuring car; Data may be null.
    /// </summary>
    public class MeasureCarConnectionReceiveDataEventArgs : System.EventArgs
    {
        public byte[] Data { get; }

        public MeasureCarConnectionReceiveDataEventArgs(byte[] data)
        {
            Data = data;
        }
    }
}
