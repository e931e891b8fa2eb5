/*
 * Converts strings to and from Base64 through a given text encoding, UTF-8 by default. When a
 * conversion fails, the input string is returned unchanged instead of an exception.
 */
using UnityEngine;

namespace Common
{
	public sealed class Base64
	{
		public Base64()
		{
			
		}
		
		public static string EncodeBase64(System.Text.Encoding encode, string source)
		{
			string result = string.Empty;
			
			byte[] bytes = encode.GetBytes(source);
			try
			{
				result = System.Convert.ToBase64String(bytes);
			}
			catch
			{
				result = source;
			}
			return result;
		}
		
		public static string EncodeBase64(string source)
		{
			return EncodeBase64(System.Text.Encoding.UTF8, source);
		}
		
		public static string DecodeBase64(System.Text.Encoding encode, string result)
		{
			string decode = string.Empty;
			
			try
			{
				byte[] bytes = System.Convert.FromBase64String(result);
				decode = encode.GetString( bytes );
			}
			catch
			{
				// Invalid Base64, such as text whose length is not a multiple of four, comes back
				// as given, so callers cannot tell it from decoded text.
				decode = result;
			}
			return decode;
		}
		
		public static string DecodeBase64(string result)
		{
			return DecodeBase64(System.Text.Encoding.UTF8, result);
		}
		
	}
}
