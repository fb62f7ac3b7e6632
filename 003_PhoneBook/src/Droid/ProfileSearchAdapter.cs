using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
	/// <summary>
	/// Search results adapter for users and user groups. When the data source gives a non-empty
	/// suggested name, position 0 becomes a header row showing it. The data source is held through
	/// a weak reference, so it can be collected. Once collected, the header disappears and no user
	/// is marked as auto. Groups get their own view holder. User rows are drawn by the base adapter
	/// and then given their auto flag.
	/// </summary>
	public class ProfileSearchAdapter : UserSearchAdapter<IUser>
	{
		public interface IDataSource
		{
			string SuggestedName { get; set; }

			bool IsAutoUser(IUser user);
		}

		protected const int UserGroupItemViewType = 1;
		protected const int SuggestedUserItemViewType = 2;

		private WeakReference<IDataSource> dataSourceWeakRef;

		/// <summary>
		/// Returns null when no data source was given or when it has been collected, and then
		/// HeadersCount is 0.
		/// </summary>
		private string SuggestedName
		{
			get
			{
				if (dataSourceWeakRef != null && dataSourceWeakRef.TryGetTarget(out IDataSource dataSource))
				{
					return dataSource.SuggestedName;
				}

				return null;
			}
		}

		public ProfileSearchAdapter(IDataSource dataSource) : base()
		{
			if (dataSource != null)
			{
				dataSourceWeakRef = new WeakReference<IDataSource>(dataSource);
			}
		}

		protected override bool HighlightSearchQueryInDepartment => false;

		/// <summary>
		/// The header count is worked out again on each call, so a change to the suggested name
		/// takes effect on the next layout or refresh.
		/// </summary>
		protected override int HeadersCount => !string.IsNullOrEmpty(SuggestedName) ? 1 : 0;

		public override int GetItemViewType(int position)
		{
			if (position < HeadersCount)
			{
				return SuggestedUserItemViewType;
			}

			// Any item that is not a DocumentUser is treated as a group.
			if (!IsUser(position))
			{
				// is group
				return UserGroupItemViewType;
			}

			return base.GetItemViewType(position);
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			switch (viewType)
			{
				case UserGroupItemViewType:
					var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.layout_search_group_item, parent, false);
					return new SearchGroupViewHolder(view, OnItemSelected);

				case SuggestedUserItemViewType:
					// The header row is built in code as a padded TextView and needs no layout
					// resource.
					var textView = new TextView(parent.Context);
					ViewUtil.SetPaddingHorizontal(textView, ViewUtil.DpToPxInt(16));
					ViewUtil.SetPaddingVertical(textView, ViewUtil.DpToPxInt(8));
					textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
					textView.SetTextSize(ComplexUnitType.Sp, 13);
					textView.SetTextColor(ViewUtil.GetColor(Resource.Color.light_black_color));
					return new BaseViewHolder<TextView>(textView);

				default:
					return base.OnCreateViewHolder(parent, viewType);
			}
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			// The base binds first. The switch below then adds the parts this adapter controls for
			// each view type.
			base.OnBindViewHolder(holder, position);

			var viewType = GetItemViewType(position);

			switch (viewType)
			{
				case UserItemViewType:
					var orderUser = holder as OrderSearchProfileViewHolder<IUser>;
					// False when the data source is missing or has been collected. Otherwise the
					// data source decides for the item at this position.
					orderUser.IsAuto = dataSourceWeakRef != null && dataSourceWeakRef.TryGetTarget(out IDataSource dataSource) && dataSource.IsAutoUser(GetItem(position));
					break;
				case UserGroupItemViewType:
					var groupViewHolder = holder as SearchGroupViewHolder;
					groupViewHolder.SetData(GetItem(position), false, true, SearchHighlighter, true);
					break;
				case SuggestedUserItemViewType:
					var textViewViewHolder = holder as BaseViewHolder<TextView>;
					textViewViewHolder.ItemView.TextFormatted = GetFormattedSuggestedName();
					break;
			}
		}

		private bool IsUser(int postion)
		{
			return (GetItem(postion) as DocumentUser) != null;
		}

		/// <summary>
		/// Only called for the header row, which exists only when SuggestedName is non-empty.
		/// Example: "Name (Dept)" has '(' at index 5, so name is "Name " and inParentheses is
		/// "(Dept)". The fixed prefix comes first, then "Name " in the medium font, then "(Dept)"
		/// in the TextView's regular font.
		/// </summary>
		private SpannableStringBuilder GetFormattedSuggestedName()
		{
			var inParentheses = "";
			var name = SuggestedName;

			var parenthesesBegin = SuggestedName.IndexOf('(');
			if (parenthesesBegin != -1)
			{
				name = SuggestedName.Substring(0, parenthesesBegin);
				inParentheses = SuggestedName.Substring(parenthesesBegin, SuggestedName.Length - parenthesesBegin);
			}

			var builder = new SpannableStringBuilder("Предположительно: ");

			var suggestedName = new SpannableString(name);
			suggestedName.SetSpan(new CustomTypefaceSpan(Font.Medium), 0, suggestedName.Length(), SpanTypes.ExclusiveExclusive);
			builder.Append(suggestedName);

			if (!string.IsNullOrEmpty(inParentheses))
			{
				builder.Append(inParentheses ?? "");
			}

			return builder;
		}
	}
}
