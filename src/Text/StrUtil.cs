namespace Obnoza.FC.Text
{
	using System;

	/// <summary>
	/// 字符串工具
	/// </summary>
	public sealed class StrUtil
	{
		/// <summary>
		/// 按格式串填入参数
		/// </summary>
		/// <param name="format">格式串，如 select * from t where id={0}</param>
		/// <param name="result">格式化后的串</param>
		/// <param name="parms">参数，其中的单引号双写后填入</param>
		/// <returns>成功：0 参数与格式不符：-1</returns>
		public static int FormatStr(string format, out string result, params string[] parms)
		{
			try
			{
				result = String.Format(format, EscapeQuotes(parms));
				return 0;
			}
			catch (FormatException)
			{
				result = "";
				return -1;
			}
		}

		/// <summary>
		/// 参数中的单引号双写，使其在SQL字符串常量中只是值，如 o'neil 变为 o''neil
		/// </summary>
		public static string[] EscapeQuotes(string[] parms)
		{
			return parms == null ? null : Array.ConvertAll(parms, p => p == null ? null : p.Replace("'", "''"));
		}
	}
}
