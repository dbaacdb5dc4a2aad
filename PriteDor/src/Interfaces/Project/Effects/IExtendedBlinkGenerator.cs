/*
 * Declares a named blink generator that holds a byte array with one shared maximum, multiplier and
 * reset.
 */
namespace PriteDor.Interfaces.Project.Effects
{
    public interface IExtendedBlinkGenerator
    {
        string Name { get; set; }

        byte[] Values { get; set; }
        byte ValueMaximum { get; }
        double ValueMultiplier { get; }

        void ValuesFactoryReset();
    }
}
