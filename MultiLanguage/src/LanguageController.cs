/*
 * Loads translation tables from tab-separated files in the Files folder under the given directory.
 * Language.txt is read as UTF-16. Its header names a language at column 13 and every fourth column
 * after that, and each data row carries an integer key in column 1 with its texts in those same
 * columns. GetLanguageDictionary parses the header with GetLanguages, then hands the same reader
 * to FillLanguageDictionary, so the data rows are read from where the header ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MultiLanguage
{
    public class LanguageController
    {
        public static Dictionary<Int32, Dictionary<string, string>> GetLanguageDictionary( string directory )
        {
            var resultDictionary = new Dictionary<Int32, Dictionary<string, string>>();
            using ( var reader = new StreamReader( directory + "\\Files" + "\\Language.txt", Encoding.Unicode ) )
            {
                // The first line is discarded, so the language header is taken from the second
                // line.
                reader.ReadLine();
                var headerLine = reader.ReadLine();
                var allLanguages = GetLanguages( headerLine );

                // If the header names no language, an empty dictionary is returned.
                if( allLanguages != null && allLanguages.Count > 0 )
                {
                    resultDictionary = FillLanguageDictionary( reader, allLanguages );
                }
                reader.Close();
            }
            return resultDictionary;
        }

        private static Dictionary<int, Dictionary<string, string>> FillLanguageDictionary( StreamReader objReader,
                                                                                      List<string> allLanguages )
        {
            var result = new Dictionary<int, Dictionary<string, string>>();
            string line;
            while( ( line = objReader.ReadLine() ) != null )
            {
                var langDictionary = new Dictionary<string, string>();
                int keyNumber;

                var allParts = line.Split( '\t' );

                // Rows with fewer than two fields, a non-numeric key, or a key of zero or below
                // are skipped.
                if( allParts.Length > 1 && Int32.TryParse( allParts[ 1 ], out keyNumber ) && keyNumber > 0 )
                {
                    // When a key repeats, the first row wins and later rows are ignored.
                    if( !result.ContainsKey( keyNumber ) )
                    {
                        // Language n is read from column 13 + 4n, so the third language (n = 2)
                        // comes from column 21; short rows stop early and give fewer languages.
                        int column = 13;
                        for( int langPos = 0; langPos < allLanguages.Count && column < allParts.Length; langPos++ )
                        {
                            langDictionary.Add( allLanguages[ langPos ], allParts[ column ] );
                            column += 4;
                        }
                        result.Add( keyNumber, langDictionary );
                    }
                }
            }
            return result;
        }

        private static List<string> GetLanguages( string headerLine )
        {
            var languages = new List<string>();
            var languagesWords = headerLine.Split( '\t' );
            for( int i = 13; i < languagesWords.Length; i += 4 )
            {
                // The name is cut before the first ':' or '%', so "de:German" becomes "de".
                var indexOfAny = languagesWords[ i ].IndexOfAny( new[] { ':', '%' } );
                languages.Add( indexOfAny >= 0 ? languagesWords[ i ].Substring( 0, indexOfAny ) : languagesWords[ i ] );
            }

            // Null rather than an empty list when the header has 13 or fewer fields.
            return languages.Count > 0 ? languages : null;
        }

        public static List<string> GetSupportedLanguages( string directory )
        {
            var streamReader = new StreamReader( directory + "\\Files" + "\\supportedLanguages.txt", Encoding.Default );
            var content = streamReader.ReadToEnd();
            streamReader.Close();

            var lines = content.Replace( "\r", "" ).Split( '\n' );

            // Blank lines are dropped, but kept lines are not trimmed.
            return lines.Where( language => language.Trim().Length != 0 ).ToList();
        }

        public static List<string> GetAvaliableLanguagues( string directory )
        {
            List<string> result = null;
            using ( var reader = new StreamReader( directory + "\\Files" + "\\Language.txt", Encoding.Unicode ) )
            {
                var firstLine = reader.ReadLine();
                // The header is taken from the first line here, not the second.
                if( !string.IsNullOrEmpty( firstLine ) ) result = GetLanguages( firstLine );
                reader.Close();
            }

            return result;
        }
    }
}
