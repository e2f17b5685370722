namespace Solratia.Common.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class ArbeitgeberNummer : global::System.Configuration.ApplicationSettingsBase {
        
        private static ArbeitgeberNummer defaultInstance = ((ArbeitgeberNummer)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ArbeitgeberNummer())));
        
        public static ArbeitgeberNummer Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Die Absendernummer ist leer.")]
        public string IsEmpty {
            get {
                return ((string)(this["IsEmpty"]));
            }
        }
    }
}
