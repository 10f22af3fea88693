namespace Obnoza.FC.Text
{
	#region 使用说明
	/*正则表达式(Text.RegexUtil)
	 * */
	#endregion
	
	/// <summary>
	/// 正则表达式的摘要说明。
	/// </summary>
	public sealed class RegexUtil
	{
	}
}
