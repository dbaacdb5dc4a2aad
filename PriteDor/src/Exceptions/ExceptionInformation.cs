using System;

namespace PriteDor.Exceptions
{
    /// <summary>
    /// An exception as a job reports it to its progress view: the exception's message, under the
    /// step key "Exception".
    /// </summary>
    public class ExceptionInformation
    {
        public ExceptionInformation(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public string Key => "Exception";

        public string Message => Exception.Message;
    }
}
