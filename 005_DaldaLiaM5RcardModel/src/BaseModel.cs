using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Threading;
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// Base class for models.
    /// </summary>
    public abstract class BaseModel : NotificationObject, IEquatable<BaseModel>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected BaseModel()
        {
            // Records the thread that created the model. Models must be created on the thread
            // whose dispatcher should be used.
            Dispatcher = Dispatcher.CurrentDispatcher;
        }

        public string ChangedTimeStamp { get; set; }

        /// <summary>
        /// Don't change unless completely sure what you're doing!
        /// </summary>
        protected Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// Calls are compiled in only when the symbol "Debug" is defined.
        /// </summary>
        [Conditional("Debug")]
        protected void ConfirmOnUIThread()
        {
        }


        /// <param name="propertyName"></param>
        [Conditional("Debug")]
        private void ConfirmPropertyName(string propertyName)
        {
        }

        #region IEquatable<BaseModel> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter;
        /// otherwise, false.
        /// </returns>
        public bool Equals(BaseModel other)
        {
            PropertyInfo thisIdProperty = GetType().GetProperty("Id");
            PropertyInfo otherIdProperty = other.GetType().GetProperty("Id");
            if ((thisIdProperty == null) || (otherIdProperty == null))
            {
                return false;
            }
            var thisIdValue = thisIdProperty.GetValue(this, null);
            var otherIdValue = otherIdProperty.GetValue(other, null);
            // A missing Id property or a non-int Id always gives false.
            if ((thisIdValue is Int32) && (otherIdValue is Int32))
            {
                return (((int)thisIdValue).Equals((int)otherIdValue));
            }
            return false;
        }

        #endregion
    }   
}
