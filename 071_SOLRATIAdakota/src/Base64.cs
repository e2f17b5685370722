namespace SOLRATIA.dakota {
    using System;
    using System.Text;
    using System.Text.RegularExpressions;
    using SOLRATIA.dakota;

    /// <summary>
    /// Stellt Funktionen für die Base64-Kodierung zur Verfügung.
    /// </summary>
    public static class Base64 {
        #region IsBase64String(string s)
        /// <summary>
        /// Überprüft, ob eine Zeichenkette Base64-kodiert ist.
        /// </summary>
        /// <param name="s">Die zu überprüfende Zeichenkette.</param>
        /// <returns>Base64-kodiert?</returns>
        public static bool IsBase64String(string s) {
            try {
                // Trimming happens before the length check, so surrounding whitespace is ignored;
                // a null string throws here and the catch turns it into false.
                s = s.Trim();
            	// Accepts 0 to 3 trailing '=' but does not check that padding fits the length, so
            	// a few strings that pass here can still fail in Convert.FromBase64String. An
            	// empty or all-whitespace string has length 0 and counts as Base64.
            	return s.Length%4 == 0 && Regex.IsMatch(s, "^[a-zA-Z0-9\\+/]*={0,3}$", RegexOptions.None);
            }
            catch {
            }
            return false;
        }
        #endregion

        #region VerschluesseleBase64(byte[] byteArray, out string err)
        /// <summary>
        /// Base64-Kodierung eines Byte-Array.
        /// </summary>
        /// <param name="byteArray">Byte-Array.</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Base64-Zeichenkette.</returns>
        public static string VerschluesseleBase64(byte[] byteArray, out string err) {
	        err = String.Empty;
	        try {
                // A null array makes Convert throw; the message then ends up in err and the result
                // is an empty string.
                return Convert.ToBase64String(byteArray);
            }
            catch (Exception e) {
                err = String.Format(StringHelper.FormatProvider, "Die Base64-Kodierung ist nicht möglich! {0}", e.Message);
                return String.Empty;
            }        
        } 
        #endregion

        #region VerschluesseleBase64(string zeichenKette, out string err)
        /// <summary>Base64-Kodierung einer Zeichenkette.</summary>
        /// <param name="zeichenKette"> Zu kodierende Zeichenkette. </param>
        /// <param name="err"> Fehlermeldung </param>
        /// <returns> Base64 kodierte Zeichenkette, bei Fehler eine leere Zeichenkette.</returns>
        public static string VerschluesseleBase64 (string zeichenKette, out string err) {
            err = String.Empty;
            try {
                // UTF-8 keeps umlauts and other non-ASCII characters, so they survive a
                // round trip through EntschluesseleBase64ToString.
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(zeichenKette));
    	    }
	        catch (Exception e) {
	            err = String.Format(StringHelper.FormatProvider, "Die Base64-Kodierung ist nicht möglich! {0}", e.Message);
	            return String.Empty;
	        }        
        }
        #endregion

        #region EntschluesseleBase64ToString(String ...
        /// <summary>
        /// Dekodierung einer Base64-Zeichenkette in Standard-Zeichenkette.
        /// </summary>
        /// <param name="zuDekodieren">Base64-kodierte Zeichenkette.</param>
        /// <param name="err">Err.</param>
        /// <returns>Dekodierte Zeichenkette.</returns>
        public static string EntschluesseleBase64ToString(string zuDekodieren, out string err) {
            err = String.Empty;
            try {
	            byte[] encBytes = Convert.FromBase64String(zuDekodieren);
                // The decoded bytes are read as UTF-8, matching VerschluesseleBase64, so
                // non-ASCII text round-trips.
                return Encoding.UTF8.GetString(encBytes);
            }
            catch (Exception e) {
                err = String.Format(StringHelper.FormatProvider, "Die Zeichenkette kann nicht Base64-dekodiert werden! {0}", e.Message);
                // On failure the result is null, while the encoding methods return an empty
                // string; callers must test err or null, not emptiness.
                return null;
            }
        }
        #endregion

        #region EntschluesseleBase64( String ...
        /// <summary>
        /// Dekodierung einer Base64-Zeichenkette in Byte-Array.
        /// </summary>
        /// <param name="zuDekodieren">Base64-kodierte Zeichenkette.</param>
        /// <param name="err">Err.</param>
        /// <returns>Dekodiertes Byte-Array.</returns>
        public static byte[] EntschluesseleBase64ToByteArray(string zuDekodieren, out string err) {
            err = String.Empty;
            try {
                // Whitespace inside the input is tolerated by Convert, but a wrong length or
                // padding throws and yields null.
                return Convert.FromBase64String(zuDekodieren);
            }
            catch (Exception e) {
                err = String.Format(StringHelper.FormatProvider, "Die Zeichenkette kann nicht Base64-dekodiert werden! {0}", e.Message);
                return null;
            }
        } 
        #endregion
    } // End: Base64
} // End: Namespace
