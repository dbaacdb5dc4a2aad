/*
 * Exposes the SUSI protocol settings of an arbitrary object to a view as bindable properties that
 * read from and write to an ISusi interface obtained from the constructor argument. Each setting
 * is a group of members: a visibility flag taken from the interface's Has… member, the value
 * itself, and, for numeric settings, a maximum and a multiplier, plus a
 * ConfigurationVariableViewModel wrapping the matching Cv member. When the object does not
 * implement ISusi, every getter returns a fixed default and no setter stores anything. Writes
 * reach the interface only while IsLoaded is true. The function-group and state-option flags also
 * need their expander flag set, and toggling an expander re-notifies its dependent flags. The stop
 * function implementation is shown and selected as translated text, which is mapped back to an
 * option key when written.
 */
namespace PriteDor.ViewModels.Information
{
	/// <summary>
	/// Defines the <see cref="SusiProtocolViewModel" />.
	/// </summary>
    public class SusiProtocolViewModel : BaseViewModel
    {
		/// <summary>
		/// The send function groups is expanded.
		/// </summary>
		private bool sendFunctionGroupsIsExpanded;

		/// <summary>
		/// The susi state options is expanded.
		/// </summary>
		private bool susiStateOptionsIsExpanded;

		/// <summary>
		/// Gets the CurrentObject.
		/// </summary>
		public object CurrentObject { get; private set; } = null;

		/// <summary>
		/// Gets the SusiProtocolInterface.
		/// </summary>
		public Interfaces.Project.Protocol.ISusi SusiProtocolInterface { get; private set; } = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="SusiProtocolViewModel"/> class.
		/// </summary>
		/// <param name="currentObject">The currentObject.</param>
		public SusiProtocolViewModel(object currentObject)
		{
			// The raw argument is kept even when it does not implement ISusi, so CurrentObject is
			// never null unless null was passed in.
			this.CurrentObject = currentObject;
			// The 'as' cast yields null instead of throwing when the object lacks ISusi (or is
			// null); every member below checks for that null and falls back to a default.
			this.SusiProtocolInterface = currentObject as Interfaces.Project.Protocol.ISusi;
			// The title is resolved once here, so it stays fixed for the life of this instance.
			this.Title = BrilaTor.Translation.Translation.GetTranslation("title.protocolsSusi");
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiDelayPacketsVisible.
		/// </summary>
		public bool IsSusiDelayPacketsVisible
		{
			get
			{
				// Without an interface the delay-packets row is hidden; the same null-to-false
				// rule holds for every Is…Visible property in this class.
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// With an interface, visibility is simply the interface's Has… flag, so a setting
				// the object does not support is hidden even though its value getter still works.
				return this.SusiProtocolInterface.HasSusiProtocolDelayPackets;
			}
		}

		/// <summary>
		/// Gets or sets the SusiDelayPackets.
		/// </summary>
		public int SusiDelayPackets
		{
			get
			{
				// The numeric getters widen the interface value to int for binding; the write path
				// narrows it back in the setter.
				if (this.SusiProtocolInterface != null)
				{
					return this.SusiProtocolInterface.SusiProtocolDelayPackets;
				}
				// 1 is returned when there is no interface, matching the default of
				// SusiDelayPacketsMaximum, so a bound range of 1..1 stays consistent.
				return 1;
			}
			set
			{
				// Both conditions must hold: before IsLoaded is true, or without an interface, the
				// incoming value is discarded instead of stored.
				if (this.IsLoaded && this.SusiProtocolInterface != null)
				{
					// The int is narrowed to byte; in an unchecked context a value outside 0..255
					// wraps, e.g. 300 becomes 44, so the caller is expected to stay within
					// SusiDelayPacketsMaximum.
					this.SusiProtocolInterface.SusiProtocolDelayPackets = (byte)value;
				}
				// OnPropertyChanged() runs even when nothing was stored, so a bound view re-reads
				// the getter and shows the value the interface actually holds (or the default 1).
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the SusiDelayPacketsMaximum.
		/// </summary>
		public int SusiDelayPacketsMaximum
		{
			get
			{
				// Without an interface the maximum is 1, the same fallback used by the value
				// getter above.
				if (this.SusiProtocolInterface == null)
				{
					return 1;
				}
				// The maximum comes from the interface and is not enforced by the setter here; the
				// (byte) cast is the only narrowing applied on write.
				return this.SusiProtocolInterface.SusiProtocolDelayPacketsMaximum;
			}
		}

		/// <summary>
		/// Gets the SusiDelayPacketsMultiplier.
		/// </summary>
		public double SusiDelayPacketsMultiplier
		{
			get
			{
				// 1.0 is the fallback multiplier whenever there is no interface; every Multiplier
				// property in this class uses it.
				if (this.SusiProtocolInterface == null)
				{
					return 1.0;
				}
				return this.SusiProtocolInterface.SusiProtocolDelayPacketsMultiplier;
			}
		}

		/// <summary>
		/// Gets the SusiDelayPacketsCv.
		/// </summary>
		public ConfigurationVariableViewModel SusiDelayPacketsCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// A new wrapper is built on every read, so two reads return different
					// instances around the same Cv value; nothing is cached here.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.SusiProtocolDelayPacketsCv);
				}
				// Even without an interface a wrapper is returned, built with null, so bindings to
				// the Cv row always get an object.
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiDelayTransmissionVisible.
		/// </summary>
		public bool IsSusiDelayTransmissionVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Transmission delay follows the same visibility rule as delay packets: hidden
				// when there is no interface, otherwise the interface's Has… flag.
				return this.SusiProtocolInterface.HasSusiProtocolDelayTransmission;
			}
		}

		/// <summary>
		/// Gets or sets the SusiDelayTransmission.
		/// </summary>
		public int SusiDelayTransmission
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					return this.SusiProtocolInterface.SusiProtocolDelayTransmission;
				}
				// Default of 1 without an interface, matching SusiDelayTransmissionMaximum.
				return 1;
			}
			set
			{
				// Same gate as the other setters: storing needs IsLoaded and a non-null interface.
				if (this.IsLoaded && this.SusiProtocolInterface != null)
				{
					// Narrowed to byte like delay packets, so 256 would be stored as 0 in an
					// unchecked context.
					this.SusiProtocolInterface.SusiProtocolDelayTransmission = (byte)value;
				}
				// Notification is raised unconditionally, so a rejected write snaps the view back
				// to the getter's value.
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the SusiDelayTransmissionMaximum.
		/// </summary>
		public int SusiDelayTransmissionMaximum
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return 1;
				}
				// The maximum is read from the interface each time rather than cached, so it
				// tracks whatever the interface reports.
				return this.SusiProtocolInterface.SusiProtocolDelayTransmissionMaximum;
			}
		}

		/// <summary>
		/// Gets the SusiDelayTransmissionMultiplier.
		/// </summary>
		public double SusiDelayTransmissionMultiplier
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return 1.0;
				}
				// Multiplier passes through from the interface; 1.0 is used without one.
				return this.SusiProtocolInterface.SusiProtocolDelayTransmissionMultiplier;
			}
		}

		/// <summary>
		/// Gets the SusiDelayTransmissionCv.
		/// </summary>
		public ConfigurationVariableViewModel SusiDelayTransmissionCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// A fresh wrapper around the transmission-delay Cv member is created on each
					// read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.SusiProtocolDelayTransmissionCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiTimeoutResponseVisible.
		/// </summary>
		public bool IsSusiTimeoutResponseVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Response-timeout visibility comes straight from HasSusiProtocolTimeoutResponse.
				return this.SusiProtocolInterface.HasSusiProtocolTimeoutResponse;
			}
		}

		/// <summary>
		/// Gets or sets the SusiTimeoutResponse.
		/// </summary>
		public int SusiTimeoutResponse
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					return this.SusiProtocolInterface.SusiProtocolTimeoutResponse;
				}
				// Without an interface the timeout reads as 1, consistent with its maximum
				// fallback of 1.
				return 1;
			}
			set
			{
				// The write is skipped unless the view model is loaded and the interface exists.
				if (this.IsLoaded && this.SusiProtocolInterface != null)
				{
					// Narrowed to byte; values above 255 wrap in an unchecked context.
					this.SusiProtocolInterface.SusiProtocolTimeoutResponse = (byte)value;
				}
				// Raised even when the write was skipped, so the bound control shows the stored
				// timeout again.
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the SusiTimeoutResponseMaximum.
		/// </summary>
		public int SusiTimeoutResponseMaximum
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return 1;
				}
				// The upper bound for the timeout comes from the interface, with 1 as fallback.
				return this.SusiProtocolInterface.SusiProtocolTimeoutResponseMaximum;
			}
		}

		/// <summary>
		/// Gets the SusiTimeoutResponseMultiplier.
		/// </summary>
		public double SusiTimeoutResponseMultiplier
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return 1.0;
				}
				// Multiplier pass-through with 1.0 as the no-interface fallback.
				return this.SusiProtocolInterface.SusiProtocolTimeoutResponseMultiplier;
			}
		}

		/// <summary>
		/// Gets the SusiTimeoutResponseCv.
		/// </summary>
		public ConfigurationVariableViewModel SusiTimeoutResponseCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper per read around the timeout Cv member.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.SusiProtocolTimeoutResponseCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiClockSpeedVisible.
		/// </summary>
		public bool IsSusiClockSpeedVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Clock-speed visibility mirrors the interface's HasSusiProtocolClockSpeed.
				return this.SusiProtocolInterface.HasSusiProtocolClockSpeed;
			}
		}

		/// <summary>
		/// Gets or sets the SusiClockSpeed.
		/// </summary>
		public int SusiClockSpeed
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					return this.SusiProtocolInterface.SusiProtocolClockSpeed;
				}
				// Default clock speed of 1 when there is no interface.
				return 1;
			}
			set
			{
				// Same two-part gate as the other numeric setters.
				if (this.IsLoaded && this.SusiProtocolInterface != null)
				{
					// The clock speed is also stored as a byte, so only 0..255 survive unchanged.
					this.SusiProtocolInterface.SusiProtocolClockSpeed = (byte)value;
				}
				// Always notifies, which makes the view show the stored clock speed after a
				// rejected write.
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the SusiClockSpeedMaximum.
		/// </summary>
		public int SusiClockSpeedMaximum
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return 1;
				}
				// Maximum from the interface; 1 when absent.
				return this.SusiProtocolInterface.SusiProtocolClockSpeedMaximum;
			}
		}

		/// <summary>
		/// Gets the SusiClockSpeedMultiplier.
		/// </summary>
		public double SusiClockSpeedMultiplier
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return 1.0;
				}
				// Multiplier from the interface; 1.0 when absent.
				return this.SusiProtocolInterface.SusiProtocolClockSpeedMultiplier;
			}
		}

		/// <summary>
		/// Gets the SusiClockSpeedCv.
		/// </summary>
		public ConfigurationVariableViewModel SusiClockSpeedCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// Fresh wrapper around the clock-speed Cv member on each read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.SusiProtocolClockSpeedCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendSpeedTargetVisible.
		/// </summary>
		public bool IsSusiSendSpeedTargetVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Visibility for the send-speed-target flag comes from the interface's Has…
				// member.
				return this.SusiProtocolInterface.HasSusiProtocolSendSpeedTarget;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSendSpeedTarget.
		/// </summary>
		public bool IsSusiSendSpeedTarget
		{
			get
			{
				// Short-circuit && makes the flag read false when there is no interface, without
				// touching the interface.
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiProtocolSendSpeedTarget;
			}
			set
			{
				// Boolean flags are written as-is, with no narrowing, but only under the same
				// IsLoaded-and-interface gate.
				if (this.IsLoaded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiProtocolSendSpeedTarget = value;
				}
				// Notification is unconditional, so an unchecked box reverts to the stored state
				// if the write was dropped.
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSendSpeedTargetCv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSendSpeedTargetCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// A new wrapper for the send-speed-target Cv member is created per read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiProtocolSendSpeedTargetCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendSpeedActualVisible.
		/// </summary>
		public bool IsSusiSendSpeedActualVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Actual-speed visibility is the interface's HasSusiProtocolSendSpeedActual.
				return this.SusiProtocolInterface.HasSusiProtocolSendSpeedActual;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSendSpeedActual.
		/// </summary>
		public bool IsSusiSendSpeedActual
		{
			get
			{
				// False without an interface; otherwise the stored flag.
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiProtocolSendSpeedActual;
			}
			set
			{
				// The write needs IsLoaded and an interface, as with every setter in this class.
				if (this.IsLoaded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiProtocolSendSpeedActual = value;
				}
				// Raised even when nothing was stored.
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSendSpeedActualCv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSendSpeedActualCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper for the actual-speed Cv member on each read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiProtocolSendSpeedActualCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSettingsSendSpeedLegacyModeVisible.
		/// </summary>
		public bool IsSusiSettingsSendSpeedLegacyModeVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// The legacy-mode row uses HasSusiSettingsSendSpeedLegacyMode for visibility, a
				// Settings member rather than a Protocol one.
				return this.SusiProtocolInterface.HasSusiSettingsSendSpeedLegacyMode;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSettingsSendSpeedLegacyMode.
		/// </summary>
		public bool IsSusiSettingsSendSpeedLegacyMode
		{
			get
			{
				// Reads false without an interface, otherwise the stored legacy-mode flag.
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiSettingsSendSpeedLegacyMode;
			}
			set
			{
				// Same write gate; the value is stored unchanged as a bool.
				if (this.IsLoaded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiSettingsSendSpeedLegacyMode = value;
				}
				// Unconditional notification keeps the view in step with the stored flag.
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSettingsSendSpeedLegacyModeCv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSettingsSendSpeedLegacyModeCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// Fresh wrapper around the legacy-mode Cv member per read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiSettingsSendSpeedLegacyModeCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendLoadVisible.
		/// </summary>
		public bool IsSusiSendLoadVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Send-load visibility is the interface's HasSusiProtocolSendLoad.
				return this.SusiProtocolInterface.HasSusiProtocolSendLoad;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSendLoad.
		/// </summary>
		public bool IsSusiSendLoad
		{
			get
			{
				// False without an interface, else the stored send-load flag.
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiProtocolSendLoad;
			}
			set
			{
				// The write is dropped unless loaded and an interface exists.
				if (this.IsLoaded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiProtocolSendLoad = value;
				}
				// Notification is raised whether or not the write happened.
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSendLoadCv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSendLoadCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper around the send-load Cv member on each read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiProtocolSendLoadCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether SendFunctionGroupsIsExpanded.
		/// </summary>
		public bool SendFunctionGroupsIsExpanded
		{
			get
			{
				return this.sendFunctionGroupsIsExpanded;
			}
			set
			{
				// The expander state lives only in this view model, not in the interface;
				// SetProperty updates the backing field before the dependent notifications below.
				this.SetProperty(ref this.sendFunctionGroupsIsExpanded, value);
				// All nine group flags depend on the expander state, so each is re-notified to
				// make bindings re-run their getters and switch between false and the stored
				// value.
				this.OnPropertyChanged(nameof(this.IsSusiSendFunctionGroup1));
				this.OnPropertyChanged(nameof(this.IsSusiSendFunctionGroup2));
				this.OnPropertyChanged(nameof(this.IsSusiSendFunctionGroup3));
				this.OnPropertyChanged(nameof(this.IsSusiSendFunctionGroup4));
				this.OnPropertyChanged(nameof(this.IsSusiSendFunctionGroup5));
				this.OnPropertyChanged(nameof(this.IsSusiSendFunctionGroup6));
				this.OnPropertyChanged(nameof(this.IsSusiSendFunctionGroup7));
				this.OnPropertyChanged(nameof(this.IsSusiSendFunctionGroup8));
				this.OnPropertyChanged(nameof(this.IsSusiSendFunctionGroup9));
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendFunctionGroupsVisible.
		/// </summary>
		public bool IsSusiSendFunctionGroupsVisible
		{
			get
			{
				// The group section is visible when at least one of the nine Has… flags is true;
				// e.g. only group 4 supported gives true, none supported gives false, and no
				// interface gives false.
				return this.SusiProtocolInterface != null && (this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup1 || this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup2 || this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup3 || this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup4 || this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup5 || this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup6 || this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup7 || this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup8 || this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup9);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendFunctionGroup1Visible.
		/// </summary>
		public bool IsSusiSendFunctionGroup1Visible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Per-group visibility uses only the Has… flag and ignores the expander state.
				return this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup1;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSendFunctionGroup1.
		/// </summary>
		public bool IsSusiSendFunctionGroup1
		{
			get
			{
				// While the expander is collapsed the flag reads false regardless of what the
				// interface holds; expanding triggers a re-read through the notifications in
				// SendFunctionGroupsIsExpanded.
				if (!this.SendFunctionGroupsIsExpanded)
				{
					return false;
				}
				// Once expanded, the flag reads false without an interface, else the stored value.
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup1;
			}
			set
			{
				// Writes are ignored while collapsed as well, so the forced false shown in that
				// state can never be written back into the interface.
				if (this.IsLoaded && this.SendFunctionGroupsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup1 = value;
				}
				// Notifies even when the write was dropped, so the view returns to the getter's
				// result.
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSendFunctionGroup1Cv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSendFunctionGroup1Cv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// A new wrapper around the group-1 Cv member is built per read; it does not
					// depend on the expander state.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup1Cv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendFunctionGroup2Visible.
		/// </summary>
		public bool IsSusiSendFunctionGroup2Visible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Visibility of group 2 comes only from its Has… flag.
				return this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup2;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSendFunctionGroup2.
		/// </summary>
		public bool IsSusiSendFunctionGroup2
		{
			get
			{
				// Collapsed expander forces false for group 2, like every group flag.
				if (!this.SendFunctionGroupsIsExpanded)
				{
					return false;
				}
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup2;
			}
			set
			{
				// Group 2 is stored only when loaded, expanded and an interface exists.
				if (this.IsLoaded && this.SendFunctionGroupsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup2 = value;
				}
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSendFunctionGroup2Cv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSendFunctionGroup2Cv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// Fresh wrapper around the group-2 Cv member per read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup2Cv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendFunctionGroup3Visible.
		/// </summary>
		public bool IsSusiSendFunctionGroup3Visible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Group 3 visibility is its Has… flag alone.
				return this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup3;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSendFunctionGroup3.
		/// </summary>
		public bool IsSusiSendFunctionGroup3
		{
			get
			{
				// Forced false while the expander is collapsed.
				if (!this.SendFunctionGroupsIsExpanded)
				{
					return false;
				}
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup3;
			}
			set
			{
				// Same three-part gate as the other group setters.
				if (this.IsLoaded && this.SendFunctionGroupsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup3 = value;
				}
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSendFunctionGroup3Cv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSendFunctionGroup3Cv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper for the group-3 Cv member on each read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup3Cv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendFunctionGroup4Visible.
		/// </summary>
		public bool IsSusiSendFunctionGroup4Visible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Group 4 visibility is its Has… flag alone.
				return this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup4;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSendFunctionGroup4.
		/// </summary>
		public bool IsSusiSendFunctionGroup4
		{
			get
			{
				// Forced false while collapsed.
				if (!this.SendFunctionGroupsIsExpanded)
				{
					return false;
				}
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup4;
			}
			set
			{
				// Stored only when loaded, expanded and an interface exists.
				if (this.IsLoaded && this.SendFunctionGroupsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup4 = value;
				}
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSendFunctionGroup4Cv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSendFunctionGroup4Cv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper for the group-4 Cv member on each read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup4Cv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendFunctionGroup5Visible.
		/// </summary>
		public bool IsSusiSendFunctionGroup5Visible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Group 5 visibility is its Has… flag alone.
				return this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup5;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSendFunctionGroup5.
		/// </summary>
		public bool IsSusiSendFunctionGroup5
		{
			get
			{
				// Forced false while collapsed.
				if (!this.SendFunctionGroupsIsExpanded)
				{
					return false;
				}
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup5;
			}
			set
			{
				// Same three-part write gate.
				if (this.IsLoaded && this.SendFunctionGroupsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup5 = value;
				}
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSendFunctionGroup5Cv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSendFunctionGroup5Cv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper for the group-5 Cv member on each read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup5Cv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendFunctionGroup6Visible.
		/// </summary>
		public bool IsSusiSendFunctionGroup6Visible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Group 6 visibility is its Has… flag alone.
				return this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup6;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSendFunctionGroup6.
		/// </summary>
		public bool IsSusiSendFunctionGroup6
		{
			get
			{
				// Forced false while collapsed.
				if (!this.SendFunctionGroupsIsExpanded)
				{
					return false;
				}
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup6;
			}
			set
			{
				// Same three-part write gate.
				if (this.IsLoaded && this.SendFunctionGroupsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup6 = value;
				}
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSendFunctionGroup6Cv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSendFunctionGroup6Cv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper for the group-6 Cv member on each read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup6Cv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendFunctionGroup7Visible.
		/// </summary>
		public bool IsSusiSendFunctionGroup7Visible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Group 7 visibility is its Has… flag alone.
				return this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup7;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSendFunctionGroup7.
		/// </summary>
		public bool IsSusiSendFunctionGroup7
		{
			get
			{
				// Forced false while collapsed.
				if (!this.SendFunctionGroupsIsExpanded)
				{
					return false;
				}
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup7;
			}
			set
			{
				// Same three-part write gate.
				if (this.IsLoaded && this.SendFunctionGroupsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup7 = value;
				}
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSendFunctionGroup7Cv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSendFunctionGroup7Cv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper for the group-7 Cv member on each read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup7Cv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendFunctionGroup8Visible.
		/// </summary>
		public bool IsSusiSendFunctionGroup8Visible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Group 8 visibility is its Has… flag alone.
				return this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup8;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSendFunctionGroup8.
		/// </summary>
		public bool IsSusiSendFunctionGroup8
		{
			get
			{
				// Forced false while collapsed.
				if (!this.SendFunctionGroupsIsExpanded)
				{
					return false;
				}
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup8;
			}
			set
			{
				// Same three-part write gate.
				if (this.IsLoaded && this.SendFunctionGroupsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup8 = value;
				}
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSendFunctionGroup8Cv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSendFunctionGroup8Cv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper for the group-8 Cv member on each read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup8Cv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiSendFunctionGroup9Visible.
		/// </summary>
		public bool IsSusiSendFunctionGroup9Visible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Group 9 visibility is its Has… flag alone.
				return this.SusiProtocolInterface.HasSusiProtocolSendFunctionGroup9;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiSendFunctionGroup9.
		/// </summary>
		public bool IsSusiSendFunctionGroup9
		{
			get
			{
				// Forced false while collapsed.
				if (!this.SendFunctionGroupsIsExpanded)
				{
					return false;
				}
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup9;
			}
			set
			{
				// Same three-part write gate.
				if (this.IsLoaded && this.SendFunctionGroupsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup9 = value;
				}
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiSendFunctionGroup9Cv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiSendFunctionGroup9Cv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper for the group-9 Cv member on each read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiProtocolSendFunctionGroup9Cv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether SusiStateOptionsIsExpanded.
		/// </summary>
		public bool SusiStateOptionsIsExpanded
		{
			get
			{
				return this.susiStateOptionsIsExpanded;
			}
			set
			{
				// As with the function groups, this expander state is held only here; the field is
				// set first so the getters re-notified below see the new value.
				this.SetProperty(ref this.susiStateOptionsIsExpanded, value);
				// The four state flags read false while collapsed, so each one is re-notified
				// whenever the expander changes.
				this.OnPropertyChanged(nameof(this.IsSusiEvaluateStateWait));
				this.OnPropertyChanged(nameof(this.IsSusiEvaluateStateSlow));
				this.OnPropertyChanged(nameof(this.IsSusiEvaluateStateHold));
				this.OnPropertyChanged(nameof(this.IsSusiEvaluateStateStop));
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiStateOptionsVisible.
		/// </summary>
		public bool IsSusiStateOptionsVisible
		{
			get
			{
				// The state-options section shows when any of the four Has… flags is true, e.g.
				// only Stop supported gives true; without an interface it is false.
				return this.SusiProtocolInterface != null && (this.SusiProtocolInterface.HasSusiEvaluateStateWait || this.SusiProtocolInterface.HasSusiEvaluateStateSlow || this.SusiProtocolInterface.HasSusiEvaluateStateHold || this.SusiProtocolInterface.HasSusiEvaluateStateStop);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiEvaluateStateWaitVisible.
		/// </summary>
		public bool IsSusiEvaluateStateWaitVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Per-state visibility uses only the Has… flag and is independent of the expander.
				return this.SusiProtocolInterface.HasSusiEvaluateStateWait;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiEvaluateStateWait.
		/// </summary>
		public bool IsSusiEvaluateStateWait
		{
			get
			{
				// While collapsed, the wait flag reads false whatever the interface holds.
				if (!this.SusiStateOptionsIsExpanded)
				{
					return false;
				}
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiEvaluateStateWait;
			}
			set
			{
				// Writes need IsLoaded, an expanded section and an interface, so the forced false
				// seen while collapsed is never stored.
				if (this.IsLoaded && this.SusiStateOptionsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiEvaluateStateWait = value;
				}
				// Always notifies, so the view shows the getter's value after a dropped write.
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiEvaluateStateWaitCv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiEvaluateStateWaitCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper around the wait-state Cv member on each read, regardless of the
					// expander.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiEvaluateStateWaitCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiEvaluateStateSlowVisible.
		/// </summary>
		public bool IsSusiEvaluateStateSlowVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Slow-state visibility is its Has… flag alone.
				return this.SusiProtocolInterface.HasSusiEvaluateStateSlow;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiEvaluateStateSlow.
		/// </summary>
		public bool IsSusiEvaluateStateSlow
		{
			get
			{
				// Forced false while collapsed.
				if (!this.SusiStateOptionsIsExpanded)
				{
					return false;
				}
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiEvaluateStateSlow;
			}
			set
			{
				// Same three-part gate as the wait state.
				if (this.IsLoaded && this.SusiStateOptionsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiEvaluateStateSlow = value;
				}
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiEvaluateStateSlowCv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiEvaluateStateSlowCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper for the slow-state Cv member per read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiEvaluateStateSlowCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiEvaluateStateHoldVisible.
		/// </summary>
		public bool IsSusiEvaluateStateHoldVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Hold-state visibility is its Has… flag alone.
				return this.SusiProtocolInterface.HasSusiEvaluateStateHold;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiEvaluateStateHold.
		/// </summary>
		public bool IsSusiEvaluateStateHold
		{
			get
			{
				// Forced false while collapsed.
				if (!this.SusiStateOptionsIsExpanded)
				{
					return false;
				}
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiEvaluateStateHold;
			}
			set
			{
				// Same three-part gate.
				if (this.IsLoaded && this.SusiStateOptionsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiEvaluateStateHold = value;
				}
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiEvaluateStateHoldCv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiEvaluateStateHoldCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper for the hold-state Cv member per read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiEvaluateStateHoldCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiEvaluateStateStopVisible.
		/// </summary>
		public bool IsSusiEvaluateStateStopVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Stop-state visibility is its Has… flag alone.
				return this.SusiProtocolInterface.HasSusiEvaluateStateStop;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsSusiEvaluateStateStop.
		/// </summary>
		public bool IsSusiEvaluateStateStop
		{
			get
			{
				// Forced false while collapsed.
				if (!this.SusiStateOptionsIsExpanded)
				{
					return false;
				}
				return this.SusiProtocolInterface != null && this.SusiProtocolInterface.IsSusiEvaluateStateStop;
			}
			set
			{
				// Same three-part gate.
				if (this.IsLoaded && this.SusiStateOptionsIsExpanded && this.SusiProtocolInterface != null)
				{
					this.SusiProtocolInterface.IsSusiEvaluateStateStop = value;
				}
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the IsSusiEvaluateStateStopCv.
		/// </summary>
		public ConfigurationVariableViewModel IsSusiEvaluateStateStopCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper for the stop-state Cv member per read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.IsSusiEvaluateStateStopCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiStopFunctionImplementationVisible.
		/// </summary>
		public bool IsSusiStopFunctionImplementationVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// The stop-function-implementation row is visible only when the interface reports
				// HasSusiStopFunctionImplementation.
				return this.SusiProtocolInterface.HasSusiStopFunctionImplementation;
			}
		}

		/// <summary>
		/// Gets or sets the SusiStopFunctionImplementation.
		/// </summary>
		public string SusiStopFunctionImplementation
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// The interface stores an option key; the view gets its translation, looked up
					// under the "susiStateStopFunctionImplementation." prefix followed by that
					// key.
					return BrilaTor.Translation.Translation.GetTranslation("susiStateStopFunctionImplementation." + this.SusiProtocolInterface.SusiStopFunctionImplementation);
				}
				// Without an interface the displayed text is an empty string, which matches no
				// entry of the empty values array below.
				return string.Empty;
			}
			set
			{
				if (this.IsLoaded && this.SusiProtocolInterface != null)
				{
					// The setter receives translated text, so it maps it back by translating each
					// option key in turn and comparing.
					foreach (string susiStopFunctionImplementationOption in this.SusiProtocolInterface.SusiStopFunctionImplementationOptions)
					{
						// The comparison is an exact string match on the translated text; if two
						// options translate to the same text, the earlier option in the list is
						// the one chosen.
						if (BrilaTor.Translation.Translation.GetTranslation("susiStateStopFunctionImplementation." + susiStopFunctionImplementationOption).Equals(value))
						{
							// The key, not the translated text, is what gets stored in the
							// interface.
							this.SusiProtocolInterface.SusiStopFunctionImplementation = susiStopFunctionImplementationOption;
							// The loop stops at the first match; if nothing matches, the stored
							// key is left unchanged.
							break;
						}
					}
				}
				// Notifies in every case, so unmatched text is replaced in the view by the
				// translation of the key still stored.
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the SusiStopFunctionImplementationValues.
		/// </summary>
		public string[] SusiStopFunctionImplementationValues
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// The list is rebuilt on every read, so it reflects the current option list
					// and translations.
					System.Collections.Generic.List<string> susiStopFunctionImplementations = new();
					foreach (string susiStopFunctionImplementationOption in this.SusiProtocolInterface.SusiStopFunctionImplementationOptions)
					{
						// Each entry uses the same prefix as the getter and setter, so the
						// displayed value is one of these entries and the setter can find it
						// again.
						susiStopFunctionImplementations.Add(BrilaTor.Translation.Translation.GetTranslation("susiStateStopFunctionImplementation." + susiStopFunctionImplementationOption));
					}
					// Order matches SusiStopFunctionImplementationOptions, which keeps the list
					// position and the option key aligned.
					return susiStopFunctionImplementations.ToArray();
				}
				// An empty array rather than null is returned when there is no interface, so bound
				// lists simply show no items.
				return System.Array.Empty<string>();
			}
		}

		/// <summary>
		/// Gets the SusiStopFunctionImplementationCv.
		/// </summary>
		public ConfigurationVariableViewModel SusiStopFunctionImplementationCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper around the stop-implementation Cv member on each read.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.SusiStopFunctionImplementationCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether IsSusiStateReadIntervalVisible.
		/// </summary>
		public bool IsSusiStateReadIntervalVisible
		{
			get
			{
				if (this.SusiProtocolInterface == null)
				{
					return false;
				}
				// Read-interval visibility is the interface's HasSusiStateReadInterval.
				return this.SusiProtocolInterface.HasSusiStateReadInterval;
			}
		}

		/// <summary>
		/// Gets or sets the SusiStateReadInterval.
		/// </summary>
		public int SusiStateReadInterval
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					return this.SusiProtocolInterface.SusiStateReadInterval;
				}
				// Unlike the byte settings, the read interval falls back to 0, not 1, when there
				// is no interface.
				return 0;
			}
			set
			{
				// Same gate as every other setter: loaded and an interface present.
				if (this.IsLoaded && this.SusiProtocolInterface != null)
				{
					// The interval is narrowed to ushort, so 0..65535 survive unchanged; in an
					// unchecked context 70000 would wrap to 4464.
					this.SusiProtocolInterface.SusiStateReadInterval = (ushort)value;
				}
				// Notifies unconditionally, so a dropped write shows the stored interval again.
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the SusiStateReadIntervalOffset.
		/// </summary>
		public double SusiStateReadIntervalOffset
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// The offset passes through from the interface; 0.0 is used without one.
					return this.SusiProtocolInterface.SusiStateReadIntervalOffset;
				}
				return 0.0;
			}
		}

		/// <summary>
		/// Gets the SusiStateReadIntervalMultiplier.
		/// </summary>
		public double SusiStateReadIntervalMultiplier
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// The multiplier falls back to 1.0, the same fallback as the other
					// multipliers.
					return this.SusiProtocolInterface.SusiStateReadIntervalMultiplier;
				}
				return 1.0;
			}
		}

		/// <summary>
		/// Gets the SusiStateReadIntervalMaximum.
		/// </summary>
		public uint SusiStateReadIntervalMaximum
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// The maximum is a uint here, while the setter's ushort cast caps what can be
					// stored at 65535.
					return this.SusiProtocolInterface.SusiStateReadIntervalMaximum;
				}
				// Without an interface the maximum is 1 while the value reads 0.
				return 1;
			}
		}

		/// <summary>
		/// Gets the SusiStateReadIntervalCv.
		/// </summary>
		public ConfigurationVariableViewModel SusiStateReadIntervalCv
		{
			get
			{
				if (this.SusiProtocolInterface != null)
				{
					// New wrapper around the read-interval Cv member per read; with no interface
					// it is built with null instead.
					return new ConfigurationVariableViewModel(this.SusiProtocolInterface.SusiStateReadIntervalCv);
				}
				return new ConfigurationVariableViewModel(null);
			}
		}
	}
}
