// Stand-in for AndroidX.Transitions' Transition and TransitionInflater: transitions are kept,
// none is played.
using Android.Content;
using Android.Runtime;

namespace AndroidX.Transitions
{
	[Register("androidx/transition/Transition", DoNotGenerateAcw = true)]
	public class Transition : Java.Lang.Object
	{
	}

	[Register("androidx/transition/TransitionInflater", DoNotGenerateAcw = true)]
	public sealed class TransitionInflater : Java.Lang.Object
	{
		public static TransitionInflater From(Context context) => new TransitionInflater();

		public Transition InflateTransition(int resource) => new Transition();
	}
}
