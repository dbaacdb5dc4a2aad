/*
 * A XAML markup extension that turns an icon name and category into an information-symbol image
 * path. The category defaults to socket, and the name is the content property.
 */
using System;
using BrilaTor.Files;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrilaTor.Files
{
    [ContentProperty(nameof(IconName))]
    public class SolderaInformationSymbolExtension : IMarkupExtension
    {
        public SolderaInformationSymbol.SolderaInformationSymbolCategory IconCategory { get; set; } = SolderaInformationSymbol.SolderaInformationSymbolCategory.socket;

        public string IconName { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return SolderaInformationSymbol.GetSolderaInformationSymbolIconPath(IconCategory, IconName);
        }
    }
}
