/*
 * Shows a full-screen modal where the user picks document tags from grouped lists, with a search
 * field that filters them. The adapter holds the groups, the selected tags, the query and whether
 * a group is open. The fragment passes search input to the adapter and updates its buttons from
 * two adapter events: the close button's label and the selected-count button. Callers supply data
 * with SetData, listen to NextClicked, and read the result with GetSelectedTags. Both confirm
 * buttons raise NextClicked and then dismiss the modal.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using PhoneBook.Droid.Views;
using System.Collections.Generic;
using Utility;
using static Android.Views.ViewGroup;

namespace PhoneBook.Droid.Modules.DocCreation.Content
{
    public class SelectTagsFragment : BaseModalFragment, IDialogInterfaceOnKeyListener
    {
        /// <summary>
        /// Bundle key for Title; keeping it in Arguments rather than a field lets the value persist
        /// with the fragment's arguments.
        /// </summary>
        private const string TitleArgKey = "titleArg";

        private Button closeButton;
        private TextView titleTextView;
        private Button nextButton;

        private MultiSearchPanel searchPanel;
        private RecyclerView recyclerView;
        private SelectTagsAdapter adapter;
        private Button blueButton;

        /// <summary>
        /// Each change rebinds the whole list, so filtering reruns on every keystroke the search
        /// panel reports.
        /// </summary>
        private string SearchQuery
        {
            get => adapter.SearchQuery;
            set
            {
                adapter.SearchQuery = value;
                adapter.NotifyDataSetChanged();
            }
        }

        public string Title
        {
            // Returns an empty string when no title was set. Set it before the view is built,
            // because it is read only once, in OnCreateContentView.
            get => Arguments.GetString(TitleArgKey, string.Empty);
            set => Arguments.PutString(TitleArgKey, value);
        }

        protected override bool InFullScreen => true;

        protected override bool HandleKeyboard => true;

        public event EventHandler NextClicked;

        /// <summary>
        /// Arguments and the adapter are created here, so Title and SetData work before the content
        /// view exists.
        /// </summary>
        public SelectTagsFragment() : base()
        {
            Arguments = new Bundle();
            adapter = new SelectTagsAdapter();
        }

        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            View view = inflater.Inflate(Resource.Layout.modal_select_tags_content, null, false);

            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            titleTextView.Text = Title;

            closeButton = view.FindViewById<Button>(Resource.Id.closeButton);
            // Sets the initial label from the adapter's current state; after that,
            // CurrentGroupChanged keeps it in sync.
            UpdateCloseButton();

            nextButton = view.FindViewById<Button>(Resource.Id.nextButton);
            nextButton.Text = "Готово";

            searchPanel = view.FindViewById<MultiSearchPanel>(Resource.Id.searchPanel);
            searchPanel.Placeholder = "Поиск по признакам";

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            recyclerView.SetAdapter(adapter);

            GradientDrawable blueDrawable = new GradientDrawable();
            blueDrawable.SetCornerRadius(ViewUtil.DpToPxInt(10));
            blueDrawable.SetColor(ViewUtil.GetColor(Resource.Color.blue_5b7cf6));
            blueButton = view.FindViewById<Button>(Resource.Id.blueButton);
            blueButton.SetTextColor(Color.White);
            blueButton.SetAllCaps(false);
            blueButton.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
            blueButton.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            blueButton.Background = blueDrawable;
            // Reads the selection count at build time, so SetData should normally be called before
            // the modal is shown.
            UpdateBlueButton();

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // Registers this fragment as the dialog's key listener so OnKey can intercept the back
            // key.
            dialog.SetOnKeyListener(this);
            return dialog;
        }

        protected override void OnShowDialog()
        {
            base.OnShowDialog();
            searchPanel.ShowKeyboard();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            adapter.CurrentGroupChanged += Adapter_CurrentGroupChanged;
            adapter.SelectedTagsChanged += Adapter_SelectedTagsChanged;
            closeButton.Click += CloseButton_Click;
            nextButton.Click += NextButton_Click;
            searchPanel.QueryChanged += SearchPanel_QueryChanged;
            blueButton.Click += BlueButton_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            adapter.CurrentGroupChanged -= Adapter_CurrentGroupChanged;
            adapter.SelectedTagsChanged -= Adapter_SelectedTagsChanged;
            closeButton.Click -= CloseButton_Click;
            nextButton.Click -= NextButton_Click;
            searchPanel.QueryChanged -= SearchPanel_QueryChanged;
            blueButton.Click -= BlueButton_Click;
        }

        private void GoNext()
        {
            NextClicked?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateCloseButton()
        {
            // Inside a group the button steps back to the group list ("Назад"); at the top level
            // it cancels the modal ("Отменить").
            closeButton.Text = adapter.InGroup ? "Назад" : "Отменить";
        }

        private void UpdateBlueButton()
        {
            var cnt = GetSelectedTags().Count;
            if (cnt > 0)
            {
                ViewUtil.SetVisibility(blueButton, true);
                // The three word forms are passed to GetWordForm so each word agrees with cnt, and
                // the count sits between them.
                blueButton.Text = $"{cnt.GetWordForm("Выбран", "Выбрано", "Выбрано")} {cnt} {cnt.GetWordForm("признак", "признака", "признаков")}";
            }
            else
            {
                // With nothing selected the button is hidden, so it cannot confirm an empty
                // choice.
                ViewUtil.SetVisibility(blueButton, false);   
            }
        }

        public void SetData(List<DocumentTagGroup> groups, List<DocumentTag> selectedTags)
        {
            adapter.SetData(groups, selectedTags);
        }

        public List<DocumentTag> GetSelectedTags()
        {
            return adapter.GetSelectedTags();
        }

        private void Adapter_CurrentGroupChanged(object sender, EventArgs e)
        {
            UpdateCloseButton();
        }

        private void Adapter_SelectedTagsChanged(object sender, EventArgs e)
        {
            UpdateBlueButton();
        }

        /// <summary>
        /// Mirrors OnKey: leaves an open group first, and only at the top level closes the modal
        /// without raising NextClicked.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            if (adapter.InGroup)
            {
                adapter.BackToGroupList();
            }
            else
            {
                Dismiss();
            }
        }

        /// <summary>
        /// NextClicked is raised before Dismiss, so a handler can still call GetSelectedTags on
        /// this instance.
        /// </summary>
        private void NextButton_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            GoNext();
            Dismiss();
        }

        private void SearchPanel_QueryChanged(object sender, string query)
        {
            SearchQuery = query;
        }

        /// <summary>
        /// Does the same as the next button; it is reachable only while at least one tag is
        /// selected.
        /// </summary>
        private void BlueButton_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            GoNext();
            Dismiss();
        }

        /// <summary>
        /// Consumes only the key-down of back while a group is open. Key-up events and back at the
        /// top level return false, so the dialog's default handling applies.
        /// </summary>
        public bool OnKey(IDialogInterface dialog, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down && adapter.InGroup)
            {
                adapter.BackToGroupList();
                return true;
            }
            return false;
        }
    }
}
