namespace RalveRia.LPAPI
{
    #region 控制器定义
    /// <summary>
    /// LPA控制器定义（以下说明了能力支持范围）：
    /// 本机(LOCAL)、网络(LPAPI)
    /// </summary>
    public static class LPA_Controls
    {
        /// <summary>
        /// LPAPI服务
        /// </summary>
        public const string LPAPI = "lpapi";
        /// <summary>
        /// 本机
        /// </summary>
        public const string LOCAL = "local";
    }
    #endregion
}
