using System.Linq;
using System.Text;

namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    /// <summary>
    /// The high byte is the command group and the low byte is the command. For example, 0x010B is
    /// group 0x01, read.
    /// </summary>
    public enum eDrateViaProgrammerCommands:uint
    {
        // CV read / write / verify workflow 0x01xx
        DccConfigurationVariableProgModeWrite    = 0x010A,
        /// <summary>
        /// Prog mode reads on the programming track.
        /// </summary>
        DccConfigurationVariableProgModeRead     = 0x010B,
        DccConfigurationVariableProgModeVerify   = 0x010C,


        /// <summary>
        /// Pom writes on the main track to an addressed decoder.
        /// </summary>
        DccConfigurationVariablePomModeWrite     = 0x010F,
        DccConfigurationVariablePomModeRead      = 0x0110,


        // Experimental
        DccConfigurationVariableXPomModeWrite    = 0x0111,
        DccConfigurationVariableXPomModeRead     = 0x0112,

        // Send any Nmra Dcc Command via TrackPower
        DccCommandBypass                        = 0x01FF,

        // Special Command for Susi CV-Programming
        SusiReset                               = 0x0202,
        /// <summary>
        /// SusiReset and SusiStartApplication share the values 0x0202 and 0x0203 with
        /// SusiSetSpeedResponse and SusiSetRegulationResponse, so the name of a received value
        /// cannot be told from the value alone.
        /// </summary>
        SusiStartApplication                    = 0x0203,

        /// <summary>
        /// 0x020A to 0x020F update a SUSI module in steps: firmware, sound data, state polling,
        /// then stream data.
        /// </summary>
        SusiUpdateFirmware                      = 0x020A,
        SusiUpdateSounddata                     = 0x020B,
        SusiUpdateState                         = 0x020C,
        SusiUpdateStream                        = 0x020F,
  
        /// <summary>
        /// Read, write and verify for SUSI use consecutive values 0x14 to 0x16 in group 0x02.
        /// </summary>
        SusiConfigurationVariableRead           = 0x0214,
        SusiConfigurationVariableWrite          = 0x0215,
        SusiConfigurationVariableVerify         = 0x0216,

        // Set Voltage on AnalogTrack-Output
        AnalogSetVoltage                        = 0x0301,

        // Get / Set Settings
        SettingGetVoltage                       = 0x0401,
        /// <summary>
        /// The DCC and analog voltages are set separately and read back through one get command.
        /// </summary>
        SettingSetVoltageDcc                    = 0x0402,
        SettingSetVoltageAnalog                 = 0x0403,

        // WiFi Access Point
        SettingGetWiFiAccessPoint               = 0x040A,
        SettingSetWiFiAccessPoint               = 0x040B,

        // WiFi Client
        SettingGetWiFiClient                    = 0x040F,
        SettingSetWiFiClient                    = 0x0410,

        // Automatic Sending 
        SettingGetAutoSend                      = 0x0414,
        SettingSetAutoSend                      = 0x0415,

        // WiFi Signal Power
        SettingGetWifiSignalPower               = 0x041E,
        SettingSetWifiSignalPower               = 0x041F,

        // Set Susi Clock Rate
        SettingSetSusiClock                     = 0x0428,


        // Updating Decoder without Main or Prog
        UpdateRailUpdateDecoderFirmware         = 0x0501,       // Begin to send Firmware
        /// <summary>
        /// This begins a transfer. The bytes follow through UpdateRailUpdateStream, and the
        /// progress is polled with UpdateRailUpdateState.
        /// </summary>
        UpdateRailUpdateSoundFirmware           = 0x050A,       // Begin to send Firmware for SoundDecoder
        UpdateRailUpdateSoundData               = 0x050B,       // Begin to send SoundData for SoundDecoder
        UpdateRailUpdateStream                  = 0x050C,       // Update to a new Bytestream
        UpdateRailUpdateState                   = 0x050F,       // Get current DecoderUpdate State

        UpdateRailFirmwareRead                  = 0x0514,       // Read Firmware        
        UpdateRailFirmwareWrite                 = 0x0515,       // Write Firmware        
        UpdateRailFirmwareCopy2Ram              = 0x0516,       // Start Firmware

        /// <summary>
        /// Block read comes in two parts. The Read and DefaultRead commands select a block, and
        /// UpdateRailCvBlockReadData fetches its data.
        /// </summary>
        UpdateRailCvBlockRead                   = 0x051E,       // Read Block of CVs
        UpdateRailCvDefaultBlockRead            = 0x051F,       // Read Default of Block of CVs
        UpdateRailCvBlockReadData               = 0x0520,       // Read Data of Block of CVs

        /// <summary>
        /// After writing a block, use Copy2Ram to make it active.
        /// </summary>
        UpdateRailCvBlockWrite                  = 0x0528,       // Write Block of CVs
        UpdateRailCvDefaultBlockWrite           = 0x0529,       // Write Default of Block of CVs
        UpdateRailCvBlockCopy2Ram               = 0x052A,       // Copy Block of CVs to RAM
        UpdateRailCvDefaultBlockCopy2Ram        = 0x052B,       // Copy Default of Block of CVs to RAM


        // Updating DecoderV2 Methods with Main or Prog
        UpdateRailV2UpdateMode                  = 0x0532,       // Activate DecoderV2.0Mode
        UpdateRailV2UpdateFirmware              = 0x0533,       // Firmware write over Rail
        UpdateRailV2FirmwareCopy2Ram            = 0x0534,       // FIrmware ready for start
        UpdateRailV2ApplicationStart            = 0x0535,       // Start firmware
        UpdateRailV2SelectDecoder               = 0x0536,       // Select Decoder after DecoderModeActive
        UpdateRailV2UpdateState                 = 0x0537,       // Get current DecoderUpdate State over Rail
        UpdateRailV2UpdateSoundData             = 0x0538,       // Write SoundData
        UpdateRailV2CvDefaultWrite              = 0x0539,       // Write CV Defaults after Update
        UpdateRailV2CalibrateMfx                = 0x053C,

        /// <summary>
        /// This is a faster alternative to 0x0538 for sound data.
        /// </summary>
        UpdateRailV2UpdateSoundDataHighSpeed    = 0x0546,

        UpdateRailV2UpdateFlash                 = 0x05C8,



        // Baisc Commands
        DccAddLocomotive                        = 0x0B01,
        DccGetLocomotives                       = 0x0B02,

        /// <summary>
        /// Speed and function commands apply only to a locomotive in the list. Otherwise expect
        /// LocoAddressNotInList.
        /// </summary>
        DccLocomotiveSetSpeed                   = 0x0B03,
        DccLocomotiveSetFunctions               = 0x0B04,
        DccClearLocomotive                      = 0x0B05,

        DccLocomotiveSetSingleFunction          = 0x0B06,
        DccLocomotiveClearSingleFunction        = 0x0B07,

        DccLocomotiveBinaryShort                = 0x0B08,

        DccAccessorySetState                    = 0x0B0A,


        DccSusiSetState                         = 0x0B14,
        


        // Susi State Data (Speed, Regulation...)
        SusiSetRequestedSpeed                   = 0x0C01,
        SusiSetRequestedSpeedResponse           = 0x0201,

        SusiSetSpeed                            = 0x0C02,
        SusiSetSpeedResponse                    = 0x0202,

        SusiSetRegulation                       = 0x0C03,
        SusiSetRegulationResponse               = 0x0203,

        SusiSetFunctions                        = 0x0C04,
        SusiSetFunctionsResponse                = 0x0204,

        // Set Automatic Mode

        AutomaticModeStatus                     = 0x0D01,
        AutomaticModeStore                      = 0x0D02,
        AutomaticModeUpdateStream               = 0x0D0A,
        AutomaticModeGetActiveState             = 0x0D14,


        // Tester function
        TesterGetAux                            = 0x140A,
        TesterGetMotor                          = 0x140B,

        TesterGetSusi                           = 0x1414,




        // Internal functions
        InternalGetConfiguration                = 0xFE01,
        InternalSetPowerMode                    = 0xFE02,

        InternalSetAutosend                     = 0xFE04,
        InternalGetVA                           = 0xFE05,

        InternalSetLedState                     = 0xFE0B,
        /// <summary>
        /// This triggers a button action as if the button had been pressed.
        /// </summary>
        InternalSimulateButton                  = 0xFE14,

        InternalSequence                        = 0xFE15,
        InternalSetSusiSource                   = 0xFE1E,

        InternalGetSensors                      = 0xFE28,
        InternalSetRailcomThreshold             = 0xFE32,

        // Experimental
        InternalSetEmcMode                      = 0xFE64,


        InternalGetFirmware                     = 0xFEFE,

        // Attention Soft and Hard-reset
        InternalReset                           = 0xFEFF,


        /// <summary>
        /// Group 0xFF holds events that the device sends without being asked.
        /// </summary>
        EventButtonState                        = 0xFF01,           // External Button DrateViaProgrammerButton
        EventLedState                           = 0xFF02,           // External Led DrateViaProgrammerLedState
        EventSensorState                        = 0xFF03,           // Voltage from active powermode (eDrateViaProgrammerPowerMode)


        // SolderaBootLoaderCommands
        BootloaderFlashErase                     = 0x3E65,
        BootloaderAppStart                       = 0x3E61




    }
}
