namespace SOLRATIA.dakota.Datentypen.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class ZahlstellenNummer : global::System.Configuration.ApplicationSettingsBase {
        
        private static ZahlstellenNummer defaultInstance = ((ZahlstellenNummer)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ZahlstellenNummer())));
        
        public static ZahlstellenNummer Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die Zahlstellenummer ist leer.")]
        public string IsEmpty {
            get {
                return ((string)(this["IsEmpty"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die Zahlstellenummer muss {0}-stellig sein.")]
        public string HasInvalidLength {
            get {
                return ((string)(this["HasInvalidLength"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die Zahlstellennummer muss mit \"106\", \"107\" oder \"108\" beginnen.")]
        public string PraefixWrong {
            get {
                return ((string)(this["PraefixWrong"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die Zahlstellennummer darf nur Ziffern enthalten.")]
        public string OnlyDigitsAllowed {
            get {
                return ((string)(this["OnlyDigitsAllowed"]));
            }
        }
    }
}
