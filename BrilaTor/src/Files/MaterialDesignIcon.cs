using BrilaTor.Models.SolderaProductDatabase;
using Xamarin.Forms;

namespace BrilaTor.Files
{
    /// <summary>
    /// Die Klasse für die vom Programm verwendeten MaterialDesign-Icons
    /// </summary>
    public class MaterialDesignIcon
    {
        /// <summary>
        /// Ruft den Icon-Pfad anhand der übergeben Kategorie und dem Namen.
        /// </summary>
        public static string GetMaterialDesignIconPath(MaterialDesignIconCategory category, string name, BrilaTor.Enums.eIconColor iconColor = BrilaTor.Enums.eIconColor.white)
        {
            // On UWP and WPF the path gets an "Assets/" prefix. On Android the separators become
            // underscores because the icons sit in one flat resource folder. Example on iOS:
            // MaterialDesignIcons/action/ic_home_white.png.
            return $"{(Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == Device.WPF ? "Assets/" : "")}MaterialDesignIcons{(Device.RuntimePlatform == Device.Android ? "_" : "/")}{category.ToString()}{(Device.RuntimePlatform == Device.Android ? "_" : "/")}ic_{name}_{iconColor.ToString()}.png";
        }

        /// <summary>
        /// Die Kategorien innerhalb der MaterialDesign-Icons
        /// </summary>
        public enum MaterialDesignIconCategory
        {
            action,
            alert,
            av,
            communication,
            content,
            device,
            editor,
            file,
            hardware,
            iconfont,
            image,
            maps,
            navigation,
            notification,
            places,
            social,
            sprites,
            toggle
        }
    }
}
