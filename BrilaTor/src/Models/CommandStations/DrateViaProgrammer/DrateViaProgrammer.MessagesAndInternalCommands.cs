/*
 * Encodes and decodes the programmer's ASCII-hex frames and runs its internal device commands. A
 * DrateViaProgrammerCommand wraps one request message: Execute sends its bytes over
 * programmer.Connection and blocks until ReceiveData sees a final reply, Cancel is called, or ten
 * seconds pass, then completes Task with every reply collected. The Internal* methods go through
 * ExecuteCommand and unpack reply parameter bytes by fixed position. They cache results in fields
 * such as Configuration, railcomThreshold and availableExtensions and raise property changes. The
 * firmware update bypasses the message format and drives the bootloader with raw sends, a baud
 * rate switch and fixed delays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrilaTor.Enums;
using BrilaTor.Helpers;
using BrilaTor.Interfaces;
using BrilaTor.Models.Abstracts;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using Zeroconf;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer
{
	public partial class DrateViaProgrammer : iCommandStation
	{
		public static ushort DrateViaProgrammerNetworkPort { get; } = 55566;
		/// <summary>
		/// Where the network discover is sent: the address in the setting PSP_DISCOVER_ADDRESS (an
		/// environment variable, e.g. 127.0.0.1), else the broadcast address.
		/// </summary>
		public static System.Net.IPAddress DrateViaProgrammerDiscoverAddress { get; } = System.Net.IPAddress.TryParse(Environment.GetEnvironmentVariable("PSP_DISCOVER_ADDRESS"), out System.Net.IPAddress address) ? address : System.Net.IPAddress.Broadcast;
		public static uint DrateViaProgrammerBaudrate { get; } = 1000000;
		/// <summary>
		/// InternalUpdateFirmware switches Connection to this rate after the reset and clears the
		/// override by assigning null once the transfer is done.
		/// </summary>
		public static uint DrateViaProgrammerBootloaderBaudrate { get; } = 250000;

		/// <summary>
		/// A frame is text: four hex digits of command, two hex digits of byte count, then two hex
		/// digits per byte; in a reply the first counted byte is the response code.
		/// </summary>
		public class DrateViaProgrammerMessage
		{
			byte[] data;

			private DrateViaProgrammerMessage()
			{

			}

			/// <summary>
			/// Returns null instead of throwing on any malformed input, including short text,
			/// non-hex characters or a zero byte count.
			/// </summary>
			public static DrateViaProgrammerMessage FromByteArray(byte[] data)
			{
				try
				{
					List<byte> command = new List<byte>();
					string ascii = System.Text.Encoding.ASCII.GetString(data);

					DrateViaProgrammerMessage result = new DrateViaProgrammerMessage();
					result.Command = ((eDrateViaProgrammerCommands)uint.Parse(ascii.Substring(0, 4), System.Globalization.NumberStyles.HexNumber));
					command.Add(byte.Parse(ascii.Substring(0, 2), System.Globalization.NumberStyles.HexNumber));
					command.Add(byte.Parse(ascii.Substring(2, 2), System.Globalization.NumberStyles.HexNumber));

					List<byte> parameter = new List<byte>();
					// The count is read from characters 4–5, and a byte whose two digits are
					// missing is padded with 0. For example "0102020007" gives response code 0x00
					// and Parameter {0x07}, while "01020200" gives Parameter {0x00}.
					for (int i = 0; i < byte.Parse(ascii.Substring(4, 2), System.Globalization.NumberStyles.HexNumber); i++)
						if (ascii.Length > ((i * 2) + 7))
							parameter.Add(byte.Parse(ascii.Substring((i * 2) + 6, 2), System.Globalization.NumberStyles.HexNumber));
						else
							parameter.Add(0);

					// With a count of zero the list is empty, so this index throws and the catch
					// returns null.
					result.ResponseCode = (eDrateViaProgrammerResponseCodes)parameter[0];

					parameter.RemoveAt(0);
					result.Parameter = parameter.ToArray();
					result.data = data;

					// Bit value 4 of App.LogLevel turns on frame logging: '<' marks received
					// frames and '>' marks sent ones.
					if (((App.LogLevel & 4u) > 0) && (App.Logger != null))
						App.Logger.Log($"< {result.ToString()}");

					return result;
				}
				catch (Exception)
				{
					return null;
				}
			}

			/// <summary>
			/// Builds the outgoing text with no response-code byte. For example, command 0x0102
			/// with {0x07, 0xFF} gives "01020207FF". The count is cast to byte, so above 255 bytes
			/// it wraps while every byte is still appended.
			/// </summary>
			public DrateViaProgrammerMessage(eDrateViaProgrammerCommands command, byte[] parameter = null)
			{
				Command = command;
				Parameter = parameter;

				// The length is added only when a parameter is given; a null parameter takes the
				// "00" branch below, and an empty array also gives length "00".
				string ascii = ((uint)command).ToString("X4") + (parameter == null ? "" : ((byte)parameter.Length).ToString("X2"));
				if (parameter == null)
					ascii += "00";
				else
					foreach (byte p in parameter)
						ascii += p.ToString("X2");

				data = System.Text.Encoding.ASCII.GetBytes(ascii);

				if (((App.LogLevel & 4u) > 0) && (App.Logger != null))
					App.Logger.Log($"> {ToString()}");
			}

			public eDrateViaProgrammerCommands Command { get; private set; }
			public byte[] Parameter { get; private set; }
			public byte[] Data { get { return data; } }

			public eDrateViaProgrammerResponseCodes? ResponseCode { get; private set; }

			/// <summary>
			/// Renders Data as two-character groups between [STX] and [ETX] for the log; the
			/// markers appear only in this text, not in Data.
			/// </summary>
			public override string ToString()
			{
				System.Text.StringBuilder result = new System.Text.StringBuilder();

				result.Append("[STX]");

				// A trailing odd character is left out of the log text.
				for (int i = 0; i < data.Length; i += 2)
					if ((data.Length) >= (i + 2))
						result.AppendFormat("[{0}]", System.Text.Encoding.ASCII.GetString(data, i, 2));

				result.Append("[ETX]");

				return result.ToString();
			}
		}

		/// <summary>
		/// One request/response exchange. Replies arrive through ReceiveData or ReceiveDataAndWait,
		/// and callers await Task, which yields the collected replies, or an empty array when
		/// nothing arrived.
		/// </summary>
		public class DrateViaProgrammerCommand
		{
			System.Threading.Tasks.TaskCompletionSource<DrateViaProgrammerMessage[]> taskCompletionSource;
			System.Threading.CancellationTokenSource cancellationTokenSource;
			System.Threading.CancellationTokenRegistration cancellationTokenRegistration;

			/// <summary>
			/// Set only from a NoError DccGetLocomotives reply, from its first parameter byte.
			/// </summary>
			public byte RequiredPackages { get; set; }
			private List<DrateViaProgrammerMessage> response = new List<DrateViaProgrammerMessage>();

			/// <summary>
			/// When false, Execute completes right after the send without waiting for replies.
			/// </summary>
			public bool WaitForResponse = true;

			public DrateViaProgrammerCommand(eDrateViaProgrammerCommands command, byte[] parameter = null)
			{
				Request = new DrateViaProgrammerMessage(command, parameter);

				taskCompletionSource = new System.Threading.Tasks.TaskCompletionSource<DrateViaProgrammerMessage[]>();
			}

			public DrateViaProgrammerMessage Request { get; private set; }
			public DrateViaProgrammerMessage[] Response { get { return response.ToArray(); } }

			public System.Threading.Tasks.Task<DrateViaProgrammerMessage[]> Task { get { return taskCompletionSource.Task; } }

			/// <summary>
			/// Returns the send result, not whether a reply came. Every path ends in OnCompleted,
			/// so Task always completes and the caller is never left waiting.
			/// </summary>
			public async System.Threading.Tasks.Task<bool> Execute(DrateViaProgrammer programmer)
			{
				// A new source is created on each call, so a Cancel made before Execute has no
				// effect on this wait.
				cancellationTokenSource = new System.Threading.CancellationTokenSource();
				bool result = false;

				if (!programmer.IsConnected)
				{
					OnCompleted(new System.EventArgs());

					return result;
				}

				// A failed send also completes the command, so the queue goes on and the caller gets
				// an empty response.
				try
				{
					result = await programmer.Connection.Send(Request.Data, true);
				}
				catch (Exception)
				{
					OnCompleted(new System.EventArgs());

					return result;
				}

				if (WaitForResponse)
				{
					try
					{
						// Blocks the calling thread until ReceiveData or Cancel cancels the token,
						// or the ten-second timeout fires.
						cancellationTokenSource.CancelAfter(new TimeSpan(0, 0, 10));
						System.Threading.WaitHandle.WaitAny(new[] { cancellationTokenSource.Token.WaitHandle });

						OnCompleted(new System.EventArgs());

						return result;
					}
					catch (Exception)
					{
						OnCompleted(new System.EventArgs());

						return result;
					}
				}
				else
				{
					OnCompleted(new System.EventArgs());

					return result;
				}
			}

			/// <summary>
			/// Decides whether a reply ends the wait. Any code other than WaitForData ends it, with
			/// the two command-specific exceptions below.
			/// </summary>
			public void ReceiveData(DrateViaProgrammerMessage message)
			{
				response.Add(message);

				// Each NoError DccGetLocomotives reply overwrites RequiredPackages; only a count
				// of zero ends the wait here, otherwise the wait runs on for more replies or the
				// timeout.
				if (Request.Command == eDrateViaProgrammerCommands.DccGetLocomotives)
					if (message.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
					{
						RequiredPackages = message.Parameter[0];

						if (RequiredPackages == 0)
							Cancel();

						return;
					}

				// A NoError verify reply with no data is dropped from the response and does not
				// end the wait.
				if (Request.Command == eDrateViaProgrammerCommands.SusiConfigurationVariableVerify)
					if (message.ResponseCode == eDrateViaProgrammerResponseCodes.NoError && message.Parameter.Length == 0)
					{
						response.Remove(message);

						return;
					}

				if (message.ResponseCode != eDrateViaProgrammerResponseCodes.WaitForData)
					Cancel();
			}

			/// <summary>
			/// Stores a reply without ever ending the wait.
			/// </summary>
			public void ReceiveDataAndWait(DrateViaProgrammerMessage message)
			{
				response.Add(message);
			}

			public void Cancel()
			{
				if (cancellationTokenSource != null)
					cancellationTokenSource.Cancel();
			}

			public event EventHandler<System.EventArgs> Completed;
			/// <summary>
			/// Completed handlers run before Task completes. A second completion makes SetResult
			/// throw, and that exception is swallowed, so the first result stands.
			/// </summary>
			protected virtual void OnCompleted(System.EventArgs e)
			{
				EventHandler<System.EventArgs> handler = Completed;
				if (handler != null)
					handler(this, e);

				try
				{
					taskCompletionSource.SetResult(Response);
				}
				catch (Exception)
				{

				}
			}
		}

		public static string DrateViaProgrammerSoftwareId { get; } = "95d52d58-7787-62c7-0ae3-328bb07d8a3d";

		public static string DrateViaProgrammerSerialVendorId = "0403";
		public static string DrateViaProgrammerSerialDeviceId = "6015";


		static IDrateViaProgrammerDiscover usbDiscover = null;

		/// <summary>
		/// Reply layout, big-endian pairs: byte 0 power mode, 2 SUSI device, 3–4 max I2C, 5–6 max
		/// power, 7–8 current, 9–10 voltage, 11 a flag equal to 1, 12 auto-send bits, 13 WiFi
		/// state, 14 extensions mask. Byte 1 is not read.
		/// </summary>
		public async Task<InternalGetConfigurationResponse> InternalGetConfiguration()
		{
			DrateViaProgrammerMessage[] response = await ExecuteCommand(eDrateViaProgrammerCommands.InternalGetConfiguration, new byte[0]);
			if (response.Length > 0)
				if (response[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
				{
					byte powerMode = response[0].Parameter[0];

					eDrateViaProgrammerSusiPowerDevice susi = (eDrateViaProgrammerSusiPowerDevice)response[0].Parameter[2];

					// For example, bytes 0x01 and 0x2C give 0x012C = 300.
					ushort maxI2C = (ushort)(response[0].Parameter[3] << 8);
					maxI2C += response[0].Parameter[4];

					ushort maxPower = (ushort)(response[0].Parameter[5] << 8);
					maxPower += response[0].Parameter[6];

					ushort current = (ushort)(response[0].Parameter[7] << 8);
					current += response[0].Parameter[8];

					ushort voltage = (ushort)(response[0].Parameter[9] << 8);
					voltage += response[0].Parameter[10];

					// Bit 0x01 is voltage auto-send, 0x10 tester, 0x20 SUSI tester and 0x40
					// RailCom tester; the first three are also stored in fields.
					isAutoSendVoltage = (response[0].Parameter[12] & 0x01) > 0;
					isAutoSendTester = (response[0].Parameter[12] & 0x10) > 0;
					bool isAutoSendTesterSusi = (response[0].Parameter[12] & 0x20) > 0;
					bool isAutoSendTesterRailcom = (response[0].Parameter[12] & 0x40) > 0;
					this.isAutoSendTesterSusi = isAutoSendTesterSusi;

					WiFiState = response[0].Parameter[13];

					InternalGetConfigurationResponse result = new InternalGetConfigurationResponse((eDrateViaProgrammerPowerMode)powerMode, susi, maxPower, maxI2C, voltage, current, response[0].Parameter[11] == 1, isAutoSendVoltage, isAutoSendTester, isAutoSendTesterSusi, isAutoSendTesterRailcom);
					Configuration = result;

					// An extension is listed when any of its bits is set in byte 14, so an enum
					// value of 0 never appears.
					availableExtensions.Clear();
					foreach (eDrateViaProgrammerExtensions i in Enum.GetValues(typeof(eDrateViaProgrammerExtensions)))
						if((response[0].Parameter[14] & (byte)i) > 0)
							availableExtensions.Add(i);
					OnPropertyChanged(nameof(AvailableExtensions));

					return result;
				}
				else
					throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)response[0].ResponseCode);

			// Reached only when no reply arrived; an error reply throws above with its own code.
			throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.Unknown);
		}

		/// <summary>
		/// True if any reply reports NoError, false otherwise, including when there are no replies.
		/// </summary>
		public async Task<bool> InternalSetPowerMode(eDrateViaProgrammerPowerMode mode, byte options = 0x00)
		{
			foreach (DrateViaProgrammerMessage response in await ExecuteCommand(eDrateViaProgrammerCommands.InternalSetPowerMode, new byte[] { (byte)mode, options }))
				if (response.ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
					return true;

			return false;
		}

		/// <summary>
		/// Returns Key as voltage from bytes 0–1 and Value as current from bytes 2–3, each
		/// big-endian.
		/// </summary>
		public async Task<KeyValuePair<ushort, ushort>> InternalGetVA()
		{
			DrateViaProgrammerMessage[] response = await ExecuteCommand(eDrateViaProgrammerCommands.InternalGetVA, new byte[0]);
			if (response.Length > 0)
				if (response[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
				{
					ushort voltage = (ushort)(response[0].Parameter[0] << 8);
					voltage += response[0].Parameter[1];

					ushort current = (ushort)(response[0].Parameter[2] << 8);
					current += response[0].Parameter[3];

					return new KeyValuePair<ushort, ushort>(voltage, current);
				}
				else
					throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)response[0].ResponseCode);

			throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.Unknown);
		}

		/// <summary>
		/// Returns the LED and state as the device reports them back, which may differ from what
		/// was asked.
		/// </summary>
		public async Task<KeyValuePair<eDrateViaProgrammerLed, eDrateViaProgrammerLedState>> InternalSetLedState(eDrateViaProgrammerLed led, eDrateViaProgrammerLedState state)
		{
			DrateViaProgrammerMessage[] response = await ExecuteCommand(eDrateViaProgrammerCommands.InternalSetLedState, new byte[] { (byte)led, (byte)state });
			if (response.Length > 0)
				if (response[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
					return new KeyValuePair<eDrateViaProgrammerLed, eDrateViaProgrammerLedState>((eDrateViaProgrammerLed)response[0].Parameter[0], (eDrateViaProgrammerLedState)response[0].Parameter[1]);
				else
					throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)response[0].ResponseCode);

			throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.Unknown);
		}

		public async Task<KeyValuePair<eDrateViaProgrammerLed, eDrateViaProgrammerLedState>> InternalSetLedState(eDrateViaProgrammerButton button, eDrateViaProgrammerLedState state)
		{
			// Button LEDs are addressed by adding 0x05 to the button value, so a button of value 1
			// targets LED id 6.
			DrateViaProgrammerMessage[] response = await ExecuteCommand(eDrateViaProgrammerCommands.InternalSetLedState, new byte[] { (byte)((byte)button + 0x05), (byte)state });
			if (response.Length > 0)
				if (response[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
					return new KeyValuePair<eDrateViaProgrammerLed, eDrateViaProgrammerLedState>((eDrateViaProgrammerLed)response[0].Parameter[0], (eDrateViaProgrammerLedState)response[0].Parameter[1]);
				else
					throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)response[0].ResponseCode);

			throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.Unknown);
		}

		public async Task<bool> InternalSimulateButton(eDrateViaProgrammerButton button, bool isPressed)
		{
			DrateViaProgrammerMessage[] response = await ExecuteCommand(eDrateViaProgrammerCommands.InternalSimulateButton, new byte[] { (byte)button, (byte)(isPressed ? 0x01 : 0x00) });
			if (response.Length > 0)
				if (response[0].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
					return true;
				else
					throw new DrateViaProgrammerException((eDrateViaProgrammerResponseCodes)response[0].ResponseCode);

			throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.Unknown);
		}

		/// <summary>
		/// Returns true whatever the replies say; ExecuteCommand receives false as its third
		/// argument.
		/// </summary>
		public async Task<bool> InternalSequence(eDrateViaProgrammerSequence sequence)
		{
			DrateViaProgrammerMessage[] response = await ExecuteCommand(eDrateViaProgrammerCommands.InternalSequence, new byte[] { (byte)sequence }, false);

			return true;
		}

		/// <summary>
		/// Returns true whatever the replies say, as InternalSequence does.
		/// </summary>
		public async Task<bool> InternalSetSusiDevice(eDrateViaProgrammerSusiPowerDevice device)
		{
			DrateViaProgrammerMessage[] response = await ExecuteCommand(eDrateViaProgrammerCommands.InternalSetSusiSource, new byte[] { (byte)device }, false);

			return true;
		}

		/// <summary>
		/// Uses the first NoError reply. The id is bytes 2–5 as eight hex digits, the build time is
		/// year 2000 plus byte 6, then month, day, hour and minute from bytes 7–10, and the version
		/// is byte 0 as major and byte 1 as minor. An out-of-range date byte makes the DateTime
		/// constructor throw.
		/// </summary>
		public async Task<InternalGetFirmwareResponse> InternalGetFirmware()
		{
			DrateViaProgrammerMessage[] response = await ExecuteCommand(eDrateViaProgrammerCommands.InternalGetFirmware, new byte[0]);

			for (int i = 0; i < response.Length; i++)
				if (response[i].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
					return new InternalGetFirmwareResponse(response[i].Parameter[2].ToString("X2") + response[i].Parameter[3].ToString("X2") + response[i].Parameter[4].ToString("X2") + response[i].Parameter[5].ToString("X2"),
															new DateTime(2000 + response[i].Parameter[6], response[i].Parameter[7], response[i].Parameter[8], response[i].Parameter[9], response[i].Parameter[10], 0),
															new Version(response[i].Parameter[0], response[i].Parameter[1], 0, 0));

			// With no NoError reply, returns a zero id, zero version and a fixed date instead of
			// throwing.
			return new InternalGetFirmwareResponse("00000000", new DateTime(1970, 01, 01, 12, 00, 00), new Version(0, 0, 0, 0));
		}

		/// <summary>
		/// Works only on a connection that is not a DrateViaProgrammerNetworkListener and returns
		/// false otherwise. The steps are reset, switch to the bootloader rate, erase, send the
		/// image, finish, then restore the rate and reconnect. Progress moves from 0 to 4.
		/// </summary>
		public async Task<bool> InternalUpdateFirmware(byte[] data, BrilaTor.Interfaces.IProgressState state = null)
		{
			if (!(Connection is DrateViaProgrammerNetworkListener))
			{
				if (state != null)
				{
					state.Current = 0;
					state.Total = 4;
					state.Message = Translation.Translation.GetTranslation("process.preparing");
					state.OnStart(this, new System.EventArgs());
				}

				// Stop watchdog
				if (watchdog != null)
					watchdog.Dispose();

				await ExecuteCommand(eDrateViaProgrammerCommands.InternalReset, new byte[0], false);

				await System.Threading.Tasks.Task.Run(async () =>
				{
					await System.Threading.Tasks.Task.Delay(500);
				});

				Connection.Baudrate = DrateViaProgrammerBootloaderBaudrate;

				await System.Threading.Tasks.Task.Run(async () =>
				{
					await System.Threading.Tasks.Task.Delay(500);
				});

				if (state != null)
				{
					state.Current = 1;
					state.Message = Translation.Translation.GetTranslation("process.erase");
				}

				// The two-byte command for the erase step, followed by a five-second wait before
				// the image is sent.
				await Connection.Send(new byte[] { 0x3E, 0x65 }, false);

				await System.Threading.Tasks.Task.Run(async () =>
				{
					await System.Threading.Tasks.Task.Delay(5000);
				});

				if (state != null)
				{
					state.Current = 2;
					state.Message = Translation.Translation.GetTranslation("process.transfering");
				}

				// The image is sent as raw bytes, not wrapped in a message frame, and the send
				// result is not checked.
				await Connection.Send(data, false);

				await System.Threading.Tasks.Task.Run(async () =>
				{
					await System.Threading.Tasks.Task.Delay(1000);
				});

				if (state != null)
				{
					state.Current = 3;
					state.Message = Translation.Translation.GetTranslation("process.finishing");
				}

				// The two-byte command for the finishing step.
				await Connection.Send(new byte[] { 0x3E, 0x61 }, false);

				if (state != null)
				{
					state.Current = 4;
					state.OnFinish(this, new System.EventArgs());
				}

				Connection.Baudrate = null;

				Connect();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Sends InternalReset and waits for its reply; being async void, the caller cannot await
		/// it or see its failures.
		/// </summary>
		public async void InternalFactoryReset()
		{
			await ExecuteCommand(eDrateViaProgrammerCommands.InternalReset, new byte[0]);
		}

		public byte RailcomThreshold
		{
			get
			{
				// The first read queries the device synchronously, and any failure is ignored.
				if (!railcomThreshold.HasValue)
					try
					{
						AsyncHelpers.RunSync(async () => { return await InternalGetRailcomThreshold(); });
					}
					catch (Exception)
					{

					}

				// Falls back to 128 while the device value is still unknown.
				return railcomThreshold ?? 128;
			}
			set
			{
				// The call is not awaited, so the cached value and its change notification update
				// only when the reply arrives.
				InternalSetRailcomThreshold(value);
			}
		}

		/// <summary>
		/// Sending the set command with no parameter bytes reads the current threshold; the first
		/// NoError reply is cached and returned, otherwise 128.
		/// </summary>
		public async Task<byte> InternalGetRailcomThreshold()
		{
			DrateViaProgrammerMessage[] response = await ExecuteCommand(eDrateViaProgrammerCommands.InternalSetRailcomThreshold, new byte[0]);
			for (int i = 0; i < response.Length; i++)
				if (response[i].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
				{
					railcomThreshold = response[i].Parameter[0];
					OnPropertyChanged("RailcomThreshold");

					return response[i].Parameter[0];
				}

			return 128;
		}

		class ExecuteCvTimerStateInfo
		{
			public bool ExecutingCv { get; set; } = false;
		}

		/// <summary>
		/// A reply value of 0 is returned and notified but leaves the cached threshold unchanged.
		/// Throws with Unknown when no NoError reply arrives.
		/// </summary>
		public async Task<byte> InternalSetRailcomThreshold(byte value)
		{
			DrateViaProgrammerMessage[] response = await ExecuteCommand(eDrateViaProgrammerCommands.InternalSetRailcomThreshold, new byte[] { value });
			for (int i = 0; i < response.Length; i++)
				if (response[i].ResponseCode == eDrateViaProgrammerResponseCodes.NoError)
				{
					if(response[i].Parameter[0] > 0)
						railcomThreshold = response[i].Parameter[0];

					OnPropertyChanged("RailcomThreshold");

					return response[i].Parameter[0];
				}

			throw new DrateViaProgrammerException(eDrateViaProgrammerResponseCodes.Unknown);
		}
		
		/// <summary>
		/// Filled by InternalGetConfiguration; each read returns a fresh copy.
		/// </summary>
		public eDrateViaProgrammerExtensions[] AvailableExtensions
		{
			get { return availableExtensions.ToArray(); }
		}

		public override bool IsPowerModeSimultaneouslySupported => false;
		/// <summary>
		/// Builds a new array of the five supported modes on every read.
		/// </summary>
		public override eCommandStationPowerMode[] SupportedPowerModes => new eCommandStationPowerMode[] { eCommandStationPowerMode.TrackAnalog, eCommandStationPowerMode.TrackDigitalMain, eCommandStationPowerMode.TrackDigitalProg, eCommandStationPowerMode.SusiMain, eCommandStationPowerMode.SusiSecondary };
	}
}
