/*
 * Declares a sound file with a get-only uint Id and Duration, a settable name, raw data bytes and
 * a byte volume, and an asynchronous Play that takes a cancellation token and returns a Task with
 * no result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PriteDor.Interfaces.Project.Sound
{
    public interface ISoundfile
    {
        #region SOUND_FILE

        #region ID

        public uint Id { get; }

        #endregion ID

        #region NAME_CONTENT

        public string Name { get; set; }

        public byte[] Data { get; set; }

        #endregion NAME_CONTENT

        #region LENGTH

        public double Duration { get; }

        #endregion LENGTH

        #region VOLUME

        public byte Volume { get; set; }

        #endregion VOLUME

        public Task Play(CancellationToken cancellationToken);

        #endregion SOUND_FILE

    }
}
