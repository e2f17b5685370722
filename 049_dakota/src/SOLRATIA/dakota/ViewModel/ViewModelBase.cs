using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Solratia.dakota.ViewModel
{
    /// <summary>
    /// Base class for all ViewModel classes in the application.
    /// It provides support for property change notifications 
    /// and has a DisplayName property.  This class is abstract.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        #region Constructor

        protected ViewModelBase()
        {
        }

        #endregion // Constructor

        #region DisplayName

        /// <summary>
        /// Returns the user-friendly name of this object.
        /// Child classes can set this property to a new value,
        /// or override it to determine the value on-demand.
        /// </summary>
        public virtual string DisplayName { get; protected set; }

        #endregion // DisplayName

        #region Debugging Aides

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. Calls to this 
        /// method are removed in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // With ThrowOnInvalidPropertyName false, the default, a wrong name only triggers
                // Debug.Fail. Overriding it to return true makes the check throw.
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
                else
                    Debug.Fail(msg);
            }
        }

        /// <summary>
        /// Returns whether an exception is thrown, or if a Debug.Fail() is used
        /// when an invalid property name is passed to the VerifyPropertyName method.
        /// The default value is false, but subclasses used by unit tests might 
        /// override this property's getter to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion // Debugging Aides

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first. A subscriber that detaches between the null
            // check and the call then cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                // The property name is passed through unchecked. Callers that want the debug check
                // must call VerifyPropertyName themselves.
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion // INotifyPropertyChanged Members

        #region IDisposable Members

        /// <summary>
        /// Invoked when this object is being removed from the application
        /// and will be subject to garbage collection.
        /// </summary>
        public void Dispose()
        {
            // There is no finalizer here, so SuppressFinalize only matters if a subclass adds one.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Child classes can override this method to perform any IDisposable
        /// specific behavior.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // OnDispose runs for both values of disposing. An override of Dispose(bool) that skips
            // the base call also skips OnDispose. Nothing guards against repeated Dispose calls,
            // so OnDispose must tolerate running more than once.
            this.OnDispose();
        }


        /// <summary>
        /// Child classes can override this method to perform any cleanup
        /// operations.
        /// </summary>
        protected virtual void OnDispose() { }

        #endregion // IDisposable Members
    }
}
