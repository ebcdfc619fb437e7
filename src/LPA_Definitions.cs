using System;

namespace RalveRia.LPAPI
{
	#region 数据类型定义

	#region 输出图像格式
	/// <summary>
	/// 输出图像格式
	/// </summary>
	public static class TargetImageFormat
	{
		/// <summary>
		/// 32位原始数据 PRGBA
		/// </summary>
		public const int LPATIF_32_RGBA = 32;
		/// <summary>
		/// 32位原始数据 PBGRA
		/// </summary>
		public const int LPATIF_32_BGRA = 33;
		/// <summary>
		/// Png格式编码 Base64
		/// </summary>
		public const int LPATIF_BASE64P_PNG = 95;
		/// <summary>
		/// PNG格式编码 Base64
		/// </summary>
		public const int LPATIF_BASE64_PNG = 96;
		/// <summary>
		/// PNG格式编码 
		/// </summary>
		public const int LPATIF_RAWDATA_PNG = 97;
	}
	#endregion

	#region 输入图像格式
	/// <summary>
	/// 输入图像格式
	/// </summary>
	public static class SourceImageFormat
	{
		/// <summary>
		/// 原始格式
		/// </summary>
		public const int LPASIF_RAWDATA = 0;
		/// <summary>
		/// 1Bpp 0为黑点
		/// </summary>
		public const int LPASIF_BPP_1 = 1;
		/// <summary>
		/// 1Bpp 0为白点
		/// </summary>
		public const int LPASIF_BPP_1N = 2;
		/// <summary>
		/// 32R 8G 8B 8A
		/// </summary>
		public const int LPASIF_32_RGBA = 32;
		/// <summary>
		/// 32B 8G 8R 8A
		/// </summary>
		public const int LPASIF_32_BGRA = 33;
		/// <summary>
		/// 32R 8G 8B
		/// </summary>
		public const int LPASIF_32_RGB = 34;
		/// <summary>
		/// 32B 8G 8R
		/// </summary>
		public const int LPASIF_32_BGR = 35;
		/// <summary>
		/// 一次作业数据包 ZIP
		/// </summary>
		public const int LPASIF_PACKAGE = 90;
		/// <summary>
		/// 图片文件格式
		/// </summary>
		public const int LPASIF_IMAGEDATA = 93;
	}
	#endregion

	#region 返回结果
	/// <summary>
	/// 返回结果
	/// </summary>
	public static class LPA_Result
	{
		/// <summary>
		/// 操作成功
		/// </summary>
		public const int OK = 0;
		/// <summary>
		/// 参数错
		/// </summary>
		public const int PARAM_ERROR = 1;
		/// <summary>
		/// 系统错
		/// </summary>
		public const int SYSTEM_ERROR = 2;
		/// <summary>
		/// 打印机已停止打印
		/// </summary>
		public const int NOSUPPORTED_PRINTER = 3;
		/// <summary>
		/// 不支持的打印机
		/// </summary>
		public const int UNSUPPORTED_PRINTER = 4;
		/// <summary>
		/// 无打印数据
		/// </summary>
		public const int NOPRINTDATA = 5;
		/// <summary>
		/// 无打印页面
		/// </summary>
		public const int NOPAGEDIMENSION = 6;
		/// <summary>
		/// 无效的打印文件
		/// </summary>
		public const int INVALID_FILE = 7;
		/// <summary>
		/// 参数错 不支持的操作
		/// </summary>
		public const int UNSUPPORTED_FUNCTION = 8;
		/// <summary>
		/// 无效的字体名
		/// </summary>
		public const int INVALID_FONTNAME = 9;
		/// <summary>
		/// 网络请求失败
		/// </summary>
		public const int NETWORK_FAILD = 90;
		/// <summary>
		/// 网络请求超时
		/// </summary>
		public const int NETWORK_TIMEOUT = 91;
		/// <summary>
		/// 网络请求出错
		/// </summary>
		public const int NETWORK_ERROR = 92;
		/// <summary>
		/// 网络请求被终止
		/// </summary>
		public const int NETWORK_ABORT = 93;
		/// <summary>
		/// 无效的请求方式
		/// </summary>
		public const int NETWORK_UNSUPPORT = 94;
		/// <summary>
		/// 操作发生异常
		/// </summary>
		public const int NETWORK_EXCEPTION = 95;
	}
	#endregion

	#region QR条码纠错等级
	/// <summary>
	/// QR条码纠错等级
	/// </summary>
	public enum LPA_QREccLevel : int
	{
		/// <summary>
		/// The service takes the numeric value, so the order L, M, Q, H fixes the codes 0 to 3.
		/// Inserting or reordering a member shifts every later value and changes the level asked
		/// for.
		/// </summary>
		L = 0,  // 7%.
		M,  // 15%.
		Q,  // 25%.
		H  // 30%.
	}
	#endregion

	#region QR条码编码模式
	/// <summary>
	/// QR条码编码模式
	/// </summary>
	public enum LPA_QREncodeMode : int
	{
		/// <summary>
		/// Members after ModeNum take implicit values, so ModeAn is 1 and ModeFnc1Second is 7. The
		/// blank line does not break the count: ModeStructure is still 4, following ModeKanji at 3.
		/// Adding a member anywhere but the end renumbers the ones after it.
		/// </summary>
		ModeNum = 0,  // 0~9 Integer
		ModeAn,  // 0~9，A~Z和一些符号
		Mode8Bit,  // 拉丁字母和日复合类型
		ModeKanji,  // 汉字模式 日本字符集汉字

		/// <summary>
		/// ModeStructure and the members below it continue the same sequence, so ModeStructure is 4
		/// and ModeEci is 5.
		/// </summary>
		ModeStructure,  // 结构页面内容再次连接
		ModeEci,  // SJIS/GB2312...
		ModeFnc1First,  // 标准码格式
		ModeFnc1Second  // 工业码格式
	}
	#endregion

	#region PDF417条码纠错等级
	/// <summary>
	/// PDF417条码纠错等级
	/// </summary>
	public enum LPA_P417EccLevel : int
	{
		/// <summary>
		/// Auto holds 0 and L1 to L8 follow as 1 to 8, so a level's number equals its digit. Keep
		/// that order so a value such as L3 still sends 3.
		/// </summary>
		Auto = 0,      // 自动
		L1, L2, L3, L4,
		L5, L6, L7, L8
	}
	#endregion

	#region PDF417条码编码模式
	/// <summary>
	/// PDF417条码编码模式
	/// </summary>
	public enum LPA_P417EncodeMode : int
	{
		/// <summary>
		/// ModeAuto is 0, so a zero or default value asks for automatic mode; ModeNumeric, ModeText
		/// and ModeBinary follow as 1, 2 and 3.
		/// </summary>
		ModeAuto = 0,   // 自动
		ModeNumeric,    // 数字
		ModeText,       // 文本
		ModeBinary      // 二进制
	}
	#endregion

	#region 文本编码
	/// <summary>
	/// 文本编码
	/// </summary>
	public enum LPA_TextEncoding : int
	{
		/// <summary>
		/// Unicode
		/// </summary>
		Unicode = 0,
		/// <summary>
		/// Ansi 中文Gb2312 俄文VISCII...
		/// </summary>
		Ansi,
		/// <summary>
		/// UTF-8
		/// </summary>
		UTF8
	}
	#endregion

	#region 文本字体样式
	/// <summary>
	/// 文本字体样式
	/// </summary>
	public enum LPA_FontStyle : int
	{
		/// <summary>
		/// 正常
		/// </summary>
		Regular = 0,
		/// <summary>
		/// 粗体
		/// </summary>
		Bold = 1,
		/// <summary>
		/// 斜体
		/// </summary>
		Italic = 2,
		/// <summary>
		/// 粗斜体
		/// </summary>
		BoldItalic = 3,
		/// <summary>
		/// 下划线
		/// </summary>
		Underline = 4,
		/// <summary>
		/// 删除线
		/// </summary>
		Strikeout = 8,
	}
	#endregion

	#region 打印速度
	/// <summary>
	/// 打印速度
	/// </summary>
	public enum LPA_PrintSpeed : int
	{
		/// <summary>
		/// 不设置
		/// </summary>
		Unset = 255,
		/// <summary>
		/// 最慢
		/// </summary>
		Min = 0,
		/// <summary>
		/// 较慢
		/// </summary>
		Low = 1,
		/// <summary>
		/// 正常
		/// </summary>
		Normal = 2,
		/// <summary>
		/// 较快
		/// </summary>
		High = 3,
		/// <summary>
		/// 最快
		/// </summary>
		Max = 4,
	}
	#endregion

	#region 打印浓度
	/// <summary>
	/// 打印浓度
	/// </summary>
	public enum LPA_PrintDarkness : int
	{
		/// <summary>
		/// 不设置
		/// </summary>
		Unset = 255,
		/// <summary>
		/// 最淡
		/// </summary>
		Min = 0,
		/// <summary>
		/// 较淡
		/// </summary>
		Low = 3,
		/// <summary>
		/// 正常
		/// </summary>
		Normal = 5,
		/// <summary>
		/// 较浓
		/// </summary>
		High = 9,
		/// <summary>
		/// 最浓
		/// </summary>
		Max = 14,
	}
	#endregion

	#region 间隙定位类型
	/// <summary>
	/// 间隙定位类型
	/// </summary>
	public enum LPA_GapType : int
	{
		/// <summary>
		/// 不设置
		/// </summary>
		Unset = 255,
		/// <summary>
		/// 不定位
		/// </summary>
		None = 0,
		/// <summary>
		/// 打孔定位
		/// </summary>
		Hole = 1,
		/// <summary>
		/// 间隙定位
		/// </summary>
		Gap = 2,
		/// <summary>
		/// 黑标定位
		/// </summary>
		Black = 3,
	}
	#endregion

	#region 参数编号
	/// <summary>
	/// 参数编号
	/// </summary>
	public enum LPA_ParamID : int
	{
		/// <summary>
		/// 纸张间隙定位方式
		/// </summary>
		gapType = 0x01,
		/// <summary>
		/// 打印浓度
		/// </summary>
		printDarkness = 0x02,
		/// <summary>
		/// 打印速度
		/// </summary>
		printSpeed = 0x03,
		/// <summary>
		/// 打印分辨率
		/// </summary>
		PrinterDPI = 0x04,
	}
	#endregion

	#region 改变大小处理方式
	/// <summary>
	/// 改变大小处理方式
	/// </summary>
	public static class LPA_ItemAlignment
	{
		/// <summary>
		/// 开始
		/// </summary>
		public const int Start = 0;
		/// <summary>
		/// 中间
		/// </summary>
		public const int Center = 1;
		/// <summary>
		/// 结束
		/// </summary>
		public const int End = 2;
		/// <summary>
		/// 拉伸
		/// </summary>
		public const int Stretch = 3;
		/// <summary>
		/// 扩展
		/// </summary>
		public const int Expand = 4;
	}
	#endregion

	#region 文本行间距
	/// <summary>
	/// 文本行间距
	/// </summary>
	public static class LPA_LineSpace
	{
		/// <summary>
		/// 紧凑
		/// </summary>
		public const string LS_1_0 = "1_0";
		/// <summary>
		/// 正常
		/// </summary>
		public const string LS_1_2 = "1_2";
		/// <summary>
		/// 稀疏
		/// </summary>
		public const string LS_1_5 = "1_5";
		/// <summary>
		/// 稀疏
		/// </summary>
		public const string LS_2_0 = "2_0";
	}
	#endregion

	#region 返回绘图数据
	/// <summary>
	/// 返回绘图数据
	/// </summary>
	public enum LPA_ReturnMode : int
	{
		/// <summary>
		/// 不返回文本位置信息
		/// </summary>
		None = 0,
		/// <summary>
		/// 按字返回文本位置信息
		/// </summary>
		Char,
		/// <summary>
		/// 按单词返回文本位置信息
		/// </summary>
		Word,
	}
	#endregion

	#region 打印模式
	/// <summary>
	/// 打印模式
	/// </summary>
	public enum LPA_PrintMode : int
	{
		/// <summary>
		/// 打印
		/// </summary>
		PRINT = 0,
		/// <summary>
		/// 预览（不透明白底）
		/// </summary>
		PREVIEW_WHITE = 1,
		/// <summary>
		/// 预览（透明）
		/// </summary>
		PREVIEW_TRANSPARENT = 2,
	}
	#endregion

	#region 作业名
	/// <summary>
	/// 作业名
	/// </summary>
	public static class LPA_JobName
	{
		/// <summary>
		/// 打印
		/// <para>"DTPWeb-C#"</para>
		/// </summary>
		public const string Print = "DTPWeb-C#";
		/// <summary>
		/// 预览（不透明白底）
		/// <para>"#!#Preview#!#"</para>
		/// </summary>
		public const string Preview_White = "#!#Preview#!#";
		/// <summary>
		/// 预览（透明）
		/// <para>"#!#Transparent#!#"</para>
		/// </summary>
		public const string Preview_Transparent = "#!#Transparent#!#";
	}
	#endregion

	#endregion

}
