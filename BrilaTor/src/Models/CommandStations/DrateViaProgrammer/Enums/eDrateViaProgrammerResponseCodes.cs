/*
 * Byte-backed response codes: 0x00 is NoError and 0x01 WaitForData. Values 0x02 to 0x0F name
 * length, DCC mode, CV, buffer, acknowledge, RailCom, SUSI and locomotive-list conditions, and
 * their values do not follow name order. Codes from 0xF0 up form a separate group.
 */
namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    public enum eDrateViaProgrammerResponseCodes:byte
    {
        NoError                 = 0x00,
        WaitForData             = 0x01,

        WrongDataLength         = 0x02,

        WrongDccMode            = 0x03,

        CvIs0                   = 0x04,

        DccBufferFull           = 0x05,
        DccAckFailed            = 0x06,

        RailcomFailed           = 0x07,

        SusiDisable             = 0x08,
        SusiBufferFull          = 0x09,
        SusiTimeout             = 0x0A,
        SusiBusy                = 0x0F,

        LocoAddressNotInList    = 0x0B,
        LocoAddressNotInRange   = 0x0E,

        LocoListFull            = 0x0D,

        SusiTestDisable         = 0x0C,

        WrongResponse           = 0xFE,
        UnknownCommand          = 0xFF,
        ResponseTimeout         = 0xF0,
        /// <summary>
        /// errorTimeout shares 0xF0 with ResponseTimeout, so a switch cannot list both as cases and
        /// ToString may return either name.
        /// </summary>
        errorTimeout            = ResponseTimeout,
        NotResponding           = 0xF1,
        Unknown                 = 0xF2,

    }
}
