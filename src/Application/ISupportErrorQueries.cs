using System.Collections.Generic;

namespace BRASATEC.Application
{
    /// <summary>
    /// An object that can report the errors and warnings in its data.
    /// </summary>
    public interface ISupportErrorQueries
    {
        IEnumerable<QueryErrorInfo> QueryErrors();
    }

    /// <summary>
    /// One error or warning found by QueryErrors.
    /// </summary>
    public class QueryErrorInfo
    {
        public enum ErrorTypes
        {
            Error,
            Warning
        }

        private ErrorTypes enumType;
        private string strMessage;

        private QueryErrorInfo(ErrorTypes enumType, string strMessage)
        {
            this.enumType = enumType;
            this.strMessage = strMessage;
        }

        /// <summary>
        /// Creates an error whose message is made with string.Format.
        /// </summary>
        public static QueryErrorInfo Create(string strFormat, params object[] args)
        {
            return Create(ErrorTypes.Error, strFormat, args);
        }

        /// <summary>
        /// Creates an error or a warning whose message is made with string.Format.
        /// </summary>
        public static QueryErrorInfo Create(ErrorTypes enumType, string strFormat, params object[] args)
        {
            return new QueryErrorInfo(enumType, string.Format(strFormat, args));
        }

        /// <summary>
        /// Gets whether this is an error or a warning.
        /// </summary>
        public ErrorTypes ErrorType
        {
            get { return enumType; }
        }

        /// <summary>
        /// Gets the text of the error or warning.
        /// </summary>
        public string Message
        {
            get { return strMessage; }
        }
    }
}
