/*
 * Holds the decoder-write helpers and the bindable decoder-detail properties of the
 * write-to-decoder view model. Each static helper builds a ProgressStateInfo whose Message and
 * CurrentProgress changes are copied onto the supplied ShowHudEventArgs, and whose Error event
 * turns on AutoHide and ShowRetry, so programmer progress shows in the HUD. The 4_1 helpers pick a
 * CV block type from decoderModel.Class and either stamp a serial and production time into the
 * repair-info bytes, or merge project CVs into page buffers and write them as one default block
 * before setting CV-59 and the address in programming mode. A second 4_1 variant writes each CV
 * through POM instead, and the XP5_1 helper merges onto a template model and writes an encoded
 * block with retries. The properties raise change notifications for the derived flags that read
 * them.
 */
using Newtonsoft.Json;
using BrilaTor.EventArgs;
using BrilaTor.Helpers;
using BrilaTor.Models;
using BrilaTor.Models.CommandStations.DrateViaProgrammer;
using BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums;
using BrilaTor.Models.DataStore;
using BrilaTor.Translation;
using PriteDor.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;

namespace PriteDor.ViewModels.CommandStation
{
  public partial class WriteProjectToDecoderViewModel : BaseViewModel
  {
    /// <summary>
    /// Visible power-pack flag: true only when the stored flag is set, nothing is busy, the view is
    /// loaded and decoder details are present. The IsBusy and HasDecoderDetails setters raise its
    /// change notification because this getter reads them.
    /// </summary>
    public bool HasPowerPackConnected
    {
      get => hasPowerPackConnected && !IsBusy && IsLoaded && HasDecoderDetails;
      set => SetProperty(ref hasPowerPackConnected, value);
    }

    /// <summary>
    /// Plain backing for the raw connection state; unlike HasPowerPackConnected it is not gated by
    /// busy, loaded or detail state.
    /// </summary>
    public bool IsPowerPackConnected
    {
      get => isPowerPackConnected;
      set => SetProperty(ref isPowerPackConnected, value);
    }

    /// <summary>
    /// Generates a random serial and the current production time, writes them into bytes 264–271 of
    /// the active rail CV block and mirrors them into the default block. Returns (serial,
    /// productionDate) when the writes report success; for an unknown class, a null read or a
    /// failed write it returns the fixed fallback pair instead.
    /// </summary>
    private static async Task<KeyValuePair<uint, uint>> UpdateDecoder4_1RepairInfoBlock(DrateViaProgrammer commandStation, DecoderModel decoderModel, ShowHudEventArgs hudEventArgs)
    {
      var progressState = new BrilaTor.Models.ProgressStateInfo()
      {
        Message = Translation.GetTranslation("progress.initialize")
      };

      // Forwards progress text and percentage to the HUD; changes to any other property are
      // ignored.
      progressState.PropertyChanged += (s, e) =>
      {
        if (e.PropertyName == "Message")
        {
          hudEventArgs.Message = progressState.Message;
        }
        else if (e.PropertyName == "CurrentProgress")
        {
          hudEventArgs.CurrentProgress = progressState.CurrentProgress;
        }
      };
      // A reported error lets the HUD hide itself and offer a retry; the method's own return value
      // still decides success.
      progressState.Error += (sender, args) =>
      {
        hudEventArgs.AutoHide = true;
        hudEventArgs.ShowRetry = true;
      };

      // Maps the decoder class string to the block type used for both the active and the default
      // block reads and writes below.
      eDrateViaProgrammerUpdateRailCvBlockType blockType;
      switch (decoderModel.Class)
      {
        case "IntelliDrive2":
        case "IntelliDrive2large":
          blockType = eDrateViaProgrammerUpdateRailCvBlockType.v1SmallCars;
          break;
        case "IntelliDrive2LowVoltage":
        case "IntelliDrive2largeLowVoltage":
          blockType = eDrateViaProgrammerUpdateRailCvBlockType.v1LargeCarsLowVoltage;
          break;
        case "IntelliDrive2small":
          blockType = eDrateViaProgrammerUpdateRailCvBlockType.v1SmallCarsLowVoltage;
          break;
        case "IntelliDrive2smallLowVoltage":
        case "IntelliDrive2FD":
          blockType = eDrateViaProgrammerUpdateRailCvBlockType.v1SmallCarsLowVoltageCancelKeepAlive;
          break;
        // Unrecognised classes never touch the programmer and get the fallback pair.
        default:
          return new KeyValuePair<uint, uint>(0x560B0101, 0x08060D05);
      }

      var activeCvBlock = await commandStation.UpdateRailCvBlockRead(blockType, progressState);
      if (activeCvBlock == null)
      {
        return new KeyValuePair<uint, uint>(0x560B0101, 0x08060D05);
      }

      // Generate random serial
      var rnd = new Random();
      // Bytes 264 and 265 fall in 1–254 because Next's upper bound is exclusive, byte 266 falls in
      // 224–238, and byte 267 is fixed at 0x55.
      activeCvBlock[264] = (byte)rnd.Next(1, 255);
      activeCvBlock[265] = (byte)rnd.Next(1, 255);
      activeCvBlock[266] = (byte)rnd.Next(224, 239);
      activeCvBlock[267] = 0x55;

      // Assembles the serial little-endian from bytes 264–267: with 0x10, 0x20, 0xE0 and 0x55 it
      // becomes 0x55E02010.
      uint serial = 0;
      serial += ((uint)activeCvBlock[267]) << 24;
      serial += ((uint)activeCvBlock[266]) << 16;
      serial += ((uint)activeCvBlock[265] << 8);
      serial += activeCvBlock[264];

      // Seconds elapsed since the fixed reference time, truncated to uint and stored little-endian
      // in bytes 268–271, lowest byte first.
      var productionDate = (uint)DateTime.Now.Subtract(new DateTime(2000, 1, 1, 0, 0, 0)).TotalSeconds;
      activeCvBlock[271] = (byte)((productionDate >> 24) & 0xff);
      activeCvBlock[270] = (byte)((productionDate >> 16) & 0xff);
      activeCvBlock[269] = (byte)((productionDate >> 8) & 0xff);
      activeCvBlock[268] = (byte)(productionDate & 0xff);

      // The last argument is false here but true in the configuration block write; its effect lies
      // inside DrateViaProgrammer.
      var writeOk = await commandStation.UpdateRailCvBlockWrite(blockType, activeCvBlock, progressState, false);
      if (writeOk)
      {
        // The same eight bytes are copied into a fresh read of the default block so both blocks
        // carry the same serial and time. If this read returns null, writeOk keeps the first
        // write's result and the pair is still returned.
        var cv = await commandStation.UpdateRailCvDefaultBlockRead(blockType, progressState);
        if (cv != null)
        {
          cv[264] = activeCvBlock[264];
          cv[265] = activeCvBlock[265];
          cv[266] = activeCvBlock[266];
          cv[267] = activeCvBlock[267];
          cv[268] = activeCvBlock[268];
          cv[269] = activeCvBlock[269];
          cv[270] = activeCvBlock[270];
          cv[271] = activeCvBlock[271];
          writeOk = await commandStation.UpdateRailCvDefaultBlockWrite(blockType, cv, progressState, false);
        }
      }

      if (writeOk)
      {
        return new KeyValuePair<uint, uint>(serial, productionDate);
      }
      else
      {
        return new KeyValuePair<uint, uint>(0x560B0101, 0x08060D05);
      }
    }

    /// <summary>
    /// Overlays the project's CVs onto the model's page buffers, concatenates ten 256-byte pages
    /// into one default block and writes it with the class's block type. If that succeeds it
    /// switches to programming mode, writes CV-59 four times and then the decoder address. Returns
    /// false for unknown classes or a failed block write; the programmer is powered off on both
    /// paths.
    /// </summary>
    private static async Task<bool> UpdateDecoder4_1ConfigurationValues(DrateViaProgrammer commandStation, DecoderModel decoderModel, BrilaTor.Models.Abstracts.iDecoder projectDecoder, ShowHudEventArgs hudEventArgs)
    {
      var progressState = new BrilaTor.Models.ProgressStateInfo()
      {
        Message = Translation.GetTranslation("progress.initialize")
      };

      progressState.PropertyChanged += (s, e) =>
      {
        if (e.PropertyName == "Message")
        {
          hudEventArgs.Message = progressState.Message;
        }
        else if (e.PropertyName == "CurrentProgress")
        {
          hudEventArgs.CurrentProgress = progressState.CurrentProgress;
        }
      };
      progressState.Error += (sender, args) =>
      {
        hudEventArgs.AutoHide = true;
        hudEventArgs.ShowRetry = true;
      };

      // Each Key packs the CV number in bits 0–15, the CV31 index byte from bit 47 and the CV32
      // index byte from bit 39; for example CV 300 with CV31 0x08 and CV32 0x01 lands at index 43
      // of page (0x08, 0x01).
      var cvs = projectDecoder.GetConfigurationVariables();

      var decoderCvs = decoderModel.CVs;

      for (int i = 0; i < cvs.Length; i++)
      {
        ushort cv = (ushort)(cvs[i].Key & 0xffff);
        var cv31 = (byte)((cvs[i].Key >> 47) & 0xff);
        var cv32 = (byte)((cvs[i].Key >> 39) & 0xff);

        // CV-59 and the address CVs 1, 17 and 18 are written separately after the block; 7, 8 and
        // 16 are not copied from the project here.
        if (cv == 59 || cv == 1 || cv == 7 || cv == 8 || cv == 16 || cv == 17 || cv == 18)
        {
          continue;
        }

        // CVs 1–256 go to page (0x00, 0x00) at index cv - 1.
        if (cv < 257)
        {
          if (cv == 29)
          {
            // Bit 5 (0b00100000) of CV-29 is cleared in the block; it is set again only when a
            // long address is written below.
            decoderCvs[new KeyValuePair<byte, byte>(0x00, 0x00)][cv - 1] = (byte)(cvs[i].Value & 0b11011111);
          }
          else if (cv == 15)
          {
            // CV-15's value is stored in both the CV-15 and CV-16 slots, indexes 14 and 15.
            decoderCvs[new KeyValuePair<byte, byte>(0x00, 0x00)][cv - 1] = cvs[i].Value;
            decoderCvs[new KeyValuePair<byte, byte>(0x00, 0x00)][cv] = cvs[i].Value;
          }
          else
          {
            decoderCvs[new KeyValuePair<byte, byte>(0x00, 0x00)][cv - 1] = cvs[i].Value;
          }
          continue;
        }

        // CVs 257–512 go to the page named by their CV31/CV32 pair at index cv - 257; CVs above
        // 512 are dropped.
        if (cv < 513)
        {
          decoderCvs[new KeyValuePair<byte, byte>(cv31, cv32)][cv - 257] = cvs[i].Value;
          continue;
        }
      }
      // Page order fixes the block layout: page n starts at byte n × 256 only if every earlier
      // page supplies 256 bytes, giving 2560 bytes for ten full pages. Offset 0x1c (28) is CV-29
      // of page (0x00, 0x00).
      var cvBlockDefault = new List<byte>();
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x00, 0x00)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x00, 0xff)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x01, 0x00)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x01, 0x01)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x08, 0x00)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x08, 0x01)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x08, 0x03)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x08, 0x04)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x08, 0x05)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x08, 0x06)].Take(256));

      // Reset IntelliDrive 2 decoder details CV's (Only SSID)
      await projectDecoder.ResetDecoderDetails();

      // Apply decoder configuration variables, because it's not updated automatically in the IntelliDrive 2 decoder
      await Task.Delay(1000);

      // Starts true so only a failed write or an unknown class clears it.
      var cvWriteOk = true;
      // Each class writes the block type it uses in the repair-info step.
      switch (decoderModel.Class)
      {
        case "IntelliDrive2":
        case "IntelliDrive2large":
          {
            var writeOk = await commandStation.UpdateRailCvDefaultBlockWrite(eDrateViaProgrammerUpdateRailCvBlockType.v1SmallCars, cvBlockDefault.ToArray(), progressState, true);
            if (!writeOk)
            {
              cvWriteOk = false;
            }
          }
          break;
        case "IntelliDrive2LowVoltage":
        case "IntelliDrive2largeLowVoltage":
          {
            var writeOk = await commandStation.UpdateRailCvDefaultBlockWrite(eDrateViaProgrammerUpdateRailCvBlockType.v1LargeCarsLowVoltage, cvBlockDefault.ToArray(), progressState, true);
            if (!writeOk)
            {
              cvWriteOk = false;
            }
          }
          break;
        case "IntelliDrive2small":
          {
            var writeOk = await commandStation.UpdateRailCvDefaultBlockWrite(eDrateViaProgrammerUpdateRailCvBlockType.v1SmallCarsLowVoltage, cvBlockDefault.ToArray(), progressState, true);
            if (!writeOk)
            {
              cvWriteOk = false;
            }
          }
          break;
        case "IntelliDrive2smallLowVoltage":
        case "IntelliDrive2FD":
          {
            var writeOk = await commandStation.UpdateRailCvDefaultBlockWrite(eDrateViaProgrammerUpdateRailCvBlockType.v1SmallCarsLowVoltageCancelKeepAlive, cvBlockDefault.ToArray(), progressState, true);
            if (!writeOk)
            {
              cvWriteOk = false;
            }
          }
          break;
        // Unknown classes write nothing but still reach the power-off at the end.
        default:
          cvWriteOk = false;
          break;
      }
      if (cvWriteOk)
      {
        // Configure CV-59
        await Task.Delay(500);
        // Programming mode is entered only after a successful block write.
        commandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
        await Task.Delay(1000);
        // Writes CV-59 with values 1 to 4, one second apart; a failing write is swallowed so the
        // remaining values are still tried.
        for (byte i = 1; i < 5; i++)
        {
          // Register CV-59
          try
          {
            await commandStation.DccConfigurationVariableProgModeWrite(59, i);
          }
          catch (Exception)
          {
          }
          await Task.Delay(1000);
        }

        // Write address to CV-1 (7 bit addresses) or CV-17/-18 (14 bit addresses)
        if (projectDecoder.Address < 100)
        {
          // Addresses below 100 go into CV-1 as a single byte; these address writes are not inside
          // a try, so a failure propagates to the caller.
          await commandStation.DccConfigurationVariableProgModeWrite(1, (byte)projectDecoder.Address);
        }
        else
        {
          // ConvertLongAddress's Key goes to CV-17 and its Value to CV-18, then CV-29 is rewritten
          // from block offset 0x1c with bit 5 set.
          var longAddress = BrilaTor.Models.Abstracts.iDecoder.ConvertLongAddress(projectDecoder.Address);
          await commandStation.DccConfigurationVariableProgModeWrite(17, longAddress.Key);
          await commandStation.DccConfigurationVariableProgModeWrite(18, longAddress.Value);
          await commandStation.DccConfigurationVariableProgModeWrite(29, (byte)(cvBlockDefault[0x1c] | 0b00100000));
        }
      }
      await Task.Delay(500);
      // Reached on success and on a failed block write alike, leaving the programmer powered off.
      commandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
      return cvWriteOk;
    }

    /// <summary>
    /// Programs each project CV individually through POM writes rather than as one block. It writes
    /// CV-59 four times in programming mode, resets CV31/CV32 to 0 and 0xff, then sends every CV
    /// below 513 except 59, 15 and 16, switching the index CVs only when an entry's pair differs
    /// from the last one written. Individual write failures are swallowed and the method returns
    /// true whatever happens.
    /// </summary>
    private static async Task<bool> UpdateDecoder4_1ConfigurationValues2(DrateViaProgrammer commandStation, DecoderModel decoderModel, BrilaTor.Models.Abstracts.iDecoder projectDecoder, ShowHudEventArgs hudEventArgs)
    {
      var progressState = new BrilaTor.Models.ProgressStateInfo()
      {
        Message = Translation.GetTranslation("progress.initialize")
      };

      progressState.PropertyChanged += (s, e) =>
      {
        if (e.PropertyName == "Message")
        {
          hudEventArgs.Message = progressState.Message;
        }
        else if (e.PropertyName == "CurrentProgress")
        {
          hudEventArgs.CurrentProgress = progressState.CurrentProgress;
        }
      };
      progressState.Error += (sender, args) =>
      {
        hudEventArgs.AutoHide = true;
        hudEventArgs.ShowRetry = true;
      };
      progressState.Message = Translation.GetTranslation("process.preparing");

      var cvs = projectDecoder.GetConfigurationVariables();

      // Sort CV's
      Array.Sort(cvs, (a, b) =>
      {
        return a.Key.CompareTo(b.Key);
      });
      
      await Task.Delay(500);
      // Configure CV-59
      commandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
      await Task.Delay(1000);
      for (byte i = 1; i < 5; i++)
      {
        // Register CV-59
        try
        {
          await commandStation.DccConfigurationVariableProgModeWrite(59, i);
        }
        catch (Exception)
        {
        }
        await Task.Delay(1000);
      }

      // Reset POM CV-31/32
      await Task.Delay(1000);
      // These start at the values just written, so the first CV of page (0x00, 0xff) needs no
      // index write.
      var lastCV31 = (byte)0;
      var lastCV32 = (byte)0xff;
      await commandStation.DccConfigurationVariableProgModeWrite(31, lastCV31);
      await commandStation.DccConfigurationVariableProgModeWrite(32, lastCV32);
      // Power is cycled off and back to programming mode before the CV writes begin.
      commandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;

      // Write configuration variables
      await Task.Delay(500);
      commandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
      progressState.Message = Translation.GetTranslation("process.writingCV");
      // Total is the entry count while Current is the zero-based index, so the last update sets
      // Total - 1.
      progressState.Total = (uint)cvs.Length;
      for (int o = 0; o < cvs.Length; o++)
      {
        ushort cv = (ushort)(cvs[o].Key & 0xffff);
        var cv31 = (byte)((cvs[o].Key >> 47) & 0xff);
        var cv32 = (byte)((cvs[o].Key >> 39) & 0xff);

        try
        {
          // CVs below 257 are written directly to POM address 0; CV-59, 15 and 16 are skipped
          // entirely.
          if (cv != 59 && cv != 15 && cv != 16)
          {
            if (cv < 257)
            {
              await commandStation.DccConfigurationVariablePomModeWrite(0, cv, cvs[o].Value);
              await Task.Delay(50);
            }
            else if (cv < 513)
            {
              // Check if POM address has changed
              if (lastCV31 != cv31)
              {
                // CV-31 and CV-32 are sent only when they differ from the last written values,
                // each followed by a 100 ms pause.
                await commandStation.DccConfigurationVariablePomModeWrite(0, 31, cv31);
                lastCV31 = cv31;
                await Task.Delay(100);
              }
              if (lastCV32 != cv32)
              {
                await commandStation.DccConfigurationVariablePomModeWrite(0, 32, cv32);
                lastCV32 = cv32;
                await Task.Delay(100);
              }
              // Write CV
              await commandStation.DccConfigurationVariablePomModeWrite(0, cv, cvs[o].Value);
              await Task.Delay(50);
            }
          }
        }
        catch (Exception)
        {
          // Do Nothing
        }

        // Updated even when a write threw, so progress advances for every entry.
        progressState.Current = (uint)o;
      }

      // Finish programming
      progressState.Message = Translation.GetTranslation("process.finishing");
      await Task.Delay(500);
      commandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
      // Returns true regardless of how many writes failed.
      return true;
    }

    /// <summary>
    /// Assignments are ignored until IsLoaded is true, so values set before loading are lost.
    /// </summary>
    public bool CanWriteToDecoder
    {
      get => canWriteToDecoder;
      set { if (IsLoaded) { SetProperty(ref canWriteToDecoder, value); } }
    }

    /// <summary>
    /// Replaces the model's CVs and descriptions with a template's, overlays the project's CVs as
    /// the 4_1 block write does, and builds an 11-page block that is encoded and written to the
    /// default block with up to three attempts. On success it waits, longer with a power pack, then
    /// writes CV-8 and the address through POM. Returns whether the block write succeeded.
    /// </summary>
    private static async Task<bool> UpdateDecoderXP5_1ConfigurationValues(DrateViaProgrammer commandStation, DecoderModel decoderModel, BrilaTor.Models.Abstracts.iDecoder projectDecoder, ShowHudEventArgs hudEventArgs, bool hasPowerPackConnected)
    {
      // The template is fetched synchronously through AsyncHelpers.RunSync with fixed identifiers;
      // its CVs become the base that project values are merged onto.
      var templateModel = AsyncHelpers.RunSync(async () =>
      {
        return await DecoderModel.GetDecoderModel("A2000000", "B4DC0001");
      }, 0, null);
      decoderModel.CVs = templateModel.CVs;
      decoderModel.CvDescriptions = templateModel.CvDescriptions;

      var progressState = new BrilaTor.Models.ProgressStateInfo()
      {
        Message = Translation.GetTranslation("progress.initialize")
      };

      progressState.PropertyChanged += (s, e) =>
      {
        if (e.PropertyName == "Message")
        {
          hudEventArgs.Message = progressState.Message;
        }
        else if (e.PropertyName == "CurrentProgress")
        {
          hudEventArgs.CurrentProgress = progressState.CurrentProgress;
        }
      };
      progressState.Error += (sender, args) =>
      {
        hudEventArgs.AutoHide = true;
        hudEventArgs.ShowRetry = true;
      };

      var cvs = projectDecoder.GetConfigurationVariables();

      var decoderCvs = decoderModel.CVs;


      for (int i = 0; i < cvs.Length; i++)
      {
        ushort cv = (ushort)(cvs[i].Key & 0xffff);
        var cv31 = (byte)((cvs[i].Key >> 47) & 0xff);
        var cv32 = (byte)((cvs[i].Key >> 39) & 0xff);

        // Unlike the 4_1 write, project values for CV-59 and CV-7 are merged into the block; 1, 17
        // and 18 are written as the address afterwards, and 8 and 16 are skipped.
        if (cv == 1 || cv == 8 || cv == 16 || cv == 17 || cv == 18)
        {
          continue;
        }

        if (cv < 257)
        {
          if (cv == 29)
          {
            decoderCvs[new KeyValuePair<byte, byte>(0x00, 0x00)][cv - 1] = (byte)(cvs[i].Value & 0b11011111);
          }
          else if (cv == 15)
          {
            decoderCvs[new KeyValuePair<byte, byte>(0x00, 0x00)][cv - 1] = cvs[i].Value;
            decoderCvs[new KeyValuePair<byte, byte>(0x00, 0x00)][cv] = cvs[i].Value;
          }
          else
          {
            decoderCvs[new KeyValuePair<byte, byte>(0x00, 0x00)][cv - 1] = cvs[i].Value;
          }
          continue;
        }

        if (cv < 513)
        {
          decoderCvs[new KeyValuePair<byte, byte>(cv31, cv32)][cv - 257] = cvs[i].Value;
          continue;
        }
      }
      // Eleven pages, starting with (0x00, 0x00), (0x00, 0xff), (0x01, 0x00), (0x01, 0x01) and
      // (0xff, 0x08), give 2816 bytes when full; the 0xff fill then pads the list to 65536 bytes.
      var cvBlockDefault = new List<byte>();
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x00, 0x00)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x00, 0xff)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x01, 0x00)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x01, 0x01)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0xff, 0x08)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x10, 0x00)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x11, 0x00)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x11, 0x01)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x12, 0x00)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0x13, 0x00)].Take(256));
      cvBlockDefault.AddRange(decoderCvs[new KeyValuePair<byte, byte>(0xfe, 0x00)].Take(256));
      cvBlockDefault.AddRange(Enumerable.Repeat((byte)0xff, (65536 - cvBlockDefault.Count)).ToArray());

      // Reset IntelliDrive 2 decoder details CV's (Only SSID)
      await projectDecoder.ResetDecoderDetails();

      // Only the first 2816 bytes (11 × 256) are encoded, so 0xff filler reaches the buffer only
      // when a page is shorter than 256 bytes.
      var buffer = new byte[2816];
      cvBlockDefault.Take(buffer.Length).ToArray().CopyTo(buffer, 0);
      var data = DrateViaProgrammer.UpdateRailV2EncodeCvBlock(buffer);

      var cvWriteOk = false;
      var errorCounter = 0;
      // Up to three write attempts; cvWriteOk holds the last attempt's result.
      while (errorCounter < 3)
      {
        errorCounter++;
        cvWriteOk = await commandStation.UpdateRailV2CvDefaultBlockWrite(0x00, data, progressState, false, hasPowerPackConnected);
        if (cvWriteOk)
        {
          // OK, exit loop
          break;
        }
      }

      if (cvWriteOk)
      {
        // Wait until writing is completed
        if (hasPowerPackConnected)
        {
          progressState.Message = Translation.GetTranslation("process.dischargeEnergyStorage");
          await Task.Delay(8000);
        }
        else
        {
          await Task.Delay(1000);
        }

        progressState.Message = Translation.GetTranslation("process.finishing");

        // Configure apply decoder configuration variables
        commandStation.Mode = eDrateViaProgrammerPowerMode.TrackDigitalProg;
        await Task.Delay(1000);
        // CV-8 is written with 8 twice via POM at address 0, one second apart, each failure
        // swallowed.
        for (byte i = 0; i < 2; i++)
        {
          try
          {
            await commandStation.DccConfigurationVariablePomModeWrite(0, 8, 8);
          }
          catch (Exception)
          {
          }
          await Task.Delay(1000);
        }

        // Address writes follow the same rule as the 4_1 path but go through POM at address 0, and
        // any exception is swallowed.
        try
        {
          // Write address to CV-1 (7 bit addresses) or CV-17/-18 (14 bit addresses)
          if (projectDecoder.Address < 100)
          {
            await commandStation.DccConfigurationVariablePomModeWrite(0, 1, (byte)projectDecoder.Address);
          }
          else
          {
            var longAddress = BrilaTor.Models.Abstracts.iDecoder.ConvertLongAddress(projectDecoder.Address);
            await commandStation.DccConfigurationVariablePomModeWrite(0, 17, longAddress.Key);
            await commandStation.DccConfigurationVariablePomModeWrite(0, 18, longAddress.Value);
            await commandStation.DccConfigurationVariablePomModeWrite(0, 29, (byte)(cvBlockDefault[0x1c] | 0b00100000));
          }
        }
        catch (Exception)
        {
        }
      }
      await Task.Delay(500);
      // Powers off on both the success and failure paths.
      commandStation.Mode = eDrateViaProgrammerPowerMode.PowerOff;
      return cvWriteOk;
    }

    /// <summary>
    /// Setting IsBusy also notifies HasDecoderDetails, HasNoDecoderDetails and
    /// HasPowerPackConnected, whose getters all read IsBusy.
    /// </summary>
    public override bool IsBusy
    {
      get => base.IsBusy;
      set
      {
        base.IsBusy = value;
        OnPropertyChanged(nameof(HasDecoderDetails));
        OnPropertyChanged(nameof(HasNoDecoderDetails));
        OnPropertyChanged(nameof(HasPowerPackConnected));
      }
    }

    /// <summary>
    /// Reads false while busy even if details were loaded; the setter notifies the two flags
    /// derived from the stored value.
    /// </summary>
    public bool HasDecoderDetails
    {
      get => !IsBusy && hasDecoderDetails;
      set
      {
        SetProperty(ref hasDecoderDetails, value);
        OnPropertyChanged(nameof(HasNoDecoderDetails));
        OnPropertyChanged(nameof(HasPowerPackConnected));
      }
    }

    /// <summary>
    /// Has no setter of its own and changes only through the HasDecoderDetails and IsBusy
    /// notifications; it and HasDecoderDetails are both false while busy.
    /// </summary>
    public bool HasNoDecoderDetails => !IsBusy && !hasDecoderDetails;

    public ICommand UpdateDecoderCommand { get; private set; }

    /// <summary>
    /// Private setter; each assignment also notifies HasUpdateInfo.
    /// </summary>
    public bool CanUpdateDecoder
    {
      get => canUpdateDecoder;
      private set
      {
        SetProperty(ref canUpdateDecoder, value);
        OnPropertyChanged(nameof(HasUpdateInfo));
      }
    }

    public string CarAddress
    {
      get => carAddress;
      set => SetProperty(ref carAddress, value);
    }

    public bool HasCarAddress
    {
      get => hasCarAddress;
      set => SetProperty(ref hasCarAddress, value);
    }

    /// <summary>
    /// Setting it notifies ModelDescription, which reads it.
    /// </summary>
    public string ManufacturerId
    {
      get => manufacturerId;
      set
      {
        SetProperty(ref manufacturerId, value);
        OnPropertyChanged(nameof(ModelDescription));
      }
    }

    public string ManufacturerName
    {
      get => manufacturerName;
      set => SetProperty(ref manufacturerName, value);
    }

    public string Model
    {
      get => model;
      set => SetProperty(ref model, value);
    }

    /// <summary>
    /// Shows the firmware label for manufacturer ids "85", "55", "162" and "A2" and the model label
    /// otherwise; ManufacturerId must be non-null when this is read.
    /// </summary>
    public string ModelDescription
    {
      get => ManufacturerId.Equals("85") || ManufacturerId.Equals("55") || ManufacturerId.Equals("162") || ManufacturerId.Equals("A2") ? Translation.GetTranslation("label.decoderDetailsFirmware") : Translation.GetTranslation("label.decoderDetailsModel");
    }

    public string Product
    {
      get => product;
      set => SetProperty(ref product, value);
    }

    /// <summary>
    /// The setter also notifies HasSerial.
    /// </summary>
    public string Serial
    {
      get => serial;
      set { SetProperty(ref serial, value); OnPropertyChanged(nameof(HasSerial)); }
    }

    public bool HasSerial => !string.IsNullOrEmpty(serial);

    public string SolderaArticleNumber
    {
      get => solderaArticleNumber;
      set
      {
        SetProperty(ref solderaArticleNumber, value);
        OnPropertyChanged(nameof(HasSolderaArticleNumber));
      }
    }

    /// <summary>
    /// Removes every "0000" before testing, so "00000000" yields false and "00001234" yields true;
    /// SolderaArticleNumber must be non-null when read.
    /// </summary>
    public bool HasSolderaArticleNumber => !string.IsNullOrEmpty(SolderaArticleNumber.Replace("0000", string.Empty));

    public string AssembledDate
    {
      get => assembledDate;
      set
      {
        SetProperty(ref assembledDate, value);
        OnPropertyChanged(nameof(HasAssembledDate));
      }
    }

    /// <summary>
    /// True for any non-empty date string; setting AssembledDate notifies it.
    /// </summary>
    public bool HasAssembledDate => !string.IsNullOrEmpty(AssembledDate);
  }
}
