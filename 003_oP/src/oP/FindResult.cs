namespace oP
{
	/// <summary>
	/// One search hit: the node, and the item in it (null when the node itself matched).
	/// </summary>
	public class FindResult
	{
		public object node;
		public object item;
	}
}
