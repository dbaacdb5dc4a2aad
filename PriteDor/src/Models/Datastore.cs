/*
 * Exposes persisted application settings as static typed properties built on string entries of a
 * key-value store. Each setting has a private accessor that fetches its entry by key on first use,
 * blocking on the async lookup, and keeps the entry in a static field for every later read and
 * write. Public properties convert between the stored string and a bool, enum, string, Version or
 * DateTime, and write back by assigning the entry's Value. Some setters do more: they raise change
 * events, write telemetry, switch the translation language, clear stored update data or push the
 * log level to the app. The date properties do not cache their entry and look it up again on each
 * read.
 */
using System;
using System.Globalization;

namespace PriteDor.Models
{
    public class Datastore
    {
        /// <summary>
        /// Entry caches. Each field stays null until its accessor first runs, and nothing in this
        /// class resets it afterwards, so the same entry object is reused for the rest of the
        /// process.
        /// </summary>
        private static BrilaTor.Models.DataStore.KeyValue? isShowCvInfoBoxEnabledKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? isWriteCvDirectEnabledKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? isShowWarningOnProgModeEnabledKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? isDirectionChangeDirectEnabledKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? applicationUserInterfaceModeKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? applicationUserInterfaceStyleKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? applicationFirstRunKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? applicationFirstRunVersionKeyValue;
        /// <summary>
        /// Caches the computed first-run-of-this-version answer rather than a store entry. It stays
        /// null while no platform service is available, so the check is retried on the next read.
        /// </summary>
        private static bool? applicationFirstRunVersion;
        private static BrilaTor.Models.DataStore.KeyValue? applicationShowSettingsKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? enableUpdateKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? baseDateInitKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? applicationLanguageKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? isApplicationLanguageKeyEnabledKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? updateChannelKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? isSmartProgrammerConnectDirectKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? isProjectFileFullCacheEnabledKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? projectFilterDefaultKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? appLogLevelKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? isSetSendExceptionLogKeyValue;
        private static BrilaTor.Models.DataStore.KeyValue? isSendExceptionLogKeyValue;

        #region Settings
        private static BrilaTor.Models.DataStore.KeyValue IsShowCvInfoBoxEnabledKeyValue
        {
            get
            {
                // Lazy load: the first caller blocks on the async key lookup. Every later call
                // returns the cached entry without touching the store.
                if (isShowCvInfoBoxEnabledKeyValue == null)
                {
                    isShowCvInfoBoxEnabledKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("application.showCvInfoBox"));
                }
                return isShowCvInfoBoxEnabledKeyValue;
            }
        }
        public static bool IsShowCvInfoBoxEnabled
        {
            get
            {
                // Any stored value other than exactly "false", including an empty or never-written
                // one, counts as enabled, so this setting defaults to on.
                return IsShowCvInfoBoxEnabledKeyValue.Value != "false";
            }
            set
            {
                IsShowCvInfoBoxEnabledKeyValue.Value = value ? "true" : "false";
            }
        }
        #endregion

        #region Settings
        private static BrilaTor.Models.DataStore.KeyValue IsWriteCvDirectEnabledKeyValue
        {
            get
            {
                if (isWriteCvDirectEnabledKeyValue == null)
                {
                    isWriteCvDirectEnabledKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("application.writeCvDirect"));
                }
                return isWriteCvDirectEnabledKeyValue;
            }
        }
        public static bool IsWriteCvDirectEnabled
        {
            get
            {
                // Defaults to on in the same way: only an exact "false" disables it.
                return IsWriteCvDirectEnabledKeyValue.Value != "false";
            }
            set
            {
                IsWriteCvDirectEnabledKeyValue.Value = value ? "true" : "false";
            }
        }
        #endregion

        #region Settings
        private static BrilaTor.Models.DataStore.KeyValue IsShowWarningOnProgModeEnabledKeyValue
        {
            get
            {
                if (isShowWarningOnProgModeEnabledKeyValue == null)
                {
                    isShowWarningOnProgModeEnabledKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("application.showWarningOnProgMode"));
                }
                return isShowWarningOnProgModeEnabledKeyValue;
            }
        }
        public static bool IsShowWarningOnProgModeEnabled
        {
            get
            {
                // Defaults to on: only an exact "false" disables it.
                return IsShowWarningOnProgModeEnabledKeyValue.Value != "false";
            }
            set
            {
                IsShowWarningOnProgModeEnabledKeyValue.Value = value ? "true" : "false";
            }
        }
        #endregion

        #region Settings
        private static BrilaTor.Models.DataStore.KeyValue IsDirectionChangeDirectEnabledKeyValue
        {
            get
            {
                if (isDirectionChangeDirectEnabledKeyValue == null)
                {
                    isDirectionChangeDirectEnabledKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("commandStation.stopBeforeDirectionChanging"));
                }
                return isDirectionChangeDirectEnabledKeyValue;
            }
        }
        public static bool IsDirectionChangeDirectEnabled
        {
            get
            {
                // Unlike the settings above, only an exact "true" enables this one, so an empty or
                // unknown value reads as off.
                return IsDirectionChangeDirectEnabledKeyValue.Value.Equals("true");
            }
            set
            {
                IsDirectionChangeDirectEnabledKeyValue.Value = value ? "true" : "false";
            }
        }
        #endregion

        #region ApplicationUserInterfaceModeKeyValue

        private static BrilaTor.Models.DataStore.KeyValue ApplicationUserInterfaceModeKeyValue
        {
            get
            {
                if (applicationUserInterfaceModeKeyValue == null)
                {
                    applicationUserInterfaceModeKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("application.interfaceMode"));
                }
                return applicationUserInterfaceModeKeyValue;
            }
        }

        public static Enums.eUserInterfaceMode ApplicationUserInterfaceMode
        {
            get
            {
                Enums.eUserInterfaceMode eUserInterfaceMode = Enums.eUserInterfaceMode.Default;
                // Only the exact string "expert" selects Expert. Any other stored text, including
                // empty, falls back to Default.
                if (ApplicationUserInterfaceModeKeyValue.Value == "expert")
                    eUserInterfaceMode = Enums.eUserInterfaceMode.Expert;

                return eUserInterfaceMode;
            }

            set
            {
                // Stores the lowercased enum name, for example Expert becomes "expert", which is
                // the form the getter compares against. The value is stored before the event
                // fires, so handlers that read this property see the new mode.
                ApplicationUserInterfaceModeKeyValue.Value = value.ToString().ToLower();
                BrilaTor.Models.DataStore.Telemetry.CreateEntry("app.settings", new System.Collections.Generic.Dictionary<string, string> { { "mode", value.ToString().ToLower() } });

                OnApplicationUserInterfaceModeChanged(new EventArgs());

            }
        }

        /// <summary>
        /// Raised on every assignment to ApplicationUserInterfaceMode, even when the new value
        /// equals the old one.
        /// </summary>
        public static event EventHandler<EventArgs> ApplicationUserInterfaceModeChanged;

        protected static void OnApplicationUserInterfaceModeChanged(EventArgs e)
        {
            // The sender passed to handlers is the current Xamarin.Forms Application, not this
            // static class.
            ApplicationUserInterfaceModeChanged?.Invoke(Xamarin.Forms.Application.Current, e);
        }
        #endregion

        #region ApplicationUserInterfaceStyleKeyValue

        private static BrilaTor.Models.DataStore.KeyValue ApplicationUserInterfaceStyleKeyValue
        {
            get
            {
                if (applicationUserInterfaceStyleKeyValue == null)
                {
                    applicationUserInterfaceStyleKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("application.interfaceStyle"));
                }
                return applicationUserInterfaceStyleKeyValue;
            }
        }

        public static Enums.eUserInterfaceStyle ApplicationUserInterfaceStyle
        {
            get
            {
                Enums.eUserInterfaceStyle eUserInterfaceStyle = Enums.eUserInterfaceStyle.Default;
                // Only "compress" maps to Compress; anything else reads as Default.
                if (ApplicationUserInterfaceStyleKeyValue.Value == "compress")
                    eUserInterfaceStyle = Enums.eUserInterfaceStyle.Compress;

                return eUserInterfaceStyle;
            }

            set
            {
                // Stored the same lowercased way as the mode, but unlike the mode setter no
                // telemetry entry is written here.
                ApplicationUserInterfaceStyleKeyValue.Value = value.ToString().ToLower();
                OnApplicationUserInterfaceStyleChanged(new EventArgs());

            }
        }

        public static event EventHandler<EventArgs> ApplicationUserInterfaceStyleChanged;

        protected static void OnApplicationUserInterfaceStyleChanged(EventArgs e)
        {
            ApplicationUserInterfaceStyleChanged?.Invoke(Xamarin.Forms.Application.Current, e);
        }
        #endregion


        #region ApplicationFirstRun

        private static BrilaTor.Models.DataStore.KeyValue ApplicationFirstRunKeyValue
        {
            get
            {
                if (applicationFirstRunKeyValue == null)
                {
                    applicationFirstRunKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("application.firstRun"));
                }
                return applicationFirstRunKeyValue;
            }
        }
        public static bool ApplicationFirstRun
        {
            get
            {
                // Reading has a side effect: it marks the run as seen. The first read against an
                // unmarked store returns true and every later read returns false, even within the
                // same session, so callers should read it once and keep the result.
                var firstRun = !ApplicationFirstRunKeyValue.Value.Equals("true");

                ApplicationFirstRunKeyValue.Value = "true";
                return firstRun;
            }
        }
        #endregion

        #region ApplicationFirstRunVersion

        private static BrilaTor.Models.DataStore.KeyValue ApplicationFirstRunVersionKeyValue
        {
            get
            {
                if (applicationFirstRunVersionKeyValue == null)
                {
                    applicationFirstRunVersionKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("application.firstRunVersion"));
                }
                return applicationFirstRunVersionKeyValue;
            }
        }

        /// <summary>
        /// Is this the first run of this software version
        /// </summary>
        public static bool ApplicationFirstRunVersion
        {
            get
            {
                // Computed once per process. A later call to SetApplicationRunVersion in the same
                // session therefore does not change the answer, and the answer holds for the whole
                // session.
                if (applicationFirstRunVersion == null)
                {
                    var platformSpecificCode = Xamarin.Forms.DependencyService.Get<BrilaTor.Interfaces.IPlatformSpecificCode>();
                    // Compares the stored version string with the running software version. When
                    // no platform service is registered, the cache stays null and the property
                    // returns false.
                    if (platformSpecificCode != null)
                        applicationFirstRunVersion = !ApplicationFirstRunVersionKeyValue.Value.Equals(platformSpecificCode.GetSoftwareVersion());
                }
                return applicationFirstRunVersion.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Records the running software version. From the next process start on,
        /// ApplicationFirstRunVersion returns false until the version changes, while
        /// ApplicationLastRunVersion reflects the new value immediately.
        /// </summary>
        public static void SetApplicationRunVersion()
        {
            var platformSpecificCode = Xamarin.Forms.DependencyService.Get<BrilaTor.Interfaces.IPlatformSpecificCode>();
            if (platformSpecificCode != null)
                ApplicationFirstRunVersionKeyValue.Value = platformSpecificCode.GetSoftwareVersion();
        }

        public static Version ApplicationLastRunVersion
        {
            get
            {
                try
                {
                    return new Version(ApplicationFirstRunVersionKeyValue.Value);
                }
                catch (Exception)
                {
                    return new Version(0, 0, 0, 0);
                }
            }
        }
        #endregion


        #region ApplicationShowSettings

        private static BrilaTor.Models.DataStore.KeyValue ApplicationShowSettingsKeyValue
        {
            get
            {
                if (applicationShowSettingsKeyValue == null)
                {
                    applicationShowSettingsKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("application.showSettingsOnStart"));
                }
                return applicationShowSettingsKeyValue;
            }
        }
        public static bool ApplicationShowSettings
        {
            get
            {
                // Defaults to true: only an exact "false" disables showing the settings on start.
                return !ApplicationShowSettingsKeyValue.Value.Equals("false");
            }
            set
            {
                ApplicationShowSettingsKeyValue.Value = value ? "true" : "false";
            }
        }
        #endregion

        #region EnableUpdateKeyValue

        private static BrilaTor.Models.DataStore.KeyValue EnableUpdateKeyValue
        {
            get
            {
                if (enableUpdateKeyValue == null)
                {
                    enableUpdateKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("application.update"));
                }
                return enableUpdateKeyValue;
            }
        }
        public static bool EnableUpdate
        {
            get
            {
                // Defaults to false: only an exact "true" enables updates.
                return EnableUpdateKeyValue.Value.Equals("true");
            }
            set
            {
                EnableUpdateKeyValue.Value = value ? "true" : "false";
            }
        }

        #endregion
        #region ApplicationFirstRunKeyValue

        private static BrilaTor.Models.DataStore.KeyValue BaseDateInitKeyValue
        {
            get
            {
                if (baseDateInitKeyValue == null)
                {
                    baseDateInitKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("application.base_data_init"));
                }
                return baseDateInitKeyValue;
            }
        }
        public static bool BaseDateInit
        {
            get
            {
                // Only an exact "true" counts as initialised, so a fresh store reads as false.
                return BaseDateInitKeyValue.Value.Equals("true");
            }
            set
            {
                BaseDateInitKeyValue.Value = value ? "true" : "false";
            }
        }
        #endregion

        #region Application Language

        private static BrilaTor.Models.DataStore.KeyValue ApplicationLanguageKeyValue
        {
            get
            {
                if (applicationLanguageKeyValue == null)
                {
                    applicationLanguageKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("application.uiLanguage"));
                }
                return applicationLanguageKeyValue;
            }
        }

        public static string ApplicationLanguage
        {
            get
            {
                // Returns the raw stored tag. An empty value is what the setter treats as "no
                // explicit language".
                return ApplicationLanguageKeyValue.Value;
            }
            set
            {
                // The entry is assigned first; the tag is resolved to a culture afterwards.
                ApplicationLanguageKeyValue.Value = value;

                // A null or empty value clears the translation language. Anything else is resolved
                // as an IETF tag, for example "de-DE".
                if (string.IsNullOrEmpty(value))
                    BrilaTor.Translation.Translation.Language = null;
                else
                    BrilaTor.Translation.Translation.Language = CultureInfo.GetCultureInfoByIetfLanguageTag(value);

                // Telemetry reports the two-letter code of the language now active in Translation,
                // for example "de" for "de-DE".
                BrilaTor.Models.DataStore.Telemetry.CreateEntry("app.settings", new System.Collections.Generic.Dictionary<string, string> { { "language", BrilaTor.Translation.Translation.Language.TwoLetterISOLanguageName } });
            }
        }

        private static BrilaTor.Models.DataStore.KeyValue IsApplicationLanguageKeyEnabledKeyValue
        {
            get
            {
                if (isApplicationLanguageKeyEnabledKeyValue == null)
                {
                    isApplicationLanguageKeyEnabledKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("application.uiLanguageKey"));
                }
                return isApplicationLanguageKeyEnabledKeyValue;
            }
        }
        public static bool IsApplicationLanguageKeyEnabled
        {
            get
            {
                // Only an exact "true" enables this setting, so it defaults to off.
                return IsApplicationLanguageKeyEnabledKeyValue.Value == "true";
            }
            set
            {
                IsApplicationLanguageKeyEnabledKeyValue.Value = value ? "true" : "false";
            }
        }
        #endregion

        #region Update
        private static BrilaTor.Models.DataStore.KeyValue UpdateChannelKeyValue
        {
            get
            {
                if (updateChannelKeyValue == null)
                {
                    updateChannelKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("update.channel2"));
                }
                return updateChannelKeyValue;
            }
        }

        public static string UpdateChannel
        {
            get
            {
                // Raw stored channel string, returned without validation.
                return UpdateChannelKeyValue.Value;
            }
            set
            {
                //Datenbank leeren, wenn sich der Update-Channel geändert hat
                if (!UpdateChannel.Equals(value))
                {
                    // Blocks until all four steps finish in order. Both cached tables are emptied,
                    // and their last-updated timestamps are blanked so that UpdateVersionFirmware
                    // and UpdateVersionProduktInformation read null afterwards.
                    BrilaTor.Helpers.AsyncHelpers.RunSync(async () =>
                    {
                        await BrilaTor.Models.DataStore.SoftwareVersion.Clear();
                        (await BrilaTor.Models.DataStore.KeyValue.GetKey("SoftwareVersionLastUpdatedAt")).Value = string.Empty;
                        await BrilaTor.Models.DataStore.SolderaProductInformation.Clear();
                        (await BrilaTor.Models.DataStore.KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt")).Value = string.Empty;
                    });
                }

                // The new channel is stored whether or not clearing ran, and only after clearing
                // has completed.
                UpdateChannelKeyValue.Value = value;
            }
        }

        #endregion

        #region SmartProgrammer
        private static BrilaTor.Models.DataStore.KeyValue IsSmartProgrammerConnectDirectKeyValue
        {
            get
            {
                if (isSmartProgrammerConnectDirectKeyValue == null)
                {
                    isSmartProgrammerConnectDirectKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("smartProgrammer.directConnect"));
                }
                return isSmartProgrammerConnectDirectKeyValue;
            }
        }
        public static bool IsSmartProgrammerConnectDirect
        {
            get
            {
                // Defaults to true: only an exact "false" turns off direct connect.
                return !IsSmartProgrammerConnectDirectKeyValue.Value.Equals("false");
            }
            set
            {
                IsSmartProgrammerConnectDirectKeyValue.Value = value ? "true" : "false";
            }
        }
        #endregion
        #region ProjektConfig
        private static BrilaTor.Models.DataStore.KeyValue IsProjectFileFullCacheEnabledKeyValue
        {
            get
            {
                if (isProjectFileFullCacheEnabledKeyValue == null)
                {
                    isProjectFileFullCacheEnabledKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("projectFile.fullCache"));
                }
                return isProjectFileFullCacheEnabledKeyValue;
            }
        }
        public static bool IsProjectFileFullCacheEnabled
        {
            get
            {
                // Defaults to false: only an exact "true" enables full caching.
                return IsProjectFileFullCacheEnabledKeyValue.Value.Equals("true");
            }
            set
            {
                IsProjectFileFullCacheEnabledKeyValue.Value = value ? "true" : "false";
            }
        }

        private static BrilaTor.Models.DataStore.KeyValue ProjectFilterDefaultKeyValue
        {
            get
            {
                if (projectFilterDefaultKeyValue == null)
                {
                    projectFilterDefaultKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("projectFile.defaultFilter"));
                }
                return projectFilterDefaultKeyValue;
            }
        }
        public static string ProjectFilterDefault
        {
            get
            {
                // Raw filter string, stored and returned without any checking.
                return ProjectFilterDefaultKeyValue.Value;
            }
            set
            {
                ProjectFilterDefaultKeyValue.Value = value;
            }
        }
        #endregion

        #region SmartProgrammer
        private static BrilaTor.Models.DataStore.KeyValue AppLogLevelKeyValue
        {
            get
            {
                if (appLogLevelKeyValue == null)
                {
                    appLogLevelKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("smartProgrammer.loglevel"));
                }
                // Runs on every access, not only the first load. A non-integer value, including an
                // empty one, is reset to "0", which guarantees that the int.Parse calls in the
                // flag properties below succeed.
                if (!int.TryParse(appLogLevelKeyValue.Value, out int test1))
                {
                    appLogLevelKeyValue.Value = "0";
                }
                return appLogLevelKeyValue;
            }
        }

        public static bool IsAppLogLevelSql
        {
            get
            {
                // The log level is a bitmask. Value 2 is SQL, 4 is PSP and 8 is Webservice; this
                // getter tests the SQL bit.
                return (int.Parse(AppLogLevelKeyValue.Value) & 0b00000010) > 0;
            }
            set
            {
                // Sets or clears only the SQL bit. For example, a stored "6" with the flag cleared
                // gives 6 & 253 = 4. The mask is eight bits wide, so any bits above bit 7 are
                // dropped as well.
                if (value)
                    AppLogLevelKeyValue.Value = (int.Parse(AppLogLevelKeyValue.Value) | 0b00000010).ToString();
                else
                    AppLogLevelKeyValue.Value = (int.Parse(AppLogLevelKeyValue.Value) & 0b11111101).ToString();


                // After storing, the combined mask is pushed to App.LogLevel so the change applies
                // at once.
                BrilaTor.Models.App.LogLevel = (uint)int.Parse(AppLogLevelKeyValue.Value);
            }
        }

        public static bool IsAppLogLevelPSP
        {
            get
            {
                // Tests bit value 4.
                return (int.Parse(AppLogLevelKeyValue.Value) & 0b00000100) > 0;
            }
            set
            {
                // Same set/clear pattern on bit value 4; for example, "2" with the flag set
                // becomes 2 | 4 = 6.
                if (value)
                    AppLogLevelKeyValue.Value = (int.Parse(AppLogLevelKeyValue.Value) | 0b00000100).ToString();
                else
                    AppLogLevelKeyValue.Value = (int.Parse(AppLogLevelKeyValue.Value) & 0b11111011).ToString();

                // Propagates the updated mask to the app.
                BrilaTor.Models.App.LogLevel = (uint)int.Parse(AppLogLevelKeyValue.Value);
            }
        }

        public static bool IsAppLogLevelWebservice
        {
            get
            {
                // Tests bit value 8.
                return (int.Parse(AppLogLevelKeyValue.Value) & 0b00001000) > 0;
            }
            set
            {
                // Same pattern on bit value 8; clearing it from "14" gives 14 & 247 = 6.
                if (value)
                    AppLogLevelKeyValue.Value = (int.Parse(AppLogLevelKeyValue.Value) | 0b00001000).ToString();
                else
                    AppLogLevelKeyValue.Value = (int.Parse(AppLogLevelKeyValue.Value) & 0b11110111).ToString();

                // Propagates the updated mask to the app.
                BrilaTor.Models.App.LogLevel = (uint)int.Parse(AppLogLevelKeyValue.Value);
            }
        }
        #endregion

        #region Scenario Automatik
        public static DateTime? UpdateVersionAutomaticScenario
        {
            get
            {
                //Wird ein alter Eintrag einfach ein leeres Ergebnis zurück
                try
                {
                    // The entry is looked up again on every read rather than cached. Only the
                    // exact "yyyy-MM-dd HH:mm:ss" form in the invariant culture parses; anything
                    // else, including an empty string, throws and yields null.
                    return DateTime.ParseExact(BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("AutomaticScenarioLastUpdatedAt")).Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        #endregion

        #region Soldera SmartProgrammer Software
        /// <summary>
        /// Auslesen des letzte Update-Zeite
        /// </summary>
        public static DateTime? UpdateVersionFirmware
        {
            get
            {
                //Wird ein alter Eintrag einfach ein leeres Ergebnis zurück
                try
                {
                    // Reads the timestamp that the UpdateChannel setter blanks on a channel
                    // change, so after such a change this property returns null.
                    return DateTime.ParseExact(BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("SoftwareVersionLastUpdatedAt")).Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        #endregion

        #region Produkt Informationen
        public static DateTime? UpdateVersionProduktInformation
        {
            get
            {
                //Wird ein alter Eintrag einfach ein leeres Ergebnis zurück
                try
                {
                    // Also blanked by the UpdateChannel setter. The key spelling here must match
                    // the one used there exactly.
                    return DateTime.ParseExact(BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("SolderaProduktInformationLastUpdatedAt")).Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        #endregion

        #region Send Excpeption Log
        /// <summary>
        /// Records whether the user has made a choice at all, separately from the choice itself.
        /// </summary>
        private static BrilaTor.Models.DataStore.KeyValue IsSetSendExceptionLogKeyValue
        {
            get
            {
                if (isSetSendExceptionLogKeyValue == null)
                {
                    isSetSendExceptionLogKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("sendExceptionLog.isSet"));
                }
                return isSetSendExceptionLogKeyValue;
            }
        }
        /// <summary>
        /// Holds the choice itself; it is only consulted once the entry above reads "true".
        /// </summary>
        private static BrilaTor.Models.DataStore.KeyValue IsSendExceptionLogKeyValue
        {
            get
            {
                if (isSendExceptionLogKeyValue == null)
                {
                    isSendExceptionLogKeyValue = BrilaTor.Helpers.AsyncHelpers.RunSync(async () => await BrilaTor.Models.DataStore.KeyValue.GetKey("sendExceptionLog.value"));
                }
                return isSendExceptionLogKeyValue;
            }
        }

        /// <summary>
        /// Tri-state value: null means no choice has been recorded, otherwise the recorded yes or
        /// no.
        /// </summary>
        public static bool? IsSendExceptionLog
        {
            get
            {
                // Until the is-set entry is exactly "true", the stored choice is ignored and null
                // is returned.
                if (!IsSetSendExceptionLogKeyValue.Value.Equals("true"))
                    return null;
                return IsSendExceptionLogKeyValue.Value.Equals("true");
            }
            set
            {
                // Marks the choice as made even when null is assigned. Null is then stored as
                // "false", so the getter returns false rather than null from then on.
                IsSetSendExceptionLogKeyValue.Value = "true";
                IsSendExceptionLogKeyValue.Value = value == true ? "true" : "false";
            }
        }

        #endregion
    }
}
