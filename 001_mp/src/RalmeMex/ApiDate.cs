/*
 * Keeps ApiString and Date in step, because setting either property recomputes the other. The
 * string is parsed with the current culture, and a date is written in UTC.
 */
using System;

namespace RalmeMex
{
    /// <summary>
    /// A date container used to keep date strings as sent through the api with a
    /// corresponding date object for date calculations in code
    /// </summary> 
    public class ApiDate
    {
        string _apistring = "";
        /// <summary>
        /// A public field, so writing it directly skips the Date setter and leaves ApiString
        /// unchanged.
        /// </summary>
        public DateTime? _Date = null;

        public ApiDate(string apiDate)
        {
            ApiString = apiDate;
        }
        public ApiDate(DateTime date)
        {
            Date = date;
        }
        void _create()
        {
            _Date = null;
            DateTime dt;
            // When the text cannot be parsed, Date becomes null while ApiString keeps the raw
            // text.
            if (DateTime.TryParse(_apistring, out dt))
            {
                _Date = dt;
            }
        }

        public DateTime? Date {
            get => _Date;
            set
            {
                _Date = value;
                _apistring = GetApiString(_Date); ;
            }
        }


        public string ApiString { 
            get => _apistring;
            set { _apistring = value;_create(); }
        }

        public static string GetApiString(DateTime? dt)
        {
            if (dt.HasValue)
            {
                DateTime dv = dt.Value;
                // An Unspecified-kind value is treated as local time. For example, 14:30 local at
                // UTC+2 becomes "… 12:30:00.000", and parsing that text back gives 12:30 with
                // Unspecified kind.
                dv = dv.ToUniversalTime();
                return dv.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }
            return "";
        }

        public string ToString(string format)
        {
            if (_Date.HasValue)
            {
                return _Date.Value.ToString(format);
            }
            return "";
        }
    }
}
