namespace Torvoza.Core
{
    public static class LanguageManager
    {
        // The program ships no translations, so the text is returned as it is given.
        public static string GetLanguage(string formName, string controlName, string text)
        {
            return text;
        }
    }
}
