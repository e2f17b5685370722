using System.ComponentModel;

namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Die verschiedenen Stages des gesamten Messaging in Clearingstelle und VSNR
    /// </summary>
    public enum eDirectoryType
    {
        /// <summary>
        /// Nicht gesetzt
        /// </summary>
        None = 0,
        /// <summary>
        /// 300er Eingangsverzeichnis
        /// </summary>
        [Description("300er Eingangsverzeichnis")]
        Directory300Entry,
        /// <summary>
        /// 300er Sicherungsverzeichnis
        /// </summary>
        [Description("300er Sicherungsverzeichnis")]
        Directory300Backup,
        /// <summary>
        /// 300er Fehlerverzeichnis
        /// </summary>
        [Description("300er Fehlerverzeichnis")]
        Directory300Error,
        /// <summary>
        /// 300er Testeingangsverzeichnis
        /// </summary>
        [Description("300er Testeingangsverzeichnis")]
        DirectoryTestEntry,
        /// <summary>
        /// GAmSi Ausgangsverzeichnis
        /// </summary>
        [Description("GAmSi Ausgangsverzeichnis")]
        DirectoryGAmsiOutput,
        /// <summary>
        /// GAmSi Sicherungsverzeichnis
        /// </summary>
        [Description("GAmSi Sicherungsverzeichnis")]
        DirectoryGAmsiBackup,
        /// <summary>
        /// Quittungseingangsverzeichnis
        /// </summary>
        [Description("Quittungseingangsverzeichnis")]
        DirectoryQuittungEntry,
        /// <summary>
        /// Quittungsfehlerverzeichnis
        /// </summary>
        [Description("Quittungsfehlerverzeichnis")]
        DirectoryQuittungError,
        /// <summary>
        /// Transferverzeichnis
        /// </summary>
        [Description("Transferverzeichnis")]
        DirectoryTransfer,
        /// <summary>
        /// Prüfverzeichnis
        /// </summary>
        [Description("Prüfverzeichnis")]
        DirectoryVerify,
        /// <summary>
        /// Abholverzeichnis
        /// </summary>
        [Description("Abholverzeichnis")]
        DirectoryFetch,
        /// <summary>
        /// Registrierungsverzeichnis
        /// </summary>
        [Description("Registrierungsverzeichnis")]
        DirectoryRegister,
        /// <summary>
        /// FV-Verzeichnis
        /// </summary>
        [Description("FV-Verzeichnis")]
        DirectoryFachVerfahren,
        /// <summary>
        /// Test-FV-Verzeichnis
        /// </summary>
        [Description("Test-FV-Verzeichnis")]
        DirectoryTestFachVerfahren,
        /// <summary>
        /// Übergabeverzeichnis
        /// </summary>
        [Description("Übergabeverzeichnis")]
        DirectoryCommit,
        /// <summary>
        /// Transformationsverzeichnis
        /// </summary>
        [Description("Transformationsverzeichnis")]
        DirectoryTransformation,
        /// <summary>
        /// Verhandlungsdatenverzeichnis
        /// </summary>
        [Description("Verhandlungsdatenverzeichnis")]
        DirectoryVerhandlungsdaten,
        /// <summary>
        /// Test-Verhandlungsdatenverzeichnis
        /// </summary>
        [Description("Test-Verhandlungsdatenverzeichnis")]
        DirectoryTestVerhandlungsdaten,
        /// <summary>
        /// Sicherungsverzeichnis
        /// </summary>
        [Description("Sicherungsverzeichnis")]
        DirectoryFvBackup,
    }
}//-- Ns
