using System;

namespace BrilaTor.Exceptions
{
    /// <summary>
    /// Exeption class for lost connections.
    /// </summary>
    public class ConnectionBrokenException : Exception
	{
        /// <summary>
        /// Ctor.
        /// </summary>
		public ConnectionBrokenException() : base()
		{
		}
	}
}
