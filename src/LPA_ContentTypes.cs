namespace RalveRia.LPAPI
{
    #region HTTP请求内容类别
    /// <summary>
    /// HTTP请求内容类别
    /// </summary>
    public static class LPA_ContentTypes
    {
        /// <summary>
        /// Base64
        /// </summary>
        public const string BASE64 = "application/octet-stream;encoding=base64";
        /// <summary>
        /// JSON
        /// </summary>
        public const string JSON = "application/json;charset=utf-8";
        /// <summary>
        /// url-encoded
        /// </summary>
        public const string URL_ENCODED = "application/x-www-form-urlencoded;charset=UTF-8";
    }
    #endregion
}
