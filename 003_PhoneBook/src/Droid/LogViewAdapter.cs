/*
 * Adapts a list of log entries to a list view. Each row shows the level and tag, colour-coded by
 * level, plus the creation time in local time. The rows come from an internal list that SetData
 * fills.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using System.Collections.Generic;

namespace PhoneBook.Droid
{
    using global::Utility.Logger;

    public class LogViewAdapter : BaseAdapter<LogItem>
    {
        private Context context;
        /// <summary>
        /// Private list that SetData refills, so later changes to the list a caller passed in do
        /// not reach the adapter.
        /// </summary>
        private List<LogItem> logs = new List<LogItem>();

        public LogViewAdapter(Context context)
        {
            this.context = context;
        }

        private Color GetColor(int colorId)
        {
            return new Color(ContextCompat.GetColor(context, colorId));
        }

        public override LogItem this[int position] =>
            logs[position];

        public override int Count =>
            logs.Count;

        /// <summary>
        /// Row ids come from each log entry's own Id rather than its position.
        /// </summary>
        public override long GetItemId(int position) =>
            logs[position].Id;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row is reused as is; a new one is inflated without a parent root.
            if (convertView == null) convertView = LayoutInflater.From(context).Inflate(Resource.Layout.view_list_item, default);

            var tvTag = convertView.FindViewById<TextView>(Resource.Id.TagText);
            var tvTime = convertView.FindViewById<TextView>(Resource.Id.TimeText);

            LogItem logItem = logs[position];
            tvTag.Text = $"{logItem.Level}: {logItem.Tag}";
            tvTime.Text = logItem.CreationDateTime.ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss");

            // Levels whose integer value is above 1 get the red text colour; all lower levels get
            // dark grey.
            tvTag.SetTextColor(GetColor((int)logItem.Level > 1 ? Resource.Color.light_red_text_color : Resource.Color.dark_gray_text_color));

            return convertView;
        }

        /// <summary>
        /// Clears the list and copies the given entries in.
        /// </summary>
        public void SetData(List<LogItem> data)
        {
            logs.Clear();
            logs.AddRange(data);
        }
    }
}
