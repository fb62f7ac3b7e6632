// Stand-in for Android.Util.Xml and Android.Util.EventLogTags: the app imports their static
// members and uses none.
using Android.Runtime;

namespace Android.Util
{
	[Register("android/util/Xml", DoNotGenerateAcw = true)]
	public static class Xml
	{
	}

	[Register("android/util/EventLogTags", DoNotGenerateAcw = true)]
	public class EventLogTags : Java.Lang.Object
	{
	}
}

namespace Android.Renderscripts
{
	[Register("android/renderscript/Sampler", DoNotGenerateAcw = true)]
	public class Sampler : Java.Lang.Object
	{
	}
}

namespace Android.Icu.Text
{
	[Register("android/icu/text/CaseMap", DoNotGenerateAcw = true)]
	public abstract class CaseMap : Java.Lang.Object
	{
	}
}
