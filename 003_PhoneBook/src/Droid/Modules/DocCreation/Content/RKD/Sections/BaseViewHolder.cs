/*
 * Base class for form row holders. The root is a scalable container with one vertical linear
 * layout inside, and subclasses add their field views to that inner layout.
 */
using Android.Content;
using Android.Widget;
using Utility.Scalable;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD.Sections
{
	public abstract class BaseViewHolder : ScalableViewHolder<ScalableContainerLayout>
	{
		public int FieldPosition { get; set; }

		/// <summary>
		/// Relies on the structure built by CreateView, where child 0 of the root is the vertical
		/// layout.
		/// </summary>
		protected LinearLayout ContentLayout => ItemView.GetChildAt(0) as LinearLayout;

		public BaseViewHolder(Context context) : base(CreateView(context))
		{

		}

		public void SetContentPaddingVertical(int top, int bottom)
		{
			ViewUtil.SetPaddingVertical(ContentLayout, top, bottom);
		}

		/// <summary>
		/// Static because the view must exist before the base constructor runs.
		/// </summary>
		private static ScalableContainerLayout CreateView(Context context)
		{
			ScalableContainerLayout scalableLayout = new ScalableContainerLayout(context);

			LinearLayout verticalLayout = new LinearLayout(context)
			{
				Orientation = Android.Widget.Orientation.Vertical
			};

			scalableLayout.AddView(verticalLayout);

			return scalableLayout;
		}
	}
}
