/*
 * Byte-sized equipment classes, with None at 0 and the rest numbered 1 to 9.
 */
namespace BrilaTor.Enums
{
    public enum eEquipmentClass : byte
    {
        None,
        Coupling,
        Light,
        Motor,
        Sensor,
        Servo,
        Speaker,
        Steam,
        Logic,
        Susi,
    }
}
