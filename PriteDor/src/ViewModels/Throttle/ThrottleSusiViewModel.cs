/*
 * Simulates a locomotive for a device reached through ISusi. The user sets a requested speed step,
 * a direction and a regulation, and a background loop moves the current step toward the requested
 * one, one step per pass. Each speed and regulation setter stores its value, sends it to ISusi on
 * a new thread and raises the matching text property. The loop starts when the screen loads and is
 * cancelled when it unloads, and it only ramps while the device is enabled. 29 function buttons
 * forward their state changes to the device by number, and device selection, enabling and the
 * drive-lock flag are kept in step with ISusi.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Models.Cars;
using BrilaTor.Translation;
using PriteDor.Controls;
using PriteDor.Interfaces.CommandStation;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Throttle
{
    public class ThrottleSusiViewModel : BaseViewModel
    {
        /// <summary>
        /// Cancelled on unload. A cancelled source is how IsLoaded knows it may start a fresh loop.
        /// </summary>
        private CancellationTokenSource cancelationTokenSource;
        private Thread simulateLocomotiveDrive;

        private bool isSusiEnabled;
        private byte regulation = 0;
        /// <summary>
        /// Requested step and direction; the direction toggle changes only this value.
        /// </summary>
        private Speed speedToBe = new Speed(0);
        /// <summary>
        /// Simulated current step and direction. Only the ramp loop changes its direction, and only
        /// at step 0.
        /// </summary>
        private Speed speedIs = new Speed(0);
        public bool speedIsDriveLock;

        public ISusi Susi { get; private set; }

        public System.Collections.ObjectModel.ObservableCollection<FunctionButtonControl> Functions { get; } = new System.Collections.ObjectModel.ObservableCollection<FunctionButtonControl>();

        public ThrottleSusiViewModel(ISusi susi)
        {
            Susi = susi ;
            this.speedIsDriveLock = Susi.IsSusiDriveLock;
            // Starts from the device's current and requested speeds, so the ramp continues from
            // the device's state.
            this.speedIs = Susi.SusiCurrentSpeed ;
            this.speedToBe = Susi.SusiRequestedSpeed ;

            // create button und click handler for Susi function buttons
            for (byte index = 0; index < byte.Parse("29") ; ++index)
            {
                // Buttons 0 to 28 are created, each with the standard function symbol in a dark
                // and a light variant.
                FunctionButtonControl button = new FunctionButtonControl ()
                {
                    Number = index.ToString(),
                    ImageDark = SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath(SolderaFunctionSymbol.SolderaFunctionSymbolCategory.Standard, false, eIconColor.black),
                    ImageLight = SolderaFunctionSymbol.GetSolderaFunctionSymbolIconPath(SolderaFunctionSymbol.SolderaFunctionSymbolCategory.Standard, false, eIconColor.white)
                };

                // Each State change is sent to the device under the button's own number, which is
                // parsed back from its Number text.
                button.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName.Equals(nameof(FunctionButtonControl.State)))
                    {
                        this.Susi.SetSusiFunctionState(byte.Parse(button.Number), button.State);
                    }
                };
                this.Functions.Add(button);
            }

            this.SpeedStopCommand = new Command(() =>
            {
                this.ExecuteSpeedStopCommand();
            });

            this.ToggleDirectionCommand = new Command(() =>
            {
                this.ExecuteToggleDirectionCommand();
            });

            this.ToggleSusiStateCommand = new Command<object>((args) =>
            {
                // The command argument is cast to a nullable key/value pair, whose key identifies
                // the device.
                this.ExecuteToggleSusiStateCommand((KeyValuePair<object, string>?)args);
            });

            // The device reports drive-lock changes here, and the flag is read again on the main
            // thread, where the bound property is updated.
            this.Susi.SusiDriveLockStateChanged += (sender, e) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.SpeedIsDriveLock = this.Susi.IsSusiDriveLock ;
                });
            };

            // on initial disable Susi device
            this.Susi.IsSusiEnabled = false ;
            // The field is set directly, so no change notification and no second device write is
            // made.
            this.isSusiEnabled = false;

            this.Title = Translation.GetTranslation("title.throttleSusi");
        }

        /// <summary>
        /// base.IsLoaded is set first. A new loop thread is created only when none exists or the
        /// previous token was cancelled, so loading again while a loop is still running does not
        /// start a second one.
        /// </summary>
        public override bool IsLoaded
        {
            get => base.IsLoaded;
            set
            {
                base.IsLoaded = value;
                if (value == true)
                {
                    // once per load
                    if (this.simulateLocomotiveDrive == null || this.cancelationTokenSource.IsCancellationRequested == true)
                    {
                        this.cancelationTokenSource = new CancellationTokenSource();
                        CancellationToken cancelationToken = this.cancelationTokenSource.Token;
                        // Ramp loop, started once per load. Each pass moves SpeedIs by at
                        // most one step, then waits 400 ms plus twice the regulation, so
                        // regulation 50 gives 500 ms per step and 255 gives 910 ms.
                        this.simulateLocomotiveDrive = new Thread(async () =>
                        {
                            // Counts passes while the device is enabled. CheckSusiDriveLock runs
                            // on the 11th pass and then every 9th pass, because the counter is
                            // reset to 1 and at once incremented to 2.
                            int driveLockCheckCounter = 0;
                            while (true)
                            {
                                // Cancel ends this loop; loading the screen again starts a new
                                // loop with its own token.
                                if (cancelationToken.IsCancellationRequested == true)
                                {
                                    break;
                                }

                                // Nothing moves while the device is disabled. Drive lock only
                                // holds the locomotive at standstill: once SpeedIs is above 0, the
                                // ramp continues even if the lock is set.
                                if (this.Susi.IsSusiEnabled == true)
                                {
                                    // only change speed if drivelock is false 
                                    if (this.SpeedIsDriveLock == false || this.SpeedIs != 0)
                                    {
                                        if (this.speedToBe.Equals(obj: this.speedIs) == false)
                                        {
                                            if (this.speedToBe.Direction == this.speedIs.Direction)
                                            {
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    // Same direction: the step moves one toward the
                                                    // target. The conditional is cast to byte, so -1
                                                    // becomes 255 and the byte addition wraps in the
                                                    // default unchecked context; for example, 5 + 255
                                                    // gives 4.
                                                    this.SpeedIs += (byte)(this.speedToBe.Step > this.speedIs.Step ? 1 : -1);
                                                });
                                            }
                                            else if (this.speedIs.Step > 0)
                                            {
                                                // Opposite direction while moving: the step drops by
                                                // one per pass before any direction change. For
                                                // example, current 3 forward with 5 backward
                                                // requested goes 3, 2, 1, 0, then flips and climbs
                                                // from 1 to 5.
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    this.SpeedIs -= 1;
                                                });
                                            }
                                            else
                                            {
                                                // Standing still with the wrong direction: flip
                                                // direction at step zero on this thread, then start
                                                // at step 1 (or stay at 0 if 0 is requested)
                                                // through the setter on the main thread.
                                                this.speedIs = new Speed(0, this.speedToBe.Direction);

                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    // Direction indicator changed
                                                    this.OnPropertyChanged(nameof(this.DirectionIsIcon));
                                                });

                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    this.SpeedIs = (byte)(this.speedToBe.Step > 0 ? 1 : 0);
                                                });
                                            }
                                        }
                                    }
                                    if (driveLockCheckCounter == 10)
                                    {
                                        this.Susi.CheckSusiDriveLock();
                                        driveLockCheckCounter = 1;
                                    }
                                    driveLockCheckCounter++;
                                }
                                // The delay reads Regulation on every pass, so a new regulation
                                // applies from the next step.
                                await Task.Run(() => { Task.Delay(400 + this.Regulation * 2).Wait(); });
                            }
                        });
                        // Runs as a background thread, so it does not keep the process alive.
                        this.simulateLocomotiveDrive.IsBackground = true;
                        this.simulateLocomotiveDrive.Start();
                    }
                }
                else
                {
                    if (this.cancelationTokenSource != null)
                    {
                        // Only cancels the token; the loop sees it on its next pass, after the
                        // current delay ends.
                        this.cancelationTokenSource.Cancel();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Susi is enabled indicator.
        /// </summary>
        public bool IsSusiEnabled
        {
            get => this.isSusiEnabled;
            set
            {
                // The device is written before the local field changes and the notification is
                // raised.
                this.Susi.IsSusiEnabled = value;
                this.SetProperty(ref this.isSusiEnabled, value);
            }
        }

        /// <summary>
        /// Toggle a Susi device.
        /// </summary>
        public ICommand ToggleSusiStateCommand { get; set; }
        /// <summary>
        /// Runs on a worker task. With no device selected, the given device is selected and
        /// enabled. The same device again flips its enabled state. A different device first
        /// disables the current one, then the new one is selected and enabled.
        /// </summary>
        private async void ExecuteToggleSusiStateCommand(KeyValuePair<object, string>? device)
        {
            await Task.Run(async () =>
            {
                object key = null;
                if(this.Susi.SusiSelectedDevice != null)
                {
                    key = this.Susi.SusiSelectedDevice.Value.Key;
                    if(key.Equals(device.Value.Key) == false)
                    {
                        this.IsSusiEnabled = false;
                    }
                }
                if(key != null && key.Equals(device.Value.Key) == true)
                {
                    this.IsSusiEnabled = !this.IsSusiEnabled;
                }
                else
                {
                    this.Susi.SusiSelectedDevice = device;
                    this.IsSusiEnabled = true;
                }
                return this.IsSusiEnabled;
            });
        }


        /// <summary>
        /// Gets or sets the requested speed step.
        /// </summary>
        public byte SpeedToBe
        {
            get => this.speedToBe.Step;
            set
            {
                // The new step keeps the current requested direction. The device write runs on its
                // own thread and reads the field when that thread runs, so a quick later set can
                // send the newer value.
                this.SetProperty(ref this.speedToBe, new Speed(value, this.Direction));
                new Thread(() =>
                {
                    this.Susi.SusiRequestedSpeed = this.speedToBe;
                }).Start();
                this.OnPropertyChanged(nameof(this.SpeedToBeText));
            }
        }

        /// <summary>
        /// Gets the requested speed step as
        /// text.
        /// </summary>
        public string SpeedToBeText
        {
            get => this.SpeedToBe.ToString();
        }

        /// <summary>
        /// Gets or sets the current speed step.
        /// </summary>
        public byte SpeedIs
        {
            get => this.speedIs.Step;
            set
            {
                // Keeps the current direction, which only the ramp loop changes. As in SpeedToBe,
                // the device gets the new speed on a separate thread.
                this.SetProperty(ref this.speedIs, new Speed(value, this.speedIs.Direction));
                new Thread(() =>
                   {
                       this.Susi.SusiCurrentSpeed = this.speedIs;
                   }).Start();
                this.OnPropertyChanged(nameof(this.SpeedIsText));
            }
        }

        /// <summary>
        /// Gets the current speed step as
        /// text.
        /// </summary>
        public string SpeedIsText
        {
            get => this.SpeedIs.ToString();
        }

        /// <summary>
        /// Gets or sets the regulation.
        /// </summary>
        public byte Regulation
        {
            get => this.regulation;
            set
            {
                this.SetProperty(ref this.regulation, value);
                new Thread(() =>
                {
                    this.Susi.SusiRegulation = this.regulation;
                }).Start();
                this.OnPropertyChanged(nameof(this.RegulationText));
            }
        }

        /// <summary>
        /// Gets the regulation as
        /// text.
        /// </summary>
        public string RegulationText
        {
            get => this.Regulation.ToString();
        }

        /// <summary>
        /// Gets or sets the Susi throttle direction.
        /// </summary>
        public eDirections Direction
        {
            // Direction is stored in speedToBe. Changing it keeps the requested step, and the ramp
            // loop brings the current step down to 0 before the current direction follows.
            get => speedToBe.Direction ;
            set
            {
                this.SetProperty(ref this.speedToBe, new Speed(this.SpeedToBe, value));
                // Only the requested-direction icon changes here; DirectionIsIcon is raised by the
                // ramp loop when it flips the current direction.
                this.OnPropertyChanged(nameof(this.DirectionToBeIcon));
            }
        }

        /// <summary>
        /// Toggle Direction.
        /// </summary>
        public ICommand ToggleDirectionCommand { get; private set; }
        private void ExecuteToggleDirectionCommand()
        {
            if (this.Direction == eDirections.Forward)
            {
                this.Direction = eDirections.Backward;
            }
            else
            {
                this.Direction = eDirections.Forward;
            }
        }

        /// <summary>
        /// Stop command.
        /// </summary>
        public ICommand SpeedStopCommand { get; private set; }
        private void ExecuteSpeedStopCommand()
        {
            // A first press sets the requested step to 0, so the loop ramps down. Pressing again
            // once the request is 0 sets the current step to 0 at once.
            if (this.speedToBe.Step == 0)
            {
                this.SpeedIs = 0;
            }
            else
            {
                this.SpeedToBe = 0;
            }
        }

        /// <summary>
        /// Gets the Material direction toggle icon.
        /// </summary>
        public string DirectionToBeIcon
        {
            // Shows the left chevron for any direction other than Forward.
            get => this.Direction != eDirections.Forward ? MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_left") : MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_right");
        }

        /// <summary>
        /// Gets the Material direction toggle icon.
        /// </summary>
        public string DirectionIsIcon
        {
            // Follows the simulated current direction, which lags the requested one while the loop
            // brings the step down to 0.
            get => this.speedIs.Direction != eDirections.Forward ? MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_left") : MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "chevron_right");
        }

        /// <summary>
        /// Gets the Material speed stop icon.
        /// </summary>
        public string StopIcon
        {
            get => MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.av, "stop");
        }

        /// <summary>
        /// Updated from the device's drive-lock event and read by the ramp loop to hold a
        /// locomotive that is standing still.
        /// </summary>
        public bool SpeedIsDriveLock
        {
            get =>  this.speedIsDriveLock;
            set
            {
                this.SetProperty(ref this.speedIsDriveLock, value);
            }
        }



    }
}
