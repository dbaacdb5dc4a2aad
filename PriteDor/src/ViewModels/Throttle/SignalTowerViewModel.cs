/*
 * A throttle screen view model that shows a command station's track power and a list of accessory
 * buttons. Setting IsLoaded to true turns track power on and fills Accessories from the current
 * object's managed accessories. Setting it to false clears the list and turns power off. The
 * nested AccessoryButtonViewModel wraps one managed accessory: it mirrors the accessory's State
 * and switching flags through its PropertyChanged events and builds one symbol image per possible
 * state. Adding an accessory creates and stores a new one, then opens an item page on whichever
 * navigation stack is in use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PriteDor.Interfaces.CommandStation;
using PriteDor.Views.ManagedObjects;
using Xamarin.Forms;
using BrilaTor.Translation;
using BrilaTor.EventArgs;
using BrilaTor.Files;
using BrilaTor.Enums;

namespace PriteDor.ViewModels.Throttle
{
	public class SignalTowerViewModel : BaseViewModel
	{
		private AccessoryButtonViewModel currentAccessory;

		public object CurrentObject { get; private set; } = null;

		public ObservableCollection<AccessoryButtonViewModel> Accessories { get; private set; } = new ObservableCollection<AccessoryButtonViewModel>();

		public SignalTowerViewModel(object currentObject)
		{
			CurrentObject = currentObject;

			// TrackPowerState has no backing field, so this handler is what makes bindings re-read
			// it whenever the station reports a power change.
			if (CurrentObject is ICommandStation)
			{
				(CurrentObject as ICommandStation).PowerModeChanged += (sender, e) =>
				{
					OnPropertyChanged(nameof(TrackPowerState));
				};
			}

			this.Title = Translation.GetTranslation("title.throttleSignalTower");

			AddAccessoryCommand	= new Command(ExecuteAddAccessoryCommand);
			ToogleTrackPowerState = new Command(ExecuteToogleTrackPowerState);
		}

		public override bool IsLoaded
		{
			get => base.IsLoaded;
			set
			{
				// Loading appends to Accessories without clearing it first; the clear on unload is
				// what keeps a second load from duplicating buttons.
				if (value == true)
				{
					(CurrentObject as ICommandStation).TrackPowerState = true;

					if (CurrentObject is IManagedAccessories)
					{
						foreach (IManagedAccessory accessory in (CurrentObject as IManagedAccessories).GetManagedAccessories())
						{
							this.Accessories.Add(new AccessoryButtonViewModel(accessory));
						}
					}

					// HasNoAccessories is computed from the count, so it is raised only after the
					// list has been filled.
					this.OnPropertyChanged(nameof(HasNoAccessories));
				}
				else
				{
					this.Accessories.Clear();

					(CurrentObject as ICommandStation).TrackPowerState = false;
				}

				base.IsLoaded = value;
			}
		}

		#region TrackPower

		public bool HasNoAccessories
		{
			get
			{
				return this.Accessories.Count == 0;
			}
		}

		public bool TrackPowerState
		{
			get
			{
				if (!(CurrentObject is ICommandStation))
				{
					return false;
				}

				return ((CurrentObject as ICommandStation).TrackPowerState);
			}
		}

		public Command ToogleTrackPowerState { get; private set; }

		/// <summary>
		/// Writes the opposite of the station's current power state and raises no notification
		/// itself; the PowerModeChanged handler set up in the constructor refreshes
		/// TrackPowerState.
		/// </summary>
		private void ExecuteToogleTrackPowerState()
		{
			if (((CurrentObject as ICommandStation).TrackPowerState))
			{
				(CurrentObject as ICommandStation).TrackPowerState = false;
			}
			else
			{
				(CurrentObject as ICommandStation).TrackPowerState = true;
			}
		}

		#endregion

		#region AddAccessoryCommand

		public Command AddAccessoryCommand { get; set; }

		private async void ExecuteAddAccessoryCommand()
		{
			// The value 3 passed here is also the format argument for the default name below.
			// Symbol and name are set before StoreChanges, so the stored record includes them.
			IManagedAccessory	accessory = (CurrentObject as IManagedAccessories).AddManagedAccessory(3);
			accessory.SymbolIndex = 0;
			accessory.Name1 = string.Format(Translation.GetTranslation("name.accessory"), 3);
			accessory.StoreChanges();

			AccessoryItemPage page = new AccessoryItemPage(new ManagedObjects.AccessoryListViewModel.AccessoryItem(accessory) { IsNew = true } );

			// With no modal page open, the page is pushed on the main navigation stack; otherwise
			// it is wrapped in its own NavigationPage and pushed modally on top.
			if (Application.Current.MainPage.Navigation.ModalStack.Count == 0)
			{
				await (Application.Current as App).MainPage.Navigation.PushAsync(page);
			}
			else
			{
				await (Application.Current as App).MainPage.Navigation.PushModalAsync(new NavigationPage(page));
			}
		}

		public AccessoryButtonViewModel CurrentAccessory
		{
			get
			{
				return currentAccessory;
			}
			set
			{
				// HasNoCurrentAccessory and HasCurrentAccessory are derived from the same field,
				// so both are raised on every assignment.
				SetProperty(ref currentAccessory, value);
				OnPropertyChanged(nameof(HasNoCurrentAccessory));
				OnPropertyChanged(nameof(HasCurrentAccessory));
			}
		}

		public bool HasNoCurrentAccessory
		{
			get
			{
				return currentAccessory == null;
			}
		}

		public bool HasCurrentAccessory
		{
			get
			{
				return currentAccessory != null;
			}
		}


        #endregion

        public void AddLocomotive(string address)
		{

		}

		/// <summary>
		/// Button state for one accessory, which keeps a local copy of its State so that bindings
		/// read a cached value.
		/// </summary>
		public class AccessoryButtonViewModel : BaseViewModel
		{
			private Dictionary<byte, ImageSource>	symbols;
			private byte							state;

			public IManagedAccessory	Accessory { get; private set; }

			public AccessoryButtonViewModel(IManagedAccessory accessory)
			{
				Accessory = accessory;
				state = Accessory.State;
				OnPropertyChanged(nameof(State));
				OnPropertyChanged(nameof(Symbol));

				ToggleStateCommand = new Command(() =>
				{
					OnToggleStateCommand();
				});

				this.Accessory.PropertyChanged += (sender, e) =>
				{
					// Event names are matched against this class's State and IsSwitching property
					// names, so the wrapped accessory must raise notifications under those same
					// names.
					if (e.PropertyName.Equals(nameof(State)))
					{
						this.state = Accessory.State;
						OnPropertyChanged(nameof(State));
						OnPropertyChanged(nameof(Symbol));
					}
					else if (e.PropertyName.Equals(nameof(IsSwitching)))
					{
						OnPropertyChanged(nameof(IsSwitching));
						OnPropertyChanged(nameof(IsNotSwitching));
					}
				};

				this.IsLoaded = true;
			}

			public ImageSource Symbol
			{
				get
				{
					// The image map is built once, on first read, from the SymbolIndex at that
					// moment, with one entry per value in PossibleStates.
					if (symbols == null)
					{
						symbols = new Dictionary<byte, ImageSource>();

						foreach (byte state in PossibleStates)
						{
							symbols.Add(state, ImageSource.FromFile(SolderaAccessorySymbol.GetSolderaAccessorySymbolIconPath(Accessory.SymbolIndex, state, eIconColor.white)));
						}
					}

					// If the current state has no entry but the map is not empty, the entry keyed
					// 0 is used. An empty PossibleStates gives null.
					if (symbols.ContainsKey(this.State))
					{
						return this.symbols[this.State];
					}
					else if (symbols.Count > 0)
					{
						return this.symbols[0];
					}

					return null;
				}
			}

			public string Name
			{
				get
				{
					// Blank names are skipped, so Name1 "A", Name2 "" and Name3 "C" give "A\nC".
					List<string> names = new List<string>();

					if (!string.IsNullOrEmpty(Name1))
					{
						names.Add(Name1);
					}
					if (!string.IsNullOrEmpty(Name2))
					{
						names.Add(Name2);
					}
					if (!string.IsNullOrEmpty(Name3))
					{
						names.Add(Name3);
					}

					return string.Join("\n", names.ToArray());
				}
			}

			public string Name1
			{
				get
				{
					return Accessory.Name1;
				}
				set
				{
					// Writes are ignored until the constructor sets IsLoaded. Name is raised as
					// well because it is built from all three parts.
					if (IsLoaded == true)
					{
						this.Accessory.Name1 = value;
						OnPropertyChanged(nameof(Name));
						OnPropertyChanged(nameof(Name1));
					}
				}
			}

			public string Name2
			{
				get
				{
					return Accessory.Name2;
				}
				set
				{
					if (IsLoaded == true)
					{
						this.Accessory.Name2 = value;
						OnPropertyChanged(nameof(Name));
						OnPropertyChanged(nameof(Name2));
					}
				}
			}

			public string Name3
			{
				get
				{
					return Accessory.Name3;
				}
				set
				{
					if (IsLoaded == true)
					{
						this.Accessory.Name3 = value;
						OnPropertyChanged(nameof(Name));
						OnPropertyChanged(nameof(Name3));
					}
				}
			}

			public byte State
			{
				get
				{
					return this.state;
				}
				set
				{
					// The accessory is written before the cached copy, and Symbol is raised
					// because its lookup depends on State.
					this.Accessory.State = value;

					SetProperty(ref this.state, value);
					OnPropertyChanged(nameof(Symbol));
				}
			}

			public bool IsSwitching
			{
				get
				{
					return Accessory.IsSwitching;
				}
			}

			public bool IsNotSwitching
			{
				get
				{
					return !Accessory.IsSwitching;
				}
			}

			public byte[] PossibleStates
			{
				get
				{
					return Accessory.PossibleStates;
				}
			}

			public ICommand ToggleStateCommand { get; private set; }

			private void OnToggleStateCommand()
			{
				// The cached state field changes only when the accessory raises its own State
				// notification; these calls just ask bindings to re-read.
				this.Accessory.ToggleState();
				OnPropertyChanged(nameof(State));
				OnPropertyChanged(nameof(Symbol));
			}


		}



	}
}
