/*
 * Shows a document's metadata as a collapsible card. The outer view only builds the inner content
 * view, forwards data and the linked-documents flag to it, and re-raises its linked-documents
 * click with itself as sender. Inside, a header shows the document number and registration date,
 * and a vertical container holds fixed sections plus pooled citizen-appeal author and question
 * sections. The container is shown only while the header is open. The linked-by-number list is
 * moved between the container (open, three items) and a slot just under the header (closed, one
 * item). Expandable sections are kept to at most one open at a time.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Droid
{
    public class DocumentMetaDataView : BaseOpenableDocumentItemView
    {
        public DocumentMetaDataView(Context context)
            : base(context)
        { }

        public DocumentMetaDataView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        { }

        public DocumentMetaDataView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        { }

        public DocumentMetaDataView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        { }

        protected DocumentMetaDataView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        /// <summary>
        /// Called by the base class to build the content view; the subscription re-raises the inner
        /// click with this outer view as sender, so listeners never see the private inner type.
        /// </summary>
        protected override BaseOpenableDocumentContentView CreateContentView()
        {
            var view = new DocumentMetaDataContentView(Context);
            view.ShowLinkedDocumentsClicked += (s, rdt) => ShowLinkedDocumentsClicked?.Invoke(this, rdt);
            return view;
        }

        /// <summary>
        /// Forwards to the inner view, which fills every section and then applies the requested
        /// open state.
        /// </summary>
        public void SetData(FullDocument document, bool isOpen = false)
        {
            (ContentView as DocumentMetaDataContentView).SetData(document, isOpen);
        }

        /// <summary>
        /// Pushes the flag to both linked-documents lists; the inner property is write-only.
        /// </summary>
        public void SetCanOpenLinkedDocuments(bool canOpenLinkedDocuments)
        {
            (ContentView as DocumentMetaDataContentView).CanOpenLinkedDocuments = canOpenLinkedDocuments;
        }

        public event EventHandler<LinkedDocumentsType> ShowLinkedDocumentsClicked;

        /// <summary>
        /// Holds the header and all sections; open state is read from the header rather than stored
        /// separately.
        /// </summary>
        private class DocumentMetaDataContentView : BaseOpenableDocumentContentView
        {
            public override bool IsOpen => headerView.IsOpened;

            /// <summary>
            /// Write-only; each assignment is pushed at once to both linked-documents views.
            /// </summary>
            public bool CanOpenLinkedDocuments
            {
                set
                {
                    linkedDocumentsByNumber.SetCanOpenLinkedDocuments(value);
                    linkedDocumentsOfMyOrganization.SetCanOpenLinkedDocuments(value);
                }
            }

            private DocumentDataHeaderView headerView;
            private LinearLayout contentView;
            private DocumentDataUsersSection recipientUsersSection;
            private MetaDataLinkedDocumentsView linkedDocumentsByNumber, linkedDocumentsOfMyOrganization;
            private DocumentDataUsersSection authorUsersSection, executorSection, coveringLetterSection, creatorUserSection;
            private DocumentDataTextSection shortContentSection, dateOfReceiptSection, dateOfApplicationSection, categorySection, documentKindSection;
            /// <summary>
            /// Pools of reusable section views, grown or shrunk by UpdateSectionsCount to match the
            /// current document's authors and questions.
            /// </summary>
            private readonly List<DocumentDataOgAuthorSection> ogAuthorSections = new List<DocumentDataOgAuthorSection>();
            private readonly List<DocumentDataOgQuestionSection> ogQuestionSections = new List<DocumentDataOgQuestionSection>();

            public DocumentMetaDataContentView(Android.Content.Context context)
                : base(context)
            { }

            public DocumentMetaDataContentView(Android.Content.Context context, Android.Util.IAttributeSet attrs)
                : base(context, attrs)
            { }

            public DocumentMetaDataContentView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyleAttr)
                : base(context, attrs, defStyleAttr)
            { }

            public DocumentMetaDataContentView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyleAttr, int defStyleRes)
                : base(context, attrs, defStyleAttr, defStyleRes)
            { }

            protected DocumentMetaDataContentView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
                : base(javaReference, transfer)
            { }

            /// <summary>
            /// Base initialization runs first. The order of the Create calls fixes the order of
            /// sections inside the container, and GetContentSections mirrors that order. The
            /// linked-by-number view starts inside the container. UpdateContentView then sets the
            /// container's visibility from the header's open state.
            /// </summary>
            protected override void Initialize()
            {
                base.Initialize();

                SetBackgroundResource(Resource.Drawable.group_background_rounded);

                InnerOffsetHorizontal = GetDimensionInt(Resource.Dimension.dp16);

                headerView = new DocumentDataHeaderView(Context);
                headerView.SetTitleTextColor(GetColor(Resource.Color.color_accent));
                headerView.SetTitleTypeFace(Font.Regular);
                headerView.SetTitleIcon(Resource.Drawable.document_meta_data);
                headerView.SetTitleTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.sp16));
                headerView.SetTitleTag("document_number");
                headerView.OpenOrCloseButtonClicked += HeaderView_OpenOrCloseButtonClicked;
                AddView(headerView);

                contentView = new LinearLayout(Context) { Orientation = Orientation.Vertical };
                AddView(contentView);

                recipientUsersSection = CreateUsersSection(Resource.String.document_data_recipients);

                linkedDocumentsByNumber = CreateLinkedDocumentsView(Resource.String.document_data_linked_documents_by_number, LinkedDocumentsType.ToNumber);
                linkedDocumentsOfMyOrganization = CreateLinkedDocumentsView(Resource.String.document_data_linked_documents_of_my_org, LinkedDocumentsType.MyOrganization);

                authorUsersSection = CreateUsersSection(Resource.String.document_data_author);
                executorSection = CreateUsersSection(Resource.String.document_data_executer);
                coveringLetterSection = CreateUsersSection(Resource.String.citizen_appear_letter_signs_title);
                creatorUserSection = CreateUsersSection(Resource.String.document_user_creator);

                shortContentSection = CreateTextSection(Resource.String.document_data_short_content);
                dateOfReceiptSection = CreateTextSection(Resource.String.document_data_date_reciept);
                dateOfApplicationSection = CreateTextSection(Resource.String.document_data_date_application);
                categorySection = CreateTextSection(Resource.String.document_data_category);
                documentKindSection = CreateTextSection(Resource.String.document_data_kind);

                UpdateContentView();
            }

            /// <summary>
            /// Stacks children top to bottom at the full width and returns the summed height. The
            /// same method serves both passes: with needLayout false it measures, with it true it
            /// places each child at the running offset h. Because h is built from MeasuredHeight in
            /// both cases, the layout pass lands where the measure pass planned.
            /// </summary>
            protected override Size MeasureAndLayout(Size size, bool needLayout)
            {
                var w = size.Width;
                var h = 0;

                headerView.InnerOffsetHorizontal = InnerOffsetHorizontal;

                if (needLayout)
                {
                    ViewUtil.Layout(headerView, 0, h);
                }
                else
                {
                    ViewUtil.Measure(headerView, w);
                }
                h += headerView.MeasuredHeight;

                // When closed, the linked-by-number list is a direct child placed under the header
                // (see UpdateLinkedDocumentsByNumberView), so it is positioned here rather than
                // inside the container.
                if (!IsOpen && linkedDocumentsByNumber.IsVisible())
                {
                    linkedDocumentsByNumber.InnerOffsetHorizontal = InnerOffsetHorizontal;

                    if (needLayout)
                    {
                        ViewUtil.Layout(linkedDocumentsByNumber, 0, h);
                    }
                    else
                    {
                        ViewUtil.Measure(linkedDocumentsByNumber, w);
                    }
                    h += linkedDocumentsByNumber.MeasuredHeight;
                }

                // GetContentSections leaves out the linked-by-number list while closed, so its
                // offset is set separately above.
                foreach (var view in GetContentSections())
                {
                    view.InnerOffsetHorizontal = InnerOffsetHorizontal;
                }

                if (needLayout)
                {
                    ViewUtil.Layout(contentView, 0, h);
                }
                else
                {
                    ViewUtil.Measure(contentView, w);
                }
                // The container is always measured or laid out, but its height counts only when it
                // is visible, i.e. while open.
                if (contentView.IsVisible())
                {
                    h += contentView.MeasuredHeight;
                }

                return new Size(w, h);
            }

            /// <summary>
            /// Syncs the header, container visibility and, if shown, the position and item count of
            /// the linked-by-number list with the new mode.
            /// </summary>
            protected override void UpdateOpenMode(bool isOpen)
            {
                headerView.SetIsOpened(isOpen, false);
                UpdateContentView();
                if (linkedDocumentsByNumber.IsVisible())
                {
                    UpdateLinkedDocumentsByNumberView();
                }
            }

            /// <summary>
            /// Binds every section to the document and decides each one's visibility. Null lists
            /// and collections become empty ones, so sections simply hide instead of failing. Most
            /// sections are hidden when empty. Creator, covering-letter and citizen-appeal sections
            /// are instead shown or hidden by field permissions. Opening mode is applied last.
            /// </summary>
            public void SetData(FullDocument document, bool isOpen = false)
            {
                var permissions = document.Permissions ?? Enumerable.Empty<FieldPermission>();

                // For example, number 42 gives "№42"; the underline spans indices 0 to 3, so the
                // date suffix appended next is not underlined.
                var title = "№" + document.Number;
                var titleBuilder = new SpannableStringBuilder(title);
                titleBuilder.SetSpan(new UnderlineSpan(), 0, title.Length, SpanTypes.ExclusiveExclusive);
                if (document.RegDate.HasValue)
                {
                    var dateString = document.RegDate.Value.ToString(" от dd.MM.yyyy");
                    // The date suffix gets its own foreground color span, applied only to the
                    // appended text.
                    titleBuilder.Append(dateString, new ForegroundColorSpan(GetColor(Resource.Color.color_2b2b2b, 0.64f)), SpanTypes.ExclusiveExclusive);
                }
                headerView.SetTitleFormatted(new SpannableString(titleBuilder));

                var recipientUsers = document.RecipientList?.Select(x => x.User).ToList() ?? new List<DocumentUser>();
                recipientUsersSection.SetData(recipientUsers);
                ViewUtil.SetVisibility(recipientUsersSection, !recipientUsersSection.IsEmpty);

                var ldnData = document.LinkedDocuments ?? new List<LinkedDocument>();
                linkedDocumentsByNumber.SetData(ldnData);
                ViewUtil.SetVisibility(linkedDocumentsByNumber, ldnData.Any());

                var ldmoData = document.LinkedDocumentsOfMyOrg ?? new List<LinkedDocument>();
                linkedDocumentsOfMyOrganization.SetData(ldmoData);
                ViewUtil.SetVisibility(linkedDocumentsOfMyOrganization, ldmoData.Any());

                var authorUsers = document.AuthorList?.Select(x => x.User).ToList() ?? new List<DocumentUser>();
                authorUsersSection.SetData(authorUsers);
                ViewUtil.SetVisibility(authorUsersSection, !authorUsersSection.IsEmpty);

                var executorUser = document.ExecutorUser;
                executorSection.SetData(executorUser);
                ViewUtil.SetVisibility(executorSection, !executorSection.IsEmpty);

                // Covering letters without a signer are dropped. This section's visibility is not
                // set from its data; the coveringLetter permission sets it below.
                var coveringLetterUsers = document.CoveringLetters?.Select(x => x.SignUser).Where(x => x != null).ToList() ?? new List<DocumentUser>();
                coveringLetterSection.SetData(coveringLetterUsers);

                var creatorUser = document.CreatorUser;
                // Like the covering letters, this section is shown or hidden only by the
                // creatorUser permission below.
                creatorUserSection.SetData(creatorUser);

                var shortContent = document.ShortContent;
                shortContentSection.SetText(shortContent);
                ViewUtil.SetVisibility(shortContentSection, !shortContentSection.IsEmpty);

                // A null appeal or null date passes null text, and IsEmpty then drives visibility.
                var dateOfReceipt = document.CitizenAppeal?.DateOfReceipt;
                dateOfReceiptSection.SetText(dateOfReceipt?.ToString("dd.MM.yyyy"));
                ViewUtil.SetVisibility(dateOfReceiptSection, !dateOfReceiptSection.IsEmpty);

                var dateOfApplication = document.CitizenAppeal?.DateOfApplication;
                dateOfApplicationSection.SetText(dateOfApplication?.ToString("dd.MM.yyyy"));
                ViewUtil.SetVisibility(dateOfApplicationSection, !dateOfApplicationSection.IsEmpty);

                var category = document.CategoryName;
                categorySection.SetText(category);
                ViewUtil.SetVisibility(categorySection, !categorySection.IsEmpty);

                var documentKingd = document.DocumentKind;
                documentKindSection.SetText(documentKingd);
                ViewUtil.SetVisibility(documentKindSection, !documentKindSection.IsEmpty);

                var ogAuthors = new List<OgAuthor>();
                if (document.CitizenAppeal?.OgAuthors != null)
                {
                    ogAuthors.AddRange(document.CitizenAppeal.OgAuthors);
                }
                // Resizes the pool before binding, so index i is valid for every author in the
                // loop below. Existing section views are reused rather than recreated.
                UpdateSectionsCount(ogAuthorSections, ogAuthors.Count, () => new DocumentDataOgAuthorSection(Context));
                for (int i = 0; i < ogAuthors.Count; i++)
                {
                    var ogAuthor = ogAuthors[i];
                    var section = ogAuthorSections[i];
                    section.SetData(ogAuthor);
                }

                var ogQuestions = new List<OgQuestion>();
                if (document.CitizenAppeal?.OgQuestions != null)
                {
                    ogQuestions.AddRange(document.CitizenAppeal.OgQuestions);
                }
                UpdateSectionsCount(ogQuestionSections, ogQuestions.Count, () => new DocumentDataOgQuestionSection(Context));
                for (int i = 0; i < ogQuestions.Count; i++)
                {
                    var ogQuestion = ogQuestions[i];
                    var section = ogQuestionSections[i];
                    // Question sections also receive the permissions, unlike the author sections.
                    section.SetData(ogQuestion, permissions);
                }

                // Only the second output, visibility, is used; the first value is discarded for
                // all three fields.
                FieldPermissionsHelper.GetPermissionValues(permissions, "creatorUser", out bool _, out bool isCreatorUserVisible);
                ViewUtil.SetVisibility(creatorUserSection, isCreatorUserVisible);
                FieldPermissionsHelper.GetPermissionValues(permissions, "coveringLetter", out bool _, out bool isCoveringLetterVisible);
                ViewUtil.SetVisibility(coveringLetterSection, isCoveringLetterVisible);
                // One citizenAppeal permission controls every author and question section
                // together.
                FieldPermissionsHelper.GetPermissionValues(permissions, "citizenAppeal", out bool _, out bool isCitizenAppealVisible);
                foreach (var section in ogAuthorSections)
                {
                    ViewUtil.SetVisibility(section, isCitizenAppealVisible);
                }
                foreach (var section in ogQuestionSections)
                {
                    ViewUtil.SetVisibility(section, isCitizenAppealVisible);
                }

                // Runs after all visibilities are set, because the open-mode handling checks
                // whether the linked-by-number list is visible.
                SetOpenMode(isOpen);
            }

            /// <summary>
            /// Lists sections in container order. The linked-by-number list is yielded only while
            /// open, because when closed it lives outside the container. The iterator is lazy, so
            /// IsOpen is read when enumeration begins. Used to set offsets, to rebuild the
            /// container, and to find open expandable sections.
            /// </summary>
            private IEnumerable<BaseViewGroup> GetContentSections()
            {
                yield return recipientUsersSection;
                if (IsOpen)
                {
                    yield return linkedDocumentsByNumber;
                }
                yield return linkedDocumentsOfMyOrganization;
                yield return authorUsersSection;
                yield return executorSection;
                yield return coveringLetterSection;
                yield return creatorUserSection;
                yield return shortContentSection;
                yield return dateOfReceiptSection;
                yield return dateOfApplicationSection;
                yield return categorySection;
                yield return documentKindSection;
                foreach (var section in ogAuthorSections)
                {
                    yield return section;
                }
                foreach (var section in ogQuestionSections)
                {
                    yield return section;
                }
            }

            /// <summary>
            /// Adds the new section to the end of the container, so call order decides display
            /// order.
            /// </summary>
            private DocumentDataUsersSection CreateUsersSection(int titleResId)
            {
                var view = new DocumentDataUsersSection(Context);
                CustomizeDataSection(view, titleResId);
                contentView.AddView(view);
                return view;
            }

            private DocumentDataTextSection CreateTextSection(int titleResId)
            {
                var view = new DocumentDataTextSection(Context);
                CustomizeDataSection(view, titleResId);
                contentView.AddView(view);
                return view;
            }

            /// <summary>
            /// Appends a colon to the title and routes item clicks to ShowLinkedDocumentsClicked
            /// with the list's type.
            /// </summary>
            private MetaDataLinkedDocumentsView CreateLinkedDocumentsView(int titleResId, LinkedDocumentsType LinkedDocumentsType)
            {
                var view = new MetaDataLinkedDocumentsView(Context);
                view.SetTitle(Context.GetText(titleResId) + ":");
                view.SetLinkedDoocumentsType(LinkedDocumentsType);
                view.ItemClicked += LinkedDocumentsView_ItemClicked;
                contentView.AddView(view);
                return view;
            }

            /// <summary>
            /// Shared setup for user and text sections: sets the title and hides the bottom
            /// separator.
            /// </summary>
            private void CustomizeDataSection(DocumentDataBaseSection section, int titleResId)
            {
                section.SetTitle(Context.GetText(titleResId));
                section.SetBottomSeparatorVisibility(false);
            }

            private void UpdateContentView()
            {
                ViewUtil.SetVisibility(contentView, IsOpen);
            }

            /// <summary>
            /// Grows or shrinks a pool to newCount, working from the end. For example, 3 sections
            /// and newCount 1 gives removeSectionsCount 2: the last two are unsubscribed, removed
            /// from the container and dropped. With 1 section and newCount 4 the value is -3: three
            /// new sections are created, subscribed and appended. Equal counts change nothing.
            /// Unsubscribing on removal keeps discarded sections from calling back into the
            /// accordion logic.
            /// </summary>
            private void UpdateSectionsCount<T>(List<T> sections, int newCount, Func<T> createFunc) where T : DocumentDataBaseExpandableSection
            {
                var removeSectionsCount = sections.Count - newCount;
                if (removeSectionsCount > 0)
                {
                    for (int i = 0; i < removeSectionsCount; i++)
                    {
                        var section = sections.Last();
                        section.OpenOrCloseRequired -= ExpandableSection_OpenOrCloseRequired;
                        contentView.RemoveView(section);
                        sections.Remove(section);
                    }
                }
                else if (removeSectionsCount < 0)
                {
                    for (int i = 0; i < Math.Abs(removeSectionsCount); i++)
                    {
                        var section = createFunc.Invoke();
                        section.OpenOrCloseRequired += ExpandableSection_OpenOrCloseRequired;
                        contentView.AddView(section);
                        sections.Add(section);
                    }
                }
            }

            /// <summary>
            /// Places the linked-by-number list for the current mode: three items inside the
            /// container when open, one item as a direct child under the header when closed. An
            /// item count already matching the mode means it is already placed, so nothing moves.
            /// </summary>
            private void UpdateLinkedDocumentsByNumberView()
            {
                var linkedDocumentsByNumberItemsCount = IsOpen ? 3 : 1;
                if (linkedDocumentsByNumber.ItemsCount == linkedDocumentsByNumberItemsCount)
                {
                    return;
                }

                // The view is detached first because it can only have one parent before being
                // added elsewhere.
                linkedDocumentsByNumber.RemoveFromParent();
                if (IsOpen)
                {
                    // Rebuilding the whole container in GetContentSections order puts the list
                    // back in its second slot, and that order includes it now that IsOpen is true.
                    contentView.RemoveAllViews();
                    foreach (var view in GetContentSections())
                    {
                        contentView.AddView(view);
                    }
                }
                else
                {
                    AddView(linkedDocumentsByNumber);
                }
                linkedDocumentsByNumber.ItemsCount = linkedDocumentsByNumberItemsCount;
                // Refreshes the item views after ItemsCount changes.
                linkedDocumentsByNumber.UpdateLinkedDocumentsViews();
            }

            private void HeaderView_OpenOrCloseButtonClicked(object sender, bool isOpen)
            {
                SetOpenMode(isOpen);
            }

            /// <summary>
            /// Accordion behaviour for expandable sections. The target state is the opposite of the
            /// sender's current state. Every open expandable section, the sender included, is
            /// closed, and then the sender reopens only if it was closed. Tapping an open section
            /// just closes it; tapping a closed one makes it the only open section.
            /// </summary>
            private void ExpandableSection_OpenOrCloseRequired(object sender, EventArgs e)
            {
                var toggleSection = sender as DocumentDataBaseExpandableSection;
                var isToggleSectionOpen = !toggleSection.IsOpen;
                foreach (var view in GetContentSections().Where(x => x is IExpandableView ev && ev.IsOpen).Select(x => x as IExpandableView))
                {
                    view.SetOpenMode(false);
                }
                if (isToggleSectionOpen)
                {
                    toggleSection.SetOpenMode(true);
                }
            }

            /// <summary>
            /// Raised for clicks in either linked-documents list; the outer view re-raises it with
            /// itself as sender.
            /// </summary>
            private void LinkedDocumentsView_ItemClicked(object sender, LinkedDocumentsType linkedDocumentsType)
            {
                ShowLinkedDocumentsClicked?.Invoke(this, linkedDocumentsType);
            }

            public event EventHandler<LinkedDocumentsType> ShowLinkedDocumentsClicked;
        }
    }
}
