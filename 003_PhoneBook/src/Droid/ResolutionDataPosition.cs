namespace PhoneBook.Droid
{
	/// <summary>
	/// Where something stands in a resolution being edited: its point, and the order within the
	/// point (-1 for the point itself).
	/// </summary>
	public class ResolutionDataPosition
	{
		public int PointPosition { get; set; }

		public int OrderPosition { get; set; } = -1;

		public static ResolutionDataPosition FromPointPosition(int pointPosition) => new ResolutionDataPosition { PointPosition = pointPosition };
	}
}
