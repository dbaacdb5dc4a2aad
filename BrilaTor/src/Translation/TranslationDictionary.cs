/*
 * A map from lowercase two-letter language codes to text that also raises property-change events.
 * The string constructor accepts either a serialized JSON map or plain text, and text that fails
 * to parse is stored under the code of the current Translation.Language. Translation reads and
 * writes the entry for that code, while TranslationAll, FromString and FromDictionary fill several
 * entries at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using SQLite;

namespace BrilaTor.Translation {
    public class TranslationDictionary : Dictionary<string, string>, INotifyPropertyChanged, IDisposable {

        public TranslationDictionary() : base() { }

        //Create TranslationDictionary from JSON strings and converts old singular translations to the new dictionary syntax with the current language as key.
        public TranslationDictionary( string translation ) : base() {
            try {
                // Valid JSON that parses to null, such as the text null, makes dic.Keys throw, so
                // the catch below stores the raw text.
                Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(translation);
                foreach (string key in dic.Keys)
                    Add(key, dic[key]);
            } catch (Exception) {
                // With Language en-US, the text Hello becomes the single entry en = Hello.
                Add(BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower(), translation);
            }

        }

        /// <summary>
        /// Returns a new instance on each read, so changes to one never reach another.
        /// </summary>
        public static TranslationDictionary Empty { get { return new TranslationDictionary(); } }

        public string Translation {
            get {
                // A missing code yields an empty string rather than null.
                if (ContainsKey(BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower()))
                    return this[BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower()];
                else
                    return string.Empty;
            }
            set {
                // Adds the entry when the current language has none, and otherwise overwrites it.
                this[BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName.ToLower()] = value;
                // Listeners receive "Translation" as the property name.
                this.OnPropertyChanged(nameof(Translation));
            }
        }

        public string TranslationAll {
            set {
                // Keys are copied first because assigning through the indexer while enumerating
                // Keys would invalidate the enumerator. Only languages already present change, so
                // an empty dictionary stays empty but still raises the event.
                foreach (string key in Keys.ToArray()) {
                    this[key] = value;
                }
                this.OnPropertyChanged(nameof(TranslationAll));
            }
        }

        /// <summary>
        /// True when there are no entries or every value is null or empty.
        /// </summary>
        public bool IsEmpty {
            get {
                foreach (string key in Keys) {
                    if (!string.IsNullOrEmpty(this[key]))
                        return false;
                }
                return true;
            }
        }

        public static TranslationDictionary FromDictionary( Dictionary<string, string> dictionary ) {
            TranslationDictionary translation = new TranslationDictionary();
            // A null source yields an empty dictionary.
            if (dictionary != null)
                foreach (string key in dictionary.Keys)
                    translation.Add(key, dictionary[key]);
            // No handler can be attached to the new instance yet, so this raises nothing.
            translation.OnPropertyChanged(nameof(FromDictionary));
            return translation;
        }

        public string ToJson() {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// The current language's entry, or an empty string when that code is absent.
        /// </summary>
        public override string ToString() {
            return this.Translation;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged( [CallerMemberName]string propertyName = "" ) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose( bool disposing ) {
            // Only clears the entries, and the object stays usable afterwards.
            Clear();
        }

        public static TranslationDictionary FromString(string value) {
            TranslationDictionary translation = new TranslationDictionary();
            // On a fresh instance ContainsKey is always false, so each of the seven codes is added
            // with the same value.
            string[] languages = { "de", "en", "fr", "it", "nl", "pl", "ru" };
            foreach(string language in languages) {
                if (translation.ContainsKey(language))
                    translation[language] = value;
                else
                    translation.Add(language, value);
            }

            return translation;
        }
    }
}
