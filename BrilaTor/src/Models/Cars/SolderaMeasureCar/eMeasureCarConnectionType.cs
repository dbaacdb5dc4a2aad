/*
 * WiFi is 0 and USB is 1, so an uninitialised value reads as WiFi.
 */
namespace BrilaTor.Models.Cars.SolderaMeasureCar
{
    public enum eMeasureCarConnectionType
    {
        WiFi = 0, USB=1,
    }
}
