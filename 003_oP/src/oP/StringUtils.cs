namespace oP
{
	public class StringUtils
	{
		/// <summary>
		/// True for null or "".
		/// </summary>
		public static bool IsEmptyString(string value)
		{
			return value == null || value.Length == 0;
		}
	}
}
