/*
 * Shows a document's card as a scrollable list of field sections inside a parent
 * DocCreationFragment, and shares one ViewModel with that parent. Observers on the ViewModel push
 * page, range and card changes into RKDAdapter and toggle a dimming overlay with a loader. Adapter
 * events open pickers and editors; their callbacks write straight into the field objects found
 * through adapter.GetSectionByPosition, then ask the adapter to redraw. As an IContentFragment it
 * validates the card locally, then sends it, and decides when this step is shown whether the card
 * must be reloaded. SubscribeEvents and UnsubscribeEvents attach and detach the same handlers and
 * must stay paired.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.BusinessLayer.Model.Documents.DocCreation;
using PhoneBook.Core.BusinessLayer.Model.Documents.DocPreparation;
using PhoneBook.Core.Private;
using PhoneBook.Droid.Modules.DocCreation.Content.RKD.Sections;
using PhoneBook.Droid.Modules.DocCreation.Models;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using static PhoneBook.Droid.Modules.DocCreation.UIComponents.FieldHighlightsPanel;
using PhoneBook.Droid.Utility.Lifecycle;
using PhoneBook.Droid.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utility.Scalable;
using View = Android.Views.View;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD
{
    public class RKDFragment : BaseFragment, IContentFragment, IListener
    {
        /// <summary>
        /// Created in OnCreate only when still null, so an instance that survives re-creation keeps
        /// its adapter and the field state behind it.
        /// </summary>
        private RKDAdapter adapter;
        /// <summary>
        /// Its Changed event drives the scroll to the first row with an error. It is registered
        /// with the adapter in SubscribeEvents.
        /// </summary>
        private SimpleAdapterDataObserver adapterDataObserver;

        /// <summary>
        /// Obtained with the parent fragment as owner, so any fragment that asks the same provider
        /// with that parent gets this same instance.
        /// </summary>
        private ViewModel viewModel;

        private ScalableRecyclerView recyclerView;
        private ScalableLinearLayoutManager layoutManager;
        /// <summary>
        /// Semi-transparent white overlay that is shown together with the loader. Because Click is
        /// subscribed, the view is clickable, so while visible it takes taps that would otherwise
        /// reach the list underneath.
        /// </summary>
        private FrameLayout blurView;
        private FrameLayout loader;

        /// <summary>
        /// Null when the host activity is not a BaseFragmentActivity; the handlers below
        /// dereference it without a check.
        /// </summary>
        private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;
        private DocumentsSynchronization Sync => dataManager.DocumentsSynchronization;

        public RKDFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            viewModel = new AndroidX.Lifecycle.ViewModelProvider(RequireParentFragment()).Get<ViewModel>();
            // The observers use adapter, which is assigned further down in this method. LiveData
            // delivers values only once the owner is at least started, which happens after
            // OnCreate returns, so adapter is set by the time they run.
            viewModel.PagesStateLD.Observe(this, new LiveDataObserver<ViewModel.PagesState>(pagesLoaded => adapter.NotifyDataSetChanged()));
            viewModel.PageUpdatedLE.Observe(this, new LiveDataObserver<int>(pageIndex => adapter.OnPageUpdated(pageIndex)));
            viewModel.PageRangeUpdatedLE.Observe(this, new LiveDataObserver<(int begin, int end)>(range => adapter.OnPageRangeUpdated(range.begin, range.end)));
            // A change of category redraws the whole list, not a single page.
            viewModel.CardUpdatedLE.Observe(this, new LiveDataObserver<DocumentCategory>(category => adapter.NotifyDataSetChanged()));
            viewModel.ShowRKDLoaderLD.Observe(this, new LiveDataObserver<bool>(showLoader =>
            {
                if (showLoader)
                    ShowLoader();
                else
                    HideLoader();

                // Lets the parent refresh its own UI, which can depend on ActionButtonEnabled, and
                // that property reads the same loader flag.
                if (ParentFragment is DocCreationFragment docCreationFragment)
                    docCreationFragment.UpdateUI();
            }));

            if (adapter is null)
                adapter = new RKDAdapter();
            // A fresh observer is created on each OnCreate, even when the adapter is reused.
            adapterDataObserver = new();

            adapter.SetViewModel(viewModel);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The built view is cached in this.view, so later calls return the same tree and the
            // recyclerView, blurView and loader fields keep pointing at views that are on screen.
            if (this.view != null)
                return this.view;

            // A FrameLayout draws later children on top, so the order below gives list at the
            // bottom, then the dimming overlay, then the loader.
            var view = new FrameLayout(Context)
            {
                LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
            };

            recyclerView = new(Context);
            // The layout manager is kept in a field because GetFieldRect needs
            // FindFirstVisibleItemPosition.
            recyclerView.SetLayoutManager(layoutManager = new ScalableLinearLayoutManager(Context));
            recyclerView.AddItemDecoration(new ItemMarginDecoration());
            recyclerView.SetAdapter(adapter);
            view.AddView(recyclerView);

            blurView = new FrameLayout(Context)
            {
                LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Alpha = 0.4f,
            };
            blurView.SetBackgroundColor(Android.Graphics.Color.White);
            // The overlay starts hidden and is shown only through ShowLoader.
            blurView.SetVisibility(false);
            view.AddView(blurView);

            loader = new LoaderView(Context);
            view.AddView(loader);

            return this.view = view;
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            adapter.EditCategory += Adapter_EditCategory;
            adapter.EditDateField += Adapter_EditDateField;
            adapter.EditSelectField += Adapter_EditSelectField;
            adapter.EditTextField += Adapter_EditTextField;
            adapter.EditPersonField += Adapter_EditPersonField;
            adapter.EditPersonFromList += Adapter_EditPersonFromList;
            adapter.RemovePersonFromList += Adapter_RemovePersonFromList;
            adapter.AddPersonToList += Adapter_AddPersonToList;
            adapter.ShowPreview += Adapter_ShowPreview;
            adapter.EditListOfDocumentField += Adapter_EditListOfDocumentField;
            adapter.AddTagsField += Adapter_AddTagsField;
            adapter.RemovedTagsField += Adapter_RemovedTagsField;
            adapter.ClearedTagsField += Adapter_ClearedTagsField;
            adapter.CheckedChange += Adapter_CheckedChange;

            blurView.Click += BlurView_Click;

            // Registering the observer with the adapter is what makes its Changed event fire on
            // adapter notifications.
            adapter.RegisterAdapterDataObserver(adapterDataObserver);

            adapterDataObserver.Changed += AdapterDataObserver_Changed;

            recyclerView.ScrollChange += RecyclerView_ScrollChange;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            adapter.EditCategory -= Adapter_EditCategory;
            adapter.EditDateField -= Adapter_EditDateField;
            adapter.EditSelectField -= Adapter_EditSelectField;
            adapter.EditTextField -= Adapter_EditTextField;
            adapter.EditPersonField -= Adapter_EditPersonField;
            adapter.EditPersonFromList -= Adapter_EditPersonFromList;
            adapter.RemovePersonFromList -= Adapter_RemovePersonFromList;
            adapter.AddPersonToList -= Adapter_AddPersonToList;
            adapter.ShowPreview -= Adapter_ShowPreview;
            adapter.EditListOfDocumentField -= Adapter_EditListOfDocumentField;
            adapter.AddTagsField -= Adapter_AddTagsField;
            adapter.RemovedTagsField -= Adapter_RemovedTagsField;
            adapter.ClearedTagsField -= Adapter_ClearedTagsField;
            adapter.CheckedChange -= Adapter_CheckedChange;

            blurView.Click -= BlurView_Click;

            adapter.UnregisterAdapterDataObserver(adapterDataObserver);

            adapterDataObserver.Changed -= AdapterDataObserver_Changed;

            recyclerView.ScrollChange -= RecyclerView_ScrollChange;
        }

        /// <summary>
        /// Returns the field's rectangle in the list's coordinates. When the row is off screen it
        /// returns a zero-height line on the list's edge instead. Example: for a 1080x1800 list
        /// whose first visible row is 5, a field at row 3 gives (0,0,1080,0) on the top edge, and
        /// one at row 12 gives (0,1800,1080,1800) on the bottom edge.
        /// </summary>
        public (View recyclerView, Android.Graphics.Rect) GetFieldRect(int fieldPosition, int? innerIndex)
        {
            var visible = adapter.TryGetFieldRect(recyclerView, fieldPosition, innerIndex, out var rect);

            if (!visible)
            {
                // Converts the field position plus the optional inner index into a row position in
                // the adapter.
                var absPosition = adapter.GetAbsolutePosition(fieldPosition, innerIndex);
                var firstVisibleItemIndex = layoutManager.FindFirstVisibleItemPosition();

                // An empty list reports -1 here, which is never greater than a row position, so
                // the bottom-edge branch is taken.
                if (firstVisibleItemIndex > absPosition)
                {
                    var left = 0;
                    var top = 0;

                    var right = recyclerView.Width;
                    var bottom = top;

                    rect = new Android.Graphics.Rect
                    {
                        Left = left,
                        Top = top,

                        Right = right,
                        Bottom = bottom,
                    };
                }
                else
                {
                    var left = 0;
                    var top = recyclerView.Height;

                    var right = recyclerView.Width;
                    var bottom = top;

                    rect = new Android.Graphics.Rect
                    {
                        Left = left,
                        Top = top,

                        Right = right,
                        Bottom = bottom,
                    };
                }
            }

            return (recyclerView, rect);
        }

        /// <summary>
        /// Passes this fragment as the listener, so the parent's highlight panel calls back into
        /// IListener.OnScroll and OnHide.
        /// </summary>
        private void ShowFieldHighlights(View view, int fieldPosition, int? innerIndex, Android.Graphics.Rect rect, IEnumerable<AutoFillerSlice> data)
        {
            if (RequireParentFragment() is DocCreationFragment fragment)
                fragment.ShowFieldHighlights(view, fieldPosition, innerIndex, rect, data, this);
        }

        private void HideFieldHighlights()
        {
            if (RequireParentFragment() is DocCreationFragment fragment)
                fragment.HideFieldHighlights();
        }

        private void ShowLoader()
        {
            blurView.SetVisibility(true);
            loader.SetVisibility(true);
        }

        private void HideLoader()
        {
            blurView.SetVisibility(false);
            loader.SetVisibility(false);
        }

        /// <summary>
        /// Every person picker in this fragment is built here, so changes to the member list or the
        /// connection filter apply to all of them.
        /// </summary>
        private ProfileSearchFragment GetSearchFragment(string title, string placeholder)
        {
            var fr = ProfileSearchFragment.NewInstance(placeholder,
                QuickUserList.CsdrMember,
                null);
            fr.Title = title;
            fr.SetOnlyConnected(false);

            return fr;
        }

        private void Adapter_EditSelectField(object sender, SelectViewHolder vh)
        {
            // The field object is looked up from the view holder's FieldPosition; the cast below
            // yields null if the field at that position is of another type.
            var (_, field) = adapter.GetSectionByPosition(viewModel, vh.FieldPosition);

            var selectField = field as SelectField;

            int? selectedIndex = null;
            // An empty Value leaves selectedIndex null, so the list opens with nothing
            // preselected.
            if (!string.IsNullOrEmpty(selectField.Value))
                selectedIndex = selectField.Reference.FindIndex(x => x.ServerId == selectField.Value);

            var selectFragment = new ChooseItemFragment<Reference>(field.Title, "Нет данных");
            selectFragment.SetData(
                data: selectField.Reference,
                selectedIndex: selectedIndex,
                disabledIndexes: null);
            // The callback captures selectField and the position from when the picker was opened.
            // It stores the chosen reference's ServerId and redraws only that field.
            selectFragment.Choosed += delegate (object s, Reference reference)
            {
                selectField.Value = reference.ServerId;
                adapter.NotifyFieldChanged(vh.FieldPosition);

                selectFragment.Dismiss();
            };
            FragmentActivity.ShowDialogFragment(selectFragment, "ChooseItemFragment");
        }

        private void Adapter_EditTextField(object sender, TextViewHolder vh)
        {
            var (_, field) = adapter.GetSectionByPosition(viewModel, vh.FieldPosition);
            var textField = field as TextField;

            // An empty string may be saved only when the field is not required.
            var fragment = new EditTextFragment.Builder()
                .SetText(textField.Value)
                .SetHint(textField.Title)
                .SetCanSaveEmptyString(!textField.IsRequired)
                .Create();
            fragment.Saved += (_, text) =>
            {
                textField.Value = text;
                textField.IsAuto = false; //при ручной правке снимаем флаг авто
                adapter.NotifyFieldChanged(vh.FieldPosition);
            };
            (Activity as BaseFragmentActivity).AddFragment(fragment);
        }

        private void Adapter_EditPersonField(object sender, PersonViewHolder vh)
        {
            var (_, field) = adapter.GetSectionByPosition(viewModel, vh.FieldPosition);
            var personField = field as PersonField;

            var title = personField.Title;
            var placeholder = title;

            var searchFr = GetSearchFragment(title, placeholder);
            // Fields marked IsPreparedByField switch off the picker's for-sending mode.
            if (personField.IsPreparedByField)
                searchFr.SetForSending(false);

            // Users proposed by auto-fill are offered only while the current value is still marked
            // auto.
            if (personField.Value?.IsAuto == true)
                searchFr.SetAutoUsers(personField.Value.AutoUsers);

            searchFr.UserSelected += delegate (object s, IUser user)
            {
                // The first pick on an empty field creates the PersonValue and assigns it to the
                // field.
                var personValue = personField.Value ?? (personField.Value = new PersonValue { });
                personValue.User = user as DocumentUser;
                // A concrete user replaces any suggested name.
                personValue.SuggestedName = null;

                // For example, IsAuto true with the chosen user inside AutoUsers stays true. Once
                // IsAuto is false, this line never sets it back to true.
                personValue.IsAuto = personValue.IsAuto && personValue.AutoUsers.Contains(user); //при ручной правке снимаем флаг авто, если юзер не автоматический

                adapter.NotifyFieldChanged(vh.FieldPosition);
                searchFr.Dismiss();
            };
            FragmentActivity.ShowDialogFragment(searchFr, "alertDialog");
        }

        private void Adapter_EditPersonFromList(object sender, PersonViewHolder vh)
        {
            // Requires the view holder to carry an inner index; Nullable.Value throws
            // InvalidOperationException when it is null.
            var innerIndex = vh.InnerIndex.Value;

            var (_, field) = adapter.GetSectionByPosition(viewModel, vh.FieldPosition);
            var personField = field as ListOfPersonField;

            var title = personField.Title;
            var placeholder = title;

            var searchFr = GetSearchFragment(title, placeholder);

            // The list slot can be null, so the reads below use null-conditional access.
            var personValue = personField.Value[innerIndex];

            if (personValue?.IsAuto == true)
                searchFr.SetAutoUsers(personValue.AutoUsers);

            // A suggested name from auto-fill is offered as the picker's starting text.
            if (!string.IsNullOrEmpty(personValue?.SuggestedName))
                searchFr.SuggestedName = personValue.SuggestedName;

            searchFr.UserSelected += delegate (object s, IUser user)
            {
                // The slot is read again at selection time and filled with a new PersonValue if it
                // is still null.
                var personValue = personField.Value[innerIndex] ?? (personField.Value[innerIndex] = new PersonValue { });
                personValue.User = user as DocumentUser;
                personValue.SuggestedName = null;
                personValue.IsAuto = personValue.IsAuto && personValue.AutoUsers.Contains(user); //при ручной правке снимаем флаг авто, если юзер не автоматический

                // Passing the inner index redraws just that person row inside the list field.
                adapter.NotifyFieldChanged(vh.FieldPosition, vh.InnerIndex);
                searchFr.Dismiss();
            };
            FragmentActivity.ShowDialogFragment(searchFr, "alertDialog");
        }

        private void Adapter_RemovePersonFromList(object sender, PersonViewHolder vh)
        {
            var innerIndex = vh.InnerIndex.Value;

            var (_, field) = adapter.GetSectionByPosition(viewModel, vh.FieldPosition);

            (field as ListOfPersonField).Value.RemoveAt(innerIndex);

            // A full redraw is used because row positions after the removed item change.
            adapter.NotifyDataSetChanged();
        }

        private void Adapter_AddPersonToList(object sender, AddPersonViewHolder vh)
        {
            var (_, field) = adapter.GetSectionByPosition(viewModel, vh.FieldPosition);
            var personField = field as ListOfPersonField;

            var title = personField.Title;
            var placeholder = title;

            var searchFr = GetSearchFragment(title, placeholder);

            // The new PersonValue has only User set, so its other flags keep their defaults.
            searchFr.UserSelected += delegate (object s, IUser user)
            {
                var personValue = new PersonValue
                {
                    User = user as DocumentUser
                };
                personField.Value.Add(personValue);

                // Adding a person inserts a row, so the whole list is redrawn.
                adapter.NotifyDataSetChanged();
                searchFr.Dismiss();
            };
            FragmentActivity.ShowDialogFragment(searchFr, "alertDialog");
        }

        /// <summary>
        /// Shows the auto-fill highlights for a field, but only when the field is auto-filled, has
        /// at least one highlight and its row is on screen. Otherwise nothing happens.
        /// </summary>
        private void Adapter_ShowPreview(object sender, (int fieldPosition, int? innerIndex) e)
        {
            var (fieldPosition, innerIndex) = e;
            var (_, field) = adapter.GetSectionByPosition(viewModel, fieldPosition);

            if (innerIndex.HasValue)
            {
                var index = innerIndex.Value;
                // TryGetFieldRect runs last, so the rectangle is only computed once the field is
                // known to be auto-filled and to have highlights.
                if (field is ListOfPersonField listOfPersonField
                    && listOfPersonField.IsAuto(index)
                    && listOfPersonField.Value[index].Highlights.Any()
                    && adapter.TryGetFieldRect(recyclerView, fieldPosition, index, out var rect))
                {
                    ShowFieldHighlights(recyclerView, fieldPosition, index, rect, listOfPersonField.Value[index].Highlights);
                }
            }
            else
            {
                // Text fields keep their highlights on the field itself, person fields on their
                // Value, which may be null.
                if (field is TextField textField)
                {
                    if (textField.IsAuto && textField.Highlights.Any())
                    {
                        if (adapter.TryGetFieldRect(recyclerView, fieldPosition, null, out var rect))
                            ShowFieldHighlights(recyclerView, fieldPosition, null, rect, textField.Highlights);
                    }
                }
                else if (field is PersonField personField
                    && personField.Value != null
                    && personField.IsAuto
                    && personField.Value.Highlights.Any())
                {
                    if (adapter.TryGetFieldRect(recyclerView, fieldPosition, null, out var rect))
                        ShowFieldHighlights(recyclerView, fieldPosition, null, rect, personField.Value.Highlights);
                }
            }
        }

        private void Adapter_EditCategory(object sender, EventArgs e)
        {
            // The category list comes from dataManager, which comes from the base fragment.
            var categories = dataManager.CreateDocumentParams.CsdrCategories;

            var selectedIndex = default(int?);
            if (viewModel.Category != null)
            {
                // IndexOf gives -1 when the current category is not in the list, and that is
                // mapped to null so nothing is preselected.
                selectedIndex = categories.IndexOf(viewModel.Category.Value);
                if (selectedIndex < 0)
                    selectedIndex = null;
            }

            var chooseDocumentCategoryFragment = new ChooseItemFragment<DocumentCategory>(UITexts.CategoryFieldTitle);
            chooseDocumentCategoryFragment.SetData(
                categories,
                selectedIndex,
                disabledIndexes: null);
            chooseDocumentCategoryFragment.Choosed += delegate (object s, DocumentCategory category)
            {
                // Errors and sections are cleared and the emptied list is redrawn before the
                // reload starts, so fields from the previous category are not shown while the new
                // card loads.
                viewModel.ClearRkdErrors();
                viewModel.Sections.Clear();
                adapter.NotifyDataSetChanged();

                chooseDocumentCategoryFragment.Dismiss();

                viewModel.ReloadCard(category);
            };
            FragmentActivity.ShowDialogFragment(chooseDocumentCategoryFragment, "ChooseItemFragment");
        }

        private void Adapter_EditDateField(object sender, DateViewHolder vh)
        {
            var (_, field) = adapter.GetSectionByPosition(viewModel, vh.FieldPosition);

            var dateField = field as DateField;

            var fragment = new DatePickerFragment();
            fragment.SetTitle(dateField.Title);
            fragment.SetSelectedDate(dateField.Value);
            // The date can be null, and that is stored as is. The sender is cast to dismiss the
            // picker before the value is written.
            fragment.SelectedDateChanged += delegate (object s, DateTime? date)
            {
                (s as BaseModalFragment).Dismiss();

                dateField.Value = date;
                adapter.NotifyFieldChanged(vh.FieldPosition);
            };

            FragmentActivity.ShowDialogFragment(fragment, "DatePickerFragment");
        }

        private void Adapter_EditListOfDocumentField(object sender, EventArgs e)
        {
            // This handler and the tag handlers get the view holder as sender, not as a typed
            // argument, and rely on that cast.
            var viewHolder = sender as ListOfDocumentViewHolder;
            var (_, field) = adapter.GetSectionByPosition(viewModel, viewHolder.FieldPosition);

            var listOfDocumentField = field as ListOfDocumentField;

            var title = listOfDocumentField.Title;

            // Linked documents are copied into Document objects for the picker, and copied back on
            // Next.
            List<Document> list = getDocumentList(listOfDocumentField.Value);

            var fr = new SelectLinkedDocsFragment()
            {
                Title = title
            };
            fr.SetMultiSelectedDocuments(list);
            fr.NextClicked += delegate
            {
                var docs = fr.GetMultiSelectedDocuments();
                // Value is replaced with a newly built list, not changed in place.
                listOfDocumentField.Value = DocumentFieldList(docs);
                adapter.NotifyFieldChanged(viewHolder.FieldPosition);
            };

            // A local function may be declared after its first use in C#. It copies the same four
            // fields as DocumentFieldList in reverse.
            List<Document> getDocumentList(List<LinkedDocument> documentFieldList)
            {
                var newDocList = new List<Document>();
                foreach (var item in documentFieldList)
                {
                    newDocList.Add(new Document
                    {
                        ServerId = item.ServerId,
                        Number = item.Number,
                        RegDate = item.RegDate,
                        Context = item.Context,
                    });
                }
                return newDocList;
            }

            FragmentActivity.ShowDialogFragment(fr, "alertDialog");
        }

        private void Adapter_AddTagsField(object sender, EventArgs e)
        {
            var viewHolder = sender as ListOfDocumentTagViewHolder;
            var (_, field) = adapter.GetSectionByPosition(viewModel, viewHolder.FieldPosition);
            var listOfDocumentTagField = field as ListOfDocumentTagField;

            var title = listOfDocumentTagField.Title;
            var selectedTags = listOfDocumentTagField.Value;

            var fr = new SelectTagsFragment()
            {
                Title = title
            };
            // The picker receives the field's groups and the currently selected tags.
            fr.SetData(listOfDocumentTagField.Groups, selectedTags);
            fr.NextClicked += delegate
            {
                // Value is replaced with whatever the picker returns as selected.
                listOfDocumentTagField.Value = fr.GetSelectedTags();
                adapter.NotifyFieldChanged(viewHolder.FieldPosition);
            };
            FragmentActivity.ShowDialogFragment(fr, "SelectTagsFragment");
        }

        private void Adapter_RemovedTagsField(object sender, int index)
        {
            var viewHolder = sender as ListOfDocumentTagViewHolder;
            var (_, field) = adapter.GetSectionByPosition(viewModel, viewHolder.FieldPosition);
            var listOfDocumentTagField = field as ListOfDocumentTagField;

            // The index comes from the view holder; one outside Value's range makes RemoveAt throw
            // ArgumentOutOfRangeException.
            listOfDocumentTagField.Value.RemoveAt(index);
        }

        private void Adapter_ClearedTagsField(object sender, EventArgs e)
        {
            var viewHolder = sender as ListOfDocumentTagViewHolder;
            var (_, field) = adapter.GetSectionByPosition(viewModel, viewHolder.FieldPosition);
            var listOfDocumentTagField = field as ListOfDocumentTagField;

            listOfDocumentTagField.Value.Clear();
        }

        private void Adapter_CheckedChange(object sender, CheckBoxViewHolder vh)
        {
            var (_, field) = adapter.GetSectionByPosition(viewModel, vh.FieldPosition);
            var checkBoxField = field as CheckBoxField;

            // The model takes the check box's current state each time it changes.
            checkBoxField.Value = vh.CheckBoxField.Checked;
        }

        /// <summary>
        /// Left empty on purpose. Subscribing is enough to make the overlay clickable so it takes
        /// taps.
        /// </summary>
        private void BlurView_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs after any adapter notification. When validation has marked errors, every redraw,
        /// including the one in ValidateData, jumps the list to the first row with an error.
        /// </summary>
        private void AdapterDataObserver_Changed(object sender, EventArgs e)
        {
            if (adapter.TryGetFirstPositionWithError(out var position))
            {
                recyclerView.ScrollToPosition(position);
            }
        }

        private void RecyclerView_ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            // Tells the parent that the content scrolled so it can react, for example to a
            // highlight panel shown over this list.
            if (RequireParentFragment() is DocCreationFragment fragment)
                fragment.OnContentScrolled(this);
        }

        /// <summary>
        /// This step is never the last one. Going back is blocked once the document has been
        /// created, and the action button is disabled while the loader is shown.
        /// </summary>
        bool IContentFragment.IsLast => false;
        string IContentFragment.ActionButtonText => "Сохранить";
        bool IContentFragment.CanBack => !viewModel.DocCreated;
        bool IContentFragment.ActionButtonEnabled => !viewModel.ShowRKDLoaderLD.Value;

        /// <summary>
        /// Succeeds only if local validation passes and SendCard then returns true; SendCard is not
        /// called when local validation fails. On failure, validation display is switched on and
        /// the list redrawn, which also scrolls to the first error.
        /// </summary>
        async Task<bool> IContentFragment.ValidateData()
        {
            viewModel.ClearRkdErrors();
            var isValidate = viewModel.ValidateRkdLocally();
            if (isValidate)
                isValidate = await viewModel.SendCard();
            if (!isValidate)
            {
                viewModel.RkdValidationEnabled = true;
                adapter.NotifyDataSetChanged();
            }

            return isValidate;
        }

        AndroidX.Fragment.App.Fragment IContentFragment.GetNextFragment()
            => new CsdrListFragment();

        /// <summary>
        /// Once the document exists, showing this step just reloads the card for the current
        /// category. Otherwise the auto-fill flag and the selected files are rebuilt and applied,
        /// and the card is reloaded only when they affect it.
        /// </summary>
        void IContentFragment.OnFragmentSet()
        {
            if (viewModel.DocCreated)
            {
                if (viewModel.Category is not null)
                    viewModel.ReloadCard(viewModel.Category.Value);
                return;
            }
            var lastFilesData = viewModel.RkdFilesData;
            var lastAuto = lastFilesData.Auto;
            // Only selected files count, in list order; FirstOrDefault below gives null when none
            // is selected.
            var newFilesData = new RKDFilesData(viewModel.AutocompleteLD.Value, viewModel.Files.Where(x => x.Selected).Select(f => f.ServerPath));
            viewModel.RkdFilesData.Apply(newFilesData);
            if (viewModel.Category is not null)
            {
                // lastFilesData holds the same reference as viewModel.RkdFilesData, so the old
                // flag is read into lastAuto before Apply and this comparison sees the previous value.
                var autofillFlagChanged = lastAuto != newFilesData.Auto;
                // Example: auto-fill stays on and the first selected file changes from one path to
                // another, so this is true and the card reloads.
                var selectedFileChangedAuto = viewModel.AutoMlMainFileServerPath != newFilesData.FileServerPaths.FirstOrDefault();
                // && binds tighter than ||, so the card reloads when auto-fill was just turned
                // off, or when auto-fill is on and the main file differs. Turning auto-fill on
                // while keeping the same main file does not reload.
                if (autofillFlagChanged && !newFilesData.Auto || selectedFileChangedAuto && newFilesData.Auto)
                {
                    viewModel.ClearRkdErrors();
                    viewModel.Sections.Clear();
                    viewModel.ReloadCard(viewModel.Category.Value);
                }
            }
        }

        /// <summary>
        /// Does something only after the document has been created; before that the call is a
        /// no-op.
        /// </summary>
        void IContentFragment.UpdateFragmentData()
        {
            if (viewModel.DocCreated)
            {
                if (viewModel.Category is not null)
                    viewModel.ReloadCard(viewModel.Category.Value);
                return;
            }
        }

        bool IListener.OnScroll(int dx, int dy)
        {
            // Only the vertical delta is applied. The list scrolls by the same amount the
            // highlight panel was dragged, and the call always reports true.
            recyclerView.ScrollBy(0, dy);
            return true;
        }

        void IListener.OnHide()
        {
            // The parent's panel calls this when it closes, and the request is passed back to the
            // parent.
            HideFieldHighlights();
        }

        /// <summary>
        /// Each Document is copied field by field into a LinkedDocument, and getDocumentList
        /// does the reverse mapping. Keep the two mappings in step when fields are added.
        /// </summary>
        internal static List<LinkedDocument> DocumentFieldList(List<Document> documents)
        {
            // An empty input gives an empty list; a null input makes the foreach throw
            // NullReferenceException.
            List<LinkedDocument> documentFieldList = new List<LinkedDocument>();
            foreach (var document in documents)
            {
                documentFieldList.Add(new LinkedDocument
                {
                    ServerId = document.ServerId,
                    Number = document.Number,
                    RegDate = document.RegDate,
                    Context = document.Context,
                });
            }
            return documentFieldList;
        }
    }
}
