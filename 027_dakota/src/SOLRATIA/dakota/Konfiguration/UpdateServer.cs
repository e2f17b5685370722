/*
 * Reads the update-server options from an INI file into two flags that default to true.
 * GetUpdateServer resolves the file name and returns success with the defaults when the file is
 * absent. Otherwise it overrides each flag only when its key under OPTIONEN holds a non-blank
 * value. Read errors become a failure through FailWithConfigError.
 */
using SOLRATIA.dakota.Common.Exceptions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;

namespace SOLRATIA.dakota.Konfiguration
{
    public class UpdateServer : KonfigurationBase.KonfigurationBase
    {
        public UpdateServer(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper) : base(getSystemVerzeichnis, helper)
        {
            RegistrierungErforderlich = true;
            StammdatenupdateOnlineMoeglich = true;
        }

        /// <summary>
        /// Both stay true unless the file sets them.
        /// </summary>
        public bool RegistrierungErforderlich { get; private set; }
        public bool StammdatenupdateOnlineMoeglich { get; private set; }

        public bool GetUpdateServer(out string err) => GetUpdateServer(string.Empty, out err);

        public bool GetUpdateServer(string datei, out string err)
        {
            if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Write, out var konfigdatei, out err))
                return false;

            Konfigurationsdatei = konfigdatei;

            // A missing file is not an error; both flags keep their current values.
            if (!File.Exists(Konfigurationsdatei))
                return true;

            try
            {
                // Each key is read first as text to test for blankness and only then as bool. An
                // empty or whitespace value leaves the flag at its default.
                if (!string.IsNullOrWhiteSpace(ReadValueOrThrow<string>(Konfigurationsdatei, "OPTIONEN", "REGISTRIERUNG_ERFORDERLICH")))
                    RegistrierungErforderlich = ReadValueOrThrow<bool>(Konfigurationsdatei, "OPTIONEN", "REGISTRIERUNG_ERFORDERLICH");

                if (!string.IsNullOrWhiteSpace(ReadValueOrThrow<string>(Konfigurationsdatei, "OPTIONEN", "UPDATE_ONLINE")))
                    StammdatenupdateOnlineMoeglich = ReadValueOrThrow<bool>(Konfigurationsdatei, "OPTIONEN", "UPDATE_ONLINE");

                return true;
            }
            catch (ConfigReadException ex)
            {
                err = ex.Message ?? "";
                return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Read);
            }
            catch (Exception ex)
            {
                err = ex.Message ?? "";
                return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Read);
            }
        }

        /// <summary>
        /// Names UpdateServer.ini in the system directory as this configuration's default file.
        /// </summary>
        protected override string GetDefaultConfigFileName()
        {
            return Path.Combine(SystemVerzeichnis, "UpdateServer.ini");
        }
    }
}
