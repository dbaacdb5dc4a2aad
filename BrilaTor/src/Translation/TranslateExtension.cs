/*
 * Turns translation keys into display text, either from XAML through TranslateExtension or by
 * direct calls to the static Translation helpers. The UI culture is read once from the stored key
 * "application.uiLanguage" and kept in a static field. Lookups then take one of two paths: on UWP
 * a cached enumerator over the resource set is scanned entry by entry, and elsewhere a lazily
 * built ResourceManager is queried. Found text has each double backslash turned into a line break,
 * either as a newline or as <br> after HTML encoding. A stored developer flag replaces every
 * translation with the key wrapped in ###.
 */
using System;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections;
using System.Globalization;
using BrilaTor.Models.DataStore;
using BrilaTor.Helpers;

namespace BrilaTor.Translation {
    [ContentProperty("TranslationKey")]
    public class TranslateExtension : IMarkupExtension {

        public bool AsHtmlCode { get; set; } = false;
        public string TranslationKey { get; set; } = string.Empty;

        public object ProvideValue(IServiceProvider serviceProvider) {
            return Translation.GetTranslation(TranslationKey, AsHtmlCode);
        }
    }

    public class Translation {
        private const string ResourceId = "BrilaTor.Translation.TranslationResource";

        /// <summary>
        /// Built on first use, from the embedded resource named by ResourceId in the assembly that
        /// holds TranslateExtension.
        /// </summary>
        private static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(()
            => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        /// <summary>
        /// Shared by GetTranslation and HasTranslation on UWP and built from the Language in effect
        /// at first use, so a later change of Language does not reach it.
        /// </summary>
        private static IDictionaryEnumerator translationDictionaryEnumerator = null;

        private static CultureInfo language = null;

        public static CultureInfo Language {
            get {
                if(language == null) {
                    // Blocks on the async key lookup; an empty stored value falls back to the
                    // device UI culture, and the result stays cached until the setter replaces it.
                    string ui = AsyncHelpers.RunSync(async () => { return await KeyValue.GetKey("application.uiLanguage"); }).Value;
                    if(string.IsNullOrEmpty(ui)) {
                        language = CultureInfo.CurrentUICulture;
                    } else {
                        language = CultureInfo.GetCultureInfoByIetfLanguageTag(ui);
                    }
                }

                return language;
            }
            // Assigning null makes the next read load the stored setting again.
            set => language = value;
        }

        //Will show "###translation_key###" instead of the language when application.uiLanguageKey is set to 'true'. Only available when app is on the DEV update channel
        private static bool? isApplicationLanguageKeyEnabled = null;
        private static bool IsApplicationLanguageKeyEnabled {
            get {
                // Evaluated once per process, and both stored values must match exactly, so "DEV"
                // or "True" leave the flag off.
                if(isApplicationLanguageKeyEnabled == null) {
                    KeyValue applicationUiLanguageKey = AsyncHelpers.RunSync(async () => { return await KeyValue.GetKey("application.uiLanguageKey"); });
                    KeyValue channel = AsyncHelpers.RunSync(() => KeyValue.GetKey("update.channel2"));
                    isApplicationLanguageKeyEnabled = channel.Value.Equals("dev") && applicationUiLanguageKey.Value.Equals("true");
                }
                return isApplicationLanguageKeyEnabled.GetValueOrDefault();
            }
        }


        /// <summary>
        /// Returns "" for a null or empty key. When no text is found it returns the key itself,
        /// still passed through the line-break conversion. eSpeak and isEditorencoded are the
        /// names some callers give the same flag as asHtmlCode.
        /// </summary>
        public static string GetTranslation(string key, bool asHtmlCode = false, bool eSpeak = false, bool isEditorencoded = false) {
            asHtmlCode = asHtmlCode || eSpeak || isEditorencoded;
            if (string.IsNullOrEmpty(key)) {
                return "";
            }

            if (IsApplicationLanguageKeyEnabled) {
                return "###" + key + "###";
            } else {
                if(Device.RuntimePlatform == "UWP") {
                    if (translationDictionaryEnumerator == null) {
                        translationDictionaryEnumerator = TranslationResource.ResourceManager.GetResourceSet(Language, true, true).GetEnumerator();
                    }

                    //We always need ResetToFirst because we only have a single enumerator.
                    translationDictionaryEnumerator.Reset();

                    // Costs one pass over all entries per call, and the first key equal by ordinal
                    // comparison wins.
                    while (translationDictionaryEnumerator.MoveNext()) {
                        if (((string) translationDictionaryEnumerator.Key).Equals(key)) {
                            if (asHtmlCode) {
                                return ConvertToHtml(translationDictionaryEnumerator.Value.ToString());
                            } else {
                                return ConvertToPlainText(translationDictionaryEnumerator.Value.ToString());
                            }
                        }
                    }
                    // On this branch a missing key is returned as it is, without the line-break
                    // conversion the other branch applies.
                    return key;
                } else {
                    // GetString gives null only when neither Language nor any fallback culture has
                    // the key; the key itself then goes through the same conversion as found text.
                    string translation = resmgr.Value.GetString(key, Language);
                    if (translation == null) {
                        translation = key;
                    }

                    if (asHtmlCode) {
                        return ConvertToHtml(translation);
                    } else {
                        return ConvertToPlainText(translation);
                    }
                }
            }  
        }

        private static string ConvertToPlainText(string text) {
            // The pattern is two backslash characters, so the text a\\b becomes a, a newline, then
            // b.
            return text.Replace("\\\\", Environment.NewLine);
        }

        private static string ConvertToHtml(string text) {
            // Encoding runs first so that the inserted <br> tags stay markup, e.g. a<b\\c becomes
            // a&lt;b<br>c.
            return System.Net.WebUtility.HtmlEncode(text).Replace("\\\\", "<br>");
        }

        /// <summary>
        /// Unlike GetTranslation, ignores the ### developer flag and only reports whether the
        /// resources hold the key.
        /// </summary>
        public static bool HasTranslation(string key) {
            if (string.IsNullOrEmpty(key)) {
                return false;
            }

            if (Device.RuntimePlatform == "UWP") {
                if (translationDictionaryEnumerator == null) {
                    translationDictionaryEnumerator = TranslationResource.ResourceManager.GetResourceSet(Language, true, true).GetEnumerator();
                }

                //We always need ResetToFirst because we only have a single enumerator.
                translationDictionaryEnumerator.Reset();

                while (translationDictionaryEnumerator.MoveNext()) {
                    if (((string) translationDictionaryEnumerator.Key).Equals(key)) {
                        return true;
                    }
                }
            } else {
                // An empty resource string is not null, so it still counts as a translation.
                return resmgr.Value.GetString(key, Language) != null;
            }

            return false;
        }
    }
}
