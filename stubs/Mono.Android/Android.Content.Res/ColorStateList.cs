// Stand-in for Android.Content.Res.ColorStateList: colours by view state; the stand-in keeps the
// default colour.
using Android.Runtime;

namespace Android.Content.Res
{
	[Register("android/content/res/ColorStateList", DoNotGenerateAcw = true)]
	public class ColorStateList : Java.Lang.Object
	{
		readonly int[][] states;
		readonly int[] colors;

		public ColorStateList(int[][] states, int[] colors)
		{
			this.states = states;
			this.colors = colors;
		}

		public int DefaultColor => colors.Length > 0 ? colors[^1] : 0;

		public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(new[] { new int[0] }, new int[] { color });

		public int GetColorForState(int[] stateSet, int defaultColor)
		{
			for (int i = 0; i < states.Length; i++)
				if (states[i].All(s => s > 0 ? stateSet?.Contains(s) == true : stateSet?.Contains(-s) != true))
					return colors[i];
			return defaultColor;
		}
	}

	[Register("android/content/res/TypedArray", DoNotGenerateAcw = true)]
	public sealed class TypedArray : Java.Lang.Object
	{
		readonly Context context;
		readonly int[] attrs;

		public TypedArray(Context context, int[] attrs)
		{
			this.context = context;
			this.attrs = attrs;
		}

		public int Length() => attrs.Length;

		/// <summary>The stand-in has no theme, so no attribute has a value.</summary>
		public bool HasValue(int index) => false;

		/// <summary>
		/// Every getter here returns null or the given default whatever the index, unlike Android,
		/// which reads the styled attribute values.
		/// </summary>
		public Android.Graphics.Drawables.Drawable GetDrawable(int index) => null;

		public int GetColor(int index, int defValue) => defValue;

		public int GetDimensionPixelSize(int index, int defValue) => defValue;

		public int GetResourceId(int index, int defValue) => defValue;

		public string GetString(int index) => null;

		public bool GetBoolean(int index, bool defValue) => defValue;

		public int GetInt(int index, int defValue) => defValue;

		public void Recycle()
		{
		}
	}

	[Register("android/content/res/AssetManager", DoNotGenerateAcw = true)]
	public sealed class AssetManager : Java.Lang.Object
	{
		readonly string folder;

		public AssetManager(string folder)
		{
			this.folder = folder;
		}

		string PathOf(string fileName) => global::System.IO.Path.Combine(folder, fileName);

		/// <summary>
		/// Files come from a folder on disk, not from the app's package as on Android.
		/// </summary>
		public global::System.IO.Stream Open(string fileName) =>
			global::System.IO.File.Exists(PathOf(fileName)) ? global::System.IO.File.OpenRead(PathOf(fileName)) : throw new Java.IO.FileNotFoundException(fileName);

		/// <summary>
		/// The descriptor holds only the file's length, while Android's also gives a file
		/// descriptor and a start offset.
		/// </summary>
		public AssetFileDescriptor OpenFd(string fileName) =>
			global::System.IO.File.Exists(PathOf(fileName)) ? new AssetFileDescriptor(new global::System.IO.FileInfo(PathOf(fileName)).Length) : throw new Java.IO.FileNotFoundException(fileName);

		public string[] List(string path) =>
			global::System.IO.Directory.Exists(PathOf(path)) ? global::System.IO.Directory.GetFileSystemEntries(PathOf(path)).Select(global::System.IO.Path.GetFileName).ToArray() : new string[0];
	}

	[Register("android/content/res/AssetFileDescriptor", DoNotGenerateAcw = true)]
	public sealed class AssetFileDescriptor : Java.Lang.Object
	{
		public AssetFileDescriptor(long length)
		{
			Length = length;
		}

		public long Length { get; }

		public void Close()
		{
		}
	}
}
