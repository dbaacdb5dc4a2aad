/*
 * Runs an automatic motor calibration of a decoder, using a measuring car that reports distance
 * and speed, and drives the steps from toolbar buttons that it adds to and removes from one shared
 * toolbar list. Start launches a background thread with three searches. The first raises the start
 * voltage until the car moves. The second bisects the maximum voltage toward the entered top speed
 * plus 10 %. The third searches the medium voltage. Stop, and leaving the app's navigation, cancel
 * through a shared CancellationTokenSource. The loops check it only between measurement passes.
 * Progress goes to the view model's log through main-thread posts.
 */
using BrilaTor.Enums;
using BrilaTor.Files;
using BrilaTor.Models.Cars.SolderaMeasureCar;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteDor.Views.Engine
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalibrateWithMeasureCarPage : ContentPage
    {
        /// <summary>
        /// Built from the same object as the page, and used as the page's binding context, so the
        /// XAML and the worker thread read and write one view model.
        /// </summary>
        public ViewModels.Engine.CalibrateWithMeasureViewModel ViewModel { get; private set; }
        /// <summary>
        /// The worker thread casts this to a decoder, a DCC protocol and an engine interface, so it
        /// must support all three for a run to proceed.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// Null when no run is active; otherwise it belongs to the running worker thread, which
        /// sets it back to null when it ends. The UI thread only cancels it.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Each of these items is added to and removed from the singleton ToolbarItemsViewModel
        /// list, not the page's own toolbar, so the page must take them off again when it
        /// disappears.
        /// </summary>
        public ToolbarItem ToolbarItemStart;
        public ToolbarItem ToolbarItemStop;
        public ToolbarItem ToolbarItemMeasureCarSearch;

        public CalibrateWithMeasureCarPage(object currentObject)
        {
            CurrentObject = currentObject;

            // The view model is assigned before InitializeComponent so bindings in the XAML see it
            // from the start.
            BindingContext = ViewModel = new ViewModels.Engine.CalibrateWithMeasureViewModel(CurrentObject);

            InitializeComponent();

            ToolbarItemStart = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.start"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "play_arrow", eIconColor.black),
            };
            // Start does nothing more if the maximum-speed entry does not parse. Otherwise it
            // swaps itself for Stop and starts the worker.
            ToolbarItemStart.Clicked += (sender1, e1) =>
            {
                StartMeasurement();
            };


            ToolbarItemStop = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.stop"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.action, "stop", eIconColor.black),
            };
            // Stop only requests cancellation. The worker finishes its current pass, which can be
            // a 15 s pause plus 60 s of sampling, then logs the abort and re-adds Start.
            ToolbarItemStop.Clicked += (sender1, e1) =>
            {
                ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemStop);
                if (cancellationTokenSource != null)
                {
                    cancellationTokenSource.Cancel();
                };
            };

            ToolbarItemMeasureCarSearch = new ToolbarItem
            {
                Text = BrilaTor.Translation.Translation.GetTranslation("toolbar.refresh"),
                IconImageSource = MaterialDesignIcon.GetMaterialDesignIconPath(MaterialDesignIcon.MaterialDesignIconCategory.navigation, "autorenew", eIconColor.black),
            };
            // Restarts discovery; found cars arrive through the SmartMeasureCarFound handler
            // hooked in OnAppearing.
            ToolbarItemMeasureCarSearch.Clicked += (sender1, e1) =>
            {
                SmartMeasureCar.Discover();
            };

            // Once a property change named HasSmartMeasureCars arrives while cars are known,
            // searching again is pointless, so the refresh button is taken off.
            PropertyChanged += (sender, e) => {
                if (e.PropertyName == nameof(ViewModel.HasSmartMeasureCars) && ViewModel.HasSmartMeasureCars)
                {
                    ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemMeasureCarSearch);
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ViewModel.IsLoaded = true;
            // Paired with the unsubscribe in OnDisappearing, so each appearance adds exactly one
            // handler.
            SmartMeasureCar.SmartMeasureCarFound += ViewModel.SmartMeasureCarFound;
            // Discovery and the refresh button are only offered while no measuring car is known
            // yet.
            if (!ViewModel.HasSmartMeasureCars)
            {
                ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemMeasureCarSearch);

                SmartMeasureCar.Discover();
            }
            // A run still going when the page shows again (after a pause or a page that covered it) gets its Stop back.
            if (cancellationTokenSource?.IsCancellationRequested == false)
            {
                ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemStop);
            }
        }

        /// <summary>
        /// Whether the page is still on the app's navigation; a page taken off it (its navigation page replaced by the
        /// menu, or its menu page closed) is gone for good.
        /// </summary>
        bool IsOnTheApp
        {
            get
            {
                // Walks up the Parent chain to the top element. Only a page still attached
                // somewhere under the Application reaches it.
                Element root = this;
                while (root.Parent != null) root = root.Parent;
                return root is Application;
            }
        }

        protected override void OnDisappearing()
        {
            // All three items are removed, whichever were present, since the shared list would
            // otherwise show them on the next page.
            ViewModels.ToolbarItemsViewModel toolbarItemsViewModel = ViewModels.ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemStart);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemStop);
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemMeasureCarSearch);
            SmartMeasureCar.SmartMeasureCarFound -= ViewModel.SmartMeasureCarFound;
            // The page also disappears when the app pauses or a page covers it; a run is stopped, as Stop does, only once
            // the navigation has taken the page off the app for good.
            Device.BeginInvokeOnMainThread(() => { if (!IsOnTheApp) ToolbarItemStop_Clicked(this, System.EventArgs.Empty); });

            base.OnDisappearing();
        }

        /// <summary>
        /// Connects the picker's choice. Index 0 selects no car, and index n picks the car at n -
        /// 1. For example, index 2 with three cars picks the second car. Start is offered only
        /// while a car is chosen.
        /// </summary>
        private void ButtonConnectToSmartMeasureCar_Clicked(object sender, System.EventArgs e)
        {
            if (ViewModel.AvailableSmartMeasureCarsSelectedIndex > 0 && ViewModel.AvailableSmartMeasureCarsSelectedIndex <= ViewModel.AvailableSmartMeasureCars.Count)
            {
                ViewModel.SmartMeasureCar = ViewModel.AvailableSmartMeasureCars[ViewModel.AvailableSmartMeasureCarsSelectedIndex - 1];
                ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Add(ToolbarItemStart);
            }
            else
            {
                ViewModel.SmartMeasureCar = null;
                ViewModels.ToolbarItemsViewModel.GetInstance().ToolbarItems.Remove(ToolbarItemStart);
            }
        }

        private void StartMeasurement()
        {
            // A non-numeric, negative or empty entry makes Start return silently, with no toolbar
            // change and no thread.
            if (!uint.TryParse(ViewModel.EntrySpeedMax, out uint speedMax))
            {
                return;
            }
            ViewModels.ToolbarItemsViewModel toolbarItemsViewModel = ViewModels.ToolbarItemsViewModel.GetInstance();
            toolbarItemsViewModel.ToolbarItems.Remove(ToolbarItemStart);
            toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemStop);

            // A fresh source per run, so a cancel from an earlier run cannot stop this one.
            cancellationTokenSource = new CancellationTokenSource();

            new Thread(() =>
            {
                // Marked background so a running calibration does not keep the process alive.
                Thread.CurrentThread.IsBackground = true;
                // Seconds of sampling per measurement pass; at 100 ms per sample this gives 600
                // samples.
                uint duration = 60;

                byte CV02 = 0;
                byte CV05 = 63;

                // The target top speed is the entered maximum plus 10 %, rounded up: an entry of
                // "100" gives ceil(110.0) = 110. The entry is parsed before this thread starts.
                uint Vsoll = (uint)System.Math.Ceiling((float)speedMax * 1.1);

                byte currentMin = 0;
                byte currentMax = 63;
                // The search starts from CV02 = 0. The next lines power the track, stop the car
                // and enable 28 speed steps. They pin the speed-step table ends, then write
                // minimum = current, medium = 62 and maximum = 63, so only the start voltage
                // varies at first.
                byte current = CV02;

                (CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)eProjectPowerMode.Normal;
                ((CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car as BrilaTor.Models.Cars.Locomotive).Speed = new BrilaTor.Models.Cars.Speed(0);

                (CurrentObject as PriteDor.Interfaces.Project.Protocol.IDcc).IsSpeedSteps28Enabled = true;

                (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).SpeedStep1 = 0;
                (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).SpeedStep28 = 255;

                (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMinimum = current;
                (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).SpeedStep1 = current;
                (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMedium = (byte)(CV05 - 1);
                (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMaximum = CV05;

                Device.BeginInvokeOnMainThread(
                    () => ViewModel.EditorLog += $"Mindestgeschwindigkeit\n"
                );

                // Baseline distance. Any change from it later means the car has moved.
                ulong dist = ViewModel.SmartMeasureCar.Distance.GetValueOrDefault();
                // Each pass powers off for 15 s, then drives speed step 1 for 10 s. If the car has
                // not moved, the start voltage goes up by one, until it reaches 63 or Stop is
                // pressed.
                while (current < CV05 && cancellationTokenSource.IsCancellationRequested == false)
                {
                    (CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)eProjectPowerMode.Off;
                    Thread.Sleep(15000);

                    (CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)eProjectPowerMode.Normal;
                    ((CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car as BrilaTor.Models.Cars.Locomotive).Speed = new BrilaTor.Models.Cars.Speed(1);
                    Thread.Sleep(10000);

                    // The car moved at this start voltage, so current is kept as the found
                    // minimum.
                    if (dist != ViewModel.SmartMeasureCar.Distance.GetValueOrDefault())
                    {
                        break;
                    }
                    current++;
                    (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMinimum = current;
                    (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).SpeedStep1 = current;
                    Device.BeginInvokeOnMainThread(
                    () =>
                    {
                        ViewModel.EditorLog += $"Keine Bewegung => Höhe Anfahrtsgeschwindigkeit\n";
                        ViewModel.EditorLog += $"CV 2: {current}\n";
                    });
                }

                // The maximum search bisects between the found minimum and 63. For example, a
                // minimum of 4 gives a first guess of 4 + 59 / 2 = 33.
                currentMin = current;
                currentMax = CV05;
                current = (byte)(currentMin + (CV05 - currentMin) / 2);

                Device.BeginInvokeOnMainThread(
                () => ViewModel.EditorLog += $"\nMaximalgeschwindigkeit: {Vsoll}\n"
                );
                ((CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car as BrilaTor.Models.Cars.Locomotive).Speed = new BrilaTor.Models.Cars.Speed(0);
                (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMedium = (byte)(current - 1);
                (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMaximum = current;

                // The car is stopped and medium is placed one below the trial maximum, so the
                // medium value does not limit the trial.
                dist = ViewModel.SmartMeasureCar.Distance.GetValueOrDefault();
                // Stops once the interval has narrowed so that current equals currentMin. For
                // example, min 40 and max 41 give current 40, which ends the loop.
                while (current > currentMin && current < currentMax && cancellationTokenSource.IsCancellationRequested == false)
                {
                    // Re-read each pass, so the distance figure after the loop covers only the
                    // last pass.
                    dist = ViewModel.SmartMeasureCar.Distance.GetValueOrDefault();
                    (CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)eProjectPowerMode.Off;
                    Device.BeginInvokeOnMainThread(
                        () => ViewModel.EditorLog += $"Starte Messung:\n"
                    );
                    uint Vist = 0;
                    // 15 s without power, then full speed step 126 for the sampling run.
                    Thread.Sleep(15000);

                    (CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)eProjectPowerMode.Normal;
                    ((CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car as BrilaTor.Models.Cars.Locomotive).Speed = new BrilaTor.Models.Cars.Speed(126);

                    // A histogram of sampled speeds, keyed by the scaled speed value, counting how
                    // often each occurred.
                    Dictionary<uint, uint> Speeds = new Dictionary<uint, uint>();
                    for (int i = 0; i < duration * 10; i++)
                    {
                        // The car's reported speed is scaled by 3132 / 10000 and truncated. For
                        // example, a reading of 1000 gives 313.
                        uint speed = (uint)(ViewModel.SmartMeasureCar.Speed * 3132 / 10000d);
                        if (Speeds.ContainsKey(speed))
                        {
                            Speeds[speed]++;
                        }
                        else
                        {
                            Speeds.Add(speed, 1);
                        }
                        Device.BeginInvokeOnMainThread(
                            () => ViewModel.EditorLog += $". "
                        );
                        Thread.Sleep(100);
                    }

                    // A speed counts as steady if it occurs more than 75 % of the average count
                    // per distinct value. For example, 600 samples over 3 values gives a threshold
                    // of 150. The highest such speed becomes the measured speed.
                    foreach (uint speed in Speeds.Keys)
                    {
                        if (Speeds[speed] > duration * 10d / Speeds.Count * 0.75)
                        {
                            Vist = speed > Vist ? speed : Vist;
                        }
                    }

                    Device.BeginInvokeOnMainThread(
                        () => ViewModel.EditorLog += $"\nIst Geschwindigkeit: {Vist} \n"
                    );

                    // Accepts the speed within about -1 % and +2 % of the target. With Vsoll 110,
                    // the window is 108.9 to 112.2, so 109 to 112 pass and the maximum is kept.
                    if(Vsoll / 1.01 < Vist && Vist < (Vsoll * 1.02))
                    {
                        (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMaximum = current;
                        break;
                    }

                    // Too slow raises the lower bound, and too fast lowers the upper bound. The
                    // next guess is the floored midpoint, for example min 33, max 63 gives 33 + 15
                    // = 48.
                    if (Vsoll > Vist)
                    {
                        currentMin = current;
                        current = (byte)(currentMin + System.Math.Floor((currentMax - currentMin) / 2d));
                    }
                    else
                    {
                        currentMax = current;
                        current = (byte)(currentMin + System.Math.Floor((currentMax - currentMin) / 2d));
                    }
                    // The line is made here: current changes again before the main thread runs the post.
                    string logCv5 = $"CV 5: {current}\n";
                    Device.BeginInvokeOnMainThread(
                    () => ViewModel.EditorLog += logCv5
                    );
                    (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMaximum = current;
                }

                // Only a decoder with constant braking distance gets a value, and only if the car
                // moved since dist was last read.
                if(CurrentObject is PriteDor.Interfaces.Project.BrakeControl.IConstantBrakingDistance && dist != ViewModel.SmartMeasureCar.Distance.GetValueOrDefault())
                {
                    // Distance covered divided by the 60 s sampling time. For example, 3000 units
                    // gives 50 per second.
                    ulong distanceIn1Second = (ViewModel.SmartMeasureCar.Distance.GetValueOrDefault() - dist) / duration;

                    Device.BeginInvokeOnMainThread(
                    () => ViewModel.EditorLog += $"Distance in 1 Second: {distanceIn1Second}\n"
                    );

                    // Values of 511 or more are not stored.
                    if (distanceIn1Second < 511)
                    {
                        (CurrentObject as PriteDor.Interfaces.Project.BrakeControl.IConstantBrakingDistance).ConstantBrakingDistanceMaxSpeedDistance = (ushort)distanceIn1Second;
                    }
                }

                ((CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car as BrilaTor.Models.Cars.Locomotive).Speed = new BrilaTor.Models.Cars.Speed(0);

                // The medium search starts from the stored min and max. It takes 40 % of the span,
                // truncated by the byte cast, for example min 5 and max 45 give 5 + 16 = 21.
                currentMin = (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMinimum;
                currentMax = (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMaximum;

                current = (byte)(currentMin + ((currentMax - currentMin) * 0.4));

                Device.BeginInvokeOnMainThread(
                    () => ViewModel.EditorLog += $"\nEngineVoltageMedium: {current}\n"
                    );

                (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMedium = current;

                // Speed step 14 is kept at four times the medium voltage, for example 21 gives 84.
                Device.BeginInvokeOnMainThread(
                    () => ViewModel.EditorLog += $"\nSpeedStep14: {(byte)(current * 4)}\n"
                    );
                (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).SpeedStep14 = (byte)(current * 4);

                Device.BeginInvokeOnMainThread(
                () =>
                {
                    ViewModel.EditorLog += $"\nMittelgeschwindigkeit: {System.Math.Floor(Vsoll * 0.4)}\n";
                    ViewModel.EditorLog += $"Min: {currentMin}\n";
                    ViewModel.EditorLog += $"Max: {currentMax}\n";
                    ViewModel.EditorLog += $"Ist: {current}\n";
                });

                // Same measure-and-narrow pass as the maximum search, but at speed step 63. The
                // next guess lies 60 % into the span, rounded up.
                while (currentMin < current && current < currentMax && cancellationTokenSource.IsCancellationRequested == false)
                {
                    (CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)eProjectPowerMode.Off;
                    uint Vist = 0;
                    Device.BeginInvokeOnMainThread(
                    () => ViewModel.EditorLog += $"Starte Messung:\n"
                    );
                    Thread.Sleep(15000);

                    (CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)eProjectPowerMode.Normal;
                    ((CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car as BrilaTor.Models.Cars.Locomotive).Speed = new BrilaTor.Models.Cars.Speed(63);

                    Dictionary<uint, uint> Speeds = new Dictionary<uint, uint>();
                    // Samples per second. The sleep below is 1000 / 10 = 100 ms, giving 600
                    // samples per pass again.
                    uint tenth = 10;
                    for (int i = 0; i < duration * tenth; i++)
                    {
                        uint speed = (uint)(ViewModel.SmartMeasureCar.Speed * 3132 / 10000d);
                        if (Speeds.ContainsKey(speed))
                        {
                            Speeds[speed]++;
                        }
                        else
                        {
                            Speeds.Add(speed, 1);
                        }
                        Device.BeginInvokeOnMainThread(
                            () => ViewModel.EditorLog += $". "
                        );
                        Thread.Sleep((int)(1000 / tenth));
                    }

                    foreach (uint speed in Speeds.Keys)
                    {
                        // Same steadiness threshold as above. Here the sample count is divided by
                        // Speeds.Count in integer arithmetic before the 0.75 factor is applied.
                        if (Speeds[speed] > duration * tenth / Speeds.Count * 0.75)
                        {
                            Vist = speed > Vist ? speed : Vist;
                        }
                    }

                    Device.BeginInvokeOnMainThread(
                        () => ViewModel.EditorLog += $"\nIst Geschwindigkeit: {Vist} \n"
                    );

                        // The target is 60 % of Vsoll, floored. With Vsoll 110 it is 66, and 65.3
                        // < speed < 67.3 accepts 66 or 67, storing medium and step 14 together.
                        if (System.Math.Floor(Vsoll * 0.6) / 1.01 < Vist && Vist < System.Math.Floor(Vsoll * 0.6) * 1.02)
                        {
                            (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMedium = current;
                            (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).SpeedStep14 = (byte)(current * 4);
                            break;
                    }

                    // For example, min 18 and max 40, when too slow, give min 18 and next 18 +
                    // ceil(22 * 0.6) = 32.
                    if (System.Math.Floor(Vsoll * 0.6) > Vist)
                    {
                        currentMin = current;
                        current = (byte)(currentMin + System.Math.Ceiling((currentMax - currentMin) * 0.6));
                    }
                    else
                    {
                        currentMax = current;
                        current = (byte)(currentMin + System.Math.Ceiling((currentMax - currentMin) * 0.6));
                    }

                    Device.BeginInvokeOnMainThread(
                    () => ViewModel.EditorLog += $"CV 6: {current}\n"
                    );

                    (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).EngineVoltageMedium = current;
                    (CurrentObject as PriteDor.Interfaces.Project.IEngineBase).SpeedStep14 = (byte)(current * 4);
                }

                (CurrentObject as PriteDor.Models.Implementions.BaseDecoder).Decoder.Car.CommandStation.PowerMode = (ushort)eProjectPowerMode.Off;

                // Reaching this point after a cancel request logs an abort. Otherwise the run
                // counts as finished.
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    Device.BeginInvokeOnMainThread(
                        () => ViewModel.EditorLog += $"Abbruch\n"
                    );
                }
                else
                {
                    Device.BeginInvokeOnMainThread(
                    () => ViewModel.EditorLog += $"Fertig\n"
                    );
                }
                // Clearing the source makes a later Stop click a no-op. Start is added back on the
                // UI thread because the toolbar list is bound to the UI, and only while the page is on
                // the app: the shared list would show a left page's Start on the page shown now.
                cancellationTokenSource = null;
                Device.BeginInvokeOnMainThread(
                    () => { if (IsOnTheApp) toolbarItemsViewModel.ToolbarItems.Add(ToolbarItemStart); }
                );
            }).Start();
        }
    }
}
