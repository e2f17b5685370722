namespace SOLRATIA.dakota.Datentypen.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class GesonderteAbsenderNummer : global::System.Configuration.ApplicationSettingsBase {
        
        private static GesonderteAbsenderNummer defaultInstance = ((GesonderteAbsenderNummer)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new GesonderteAbsenderNummer())));
        
        public static GesonderteAbsenderNummer Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die {0} ist leer.")]
        public string IsEmpty {
            get {
                return ((string)(this["IsEmpty"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die {0} muss {1}-stellig sein.")]
        public string HasInvalidLength {
            get {
                return ((string)(this["HasInvalidLength"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die {0} darf ab der {1}. Stelle nur Ziffern enthalten!")]
        public string OnlyDigitsAllowed {
            get {
                return ((string)(this["OnlyDigitsAllowed"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die {0} muss mit \"{1}\" beginnen!")]
        public string PraefixWrong {
            get {
                return ((string)(this["PraefixWrong"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die Prüfziffer der {0} ist nicht gültig.")]
        public string CheckDigitWrong {
            get {
                return ((string)(this["CheckDigitWrong"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die {0} {1} ist nicht zulässig.")]
        public string NotOnlyNull {
            get {
                return ((string)(this["NotOnlyNull"]));
            }
        }
    }
}
