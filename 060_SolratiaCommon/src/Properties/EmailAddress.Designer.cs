namespace Solratia.Common.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class EmailAddress : global::System.Configuration.ApplicationSettingsBase {
        
        private static EmailAddress defaultInstance = ((EmailAddress)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new EmailAddress())));
        
        public static EmailAddress Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die E-Mail-Adresse ist leer!")]
        public string EmailAddress_ValueEmpty {
            get {
                return ((string)(this["EmailAddress_ValueEmpty"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die E-Mail-Adresse enthält kein @-Zeichen!")]
        public string EmailAddress_AtMiss {
            get {
                return ((string)(this["EmailAddress_AtMiss"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die E-Mail-Adresse enthält kein Lokalteil{0}!")]
        public string EmailAddress_LocalPartMiss {
            get {
                return ((string)(this["EmailAddress_LocalPartMiss"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(" (Beispiel für eine zulässige E-Mail-Adresse: {0})")]
        public string EmailAddress_NotificationAllowed {
            get {
                return ((string)(this["EmailAddress_NotificationAllowed"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die E-Mail-Adresse enthält kein Domänenteil{0}!")]
        public string EmailAddress_DomainPartMiss {
            get {
                return ((string)(this["EmailAddress_DomainPartMiss"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die E-Mail-Adresse enthält mehr als ein @-Zeichen{0}!")]
        public string EmailAddress_MultipleAt {
            get {
                return ((string)(this["EmailAddress_MultipleAt"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die E-Mail-Adresse enthält kein Punkt im Domänenteil{0}!")]
        public string EmailAddress_PointInDomainPartMiss {
            get {
                return ((string)(this["EmailAddress_PointInDomainPartMiss"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die E-Mail-Adresse enthält zwei Punkte im Domänenteil{0}!")]
        public string EmailAddress_MultiplePointInDomainPart {
            get {
                return ((string)(this["EmailAddress_MultiplePointInDomainPart"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Der Lokalteil der E-Mail-Adresse darf nicht mit einem  Punkt beginnen{0}!")]
        public string EmailAddress_LocalPartStartsWithPoint {
            get {
                return ((string)(this["EmailAddress_LocalPartStartsWithPoint"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Der Lokalteil der E-Mail-Adresse darf nicht mit einem  Punkt enden{0}!")]
        public string EmailAddress_LocalPartEndsWithPoint {
            get {
                return ((string)(this["EmailAddress_LocalPartEndsWithPoint"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Der Domänenteil der E-Mail-Adresse darf nicht mit einem  Punkt beginnen{0}!")]
        public string EmailAddress_DomainPartStartsWithPoint {
            get {
                return ((string)(this["EmailAddress_DomainPartStartsWithPoint"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Der Domänenteil der E-Mail-Adresse darf nicht mit einem  Punkt enden{0}!")]
        public string EmailAddress_DomainPartEndsWithPoint {
            get {
                return ((string)(this["EmailAddress_DomainPartEndsWithPoint"]));
            }
        }
    }
}
