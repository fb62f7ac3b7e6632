/*
 * Builds a vertical list of two titled switches once, fills them from dataManager each time the
 * fragment resumes, and writes every toggle straight back to the matching dataManager property.
 * The change handlers are attached and detached only through the base's SubscribeEvents and
 * UnsubscribeEvents hooks, after the base's own work there.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Service settings, opened by the special login text: whether SSL errors are ignored and
    /// whether the end of loading the folders is shown.
    /// </summary>
    public class DebugSettingsFragment : CustomizableFragment
    {
        private TitledSwitch ignoreSslErrorsSwitch;
        private TitledSwitch indicateFoldersLoadSwitch;

        public static DebugSettingsFragment NewInstance() => new DebugSettingsFragment();

        public override string Title => "Отладка";

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A layout built by an earlier call is returned as is, so the switches are created
            // once and the two fields keep pointing at the views on screen.
            if (view != null) return view;
            var layout = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            ignoreSslErrorsSwitch = new TitledSwitch(Context) { TitleText = "Игнорировать ошибки SSL" };
            layout.AddView(ignoreSslErrorsSwitch);
            indicateFoldersLoadSwitch = new TitledSwitch(Context) { TitleText = "Показывать окончание загрузки папок" };
            layout.AddView(indicateFoldersLoadSwitch);
            view = layout;
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Read again on every resume, so the switches show the stored values even after they
            // were changed elsewhere.
            ignoreSslErrorsSwitch.Checked = dataManager.IgnoreSslErrors;
            indicateFoldersLoadSwitch.Checked = dataManager.IndicateFoldersLoadCompletion;
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            ignoreSslErrorsSwitch.CheckedChange += IgnoreSslErrorsSwitch_CheckedChange;
            indicateFoldersLoadSwitch.CheckedChange += IndicateFoldersLoadSwitch_CheckedChange;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            ignoreSslErrorsSwitch.CheckedChange -= IgnoreSslErrorsSwitch_CheckedChange;
            indicateFoldersLoadSwitch.CheckedChange -= IndicateFoldersLoadSwitch_CheckedChange;
        }

        /// <summary>
        /// No confirmation or undo: the new state is stored as soon as the switch moves.
        /// </summary>
        private void IgnoreSslErrorsSwitch_CheckedChange(object sender, bool isChecked)
        {
            dataManager.IgnoreSslErrors = isChecked;
        }

        private void IndicateFoldersLoadSwitch_CheckedChange(object sender, bool isChecked)
        {
            dataManager.IndicateFoldersLoadCompletion = isChecked;
        }
    }
}
