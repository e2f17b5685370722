using System;

namespace SOLRATIA.dakota.Datentypen.Enumeration
{
	/// <summary>
	/// Wandelt die Verschlüsselungsart zwischen Text und <see cref="EncryptionType"/> um
	/// (aus den älteren Crypt-Klassen übernommen, für die Annahmestellen und den Zertifizierungsantrag).
	/// </summary>
	public static class EncryptionTypeHelper
	{
		/// <summary>
		/// Liefert die Verschlüsselungsart als Text zurück.
		/// </summary>
		/// <param name="verschluesselungsart">Die Verschlüsselungsart</param>
		/// <param name="err">Enthält bei Fehler den Fehler-String</param>
		/// <returns>Enthält im Erfolgsfall den Text</returns>
		public static string GetVerschluesselungsverfahrenText(EncryptionType? verschluesselungsart, out string err)
		{
			err = string.Empty;
			switch (verschluesselungsart)
			{
				case EncryptionType.PKCS7:
					return "PKCS";

				case EncryptionType.Unverschluesselt:
					return "NONE";

				default:
					err = string.Format("Die Verschlüsselungsart \"{0}\" wird nicht unterstützt!", verschluesselungsart);
					return string.Empty;
			}
		}

		/// <summary>
		/// Liefert die Verschlüsselungsart als <see cref="EncryptionType"/> zurück. "PKCS" wird als Anfang
		/// verglichen (z.B. "PKCSIK1"), "NONE" vollständig.
		/// </summary>
		/// <param name="art">Die Verschlüsselungsart.</param>
		/// <param name="err">Enthält den Fehler-String zurück.</param>
		/// <returns>Die Verschlüsselungsart, oder <see cref="EncryptionType.Unbekannt"/>, wenn sie nicht unterstützt wird.</returns>
		public static EncryptionType GetVerschluesselungsverfahrenEnum(string art, out string err)
		{
			err = string.Empty;
			if (art.StartsWith("PKCS", StringComparison.CurrentCultureIgnoreCase))
			{
				return EncryptionType.PKCS7;
			}

			if (string.Compare(art, "NONE", StringComparison.CurrentCultureIgnoreCase) == 0)
			{
				return EncryptionType.Unverschluesselt;
			}

			err = string.Format("Die Verschlüsselungsart \"{0}\" wird nicht unterstützt!", art);
			return EncryptionType.Unbekannt;
		}
	}
}
