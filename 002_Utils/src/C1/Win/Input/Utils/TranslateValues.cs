/*
 * Maps between a check box's CheckState and a bound data value. It uses three configurable values
 * for checked, unchecked and indeterminate, plus a flag that makes indeterminate mean DBNull.
 * ToCheckState reads null/DBNull, string, bool or signed integer data and compares it with the
 * configured values. ToValue goes the other way: it picks the configured value for a state and
 * converts it to the requested type through FormatTranslateValue. Each setter raises
 * PropertyChanged only when the value actually changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace C1.Win.Input.Utils
{
    [TypeConverter(typeof(TranslateValuesConverter))]
    public class TranslateValues : INotifyPropertyChanged
    {
        #region public properties

        /// <summary>
        /// The DefaultValue attributes match the field initializers at the bottom, so the designer
        /// treats only differing values as changed. StringConverter lets these object-typed values
        /// be edited as text, which is why string data is handled in both directions.
        /// </summary>
        [DefaultValue(true)]
        [TypeConverter(typeof(StringConverter))]
        public object Checked
        {
            get { return _checkedValue; }
            set
            {
                // Static Equals compares boxed values by content, so assigning an equal value (for
                // example true again) raises no PropertyChanged.
                if (!Equals(_checkedValue, value))
                {
                    _checkedValue = value;
                    NotifyChanged();
                }
            }
        }

        [DefaultValue(false)]
        [TypeConverter(typeof(StringConverter))]
        public object Unchecked
        {
            get { return _uncheckedValue; }
            set
            {
                if (!Equals(_uncheckedValue, value))
                {
                    _uncheckedValue = value;
                    NotifyChanged();
                }
            }
        }

        [DefaultValue(true)]
        [TypeConverter(typeof(StringConverter))]
        public object Indeterminate
        {
            get { return _indeterminateValue; }
            set
            {
                if (!Equals(_indeterminateValue, value))
                {
                    _indeterminateValue = value;
                    NotifyChanged();
                }
            }
        }

        /// <summary>
        /// When true, null and DBNull data read as Indeterminate, and Indeterminate is written back
        /// as DBNull whatever the Indeterminate value holds.
        /// </summary>
        [DefaultValue(true)]
        public bool IndeterminateIsDbNull
        {
            get { return _indeterminateValueIsDbNull; }
            set
            {
                if (!Equals(_indeterminateValueIsDbNull, value))
                {
                    _indeterminateValueIsDbNull = value;
                    NotifyChanged();
                }
            }
        }
        #endregion

        #region Functions
        internal CheckState ToCheckState(object value, bool allowThreeState)
        {
            // Starts as Indeterminate. It stays there when no branch matches, for unsupported data
            // types such as decimal or byte, and when an exception is swallowed below.
            CheckState retVal = CheckState.Indeterminate;
            try
            {
                // null data is treated exactly like DBNull.
                Type tValue = (value == null || Convert.IsDBNull(value)) 
                                ? typeof(DBNull) : value.GetType();

                if (tValue == typeof(DBNull))
                {
                    // Without the flag, the first of Indeterminate, Checked, Unchecked that holds
                    // DBNull decides the state; if none does, the result stays Indeterminate.
                    if (IndeterminateIsDbNull)
                        retVal = CheckState.Indeterminate;
                    else if (Convert.IsDBNull(Indeterminate))
                        retVal = CheckState.Indeterminate;
                    else if (Convert.IsDBNull(Checked))
                        retVal = CheckState.Checked;
                    else if (Convert.IsDBNull(Unchecked))
                        retVal = CheckState.Unchecked;
                }
                else if (tValue == typeof(string))
                {
                    // Case-insensitive text match against each configured value's string form;
                    // with defaults, "true" matches Checked ("True") and "FALSE" matches
                    // Unchecked. If both match, the Unchecked test runs second and wins.
                    if (Convert.ToString(value).Equals(Convert.ToString(Checked), StringComparison.InvariantCultureIgnoreCase))
                        retVal = CheckState.Checked;
                    if (Convert.ToString(value).Equals(Convert.ToString(Unchecked), StringComparison.InvariantCultureIgnoreCase))
                        retVal = CheckState.Unchecked;

                }
                else if (tValue == typeof(bool))
                {
                    // A true value is Checked when Checked is null, is neither bool nor string, or
                    // converts to true. Otherwise Unchecked is chosen when Unchecked is null, of
                    // another type, or converts to the same bool as the value. With defaults false
                    // gives Unchecked; with Checked set to false, true matches nothing and stays
                    // Indeterminate. Unparsable strings throw and are swallowed.
                    if (Convert.ToBoolean(value) &&
                        (Checked == null ||
                            Checked.GetType() != typeof(bool) &&
                            Checked.GetType() != typeof(string) ||
                            ((Checked.GetType() == typeof(bool) || Checked.GetType() == typeof(string)) &&
                                Convert.ToBoolean(Checked))))
                    {
                        retVal = CheckState.Checked;
                    }
                    else if (Unchecked == null ||
                        Unchecked.GetType() != typeof(bool) &&
                        Unchecked.GetType() != typeof(string) ||
                        ((Unchecked.GetType() == typeof(bool) || Unchecked.GetType() == typeof(string)) &&
                            Convert.ToBoolean(Unchecked) == Convert.ToBoolean(value)))
                    {
                        retVal = CheckState.Unchecked;
                    }

                }
                else if (tValue == typeof(SByte) || tValue == typeof(Int32) ||
                        tValue == typeof(Int16) || tValue == typeof(Int64))
                {
                    // Int64 data outside the Int32 range throws OverflowException here, which the
                    // catch leaves as Indeterminate.
                    int val = Convert.ToInt32(value);
                    // With no configured values, only 0 and 1 are recognized. Otherwise each
                    // configured value is converted to Int32 (true becomes 1, false and null 0),
                    // so the defaults map 1 to Checked and 0 to Unchecked.
                    if (Checked == null && Unchecked == null && Indeterminate == null)
                    {
                        if (val == 0)
                            retVal = CheckState.Unchecked;
                        else if (val == 1)
                            retVal = CheckState.Checked;
                    }
                    else if (Convert.ToInt32(Checked).Equals(val))
                    {
                        retVal = CheckState.Checked;
                    }
                    else if (Convert.ToInt32(Unchecked).Equals(val))
                    {
                        retVal = CheckState.Unchecked;
                    }
                }
            }
            catch { }

            // In two-state mode every unmatched or failed input falls back to Unchecked.
            if (retVal == CheckState.Indeterminate && !allowThreeState)
                retVal = CheckState.Unchecked;

            return retVal;
        }

        /// <summary>
        /// Converts the configured value tv to vType, or returns the state's fallback for bool,
        /// string or integer types when tv is null. Any other target type gives DBNull. Conversion
        /// errors are not caught here, so they reach the caller of ToValue.
        /// </summary>
        private static object FormatTranslateValue(object tv,
                bool tvBool, string tvString, int tvInt, Type vType)
        {
            if (tv == null)
            {
                if (vType == typeof(bool))
                    return tvBool;
                else if (vType == typeof(string))
                    return tvString;
                else if (vType == typeof(SByte) || vType == typeof(Int32) ||
                        vType == typeof(Int16) || vType == typeof(Int64))
                    return tvInt;
                else
                    return DBNull.Value;
            }

            if (vType == typeof(bool))
                return Convert.ToBoolean(tv);
            else if (vType == typeof(string))
                return Convert.ToString(tv);
            else if (vType == typeof(SByte) || vType == typeof(Int32) ||
                    vType == typeof(Int16) || vType == typeof(Int64))
                return Convert.ToInt32(tv);
            else
                return DBNull.Value;
        }

        internal object ToValue(CheckState state, Type vType)
        {
            // With the flag set, Indeterminate always becomes DBNull regardless of vType.
            if (IndeterminateIsDbNull && state == CheckState.Indeterminate)
                    return DBNull.Value;

            object tv = state == CheckState.Checked ? Checked :
                        (state == CheckState.Unchecked ? Unchecked : Indeterminate);

            // Fallbacks used only when the chosen configured value is null: Checked gives true,
            // "True", 1; Unchecked gives false, "False", 0; Indeterminate gives true, an empty
            // string, -1.
            bool bTv = (state != CheckState.Unchecked) ? true : false;
            string stTv = (state == CheckState.Checked) ? bool.TrueString : 
                            (state == CheckState.Unchecked) ? bool.FalseString : "";
            int intTv = (state == CheckState.Checked) ? 1 : (state == CheckState.Unchecked) ? 0 : -1;

            return FormatTranslateValue(tv, bTv, stTv, intTv, vType);
        }
        #endregion

        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is raised with this as sender; the sender argument is not passed on.
        /// </summary>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e) => PropertyChanged?.Invoke(this, e);
        /// <summary>
        /// CallerMemberName supplies the name of the property whose setter calls this.
        /// </summary>
        private void NotifyChanged([CallerMemberName] string propertyName = null) =>
            OnPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        #endregion

        #region Fields
        private object _checkedValue = true;
        private object _uncheckedValue = false;
        private object _indeterminateValue = true;
        private bool _indeterminateValueIsDbNull = true;
        #endregion
    }
}
