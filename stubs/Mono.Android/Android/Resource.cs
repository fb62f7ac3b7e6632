// Stand-in for Android.Resource: the framework's resource ids that the app names, with the values
// of Android's framework-res.
namespace Android
{
	/// <summary>
	/// Holds only the ids the app names; Android's class holds many more.
	/// </summary>
	public sealed class Resource
	{
		public sealed class Id
		{
			public const int Content = 0x01020002;
			public const int Empty = 0x01020004;
			public const int Icon = 0x01020006;
			public const int List = 0x0102000a;
			public const int Message = 0x0102000b;
			public const int Text1 = 0x01020014;
			public const int Title = 0x01020016;
			public const int Button1 = 0x01020019;
			public const int Button2 = 0x0102001a;
			public const int Button3 = 0x0102001b;
			public const int Custom = 0x0102002b;
			public const int Home = 0x0102002c;
		}

		public sealed class Color
		{
			public const int White = 0x0106000b;
			public const int Black = 0x0106000c;
			public const int Transparent = 0x0106000d;
		}

		public sealed class Attribute
		{
			public const int TextColorPrimary = 0x01010036;
			public const int TextColorSecondary = 0x01010038;
			public const int ProgressBarStyleHorizontal = 0x01010078;
			public const int ListDivider = 0x01010214;
			public const int ActionBarSize = 0x010102eb;
			public const int SelectableItemBackground = 0x0101030e;
			public const int ActionBarItemBackground = 0x0101039c;
			public const int ColorPrimary = 0x01010433;
			public const int ColorAccent = 0x01010435;
			public const int SelectableItemBackgroundBorderless = 0x0101045c;
		}

		public sealed class Animation
		{
			public const int FadeIn = 0x010a0000;
			public const int FadeOut = 0x010a0001;
			public const int SlideInLeft = 0x010a0002;
			public const int SlideOutRight = 0x010a0003;
		}

		public sealed class Transition
		{
			public const int Move = 0x010f0001;
		}

		public sealed class Style
		{
			public const int Theme = 0x01030005;
			public const int TextAppearance = 0x0103003e;
		}
	}
}
