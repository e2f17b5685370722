// Stand-in for the licence and registration check of the SOLRATIA customer server (not available): the
// uploaded registration file (AES-encrypted RegisterRequest, 041 VerEntSchluesseln) is read and always
// refused. The answer is a StammdatenServerResponse encrypted the same way, with LizenzPruefung
// "LizenzUngueltig" (or "AnfrageUngueltig" if the file cannot be read); without a file field the answer is
// the plain RegisterRequestFehler that 041 expects in a file whose name starts with "Fehler".
using System.IO;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.StammdatenServer;
using VerEntSchluesseln = SOLRATIA.dakota.StammdatenServer.VerEntSchluesseln;

namespace SOLRATIA.dakota.KundenServer
{
    internal static class Registrierung
    {
        /// <summary>
        /// Antwort auf die Lizenz- und Registrierungsanfrage; nie eine freigeschaltete Lizenz.
        /// </summary>
        public static byte[] Beantworte(string dateiName, byte[] registrierung, out string antwortName)
        {
            string zeitpunkt = $"{DateTime.Now:yyyyMMddHHmmssfff}";
            string datei = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var verEntSchluesseln = new VerEntSchluesseln();
            try
            {
                string err;
                if (registrierung == null)
                {
                    antwortName = $"Fehler{zeitpunkt}.xml";
                    var fehler = new RegisterRequestFehler { Fehlermeldung = "Die Anfrage enthält keine Registrierungsdatei (Feld \"file\")." };
                    if (!new XmlHelper().WriteFile(datei, typeof(RegisterRequestFehler), fehler, out err))
                    {
                        throw new IOException(err);
                    }

                    Console.WriteLine($"  {fehler.Fehlermeldung}");
                    return File.ReadAllBytes(datei);
                }

                File.WriteAllBytes(datei, registrierung);
                var antwort = new StammdatenServerResponse();
                if (verEntSchluesseln.Entschluesseln(datei, typeof(RegisterRequest), out object anfrage, out err))
                {
                    var registerRequest = (RegisterRequest)anfrage;
                    antwort.RegistrierungsId = registerRequest.RegistrierungsId;
                    antwort.LizenzPruefung = LicenceValidationResult.LizenzUngueltig;
                    Console.WriteLine($"  {dateiName}: Lizenz \"{registerRequest.Lizenznummer}\", Registrierung \"{registerRequest.RegistrierungsId}\" -> {antwort.LizenzPruefung}");
                }
                else
                {
                    antwort.LizenzPruefung = LicenceValidationResult.AnfrageUngueltig;
                    antwort.FehlerMeldung = "Die Registrierungsdatei kann nicht gelesen werden.";
                    Console.WriteLine($"  {dateiName}: {err} -> {antwort.LizenzPruefung}");
                }

                antwortName = $"Antwort{zeitpunkt}.xml";
                if (!verEntSchluesseln.Verschluesseln(typeof(StammdatenServerResponse), antwort, datei, out err))
                {
                    throw new IOException(err);
                }

                return File.ReadAllBytes(datei);
            }
            finally
            {
                File.Delete(datei);
            }
        }
    }
}
