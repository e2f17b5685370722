namespace SOLRATIA.dakota.Datentypen.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.7.0.0")]
    internal sealed partial class IdNummer : global::System.Configuration.ApplicationSettingsBase
    {
        
        private static IdNummer defaultInstance = ((IdNummer)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new IdNummer())));

        public static IdNummer Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>Meldungstext, wenn die ID-Nummer leer ist.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0} ist leer!")]
        public string IsEmpty {
            get {
                return ((string)(this["IsEmpty"]));
            }
        }
        
        /// <summary>Meldung, wenn die ID-Nummer die falsche Länge hat</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die {0} muss {1}-stellig sein.")]
        public string HasInvalidLength {
            get {
                return ((string)(this["HasInvalidLength"]));
            }
        }
        
        /// <summary>Meldung, wenn die ID-Nummer ungültig ist.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0} ist ungültig")]
        public string IsInvalid {
            get {
                return ((string)(this["IsInvalid"]));
            }
        }
    }
}
