namespace Obnoza.FC.Pattern.Behavior
{
	/// <summary>
	/// 具体迭代
	/// </summary>
	class Iterator
	{
		/// <summary>
		/// This class holds no state, and its constructor does nothing.
		/// </summary>
		public Iterator()
		{
			
		}
	}
}
