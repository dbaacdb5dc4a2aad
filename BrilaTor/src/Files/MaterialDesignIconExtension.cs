using System;
using BrilaTor.Files;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrilaTor.Files
{
    /// <summary>
    /// Die Extension für die vom Programm verwendeten MaterialDesign-Icons, die in der XAML-Datei eingesetzt werden können.
    /// </summary>
    [ContentProperty(nameof(IconName))]
    public class MaterialDesignIconExtension : IMarkupExtension
    {
        /// <summary>
        /// Has no initializer, so it falls back to the first category, action, when XAML does not
        /// set it.
        /// </summary>
        public MaterialDesignIcon.MaterialDesignIconCategory IconCategory { get; set; }

        /// <summary>
        /// This is the content property, so the text inside the element in XAML becomes the icon
        /// name.
        /// </summary>
        public string IconName { get; set; }

        /// <summary>
        /// Builds the path every time the markup is evaluated. It passes the name through
        /// unchanged, so a null IconName yields "ic__" followed by the color.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return MaterialDesignIcon.GetMaterialDesignIconPath(IconCategory, IconName, IconColor);
        }

        public BrilaTor.Enums.eIconColor IconColor { get; set; } = BrilaTor.Enums.eIconColor.white;
    }
}
