using System;

namespace Utils
{
    /// <summary>
    /// Lets a caller stop a long operation, such as WebRequestExtensions.SendWithRetry, early.
    /// </summary>
    public interface ICancelRequest
    {
        bool Cancelled { get; }

        /// <summary>
        /// Raised when the caller asks for the operation to stop.
        /// </summary>
        event Action Cancel;
    }
}
