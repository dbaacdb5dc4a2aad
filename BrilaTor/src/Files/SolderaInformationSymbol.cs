using System;
using Xamarin.Forms;

namespace BrilaTor.Files
{
    /// <summary>
    /// Die Klasse stellt die Programm-internen SolderaInformationSymbols zur Verfügung
    /// </summary>
    public class SolderaInformationSymbol
    {
        /// <summary>
        /// Ruft den Icon-Pfad anhand der übergeben Kategorie und dem Index.
        /// </summary>
        public static string GetSolderaInformationSymbolIconPath(SolderaInformationSymbolCategory category, string icon)
        {
            // The category name and the lowercased icon are joined with an underscore even on
            // non-Android platforms. A null icon throws NullReferenceException.
            return $"{(Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == Device.WPF ? "Assets/" : "")}SolderaInformationSymbols{(Device.RuntimePlatform == Device.Android ? "_" : "/")}{category}_{icon.ToLower()}.png";
        }

        /// <summary>
        /// Die verwendeten Kategorien der SolderaInformationSymbols
        /// </summary>
        public enum SolderaInformationSymbolCategory
        {
            administration,

            era,

            socket,

            feature,

            scale,

            decoder
        }
    }
}
