// Stand-in for _Microsoft.Android.Resource.Designer.Resource: the base of the resource classes
// that libraries (001's Library_NortaVio.Resource) carry. The app's ids are in its own Resource class.
namespace _Microsoft.Android.Resource.Designer
{
	public partial class Resource
	{
	}
}
