/*
 * XAML markup extension whose value is the bool that Translation.HasTranslation returns for the
 * key given as its content property.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrilaTor.Translation {
    [ContentProperty("TranslationKey")]
    public class HasTranslationExtension : IMarkupExtension {

        public string TranslationKey {
            get; set;
        }

        public object ProvideValue(IServiceProvider serviceProvider) {
            return Translation.HasTranslation(TranslationKey);
        }
    }
}
