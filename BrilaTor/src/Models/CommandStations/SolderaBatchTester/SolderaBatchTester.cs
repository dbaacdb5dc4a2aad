/*
 * Drives a USB-attached batch tester over a text protocol of ASCII hex frames and keeps one
 * instance per connection identifier in a static registry. Discovery runs on a background thread
 * and creates instances through GetInstance, which raises SolderaBatchTesterFound. Public
 * operations build a SolderaBatchTesterCommand and pass it through ExecuteCommand. Waiting
 * commands go through a queue with one command in flight at a time. Incoming frames reach
 * Connection_ReceiveData, which raises unsolicited relay and board events and hands matching
 * replies to the in-flight command. A watchdog timer started by Connect probes the device and
 * raises ConnectionLost when replies stop.
 */
using BrilaTor.Models.CommandStations.SolderaBatchTester.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading;
using Xamarin.Forms;

namespace BrilaTor.Models.CommandStations.SolderaBatchTester
{
  public class SolderaBatchTester : INotifyPropertyChanged, IDisposable
  {
    #region Static

    public static uint SolderaBatchTesterBaudrate { get; } = 9600;

    public static string SolderaBatchTesterSoftwareId { get; } = "95d52d58-7787-62c7-0ae3-328bb07d8a3e";

    public static string SolderaBatchTesterSerialVendorId = "2341"; // 16 bit vendor ID for SolderaBatchTester device
    public static string SolderaBatchTesterSerialDeviceId = "0058"; // - 16 bit product id for SolderaBatchTester device    

    /// <summary>
    /// Registry of live instances keyed by connection identifier; the constructor adds to it and
    /// Disconnect removes from it.
    /// </summary>
    static Dictionary<string, SolderaBatchTester> SolderaBatchTesters = new Dictionary<string, SolderaBatchTester>();

    /// <summary>
    /// Copies the registry values into a new array, so later adds or removes do not change what the
    /// caller holds.
    /// </summary>
    public static SolderaBatchTester[] AvailableSolderaBatchTesters()
    {
      List<SolderaBatchTester> solderaBatchTesters = new List<SolderaBatchTester>();

      foreach (string key in SolderaBatchTesters.Keys)
      {
        solderaBatchTesters.Add(SolderaBatchTesters[key]);
      }

      return solderaBatchTesters.ToArray();
    }


    public static void ClearAvailableSolderaBatchTesters()
    {
      // Disconnect removes the instance from the registry, which changes the collection under the
      // foreach; the exception is swallowed and the outer loop starts a fresh enumeration until
      // the registry is empty.
      while (SolderaBatchTesters.Count > 0)
      {
        try
        {
          foreach (string key in SolderaBatchTesters.Keys)
          {
            SolderaBatchTesters[key].Disconnect();
          }
        }
        catch (Exception e)
        {

        }
      }
    }

    /// <summary>
    /// Instances are keyed by connection identifier; a known identifier returns the existing
    /// instance without raising SolderaBatchTesterFound. Each new instance restarts a 30 s timer,
    /// so discovery stops 30 s after the last new board was found.
    /// </summary>
    public static SolderaBatchTester GetInstance(ISolderaBatchTesterConnection connection, DeviceInformation deviceInformation = null)
    {
      if (SolderaBatchTesters.ContainsKey(connection.Identifier))
      {
        return SolderaBatchTesters[connection.Identifier];
      }
      if (deviceInformation == null)
      {
        deviceInformation = new DeviceInformation("SOLDERA SolderaBatchTester", "FFFFFFFF", "0.1");
      }
      SolderaBatchTester solderaBatchTester = new SolderaBatchTester(connection, deviceInformation);
      OnSolderaBatchTesterFound(new SolderaBatchTesterFoundEventArgs(solderaBatchTester));

      if (stopDiscoverSolderaBatchTesterTimer != null)
      {
        stopDiscoverSolderaBatchTesterTimer.Dispose();
        stopDiscoverSolderaBatchTesterTimer = null;
      }
      // The callback disposes the timer on its first run, so despite the 30 s period it stops
      // discovery once; a newer board replaces the timer and pushes the stop back by another 30 s.
      stopDiscoverSolderaBatchTesterTimer = new Timer((stateInfo) => {
        DiscoverSolderaBatchTesterStop();
        stopDiscoverSolderaBatchTesterTimer.Dispose();
        stopDiscoverSolderaBatchTesterTimer = null;
      }, null, 30000, 30000);

      return solderaBatchTester;
    }

    static Timer stopDiscoverSolderaBatchTesterTimer = null;

    /// <summary>
    /// Discovery starts on its own thread so this call returns at once; the static Sleep handler
    /// stops it when the app is suspended.
    /// </summary>
    public static void DiscoverSolderaBatchTester()
    {
      ISolderaBatchTesterDiscover discover = DependencyService.Get<ISolderaBatchTesterDiscover>();
      if (discover != null)
      {
        new System.Threading.Thread(() => {
          discover.StartDiscovering();
        }).Start();
      }
      App.Sleep += App_Sleep_Static;
    }

    /// <summary>
    /// Also unhooks the static Sleep handler, so a later DiscoverSolderaBatchTester can subscribe
    /// it again.
    /// </summary>
    public static async void DiscoverSolderaBatchTesterStop()
    {
      ISolderaBatchTesterDiscover discover = DependencyService.Get<ISolderaBatchTesterDiscover>();
      if (discover != null)
      {
        await discover.StopDiscovering();
      }
      App.Sleep -= App_Sleep_Static;
    }

    static void App_Sleep_Static(object sender, System.EventArgs e)
    {
      try
      {
        DiscoverSolderaBatchTesterStop();
      }
      catch(Exception exc)
      {

      }
    }

    public static event EventHandler<SolderaBatchTesterFoundEventArgs> SolderaBatchTesterFound;

    /// <summary>
    /// The new tester is passed as sender as well as inside the event args.
    /// </summary>
    private static void OnSolderaBatchTesterFound(SolderaBatchTesterFoundEventArgs e)
    {
      EventHandler<SolderaBatchTesterFoundEventArgs> handler = SolderaBatchTesterFound;

      handler?.Invoke(e.SolderaBatchTester, e);
    }

    #endregion
    #region Construction

    /// <summary>
    /// Dictionary.Add throws when the identifier is already registered, so new boards should come
    /// through GetInstance, which returns the existing instance first. InitializeComponent needs
    /// Connection to be set before it runs.
    /// </summary>
    public SolderaBatchTester(ISolderaBatchTesterConnection connection, DeviceInformation deviceInformation = null)
    {
      Connection = connection;
      Device = deviceInformation;
      // The name comes from deviceInformation.Name; the extra "USB" argument has no placeholder in
      // the format string.
      Name = string.Format("{0}", deviceInformation.Name, "USB");
      InitializeComponent();
      SolderaBatchTesters.Add(connection.Identifier, this);
      // Every instance disconnects itself when the app goes to sleep.
      App.Sleep += (object sender, System.EventArgs e) => { Disconnect(); };
    }

    string name = string.Empty;
    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        SetProperty(ref name, value);
      }
    }

    public string Model { get; } = "SOLDERA Batch Tester";

    ISolderaBatchTesterConnection connection;
    public ISolderaBatchTesterConnection Connection
    {
      get
      {
        return connection;
      }
      private set
      {
        SetProperty(ref connection, value);
      }
    }

    bool isConnected;
    public bool IsConnected
    {
      get
      {
        return isConnected;
      }
      private set
      {
        SetProperty(ref isConnected, value);
      }
    }

    DeviceInformation device;
    public DeviceInformation Device
    {
      get
      {
        return device;
      }
      private set
      {
        SetProperty(ref device, value);
      }
    }

    Version firmware;
    public Version Firmware
    {
      get
      {
        return firmware;
      }
      private set
      {
        SetProperty(ref firmware, value);
      }
    }

    /// <summary>
    /// Checks if the value has changed before setting it and calling property changed. 
    /// Also has an action which can be run after the property changed.
    /// </summary>
    protected bool SetProperty<T>(ref T backingStore, T value, [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "", Action onChanged = null)
    {
      // Check if the value is the same and return false if so
      if (EqualityComparer<T>.Default.Equals(backingStore, value))
        return false;
      // The backing field and onChanged run at once, but PropertyChanged is posted to the UI
      // thread, so handlers run later and may see a newer value.
      backingStore = value;
      onChanged?.Invoke();
      Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
      {
        OnPropertyChanged(propertyName);
      });
      return true;
    }

    #endregion
    #region INotifyPropertyChanged Implementation

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the PropertyChanged event if needed.
    /// </summary>
    /// <param name="propertyName">(optional) The name of the property that changed.</param>
    protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
    {
      PropertyChangedEventHandler handler = PropertyChanged;

      handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion

    public void Dispose()
    {
      Dispose(true);
    }

    #region Protected Method

    /// <summary>
    /// Detaches exactly the three handlers that InitializeComponent attaches; it does not close the
    /// connection or remove the instance from the registry.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (Connection != null)
      {
        Connection.Connected -= Board_Connected;
        Connection.Disconnected -= Board_Disconnected;
        Connection.ReceiveData -= Connection_ReceiveData;
      }
    }

    /// <summary>
    /// Must run after Connection is assigned, because it subscribes to that object's events.
    /// </summary>
    protected void InitializeComponent()
    {
      Connection.Connected += Board_Connected;
      Connection.Disconnected += Board_Disconnected;
      Connection.ReceiveData += Connection_ReceiveData;
    }

    #endregion

    #region Private Method

    /// <summary>
    /// Waiting commands are queued and run one at a time. A command with waitForResponse false is
    /// sent at once, outside the queue. Its task completes right after the send, with an empty
    /// response array.
    /// </summary>
    public System.Threading.Tasks.Task<SolderaBatchTesterMessage[]> ExecuteCommand(eSolderaBatchTesterCommands cmd, byte[] parameter = null, bool waitForResponse = true)
    {
      SolderaBatchTesterCommand c = new SolderaBatchTesterCommand(cmd, parameter);
      c.WaitForResponse = waitForResponse;
      if (waitForResponse)
      {
        commands.Enqueue(c);

        ExecuteNextCommand();
      }
      else
      {
        c.Execute(this);
      }
      return c.Task;
    }

    /// <summary>
    /// FIFO of waiting commands; currentCommand is the one in flight and is null when the line is
    /// idle.
    /// </summary>
    Queue<SolderaBatchTesterCommand> commands = new Queue<SolderaBatchTesterCommand>();
    SolderaBatchTesterCommand currentCommand;
    /// <summary>
    /// Runs only when no command is in flight. The Completed handler clears currentCommand and
    /// starts the next queued command, so the queue drains one command after another without the
    /// caller looping.
    /// </summary>
    private async void ExecuteNextCommand()
    {
      if (currentCommand == null && commands.Count > 0)
      {
        try
        {
          currentCommand = commands.Dequeue();
          currentCommand.Completed += (object sender, System.EventArgs e) =>
          {
            currentCommand = null;
            if (commands.Count > 0)
            {
              ExecuteNextCommand();
            }
          };
          await currentCommand.Execute(this);
        }
        catch (Exception e)
        {

        }
      }
    }

    #endregion

    #region Events

    /// <summary>
    /// Any incoming data, even a frame that cannot be parsed, clears the watchdog flag and counts
    /// as a sign of life.
    /// </summary>
    private async void Connection_ReceiveData(object sender, SolderaBatchTesterReceiveDataEventArgs e)
    {
      watchdogChecker = null;
      if (e.Data.Length > 0)
      {
        try
        {
          SolderaBatchTesterMessage response = SolderaBatchTesterMessage.FromByteArray(e.Data);
          if (response != null)
          {
            switch (response.Command)
            {
              // Unsolicited event frames: the first parameter byte is the relay index and the
              // second its state.
              case eSolderaBatchTesterCommands.EventRelaisState:
                OnRelaisStateChanged(new SolderaBatchTesterRelaisStateChangedEventArgs(response.Parameter[0], response.Parameter[1]));
                break;
              case eSolderaBatchTesterCommands.EventBoardState:
                OnBoardIdentificationChanged(new SolderaBatchTesterBoardIdentificationChangedEventArgs(response.Parameter[0]));
                break;
            }
            try
            {
              // Replies are matched only by command code, so a reply with the same code as the
              // in-flight request is taken as its answer.
              if (currentCommand != null && currentCommand.Request.Command == response.Command)
              {
                currentCommand.ReceiveData(response);
              }
            }
            catch(Exception ex)
            {

            }
          }
        }
        catch (Exception ex)
        {

        }
      }
    }

    #endregion

    #region Command Station Operation

    /// <summary>
    /// Watchdog state: null means data arrived since the last tick, true means one quiet tick, and
    /// false means a probe was sent and nothing has come back.
    /// </summary>
    bool? watchdogChecker;
    Timer watchdog;

    /// <summary>
    /// Blocks the caller until the connection attempt and the firmware query finish. It returns at
    /// once when already connected. Connection failures are swallowed and leave IsConnected false.
    /// </summary>
    public void Connect()
    {
      BrilaTor.Helpers.AsyncHelpers.RunSync<bool>(async () =>
      {
        if (IsConnected)
        {
          return true;
        }
        bool ret = false;
        try
        {
          ret = await Connection.Connect();
          if (ret)
          {
            IsConnected = true;
            try
            {
              // Goes through the command queue; if it fails, Firmware stays null and the
              // connection is still kept.
              Firmware = await InternalGetFirmware();
            }
            catch (Exception)
            {
            }
            // Every 3 s, trace from the last data: first tick sets the flag to true, second tick
            // sends a non-waiting InternalGetState probe and sets false, third tick with still no
            // data raises ConnectionLost. Silence is detected after 6 to 9 s.
            watchdog = new Timer((stateInfo) =>
            {
              // When the app's running token is cancelled, the watchdog also tears the connection
              // down.
              if (App.AppRunning.IsCancellationRequested)
              {
                Disconnect();
              }
              if (watchdogChecker == null)
              {
                watchdogChecker = true;
              }
              else if (watchdogChecker == true)
              {
                ExecuteCommand(eSolderaBatchTesterCommands.InternalGetState, new byte[0], false);
                watchdogChecker = false;
              }
              else
              {
                watchdog.Dispose();
                OnConnectionLost(new System.EventArgs());
              }
            }, null, 3000, 3000);
          }
        }
        catch (Exception e)
        {
        }

        return ret;
      });
    }
    /// <summary>
    /// Each pass cancels the in-flight command and starts the next queued one, so the loop ends
    /// once the queue is drained. Then the watchdog is stopped, the instance leaves the registry,
    /// and the connection is closed synchronously.
    /// </summary>
    public void Disconnect()
    {
      while (commands.Count > 0 || currentCommand != null)
      {
        try
        {
          if (currentCommand != null)
          {
            currentCommand.Cancel();
            currentCommand = null;
            ExecuteNextCommand();
          }
        }
        catch (Exception e)
        {
          
        }
        System.Threading.Tasks.Task.Delay(100);
      }

      if (watchdog != null)
      {
        watchdog.Dispose();
        watchdog = null;
      }

      // The break follows the single match, so the registry is not enumerated again after the
      // Remove.
      foreach (string key in SolderaBatchTesters.Keys)
      {
        if (key.Equals(Connection.Identifier))
        {
          SolderaBatchTesters.Remove(key);
          break;
        }
      }

      BrilaTor.Helpers.AsyncHelpers.RunSync(async () =>
      {
        try
        {
          await Connection.Disconnect();
        }
        catch (Exception e)
        {

        }
        // Set even when Connection.Disconnect throws, so the flag shows disconnected either way.
        IsConnected = false;
      });
    }

    /// <summary>
    /// Raised by the connection itself. The Sleep hook added here is removed again in
    /// Board_Disconnected.
    /// </summary>
    private void Board_Connected(object sender, System.EventArgs e)
    {
      IsConnected = true;
      App.Sleep += App_Sleep;
    }

    private void Board_Disconnected(object sender, System.EventArgs e)
    {
      try
      {
        App.Sleep -= App_Sleep;
      }
      catch(Exception e1)
      {

      }
      IsConnected = false;
    }

    /// <summary>
    /// Closes only the transport; unlike Disconnect it leaves the instance in the registry and the
    /// command queue untouched.
    /// </summary>
    private void App_Sleep(object sender, System.EventArgs e)
    {
      Connection.Disconnect();
    }

    #endregion

    #region Event Handlers

    public event EventHandler<System.EventArgs> ConnectionLost;

    protected virtual void OnConnectionLost(System.EventArgs e)
    {
      EventHandler<System.EventArgs> handler = ConnectionLost;

      handler?.Invoke(this, e);
    }

    public event EventHandler<SolderaBatchTesterRelaisStateChangedEventArgs> RelaisStateChanged;

    protected virtual void OnRelaisStateChanged(SolderaBatchTesterRelaisStateChangedEventArgs e)
    {
      EventHandler<SolderaBatchTesterRelaisStateChangedEventArgs> handler = RelaisStateChanged;

      handler?.Invoke(this, e);
    }

    public event EventHandler<SolderaBatchTesterBoardIdentificationChangedEventArgs> BoardIdentificationChanged;

    protected virtual void OnBoardIdentificationChanged(SolderaBatchTesterBoardIdentificationChangedEventArgs e)
    {
      EventHandler<SolderaBatchTesterBoardIdentificationChangedEventArgs> handler = BoardIdentificationChanged;

      handler?.Invoke(this, e);
    }

    #endregion

    #region functions

    /// <summary>
    /// Only the lowest bit of the state is sent; for example, a state value 3 goes out as 1. The
    /// first NoError reply gives the relay index and its reported state. Otherwise the code of the
    /// last reply is thrown, or WrongResponse when there are no replies, as after a 10 s timeout.
    /// </summary>
    public async System.Threading.Tasks.Task<KeyValuePair<byte, eSolderaBatchTesterRelaisState>> RelaisStateSet(byte index, eSolderaBatchTesterRelaisState state)
    {
      byte[] p = { index, (byte)(((byte)state) & 1) };
      SolderaBatchTesterMessage[] response = await ExecuteCommand(eSolderaBatchTesterCommands.RelaisStateSet, p);

      if (response.Length > 0)
      {
        foreach (SolderaBatchTesterMessage message in response)
        {
          if (message.ResponseCode == eSolderaBatchTesterResponseCodes.NoError)
          {
            return new KeyValuePair<byte, eSolderaBatchTesterRelaisState>(message.Parameter[0], (eSolderaBatchTesterRelaisState)message.Parameter[1]);
          }
        }
        throw new SolderaBatchTesterException((eSolderaBatchTesterResponseCodes)response[response.Length-1].ResponseCode);
      }
      throw new SolderaBatchTesterException(eSolderaBatchTesterResponseCodes.WrongResponse);
    }

    /// <summary>
    /// Same reply handling as RelaisStateSet: the first NoError reply wins, otherwise the last
    /// reply's code or WrongResponse is thrown.
    /// </summary>
    public async System.Threading.Tasks.Task<KeyValuePair<byte, eSolderaBatchTesterRelaisState>> RelaisStateGet(byte index)
    {
      SolderaBatchTesterMessage[] response = await ExecuteCommand(eSolderaBatchTesterCommands.RelaisStateGet, new byte[] { index });
      if (response.Length > 0)
      {
        foreach (SolderaBatchTesterMessage message in response)
        {
          if (message.ResponseCode == eSolderaBatchTesterResponseCodes.NoError)
          {
            return new KeyValuePair<byte, eSolderaBatchTesterRelaisState>(message.Parameter[0], (eSolderaBatchTesterRelaisState)message.Parameter[1]);
          }
        }
        throw new SolderaBatchTesterException((eSolderaBatchTesterResponseCodes)response[response.Length - 1].ResponseCode);
      }
      throw new SolderaBatchTesterException(eSolderaBatchTesterResponseCodes.WrongResponse);
    }

    /// <summary>
    /// Unlike the relay calls, error replies are not reported by code; any result without a NoError
    /// reply ends in WrongResponse.
    /// </summary>
    public async System.Threading.Tasks.Task<eSolderaBatchTesterBoardIdentification> BoardIdentification()
    {
      SolderaBatchTesterMessage[] response = await ExecuteCommand(eSolderaBatchTesterCommands.BoardIdentification, new byte[0]);
      if (response.Length > 0)
      {
        foreach (SolderaBatchTesterMessage responseMessage in response)
        {
          if (responseMessage.ResponseCode == eSolderaBatchTesterResponseCodes.NoError)
          {
            return (eSolderaBatchTesterBoardIdentification)responseMessage.Parameter[0];
          }
        }
      }
      throw new SolderaBatchTesterException(eSolderaBatchTesterResponseCodes.WrongResponse);
    }

    /// <summary>
    /// The frame carries index, red, green and blue bytes in that order; true is returned on the
    /// first NoError reply.
    /// </summary>
    public async System.Threading.Tasks.Task<bool> BoardLedSet(byte index, byte r, byte g, byte b)
    {
      SolderaBatchTesterMessage[] response = await ExecuteCommand(eSolderaBatchTesterCommands.BoardLedSet, new byte[] { index, r, g, b });
      if (response.Length > 0)
      {
        foreach (SolderaBatchTesterMessage message in response)
        {
          if (message.ResponseCode == eSolderaBatchTesterResponseCodes.NoError)
          {
            return true;
          }
        }
      }
      throw new SolderaBatchTesterException(eSolderaBatchTesterResponseCodes.WrongResponse);
    }

    public async System.Threading.Tasks.Task<bool> BoardLedClear()
    {
      SolderaBatchTesterMessage[] response = await ExecuteCommand(eSolderaBatchTesterCommands.BoardLedClear, new byte[0]);
      if (response.Length > 0)
      {
        foreach (SolderaBatchTesterMessage message in response)
        {
          if (message.ResponseCode == eSolderaBatchTesterResponseCodes.NoError)
          {
            return true;
          }
        }
      }
      throw new SolderaBatchTesterException(eSolderaBatchTesterResponseCodes.WrongResponse);
    }

    /// <summary>
    /// All parameter bytes but the last are relay states, and the last is the board identification.
    /// For example, parameters [1,0,1,2] give states [1,0,1] and board 2. Failure throws the first
    /// reply's code, not the last.
    /// </summary>
    public async System.Threading.Tasks.Task<InternalGetStateResponse> InternalGetState()
    {
      SolderaBatchTesterMessage[] response = await ExecuteCommand(eSolderaBatchTesterCommands.InternalGetState, new byte[0]);
      if (response.Length > 0)
      {
        foreach (SolderaBatchTesterMessage message in response)
        {
          if (message.ResponseCode == eSolderaBatchTesterResponseCodes.NoError)
          {
            List<byte> states = new List<byte>();
            for (int i = 0; i < message.Parameter.Length-1; i++)
            {
              states.Add(message.Parameter[i]);
            }
            return new InternalGetStateResponse(states.ToArray(), message.Parameter[message.Parameter.Length - 1]);
          }
        }
        throw new SolderaBatchTesterException((eSolderaBatchTesterResponseCodes)response[0].ResponseCode);
      }
      throw new SolderaBatchTesterException(eSolderaBatchTesterResponseCodes.WrongResponse);
    }

    /// <summary>
    /// Only the first reply is examined. Its first two parameters become major and minor; for
    /// example, [1,4] gives version 1.4.0.0.
    /// </summary>
    public async System.Threading.Tasks.Task<Version> InternalGetFirmware()
    {
      SolderaBatchTesterMessage[] response = await ExecuteCommand(eSolderaBatchTesterCommands.InternalGetFirmware, new byte[0]);
      if (response.Length > 0)
      {
        if (response[0].ResponseCode == eSolderaBatchTesterResponseCodes.NoError)
        {
          return new Version(response[0].Parameter[0], response[0].Parameter[1],0,0);
        }
        throw new SolderaBatchTesterException((eSolderaBatchTesterResponseCodes)response[0].ResponseCode);
      }
      throw new SolderaBatchTesterException(eSolderaBatchTesterResponseCodes.WrongResponse);
    }

    /// <summary>
    /// Sent without waiting for a reply and outside the queue, since the device may not answer a
    /// reset.
    /// </summary>
    public async void InternalReset()
    {
      await ExecuteCommand(eSolderaBatchTesterCommands.InternalReset, new byte[0], false);
    }

    #endregion

    #region Data Types

    /// <summary>
    /// Frames are ASCII hex text: four characters of command code, two of count, then count byte
    /// pairs. In incoming frames the first pair is the response code.
    /// </summary>
    public class SolderaBatchTesterMessage
    {
      byte[] data;

      /// <summary>
      /// Trace "0012020005": command 0x0012, count 2, pairs 00 and 05, so the response code is 0x00
      /// and Parameter is [5]. Any parse error, including a count of zero, which leaves no
      /// response-code byte, makes this return null.
      /// </summary>
      public static SolderaBatchTesterMessage FromByteArray(byte[] data)
      {
        try
        {
          List<byte> bytes = new List<byte>();
          string value = Encoding.ASCII.GetString(data);
          SolderaBatchTesterMessage message = new SolderaBatchTesterMessage();
          message.Command = (eSolderaBatchTesterCommands)uint.Parse(value.Substring(0, 4), System.Globalization.NumberStyles.HexNumber);
          bytes.Add(byte.Parse(value.Substring(0, 2), System.Globalization.NumberStyles.HexNumber));
          bytes.Add(byte.Parse(value.Substring(2, 2), System.Globalization.NumberStyles.HexNumber));
          List<byte> p = new List<byte>();
          for (int i = 0; i < byte.Parse(value.Substring(4, 2), System.Globalization.NumberStyles.HexNumber); i++)
          {
            // Pair i starts at character 6 + 2i, so it is read only when the text has at least 8 +
            // 2i characters; otherwise 0 is added in its place.
            if (value.Length > (i * 2) + 7)
            {
              p.Add(byte.Parse(value.Substring((i * 2) + 6, 2), System.Globalization.NumberStyles.HexNumber));
            }
            else
            {
              p.Add(0);
            }
          }

          message.ResponseCode = (eSolderaBatchTesterResponseCodes)p[0];
          p.RemoveAt(0);
          message.Parameter = p.ToArray();
          message.data = data;
          // Incoming frames are logged with "<" and outgoing with ">", when bit value 4 of
          // App.LogLevel is set and a logger exists.
          if (((App.LogLevel & 4) > 0) && App.Logger != null)
          {
            App.Logger.Log("< " + message.ToString(),false);
          }
          return message;
        }
        catch (Exception e)
        {
          return null;
        }
      }

      private SolderaBatchTesterMessage() { }

      /// <summary>
      /// Builds the outgoing text: the command in four hex digits, the parameter count in two, then
      /// each parameter in two. For example, command 0x12 with {3,1} gives "0012020301". Outgoing
      /// frames have no response-code slot.
      /// </summary>
      public SolderaBatchTesterMessage(eSolderaBatchTesterCommands command, byte[] parameter = null)
      {
        Command = command;
        Parameter = parameter;

        string s = ((uint)command).ToString("X4") + ((byte)parameter.Length).ToString("X2");
        if (parameter == null)
        {
          s += "00";
        }
        else
        {
          foreach (byte p in parameter)
          {
            s += p.ToString("X2");
          }
        }
        data = Encoding.ASCII.GetBytes(s);

        if (((App.LogLevel & 4) > 0) && App.Logger != null)
        {
          App.Logger.Log("> " + ToString(),false);
        }
      }

      public eSolderaBatchTesterCommands Command { get; private set; }
      public byte[] Parameter { get; private set; }
      public byte[] Data
      {
        get
        {
          return data;
        }
      }

      public eSolderaBatchTesterResponseCodes? ResponseCode { get; private set; }


      /// <summary>
      /// Prints the frame in two-character groups between [STX] and [ETX]. For example,
      /// "0012020301" gives [STX][00][12][02][03][01][ETX]; an odd trailing character is left out.
      /// </summary>
      public override string ToString()
      {
        StringBuilder sb = new StringBuilder();
        sb.Append("[STX]");

        for (int i = 0; i < data.Length; i += 2)
        {
          if (data.Length >= i + 2)
          {
            sb.AppendFormat("[{0}]", Encoding.ASCII.GetString(data, i, 2));
          }
        }

        sb.Append("[ETX]");

        return sb.ToString();
      }
    }

    /// <summary>
    /// One request/response exchange. Task completes with every reply collected, possibly none,
    /// once the command finishes, whether by a final reply, a timeout or a cancel.
    /// </summary>
    public class SolderaBatchTesterCommand
    {
      private System.Threading.Tasks.TaskCompletionSource<SolderaBatchTesterMessage[]> taskCompletionSource;

      private CancellationTokenSource cancellationTokenSource;
      private CancellationTokenRegistration cancellationTokenRegistration;

      public byte RequiredPackages { get; set; }
      List<SolderaBatchTesterMessage> response = new List<SolderaBatchTesterMessage>();
      public bool WaitForResponse = true;
      public SolderaBatchTesterCommand(eSolderaBatchTesterCommands command, byte[] parameter = null)
      {
        Request = new SolderaBatchTesterMessage(command, parameter);
        taskCompletionSource = new System.Threading.Tasks.TaskCompletionSource<SolderaBatchTesterMessage[]>();
      }

      public SolderaBatchTesterMessage Request { get; private set; }

      public SolderaBatchTesterMessage[] Response
      {
        get
        {
          return response.ToArray();
        }
      }

      public System.Threading.Tasks.Task<SolderaBatchTesterMessage[]> Task
      {
        get
        {
          return taskCompletionSource.Task;
        }
      }

      #region Functions

      /// <summary>
      /// The cancellation source is created here, so Cancel called before Execute has no effect. A
      /// send exception completes the command, which releases the queue, and is then rethrown.
      /// Waiting blocks this thread for up to 10 s until ReceiveData or Cancel signals the token.
      /// </summary>
      public async System.Threading.Tasks.Task<bool> Execute(SolderaBatchTester programmer)
      {
        cancellationTokenSource = new CancellationTokenSource();

        bool sendSuccessfully = false;
        try
        {
          sendSuccessfully = await programmer.Connection.Send(Request.Data, true);
        }
        catch (Exception)
        {
          OnCompleted(new System.EventArgs());
          throw;
        }
        if (WaitForResponse)
        {
          try
          {
            WaitHandle.WaitAny(new WaitHandle[] { cancellationTokenSource.Token.WaitHandle }, new TimeSpan(0, 0, 10));
            OnCompleted(new System.EventArgs());
            return sendSuccessfully;
          }
          catch (Exception e)
          {
            OnCompleted(new System.EventArgs());
            return sendSuccessfully;
          }
        }
        else
        {
          OnCompleted(new System.EventArgs());
          return sendSuccessfully;
        }

      }

      /// <summary>
      /// Replies with WaitForData are kept and the wait goes on; the first other code is kept too
      /// and ends the wait. For example, WaitForData, WaitForData, NoError gives a three-message
      /// response.
      /// </summary>
      public void ReceiveData(SolderaBatchTesterMessage message)
      {
        response.Add(message);
        if (message.ResponseCode != eSolderaBatchTesterResponseCodes.WaitForData)
        {
          Cancel();
        }
      }

      /// <summary>
      /// Collects a reply without ending the wait, so the command then ends only on Cancel or the
      /// 10 s timeout.
      /// </summary>
      public void ReceiveDataAndWait(SolderaBatchTesterMessage message)
      {
        response.Add(message);
      }

      public void Cancel()
      {
        if (cancellationTokenSource != null)
        {
          cancellationTokenSource.Cancel();
        }
      }
      #endregion

      public event EventHandler<System.EventArgs> Completed;

      /// <summary>
      /// Completed runs first, so the queue moves on before the awaiting caller resumes. SetResult
      /// throws when the result is already set; that second completion is swallowed.
      /// </summary>
      protected virtual void OnCompleted(System.EventArgs e)
      {
        EventHandler<System.EventArgs> handler = Completed;

        handler?.Invoke(this, e);
        try
        {
          taskCompletionSource.SetResult(Response);
        }
        catch (Exception e1)
        {

        }
      }
    }

    /// <summary>
    /// Built from the two parameter bytes of an EventRelaisState frame; the state byte is cast to
    /// the enum unchecked.
    /// </summary>
    public class SolderaBatchTesterRelaisStateChangedEventArgs : System.EventArgs
    {
      public byte RelaisId { get; private set; }
      public eSolderaBatchTesterRelaisState State { get; private set; }
      public SolderaBatchTesterRelaisStateChangedEventArgs(byte relaisId, byte state)
      {
        RelaisId = relaisId;
        State = (eSolderaBatchTesterRelaisState)state;
      }
    }

    public class SolderaBatchTesterBoardIdentificationChangedEventArgs : System.EventArgs
    {
      public eSolderaBatchTesterBoardIdentification Board { get; private set; }
      public SolderaBatchTesterBoardIdentificationChangedEventArgs(byte board)
      {
        Board = (eSolderaBatchTesterBoardIdentification)board;
      }
    }

    /// <summary>
    /// Converts each raw relay byte to the state enum in order, keeping the device's relay order.
    /// </summary>
    public class InternalGetStateResponse
    {
      public eSolderaBatchTesterRelaisState[] RelaisStates { get; }
      public eSolderaBatchTesterBoardIdentification Board { get; }

      public InternalGetStateResponse(byte[] relaisStates, byte board)
      {
        List<eSolderaBatchTesterRelaisState> states = new List<eSolderaBatchTesterRelaisState>();
        foreach (byte relaisState in relaisStates)
        {
          states.Add((eSolderaBatchTesterRelaisState)relaisState);
        }
        RelaisStates = states.ToArray();
        Board = (eSolderaBatchTesterBoardIdentification)board;

      }
    }


    /// <summary>
    /// ResponseCode holds the device code, or WrongResponse when no usable reply came back; the
    /// parameterless constructor leaves it at the enum's default.
    /// </summary>
    public class SolderaBatchTesterException : Exception
    {
      public eSolderaBatchTesterResponseCodes ResponseCode { get; private set; }
      public SolderaBatchTesterException()
      {

      }
      public SolderaBatchTesterException(eSolderaBatchTesterResponseCodes responseCode)
      {
        ResponseCode = responseCode;
      }
    }

    /// <summary>
    /// Holds the name, serial and firmware version of a found board.
    /// </summary>
    public class DeviceInformation
    {
      public string Name { get; }
      public string Serial { get; }
      public Version Firmware { get; }

      public DeviceInformation(string name, string serial, string firmware)
      {
        Name = name;
        Serial = serial;
        // A firmware string that Version.Parse rejects leaves Firmware null rather than failing
        // construction; for example, "0.1" parses to version 0.1.
        try
        {
          Firmware = Version.Parse(firmware);
        }
        catch (Exception e)
        {
        }
      }
    }

    #endregion
  }
}
