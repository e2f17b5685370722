using System;
using System.Diagnostics;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Log4Net.Async;

namespace NORBEMEX.Trace
{
    /// <summary>
    /// Static, so the whole process shares one logger. Nothing is written until Initialisieren has
    /// been called with a non-empty path.
    /// </summary>
    public static class Trace
    {
        /// <summary>
        /// Ausgabemodul Log4Net
        /// </summary>
        private static ILog logger;
        /// <summary>
        /// Eintrag in die Ereignisanzeige
        /// </summary>
        private static Ereignisanzeige ereignisanzeige;
        /// <summary>
        /// Eintrag in die Ereignisanzeige, siehe <see cref="QuelleEreignisanzeige"/>
        /// </summary>
        private static bool ereignisSchreiben;

        /// <summary>
        /// Name der Ereignisquelle unter der sich dieses Produkt in der Ereignisanzeige anmeldet
        /// </summary>
        private static string quelleEreignisanzeige; 

        /// <summary>
        /// Pfad zur Datei, in die die Traces geschrieben werden
        /// </summary>
        private static string traceDatei;

        /// <summary>
        /// Produktname für das Logging
        /// </summary>
        private static string Produkt;

        /// <summary>
        /// Art, wie die Logeinträge geschrieben werden (im gleichen Thread, asynchron oder parallel)
        /// </summary>
        private static LoggingMode LoggingMode;

        /// <summary>
        /// Trace-Level
        /// </summary>
        public static Tracelevel TraceLevel { get; set; }

        /// <summary>
        /// Konstruktor 
        /// </summary>
        static Trace()
        {
            // Every level passes by default until TraceLevel is lowered.
            TraceLevel = Tracelevel.Alles;
        }

        public static void Initialisieren(string produkt, string pfadTraceDatei, LoggingMode loggingMode = LoggingMode.Sync)
        {
            LoggingMode = loggingMode;
            Produkt = produkt;
            // Must come last, because the setter calls InitLogger, which reads LoggingMode and
            // Produkt.
            TraceDatei = pfadTraceDatei;
        }

        /// <summary>
        /// Pfad zur Datei, in die die Traces geschrieben werden; wird die Datei nicht angegeben, erfolgt kein Logging
        /// </summary>
        public static string TraceDatei
        {
            get
            {
                return traceDatei;
            }

            // Private, so the file can only be set through Initialisieren together with the mode
            // and product name.
            private set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                if (PruefeTraceVerzeichnis(value))
                {
                    // Uses the field, because PruefeTraceVerzeichnis may have switched to the temp
                    // directory.
                    InitLogger(traceDatei);
                }
            }
        }

        /// <summary>
        /// Prueft ob das durch den Dateipfad vorgegebene Trace-Verzeichnis existiert. Wenn nicht, wird es angelegt. Schlägt dies ebenfalls fehl, wird ein Temp-Verzeichnis als Ausgabeverzeichnis gewählt.
        /// </summary>
        /// <param name="datei">Dateipfad.</param>
        private static bool PruefeTraceVerzeichnis(string datei)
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
                        return false;
                    }
                    // Falls back to the same file name in the temp directory. Whether that
                    // directory exists is not checked.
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
        private static void InitLogger(string datei)
        {
            // aktueller Logger holen  
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();

            // Appender einer früheren Initialisierung entfernen und schließen
            if (logger != null)
            {
                ((Logger)logger.Logger).RemoveAllAppenders();
            }
           
            // Set before the layout so that %property{pid} and %property{pcName} resolve. These
            // global properties are shared by all loggers in the process.
            log4net.GlobalContext.Properties["pid"] = System.Diagnostics.Process.GetCurrentProcess().Id;
            log4net.GlobalContext.Properties["pcName"] = System.Environment.MachineName;

            //neuen Appender fuer das Logging erzeugen
            PatternLayout patternLayout = new PatternLayout();
            // One semicolon-separated line per entry: date, time with milliseconds, machine, user,
            // process id, level, message.
            patternLayout.ConversionPattern = "%date{yyyy-MM-dd;HH:mm:ss.fff};%property{pcName};%username;%property{pid};%level;%message%newline";
            patternLayout.ActivateOptions();

            // Appender für das Logging
            RollingFileAppender roller = new RollingFileAppender
            {
                Name = Produkt,
                // anhängen
                AppendToFile = true,
                /// Ausgabedatei
                File = datei,
                //speichert den fortlaufenden Dateinamen (mit Backup-Index) in der Extension
                PreserveLogFileNameExtension = true,
                Layout = patternLayout,
                MaxSizeRollBackups = 10,
                MaxFileSize = 104857600,  //100 MB
                DatePattern = "_yyyy_MM_dd",
                RollingStyle = RollingFileAppender.RollingMode.Composite                
            };

            // Composite rolling starts a new file per day (DatePattern) and also after 100 MB
            // within a day, keeping up to 10 size backups. The backup index stays before the
            // extension.
            roller.ActivateOptions();

            // Root passes all levels. Filtering is left to TraceLevel in the methods below.
            hierarchy.Root.Level = Level.All;
            hierarchy.Configured = true;

            if (LoggingMode == LoggingMode.Async)
            {
                AsyncForwardingAppender afa = new AsyncForwardingAppender();

                // The file appender is attached only to the forwarding appender, so writing
                // happens on its background thread.
                afa.AddAppender(roller);
                afa.ActivateOptions();

                // Logger erzeugen
                logger = LogManager.GetLogger(Produkt);
                // Appender registrieren
                ((Logger)logger.Logger).AddAppender(afa);
                // Returns so the file appender is not also added directly, which would write every
                // entry twice.
                return;
            }

            // Parallel uses the same wrapping. Any other mode value falls through to direct
            // writing on the caller's thread.
            if (LoggingMode == LoggingMode.Parallel)
            {
                ParallelForwardingAppender pfa = new ParallelForwardingAppender();

                pfa.AddAppender(roller);
                pfa.ActivateOptions();

                // Logger erzeugen
                logger = LogManager.GetLogger(Produkt);
                // Appender registrieren
                ((Logger)logger.Logger).AddAppender(pfa);
                return;
            }

            // Logger erzeugen
            logger = LogManager.GetLogger(Produkt);
            // Appender registrieren
            ((Logger)logger.Logger).AddAppender(roller);
        }

        /// <summary>
        /// Optinaler Eintrag in die Ereignisanzeige(Anwendungsprotokoll). Dazu sind Admin-Rechte im System nötig, um untern einen entsprechende "Quelle" einzutragen.
        /// </summary>
        public static string QuelleEreignisanzeige
        {
            get
            {
                return quelleEreignisanzeige;
            }
            set
            {
                quelleEreignisanzeige = value;
                if (ereignisanzeige == null && !string.IsNullOrEmpty(quelleEreignisanzeige))
                {
                    ereignisanzeige = new Ereignisanzeige();
                    ereignisanzeige.Quelle = value;
                }
                ereignisSchreiben = (ereignisanzeige != null && !string.IsNullOrEmpty(quelleEreignisanzeige));
            }
        }

        /// <summary>
        /// Fehlermeldung in die Trace-Datei schreiben
        /// </summary>
        /// <param name="text">Text</param>
        public static void Fehler(string text)
        {
            // Compares enum values: a message passes when TraceLevel is at least its level. For
            // example, Info (3) passes Fehler, Warnung and Info but not Debug.
            if (TraceLevel < Tracelevel.Fehler || logger == null)
            {
                return;
            }

            // The event log entry comes first. An exception from it skips the file entry and
            // reaches the caller.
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
        public static void Warnung(string text)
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
        public static void Info(string text)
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
        public static void Debug(string text)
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
        public static void Status(string text)
        {
            // No TraceLevel check, so status lines appear even at Aus, logged as INFO.
            if (logger == null)
            {
                return;
            }

            logger.Info(text);
        }
    }
}
