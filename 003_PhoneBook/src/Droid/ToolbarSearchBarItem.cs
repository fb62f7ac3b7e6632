using Android.Graphics;
using Android.Widget;
using System;
using Android.Text;
using Android.Views.InputMethods;
using ImeAction = Android.Views.InputMethods.ImeAction;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A toolbar search field. The item keeps Query and IsEditable itself and applies them to an
    /// EditText and a clear button found by id in the assigned layout. Typing updates Query and
    /// raises QueryChanged. The Done key raises DoneClicked. The clear button empties the query and
    /// raises ClearClicked. When the field is not editable, a tap is sent to ClickAction instead of
    /// opening the keyboard.
    /// </summary>
    public class ToolbarSearchBarItem : ToolbarBaseItem
    {
        #region Events

        public event EventHandler<string> QueryChanged;
        public event EventHandler DoneClicked;
        public event EventHandler ClearClicked;

        #endregion


        #region Publics

        public ToolbarSearchBarItem() { }

        public string Query
        {
            get => query;
            set
            {
                query = value;
                // The text is written only when it differs. When the user types, HandleTextChanged
                // sets Query to text the field already holds, so no second TextChanged fires and
                // the cursor is not moved.
                if (SearchBar != null && SearchBar.Text != query)
                {
                    SearchBar.Text = query;
                }
                UpdateClearButtonVisibility();
            }
        }

        public bool IsEditable
        {
            get => isEditable;
            // The assignment expression stores the new value and passes that same value to
            // UpdateEditable.
            set => UpdateEditable(isEditable = value);
        }

        public LinearLayout SearchBarLayout
        {
            get => View as LinearLayout;
            set
            {
                // The child views are set before View, so they are wired up before ViewSet is
                // raised.
                SearchBar = value?.FindViewById<EditText>(Resource.Id.searchbar_edittext);
                ClearButton = value?.FindViewById<ImageButton>(Resource.Id.edittext_cancel);
                View = value;
            }
        }

        public EditText SearchBar
        {
            get => searchBar;
            set
            {
                if (searchBar != null)
                {
                    searchBar.TextChanged -= HandleTextChanged;
                    searchBar.AfterTextChanged -= HandleAfterTextChanged;
                    searchBar.EditorAction -= HandleEditorAction;
                    searchBar.Click -= HandleSearchBarClick;
                    searchBar.FocusChange -= HandleSearchBarFocusChange;
                }

                searchBar = value;

                if (searchBar != null)
                {
                    // The current query is written before the handlers are attached, so filling in
                    // a newly attached field does not raise QueryChanged.
                    searchBar.Text = Query;
                    searchBar.TextChanged += HandleTextChanged;
                    searchBar.AfterTextChanged += HandleAfterTextChanged;
                    searchBar.EditorAction += HandleEditorAction;
                    searchBar.Click += HandleSearchBarClick;
                    searchBar.FocusChange += HandleSearchBarFocusChange;
                }
                UpdateEditable(IsEditable);
            }
        }

        public void RemoveFocus()
        {
            // Turning focusability off makes the field give up focus; turning it back on lets it
            // be focused again later.
            SearchBar.FocusableInTouchMode = false;
            SearchBar.Focusable = false;
            SearchBar.FocusableInTouchMode = true;
            SearchBar.Focusable = true;
        }

        #endregion


        #region Internals

        private EditText searchBar;
        private ImageButton clearButton;
        private string query = string.Empty;
        private bool isEditable = true;

        private ImageButton ClearButton
        {
            get => clearButton;
            set
            {
                if (clearButton != null)
                {
                    clearButton.Click -= HandleClearButtonClick;
                }
                clearButton = value;
                if (clearButton != null)
                {
                    clearButton.Click += HandleClearButtonClick;
                }
                UpdateClearButtonVisibility();
            }
        }

        private void UpdateEditable(bool isEditable)
        {
            if (SearchBar == null)
            {
                return;
            }

            SearchBar.Focusable = isEditable;
            // A field that is not editable cannot take focus but stays clickable, so a tap goes
            // through HandleSearchBarClick to RaiseClick.
            SearchBar.Clickable = !isEditable;
            SearchBar.FocusableInTouchMode = isEditable;
            SearchBar.SetCursorVisible(isEditable);

            UpdateClearButtonVisibility();
        }

        private void UpdateClearButtonVisibility()
        {
            if (clearButton != null)
            {
                // The clear button is shown only for a non-empty query in an editable field.
                ViewUtil.SetVisibility(clearButton, !string.IsNullOrEmpty(query) && IsEditable);
            }
        }

        #endregion


        #region Handlers

        private void HandleTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Query is updated before QueryChanged is raised, so handlers read the new text.
            Query = e.Text.ToString();
            QueryChanged?.Invoke(this, Query);
        }

        private void HandleAfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            IEditable editable = e.Editable;
            // Removes styling spans, such as those that come with pasted rich text: font, size or
            // colour spans, alignment, images and links. Other span types stay in the text.
            var spans = editable.GetSpans(0, editable.Length(), Java.Lang.Class.FromType(typeof(Java.Lang.Object))); 
            foreach (var sp in spans) 
            {
                if (sp is Android.Text.Style.MetricAffectingSpan || 
                    sp is Android.Text.Style.ForegroundColorSpan || 
                    sp is Android.Text.Style.AlignmentSpanStandard || 
                    sp is Android.Text.Style.ImageSpan || 
                    sp is Android.Text.Style.URLSpan) 
                { 
                    editable.RemoveSpan(sp); 
                } 
            }
        }
        private void HandleEditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (e.ActionId == ImeAction.Done)
            {
                DoneClicked?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                // Only Done is handled here. Other actions are passed back so the editor can run
                // its default behaviour.
                e.Handled = false;
            }
        }

        private void HandleSearchBarClick(object sender, EventArgs e)
        {
            RaiseClick();
        }

        private void HandleClearButtonClick(object sender, EventArgs e)
        {
            // Setting Query writes an empty string to the field. That fires TextChanged, so
            // QueryChanged with an empty string is raised before ClearClicked.
            Query = string.Empty;
            ClearClicked?.Invoke(this, EventArgs.Empty);
        }

        private void HandleSearchBarFocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            if (!searchBar.HasFocus)
            {
                // Moving the caret to the start on blur shows the beginning of a long query.
                searchBar.SetSelection(0);
            }
        }

        #endregion
    }
}
