using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Result of an app link request.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the target URL, as specified by the a2u link in the
        /// App Ads dashboard.
        /// </summary>
        /// <value>The target URL.</value>
        string Url { get; }

        /// <summary>
        /// Gets the callback url that the ad network should call after install.
        /// </summary>
        /// <value>The target URL.</value>
        string TargetUrl { get; }

        /// <summary>
        /// Gets the publisher referrer url.
        /// </summary>
        /// <value>The publisher referrer.</value>
        string Ref { get; }

        /// <summary>
        /// Gets the app link extras. This is any data provided to the a2u
        /// in the extras field in the App Ads dashboard.
        /// </summary>
        /// <value>The extras.</value>
        IDictionary<string, object> Extras { get; }
    }
}
