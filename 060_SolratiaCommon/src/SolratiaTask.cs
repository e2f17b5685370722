using Solratia.Common.Enumeration;

namespace Solratia.Common
{
    /// <summary>
    /// Eine Task die eine Anwendung ausführt etc..
    /// </summary>
    public class SolratiaTask
    {
        /// <summary>
        /// Initialisiert die Instanz von der <see cref="T:Solratia.Common.SolratiaTask"/> Klasse.
        /// </summary>
        /// <param name="processingType">Type of the processing.</param>
        public SolratiaTask(eProcessingType processingType)
        {
            // ProcessingType is get-only and can be set only in this constructor. Current and
            // Count are not checked against each other.
            ProcessingType = processingType;
        }

        /// <summary>
        /// Gets or sets the current.
        /// </summary>
        /// <value>The current.</value>
        public int Current { get; set; }
        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count { get; set; }

        /// <summary>
        /// Gets the type of the processing.
        /// </summary>
        /// <value>The type of the processing.</value>
        public eProcessingType ProcessingType { get; }

        /// <summary>
        /// wenn bei der Verarbeitung der Task eine Ausnahme aufgetreten ist, wird diese hier gespeichert.
        /// </summary>
        public System.Exception Error { get; set; }
        /// <summary>
        /// wenn bei der Verarbeitung der Task eine Ausnahme aufgetreten ist.
        /// </summary>
        /// <value><c>true</c> if this instance has error; otherwise, <c>false</c>.</value>
        public bool HasError => Error != null;
    }
}
