namespace RalveRia.LPAPI
{
    /// <summary>
    /// LPAPI作业动作定义
    /// </summary>
    public static class LPA_Actions
    {
        /// <summary>
        /// 自动发现打印机
        /// </summary>
        public const string DiscoveryPrinters = "DiscoveryPrinters";
        /// <summary>
        /// 获取可用打印机清单
        /// </summary>
        public const string GetPrinters = "GetPrinters";
        /// <summary>
        /// 打开打印机
        /// </summary>
        public const string OpenPrinter = "OpenPrinter";
        /// <summary>
        /// 关闭打印机
        /// </summary>
        public const string ClosePrinter = "ClosePrinter";
        /// <summary>
        /// 判断打印机是否已打开
        /// </summary>
        public const string IsPrinterOpened = "IsPrinterOpened";
        /// <summary>
        /// 判断打印机是否已联机
        /// </summary>
        public const string IsPrinterOnline = "IsPrinterOnline";
        /// <summary>
        /// 获取打印机名称
        /// </summary>
        public const string GetPrinterName = "GetPrinterName";
        /// <summary>
        /// 显示打印机属性对话框
        /// </summary>
        public const string ShowProperty = "ShowProperty";
        /// <summary>
        /// 打印图像
        /// </summary>
        public const string PrintImage = "PrintImage";
        /// <summary>
        /// 打印图像（检测纸张）
        /// </summary>
        public const string PrintImageD = "PrintImageD";
        /// <summary>
        /// 打印原始数据
        /// </summary>
        public const string PrintRawData = "PrintRawData";
        /// <summary>
        /// 打印数据包
        /// </summary>
        public const string PrintPackage = "PrintPackage";
        /// <summary>
        /// 打印
        /// </summary>
        public const string Print = "Print";
        /// <summary>
        /// 获取参数值
        /// </summary>
        public const string GetParam = "GetParam";
        /// <summary>
        /// 设置参数值
        /// </summary>
        public const string SetParam = "SetParam";
        /// <summary>
        /// 获取绘图对象的布局方向
        /// </summary>
        public const string GetItemOrientation = "GetItemOrientation";
        /// <summary>
        /// 设置绘图对象的布局方向
        /// </summary>
        public const string SetItemOrientation = "SetItemOrientation";
        /// <summary>
        /// 获取绘图对象的水平布局方式
        /// </summary>
        public const string GetItemHorizontalAlignment = "GetItemHorizontalAlignment";
        /// <summary>
        /// 设置绘图对象的水平布局方式
        /// </summary>
        public const string SetItemHorizontalAlignment = "SetItemHorizontalAlignment";
        /// <summary>
        /// 获取绘图对象的垂直布局方式
        /// </summary>
        public const string GetItemVerticalAlignment = "GetItemVerticalAlignment";
        /// <summary>
        /// 设置绘图对象的垂直布局方式
        /// </summary>
        public const string SetItemVerticalAlignment = "SetItemVerticalAlignment";
        /// <summary>
        /// 启动绘图作业
        /// </summary>
        public const string StartJob = "StartJob";
        /// <summary>
        /// 启动图像预览作业
        /// </summary>
        public const string StartPreview = "StartPreview";
        /// <summary>
        /// 放弃绘图作业
        /// </summary>
        public const string AbortJob = "AbortJob";
        /// <summary>
        /// 提交绘图作业
        /// </summary>
        public const string CommitJob = "CommitJob";
        /// <summary>
        /// 获取作业ID
        /// </summary>
        public const string GetJobID = "GetJobID";
        /// <summary>
        /// 获取集作业的状态信息
        /// </summary>
        public const string GetJobInfo = "GetJobInfo";
        /// <summary>
        /// 获取页面的状态信息
        /// </summary>
        public const string GetPageInfo = "GetPageInfo";
        /// <summary>
        /// 获取页面缩略图
        /// </summary>
        public const string GetPageImage = "GetPageImage";
        /// <summary>
        /// 启动页面
        /// </summary>
        public const string StartPage = "StartPage";
        /// <summary>
        /// 结束页面
        /// </summary>
        public const string EndPage = "EndPage";
        /// <summary>
        /// 返回绘制结果
        /// </summary>
        public const string ReturnDrawResult = "ReturnDrawResult";
        /// <summary>
        /// 绘制文本
        /// </summary>
        public const string DrawText = "DrawText";
        /// <summary>
        /// 绘制一维条码
        /// </summary>
        public const string Draw1DBarcode = "Draw1DBarcode";
        /// <summary>
        /// 绘制二维条码(QRCode)
        /// </summary>
        public const string Draw2DQRCode = "Draw2DQRCode";
        /// <summary>
        /// 绘制二维条码(PDF417)
        /// </summary>
        public const string Draw2DPdf417 = "Draw2DPdf417";
        /// <summary>
        /// 绘制二维条码(DataMatrix)
        /// </summary>
        public const string Draw2DDataMatrix = "Draw2DDataMatrix";
        /// <summary>
        /// 绘制矩形框
        /// </summary>
        public const string DrawRectangle = "DrawRectangle";
        /// <summary>
        /// 填充矩形框
        /// </summary>
        public const string FillRectangle = "FillRectangle";
        /// <summary>
        /// 绘制圆角矩形框
        /// </summary>
        public const string DrawRoundRectangle = "DrawRoundRectangle";
        /// <summary>
        /// 填充圆角矩形框
        /// </summary>
        public const string FillRoundRectangle = "FillRoundRectangle";
        /// <summary>
        /// 绘制椭圆
        /// </summary>
        public const string DrawEllipse = "DrawEllipse";
        /// <summary>
        /// 填充绘制椭圆
        /// </summary>
        public const string FillEllipse = "FillEllipse";
        /// <summary>
        /// 绘制直线
        /// </summary>
        public const string DrawLine = "DrawLine";
        /// <summary>
        /// 绘制虚线
        /// </summary>
        public const string DrawDashLine = "DrawDashLine";
        /// <summary>
        /// 绘制图像
        /// </summary>
        public const string DrawImage = "DrawImage";
        /// <summary>
        /// 绘制图像(矢量化)
        /// </summary>
        public const string DrawImageD = "DrawImageD";
        /// <summary>
        /// 获取服务器基本信息（出错时调试站点是否正常运行）
        /// </summary>
        public const string ServerInfo = "ServerInfo";
    }
}
