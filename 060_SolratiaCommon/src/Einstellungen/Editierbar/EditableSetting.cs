using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Solratia.Common.Einstellungen.Editierbar
{
    /// <summary>
    /// Abbildung für editierbare Einstellungen mit Wert
    /// </summary>
    /// <typeparam name="T">Datentyp des Values</typeparam>
    public class EditableSetting<T> : EditableSetting, INotifyPropertyChanged
    {
        /// <summary>
        /// "Original"-Wert, der beim Instanziieren ohne User-Werte gesetzt wird.
        /// Wird gebraucht, um ein Reset setzen zu können.
        /// </summary>
        public T ValueBackup { get; set; }

        /// <summary>
        /// Starts false until a caller sets it.
        /// </summary>
        private bool isValid;
        /// <summary>
        /// Bekommt/Setzt den isValid-Status
        /// </summary>
        public bool IsValid
        {
            get { return isValid; }
            set
            {
                isValid = value;
                // The event is raised before Errors may be cleared. Handlers of IsValid still see
                // the previous Errors.
                OnPropertyChanged("IsValid");

                if (value)
                {
                    Errors = string.Empty;
                }
            }
        }

        private T value;
        /// <summary>
        /// Bekommt/Setzt den Value-Status
        /// </summary>
        public T Value
        {
            get { return this.value; }
            set
            {
                this.value = value;
                // Raised on every assignment, even when the value is unchanged.
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Bekommt den Required-Status
        /// </summary>
        public bool Required { get; }

        /// <summary>
        /// Bekommt die Beschreibung
        /// </summary>
        public string Description { get; }

        private string errors;
        /// <summary>
        /// Bekommt/Setzt den Errors-Status
        /// </summary>
        public string Errors
        {
            get { return errors; }
            set
            {
                errors = value;
                OnPropertyChanged("Errors");
            }
        }

        /// <summary>
        /// Globale Eigenschaft, um den Wert als Object zu bekommen
        /// </summary>
        /// <value><see cref="object"/></value>
        public override object GetValueAsObject { get { return Value; } }

        /// <summary>
        /// Eigenschaft, um den gesicherten Wert als Object zu bekommen
        /// </summary>
        public override object GetValueBackupAsObject { get { return ValueBackup; } }

        /// <summary>
        /// Konstruktor, der mit Value instanziiert wird
        /// </summary>
        /// <param name="value">Value-Wert, der gesetzt werden soll</param>
        /// <param name="required">Required-Wert, der gesetzt werden soll</param>
        /// <param name="description">Beschreibung, die gesetzt werden soll</param>
        public EditableSetting(T value, bool required, string description)
        {
            // Value and ValueBackup start equal, so the value can be restored from ValueBackup.
            // Setting Value raises PropertyChanged here, but no handler can be attached yet.
            Value = value;
            ValueBackup = value;

            Required = required;
            Description = description;
        }

        /// <summary>
        /// Konstruktor, der ohne Value instanziiert wird
        /// </summary>
        /// <param name="required">Required-Wert, der gesetzt werden soll</param>
        /// <param name="description">Beschreibung, die gesetzt werden soll</param>
        public EditableSetting(bool required, string description)
        {
            // Value and ValueBackup stay at default(T), e.g. null for string or false for bool.
            Required = required;
            Description = description;
        }

        /// <summary>
        /// Raised for IsValid, Value and Errors. ValueBackup, Required and Description never raise
        /// it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// OnProperyChanged-Handler
        /// </summary>
        /// <param name="propertyName">Name der Property, die sich ändert</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
