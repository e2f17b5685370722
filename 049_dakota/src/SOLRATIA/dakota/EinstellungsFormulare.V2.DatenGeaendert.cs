/*
 * Decides whether the values shown in the settings forms differ from the stored configuration. The
 * DatenGeaendert getter walks the settings areas of the enum and fetches the form kept for each
 * area from Formulare, indexed by the enum's integer value. It compares that form's controls with
 * the matching fields of FunktionenCore.KonfigurationGesamt and ORs the results together. Areas
 * whose form has another type, or that the variant or expert mode hides, add nothing. The loop
 * stops at the first area that reports a change. Zeichensatz is one entry of the character-set
 * combo box, and only its Wert takes part in the comparison.
 */
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Formulare;

namespace SOLRATIA.dakota
{
   public partial class DakotaGui
   {
      #region Einstellungsformulare

      private partial class EinstellungsFormulare
      {
         /// <summary>
         /// Gibt an, ob die Daten gaendert wurden.
         /// </summary>
         private bool DatenGeaendert
         {
            get
            {
               // Starts false, and each |= can only set it, never clear it, so one differing
               // control decides the result.
               var bDatenGeaendert = false;

               // Areas are visited in the enum's declared order; because Formulare is indexed by
               // the cast enum value, each area value has to be a valid slot in it.
               foreach( EinstellungsBereich bereich in System.Enum.GetValues( typeof( EinstellungsBereich ) ) )
               {
                  switch( bereich )
                  {
                     case EinstellungsBereich.Allgemein:
                        // The pattern match fails if the slot holds another form type or null, so
                        // such an area is treated as unchanged.
                        if( Formulare[( int )bereich].Formular is EinstellungenAllgemeinForm form )
                        {
                           bDatenGeaendert |= form.chkEmailStandardProgramm.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.EmailStandardProgrammAnzeigen;
                           bDatenGeaendert |= form.chkVerzeichnisAusgabe.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe;
                           bDatenGeaendert |= form.udTage.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen;
                           bDatenGeaendert |= form.chkKurzprotokollBegrenzen.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen;
                           bDatenGeaendert |= form.udKurzprotokollMaximaleAnzahl.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl;
                           bDatenGeaendert |= form.udKurzprotokollRestAnzahl.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl;
                        }

                        break;

                     case EinstellungsBereich.Verschluesseln:
                        if( Formulare[( int )bereich].Formular is EinstellungenVerschluesselnForm verschl )
                        {
                           // Paths are compared ignoring case, so changing only the letter case
                           // (for example "C:\Daten" against "c:\daten") does not count as a
                           // change.
                           bDatenGeaendert |= string.Compare( verschl.txtVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten, System.StringComparison.OrdinalIgnoreCase ) != 0;
                           // The checkbox means "do not archive", so it is compared with the
                           // negated flag: a checked box matches a stored DateienArchivieren of
                           // false.
                           bDatenGeaendert |= verschl.chkNichtArchivieren.Checked != !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.DateienArchivieren;
                           bDatenGeaendert |= verschl.chkArchivLoeschen.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschen;
                           bDatenGeaendert |= verschl.udArchivLoeschenTage.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ArchivierteDateienLoeschenNach;
                           bDatenGeaendert |= verschl.chkBcc.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienVersenden;

                           // The recipient text is only compared while the Bcc box is checked;
                           // with the box unchecked, edits in txtBcc are ignored, and the box's
                           // own difference was already caught above.
                           if( verschl.chkBcc.Checked )
                           {
                              // Rebuilds the stored recipients as one semicolon-joined string, for
                              // example addresses "a" and "b" give "a;b". The separator is added
                              // only once emp is non-empty, so a leading empty address adds none:
                              // "" and "b" give "b". The comparison ignores case but not spacing
                              // or order, so "a; b" or "b;a" counts as changed.
                              var emp = string.Empty;

                              foreach( var adr in FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BlindkopienEmpfaenger )
                              {
                                 if( !string.IsNullOrEmpty( emp ) )
                                 {
                                    emp += ";";
                                 }

                                 emp += adr.Adresse;
                              }

                              bDatenGeaendert |= string.Compare( verschl.txtBcc.Text, emp, System.StringComparison.OrdinalIgnoreCase ) != 0;
                           }
                        }

                        break;

                     case EinstellungsBereich.Entschluesseln:
                        if( Formulare[( int )bereich].Formular is EinstellungenEntschluesselnForm entschl )
                        {
                           bDatenGeaendert |= string.Compare( entschl.txtEingangsVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt, System.StringComparison.OrdinalIgnoreCase ) != 0;
                           bDatenGeaendert |= string.Compare( entschl.txtAusgangsVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, System.StringComparison.OrdinalIgnoreCase ) != 0;
                           bDatenGeaendert |= entschl.chkVsNrVerarbeiten.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeVersicherungsnummerDatei;
                           bDatenGeaendert |= entschl.chkVsNrAnzeigen.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeVersicherungsnummerDialogAn;
                        }

                        break;

                     case EinstellungsBereich.StammdatenUpdate:
                        if( Formulare[( int )bereich].Formular is EinstellungenStammdatenUpdateForm sUpd )
                        {
                           // Three radio buttons map onto two stored flags. The note option is
                           // expected to be checked only when neither automatic update nor
                           // disabled note is stored; for example, both flags false means
                           // optHinweis should be checked.
                           bDatenGeaendert |= sUpd.optHinweis.Checked != ( !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart && !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert );
                           bDatenGeaendert |= sUpd.optAutomatischDurchfuehren.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart;
                           bDatenGeaendert |= sUpd.optDeaktivieren.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert;

                           // The day interval only matters in note mode, so it is compared only
                           // when neither stored flag is set.
                           if( !( FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateBeimProgrammstart ||
                            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateDeaktiviert ) )
                           {
                              bDatenGeaendert |= sUpd.udTage.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufStammdatenupdateAlleTage;
                           }
                        }

                        break;

                     case EinstellungsBereich.Kommunikationsserver:
                        // In the Museum variant the communication-server area adds nothing, even
                        // if its form exists.
                        if( FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVarianteEnum.Museum &&
                            Formulare[( int )bereich].Formular is EinstellungenKommunikationsserverForm kom )
                        {
                           bDatenGeaendert |= string.Compare( kom.txtVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, System.StringComparison.OrdinalIgnoreCase ) != 0;

                           // Each server type indexes ExtraServer by its integer value. The
                           // timeout is compared for DEC only, and the auto-acknowledge boxes are
                           // compared only in expert mode. Types without a case here are not
                           // compared.
                           foreach( Konstanten.eXTra.eXTraServerTyp type in System.Enum.GetValues( typeof( Konstanten.eXTra.eXTraServerTyp ) ) )
                           {
                              switch( type )
                              {
                                 case Konstanten.eXTra.eXTraServerTyp.DEC:
                                    // The track bar's position is compared with the timeout stored
                                    // for the DEC server entry.
                                    bDatenGeaendert |= kom.trbTimeOut.Value != FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[( int )type].Timeout;
                                    if( ExpertenModus )
                                    {
                                       bDatenGeaendert |= kom.chkGkvKomAutoQuitt.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[( int )type].QuittiereAutomatisch;
                                    }
                                    break;

                                 case Konstanten.eXTra.eXTraServerTyp.DRV:
                                    if( ExpertenModus )
                                    {
                                       // The DRV, DSV and EUBP boxes are each compared with the
                                       // auto-acknowledge setting of their own server.
                                       bDatenGeaendert |= kom.chkDrvKomAutoQuitt.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[( int )type].QuittiereAutomatisch;
                                    }
                                    break;

                                 case Konstanten.eXTra.eXTraServerTyp.DSV:
                                    if( ExpertenModus )
                                    {
                                       bDatenGeaendert |= kom.chkDsvvKomAutoQuitt.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[( int )type].QuittiereAutomatisch;
                                    }
                                    break;

                                 case Konstanten.eXTra.eXTraServerTyp.EUBP:
                                    if( ExpertenModus )
                                    {
                                       bDatenGeaendert |= kom.chkEubpKomAutoQuitt.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.ExtraServerEinstellungen.ExtraServer[( int )type].QuittiereAutomatisch;
                                    }
                                    break;
                              }
                           }

                           // The status query and returned-file check options are compared only in
                           // expert mode.
                           if( ExpertenModus )
                           {
                              bDatenGeaendert |= kom.chkGenStatusAbfrage.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart;
                              bDatenGeaendert |= kom.chkFileProof.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien;

                              // The day count is compared only while the stored file check is on,
                              // and the decimal is cast to int first, so fractions are truncated.
                              if( FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.PruefeRueckgemeldeteDateien )
                              {
                                 bDatenGeaendert |= ( int )kom.udTage.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckgemeldeteDateienAelterAls;
                              }
                           }
                        }

                        break;

                     case EinstellungsBereich.Sicherung:
                        if( Formulare[( int )bereich].Formular is EinstellungenSicherungForm siche )
                        {
                           bDatenGeaendert |= string.Compare( siche.txtVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup, System.StringComparison.OrdinalIgnoreCase ) != 0;
                           bDatenGeaendert |= siche.chkArchiv.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupMitArchiv;
                           // The note option should be checked exactly when the stored note is not
                           // disabled, while optDeaktivieren mirrors the flag directly; both sides
                           // are checked so either radio button's state is covered.
                           bDatenGeaendert |= siche.optHinweis.Checked != !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert;
                           bDatenGeaendert |= siche.optDeaktivieren.Checked != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert;

                           // The backup interval is compared only when the stored configuration
                           // has the backup note enabled.
                           if( !FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufBackupDeaktiviert )
                           {
                              bDatenGeaendert |= siche.udTage.Value != FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.BackupIntervallInTagen;
                           }
                        }

                        break;

                     case EinstellungsBereich.WeitereEinstellungen:
                        // This whole area is compared only in expert mode.
                        if( ExpertenModus &&
                            Formulare[( int )bereich].Formular is EinstellungenWeitereForm weit )
                        {
                           bDatenGeaendert |= string.Compare( weit.txtProtokollVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, System.StringComparison.OrdinalIgnoreCase ) != 0;
                           bDatenGeaendert |= string.Compare( weit.txtVersandVerzeichnis.Text, FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Versand, System.StringComparison.OrdinalIgnoreCase ) != 0;

                           // The as-cast yields null when nothing is selected or the item has
                           // another type. zch?.Wert is then null, the comparison below is
                           // skipped, and the character set counts as unchanged.
                           var zch = weit.cboZeichensatz.SelectedItem as Zeichensatz;

                           if( !string.IsNullOrEmpty( zch?.Wert ) )
                           {
                              bDatenGeaendert |= string.Compare( FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeichensatzAuftragssatzdatei, zch.Wert, System.StringComparison.OrdinalIgnoreCase ) != 0;
                           }

                           // The two menu-visibility options are compared only in the Labor
                           // variant.
                           if( FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Labor )
                           {
                              bDatenGeaendert |= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StatusabfrageErstellenImMenueAnzeigen != weit.chkStatusabfrageErstellenImMenueAnzeigen.Checked;
                              bDatenGeaendert |= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen != weit.chkRueckmeldungenVerwaltenImMenueAnzeigen.Checked;
                           }
                        }

                        break;
                  }

                  // Leaves the area loop at the first change, because later areas cannot turn the
                  // result back to false.
                  if( bDatenGeaendert )
                  {
                     break;
                  }
               }

               return bDatenGeaendert;
            }
         }

         /// <summary>
         /// Klasse für einen Zeichensatz.
         /// </summary>
         private class Zeichensatz
         {
            /// <summary>
            /// Initialisiert eine neue Instanz der Klasse.
            /// </summary>
            public Zeichensatz( string beschreibung, string wert, int idx )
            {
               // Stores the arguments as given; the get-only properties cannot be reassigned, so
               // an entry never changes after construction.
               Beschreibung = beschreibung;
               Wert         = wert;
               Idx          = idx;
            }

            internal string Beschreibung
            {
               get;
            }

            internal string Wert
            {
               get;
            }

            internal int Idx
            {
               get;
            }
         }
      }

      #endregion
   }
}
