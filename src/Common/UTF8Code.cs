/*
 * Round-trips a string through UTF-8 bytes and back. The result equals the input, except that
 * unpaired surrogates become U+FFFD.
 */
using UnityEngine;
using System.Text;

namespace Common
{
		public class UTF8Code
		{
			/// <summary>
	    /// utf8编码中文字符串
	    /// </summary>
	    /// <param name="input"></param>
	    /// <returns>**返回utf8编码的字符**</returns>
	    public static string UTF8String(string input)
	    {
	        UTF8Encoding utf8 = new UTF8Encoding(); 
	        return utf8.GetString(utf8.GetBytes(input));
	    }
		}
}
