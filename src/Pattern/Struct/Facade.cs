namespace Obnoza.FC.Pattern.Struct
{
	/// <summary>
	/// 外观模式,客户调用接口
	/// </summary>
	class Facade
	{
		/// <summary>
		/// This class holds no state, and its constructor does nothing.
		/// </summary>
		public Facade()
		{

		}
	}
}
