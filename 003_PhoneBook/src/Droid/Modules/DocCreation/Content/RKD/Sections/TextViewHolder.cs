/*
 * Row holder for a TextUIField that can report the field's bounds scaled by the holder's current
 * scale.
 */
using Android.Content;
using Android.Graphics;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using Utility;
using Utility.Events;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD.Sections
{
	public class TextViewHolder : BaseViewHolder
	{
		public TextUIField TextField { get; }

		public TextViewHolder(Context context): base(context)
		{
			TextField = new TextUIField(Context);
			ContentLayout.AddView(this.TextField);
		}

		/// <summary>
		/// Multiplies the field's bounds, relative to its parent, by ActualScale and rounds up. Top
		/// 21 at scale 0.5 gives 10.5, which rounds to 11.
		/// </summary>
		public Rect GetFieldRect()
		{
			return new Rect()
			{
				Left = (int)System.Math.Ceiling(TextField.Left * ActualScale),
				Top = (int)System.Math.Ceiling(TextField.Top * ActualScale),
				Right = (int)System.Math.Ceiling(TextField.Right * ActualScale),
				Bottom = (int)System.Math.Ceiling(TextField.Bottom * ActualScale)
			};
		}
	}
}
