/*
 * Declares the user-scoped settings as typed properties over ApplicationSettingsBase's
 * string-keyed store. When nothing has been saved, the DefaultSettingValue strings are converted
 * to each property's type, and every getter casts the stored object back to that type. Changes
 * persist only through Save() on the shared Default instance.
 */
using System.Configuration;

namespace ITSLite.Properties
{
    /// <summary>
    /// The user's settings, kept between starts by Save(). Empty paths are filled at start
    /// (Program.Main) and in the options.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that calls from several threads are serialised.
        /// Default hands out this single wrapper, so every part of the program reads and writes the
        /// same values.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default { get { return defaultInstance; } }

        /// <summary>
        /// The indexer key must match the property name exactly; a key with no matching property
        /// makes ApplicationSettingsBase throw SettingsPropertyNotFoundException at access.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string softwareInstallationPath { get { return (string)this["softwareInstallationPath"]; } set { this["softwareInstallationPath"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string pdfPath { get { return (string)this["pdfPath"]; } set { this["pdfPath"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string txtPath { get { return (string)this["txtPath"]; } set { this["txtPath"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string logoPath { get { return (string)this["logoPath"]; } set { this["logoPath"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string pdfAuthor { get { return (string)this["pdfAuthor"]; } set { this["pdfAuthor"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string printDefault { get { return (string)this["printDefault"]; } set { this["printDefault"] = value; } }

        [UserScopedSetting, DefaultSettingValue("English")]
        public string language { get { return (string)this["language"]; } set { this["language"] = value; } }

        /// <summary>
        /// The "True"/"False" default strings become bool when first read, which lets the unboxing
        /// (bool) cast succeed; a stored value of any other type would throw InvalidCastException.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool print { get { return (bool)this["print"]; } set { this["print"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool savePdf { get { return (bool)this["savePdf"]; } set { this["savePdf"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool saveTxt { get { return (bool)this["saveTxt"]; } set { this["saveTxt"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool SplitPath { get { return (bool)this["SplitPath"]; } set { this["SplitPath"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool addLogo { get { return (bool)this["addLogo"]; } set { this["addLogo"] = value; } }
    }
}
