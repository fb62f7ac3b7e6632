/*
 * Lists log entries fetched from the shared LogManager and shows one entry's full message below
 * the list when it is tapped. A long press copies the entry's message to the clipboard instead.
 * The interface members give a back-arrow icon, a light status bar, a visible app bar and fixed
 * color resources.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Utility.Logger;

namespace PhoneBook.Droid
{
    public class LogViewerFragment : BaseFragment, IOverrideActionBarFragment, IOverrideNavBarFragment
    {
        private LogViewAdapter adapter;
        private ListView listView;
        private TextView detailInfoTextView;


        private void CopyToClipboard(string message)
        {
            // The clip has no label and carries only the raw message text.
            ClipboardManager clipboard = (ClipboardManager)Activity.GetSystemService(Android.Content.Context.ClipboardService);
            ClipData clip = ClipData.NewPlainText((string)null, message);
            clipboard.PrimaryClip = clip;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.frag_log_viewer, container, false);

            detailInfoTextView = view.FindViewById<TextView>(Resource.Id.txt_dev2);

            adapter = new LogViewAdapter(Activity);

            // Entries are loaded once when the view is built; entries logged later appear only
            // after the view is built again.
            adapter.SetData(LogManager.Instance.FetchAll(false));

            listView = view.FindViewById<ListView>(Resource.Id.listView1);

            // Single choice lets the tapped row stay highlighted through SetItemChecked.
            listView.ChoiceMode = ChoiceMode.Single;

            listView.ItemLongClick += (object sender, AdapterView.ItemLongClickEventArgs e) =>
            {
                // The row position indexes the adapter directly, so rows map one to one to the
                // fetched entries.
                var logItem = adapter[e.Position];
                CopyToClipboard(logItem.Message);

                Toast.MakeText(Activity, "Text has been copied to clipboard", ToastLength.Short).Show();
            };

            listView.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
            {
                listView.SetItemChecked(e.Position, true);

                var logItem = adapter[e.Position];
                // The entry goes through BeautifyJson before its message is shown in the detail
                // text.
                LogManager.BeautifyJson(logItem);

                detailInfoTextView.Text = logItem.Message;
            };

            listView.Adapter = adapter;

            return view;
        }

        //IOverrideActionBarFragment's members

        public int IconResId => Resource.Drawable.back_arrow;

        public Android.Graphics.Drawables.Drawable IconDrawable => null;

        public string Title => null;

        public Android.Text.SpannableString TitleFormatted => null;

        public int StatusBarColorResId => AppBarColorResId;

        public Color? StatusBarColor => null;

        public int AppBarColorResId => Resource.Color.bright_foreground_inverse_material_light;

        public Color? AppBarColor => null;

        public bool IsLightStatusBar => true;

        public bool IsTransparentStatusBar => false;

        public bool IsAppBarVisible => true;

        public bool IsToolbarFreeHeight => false;

        public void AddViews(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
        }

        // IOverrideNavBarFragment
        public int NavBarColorId => Android.Resource.Color.White;

        public Color? NavBarColor => null;
    }
}
