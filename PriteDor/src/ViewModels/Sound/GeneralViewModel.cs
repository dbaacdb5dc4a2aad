/*
 * Presents the general sound settings of one project object as bindable properties, reading from
 * and writing to whichever sound interfaces that object implements. Each property tests
 * CurrentObject against an interface such as ISounds, ISoundPitch or ISoundNoiseGate, and falls
 * back to a fixed default when the interface is absent: 0, false, 1, 255, an empty string, or a CV
 * view model over null. Most setters write to the model only while the inherited IsLoaded flag is
 * true. Every setter then raises change notification for its own property and for any derived
 * property whose result depends on it. Visibility flags combine the model's capability flags with
 * Models.Datastore.ApplicationUserInterfaceMode, so Default mode hides some sections and others
 * appear only in Expert mode. Several getters read the model on a thread-pool task and block until
 * that task signals through a cancellation token's wait handle.
 */
using PriteDor.Enums;
using PriteDor.Interfaces.Project;
using PriteDor.Interfaces.Project.Sound;
using PriteDor.Models;
using BrilaTor.Translation;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Sound
{
    /// <summary>
    /// The view model keeps no copy of model values apart from the storage-percent text and the
    /// four expander flags. Every other getter goes back to CurrentObject, so each read reflects
    /// the model at that moment.
    /// </summary>
    public class GeneralViewModel : BaseViewModel
    {
        #region Private Members
        /// <summary>
        /// Sound storage percent
        /// </summary>
        private string soundStoragePercent = string.Empty;

        /// <summary>
        /// Is sound stage alternative processing expanded ?
        /// </summary>
        private bool isSoundStageAlternativeProcessingExpanded;

        /// <summary>
        /// Is ducking expanded ?
        /// </summary>
        private bool isDuckingExpanded;

        /// <summary>
        /// Is noise gate expanded ?
        /// </summary>
        private bool isNoiseGateExpanded;

        /// <summary>
        /// Is advanced settings expanded
        /// </summary>
        private bool isAdvancedSettingsExpanded;
        #endregion

        #region Properties
        /// <summary>
        /// Held as object rather than as one interface, because the same instance may implement any
        /// subset of ISounds, ISoundPitch, ISoundVolume, ISoundVolumeControl, ISoundRandomizer,
        /// ISoundTrigger, ISoundStageAlternativeProcessing, IConnectors, ISoundSpeedStep,
        /// ISoundDucking and ISoundNoiseGate. The private setter means only the constructor assigns
        /// it in the code shown.
        /// </summary>
        public object CurrentObject { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Nothing is validated here. If currentObject is null or implements none of the
        /// interfaces, every "is" test fails and every getter returns its default, so the page
        /// shows zeros and hidden sections instead of throwing.
        /// </summary>
        public GeneralViewModel(object currentObject)
        {
            // Store current object
            this.CurrentObject = currentObject;

            // Update title
            this.Title = Translation.GetTranslation("title.soundGeneral");
        }
        #endregion

        #region Volumes
        /// <summary>
        /// Global volume has value
        /// </summary>
        public bool HasGlobalVolume
        {
            get
            {
                // The type test guards the cast. When CurrentObject is not an ISounds, the &&
                // short-circuits and HasVolumeDefault is never read.
                return (CurrentObject is ISounds) && (CurrentObject as ISounds).HasVolumeDefault;
            }
        }

        /// <summary>
        /// Global volume
        /// </summary>
        public ushort GlobalVolume
        {
            get
            {
                // Only an ISounds object is read; for any other object the getter returns 0
                // without starting a task.
                if (CurrentObject is ISounds)
                {
                    // The lambda below captures this local. The worker's assignment becomes
                    // visible to this thread once the wait on the token handle returns.
                    ushort response = 0;
                    // The token source is used purely as a one-shot signal. Calling Cancel sets
                    // its token's WaitHandle, which the calling thread waits on below; no
                    // cancellation of work takes place.
                    var cts = new System.Threading.CancellationTokenSource();

                    // VolumeDefault is read on a thread-pool thread. The returned task is kept in
                    // a local but never awaited; the wait below is what orders the read before the
                    // return.
                    var task = Task.Run(() =>
                    {
                        response = (CurrentObject as ISounds).VolumeDefault;
                        // Cancel runs after the assignment. By the time the wait handle is set,
                        // response already holds the model value, so the caller never sees the
                        // initial 0 when the read succeeds.
                        cts.Cancel();
                    });

                    // Blocks the calling thread until the worker has called Cancel. With a single
                    // handle in the array, WaitAll behaves like waiting on that one handle.
                    System.Threading.WaitHandle.WaitAll(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });

                    return response;
                }

                return 0;
            }
            // The model is written only while IsLoaded is true, but the notification below is
            // raised in every case. A binding that re-reads after an early change therefore gets
            // the unchanged model value.
            set
            {
                if (IsLoaded)
                {
                    // The (byte) cast keeps only the low 8 bits of the ushort. 255 stays 255,
                    // while 300 would be stored as 44. GlobalVolumeMaximum's default of 255
                    // matches this range.
                    if (CurrentObject is ISounds)
                    {
                        (CurrentObject as ISounds).VolumeDefault = (byte)value;
                    }
                }
                this.OnPropertyChanged("GlobalVolume");
            }
        }

        /// <summary>
        /// Global volume maximum
        /// </summary>
        public double GlobalVolumeMaximum
        {
            get
            {
                // Falls back to 255 when there is no ISounds object. This is also the largest
                // value the GlobalVolume setter's byte cast can store unchanged.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).VolumeDefaultMaximum : 255;
            }
        }

        /// <summary>
        /// Global volume multiplier
        /// </summary>
        public double GlobalVolumeMultiplier
        {
            get
            {
                // 1.0 is the neutral factor used when no ISounds object is present, so a raw value
                // multiplied by it stays the same.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).VolumeDefaultMultiplier : 1.0;
            }
        }

        /// <summary>
        /// Global volume CV
        /// </summary>
        public ConfigurationVariableViewModel GlobalVolumeCv
        {
            get
            {
                // A new ConfigurationVariableViewModel is built on every read. When ISounds is
                // missing it wraps null, so the binding always receives an object. The volume-step
                // and mute CV properties instead return null itself.
                return new ConfigurationVariableViewModel((CurrentObject is ISounds) ? (CurrentObject as ISounds).VolumeDefaultCv : null);
            }
        }

        /// <summary>
        ///  Has volume control by potentiometer
        /// </summary>
        public bool HasVolumeControlByPotentiometer
        {
            get
            {
                // Capability flag only. Whether potentiometer control is actually switched on
                // comes from IsVolumeControlByPotentiometer.
                return (CurrentObject is ISoundVolumeControl) ? (CurrentObject as ISoundVolumeControl).HasVolumeControlByPotentiometer : false;
            }
        }

        /// <summary>
        /// Is volume control by potentiometer
        /// </summary>
        public bool IsVolumeControlByPotentiometer
        {
            get
            {
                return (CurrentObject is ISoundVolumeControl) ? (CurrentObject as ISoundVolumeControl).IsVolumeControlByPotentiometer : false;
            }
            // Besides its own name, this setter announces HasNoVolume and HasVolume. Both of those
            // getters return false while potentiometer control is both available and switched on,
            // so toggling this value changes which volume section the view shows.
            set
            {
                if (IsLoaded)
                {
                    // The write needs IsLoaded and the ISoundVolumeControl interface but not
                    // HasVolumeControlByPotentiometer, so the flag is stored even where the
                    // capability flag is false.
                    if (CurrentObject is ISoundVolumeControl)
                    {
                        (CurrentObject as ISoundVolumeControl).IsVolumeControlByPotentiometer = value;
                    }
                }
                this.OnPropertyChanged("IsVolumeControlByPotentiometer");
                this.OnPropertyChanged("HasNoVolume");
                this.OnPropertyChanged("HasVolume");
            }
        }

        /// <summary>
        /// Volume control by potentiometer CV
        /// </summary>
        public ConfigurationVariableViewModel VolumeControlByPotentiometerCv
        {
            get
            {
                // Each read wraps the model's CV, or null when the object lacks
                // ISoundVolumeControl, in a fresh view model.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundVolumeControl) ? (CurrentObject as ISoundVolumeControl).VolumeControlByPotentiometerCv : null);
            }
        }

        /// <summary>
        /// Has sound pitch
        /// </summary>
        public bool HasPitch
        {
            get
            {
                // Not in normal mode
                if (Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Default)
                {
                    return false;
                }
                // Pitch is shown only when two tests pass: the interface mode is anything other
                // than Default, and the model reports HasSoundPitch.
                return (CurrentObject is ISoundPitch) ? (CurrentObject as ISoundPitch).HasSoundPitch : false;
            }
        }

        /// <summary>
        /// Sound pitch minimum
        /// </summary>
        public ushort PitchMin
        {
            get
            {
                // Same blocking read pattern as GlobalVolume. SoundPitchMinimum is fetched on a
                // worker thread, and the value is returned once the worker has cancelled the token
                // source.
                if (CurrentObject is ISoundPitch)
                {
                    ushort response = 0;
                    var cts = new System.Threading.CancellationTokenSource();

                    var task = Task.Run(() =>
                    {
                        response = (CurrentObject as ISoundPitch).SoundPitchMinimum;
                        cts.Cancel();
                    });

                    System.Threading.WaitHandle.WaitAll(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });

                    return response;
                }

                return 0;
            }
            // Keeps PitchMin <= PitchMax. After storing the new minimum, any maximum below it is
            // raised to match. Both the store and the adjustment happen only while IsLoaded.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundPitch)
                    {
                        (CurrentObject as ISoundPitch).SoundPitchMinimum = value;
                    }
                    // For example, with PitchMax at 100, setting PitchMin to 150 stores 150 and
                    // then sets PitchMax to 150. Inside that call the mirror test PitchMin > 150
                    // is false, so the adjustment stops after one step instead of recursing.
                    if (this.PitchMax < value)
                    {
                        // Without ISoundPitch, PitchMax reads as 0, so any positive value enters
                        // this branch. The PitchMax setter then skips the model write and only
                        // raises its notification.
                        this.PitchMax = value;
                    }
                }
                this.OnPropertyChanged("PitchMin");
            }
        }

        /// <summary>
        /// Sound pitch minimum maximum
        /// </summary>
        public double PitchMinMaximum
        {
            get
            {
                // Fixed at 255 regardless of the model. It is therefore also the divisor for
                // PitchMinText whether or not ISoundPitch is present.
                return 255;
            }
        }

        /// <summary>
        /// Pitch minimum text
        /// </summary>
        public string PitchMinText
        {
            get
            {
                // Maps the stored value onto 0 to 200 %. PitchMin is divided by 255.0 in double
                // arithmetic and multiplied by 200, then the int cast truncates toward zero: 128
                // gives 100 % (100.39 truncated) and 255 gives 200 %.
                return string.Format("{0} %", (int)(this.PitchMin / this.PitchMinMaximum * 200.0));
            }
        }

        /// <summary>
        /// Pitch minimum CV
        /// </summary>
        public ConfigurationVariableViewModel PitchMinCv
        {
            get
            {
                // Wraps SoundPitchMinimumCv, or null when the object lacks ISoundPitch, in a new
                // view model on each read.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundPitch) ? (CurrentObject as ISoundPitch).SoundPitchMinimumCv : null);
            }
        }

        /// <summary>
        /// Sound pitch maximum
        /// </summary>
        public ushort PitchMax
        {
            get
            {
                // Blocking worker read of SoundPitchMaximum, identical in shape to PitchMin.
                // Without ISoundPitch the getter returns 0 directly.
                if (CurrentObject is ISoundPitch)
                {
                    ushort response = 0;
                    var cts = new System.Threading.CancellationTokenSource();

                    var task = Task.Run(() =>
                    {
                        response = (CurrentObject as ISoundPitch).SoundPitchMaximum;
                        cts.Cancel();
                    });

                    System.Threading.WaitHandle.WaitAll(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });

                    return response;
                }

                return 0;
            }
            // Mirror of the PitchMin setter: lowering the maximum below the current minimum drags
            // the minimum down with it, but only while IsLoaded.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundPitch)
                    {
                        (CurrentObject as ISoundPitch).SoundPitchMaximum = value;
                    }
                    // For example, with PitchMin at 120, setting PitchMax to 90 stores 90 and then
                    // sets PitchMin to 90. Inside that call PitchMax, now 90, is not below 90, so
                    // nothing further changes.
                    if (this.PitchMin > value)
                    {
                        this.PitchMin = value;
                    }
                }
                this.OnPropertyChanged("PitchMax");
            }
        }

        /// <summary>
        /// Sound pitch maximum maximum
        /// </summary>
        public double PitchMaxMaximum
        {
            get
            {
                // Constant 255, the divisor in PitchMaxText.
                return 255;
            }
        }

        /// <summary>
        /// Pitch maximum text
        /// </summary>
        public string PitchMaxText
        {
            get
            {
                // Uses the same 0 to 200 % scale as PitchMinText: a stored 64 gives 50 % (50.19
                // truncated), and 0 gives 0 %.
                return string.Format("{0} %", (int)(this.PitchMax / this.PitchMaxMaximum * 200.0));
            }
        }

        /// <summary>
        /// Pitch maximum CV
        /// </summary>
        public ConfigurationVariableViewModel PitchMaxCv
        {
            get
            {
                // Fresh CV view model over SoundPitchMaximumCv, or over null when the object lacks
                // ISoundPitch.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundPitch) ? (CurrentObject as ISoundPitch).SoundPitchMaximumCv : null);
            }
        }

        /// <summary>
        /// Has sound volume
        /// </summary>
        public bool HasVolume
        {
            get
            {
                // Not in normal mode
                if (Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Default)
                {
                    return false;
                }
                // When the potentiometer option exists and is switched on, the fixed volume range
                // is hidden even if the model reports HasSoundVolume. This check comes after the
                // Default-mode test, so Default mode returns false first.
                if ((this.HasVolumeControlByPotentiometer) && (this.IsVolumeControlByPotentiometer))
                {
                    return false;
                }
                // Reached only outside Default mode with potentiometer control inactive. Here the
                // model's HasSoundVolume decides.
                return (CurrentObject is ISoundVolume) ? (CurrentObject as ISoundVolume).HasSoundVolume : false;
            }
        }

        /// <summary>
        /// Has no sound volume
        /// </summary>
        public bool HasNoVolume
        {
            get
            {
                // With potentiometer control active, HasVolume and HasNoVolume are both false.
                // Otherwise this is the negation of HasVolume: in Default mode HasVolume is false,
                // so HasNoVolume is true.
                if ((this.HasVolumeControlByPotentiometer) && (this.IsVolumeControlByPotentiometer))
                {
                    return false;
                }
                return !this.HasVolume;
            }
        }

        /// <summary>
        /// Sound volume minimum
        /// </summary>
        public ushort VolumeMin
        {
            get
            {
                // Worker-thread read of SoundVolumeMinimum using the same cancellation-handle wait
                // as the other range getters.
                if (CurrentObject is ISoundVolume)
                {
                    ushort response = 0;
                    var cts = new System.Threading.CancellationTokenSource();

                    var task = Task.Run(() =>
                    {
                        response = (CurrentObject as ISoundVolume).SoundVolumeMinimum;
                        cts.Cancel();
                    });

                    System.Threading.WaitHandle.WaitAll(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });

                    return response;
                }

                return 0;
            }
            // Unlike most setters in this class, this one does not check IsLoaded; it writes
            // whenever the object is an ISoundVolume. It also leaves VolumeMax untouched, so no
            // minimum/maximum order is kept for volume.
            set
            {
                // The (byte) cast keeps the low 8 bits of the ushort, so 256 would be stored as 0
                // and 300 as 44.
                if (CurrentObject is ISoundVolume)
                {
                    (CurrentObject as ISoundVolume).SoundVolumeMinimum = (byte)value;
                }

                this.OnPropertyChanged("VolumeMin");
                // VolumeMinText is computed from VolumeMin, so it is announced here to make the
                // label follow the slider.
                this.OnPropertyChanged("VolumeMinText");
            }
        }

        /// <summary>
        /// Sound volume minimum text
        /// </summary>
        public string VolumeMinText
        {
            get
            {
                // The percentage is relative to 128: 64 shows 50 %, 128 shows 100 %, and 255 shows
                // 199 % (199.2 truncated by the int cast). With no ISoundVolume object VolumeMin
                // is 0 and the text reads 0 %.
                return string.Format("{0} %", (int)(this.VolumeMin / 128.0 * 100.0));
            }
        }

        /// <summary>
        /// Sound volume maximum
        /// </summary>
        public ushort VolumeMax
        {
            get
            {
                // Worker-thread read of SoundVolumeMaximum; the getter returns 0 when the object
                // lacks ISoundVolume.
                if (CurrentObject is ISoundVolume)
                {
                    ushort response = 0;
                    var cts = new System.Threading.CancellationTokenSource();

                    var task = Task.Run(() =>
                    {
                        response = (CurrentObject as ISoundVolume).SoundVolumeMaximum;
                        cts.Cancel();
                    });

                    System.Threading.WaitHandle.WaitAll(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });

                    return response;
                }

                return 0;
            }
            // Writes without an IsLoaded check, as VolumeMin does. The byte cast truncates values
            // above 255.
            set
            {
                if (CurrentObject is ISoundVolume)
                {
                    (CurrentObject as ISoundVolume).SoundVolumeMaximum = (byte)value;
                }

                this.OnPropertyChanged("VolumeMax");
                // VolumeMaxText depends on VolumeMax, so both names are raised together.
                this.OnPropertyChanged("VolumeMaxText");
            }
        }

        /// <summary>
        /// Sound volume maximum text
        /// </summary>
        public string VolumeMaxText
        {
            get
            {
                // Uses the same 128-based scale as VolumeMinText: a stored 96 shows 75 %.
                return string.Format("{0} %", (int)(this.VolumeMax / 128.0 * 100.0));
            }
        }
        #endregion

        #region Randomizer
        /// <summary>
        /// Has randomizer
        /// </summary>
        public bool HasRandomizer
        {
            get
            {
                // Not gated by interface mode, unlike pitch and volume. The randomizer section
                // follows the model flag alone.
                return (CurrentObject is ISoundRandomizer) ? (CurrentObject as ISoundRandomizer).HasSoundRandomizer : false;
            }
        }

        /// <summary>
        /// Sound randomizer minimum
        /// </summary>
        public ushort RandomMin
        {
            get
            {
                // Worker-thread read of SoundRandomizerMinimum using the shared
                // cancellation-handle wait.
                if (CurrentObject is ISoundRandomizer)
                {
                    ushort response = 0;
                    var cts = new System.Threading.CancellationTokenSource();

                    var task = Task.Run(() =>
                    {
                        response = (CurrentObject as ISoundRandomizer).SoundRandomizerMinimum;
                        cts.Cancel();
                    });

                    System.Threading.WaitHandle.WaitAll(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });

                    return response;
                }

                return 0;
            }
            // Keeps RandomMin <= RandomMax in the same way the pitch pair does. The value is
            // stored unchanged, without a byte cast.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundRandomizer)
                    {
                        (CurrentObject as ISoundRandomizer).SoundRandomizerMinimum = value;
                    }
                    // For example, with RandomMax at 40, setting RandomMin to 60 raises RandomMax
                    // to 60. The RandomMax setter then sees RandomMin = 60, which is not greater
                    // than 60, and stops.
                    if (this.RandomMax < value)
                    {
                        this.RandomMax = value;
                    }
                }
                this.OnPropertyChanged("RandomMin");
            }
        }

        /// <summary>
        /// Sound randomizer minimum maximum
        /// </summary>
        public uint RandomMinMaximum
        {
            get
            {
                // Defaults to 1 rather than 0 when there is no ISoundRandomizer, so a range bound
                // to it never collapses to zero width.
                return (CurrentObject is ISoundRandomizer) ? (CurrentObject as ISoundRandomizer).SoundRandomizerMinimumMaximum : 1;
            }
        }

        /// <summary>
        /// Random minimum text
        /// </summary>
        public string RandomMinText
        {
            get
            {
                // Formats RandomMin times the model's SoundRandomizerMultiplier with one decimal
                // and a seconds suffix; with a multiplier of 0.1, a stored 25 reads "2.5 s". The
                // decimal separator follows the current culture, and without an ISoundRandomizer
                // the text is empty rather than "0.0 s".
                return (CurrentObject is ISoundRandomizer) ? string.Format("{0:0.0} s", this.RandomMin * (CurrentObject as ISoundRandomizer).SoundRandomizerMultiplier) : string.Empty;
            }
        }

        /// <summary>
        /// Random minimum CV
        /// </summary>
        public ConfigurationVariableViewModel RandomMinCv
        {
            get
            {
                // Fresh CV view model over SoundRandomizerMinimumCv, or over null when the
                // interface is missing.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundRandomizer) ? (CurrentObject as ISoundRandomizer).SoundRandomizerMinimumCv : null);
            }
        }

        /// <summary>
        /// Sound randomizer maximum
        /// </summary>
        public ushort RandomMax
        {
            get
            {
                // Worker-thread read of SoundRandomizerMaximum.
                if (CurrentObject is ISoundRandomizer)
                {
                    ushort response = 0;
                    var cts = new System.Threading.CancellationTokenSource();

                    var task = Task.Run(() =>
                    {
                        response = (CurrentObject as ISoundRandomizer).SoundRandomizerMaximum;
                        cts.Cancel();
                    });

                    System.Threading.WaitHandle.WaitAll(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });

                    return response;
                }

                return 0;
            }
            // Mirror of the RandomMin setter: a maximum below the current minimum pulls the
            // minimum down, and only while IsLoaded.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundRandomizer)
                    {
                        (CurrentObject as ISoundRandomizer).SoundRandomizerMaximum = value;
                    }
                    // For example, with RandomMin at 30, setting RandomMax to 10 sets RandomMin to
                    // 10. RandomMax is then not below 10, so the chain ends.
                    if (this.RandomMin > value)
                    {
                        this.RandomMin = value;
                    }
                }
                this.OnPropertyChanged("RandomMax");
            }
        }

        /// <summary>
        /// Sound randomizer maximum maximum
        /// </summary>
        public uint RandomMaxMaximum
        {
            get
            {
                // Falls back to 1 when the object lacks ISoundRandomizer, matching
                // RandomMinMaximum.
                return (CurrentObject is ISoundRandomizer) ? (CurrentObject as ISoundRandomizer).SoundRandomizerMaximumMaximum : 1;
            }
        }

        /// <summary>
        /// Random maximum text
        /// </summary>
        public string RandomMaxText
        {
            get
            {
                // Same formatting as RandomMinText, applied to RandomMax with the shared
                // SoundRandomizerMultiplier.
                return (CurrentObject is ISoundRandomizer) ? string.Format("{0:0.0} s", this.RandomMax * (CurrentObject as ISoundRandomizer).SoundRandomizerMultiplier) : string.Empty;
            }
        }

        /// <summary>
        /// Random maximum CV
        /// </summary>
        public ConfigurationVariableViewModel RandomMaxCv
        {
            get
            {
                // New CV view model over SoundRandomizerMaximumCv, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundRandomizer) ? (CurrentObject as ISoundRandomizer).SoundRandomizerMaximumCv : null);
            }
        }
        #endregion

        #region Volume Control
        /// <summary>
        /// Has volume control step 1
        /// </summary>
        public bool HasVolumeControlStep1
        {
            get
            {
                // Not in normal mode
                if (Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Default)
                {
                    return false;
                }
                // Shown only outside Default mode, and only when the object is an
                // ISoundVolumeControl reporting step 1.
                return (CurrentObject is ISoundVolumeControl) ? (CurrentObject as ISoundVolumeControl).HasVolumeControlStep1 : false;
            }
        }
        /// <summary>
        /// Volume control step 1
        /// </summary>
        public ushort VolumeControlStep1
        {
            get
            {
                // Reads through HasVolumeControlStep1, so in Default mode this returns 0 even when
                // the model holds a value. The (byte)0 branch widens to the ushort result.
                return this.HasVolumeControlStep1 ? (CurrentObject as ISoundVolumeControl).VolumeControlStep1 : (byte)0;
            }
            // Writes only while loaded and while step 1 is available, that is outside Default mode
            // with the model flag set. The byte cast drops the high bits, so 260 would be stored
            // as 4.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasVolumeControlStep1)
                    {
                        (CurrentObject as ISoundVolumeControl).VolumeControlStep1 = (byte)value;
                    }
                }
                this.OnPropertyChanged("VolumeControlStep1");
            }
        }
        /// <summary>
        /// Volume control step 1 maximum
        /// </summary>
        public uint VolumeControlStep1Maximum
        {
            get
            {
                // The model's VolumeControlStepsMaximum is shared by all three steps; when step 1
                // is unavailable the value is 1.
                return this.HasVolumeControlStep1 ? (CurrentObject as ISoundVolumeControl).VolumeControlStepsMaximum : 1;
            }
        }
        /// <summary>
        /// Volume control step 1 CV
        /// </summary>
        public ConfigurationVariableViewModel VolumeControlStep1Cv
        {
            get
            {
                if (this.HasVolumeControlStep1)
                {
                    return new ConfigurationVariableViewModel((CurrentObject as ISoundVolumeControl).VolumeControlStep1Cv);
                }
                // Returns null itself, not a wrapper around null, when step 1 is unavailable, so a
                // binding to this property receives no source object.
                return null;
            }
        }
        /// <summary>
        /// Volume control step 1 multiplier
        /// </summary>
        public double VolumeControlStep1Multiplier
        {
            get
            {
                // Converts a raw step value to percent. With a maximum of 255 one unit is about
                // 0.392 %, and when step 1 is unavailable the maximum is 1, giving 100. The
                // division is in double, so a maximum of 0 would yield infinity rather than an
                // exception.
                return 100.0 / this.VolumeControlStep1Maximum;
            }
        }

        /// <summary>
        /// Has volume control step 2
        /// </summary>
        public bool HasVolumeControlStep2
        {
            get
            {
                // Not in normal mode
                if (Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Default)
                {
                    return false;
                }
                // Same gating as step 1: any mode other than Default, plus the model's
                // HasVolumeControlStep2 flag.
                return (CurrentObject is ISoundVolumeControl) ? (CurrentObject as ISoundVolumeControl).HasVolumeControlStep2 : false;
            }
        }
        /// <summary>
        /// Volume control step 2
        /// </summary>
        public ushort VolumeControlStep2
        {
            get
            {
                // Returns 0 whenever step 2 is unavailable, including in Default mode.
                return this.HasVolumeControlStep2 ? (CurrentObject as ISoundVolumeControl).VolumeControlStep2 : (byte)0;
            }
            // Writes only while IsLoaded and HasVolumeControlStep2 are both true; the byte cast
            // truncates values above 255.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasVolumeControlStep2)
                    {
                        (CurrentObject as ISoundVolumeControl).VolumeControlStep2 = (byte)value;
                    }
                }
                this.OnPropertyChanged("VolumeControlStep2");
            }
        }
        /// <summary>
        /// Volume control step 2 maximum
        /// </summary>
        public uint VolumeControlStep2Maximum
        {
            get
            {
                // Reads the same VolumeControlStepsMaximum as step 1, or 1 when step 2 is
                // unavailable.
                return this.HasVolumeControlStep2 ? (CurrentObject as ISoundVolumeControl).VolumeControlStepsMaximum : 1;
            }
        }
        /// <summary>
        /// Volume control step 2 CV
        /// </summary>
        public ConfigurationVariableViewModel VolumeControlStep2Cv
        {
            get
            {
                if (this.HasVolumeControlStep2)
                {
                    return new ConfigurationVariableViewModel((CurrentObject as ISoundVolumeControl).VolumeControlStep2Cv);
                }
                // Returns null when step 2 is unavailable, as step 1 does.
                return null;
            }
        }
        /// <summary>
        /// Volume control step 2 multiplier
        /// </summary>
        public double VolumeControlStep2Multiplier
        {
            get
            {
                // 100 divided by the step-2 maximum; for a maximum of 200 each raw unit is 0.5 %.
                return 100.0 / this.VolumeControlStep2Maximum;
            }
        }

        /// <summary>
        /// Has volume control step 3
        /// </summary>
        public bool HasVolumeControlStep3
        {
            get
            {
                // Not in normal mode
                if (Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Default)
                {
                    return false;
                }
                // Third step, gated like the first two by mode and by the model flag.
                return (CurrentObject is ISoundVolumeControl) ? (CurrentObject as ISoundVolumeControl).HasVolumeControlStep3 : false;
            }
        }
        /// <summary>
        /// Volume control step 3
        /// </summary>
        public ushort VolumeControlStep3
        {
            get
            {
                // Returns 0 when step 3 is unavailable.
                return this.HasVolumeControlStep3 ? (CurrentObject as ISoundVolumeControl).VolumeControlStep3 : (byte)0;
            }
            // Writes are dropped unless loaded and step 3 is available; values above 255 keep only
            // their low 8 bits.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasVolumeControlStep3)
                    {
                        (CurrentObject as ISoundVolumeControl).VolumeControlStep3 = (byte)value;
                    }
                }
                this.OnPropertyChanged("VolumeControlStep3");
            }
        }
        /// <summary>
        /// Volume control step 3 maximum
        /// </summary>
        public uint VolumeControlStep3Maximum
        {
            get
            {
                // Shared steps maximum, or 1 when step 3 is unavailable.
                return this.HasVolumeControlStep3 ? (CurrentObject as ISoundVolumeControl).VolumeControlStepsMaximum : 1;
            }
        }
        /// <summary>
        /// Volume control step 3 CV
        /// </summary>
        public ConfigurationVariableViewModel VolumeControlStep3Cv
        {
            get
            {
                if (this.HasVolumeControlStep3)
                {
                    return new ConfigurationVariableViewModel((CurrentObject as ISoundVolumeControl).VolumeControlStep3Cv);
                }
                // Returns null when step 3 is unavailable.
                return null;
            }
        }
        /// <summary>
        /// Volume control step 3 multiplier
        /// </summary>
        public double VolumeControlStep3Multiplier
        {
            get
            {
                // Percent per raw unit; for a maximum of 64 this is 1.5625.
                return 100.0 / this.VolumeControlStep3Maximum;
            }
        }
        #endregion

        #region Volume Mute
        /// <summary>
        /// Has Volume mute
        /// </summary>
        public bool HasVolumeMute
        {
            get
            {
                // Not in normal mode
                if (Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Default)
                {
                    return false;
                }
                // Mute is shown outside Default mode when the ISounds object reports
                // HasVolumeMute.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).HasVolumeMute : false;
            }
        }
        /// <summary>
        /// Volume mute
        /// </summary>
        public ushort VolumeMute
        {
            get
            {
                // Returns 0 while mute is unavailable, which also covers Default mode.
                return this.HasVolumeMute ? (CurrentObject as ISounds).VolumeMute : (byte)0;
            }
            // Writes only while loaded and while mute is available. The byte cast truncates, so
            // 511 would be stored as 255.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasVolumeMute)
                    {
                        (CurrentObject as ISounds).VolumeMute = (byte)value;
                    }
                }
                this.OnPropertyChanged("VolumeMute");
            }
        }
        /// <summary>
        /// Volume mute maximum
        /// </summary>
        public uint VolumeMuteMaximum
        {
            get
            {
                // The model's VolumeMuteMaximum, or 1 when mute is unavailable.
                return this.HasVolumeMute ? (CurrentObject as ISounds).VolumeMuteMaximum : 1;
            }
        }
        /// <summary>
        /// Volume mute CV
        /// </summary>
        public ConfigurationVariableViewModel VolumeMuteCv
        {
            get
            {
                if (this.HasVolumeMute)
                {
                    return new ConfigurationVariableViewModel((CurrentObject as ISounds).VolumeMuteCv);
                }
                // Returns null, like the step CVs, when mute is unavailable.
                return null;
            }
        }
        /// <summary>
        /// Volume mute multiplier
        /// </summary>
        public double VolumeMuteMultiplier
        {
            get
            {
                // Uses the same percent scaling as the volume control steps: a maximum of 50 gives
                // 2.0 per raw unit.
                return 100.0 / this.VolumeMuteMaximum;
            }
        }
        #endregion

        #region Trigger
        /// <summary>
        /// Has sound trigger
        /// </summary>
        public bool HasTrigger
        {
            get
            {
                // Not in normal mode
                if (Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Default)
                {
                    return false;
                }
                // The trigger section needs a non-Default mode and the model's HasSoundTrigger
                // flag.
                return (CurrentObject is ISoundTrigger) ? (CurrentObject as ISoundTrigger).HasSoundTrigger : false;
            }
        }

        /// <summary>
        /// Sound trigger offset
        /// </summary>
        public ushort TriggerOffset
        {
            get
            {
                // Worker-thread read of SoundTriggerOffset using the shared wait-on-token pattern.
                if (CurrentObject is ISoundTrigger)
                {
                    ushort response = 0;
                    var cts = new System.Threading.CancellationTokenSource();

                    var task = Task.Run(() =>
                    {
                        response = (CurrentObject as ISoundTrigger).SoundTriggerOffset;
                        cts.Cancel();
                    });

                    System.Threading.WaitHandle.WaitAll(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });

                    return response;
                }

                return 0;
            }
            // Gated only by IsLoaded and the interface, not by HasTrigger, so a write still goes
            // through in Default mode. The byte cast keeps the low 8 bits.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundTrigger)
                    {
                        (CurrentObject as ISoundTrigger).SoundTriggerOffset = (byte)value;
                    }
                }
                this.OnPropertyChanged("TriggerOffset");
            }
        }

        /// <summary>
        /// Trigger offset text
        /// </summary>
        public string TriggerOffsetText
        {
            get
            {
                // Two decimals and a seconds suffix: with a multiplier of 0.01, a stored 150 reads
                // "1.50 s". The text is empty without an ISoundTrigger.
                return (CurrentObject is ISoundTrigger) ? string.Format("{0:0.00} s", this.TriggerOffset * (CurrentObject as ISoundTrigger).SoundTriggerOffsetMultiplier) : string.Empty;
            }
        }

        /// <summary>
        /// Sound trigger offset maximum
        /// </summary>
        public uint TriggerOffsetMaximum
        {
            get
            {
                // The model's SoundTriggerOffsetMaximum, or 1 when the object lacks ISoundTrigger.
                return (CurrentObject is ISoundTrigger) ? (CurrentObject as ISoundTrigger).SoundTriggerOffsetMaximum : 1;
            }
        }

        /// <summary>
        /// Trigger offset CV
        /// </summary>
        public ConfigurationVariableViewModel TriggerOffsetCv
        {
            get
            {
                // Fresh CV view model over SoundTriggerOffsetCv, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundTrigger) ? (CurrentObject as ISoundTrigger).SoundTriggerOffsetCv : null);
            }
        }

        /// <summary>
        /// Sound trigger gain
        /// </summary>
        public ushort TriggerGain
        {
            get
            {
                // Worker-thread read of SoundTriggerGain.
                if (CurrentObject is ISoundTrigger)
                {
                    ushort response = 0;
                    var cts = new System.Threading.CancellationTokenSource();

                    var task = Task.Run(() =>
                    {
                        response = (CurrentObject as ISoundTrigger).SoundTriggerGain;
                        cts.Cancel();
                    });

                    System.Threading.WaitHandle.WaitAll(new System.Threading.WaitHandle[] { cts.Token.WaitHandle });

                    return response;
                }

                return 0;
            }
            // Same gating as TriggerOffset: IsLoaded and the interface only; values above 255 are
            // truncated by the byte cast.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundTrigger)
                    {
                        (CurrentObject as ISoundTrigger).SoundTriggerGain = (byte)value;
                    }
                }
                this.OnPropertyChanged("TriggerGain");
            }
        }

        /// <summary>
        /// Trigger gain text
        /// </summary>
        public string TriggerGainText
        {
            get
            {
                // Shows the gain as a factor with two decimals: a stored 40 with a multiplier of
                // 0.05 reads "2.00 x".
                return (CurrentObject is ISoundTrigger) ? string.Format("{0:0.00} x", this.TriggerGain * (CurrentObject as ISoundTrigger).SoundTriggerGainMultiplier) : string.Empty;
            }
        }

        /// <summary>
        /// Sound trigger gain maximum
        /// </summary>
        public uint TriggerGainMaximum
        {
            get
            {
                // The model's SoundTriggerGainMaximum, or 1 when the interface is missing.
                return (CurrentObject is ISoundTrigger) ? (CurrentObject as ISoundTrigger).SoundTriggerGainMaximum : 1;
            }
        }

        /// <summary>
        /// Trigger gain CV
        /// </summary>
        public ConfigurationVariableViewModel TriggerGainCv
        {
            get
            {
                // New CV view model over SoundTriggerGainCv, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundTrigger) ? (CurrentObject as ISoundTrigger).SoundTriggerGainCv : null);
            }
        }
        #endregion

        #region Sound Storage Usage
        /// <summary>
        /// Has sound storage usage
        /// </summary>
        public bool HasSoundStorageUsage
        {
            get
            {
                // Not gated by interface mode; the storage bar follows the model flag alone.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).HasSoundStorageUsage : false;
            }
        }

        /// <summary>
        /// Sound storage progress
        /// </summary>
        public double SoundStorageProgress
        {
            get
            {
                // When usage is unsupported, both model reads are skipped and SoundStoragePercent
                // keeps its previous text, which is empty if no supported read has happened yet.
                if (this.HasSoundStorageUsage)
                {
                    // Stored as double so that the ratio below is a floating-point division rather
                    // than an integer one.
                    double value = (CurrentObject as ISounds).GetSoundStorageUsed();
                    double max = (CurrentObject as ISounds).SoundStorageSize;
                    // Side effect of the getter: each read of the progress refreshes the percent
                    // text through SoundStoragePercent's setter. The translated format string
                    // receives the percentage as a double, so 3000 used of 4000 passes 75.
                    this.SoundStoragePercent = string.Format(Translation.GetTranslation("unit.soundStorageUsage"), value / max * 100);
                    // Returns a 0 to 1 fraction from the same two values. A SoundStorageSize of 0
                    // gives NaN or infinity under double division rather than an exception.
                    return value / max;
                }
                return 0;
            }
        }

        /// <summary>
        /// Sound storage percent
        /// </summary>
        public string SoundStoragePercent
        {
            get
            {
                return this.soundStoragePercent;
            }

            set
            {
                // The property name is passed explicitly to SetProperty. SoundStorageProgress is
                // the only writer in the code shown.
                this.SetProperty(ref this.soundStoragePercent, value, "SoundStoragePercent");
            }
        }
        #endregion

        #region Multi Sound Stage Alternative Processing
        /// <summary>
        /// Has multi sound stage alternative processing
        /// </summary>
        public bool HasMultiSoundStageAlternativeProcessing
        {
            get
            {
                // True only when the master flag and both processing 1 and 2 are available.
                // HasSoundStageAlternativeProcessing1 requires 2 to be absent, which splits the
                // cases: with master, 1 and 2 all true, this flag and the 2 flag are true and the
                // 1 flag is false; with 2 absent, only the 1 flag is true.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing && (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing1 && (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing2 : false;
            }
        }
        /// <summary>
        /// Is sound stage alternative processing expanded
        /// </summary>
        public bool IsSoundStageAlternativeProcessingExpanded
        {
            get
            {
                return this.isSoundStageAlternativeProcessingExpanded;
            }

            set
            {
                // View-only expander state. Nothing here writes it to the model, and it starts
                // false.
                this.SetProperty(ref this.isSoundStageAlternativeProcessingExpanded, value);
            }
        }
        /// <summary>
        /// Has sound stage alternative processing 1
        /// </summary>
        public bool HasSoundStageAlternativeProcessing1
        {
            get
            {
                // Master flag and flag 1 with flag 2 absent, so this is false whenever the multi
                // flag is true.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing && (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing1 && !(CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing2 : false;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 1
        /// </summary>
        public uint SoundStageAlternativeProcessing1
        {
            get
            {
                // Returns 1, not 0, when the object lacks ISoundStageAlternativeProcessing, the
                // same default as the matching maximum.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing1 : 1u;
            }
            // Not gated by HasSoundStageAlternativeProcessing1, only by IsLoaded and the
            // interface. The uint is cast to byte, so 256 would be stored as 0.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundStageAlternativeProcessing)
                    {
                        (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing1 = (byte)value;
                    }
                }
                this.OnPropertyChanged("SoundStageAlternativeProcessing1");
            }
        }
        /// <summary>
        /// Sound stage alternative processing 1 maximum
        /// </summary>
        public uint SoundStageAlternativeProcessing1Maximum
        {
            get
            {
                // The model's SoundStageAlternativeProcessing1Maximum, or 1 when the interface is
                // missing.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing1Maximum : 1;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 1 information
        /// </summary>
        public string SoundStageAlternativeProcessing1Information
        {
            get
            {
                // Descriptive text comes straight from the model; it is empty when the interface
                // is missing.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing1Information : string.Empty;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 1 CV
        /// </summary>
        public ConfigurationVariableViewModel SoundStageAlternativeProcessing1Cv
        {
            get
            {
                // Fresh CV view model over the processing-1 CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing1Cv : null);
            }
        }
        /// <summary>
        /// Has sound stage alternative processing 2
        /// </summary>
        public bool HasSoundStageAlternativeProcessing2
        {
            get
            {
                // Unlike flag 1, this needs only the master flag and flag 2, so it can be true at
                // the same time as the multi flag.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing && (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing2 : false;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 2
        /// </summary>
        public uint SoundStageAlternativeProcessing2
        {
            get
            {
                // Defaults to 1 without the interface.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing2 : 1u;
            }
            // IsLoaded and the interface gate the write; the byte cast truncates.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundStageAlternativeProcessing)
                    {
                        (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing2 = (byte)value;
                    }
                }
                this.OnPropertyChanged("SoundStageAlternativeProcessing2");
            }
        }
        /// <summary>
        /// Sound stage alternative processing 2 maximum
        /// </summary>
        public uint SoundStageAlternativeProcessing2Maximum
        {
            get
            {
                // Maximum for slot 2, or 1 without the interface.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing2Maximum : 1;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 2 information
        /// </summary>
        public string SoundStageAlternativeProcessing2Information
        {
            get
            {
                // Model text for slot 2, or empty.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing2Information : string.Empty;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 2 CV
        /// </summary>
        public ConfigurationVariableViewModel SoundStageAlternativeProcessing2Cv
        {
            get
            {
                // New CV view model over the slot-2 CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing2Cv : null);
            }
        }
        /// <summary>
        /// Has sound stage alternative processing 3
        /// </summary>
        public bool HasSoundStageAlternativeProcessing3
        {
            get
            {
                // Slots 3 to 8 all follow one rule: the master flag and their own flag, with no
                // dependency on the other slots.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing && (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing3 : false;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 3
        /// </summary>
        public uint SoundStageAlternativeProcessing3
        {
            get
            {
                // Defaults to 1 without the interface.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing3 : 1u;
            }
            // Written only while loaded; values above 255 lose their high bits.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundStageAlternativeProcessing)
                    {
                        (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing3 = (byte)value;
                    }
                }
                this.OnPropertyChanged("SoundStageAlternativeProcessing3");
            }
        }
        /// <summary>
        /// Sound stage alternative processing 3 maximum
        /// </summary>
        public uint SoundStageAlternativeProcessing3Maximum
        {
            get
            {
                // Maximum for slot 3, or 1.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing3Maximum : 1;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 3 information
        /// </summary>
        public string SoundStageAlternativeProcessing3Information
        {
            get
            {
                // Model text for slot 3, or empty.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing3Information : string.Empty;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 3 CV
        /// </summary>
        public ConfigurationVariableViewModel SoundStageAlternativeProcessing3Cv
        {
            get
            {
                // CV view model for slot 3, wrapping null when the interface is missing.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing3Cv : null);
            }
        }
        /// <summary>
        /// Has sound stage alternative processing 4
        /// </summary>
        public bool HasSoundStageAlternativeProcessing4
        {
            get
            {
                // Requires the master flag and flag 4.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing && (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing4 : false;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 4
        /// </summary>
        public uint SoundStageAlternativeProcessing4
        {
            get
            {
                // Slot 4 value, or 1.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing4 : 1u;
            }
            // Loaded-only write with byte truncation, as for the other slots.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundStageAlternativeProcessing)
                    {
                        (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing4 = (byte)value;
                    }
                }
                this.OnPropertyChanged("SoundStageAlternativeProcessing4");
            }
        }
        /// <summary>
        /// Sound stage alternative processing 4 maximum
        /// </summary>
        public uint SoundStageAlternativeProcessing4Maximum
        {
            get
            {
                // Maximum for slot 4, or 1.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing4Maximum : 1;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 4 information
        /// </summary>
        public string SoundStageAlternativeProcessing4Information
        {
            get
            {
                // Model text for slot 4, or empty.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing4Information : string.Empty;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 4 CV
        /// </summary>
        public ConfigurationVariableViewModel SoundStageAlternativeProcessing4Cv
        {
            get
            {
                // CV view model for slot 4, wrapping null when the interface is missing.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing4Cv : null);
            }
        }
        /// <summary>
        /// Has sound stage alternative processing 5
        /// </summary>
        public bool HasSoundStageAlternativeProcessing5
        {
            get
            {
                // Requires the master flag and flag 5.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing && (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing5 : false;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 5
        /// </summary>
        public uint SoundStageAlternativeProcessing5
        {
            get
            {
                // Slot 5 value, or 1.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing5 : 1u;
            }
            // Loaded-only write; the uint is cast to byte.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundStageAlternativeProcessing)
                    {
                        (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing5 = (byte)value;
                    }
                }
                this.OnPropertyChanged("SoundStageAlternativeProcessing5");
            }
        }
        /// <summary>
        /// Sound stage alternative processing 5 maximum
        /// </summary>
        public uint SoundStageAlternativeProcessing5Maximum
        {
            get
            {
                // Maximum for slot 5, or 1.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing5Maximum : 1;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 5 information
        /// </summary>
        public string SoundStageAlternativeProcessing5Information
        {
            get
            {
                // Model text for slot 5, or empty.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing5Information : string.Empty;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 5 CV
        /// </summary>
        public ConfigurationVariableViewModel SoundStageAlternativeProcessing5Cv
        {
            get
            {
                // CV view model for slot 5, wrapping null when the interface is missing.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing5Cv : null);
            }
        }
        /// <summary>
        /// Has sound stage alternative processing 6
        /// </summary>
        public bool HasSoundStageAlternativeProcessing6
        {
            get
            {
                // Requires the master flag and flag 6.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing && (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing6 : false;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 6
        /// </summary>
        public uint SoundStageAlternativeProcessing6
        {
            get
            {
                // Slot 6 value, or 1.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing6 : 1u;
            }
            // Loaded-only write with byte truncation.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundStageAlternativeProcessing)
                    {
                        (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing6 = (byte)value;
                    }
                }
                this.OnPropertyChanged("SoundStageAlternativeProcessing6");
            }
        }
        /// <summary>
        /// Sound stage alternative processing 6 maximum
        /// </summary>
        public uint SoundStageAlternativeProcessing6Maximum
        {
            get
            {
                // Maximum for slot 6, or 1.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing6Maximum : 1;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 6 information
        /// </summary>
        public string SoundStageAlternativeProcessing6Information
        {
            get
            {
                // Model text for slot 6, or empty.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing6Information : string.Empty;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 6 CV
        /// </summary>
        public ConfigurationVariableViewModel SoundStageAlternativeProcessing6Cv
        {
            get
            {
                // CV view model for slot 6, wrapping null when the interface is missing.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing6Cv : null);
            }
        }
        /// <summary>
        /// Has sound stage alternative processing 7
        /// </summary>
        public bool HasSoundStageAlternativeProcessing7
        {
            get
            {
                // Requires the master flag and flag 7.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing && (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing7 : false;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 7
        /// </summary>
        public uint SoundStageAlternativeProcessing7
        {
            get
            {
                // Slot 7 value, or 1.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing7 : 1u;
            }
            // Loaded-only write; values above 255 are truncated.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundStageAlternativeProcessing)
                    {
                        (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing7 = (byte)value;
                    }
                }
                this.OnPropertyChanged("SoundStageAlternativeProcessing7");
            }
        }
        /// <summary>
        /// Sound stage alternative processing 7 maximum
        /// </summary>
        public uint SoundStageAlternativeProcessing7Maximum
        {
            get
            {
                // Maximum for slot 7, or 1.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing7Maximum : 1;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 7 information
        /// </summary>
        public string SoundStageAlternativeProcessing7Information
        {
            get
            {
                // Model text for slot 7, or empty.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing7Information : string.Empty;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 7 CV
        /// </summary>
        public ConfigurationVariableViewModel SoundStageAlternativeProcessing7Cv
        {
            get
            {
                // CV view model for slot 7, wrapping null when the interface is missing.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing7Cv : null);
            }
        }
        /// <summary>
        /// Has sound stage alternative processing 8
        /// </summary>
        public bool HasSoundStageAlternativeProcessing8
        {
            get
            {
                // Requires the master flag and flag 8.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing && (CurrentObject as ISoundStageAlternativeProcessing).HasSoundStageAlternativeProcessing8 : false;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 8
        /// </summary>
        public uint SoundStageAlternativeProcessing8
        {
            get
            {
                // Slot 8 value, or 1.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing8 : 1u;
            }
            // Loaded-only write with byte truncation.
            set
            {
                if (IsLoaded)
                {
                    if (CurrentObject is ISoundStageAlternativeProcessing)
                    {
                        (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing8 = (byte)value;
                    }
                }
                this.OnPropertyChanged("SoundStageAlternativeProcessing8");
            }
        }
        /// <summary>
        /// Sound stage alternative processing 8 maximum
        /// </summary>
        public uint SoundStageAlternativeProcessing8Maximum
        {
            get
            {
                // Maximum for slot 8, or 1.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing8Maximum : 1;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 8 information
        /// </summary>
        public string SoundStageAlternativeProcessing8Information
        {
            get
            {
                // Model text for slot 8, or empty.
                return (CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing8Information : string.Empty;
            }
        }
        /// <summary>
        /// Sound stage alternative processing 8 CV
        /// </summary>
        public ConfigurationVariableViewModel SoundStageAlternativeProcessing8Cv
        {
            get
            {
                // CV view model for slot 8, wrapping null when the interface is missing.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundStageAlternativeProcessing) ? (CurrentObject as ISoundStageAlternativeProcessing).SoundStageAlternativeProcessing8Cv : null);
            }
        }
        #endregion

        #region Smoke Unit Calibration wheel trigger
        /// <summary>
        /// Has smoke unit calibration wheel trigger
        /// </summary>
        public bool HasSmokeUnitCalibrationWheelTrigger
        {
            get
            {
                // Shown in Expert mode only. Every other mode returns false.
                if (Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                {
                    // Hidden while the wheel sensor is in use. With HasSettingUseWheelSensor and
                    // IsSettingUseWheelSensor both true the result is false; if the sensor setting
                    // does not exist or is off, the IConnectors flag decides.
                    // IsSettingUseWheelSensor's setter raises this property's notification.
                    return (CurrentObject is IConnectors) ? (CurrentObject as IConnectors).HasSmokeUnitCalibrationWheelTrigger && (!this.HasSettingUseWheelSensor || !this.IsSettingUseWheelSensor) : false;
                }
                return false;
            }
        }
        /// <summary>
        /// Smoke unit calibration wheel trigger maximum
        /// </summary>
        public int SmokeUnitCalibrationWheelTriggerMaximum
        {
            get
            {
                // The ternary yields the model's maximum, or 1 without IConnectors, and the outer
                // cast converts it to int.
                return (int)((CurrentObject is IConnectors) ? (CurrentObject as IConnectors).SmokeUnitCalibrationWheelTriggerMaximum : 1);
            }
        }
        /// <summary>
        /// Smoke unit calibration wheel trigger
        /// </summary>
        public int SmokeUnitCalibrationWheelTrigger
        {
            get
            {
                // Reads whenever the object is IConnectors, even while the trigger is hidden by
                // mode or by the wheel sensor.
                return (CurrentObject is IConnectors) ? (CurrentObject as IConnectors).SmokeUnitCalibrationWheelTrigger : 0;
            }
            // The write needs IsLoaded and HasSmokeUnitCalibrationWheelTrigger, that is Expert
            // mode, the model flag, and no active wheel sensor. The int is cast to byte, so 300
            // would be stored as 44.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasSmokeUnitCalibrationWheelTrigger)
                    {
                        (CurrentObject as IConnectors).SmokeUnitCalibrationWheelTrigger = (byte)value;
                    }
                }
                this.OnPropertyChanged("SmokeUnitCalibrationWheelTrigger");
            }
        }
        /// <summary>
        /// Smoke unit calibration wheel trigger CV
        /// </summary>
        public ConfigurationVariableViewModel SmokeUnitCalibrationWheelTriggerCv
        {
            get
            {
                // Fresh CV view model over the trigger CV, or over null without IConnectors.
                return new ConfigurationVariableViewModel((CurrentObject is IConnectors) ? (CurrentObject as IConnectors).SmokeUnitCalibrationWheelTriggerCv : null);
            }
        }
        #endregion

        #region Sound Speedstep
        /// <summary>
        /// Has speed curve squeal
        /// </summary>
        public bool HasSpeedCurveSqueal
        {
            get
            {
                if (Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                {
                    // Expert mode only; the model's HasSoundSpeedCurveSqueal flag then decides.
                    return (CurrentObject is ISoundSpeedStep) ? (CurrentObject as ISoundSpeedStep).HasSoundSpeedCurveSqueal : false;
                }
                return false;
            }
        }

        /// <summary>
        /// Speed curve squeal maximum
        /// </summary>
        public int SpeedCurveSquealMaximum
        {
            get
            {
                // The model maximum, or 1 without ISoundSpeedStep.
                return (CurrentObject is ISoundSpeedStep) ? (CurrentObject as ISoundSpeedStep).SoundSpeedCurveSquealMaximum : 1;
            }
        }

        /// <summary>
        /// Speed curve squeal
        /// </summary>
        public int SpeedCurveSqueal
        {
            get
            {
                // Reads regardless of mode; only the visibility flag depends on Expert mode.
                return (CurrentObject is ISoundSpeedStep) ? (CurrentObject as ISoundSpeedStep).SoundSpeedCurveSqueal : 0;
            }
            // Writes only while loaded and in Expert mode with the capability. The int is cast to
            // ushort, keeping the low 16 bits, so -1 would be stored as 65535.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasSpeedCurveSqueal)
                    {
                        (CurrentObject as ISoundSpeedStep).SoundSpeedCurveSqueal = (ushort)value;
                    }
                }
                this.OnPropertyChanged("SpeedCurveSqueal");
            }
        }

        /// <summary>
        /// Speed curve squeal CV
        /// </summary>
        public ConfigurationVariableViewModel SpeedCurveSquealCv
        {
            get
            {
                // CV view model over the squeal CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundSpeedStep) ? (CurrentObject as ISoundSpeedStep).SoundSpeedCurveSquealCv : null);
            }
        }

        /// <summary>
        /// Speed curve squeal multiplier
        /// </summary>
        public double SpeedCurveSquealMultiplier
        {
            get
            {
                // Scale factor from the model, or the neutral 1 without ISoundSpeedStep.
                return (CurrentObject is ISoundSpeedStep) ? (CurrentObject as ISoundSpeedStep).SoundSpeedCurveSquealMultiplier : 1;
            }
        }

        /// <summary>
        /// Has speed brake noise
        /// </summary>
        public bool HasSpeedBrakeNoise
        {
            get
            {
                if (Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                {
                    // Expert mode only, then the model's HasSoundSpeedBrakeNoise flag.
                    return (CurrentObject is ISoundSpeedStep) ? (CurrentObject as ISoundSpeedStep).HasSoundSpeedBrakeNoise : false;
                }
                return false;
            }
        }

        /// <summary>
        /// Speed brake noise maximum
        /// </summary>
        public int SpeedBrakeNoiseMaximum
        {
            get
            {
                // The model's brake-noise maximum, or 1.
                return (CurrentObject is ISoundSpeedStep) ? (CurrentObject as ISoundSpeedStep).SoundSpeedBrakeNoiseMaximum : 1;
            }
        }
        
        /// <summary>
        /// Speed brake noise
        /// </summary>
        public int SpeedBrakeNoise
        {
            get
            {
                // Reads the model value whatever the mode; 0 without ISoundSpeedStep.
                return (CurrentObject is ISoundSpeedStep) ? (CurrentObject as ISoundSpeedStep).SoundSpeedBrakeNoise : 0;
            }
            // Gated by IsLoaded and HasSpeedBrakeNoise, so nothing is written outside Expert mode;
            // the ushort cast keeps the low 16 bits.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasSpeedBrakeNoise)
                    {
                        (CurrentObject as ISoundSpeedStep).SoundSpeedBrakeNoise = (ushort)value;
                    }
                }
                this.OnPropertyChanged("SpeedBrakeNoise");
            }
        }

        /// <summary>
        /// Speed brake noise CV
        /// </summary>
        public ConfigurationVariableViewModel SpeedBrakeNoiseCv
        {
            get
            {
                // CV view model over the brake-noise CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundSpeedStep) ? (CurrentObject as ISoundSpeedStep).SoundSpeedBrakeNoiseCv : null);
            }
        }

        /// <summary>
        /// Speed brake noise multiplier
        /// </summary>
        public double SpeedBrakeNoiseMultiplier
        {
            get
            {
                // Model scale factor, or 1.
                return (CurrentObject is ISoundSpeedStep) ? (CurrentObject as ISoundSpeedStep).SoundSpeedBrakeNoiseMultiplier : 1;
            }
        }
        #endregion
        
        #region Ducking
        /// <summary>
        /// Has ducking
        /// </summary>
        public bool HasDucking
        {
            get
            {
                // Only in expert mode
                if (Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                {
                    // Reached only in Expert mode. Without ISoundDucking the section stays hidden.
                    return (CurrentObject is ISoundDucking) ? (CurrentObject as ISoundDucking).HasSoundDucking : false;
                }
                return false;
            }
        }

        /// <summary>
        /// Is ducking expanded
        /// </summary>
        public bool IsDuckingExpanded
        {
            get
            {
                return this.isDuckingExpanded;
            }

            set
            {
                // Expander state kept only in this view model; it starts false.
                this.SetProperty(ref this.isDuckingExpanded, value);
            }
        }

        /// <summary>
        /// Ducking attack maximum
        /// </summary>
        public int DuckingAttackMaximum
        {
            get
            {
                // The attack maximum from the model, or 1 without ISoundDucking.
                return (CurrentObject is ISoundDucking) ? (CurrentObject as ISoundDucking).SoundDuckingAttackMaximum : 1;
            }
        }
        /// <summary>
        /// Ducking attack
        /// </summary>
        public int DuckingAttack
        {
            get
            {
                // Reads the stored attack value whatever the mode; 0 without the interface.
                return (CurrentObject is ISoundDucking) ? (CurrentObject as ISoundDucking).SoundDuckingAttack : 0;
            }
            // Writes need IsLoaded and HasDucking, so outside Expert mode the value is not stored
            // but the notification is still raised. The int is cast to ushort.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasDucking)
                    {
                        (CurrentObject as ISoundDucking).SoundDuckingAttack = (ushort)value;
                    }
                }
                this.OnPropertyChanged("DuckingAttack");
            }
        }
        /// <summary>
        /// Ducking attack CV
        /// </summary>
        public ConfigurationVariableViewModel DuckingAttackCv
        {
            get
            {
                // CV view model over the attack CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundDucking) ? (CurrentObject as ISoundDucking).SoundDuckingAttackCv : null);
            }
        }

        /// <summary>
        /// Ducking release maximum
        /// </summary>
        public int DuckingReleaseMaximum
        {
            get
            {
                // The release maximum from the model, or 1.
                return (CurrentObject is ISoundDucking) ? (CurrentObject as ISoundDucking).SoundDuckingReleaseMaximum : 1;
            }
        }

        /// <summary>
        /// Ducking release
        /// </summary>
        public int DuckingRelease
        {
            get
            {
                // Stored release value, or 0 without ISoundDucking.
                return (CurrentObject is ISoundDucking) ? (CurrentObject as ISoundDucking).SoundDuckingRelease : 0;
            }
            // Gated like DuckingAttack. Attack and release are written independently, with no
            // relation kept between them.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasDucking)
                    {
                        (CurrentObject as ISoundDucking).SoundDuckingRelease = (ushort)value;
                    }
                }
                this.OnPropertyChanged("DuckingRelease");
            }
        }

        /// <summary>
        /// Ducking release CV
        /// </summary>
        public ConfigurationVariableViewModel DuckingReleaseCv
        {
            get
            {
                // CV view model over the release CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundDucking) ? (CurrentObject as ISoundDucking).SoundDuckingReleaseCv : null);
            }
        }
        #endregion

        #region Noise Gate
        /// <summary>
        /// Has noise gate
        /// </summary>
        public bool HasNoiseGate
        {
            get
            {
                // Only in expert mode
                if (Models.Datastore.ApplicationUserInterfaceMode == eUserInterfaceMode.Expert)
                {
                    // Reached only in Expert mode; the model's HasSoundNoiseGate flag decides.
                    return (CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).HasSoundNoiseGate : false;
                }
                return false;
            }
        }

        /// <summary>
        /// Is noise gate expanded
        /// </summary>
        public bool IsNoiseGateExpanded
        {
            get
            {
                return this.isNoiseGateExpanded;
            }

            set
            {
                // Expander state local to the view model; it starts false.
                this.SetProperty(ref this.isNoiseGateExpanded, value);
            }
        }

        /// <summary>
        /// Noise gate attack maximum
        /// </summary>
        public int NoiseGateAttackMaximum
        {
            get
            {
                // The outer int cast converts the ternary result, the model maximum or 1, to the
                // int the property exposes.
                return (int)((CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).SoundNoiseGateAttackMaximum : 1);
            }
        }

        /// <summary>
        /// Noise gate attack
        /// </summary>
        public int NoiseGateAttack
        {
            get
            {
                // Stored attack, or 0 without ISoundNoiseGate; not gated by mode.
                return (CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).SoundNoiseGateAttack : 0;
            }
            // Writes need IsLoaded and HasNoiseGate, so outside Expert mode the value is not
            // stored. The int is cast to ushort.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasNoiseGate)
                    {
                        (CurrentObject as ISoundNoiseGate).SoundNoiseGateAttack = (ushort)value;
                    }
                }
                this.OnPropertyChanged("NoiseGateAttack");
            }
        }

        /// <summary>
        /// Noise gate attack CV
        /// </summary>
        public ConfigurationVariableViewModel NoiseGateAttackCv
        {
            get
            {
                // CV view model over the attack CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).SoundNoiseGateAttackCv : null);
            }
        }

        /// <summary>
        /// Noise gate release maximum
        /// </summary>
        public int NoiseGateReleaseMaximum
        {
            get
            {
                // Release maximum cast to int, or 1.
                return (int)((CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).SoundNoiseGateReleaseMaximum : 1);
            }
        }

        /// <summary>
        /// Noise gate release
        /// </summary>
        public int NoiseGateRelease
        {
            get
            {
                // Stored release, or 0.
                return (CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).SoundNoiseGateRelease : 0;
            }
            // Gated like NoiseGateAttack, with ushort truncation.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasNoiseGate)
                    {
                        (CurrentObject as ISoundNoiseGate).SoundNoiseGateRelease = (ushort)value;
                    }
                }
                this.OnPropertyChanged("NoiseGateRelease");
            }
        }

        /// <summary>
        /// Noise gate release CV
        /// </summary>
        public ConfigurationVariableViewModel NoiseGateReleaseCv
        {
            get
            {
                // CV view model over the release CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).SoundNoiseGateReleaseCv : null);
            }
        }

        /// <summary>
        /// Noise gate threshold close maximum
        /// </summary>
        public int NoiseGateThresholdCloseMaximum
        {
            get
            {
                // Close-threshold maximum cast to int, or 1.
                return (int)((CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).SoundNoiseGateThresholdCloseMaximum : 1);
            }
        }

        /// <summary>
        /// Noise gate threshold close
        /// </summary>
        public int NoiseGateThresholdClose
        {
            get
            {
                // Stored close threshold, or 0.
                return (CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).SoundNoiseGateThresholdClose : 0;
            }
            // The close and open thresholds are written independently; neither setter compares
            // against the other.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasNoiseGate)
                    {
                        (CurrentObject as ISoundNoiseGate).SoundNoiseGateThresholdClose = (ushort)value;
                    }
                }
                this.OnPropertyChanged("NoiseGateThresholdClose");
            }
        }

        /// <summary>
        /// Noise gate threshold close CV
        /// </summary>
        public ConfigurationVariableViewModel NoiseGateThresholdCloseCv
        {
            get
            {
                // CV view model over the close-threshold CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).SoundNoiseGateThresholdCloseCv : null);
            }
        }

        /// <summary>
        /// Noise gate threshold open maximum
        /// </summary>
        public int NoiseGateThresholdOpenMaximum
        {
            get
            {
                // Open-threshold maximum cast to int, or 1.
                return (int)((CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).SoundNoiseGateThresholdOpenMaximum : 1);
            }
        }

        /// <summary>
        /// Noise gate threshold open
        /// </summary>
        public int NoiseGateThresholdOpen
        {
            get
            {
                // Stored open threshold, or 0.
                return (CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).SoundNoiseGateThresholdOpen : 0;
            }
            // Loaded and Expert-mode-only write with ushort truncation, as for the close
            // threshold.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasNoiseGate)
                    {
                        (CurrentObject as ISoundNoiseGate).SoundNoiseGateThresholdOpen = (ushort)value;
                    }
                }
                this.OnPropertyChanged("NoiseGateThresholdOpen");
            }
        }

        /// <summary>
        /// Noise gate threshold open CV
        /// </summary>
        public ConfigurationVariableViewModel NoiseGateThresholdOpenCv
        {
            get
            {
                // CV view model over the open-threshold CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISoundNoiseGate) ? (CurrentObject as ISoundNoiseGate).SoundNoiseGateThresholdOpenCv : null);
            }
        }
        #endregion

        #region Advanced Settings
        /// <summary>
        /// Has advanced settings
        /// </summary>
        public bool HasAdvancedSettings
        {
            get
            {
                // True if any of the nine setting capability flags is set; the || chain stops at
                // the first true one. Not gated by interface mode.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).HasSoundSettingDriveLockEnabled || (CurrentObject as ISounds).HasSoundSettingDriveLockAnalogEnabled || (CurrentObject as ISounds).HasSoundSettingDriveStopEnabled || (CurrentObject as ISounds).HasSoundSettingDriveHoldEnabled || (CurrentObject as ISounds).HasSoundSettingDriveSlowEnabled || (CurrentObject as ISounds).HasSoundSettingCouplingEnabled || (CurrentObject as ISounds).HasSoundSettingUseWheelSensor || (CurrentObject as ISounds).HasSoundSettingsCountGears || (CurrentObject as ISounds).HasSoundSettingsCountCylinders : false;
            }
        }

        /// <summary>
        /// Is advanced settings expanded
        /// </summary>
        public bool IsAdvancedSettingsExpanded
        {
            get
            {
                return this.isAdvancedSettingsExpanded;
            }

            set
            {
                // Expander state local to the view model; it starts false.
                this.SetProperty(ref this.isAdvancedSettingsExpanded, value);
            }
        }

        /// <summary>
        /// Has setting drive lock enabled
        /// </summary>
        public bool HasSettingDriveLockEnabled
        {
            get
            {
                // Capability flag, read directly from ISounds.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).HasSoundSettingDriveLockEnabled : false;
            }
        }

        /// <summary>
        /// Setting drive lock enabled
        /// </summary>
        public bool IsSettingDriveLockEnabled
        {
            get
            {
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingDriveLockEnabled : false;
            }
            // Writes only while loaded and while the capability exists, and raises the
            // notification either way.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasSettingDriveLockEnabled)
                    {
                        (CurrentObject as ISounds).IsSoundSettingDriveLockEnabled = value;
                    }
                }
                this.OnPropertyChanged("IsSettingDriveLockEnabled");
            }
        }

        /// <summary>
        /// Setting drive lock enabled CV
        /// </summary>
        public ConfigurationVariableViewModel IsSettingDriveLockEnabledCv
        {
            get
            {
                // CV view model over the drive-lock CV, or over null without ISounds.
                return new ConfigurationVariableViewModel((CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingDriveLockEnabledCv : null);
            }
        }


        /// <summary>
        /// Has setting drive lock analog enabled
        /// </summary>
        public bool HasSettingDriveLockAnalogEnabled
        {
            get
            {
                // Capability flag for the analog drive lock.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).HasSoundSettingDriveLockAnalogEnabled : false;
            }
        }

        /// <summary>
        /// Setting drive lock analog enabled
        /// </summary>
        public bool IsSettingDriveLockAnalogEnabled
        {
            get
            {
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingDriveLockAnalogEnabled : false;
            }
            // Stored only while loaded and when HasSettingDriveLockAnalogEnabled is true.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasSettingDriveLockAnalogEnabled)
                    {
                        (CurrentObject as ISounds).IsSoundSettingDriveLockAnalogEnabled = value;
                    }
                }
                this.OnPropertyChanged("IsSettingDriveLockAnalogEnabled");
            }
        }

        /// <summary>
        /// Setting drive lock analog enabled CV
        /// </summary>
        public ConfigurationVariableViewModel IsSettingDriveLockAnalogEnabledCv
        {
            get
            {
                // CV view model over the analog drive-lock CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingDriveLockAnalogEnabledCv : null);
            }
        }

        /// <summary>
        /// Has setting drive stop enabled
        /// </summary>
        public bool HasSettingDriveStopEnabled
        {
            get
            {
                // Capability flag for drive stop.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).HasSoundSettingDriveStopEnabled : false;
            }
        }

        /// <summary>
        /// Setting drive stop enabled
        /// </summary>
        public bool IsSettingDriveStopEnabled
        {
            get
            {
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingDriveStopEnabled : false;
            }
            // Stored only while loaded and when the drive-stop capability exists.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasSettingDriveStopEnabled)
                    {
                        (CurrentObject as ISounds).IsSoundSettingDriveStopEnabled = value;
                    }
                }
                this.OnPropertyChanged("IsSettingDriveStopEnabled");
            }
        }

        /// <summary>
        /// Setting drive stop enabled CV
        /// </summary>
        public ConfigurationVariableViewModel IsSettingDriveStopEnabledCv
        {
            get
            {
                // CV view model over the drive-stop CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingDriveStopEnabledCv : null);
            }
        }

        /// <summary>
        /// Has setting drive hold enabled
        /// </summary>
        public bool HasSettingDriveHoldEnabled
        {
            get
            {
                // Capability flag for drive hold.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).HasSoundSettingDriveHoldEnabled : false;
            }
        }

        /// <summary>
        /// Setting drive hold enabled
        /// </summary>
        public bool IsSettingDriveHoldEnabled
        {
            get
            {
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingDriveHoldEnabled : false;
            }
            // Stored only while loaded and when the drive-hold capability exists.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasSettingDriveHoldEnabled)
                    {
                        (CurrentObject as ISounds).IsSoundSettingDriveHoldEnabled = value;
                    }
                }
                this.OnPropertyChanged("IsSettingDriveHoldEnabled");
            }
        }

        /// <summary>
        /// Setting drive hold enabled CV
        /// </summary>
        public ConfigurationVariableViewModel IsSettingDriveHoldEnabledCv
        {
            get
            {
                // CV view model over the drive-hold CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingDriveHoldEnabledCv : null);
            }
        }

        /// <summary>
        /// Has setting drive slow enabled
        /// </summary>
        public bool HasSettingDriveSlowEnabled
        {
            get
            {
                // Capability flag for drive slow.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).HasSoundSettingDriveSlowEnabled : false;
            }
        }

        /// <summary>
        /// Setting drive slow enabled
        /// </summary>
        public bool IsSettingDriveSlowEnabled
        {
            get
            {
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingDriveSlowEnabled : false;
            }
            // Stored only while loaded and when the drive-slow capability exists.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasSettingDriveSlowEnabled)
                    {
                        (CurrentObject as ISounds).IsSoundSettingDriveSlowEnabled = value;
                    }
                }
                this.OnPropertyChanged("IsSettingDriveSlowEnabled");
            }
        }

        /// <summary>
        /// Setting drive slow enabled CV
        /// </summary>
        public ConfigurationVariableViewModel IsSettingDriveSlowEnabledCv
        {
            get
            {
                // CV view model over the drive-slow CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingDriveSlowEnabledCv : null);
            }
        }

        /// <summary>
        /// Has setting coupling enabled
        /// </summary>
        public bool HasSettingCouplingEnabled
        {
            get
            {
                // Capability flag for coupling.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).HasSoundSettingCouplingEnabled : false;
            }
        }

        /// <summary>
        /// Setting coupling enabled
        /// </summary>
        public bool IsSettingCouplingEnabled
        {
            get
            {
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingCouplingEnabled : false;
            }
            // Stored only while loaded and when the coupling capability exists.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasSettingCouplingEnabled)
                    {
                        (CurrentObject as ISounds).IsSoundSettingCouplingEnabled = value;
                    }
                }
                this.OnPropertyChanged("IsSettingCouplingEnabled");
            }
        }

        /// <summary>
        /// Setting coupling enabled CV
        /// </summary>
        public ConfigurationVariableViewModel IsSettingCouplingEnabledCv
        {
            get
            {
                // CV view model over the coupling CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingCouplingEnabledCv : null);
            }
        }

        /// <summary>
        /// Has setting use wheel sensor
        /// </summary>
        public bool HasSettingUseWheelSensor
        {
            get
            {
                // Also used by HasSmokeUnitCalibrationWheelTrigger, so it affects visibility
                // beyond this section.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).HasSoundSettingUseWheelSensor : false;
            }
        }

        /// <summary>
        /// Setting use wheel sensor
        /// </summary>
        public bool IsSettingUseWheelSensor
        {
            get
            {
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingUseWheelSensor : false;
            }
            // Stored only while loaded and when the capability exists.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasSettingUseWheelSensor)
                    {
                        (CurrentObject as ISounds).IsSoundSettingUseWheelSensor = value;
                    }
                }
                this.OnPropertyChanged("IsSettingUseWheelSensor");
                // HasSmokeUnitCalibrationWheelTrigger is derived from this flag, so it is
                // announced here. In Expert mode, switching the sensor on hides that trigger and
                // switching it off shows it again if IConnectors reports the capability.
                this.OnPropertyChanged("HasSmokeUnitCalibrationWheelTrigger");
            }
        }

        /// <summary>
        /// Setting use wheel sensor CV
        /// </summary>
        public ConfigurationVariableViewModel IsSettingUseWheelSensorCv
        {
            get
            {
                // CV view model over the wheel-sensor CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISounds) ? (CurrentObject as ISounds).IsSoundSettingUseWheelSensorCv : null);
            }
        }

        /// <summary>
        /// Has setting count cylinders
        /// </summary>
        public bool HasSettingCountCylinders
        {
            get
            {
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).HasSoundSettingsCountCylinders : false;
            }
        }

        /// <summary>
        /// Setting count cylinders maximum
        /// </summary>
        public int SettingCountCylindersMaximum
        {
            get
            {
                // Cylinder-count maximum cast to int, or 1 without ISounds.
                return (int)((CurrentObject is ISounds) ? (CurrentObject as ISounds).SoundSettingsCountCylindersMaximum : 1);
            }
        }

        /// <summary>
        /// Setting count cylinders
        /// </summary>
        public int SettingCountCylinders
        {
            get
            {
                // Stored cylinder count, or 0.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).SoundSettingsCountCylinders : 0;
            }
            // Writes need IsLoaded and the capability. The int is cast to byte in the default
            // unchecked context, so 300 becomes 44 and -1 becomes 255.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasSettingCountCylinders)
                    {
                        (CurrentObject as ISounds).SoundSettingsCountCylinders = (byte)value;
                    }
                }
                this.OnPropertyChanged("SettingCountCylinders");
            }
        }

        /// <summary>
        /// Setting count cylinders CV
        /// </summary>
        public ConfigurationVariableViewModel SettingCountCylindersCv
        {
            get
            {
                // CV view model over the cylinder-count CV, or over null.
                return new ConfigurationVariableViewModel((CurrentObject is ISounds) ? (CurrentObject as ISounds).SoundSettingsCountCylindersCv : null);
            }
        }

        /// <summary>
        /// Has setting count gears
        /// </summary>
        public bool HasSettingCountGears
        {
            get
            {
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).HasSoundSettingsCountGears : false;
            }
        }

        /// <summary>
        /// Setting count gears maximum
        /// </summary>
        public int SettingCountGearsMaximum
        {
            get
            {
                // Gear-count maximum cast to int, or 1.
                return (int)((CurrentObject is ISounds) ? (CurrentObject as ISounds).SoundSettingsCountGearsMaximum : 1);
            }
        }

        /// <summary>
        /// Setting count gears
        /// </summary>
        public int SettingCountGears
        {
            get
            {
                // Stored gear count, or 0 without ISounds.
                return (CurrentObject is ISounds) ? (CurrentObject as ISounds).SoundSettingsCountGears : 0;
            }
            // Gated and truncated like SettingCountCylinders: 256 would be stored as 0.
            set
            {
                if (IsLoaded)
                {
                    if (this.HasSettingCountGears)
                    {
                        (CurrentObject as ISounds).SoundSettingsCountGears = (byte)value;
                    }
                }
                this.OnPropertyChanged("SettingCountGears");
            }
        }

        /// <summary>
        /// Setting count gears CV
        /// </summary>
        public ConfigurationVariableViewModel SettingCountGearsCv
        {
            get
            {
                // CV view model over the gear-count CV, or over null without ISounds.
                return new ConfigurationVariableViewModel((CurrentObject is ISounds) ? (CurrentObject as ISounds).SoundSettingsCountGearsCv : null);
            }
        }
        #endregion
    }
}
