namespace SOLRATIA.dakota.Datentypen.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class InstitutionsKennzeichen : global::System.Configuration.ApplicationSettingsBase {
        
        private static InstitutionsKennzeichen defaultInstance = ((InstitutionsKennzeichen)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new InstitutionsKennzeichen())));
        
        public static InstitutionsKennzeichen Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Das Institutionskennzeichen ist leer.")]
        public string IsEmpty {
            get {
                return ((string)(this["IsEmpty"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Das Institutionskennzeichen muss {0}-stellig sein.")]
        public string HasInvalidLength {
            get {
                return ((string)(this["HasInvalidLength"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Das Institutionskennzeichen darf nur Ziffern enthalten.")]
        public string OnlyDigitsAllowed {
            get {
                return ((string)(this["OnlyDigitsAllowed"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die Prüfziffer des Institutionskennzeichens ist nicht gültig.")]
        public string CheckDigitWrong {
            get {
                return ((string)(this["CheckDigitWrong"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Das Institutionskennzeichen {0} ist nicht zulässig.")]
        public string NotOnlyNull {
            get {
                return ((string)(this["NotOnlyNull"]));
            }
        }
    }
}
