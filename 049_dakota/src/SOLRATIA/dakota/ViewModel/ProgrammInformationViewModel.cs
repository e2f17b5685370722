/*
 * Supplies the program-information dialog through bindable properties: a logo chosen by variant,
 * details of the active certificate from the shared configuration, the registration date or a
 * fallback text, and the application info text. Every property is recomputed on each read, so only
 * the link command is kept between calls. That command is created lazily. It opens a fixed URL
 * with the shell and reports any failure in a warning message box owned by Owner.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using System.Windows.Input;

using Solratia.dakota.Command;

using static Solratia.dakota.FunktionenCore;

namespace Solratia.dakota.ViewModel
{
    /// <summary>
    /// Viewmodel für die Programminformationen.
    /// </summary>
    public class ProgrammInformationViewModel : GuiViewModel
    {
        private RelayCommand addSolratiaLinkCommand;
        /// <summary>
        /// Der command beim klick auf die Logos links von den Programminformationen.
        /// </summary>
        public ICommand AddSolratiaLinkCommand
        {
            get
            {
                // Created on the first read and reused afterwards, so every binding sees the same
                // instance; the command parameter is ignored.
                this.addSolratiaLinkCommand = this.addSolratiaLinkCommand ?? new RelayCommand(param => this.OpenSolratiaLink());
                return this.addSolratiaLinkCommand;
            }
        }

        /// <summary>
        /// Big Logo.
        /// </summary>
        public Bitmap Image
        {
            get
            {
                // If the program arguments are null, the non-Agentur logo is chosen.
                return ProgrammArgumente?.DakotaVariante == Variante.DakotaVariante.SOLRATIADak_Agentur
                     ? Solratia.dakota.Properties.Resources.solratia_ag
                     : Solratia.dakota.Properties.Resources.solratia_le;
            }
        }

        /// <summary>
        /// Id des aktiven Zertifikats.
        /// </summary>
        public string Id
        {
            get
            {
                // Returns an empty string when the configuration, the certificate list or the
                // active certificate is null. A certificate without Antrag yields null instead.
                if (KonfigurationGesamt?.Zertifikate?.AktivesZertifikat != null)
                {
                    return KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag?.Id;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Lizenznummer des aktiven Zertifikats.
        /// </summary>
        public string LicenceNumber
        {
            get
            {
                if (KonfigurationGesamt?.Zertifikate?.AktivesZertifikat != null)
                {
                    return KonfigurationGesamt.Zertifikate.AktivesZertifikat.LizenzNummer;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// HashCode des aktiven Zertifikats.
        /// </summary>
        public string HashCode
        {
            get
            {
                if (KonfigurationGesamt?.Zertifikate?.AktivesZertifikat != null)
                {
                    return KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.HashCode;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Zertifikat Antrag am.
        /// </summary>
        public string CertificateRequestAt
        {
            get
            {
                if (KonfigurationGesamt?.Zertifikate?.AktivesZertifikat != null)
                {
                    // Two-digit day and month, four-digit year and 24-hour hours, minutes and
                    // seconds, formatted with the shared format provider.
                    return string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.AntragGestelltAm);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Registriert am.
        /// </summary>
        public string RegistrationAt
        {
            get
            {
                // Without a registration date, the text says either test version or not
                // registered, depending on IstEntwicklerVersion.
                if (RegistrierDatum.HasValue)
                {
                    return string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", RegistrierDatum);
                }
                return (KonfigurationGesamt.IstEntwicklerVersion) ? "Testversion" : "nicht registriert";

            }
        }

        /// <summary>
        /// Infotext.
        /// </summary>
        public string InfoText
        {
            get
            {
                return KonfigurationGesamt?.DakotaApplication?.InfoText;
            }
        }

        /// <summary>
        /// öffnet den Link im Browser.
        /// </summary>
        public void OpenSolratiaLink()
        {
            try
            {
                // Handing a URL to Process.Start lets the shell open it with its default handler;
                // exceptions are shown to the user instead of propagating.
                Process.Start(Solratia.dakota.DakotaConstant.UrlSolratia);
            }
            catch (Exception ex)
            {
                string message = $"Die Aktion kann nicht gestartet werden! {ex.Message}";
                Solratia.dakota.MsgBox.Show(this.Owner, message, Solratia.dakota.FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Aktion ausführen", message);
            }
            // Lets bound controls re-query the command's availability after each attempt. Does
            // nothing if the command was never created.
            this.addSolratiaLinkCommand?.RaiseCanExecuteChanged();
        }
    }
}
