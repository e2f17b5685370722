using System.IO;

using log4net;
using log4net.Layout;
using log4net.Core;
using log4net.Appender;
using log4net.Repository.Hierarchy;

namespace NORBEMEX.Trace
{
    /// <summary>
    /// Logging für Produkte auf Basis .Net-Framework .Netcore. 
    /// </summary>
    public class Log4NetTrace : ITrace
    {
        /// <summary>
        /// Ausgabemodul Log4Net
        /// </summary>
        private ILog logger;
        /// <summary>
        /// Eintrag in die Ereignisanzeige
        /// </summary>
        private Ereignisanzeige ereignisanzeige;
        /// <summary>
        /// Eintrag in die Ereignisanzeige, siehe <see cref="QuelleEreignisanzeige"/>
        /// </summary>
        private bool ereignisSchreiben;

        /// <summary>
        /// Name der Ereignisquelle unter der sich dieses Produkt in der Ereignisanzeige anmeldet
        /// </summary>
        private string quelleEreignisanzeige; 

        /// <summary>
        /// Pfad zur Datei, in die die Traces geschrieben werden
        /// </summary>
        private string traceDatei;

        /// <summary>
        /// Produktname für das Logging
        /// </summary>
        private string produkt;

        /// <summary>
        /// Trace-Level
        /// </summary>
        public Tracelevel TraceLevel { get; set; }

        /// <summary>
        /// Neue Instanz von <see cref="Log4NetTrace"/> erzeugen
        /// </summary>
        /// <param name="produkt">Produktname für das Logging</param>
        public Log4NetTrace(string produkt)
        {
            // No logger exists until TraceDatei gets a non-empty path. Until then every Log method
            // returns without writing.
            this.produkt = produkt;
            TraceLevel = Tracelevel.Alles;
        }

        /// <summary>
        /// Pfad zur Datei, in die die Traces geschrieben werden
        /// </summary>
        public string TraceDatei
        {
            get { return traceDatei; }
            set 
            {
                if (string.IsNullOrEmpty(value))
                {
                    // Null or empty keeps the previous file and logger unchanged.
                    return;
                }
                if (PruefeTraceVerzeichnis(value))
                {
                    // Passes the field, not value, because PruefeTraceVerzeichnis may have
                    // replaced the path with one in the temp directory.
                    InitLogger(traceDatei);
                }
            }
        }

        /// <summary>
        /// Prueft ob das durch den Dateipfad vorgegebene Trace-Verzeichnis existiert. Wenn nicht, wird es angelegt. Schlägt dies ebenfalls fehl, wird ein Temp-Verzeichnis als Ausgabeverzeichnis gewählt.
        /// </summary>
        /// <param name="datei">Dateipfad.</param>
        private bool PruefeTraceVerzeichnis(string datei)
        {
            FileInfo fi = null;

            try
            {
                fi = new FileInfo(datei);
                if (!fi.Directory.Exists)
                {
                    fi.Directory.Create();
                }
                traceDatei = datei;
                return true;
            }
            catch
            {
                try
                {
                    if (fi == null)
                    {
                        // The path itself was invalid, so there is no file name to move to the
                        // temp directory, and no logger is set up.
                        return false;
                    }
                    // Keeps only the file name: a path ending in app.log becomes app.log in the
                    // temp directory.
                    traceDatei = Path.Combine(Path.GetTempPath(), fi.Name);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Logger konfigurieren
        /// </summary>
        /// <param name="datei">Trace-Datei</param>
        private void InitLogger(string datei)
        {
            // aktueller Logger holen  
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            // vorherigen Appender dieses Produkts entfernen und schliessen
            IAppender alterAppender = ((Logger)LogManager.GetLogger(produkt).Logger).RemoveAppender(produkt);
            if (alterAppender != null)
            {
                alterAppender.Close();
            }
            //neuen Appender fuer das Logging erzeugen
            PatternLayout patternLayout = new PatternLayout();
            patternLayout.ConversionPattern = "%date{yyyy-MM-dd HH:mm:ss} %username [%thread] %-5level - %message%newline";
            patternLayout.ActivateOptions();

            // Appender für das Logging
            RollingFileAppender roller = new RollingFileAppender();
            roller.Name = produkt;
            // anhängen
            roller.AppendToFile = true;
            /// Ausgabedatei
            roller.File = datei;
            roller.Layout = patternLayout;
            // Size rolling keeps the current file plus 5 backups of up to 1 GB each, about 6 GB in
            // total.
            roller.MaxSizeRollBackups = 5;
            roller.MaximumFileSize = "1GB";
            roller.RollingStyle = RollingFileAppender.RollingMode.Size;
            roller.ActivateOptions();

            // Root lets every level through. Filtering happens only through TraceLevel in the Log
            // methods.
            hierarchy.Root.Level = Level.All;
            hierarchy.Configured = true;
            
            // Logger erzeugen
            logger = LogManager.GetLogger(produkt);
            // Appender registrieren
            ((Logger)logger.Logger).AddAppender(roller);
        }

        /// <summary>
        /// Optinaler Eintrag in die Ereignisanzeige(Anwendungsprotokoll). Dazu sind Admin-Rechte im System nötig, um untern einen entsprechende "Quelle" einzutragen.
        /// </summary>
        public string QuelleEreignisanzeige
        {
            get
            {
                return quelleEreignisanzeige;
            }
            set
            {
                quelleEreignisanzeige = value;
                // The Ereignisanzeige is created once. A later, different name updates only the
                // field, not its Quelle.
                if (ereignisanzeige == null && !string.IsNullOrEmpty(quelleEreignisanzeige))
                {
                    ereignisanzeige = new Ereignisanzeige();
                    ereignisanzeige.Quelle = value;
                }
                // Null or empty switches event log writing off while keeping the instance.
                ereignisSchreiben = (ereignisanzeige != null && !string.IsNullOrEmpty(quelleEreignisanzeige));
            }
        }

        /// <summary>
        /// Fehlermeldung in die Trace-Datei schreiben
        /// </summary>
        /// <param name="text">Text</param>
        public void LogFehler(string text)
        {
            // Relies on the enum order Aus=0 to Alles=5. With TraceLevel Warnung (2), Fehler and
            // Warnung pass and Info (3) is dropped.
            if (TraceLevel < Tracelevel.Fehler || logger == null)
            {
                return;
            }

            // Written before the file entry. If the event log write throws, the message never
            // reaches the file and the exception goes to the caller.
            if (ereignisSchreiben)
            {
                ereignisanzeige.SchreibeFehlereintrag(text);
            }
            logger.Error(text);
        }

        /// <summary>
        /// Warnmeldung in Trace-Datei schreiben
        /// </summary>
        /// <param name="text">Text</param>
        public void LogWarnung(string text)
        {
            if (TraceLevel < Tracelevel.Warnung || logger == null)
            {
                return;
            }

            logger.Warn(text);
        }

        /// <summary>
        /// Infomeldung in Trace-Datei schreiben
        /// </summary>
        /// <param name="text">Text</param>
        public void LogInfo(string text)
        {
            if (TraceLevel < Tracelevel.Info || logger == null)
            {
                return;
            }

            logger.Info(text);
        }

        /// <summary>
        /// Debugmeldung in Trace-Datei schreiben
        /// </summary>
        /// <param name="text">Text</param>
        public void LogDebug(string text)
        {
            if (TraceLevel < Tracelevel.Debug || logger == null)
            {
                return;
            }

            logger.Debug(text);
        }

        /// <summary>
        /// Statusmeldung in Trace-Datei schreiben
        /// </summary>
        /// <param name="text">Text</param>
        public void LogStatus(string text)
        {
            // Ignores TraceLevel, so status lines are written even at Aus. They appear with level
            // INFO.
            if (logger == null)
            {
                return;
            }

            logger.Info(text);
        }
    }
}
