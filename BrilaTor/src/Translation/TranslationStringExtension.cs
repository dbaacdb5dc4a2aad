namespace BrilaTor.Translation {
    /// <summary>
    /// Lets a translation key be read as "toolbar.next".Translate(); the same lookup as
    /// Translation.GetTranslation(key).
    /// </summary>
    public static class TranslationStringExtension {
        public static string Translate(this string key) {
            return Translation.GetTranslation(key);
        }
    }
}
