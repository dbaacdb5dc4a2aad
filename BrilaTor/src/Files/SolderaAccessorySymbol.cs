using Xamarin.Forms;

namespace BrilaTor.Files
{
    /// <summary>
    /// Die Klasse stellt die Programm-internen SolderaAccessorySymbols zur Verfügung
    /// </summary>
    public class SolderaAccessorySymbol
    {
        /// <summary>
        /// Ruft den Icon-Pfad anhand der übergeben Funktion und dem Zustand.
        /// </summary>
        /// <param name="accessory">Die auszugebende Funktion (0x00 - 0x31).
        /// <para>0 = Amerikanisches Signal</para>
        /// <para>1 = Feuerlöscher</para>
        /// <para>2 = Schrankensignal (Vollschranke)</para>
        /// <para>3 = Wippsignal</para>
        /// <para>4 = Gatterschranke</para>
        /// <para>5 = Lampenmast (Kandelaber II)</para>
        /// <para>6 = Formsignal Hauptsignal 2-Flügel</para>
        /// <para>7 = Formsignal Hauptsignal 3-Flügel</para>
        /// <para>8 = Formsignal Hauptsignal 4-Flügel</para>
        /// <para>9 = Formsignal Hauptsignal 4-Flügel</para>
        /// <para>10 = Formsignal Vorsignal 1-Flügel (Mastschild)</para>
        /// <para>11 = Formsignal Vorsignal 1-Flügel (MS-Ikone)</para>
        /// <para>12 = Formsignal Hauptsignal mit Zs2v (10742)</para>
        /// <para>13 = Formsignal Hauptsignal 2-Flügel mit Zs2v (10742)</para>
        /// <para>14 = Formsignal Haupt-/Vorsignal 4-Lichtsignal</para>
        /// <para>15 = Formsignal Vorsignal 3-Lichtsignal</para>
        /// <para>16 = Formsignal Sperrsignal</para>
        /// <para>17 = Formsignal Hauptsignal zweiflügelig</para>
        /// <para>18 = 4-Lichtsignal (Hp2 weiß, Sh1 rot, Hp0 gelb, Sh0 gelb+weiß)</para>
        /// <para>19 = Formsignal Zwerg - Nachstellsignal</para>
        /// <para>20 = Formsignal Haupt-/Vorsignal (Hp, Ks, Kr, Sh)</para>
        /// <para>21 = Formsignal Hauptsignal (Zs1 mit Sstart- Signalbegriff Sh1)</para>
        /// <para>22 = Formsignal Vorsignal (Vr, Vr0) mit Sstart- Signalbegriff Sh1 (regelkonform (R))</para>
        /// <para>23 = Formsignal Haupt-/Vorsignal (Zs1 mit Sstart- Signalbegriff Sh1)</para>
        /// <para>24 = Formsignal Haupt-/Vorsignal (Zs1 mit Sstart- Signalbegriff Sh1)</para>
        /// <para>25 = 3-Lichtsignal</para>
        /// <para>26 = 3-Lichtsignal</para>
        /// <para>27 = Drehharfe mit Seitenarretierung</para>
        /// <para>28 = Kurvenhebebrücke</para>
        /// <para>29 = Drehbrücke in Dreiecksaufstellung</para>
        /// <para>30 = Doppelflügelbrücke</para>
        /// <para>31 = Hubbrücke</para>
        /// </param>
        /// <param name="state">Der auszugebende Zustand der Funktion (0x00 oder 0x01).
        /// <para>0x00 = Grundzustand</para>
        /// <para>0x01 = Schaltzustand</para>
        /// </param>
        public static string GetSolderaAccessorySymbolIconPath(byte accessory, byte state = 0x00, BrilaTor.Enums.eIconColor iconColor = BrilaTor.Enums.eIconColor.white)
        {
            // Both numbers are zero-padded to two digits. For example, accessory 5 in state 1
            // gives accessory_05_01_white.png, or accessory_05_01_white.png under the Android
            // prefix. Values above 99 produce three digits.
            return $"{(Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == Device.WPF ? "Assets/" : "")}SolderaAccessorySymbols{(Device.RuntimePlatform == Device.Android ? "_" : "/")}accessory_{accessory:D2}_{state:D2}_{iconColor.ToString()}.png";
        }
    }
}
