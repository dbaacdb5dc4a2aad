/*
 * Assigns the function key that controls the sound fader; this interface declares nothing else.
 */
namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundFader
    {
        public IFunctionKey FunctionKeyForSoundFader { get; set; }
    }
}
