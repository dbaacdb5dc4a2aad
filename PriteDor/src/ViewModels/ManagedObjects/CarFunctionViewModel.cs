/*
 * Edits one car function key. Getters read CurrentObject live, and setters write to it only once
 * IsLoaded is true but always raise their own change notice, so a control changed early goes back
 * to the key's value. The title has the form "F{Index}: {Name}" and is rebuilt on rename. The icon
 * picker works by position: InitIcons fills a fixed list at construction, Icons gives that list as
 * labels, and IconIndex turns a position into an icon and back.
 */
using BrilaTor;
using BrilaTor.Enums.RailCom;
using BrilaTor.Translation;
using PriteDor.Interfaces.CommandStation;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PriteDor.ViewModels.ManagedObjects
{
    /// <summary>
    /// Edits one function key of a car; every change goes straight to the key object.
    /// </summary>
    public class CarFunctionViewModel : BaseViewModel
    {
        /// <summary>
        /// The key being edited; changes are written straight to it, with no separate save step
        /// here.
        /// </summary>
        public IManagedCarFunctionKey CurrentObject { get; private set; }

        /// <summary>
        /// Filled once by InitIcons in the constructor; Icons and IconIndex both index into it.
        /// </summary>
        private List<eFunctionIcon> icons = new List<eFunctionIcon>();

        public CarFunctionViewModel(IManagedCarFunctionKey currentObject)
        {
            this.CurrentObject = currentObject;
            // For example, a key with Index 4 and Name "Horn" gives the title "F4: Horn".
            this.Title = $"F{CurrentObject.Index}: {CurrentObject.Name}";
            // Must run in the constructor: with an empty list, Icons gives no labels and IconIndex
            // always returns 0.
            this.InitIcons();
        }

        public bool IsFunctionKeyActive
        {
            get
            {
                return CurrentObject.IsActive;
            }
            set
            {
                // Before IsLoaded, bindings only raise the change notice and the key is not
                // touched; the same rule holds for every setter here.
                if (IsLoaded)
                {
                    CurrentObject.IsActive = value;
                }
                // Raised even when the write is skipped, so a control toggled before loading reads
                // the getter again and shows the key's real state.
                OnPropertyChanged("IsFunctionKeyActive");
            }
        }

        public string FunctionKeyName
        {
            get
            {
                return CurrentObject.Name;
            }
            set
            {
                if (IsLoaded)
                {
                    CurrentObject.Name = value;
                    // The title shows the key index and name, so it is rebuilt on each rename.
                    Title = $"F{CurrentObject.Index}: {CurrentObject.Name}";
                }
                OnPropertyChanged("FunctionKeyName");
            }
        }

        public string FunctionNamePlaceholder
        {
            get
            {
                // For example, index 2 puts "F2" into the format slot of the translated
                // placeholder text.
                return string.Format(Translation.GetTranslation("placeholder.description"), $"F{CurrentObject.Index}");
            }
        }

        /// <summary>
        /// Sets the picker's icon order; IconIndex is a position in this list, so reordering it
        /// changes which icon an index selects.
        /// </summary>
        private void InitIcons()
        {
            this.icons.AddRange(new eFunctionIcon[] 
            {
                eFunctionIcon.Light,
                eFunctionIcon.LightFunction,
                eFunctionIcon.DriverCabI,
                eFunctionIcon.Driving,
                eFunctionIcon.Flasher,
                eFunctionIcon.ControllingEngine,
                eFunctionIcon.ReversAnnouncement_HighBeam,
                eFunctionIcon.StopIntegrationDifferent,
                eFunctionIcon.SmokeExtensively,
                eFunctionIcon.SmokeOn,
                eFunctionIcon.Decoupling,
                eFunctionIcon.DoubleHallHorn,
                eFunctionIcon.HallulaHorn,
                eFunctionIcon.HorningWithSteam,
                eFunctionIcon.VaporScreen,
                eFunctionIcon.WhistleDeep,
                eFunctionIcon.WhistleMangrate,
                eFunctionIcon.WhistleSolderaHigh,
                eFunctionIcon.SoundOff,
                eFunctionIcon.SoundOn,
                eFunctionIcon.Volume,
                eFunctionIcon.EngineRunsNoise,
                eFunctionIcon.GettingOnSound,
                eFunctionIcon.DeaflanderSteigtuerknarren,
                eFunctionIcon.Desmachine,
                eFunctionIcon.Jahrscheinentrerter,
                eFunctionIcon.Vacation,
                eFunctionIcon.SingleOccupancy,
                eFunctionIcon.Coupling,
                eFunctionIcon.Cache_Couple,
                eFunctionIcon.Schroedringing,
                eFunctionIcon.ForceFourDegreeBrake,
                eFunctionIcon.DotBlink,
                eFunctionIcon.NormalTrackRollersOff,
                eFunctionIcon.ConstantDistance,
                eFunctionIcon.TransformerToSmokeSignalDistance,
                eFunctionIcon.DistanceLevel4,
                eFunctionIcon.DistanceLevel2,
                eFunctionIcon.DistanceLevel1,
                eFunctionIcon.DistanceLevel3,
                eFunctionIcon.EngineBrownStatusLights,
                eFunctionIcon.HandControllerFunctionKey,
                eFunctionIcon.BellAsLightsAndFunction,
                eFunctionIcon.RunningGear,
                eFunctionIcon.BreakDevice,
                eFunctionIcon.VolumeControl,
                eFunctionIcon.VolumeControl2,
                eFunctionIcon.SmokeGenerator,
                eFunctionIcon.SlowDown,
                eFunctionIcon.OnBoardCatering
            });
        }

        /// <summary>
        /// Labels are the raw enum names, not translations, and they come in the same order as
        /// icons, so a picker position equals IconIndex.
        /// </summary>
        public string[] Icons
        {
            get
            {
                var tmp = new List<string>();
                foreach (var icon in this.icons)
                {
                    tmp.Add(icon.ToString());
                }
                return tmp.ToArray();
            }
        }

        public int IconIndex
        {
            get
            {
                // A linear search that returns the first match. For example, SmokeOn returns 9,
                // because it follows Light, LightFunction, DriverCabI, Driving, Flasher,
                // ControllingEngine, ReversAnnouncement_HighBeam, StopIntegrationDifferent and
                // SmokeExtensively.
                for (int i = 0; i < this.icons.Count; i++)
                {
                    if (this.icons[i] == CurrentObject.Icon)
                    {
                        return i;
                    }
                }
                // An icon not in the list shows as the first entry, but the key keeps its icon
                // until the user picks another one.
                return 0;
            }
            set
            {
                // Out-of-range indexes, such as -1 from a picker with nothing selected, are
                // ignored.
                if (IsLoaded && value > -1 && value < this.icons.Count)
                {
                    // For example, a value of 9 sets the key's icon to SmokeOn.
                    CurrentObject.Icon = this.icons[value];
                }
                OnPropertyChanged("IconIndex");
            }
        }

        public bool IsFunctionKeyMoment
        {
            get
            {
                return CurrentObject.IsMoment;
            }
            set
            {
                if (IsLoaded)
                {
                    // No other property depends on this value, so only its own notice is raised.
                    CurrentObject.IsMoment = value;
                }
                OnPropertyChanged("IsFunctionKeyMoment");
            }
        }

        public bool IsFunctionKeyInverse
        {
            get
            {
                return CurrentObject.IsInverted;
            }
            set
            {
                if (IsLoaded)
                {
                    // As with IsFunctionKeyMoment, only this property's notice is raised.
                    CurrentObject.IsInverted = value;
                }
                OnPropertyChanged("IsFunctionKeyInverse");
            }
        }
    }
}
