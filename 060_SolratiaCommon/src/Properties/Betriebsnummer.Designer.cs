namespace Solratia.Common.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class BetriebsNummer : global::System.Configuration.ApplicationSettingsBase {
        
        private static BetriebsNummer defaultInstance = ((BetriebsNummer)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new BetriebsNummer())));
        
        public static BetriebsNummer Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die Betriebsnummer ist leer.")]
        public string IsEmpty {
            get {
                return ((string)(this["IsEmpty"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die Betriebsnummer muss {0}-stellig sein.")]
        public string HasInvalidLength {
            get {
                return ((string)(this["HasInvalidLength"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die Betriebsnummer darf nur Ziffern enthalten.")]
        public string OnlyDigitsAllowed {
            get {
                return ((string)(this["OnlyDigitsAllowed"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die ersten drei Stellen der Betriebsnummer müssen \"001\" bis \"099\" oder größer als" +
            " \"110\" sein.")]
        public string PraefixWrong {
            get {
                return ((string)(this["PraefixWrong"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die Prüfziffer der Betriebsnummer ist nicht gültig.")]
        public string CheckDigitWrong {
            get {
                return ((string)(this["CheckDigitWrong"]));
            }
        }
    }
}
