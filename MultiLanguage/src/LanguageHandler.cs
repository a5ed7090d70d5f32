using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;



namespace MultiLanguage
{
    /// <summary>
    /// Provides a centralized instance for the Language Dictionary, which is used for multilanguage support.
    /// </summary>
    public class LanguageHandler
    {
        #region fields

        /// <summary>
        /// Provides the path to where the executable lives.
        /// </summary>
        private static readonly string SoftwareInstallationPath = Path.GetDirectoryName( Application.ExecutablePath );

        private static LanguageHandler _me;
        private static Dictionary<Int32, Dictionary<string, string>> _dic;
        private static List<string> _languages;

        private static readonly object SyncRoot = new Object();

        #endregion

        #region properties

        public TextMode CurrentTextMode { get; set; }

        public String Language { get; private set; }
        #endregion

        #region constructor

        private LanguageHandler( string lang, TextMode mode )
        {
            Language = lang;
            CurrentTextMode = mode;
        }
        #endregion

        #region methods

        /// <summary>
        /// Returns an instance from the LanguageHandler.
        /// </summary>
        /// <param name="lang">Language which should be represend in this LanguageHandler instance.</param>
        /// <param name="mode">Modus of this instance.</param>
        /// <returns>LanguageHandler instance.</returns>
        public static LanguageHandler InitInstance( string lang, TextMode mode )
        {
            // Double-checked lock, so the files are loaded only once per process.
            if( _me == null )
            {
                lock( SyncRoot )
                {
                    if( _me == null )
                    {
                        // _me is assigned after _dic and _languages are loaded, so another thread
                        // that skips the lock never sees it before. If loading throws, _me stays
                        // null and the next call loads again.
                        _dic = LanguageController.GetLanguageDictionary( SoftwareInstallationPath );
                        _languages = LanguageController.GetSupportedLanguages(SoftwareInstallationPath);
                        _me = new LanguageHandler( lang, mode );
                    }
                }
            }
            // Every call overwrites the shared language and mode, so all holders of the instance
            // see the latest values.
            _me.Language = lang;
            _me.CurrentTextMode = mode;
            return _me;
        }

        /// <summary>
        /// This method returns the translation from a text key.
        /// <br />If we are in StandardText mode, the standard text will always appear.
        /// <br />If we are in Normal mode, if a translation is available that will be used otherwise it will use the standard text.
        /// <br />If we are in TermCode mode, every time the key-number will appear.
        /// <br />If we are in MissingText mode, translated texts show the key-number, missing translations show the standard text and are logged.
        /// </summary>
        /// <param name="textKey">Numer of the text key.</param>
        /// <param name="standardText">Default text which should be used.</param>
        /// <returns>Depending on mode either key-number or a text to be showen.</returns>
        public string GetAppellation( int textKey, string standardText )
        {
            // In TermCode mode, write every text appearance to a log-file,
            // using the translation if available, otherwise the standard text.
            if( CurrentTextMode == TextMode.TermCode )
            {
                // Without a dictionary every key counts as missing.
                if( _dic == null || !_dic.ContainsKey( textKey ) )
                {
                    // Debug.Assert shows a dialog only in debug builds; in release builds only the
                    // log line remains.
                    Debug.Assert( false,
                                 String.Format(
                                     "Text key {0} is missing in all languages, using standard text as value.",
                                     textKey ) );
                    LogString( string.Format( "{0}\t{1}", textKey, standardText ) );
                }
                else
                {
                    Dictionary<String, String> dicForSpecificKey = _dic[ textKey ];
                    if( !dicForSpecificKey.ContainsKey( Language ) )
                    {
                        Debug.Assert( false,
                                     String.Format(
                                         "Language {0} is not available for text key {1}, using standard text as value.",
                                         Language,
                                         textKey ) );
                        LogString( string.Format( "{0}\t{1}", textKey, standardText ) );
                    }
                    else
                    {
                        LogString( string.Format( "{0}\t{1}", textKey, dicForSpecificKey[ Language ] ) );
                    }
                }
                // Key -1 marks text with no key, so the standard text is shown instead of "-1".
                if( textKey == -1 )
                    return standardText;
                else
                    return textKey.ToString();
            }
            else if( CurrentTextMode == TextMode.StandardText )
                return standardText;
            else
            {
                if( CurrentTextMode == TextMode.MissingText )
                {
                    // In MissingText mode a -1 key is logged as not in the file before the
                    // dictionary is consulted.
                    if( textKey == -1 )
                    {
                        LogString( "Language: " + Language + ", missing key: " + textKey +
                                  ", standard output message: " + standardText + ", TEXT NOT IN FILE -> Text not Translated" );
                        return standardText;
                    }
                }

                // Normal and MissingText fall back to the standard text when no dictionary was
                // loaded.
                if( _dic == null ) return standardText;

                if( CurrentTextMode == TextMode.MissingText )
                {
                    if( _dic.ContainsKey( textKey ) )
                    {
                        if( _dic[ textKey ].ContainsKey( Language ) )
                        {
                            // A translation of "X" or an empty string counts as untranslated. It
                            // is logged, but the raw "X" or empty value is returned, not the
                            // standard text.
                            if( _dic[textKey][ Language ] == "X" || _dic[ textKey ][ Language ] == "")
                            {
                                LogString( "Language: " + Language + ", key: " + textKey + " BUT translation is \"X\" or an empty string, standard output message: " + standardText );
                                return _dic[ textKey ][ Language ];
                            }
                            else
                                return textKey.ToString();
                        }
                        else
                        {
                            LogString( "Language: " + Language + ", missing key: " + textKey +
                                       ", standard output message: " + standardText );
                            return standardText;
                        }
                    }
                    else
                    {
                        LogString( "Language: " + Language + ", missing key: " + textKey +
                                   ", standard output message: " + standardText );
                        return standardText;
                    }
                }

                // Normal mode returns the translation, or the standard text when either the key or
                // the language is missing.
                if( _dic.ContainsKey( textKey ) )
                {
                    if( _dic[ textKey ].ContainsKey( Language ) )
                    {
                        return _dic[ textKey ][ Language ];
                    }
                    else return standardText;
                }
                else return standardText;
            }
        }

        /// <summary>
        /// Returns all avilable languages.
        /// </summary>
        /// <returns>List of available languages.</returns>
        public static List<string> GetLanguages()
        {
            // Null until InitInstance has run.
            return _languages;
        }

        /// <summary>
        /// Appends one line per call, opening and closing the file each time. Any write failure,
        /// such as a missing log folder, is silently dropped.
        /// </summary>
        private static void LogString( string logMe )
        {
            logMe += "\r\n";
            try
            {
                // If Write throws, the writer is not closed before the catch.
                var objWriter = new StreamWriter( SoftwareInstallationPath + "\\log\\ServiceLog.txt", true );
                objWriter.Write( logMe );
                objWriter.Close();
            }
            catch
            {
                // Exception. Happens if the specified path does not exist.
                // Ignore it.
            }
        }
        #endregion
    }

    /// <summary>
    /// Provides various modus on how to handle text, when GetAppellation of LanguageHandler is called.
    /// </summary>
    public enum TextMode
    {
        /// <summary>
        /// The numeric values may be stored or passed around, so reordering them changes meaning.
        /// </summary>
        TermCode       = 0,
        StandardText   = 1,
        Normal         = 2,
        MissingText    = 3,
        None,
        Debug
    }
}
