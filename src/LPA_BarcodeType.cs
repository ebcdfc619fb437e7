namespace RalveRia.LPAPI
{
    #region 条码格式定义
    /// <summary>
    /// 1D条码格式
    /// </summary>
    public static class LPA_BarcodeType
    {
        /// <summary>
        /// UPC-A
        /// </summary>
        public const int LPA_1DBT_UPC_A = 0x14;
        /// <summary>
        /// UPC-E
        /// </summary>
        public const int LPA_1DBT_UPC_E = 0x15;
        /// <summary>
        /// EAN-13
        /// </summary>
        public const int LPA_1DBT_EAN13 = 0x16;
        /// <summary>
        /// EAN-8
        /// </summary>
        public const int LPA_1DBT_EAN8 = 0x17;
        /// <summary>
        /// CODE-39
        /// </summary>
        public const int LPA_1DBT_CODE39 = 0x18;
        /// <summary>
        /// ITF-25
        /// </summary>
        public const int LPA_1DBT_ITF25 = 0x19;
        /// <summary>
        /// Codabar
        /// </summary>
        public const int LPA_1DBT_CODABAR = 0x1A;
        /// <summary>
        /// CODE-93
        /// </summary>
        public const int LPA_1DBT_CODE93 = 0x1B;
        /// <summary>
        /// CODE-128
        /// </summary>
        public const int LPA_1DBT_CODE128 = 0x1C;
        /// <summary>
        /// ISBN
        /// </summary>
        public const int LPA_1DBT_ISBN = 0x1D;
        /// <summary>
        /// 全数字Code39
        /// </summary>
        public const int LPA_1DBT_ECODE39 = 0x1E;
        /// <summary>
        /// 自动判断格式
        /// </summary>
        public const int LPA_1DBT_AUTO = 0x3C;
    }
    #endregion
}
