using System.Text;

namespace Common
{
	/// <summary>
	/// 将unicode字符串转化为utf8编码
	/// </summary>
	public class UTF8Code
	{
		/// <summary>
		/// 字符转utf8编码
		/// </summary>
		/// <param name="input">输入字符串</param>
		/// <returns>utf8编码字符串</returns>
		public static string UTF8String(string input)
		{
			UTF8Encoding u8 = new UTF8Encoding();
			// A round trip through UTF-8. Valid text comes back equal, and lone surrogates become
			// U+FFFD.
			return u8.GetString(u8.GetBytes(input));
		}
	}
}
