/*
 * A full-screen editor for one text value. The nested Builder fills in the title, initial text,
 * hint and whether an empty value may be saved. OnCreate then builds the toolbar items, and
 * OnCreateView builds an EditText inside a NestedScrollView. Each edit strips styling spans from
 * the text and rechecks whether Done is enabled. Done raises Saved with the current text and
 * closes through the activity's back handling. Close asks for confirmation only when the text
 * differs from what was passed in. The builder setters must run before the fragment is shown,
 * because OnCreate and OnCreateView read those fields.
 */
using System;
using AndroidX.Core.Widget;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Text;
using Android.Text.Style;
using Java.Lang;
using Utility.Logger;
using System.Collections.Generic;

namespace PhoneBook.Droid
{
    public class EditTextFragment : CustomizableFragment
    {
        /// <summary>
        /// Configures one fragment instance in place. Create returns that same instance, so two
        /// Create calls yield one fragment, and a setter called after Create still changes it.
        /// </summary>
        public class Builder
        {
            private readonly EditTextFragment editTextFragment;

            public Builder()
            {
                editTextFragment = new EditTextFragment();
            }

            public Builder SetTitle(string title)
            {
                editTextFragment.SetTitle(title);
                return this;
            }

            public Builder SetText(string text)
            {
                editTextFragment.SetText(text);
                return this;
            }

            public Builder SetHint(string hint)
            {
                editTextFragment.SetHint(hint);
                return this;
            }

            public Builder SetCanSaveEmptyString(bool canSaveEmptyString)
            {
                editTextFragment.SetCanSaveEmptyString(canSaveEmptyString);
                return this;
            }

            public EditTextFragment Create()
            {
                return editTextFragment;
            }
        }

        public EditTextFragment() { }

        private void SetTitle(string title)
        {
            this.title = title;
        }

        private void SetText(string text)
        {
            this.initialText = text;
        }

        private void SetHint(string hint)
        {
            this.hint = hint;
        }

        private void SetCanSaveEmptyString(bool canSaveEmptyString)
        {
            this.canSaveEmptyString = canSaveEmptyString;
        }

        private void UpdateDoneButton()
        {
            // Done is enabled when empty text is allowed or the field holds at least one
            // character. This needs both doneButtonItem (from OnCreate) and editText (from
            // OnCreateView), so it runs only after the view is built.
            doneButtonItem.IsEnabled = canSaveEmptyString || !string.IsNullOrEmpty(editText.Text);
        }

        /// <summary>
        /// Closing goes through the activity's back handling rather than removing the fragment
        /// directly. The null-conditional skips it when no activity is attached.
        /// </summary>
        private void Close() => Activity?.OnBackPressed();

        /// <summary>
        /// Each access returns a new one-element array around the same button item.
        /// </summary>
        public override IEnumerable<ToolbarBaseItem> LeftButtonItems => new ToolbarTextButtonItem[] { closeButtonItem };
        public override ToolbarBaseItem TitleItem => titleItem;
        public override IEnumerable<ToolbarBaseItem> RightButtonItems => new ToolbarTextButtonItem[] { doneButtonItem };
        /// <summary>
        /// The status bar reuses the app-bar color, white.
        /// </summary>
        public override int StatusBarColorResId => AppBarColorResId;
        public override int AppBarColorResId => Resource.Color.white;

        private ToolbarTextButtonItem closeButtonItem;
        private ToolbarTitleItem titleItem;
        private ToolbarTextButtonItem doneButtonItem;

        /// <summary>
        /// Null means not set. With no title, no title item is created. With no initial text or
        /// hint, the EditText starts empty and has no hint.
        /// </summary>
        private string? title = null;
        private string? initialText = null;
        private string? hint = null;
        private bool canSaveEmptyString = false;

        private NestedScrollView nestedScrollView;
        private EditText editText;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            closeButtonItem = new ToolbarTextButtonItem("Закрыть")
            {
                ClickAction = () =>
                {
                    // Closes without asking when the text is unchanged, treating null and empty as
                    // equal. For example, with initialText null and an empty field it closes at
                    // once. Any real edit shows the Yes/No alert instead, and only Yes closes.
                    if (initialText == editText.Text ||
                        string.IsNullOrEmpty(initialText) && string.IsNullOrEmpty(editText.Text))
                    {
                        Close();
                        return;
                    }

                    (Activity as BaseFragmentActivity).Alert(
                        "Внимание",
                        "Вы уверены, что хотите выйти без сохранения изменений?",
                        "Да",
                        "Нет",
                        () => Close(), null, true);
                }
            };

            // Without a title, titleItem stays null, so TitleItem returns null.
            if (!string.IsNullOrEmpty(title))
            {
                titleItem = ToolbarTitleItem.CreateForDocument();
                titleItem.SetTitle(title);
            }

            doneButtonItem = new ToolbarTextButtonItem("Готово")
            {
                ClickAction = () =>
                {
                    // Saved is raised before closing, with the text as typed, which may be empty
                    // when canSaveEmptyString is set.
                    Saved?.Invoke(this, editText.Text);
                    Close();
                }
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Reuses a view built earlier, so the same EditText and its current text are kept, and
            // UpdateDoneButton runs only on the first build.
            if (view != null)
            {
                return view;
            }

            editText = new EditText(Context) { Text = initialText, Hint = hint };
            nestedScrollView = new NestedScrollView(Context);
            nestedScrollView.AddView(editText);
            view = nestedScrollView;
            UpdateDoneButton();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Requests the keyboard for the field on every resume, not only the first.
            ShowKeyboard(editText);
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // Paired with the removal in UnsubscribeEvents, so the handler is attached at most
            // once per subscribe cycle.
            editText.AfterTextChanged += EditText_AfterTextChanged;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            editText.AfterTextChanged -= EditText_AfterTextChanged;
        }

        private void EditText_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            IEditable text = e.Editable;
            // Fetches every span of any Java type across the whole text. It then removes those
            // that change fonts or metrics, text color, alignment, images or links, so pasted
            // formatted text becomes plain. Other span types stay in place.
            var objects = text.GetSpans(0, text.Length(), Class.FromType(typeof(Java.Lang.Object)));
            foreach (var ob in objects)
            {
                if (ob is MetricAffectingSpan || ob is ForegroundColorSpan
                    || ob is AlignmentSpanStandard || ob is ImageSpan
                    || ob is URLSpan)
                {
                    text.RemoveSpan(ob);
                }
            }

            // Rechecks Done after each change, so clearing the field disables it unless empty text
            // is allowed.
            UpdateDoneButton();
        }

        public event EventHandler<string> Saved;
    }
}
