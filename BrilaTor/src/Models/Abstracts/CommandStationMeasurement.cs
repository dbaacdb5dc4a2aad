namespace BrilaTor.Models.Abstracts
{
    /// <summary>
    /// One value a command station measured on a car; Data is null when the reading held none.
    /// </summary>
    public class CommandStationMeasurement
    {
        public byte? Data { get; }

        public CommandStationMeasurement(byte? data)
        {
            Data = data;
        }
    }
}
