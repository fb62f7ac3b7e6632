namespace PhoneBook.Droid
{
	/// <summary>
	/// Where something stands in a resolution being edited: its point, and the order within the
	/// point (-1 for the point itself).
	/// </summary>
	public class ResolutionDataPosition
	{
		public ResolutionDataPosition(int pointPosition, int orderPosition = -1)
		{
			PointPosition = pointPosition;
			OrderPosition = orderPosition;
		}

		public int PointPosition { get; set; }

		public int OrderPosition { get; set; }

		public static ResolutionDataPosition FromPointPosition(int pointPosition) => new ResolutionDataPosition(pointPosition);
	}
}
