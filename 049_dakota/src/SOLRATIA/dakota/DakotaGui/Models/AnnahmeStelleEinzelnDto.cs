/*
 * A bindable model with the text fields of one entry. Every field starts as an empty string, so a
 * new instance shows blank fields rather than nulls. Each public setter stores the value and
 * raises PropertyChanged with the property's name. The event is skipped when the new value equals
 * the stored one, so bound controls are not refreshed for no change. The validity text cannot be
 * set from outside: it is composed only by SetGueltigkeit from a start string and an end string.
 */
using System.ComponentModel;

namespace SOLRATIA.dakota.DakotaGui.Models
{
    public class AnnahmeStelleEinzelnDto : INotifyPropertyChanged
    {
        /// <summary>
        /// These are only starting values; the setters do not reject null, so a bound property can
        /// still become null.
        /// </summary>
        private string _ansprechpartner = string.Empty;
        private string _email = string.Empty;
        private string _gueltigKeit = string.Empty;
        private string _id = string.Empty;
        private string _name = string.Empty;
        private string _ort = string.Empty;
        private string _plz = string.Empty;
        private string _postfach = string.Empty;
        private string _serienNummer = string.Empty;
        private string _strasse = string.Empty;
        private string _telefax = string.Empty;
        private string _telefon = string.Empty;

        public string Ansprechpartner
        {
            get => _ansprechpartner;
            set
            {
                // The string equality check returns early for an identical value, so repeated
                // writes of the same text raise no event. The same pattern is used by every setter
                // below.
                if (_ansprechpartner == value)
                {
                    return;
                }

                _ansprechpartner = value;
                OnPropertyChanged(nameof(Ansprechpartner));
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                if (_email == value)
                {
                    return;
                }

                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        public string GueltigKeit
        {
            get => _gueltigKeit;
            // Because this setter is private, the validity text changes only through
            // SetGueltigkeit, which keeps the combined format.
            private set
            {
                if (_gueltigKeit == value)
                {
                    return;
                }

                _gueltigKeit = value;
                OnPropertyChanged(nameof(GueltigKeit));
            }
        }

        public string Id
        {
            get => _id;
            set
            {
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Ort
        {
            get => _ort;
            set
            {
                if (_ort == value)
                {
                    return;
                }

                _ort = value;
                OnPropertyChanged(nameof(Ort));
            }
        }

        public string Plz
        {
            get => _plz;
            set
            {
                if (_plz == value)
                {
                    return;
                }

                _plz = value;
                OnPropertyChanged(nameof(Plz));
            }
        }

        public string Postfach
        {
            get => _postfach;
            set
            {
                if (_postfach == value)
                {
                    return;
                }

                _postfach = value;
                OnPropertyChanged(nameof(Postfach));
            }
        }

        public string SerienNummer
        {
            get => _serienNummer;
            set
            {
                if (_serienNummer == value)
                {
                    return;
                }

                _serienNummer = value;
                OnPropertyChanged(nameof(SerienNummer));
            }
        }

        public string Strasse
        {
            get => _strasse;
            set
            {
                if (_strasse == value)
                {
                    return;
                }

                _strasse = value;
                OnPropertyChanged(nameof(Strasse));
            }
        }

        public string Telefax
        {
            get => _telefax;
            set
            {
                if (_telefax == value)
                {
                    return;
                }

                _telefax = value;
                OnPropertyChanged(nameof(Telefax));
            }
        }

        public string Telefon
        {
            get => _telefon;
            set
            {
                if (_telefon == value)
                {
                    return;
                }

                _telefon = value;
                OnPropertyChanged(nameof(Telefon));
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Builds one display text from the two parts. A blank start (null, empty or whitespace)
        /// yields the end as given, and a blank end yields the start. Otherwise the result is
        /// "start - end", for example ("A", "B") gives "A - B". If both parts are blank, the end
        /// value is stored unchanged, so a null end makes the property null. The method is
        /// internal, so only code in the same assembly can set validity.
        /// </summary>
        internal void SetGueltigkeit(string gueltigAb, string gueltigBis)
        {
            // The nested conditional tests the start first. So (" ", "B") gives "B", and ("A", "")
            // gives "A".
            GueltigKeit = string.IsNullOrWhiteSpace(gueltigAb)
                ? gueltigBis
                : string.IsNullOrWhiteSpace(gueltigBis)
                ? gueltigAb
                : $"{gueltigAb} - {gueltigBis}";
        }

        /// <summary>
        /// The null-conditional call makes raising safe when no handler is attached. Because the
        /// method is protected, subclasses can raise notifications for their own properties.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
