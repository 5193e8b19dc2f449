/*
 * Exception that carries a date, chart, error type and detail beside its message; ToKHealthErr
 * copies them into a KHealthErr, with Message going into Error.
 */
using wellaRia.Models;
using System;

namespace wellaRia.Exceptions
{
    public class KHealthException : Exception
    {
        /// <summary>
        /// errorType comes before message in the parameter list. The properties are set only here
        /// and can't change afterwards.
        /// </summary>
        public KHealthException(string errorType, string message, string ymd, string chart, string errorDtl) : base(message)
        {
            Ymd = ymd;
            Chart = chart;
            ErrorType = errorType;
            ErrorDtl = errorDtl;
        }

        public string Ymd { get; private set; }
        public string Chart { get; private set; }
        public string ErrorType { get; private set; }
        public string ErrorDtl { get; private set; }

        public KHealthErr ToKHealthErr()
        {
            return new KHealthErr()
            {
                Ymd = this.Ymd,
                Chart = this.Chart,
                ErrorType = this.ErrorType,
                Error = this.Message,
                ErrorDtl = this.ErrorDtl,
            };
        }
    }
}
