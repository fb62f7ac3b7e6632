/*
 * Row shown when a search returns nothing: it formats the query into one of two messages, one for
 * context search and one for general search, and colours the query inside the message with the
 * highlight colour.
 */
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using System;
using AndroidColor = Android.Graphics.Color;

namespace PhoneBook.Droid
{
    public class NothingFoundViewHolder : RecyclerView.ViewHolder
    {
        private Context Context => ItemView.Context;

        private TextView TextView { get; set; }

        public NothingFoundViewHolder(View itemView) : base(itemView)
        {
            TextView = itemView.FindViewById<TextView>(Resource.Id.nothing_found_text);
        }

        public void SetData(string query, bool isContextSearch)
        {
            var string_res = isContextSearch ? Resource.String.nothing_found_in_context : Resource.String.nothing_found;

            var title = string.Format(Context.GetString(string_res), query);
            // The span covers the first match of the query: in a title of "No results for ab" it
            // would run from index 15 to 17.
            var queryIndex = title.IndexOf(query, StringComparison.CurrentCulture);

            var spannableString = new SpannableString(title);
            spannableString.SetSpan(new ForegroundColorSpan(GetColor(Resource.Color.search_highlight_text)), queryIndex, queryIndex + query.Length, SpanTypes.ExclusiveExclusive);

            TextView.TextFormatted = spannableString;
        }

        private AndroidColor GetColor(int colorId) => new AndroidColor(ContextCompat.GetColor(Context, colorId));
    }
}
