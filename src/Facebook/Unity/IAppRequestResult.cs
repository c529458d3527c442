using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Result of an app request.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the request ID.
        /// </summary>
        /// <value>The request ID.</value>
        string RequestID { get; }

        /// <summary>
        /// Gets the the list of to user ids the user selected.
        /// </summary>
        /// <value>The list of to user ids.</value>
        IEnumerable<string> To { get; }
    }
}
