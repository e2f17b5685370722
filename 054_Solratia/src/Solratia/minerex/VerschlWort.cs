/*
 * Stores a word in two linked forms, a masked one kept as Base64 text and the plain one. Each
 * character is shifted by a character of KonstSchluessel at the same position, and every result is
 * kept to one byte with "& 255". Setting Verschluesselt normalizes the input to Base64 and then
 * decodes it into unverschluesselt. Setting Unverschluesselt runs the reverse shift.
 * VerschluesseltBase64 always re-encodes from the plain form.
 */
using Solratia.Common;
using Microsoft.VisualBasic;
using System;
using System.Text;

namespace Solratia.minerex
{
    /// <summary>
    /// Klasse für Verschlüsselte Wörter mit Ver- und Entschlüsselung
    /// </summary>
    [Serializable]
    public class VerschlWort
    {
        /// <summary>
        /// Key whose characters are cycled by position. Text position i (1-based) uses key
        /// character (i % length) + 1, so position 1 uses the second key character and position
        /// "length" wraps to the first.
        /// </summary>
        private const string KonstSchluessel = "SCHLUESSEL_PLATZHALTER";

        private string verschluesselt;
        private string unverschluesselt;


        #region Konstruktoren

        /// <summary>
        /// Standard-Konstruktor
        /// </summary>
        public VerschlWort()
        {
        }

        /// <summary>
        /// Standard Konstruktor mit Angabe des verschlüesselten Wortes
        /// </summary>
        /// <param name="verschlWort">Verschlüsseltest Wort</param>
        public VerschlWort(string verschlWort)
        {
            Verschluesselt = verschlWort;
        }


        #endregion


        /// <summary>
        /// true, falls Least verschlüsslet mit Base64
        /// </summary>
        public bool IsBase64Verschluesselt { get; private set; }

        /// <summary>
        /// Verschlüsseltes Wort
        /// </summary>
        public string Verschluesselt
        {
            get
            {
                return verschluesselt;
            }

            set
            {
                verschluesselt = value;

                // Input that is not Base64 is treated as raw masked characters. The low byte of
                // each character is Base64-encoded, so later decoding sees the same bytes. Null or
                // whitespace input skips this branch and leaves IsBase64Verschluesselt unchanged.
                if (!Base64.IsBase64(verschluesselt))
                {
                    if (!string.IsNullOrWhiteSpace(verschluesselt))
                    {
                        IsBase64Verschluesselt = false;
                        // falls nicht base 64 encoded, dann nehemen wir an, dass die Inhalte "normal" sind
                        byte[] p = new byte[verschluesselt.Length];
                        for (int i = 1; i <= verschluesselt.Length; i++)
                        {
                            int c = Strings.Asc(Strings.Mid(verschluesselt, i, 1));
                            p[i - 1] = Convert.ToByte(c & 255);
                        }
                        verschluesselt = Convert.ToBase64String(p);
                    }
                }
                else
                {
                    IsBase64Verschluesselt = true;
                }

                // Keeps the plain form in step. Empty or whitespace input yields string.Empty
                // here.
                unverschluesselt = EntschluessleString(verschluesselt);
            }
        }


        /// <summary>
        /// Verschlüsseltes Wort mit Basis 64 codiert
        /// </summary>
        public string VerschluesseltBase64
        {
            get
            {
                // Computed on each read from the plain form, so it reflects the last value set
                // through either setter.
                return VerschluessleStringBase64(unverschluesselt);
            }
        }


        /// <summary>
        /// Unverschlüsseltes Wort
        /// </summary>
        public string Unverschluesselt
        {
            get
            {
                return unverschluesselt;
            }

            set
            {
                unverschluesselt = value;
                // Only the masked form is recomputed. IsBase64Verschluesselt keeps the value from
                // the last Verschluesselt assignment.
                verschluesselt = VerschluessleString(unverschluesselt);
            }
        }


        #region Hilfsfunktionen

        /// <summary>
        /// Entschlüsselung String
        /// </summary>
        private static string EntschluessleString(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) { return string.Empty; }

            StringBuilder sb = new StringBuilder(s);
            // Base64 input is first turned back into one character per byte. Any other input is
            // unshifted as it stands.
            if (Base64.IsBase64(s))
            {
                byte[] p = Convert.FromBase64String(s);
                sb = new StringBuilder(string.Empty);
                for (int i = 1; i <= p.Length; i++)
                {
                    byte c = p[i - 1];
                    sb.Append(Strings.Chr((int)(c & 255)));
                }
            }
            StringBuilder q = new StringBuilder(string.Empty);
            for (int i = 1; i <= sb.ToString().Length; i++)
            {
                int c = Strings.Asc(Strings.Mid(sb.ToString(), i, 1));
                // Reverses the position-wise shift. For example, code 10 minus key code 20 gives
                // -10, and "& 255" wraps it to 246, undoing the wrap-around done when masking.
                c -= Strings.Asc(Strings.Mid(KonstSchluessel, (i % KonstSchluessel.Length) + 1, 1));
                q.Append(Strings.Chr(c & 255));
            }

            return q.ToString();
        }


        /// <summary>
        /// Verschlüsselung eines Strings
        /// </summary>
        /// <param name="s">EIngabewert</param>
        private static string VerschluessleString(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) { return string.Empty; }

            StringBuilder q = new StringBuilder(string.Empty);
            for (int i = 1; i <= s.Length; i++)
            {
                int c = Strings.Asc(Strings.Mid(s, i, 1));
                // Adds the key character for the same position used in EntschluessleString, so the
                // two shifts cancel. For example, 250 + 20 = 270 is masked to 14.
                c += Strings.Asc(Strings.Mid(KonstSchluessel, (i % KonstSchluessel.Length) + 1, 1));
                q.Append(Strings.Chr(c & 255));
            }

            // A shifted result that already reads as Base64, or is only whitespace, is returned
            // unencoded. The Verschluesselt setter later treats such text as Base64 input.
            if (Base64.IsBase64(q.ToString()))
            {
                return q.ToString();
            }
            else if (string.IsNullOrWhiteSpace(q.ToString()))
            {
                return q.ToString();
            }
            else
            {
                // Other results are stored as their low bytes in Base64, matching what the
                // Verschluesselt setter produces for non-Base64 input.
                byte[] p = new byte[q.ToString().Length];
                for (int i = 1; i <= q.ToString().Length; i++)
                {
                    int c = Strings.Asc(Strings.Mid(q.ToString(), i, 1));
                    p[i - 1] = Convert.ToByte(c & 255);
                }
                q = new StringBuilder(Convert.ToBase64String(p));
                return q.ToString();
            }
        }


        /// <summary>
        /// Verschlüsselung eines Strings und die anschließende Umwandlung in den Basis 64-codierten String.
        /// Ohne vorherige Prüfung, ob der zu verschlüsselnde String bereits Base64 codiert ist.
        /// </summary>
        /// <param name="s">EIngabewert</param>
        private static string VerschluessleStringBase64(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) { return string.Empty; }

            // Unlike VerschluessleString, this always Base64-encodes the shifted bytes. Its output
            // therefore does not depend on whether the shifted text happens to look like Base64.
            byte[] p = new byte[s.Length];

            for (int i = 1; i <= s.Length; i++)
            {
                int c = Strings.Asc(Strings.Mid(s, i, 1));
                c += Strings.Asc(Strings.Mid(KonstSchluessel, (i % KonstSchluessel.Length) + 1, 1));
                p[i - 1] = Convert.ToByte(c & 255);
            }

            string base64String;
            try
            {
                base64String = Convert.ToBase64String(p);
            }
            catch (SolratiaException)
            {
                // An empty string is returned instead of a partial value if encoding throws a
                // SolratiaException.
                return string.Empty;
            }
            return base64String;
        }
        #endregion
    }
}
