namespace BrilaTor.Models.Cars.SolderaMeasureCar
{
    /// <summary>
    /// A measuring car that discovery found.
    /// </summary>
    public class SmartMeasureCarFoundEventArgs : System.EventArgs
    {
        public SmartMeasureCar MeasureCar { get; private set; }

        public SmartMeasureCarFoundEventArgs(SmartMeasureCar measureCar)
        {
            MeasureCar = measureCar;
        }
    }
}
