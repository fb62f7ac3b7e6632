// Stand-in for the RequiresApi annotation: the API level a member needs (the stand-in device has
// every level it reports).
namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class RequiresApiAttribute : Attribute
	{
		public int Value { get; set; }
	}
}
