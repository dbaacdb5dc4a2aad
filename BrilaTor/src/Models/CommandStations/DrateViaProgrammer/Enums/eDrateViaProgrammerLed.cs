namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    /// <summary>
    /// LEDs and buttons share one numbering: LEDs are 1 to 5 and buttons are 6 to 8.
    /// </summary>
    public enum eDrateViaProgrammerLed:byte
    {
        // Leds
        LedPower        = 0x01,  // 0x01
        LedData         = 0x02,  // 0x02
        LedRun          = 0x03,  // 0x03
        LedError        = 0x04,  // 0x04
        LedWiFi         = 0x05,  // 0x05

        // Buttons
        ButtonUp          = 0x06,  // 0x06
        ButtonDown        = 0x07,  // 0x07
        ButtonStatus      = 0x08,  // 0x08
        // Leds of the button/led state byte
        CurrentLimitSwitch = 0x10,
        LongAddress       = 0x11,
        Prog              = 0x12,
        Led1              = 0x13,
        Led2              = 0x14,
        Led3              = 0x15,
        Led4              = 0x16,
        Led5              = 0x17,
    }
}
