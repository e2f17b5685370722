/*
 * Loads default settings from a configuration file into the properties of DefaultWerte: the trust
 * center id and address, a test address, a certificate limit and two optional dates. GetDefault
 * resolves the file, stores the resolved path in Konfigurationsdatei, then reads each value in a
 * fixed order and stops at the first error, which it wraps with the file name through GetErr.
 * SetTrustCenterNamen runs in the middle of that sequence, depends on Konfigurationsdatei already
 * being set, and fills TrustCenterEintraege from keys in the TRUSTCENTER section.
 */
using System;
using System.Collections.Generic;

namespace SOLRATIA.dakota
{
    public class DefaultWerte
    {
        /// <summary>
        /// Filled only by SetTrustCenterNamen and never cleared, so each further GetDefault call
        /// appends its matching entries again.
        /// </summary>
        public readonly List<TrustCenterEintrag> TrustCenterEintraege;
        private readonly Konfiguration _konfiguration;
        #region Eigenschaften

        private string Konfigurationsdatei { get; set; }

        public TrustCenter TrustCenter { get; private set; }

        /// <summary>
        /// Publicly settable; GetDefault overwrites it only when the configured value is non-empty,
        /// otherwise any earlier value stays.
        /// </summary>
        public DateTime? AlternativeVersandartPerEmailBis { get; set; }

        public EmailAdresse TestEmailAdresse { get; private set; }

        public int MaximaleAnzahlZertifikate { get; private set; }

        public DateTime? StartAesVerschluessung { get; private set; }
        #endregion //Eigenschaften

        public DefaultWerte(Konfiguration konfiguration)
        {
            _konfiguration = konfiguration;
            TrustCenter = new TrustCenter();
            TestEmailAdresse = new EmailAdresse();
            TrustCenterEintraege = new List<TrustCenterEintrag>();
        }


        /// <summary>
        /// Returns false with err set on the first failing read; properties assigned before that
        /// point keep their new values, so a failed call can leave the object partly loaded.
        /// </summary>
        public bool GetDefault(string file, out string err)
        {
            string konfigDatei = file;

            // The path is passed by ref and may be replaced; the possibly changed path is what the
            // error message shows and what all later reads use.
            if (!_konfiguration.KonfigurationsdateiExistiert(ref konfigDatei, Konfiguration.ZugriffEnum.Lesen))
            {
                err = String.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", new object[] { konfigDatei });
                return false;
            }

            // Must be assigned before SetTrustCenterNamen, which reads Konfigurationsdatei instead
            // of taking the path as a parameter.
            Konfigurationsdatei = konfigDatei;
            TrustCenter.Id = _konfiguration.LeseWert(Konfigurationsdatei, "TRUSTCENTER", "AIK", out err);
            if (!String.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            TrustCenter.EmailAdresse.Adresse = _konfiguration.LeseWert(Konfigurationsdatei, "TRUSTCENTER", "EMAIL", out err);
            if (!String.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            if (!SetTrustCenterNamen(out err))
            {
                // SetTrustCenterNamen returns its errors unwrapped, so they get the file name
                // here, once, like the direct reads.
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            TestEmailAdresse.Adresse = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "TESTEMAIL", out err);
            if (!String.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            // Read as text first so an empty value can be told apart before it is parsed as a
            // number.
            string value = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "MAXCERTCNT", out err);
            if (!String.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            if (!String.IsNullOrEmpty(value))
            {
                MaximaleAnzahlZertifikate = _konfiguration.LeseWertInt(Konfigurationsdatei, "OPTIONEN", "MAXCERTCNT", out err);
                if (!String.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }
                // Values below two are raised to two: 1, 0 or -5 all become 2, while 5 stays 5.
                if (MaximaleAnzahlZertifikate < 2) MaximaleAnzahlZertifikate = 2;
            }
            else
            {
                // An empty setting means no practical limit on the number of certificates.
                MaximaleAnzahlZertifikate = Int32.MaxValue;
            }

            // Unlike the date below, this one is parsed without first checking for an empty value.
            StartAesVerschluessung = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "OPTIONEN", "STARTAES", out err);
            if (!String.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            value = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "ALTERNATIVEVERSANDARTPEREMAILBIS", out err);
            if (!String.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            // When the value is empty, AlternativeVersandartPerEmailBis is left untouched rather
            // than reset to null.
            if (!String.IsNullOrEmpty(value))
            {
                AlternativeVersandartPerEmailBis = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "OPTIONEN", "ALTERNATIVEVERSANDARTPEREMAILBIS", out err);
                if (!String.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Matches every child key of TRUSTCENTER against the text of each encryption method except
        /// KeinVerfahren and EnumSize; a key matches when it starts with that text and contains
        /// _NAME anywhere, both ignoring case. A key whose start fits several method texts yields
        /// one entry per match, and any error returns false at once.
        /// </summary>
        private bool SetTrustCenterNamen(out string err)
        {
            IEnumerable<string> l = _konfiguration.GetAllChildrenFromParent(Konfigurationsdatei, "TRUSTCENTER", out err);
            if (!String.IsNullOrEmpty(err)) return false;
            foreach (string value in l)
            {
                foreach (Crypt.VerschluesselungsverfahrenEnum versch in Enum.GetValues(typeof(Crypt.VerschluesselungsverfahrenEnum)))
                {
                    if (versch == Crypt.VerschluesselungsverfahrenEnum.KeinVerfahren || versch == Crypt.VerschluesselungsverfahrenEnum.EnumSize) continue;
                    // A new Crypt is created for each enum value; it supplies both the method text
                    // and the lookup from that text back to the enum.
                    var crypt = new Crypt();
                    string verschStr = crypt.GetVerschluesselungsverfahrenText(versch, out err);
                    if (!String.IsNullOrEmpty(err)) return false;

                    if (value.StartsWith(verschStr, StringComparison.OrdinalIgnoreCase) &&
                        value.IndexOf("_NAME", StringComparison.OrdinalIgnoreCase)>=0)
                    {
                        var wert = _konfiguration.LeseWert(Konfigurationsdatei, "TRUSTCENTER", value, out err);
                        if (!String.IsNullOrEmpty(err)) return false;
                        var trustCenterEintrag = new TrustCenterEintrag(crypt.GetVerschluesselungsverfahrenEnum(verschStr, out err), wert);
                        if (!String.IsNullOrEmpty(err)) return false;
                        // True only when _NAME is the suffix: for a method text X, the key X_NAME
                        // sets it, while X_NAME_2 is still added but with false.
                        trustCenterEintrag.TrustCenterNameFuerZertifizierungAntrag = value.EndsWith("_NAME", StringComparison.OrdinalIgnoreCase);
                        TrustCenterEintraege.Add(trustCenterEintrag);
                    }
                }
            }

            return true;
        }

    }
}
