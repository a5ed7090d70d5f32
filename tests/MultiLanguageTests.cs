/*
 * Tests the MultiLanguage library: text lookup by id in each text mode, the lists of languages,
 * and the rules for reading the tab-separated language file. The file-reading tests write
 * Files/Language.txt and supportedLanguages.txt into fresh temporary folders.
 */
using System;
using System.IO;
using System.Text;
using MultiLanguage;
using Xunit;

// The translator is one instance per process; tests that switch its mode must not overlap.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ITSLite.Tests
{
    public class MultiLanguageTests
    {
        [Fact]
        public void TextByIdInEachTextMode()
        {
            var handler = LanguageHandler.InitInstance("Deutsch", TextMode.Normal);
            // Id 5200001 has a German text; id 999 has none and falls back to the text passed in.
            Assert.Equal("Seite", handler.GetAppellation(5200001, "Page"));
            Assert.Equal("Fallback", handler.GetAppellation(999, "Fallback"));

            handler.CurrentTextMode = TextMode.StandardText;
            Assert.Equal("Page", handler.GetAppellation(5200001, "Page"));

            handler.CurrentTextMode = TextMode.TermCode;
            Assert.Equal("5200001", handler.GetAppellation(5200001, "Page"));
            // TermCode shows the id, but a negative id falls back to the standard text.
            Assert.Equal("No key", handler.GetAppellation(-1, "No key"));

            // Translated texts show their id, missing ones the standard text.
            handler.CurrentTextMode = TextMode.MissingText;
            Assert.Equal("5200001", handler.GetAppellation(5200001, "Page"));
            Assert.Equal("Fallback", handler.GetAppellation(999, "Fallback"));
        }

        [Fact]
        public void LanguageLists()
        {
            LanguageHandler.InitInstance("English", TextMode.Normal);
            Assert.Equal(new[] { "English", "Deutsch" }, LanguageHandler.GetLanguages());
            string dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
            Assert.Equal(new[] { "English", "Deutsch" }, LanguageController.GetAvaliableLanguagues(dir));
        }

        private static string Row(string id, params string[] texts)
        {
            // Column 1 holds the id and the texts sit every fourth column from 13: two texts give
            // 18 columns with texts at 13 and 17, and the unset entries join as empty strings.
            var cols = new string[13 + 4 * (texts.Length - 1) + 1];
            cols[1] = id;
            for (int i = 0; i < texts.Length; i++)
                cols[13 + 4 * i] = texts[i];
            return string.Join("\t", cols);
        }

        private static string WriteFiles(string languageText, string supported)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Files"));
            // Language.txt is written as UTF-16 (Encoding.Unicode).
            File.WriteAllText(Path.Combine(dir, "Files", "Language.txt"), languageText, Encoding.Unicode);
            File.WriteAllText(Path.Combine(dir, "Files", "supportedLanguages.txt"), supported);
            return dir;
        }

        [Fact]
        public void ReadingRulesOfTheLanguageFile()
        {
            string header = Row("Id", "EN:gb", "DE%de");
            // The header appears twice; codes are the part before ":" or "%", so "EN:gb" gives EN.
            // Only the first row for id 7 counts, a row may lack a language, and the ids "x" and 0
            // are skipped.
            string dir = WriteFiles(string.Join("\r\n", header, header,
                Row("7", "one", "eins"),
                Row("7", "seven", "sieben"),
                Row("8", "short"),
                Row("x", "bad", "schlecht"),
                Row("0", "zero", "null")), "");

            Assert.Equal(new[] { "EN", "DE" }, LanguageController.GetAvaliableLanguagues(dir));
            var dic = LanguageController.GetLanguageDictionary(dir);
            Assert.Equal(new[] { 7, 8 }, dic.Keys);
            Assert.Equal("eins", dic[7]["DE"]);
            Assert.Equal("short", dic[8]["EN"]);
            Assert.False(dic[8].ContainsKey("DE"));
        }

        [Fact]
        public void SupportedLanguagesSkipBlankLines()
        {
            string dir = WriteFiles(Row("Id", "EN"), "English\r\n\r\n  \nDeutsch \n");
            // Blank and whitespace-only lines are skipped, while trailing spaces on a name are
            // kept; a file whose header follows an empty first line gives an empty dictionary.
            Assert.Equal(new[] { "English", "Deutsch " }, LanguageController.GetSupportedLanguages(dir));
            Assert.Empty(LanguageController.GetLanguageDictionary(WriteFiles("\r\n" + Row("Id"), "")));
        }
    }
}
