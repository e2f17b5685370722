/*
 * Reads URL and port for a main and an additional server connection through the shared
 * Konfiguration reader. GetKuServer takes the main file from its argument or from a default path
 * that depends on the directory settings and the Dakota variant. It fills ZusatzVerbindung from an
 * optional LizenzServer.ini, then fills and validates StandardVerbindung. Any failure returns
 * false with a German message in err and leaves values set by earlier steps in place.
 */
using System.IO;

namespace SOLRATIA.dakota
{
    public class KuServer
    {
        private readonly Konfiguration _konfiguration;

        public Verbindung StandardVerbindung { get; set; }
        public Verbindung ZusatzVerbindung { get; set; }

        public Variante.DakotaVarianteEnum DakotaVariante { get; }

        /// <summary>
        /// Both connections start with the Verbindung defaults (empty URL, port 80, offline), and
        /// callers see these until GetKuServer has filled them.
        /// </summary>
        public KuServer(Konfiguration konfiguration)
        {
            _konfiguration = konfiguration;
            DakotaVariante = _konfiguration.DakotaVariante;

            StandardVerbindung = new Verbindung();
            ZusatzVerbindung = new Verbindung();
        }

        private string Konfigurationsdatei
        {
            get
            {
                // The client directory wins when it is non-empty, otherwise the system directory
                // is used; eXTraAPersonal selects KuServerAG.??? and every other variant
                // KuServerLE.???, e.g. an empty client directory with another variant gives
                // SystemVerzeichnis plus KuServerLE.???.
                return DakotaVariante != Variante.DakotaVarianteEnum.eXTraAPersonal
                    ? Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, "KuServerLE.???")
                    : Path.Combine(!string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ? _konfiguration.ClientSystemVerzeichnis : _konfiguration.SystemVerzeichnis, "KuServerAG.???");
            }
        }

        public bool GetKuServer(string datei, out string err)
        {
            string konfigurationsdatei;
            if (string.IsNullOrEmpty(datei))
            {
                konfigurationsdatei = Konfigurationsdatei;
                // The path goes in by ref, so the existence check can replace it, and the error
                // text and every later read use the value it leaves behind.
                if (!_konfiguration.KonfigurationsdateiExistiert(ref konfigurationsdatei, Konfiguration.ZugriffEnum.Lesen))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", konfigurationsdatei);
                    return false;
                }
            }
            else
            {
                if (!File.Exists(datei))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", datei);
                    return false;
                }
                konfigurationsdatei = datei;
            }

            // This file is looked up only in SystemVerzeichnis, even when a client directory is
            // set; if it is missing, ZusatzVerbindung keeps its current values and no error is
            // raised.
            var zusatzDatei = Path.Combine(_konfiguration.SystemVerzeichnis, "LizenzServer.ini");
            if (File.Exists(zusatzDatei))
            {
                ZusatzVerbindung.Url = _konfiguration.LeseWert(zusatzDatei, "SETTING", "URL", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(zusatzDatei, err);
                    return false;
                }

                ZusatzVerbindung.Port = _konfiguration.LeseWertInt(zusatzDatei, "SETTING", "PORT", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(zusatzDatei, err);
                    return false;
                }

                // An empty URL marks the additional server offline; the port is read before that,
                // so a read error on PORT still fails the call.
                ZusatzVerbindung.Offline = string.IsNullOrEmpty(ZusatzVerbindung.Url);
            }

            StandardVerbindung.Url = _konfiguration.LeseWert(konfigurationsdatei, "SETTING", "URL", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(konfigurationsdatei, err);
                return false;
            }
            if (string.IsNullOrEmpty(StandardVerbindung.Url))
            {
                err = "Die URL des Stammdatenupdateservers ist nicht eingetragen!";
                return false;
            }

            StandardVerbindung.Port = _konfiguration.LeseWertInt(konfigurationsdatei, "SETTING", "PORT", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(konfigurationsdatei, err);
                return false;
            }
            // Only ports above zero are accepted.
            if (StandardVerbindung.Port <= 0)
            {
                err = "Der Port des Stammdatenupdateservers ist ungültig!";
                return false;
            }

            // Offline is cleared only after URL and port both passed; every earlier return leaves
            // it as it was, which is true on a fresh instance.
            StandardVerbindung.Offline = false;

            return true;
        }

        public class Verbindung
        {
            public Verbindung()
            {
                this.Url = string.Empty;
                Port = 80;
                Offline = true;
            }

            public string Url { get; set; }
            public int Port { get; set; }

            public bool Offline { get; set; }
        }
    }
}
