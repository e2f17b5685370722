/*
 * Sends one e-mail through the MAPI library. SendeEmail checks the recipient and attachment paths
 * and reads the default mail profile name from the current user's registry. It then initialises
 * MAPI, logs in and opens the message store and outbox, and only after that builds and sends the
 * message. All data comes from the Kommunikation property, which the constructor fills with empty
 * objects so a new instance can be filled in field by field. Every step reports failure as a false
 * return with a German message in the out parameter.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Microsoft.Win32;

using MAPIEx;


namespace SOLRATIA.dakota
{
    public class Mapi
    {
        /// <summary>
        /// Creates every nested object up front, with empty subject, body and lists, so
        /// ParameterGueltig and SendeEmail can read Email and its lists without null checks. Empty
        /// lists mean no Bcc recipients and no attachments.
        /// </summary>
        public Mapi()
        {
            Einstellungen = new MapiEinstellungen();

            Kommunikation = new MapiKommunikation()
                {
                    AbsenderEmailAdresse = new EmailAdresse(),
                    EmpfaengerEmailAdresse = new EmailAdresse(),
                    BlindkopienEmpfaenger = new List<EmailAdresse>(),
                    Email = new UebertragungCore.Email()
                        {
                            Betreff = string.Empty,
                            Nachrichtentext = string.Empty,
                            Dateianlagen = new List<string>()
                        }
                };
        }


        public MapiEinstellungen Einstellungen { get; set; }
        public MapiKommunikation Kommunikation { get; set; }


        /// <summary>
        /// Reads the DefaultProfile value under each candidate key in HKEY_CURRENT_USER, in list
        /// order. Each hit overwrites the one before, so the last key in the list that has the
        /// value decides the result, and an empty string is returned when no key has it.
        /// </summary>
        private static string GetProfileName(out string err)
        {
            var registryPaths = new List<string>
                {
                    @"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles",
                    @"Software\Microsoft\Windows Messaging Subsystem\Profiles"
                };

            // Office-Versionen von 8.0 bis 30.0 abdecken
            for (int i = 8; i <= 30; i++)
            {
                // Adds 23 keys; for example, i = 16 gives Software\Microsoft\Office\16.0\Outlook,
                // for 25 candidate paths in total.
                registryPaths.Add(string.Format(StringHelper.FormatProvider, @"Software\Microsoft\Office\{0}.0\Outlook", i));
            }

            string profileName = string.Empty;
            err = string.Empty;

            foreach (string registryPath in registryPaths)
            {
                try
                {
                    // OpenSubKey returns null for a missing key, which is then skipped; the using
                    // block releases each key handle right after it is probed.
                    using (var key = Registry.CurrentUser.OpenSubKey(registryPath, RegistryKeyPermissionCheck.ReadSubTree))
                    {
                        if (key != null && key.GetValue("DefaultProfile") != null)
                        {
                            profileName = key.GetValue("DefaultProfile").ToString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The loop goes on after an exception, but err keeps this text, and SendeEmail
                    // stops on any non-empty err.
                    err = string.Format(StringHelper.FormatProvider, @"Das Standardprofil des E-Mail-Standardprogramms kann nicht ermittelt werden! {0}", ex);
                }
            }

            return profileName;
        }


        public bool SendeEmail(out string err)
        {
            // Parameter prüfen
            if (!ParameterGueltig(out err))
            {
                return false;
            }

            // Only the error text is checked here; an empty profile name with no error is passed
            // on to Login as it is.
            string profile = GetProfileName(out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            NetMAPI mapi;

            if (!MapiInitialisiert(profile, Kommunikation.IstInThread, out mapi, out err))
            {
                MapiCleanup(mapi);
                return false;
            }

            using (var outbox = new MAPIMessage())
            {
                try
                {
                    // Create uses the outbox opened by MapiInitialisiert; a false result is
                    // reported as a creation error, not as an exception.
                    if (outbox.Create(mapi, MAPIMessage.Importance.ImportanceNormal, true))
                    {
                        // Vorbedingungen für Senden ohne Outlook erfüllt, da der Outbox geöffnet werden konnte!

                        if (!string.IsNullOrEmpty(Kommunikation.AbsenderEmailAdresse.Adresse))
                        {
                            // The sender is optional and is set only when an address was given;
                            // the display-name argument is always empty.
                            outbox.SetSender(string.Empty, Kommunikation.AbsenderEmailAdresse.Adresse);
                        }

                        // Adds exactly one To recipient, whose address ParameterGueltig has
                        // already checked is not empty; the Bcc addresses below are added without
                        // any check.
                        outbox.AddRecipient(Kommunikation.EmpfaengerEmailAdresse.Adresse, MAPIMessage.RecipientType.RecipientTypeTo);

                        foreach (EmailAdresse eMailAdresse in Kommunikation.BlindkopienEmpfaenger)
                        {
                            outbox.AddRecipient(eMailAdresse.Adresse, MAPIMessage.RecipientType.RecipientTypeBcc);
                        }

                        outbox.SetSubject(Kommunikation.Email.Betreff);
                        outbox.SetBody(Kommunikation.Email.Nachrichtentext);

                        foreach (string dateiAttachment in Kommunikation.Email.Dateianlagen)
                        {
                            outbox.AddAttachment(dateiAttachment);
                        }

                        outbox.Send();
                        outbox.Dispose();
                    }
                    else
                    {
                        err = "Die E-Mail kann nicht erzeugt werden!";
                        MapiCleanup(mapi);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while building or sending becomes a false result carrying the
                    // full exception text, whereas MapiInitialisiert appends only ex.Message.
                    err = string.Format(StringHelper.FormatProvider, @"Die E-Mail kann nicht versandt werden! {0}", ex);
                    MapiCleanup(mapi);
                    return false;
                }
            }

            // On success the session is logged out and MAPI is terminated only after the message's
            // using block has ended.
            MapiCleanup(mapi);

            return true;
        }


        /// <summary>
        /// Runs setup in a fixed order (Init, constructor, Login, OpenMessageStore, OpenOutbox)
        /// because each step needs the one before. The first step that returns false or throws sets
        /// its own message, cleans up and stops. A true result means mapi is logged in and the
        /// outbox is open.
        /// </summary>
        private static bool MapiInitialisiert(string defaultProfile, bool istInThread, out NetMAPI mapi, out string err)
        {
            err = string.Empty;
            // Stays null until construction succeeds, so MapiCleanup skips Logout and Term when
            // Init fails or the constructor throws.
            mapi = null;

            if (!NetMAPI.Init(false, istInThread))
            {
                err = @"Die MAPI-Schnittstelle kann nicht initialisiert werden!";
                return false;
            }

            try
            {
                mapi = new NetMAPI();
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die MAPI-Schnittstelle kann nicht initialisiert werden! {0}", ex.Message);
                MapiCleanup(mapi);
                return false;
            }

            try
            {
                if (!mapi.Login(defaultProfile))
                {
                    err = @"Die Anmeldung ist nicht möglich!";
                    MapiCleanup(mapi);
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Die Anmeldung ist nicht möglich! {0}", ex.Message);
                MapiCleanup(mapi);
                return false;
            }

            try
            {
                if (!mapi.OpenMessageStore())
                {
                    err = @"Der Nachrichtenspeicher kann nicht geöffnet werden!";
                    MapiCleanup(mapi);
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Der Nachrichtenspeicher kann nicht geöffnet werden! {0}", ex.Message);
                MapiCleanup(mapi);
                return false;
            }

            try
            {
                if (!mapi.OpenOutbox())
                {
                    err = @"Der Postausgang kann nicht geöffnet werden!";
                    MapiCleanup(mapi);
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, @"Der Postausgang kann nicht geöffnet werden! {0}", ex.Message);
                MapiCleanup(mapi);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Ends a session with Logout and then Term. A null instance is ignored, so callers can
        /// call this on any failure path without checking first.
        /// </summary>
        private static void MapiCleanup(NetMAPI mapi)
        {
            if (mapi == null)
            {
                return;
            }

            mapi.Logout();
            NetMAPI.Term();
        }


        /// <summary>
        /// Checks only that the recipient address is not empty and that every attachment path
        /// exists. It stops at the first problem, so with two missing files only the first is
        /// named. Sender and Bcc addresses are not checked.
        /// </summary>
        private bool ParameterGueltig(out string err)
        {
            err = string.Empty;

            if (string.IsNullOrEmpty(Kommunikation.EmpfaengerEmailAdresse.Adresse))
            {
                err = string.Format(StringHelper.FormatProvider, @"Die E-Mail-Adresse des Empfängers wurde nicht angegeben!");
                return false;
            }

            foreach (string dateiAnlage in Kommunikation.Email.Dateianlagen)
            {
                if (!File.Exists(dateiAnlage))
                {
                    err = string.Format(StringHelper.FormatProvider, @"Die Dateianlage ""{0}"" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", dateiAnlage);
                    return false;
                }
            }

            return true;
        }


        [Serializable]
        public class MapiEinstellungen
        {
            public string EmailClient { get; set; }
        }


        /// <summary>
        /// Serializable holder of everything SendeEmail sends; IstInThread is passed as the second
        /// argument of NetMAPI.Init.
        /// </summary>
        [Serializable]
        public class MapiKommunikation
        {
            public bool IstInThread { get; set; }
            public EmailAdresse AbsenderEmailAdresse { get; set; }
            public EmailAdresse EmpfaengerEmailAdresse { get; set; }
            public List<EmailAdresse> BlindkopienEmpfaenger { get; set; }
            public UebertragungCore.Email Email { get; set; }
        }
    }
}
