/*
 * Holds the licence service address and the licence key as user-scoped settings, reached through
 * one shared instance. License reads the address for each service call and sends the key with the
 * licence check, and ConfigTemplate sets every setting back to its default.
 */
namespace AcInsertBlockBatch.Properties {
    using System.Configuration;


    /// <summary>
    /// The plug-in's settings; the user's values are kept in the user's configuration.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that access is locked, which matters because the
        /// licence check reads these values on a background thread.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Address of the licence service.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("http://localhost:8733/CyveLio")]
        public string LicenseServiceAddress {
            get {
                return ((string)(this["LicenseServiceAddress"]));
            }
            set {
                this["LicenseServiceAddress"] = value;
            }
        }
        
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string LicenseKey {
            get {
                return ((string)(this["LicenseKey"]));
            }
            set {
                this["LicenseKey"] = value;
            }
        }
    }
}
