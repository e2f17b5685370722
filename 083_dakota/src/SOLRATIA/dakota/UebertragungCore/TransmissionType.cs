/*
 * Lists the transmission methods; Http is fixed at 4, so Unbekannt, Mtom and Synchron follow as 5,
 * 6 and 7.
 */
using System;

namespace SOLRATIA.dakota.UebertragungCore
{
	public enum TransmissionType
	{
		Smtp,
		[Obsolete]
		Mapi,
		VerzeichnisAusgabe,
		Http = 4,
		Unbekannt,
		Mtom,
		Synchron
	}
}
