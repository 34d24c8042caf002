/*
 * Holds one user-scoped setting, ShowEnabledDevicesOnly, which defaults to false and is read and
 * written through the ApplicationSettingsBase indexer.
 */
namespace NorreRo.FLV.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the single shared instance for use from several threads; Default
        /// returns this same object each time.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowEnabledDevicesOnly {
            get {
                return ((bool)(this["ShowEnabledDevicesOnly"]));
            }
            set {
                // Assigning changes the value in memory; it is stored for the user only when Save
                // is called on the settings object.
                this["ShowEnabledDevicesOnly"] = value;
            }
        }
    }
}
