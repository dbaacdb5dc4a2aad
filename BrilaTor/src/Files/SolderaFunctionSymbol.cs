using Xamarin.Forms;

namespace BrilaTor.Files
{
    /// <summary>
    /// Die Klasse stellt die Programm-internen SolderaFunctionSymbols zur Verfügung.
    /// </summary>
    public class SolderaFunctionSymbol
    {
        /// <summary>
        /// The function number is padded to two digits and "off_" is inserted for the off state.
        /// Example: icon 3 switched off gives func_03_off_white.png.
        /// </summary>
        public static string GetSolderaFunctionSymbolIconPath(byte icon, bool state = true, BrilaTor.Enums.eIconColor iconColor = BrilaTor.Enums.eIconColor.white)
        {
            return $"{(Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == Device.WPF ? "Assets/" : "")}SolderaFunctionSymbols{(Device.RuntimePlatform == Device.Android ? "_" : "/")}func_{icon:D2}_{(state ? "" : "off_")}{iconColor.ToString()}.png";
        }

        /// <summary>
        /// Symbol numbers the pages pass as the icon; the NEM 651 light is the headlight symbol (3),
        /// as the locomotive and tester pages show it.
        /// </summary>
        public enum Symbol : byte
        {
            LightOldLokNem651 = 3,
        }

        /// <summary>
        /// Icons for a whole group of keys; Standard is the plain function symbol (2).
        /// </summary>
        public static class SolderaFunctionSymbolCategory
        {
            public const byte Standard = 2;
        }
    }
}
