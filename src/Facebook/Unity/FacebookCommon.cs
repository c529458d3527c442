namespace Facebook.Unity
{
    /// <summary>
    /// Callback for SDK calls; T is limited to IResult types.
    /// </summary>
    public delegate void FacebookDelegate<T>(T result)
        where T : IResult;

    /// <summary>
    /// HTTP verb for a request.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// Http GET operation
        /// </summary>
        GET,

        /// <summary>
        /// Http POST operation.
        /// </summary>
        POST,

        /// <summary>
        /// Http DELETE opertion.
        /// </summary>
        DELETE
    }
}
