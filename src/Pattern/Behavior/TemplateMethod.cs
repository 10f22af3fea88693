namespace Obnoza.FC.Pattern.Behavior
{
	/// <summary>
	/// TemplateMethod 的摘要说明。
	/// </summary>
	class TemplateMethod
	{
		/// <summary>
		/// Has no state or behaviour; the constructor does nothing.
		/// </summary>
		public TemplateMethod()
		{
		}
	}
}
