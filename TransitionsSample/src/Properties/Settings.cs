/*
 * Holds the program's user-scoped settings, shared through Default. Each property reads and writes
 * the base class's indexer under its own name. The DefaultSettingValue text is converted to the
 * property's type, so "True" gives a bool and "-1" an int. Changes outlast the run only once Save
 * is called on the instance.
 */
using System.Configuration;

namespace TransitionsSample.Properties
{
    /// <summary>
    /// The program's user settings, kept by the standard settings provider.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Built once when the class loads and wrapped by Synchronized, so access through it is
        /// locked; every read of Default returns this same object.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("en")]
        public string sLanguage
        {
            // The indexer key must match the property's name, or the lookup finds no such setting
            // and throws.
            get { return (string)this["sLanguage"]; }
            set { this["sLanguage"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Photo Slideshow")]
        public string AppTitleBar
        {
            get { return (string)this["AppTitleBar"]; }
            set { this["AppTitleBar"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1.0")]
        public string AppVersion
        {
            get { return (string)this["AppVersion"]; }
            set { this["AppVersion"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string s_Order_URL
        {
            get { return (string)this["s_Order_URL"]; }
            set { this["s_Order_URL"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool TrialVersion
        {
            // Read by ucTransitions.CreateEffect each time a transition is made and passed on to
            // Transition.CreateTransition.
            get { return (bool)this["TrialVersion"]; }
            set { this["TrialVersion"] = value; }
        }

        /// <summary>
        /// -1 until the first fade calibrates it (FadeTransition.Finish).
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("-1")]
        public int fSpeedFactor
        {
            get { return (int)this["fSpeedFactor"]; }
            set { this["fSpeedFactor"] = value; }
        }
    }
}
