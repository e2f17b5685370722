namespace SOLRATIA.dakota
{
	/// <summary>
	/// Schnittstelle, neue Schnittstelle um das SYstemverzeichnis für den selbstständigen Client, oder Nicht-Domino-Dakota zu ermitteln
	/// </summary>
	public interface IGetSystemVerzeichnis
	{
		/// <summary>
		/// Wenn nicht angezeigt werden kann, können Informationen aus diesem Element geholt werden
		/// </summary>
		string Fehlermeldung { get; }
		/// <summary>
		/// True, falls Dakota als Dienst läuft oder als Administrator ausgeführt wird
		/// </summary>
		bool SystemVerzeichnisProBenutzer { get;  }
		/// <summary>
		/// Welche Installation ist auf der Maschine ausgewählt? 
		/// </summary>
		SOLRATIA.dakota.KonfigurationCore.InstallationsTypEnum InstallationsTyp(SOLRATIA.dakota.Variante.DakotaVarianteEnum dakotaVariante);

		/// <summary>
		/// Welches SystemVerzeichnis wird verwendet?
		/// </summary>
		string SystemVerzeichnis(SOLRATIA.dakota.Variante.DakotaVarianteEnum dakotaVariante);
	}
}
