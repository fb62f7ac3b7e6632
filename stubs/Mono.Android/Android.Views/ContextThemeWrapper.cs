// Stand-in for Android.Views.ContextThemeWrapper: a context with a theme of its own (the stand-in
// applies no themes, so it answers as its base).
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
	[Register("android/view/ContextThemeWrapper", DoNotGenerateAcw = true)]
	public class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper()
		{
		}

		public ContextThemeWrapper(Context @base, int themeResId) : base(@base)
		{
			ThemeResId = themeResId;
		}

		protected ContextThemeWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public int ThemeResId { get; private set; }

		public virtual void SetTheme(int resid) => ThemeResId = resid;
	}
}
