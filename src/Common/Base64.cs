using UnityEngine;
using System.Text;
using System;

namespace Common
{
	/// <summary>
	/// base64进行编码和解码
	/// </summary>
	public sealed class Base64
	{
		/// <summary>
		/// base64编码
		/// </summary>
		/// <param name="encode">编码方式</param>
		/// <param name="source">源字符串</param>
		/// <returns></returns>
		public static string EncodeBase64(Encoding encode,string source)
		{
			string result = string.Empty;
			// GetBytes is outside the try, so a null source throws instead of falling back.
			byte[] bytes = encode.GetBytes(source);
			try
			{
				result = Convert.ToBase64String(bytes);
			}
			catch
			{
				// If conversion fails, the source text is returned unchanged.
				result = source;
			}
			return result;
		}
		
		/// <summary>
		/// base64编码,采用utf8编码方式加密
		/// </summary>
		/// <param name="source">源字符串</param>
		/// <returns>加密后的字符串</returns>
		public static string EncodeBase64(string source)
		{
			return EncodeBase64(Encoding.UTF8,source);
		}
		
		/// <summary>
		/// base64解码
		/// </summary>
		/// <param name="encode">解码方式</param>
		/// <param name="result">返回的字符串</param>
		/// <returns></returns>
		public static string DecodeBase64(Encoding encode, string result)
		{
			string decode = string.Empty;
			try
			{
				byte[] bytes = Convert.FromBase64String(result);
				decode = encode.GetString(bytes);
			}
			catch
			{
				// Input that is not valid Base64 comes back as it was, so callers cannot tell it
				// apart from decoded text.
				decode = result;
			}
			return decode;
		}
			
		/// <summary>
		/// 字符串解码
		/// </summary>
		/// <param name="result">需要解码的字符串</param>
		/// <returns>解码后的字符串</returns>
		public static string DecodeBase64(string result)
		{
			return DecodeBase64(Encoding.UTF8,result);
		}
	}
}
