/*
 * Shows the author block of an appeal as an expandable section: a bold headline with the person's
 * name and seven labelled text rows beneath it. InitializeContentSections builds the rows through
 * the base helper, and GetContentSections hands them back in a fixed order, so both must list the
 * same seven fields. SetData then fills the title, the headline and every row from one OgAuthor.
 * It also records whether an author was given at all, which IsEmpty reports.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System.Collections.Generic;

namespace PhoneBook.Droid
{
    public class DocumentDataOgAuthorSection : DocumentDataBaseExpandableSection
    {
        /// <summary>
        /// Row for the author's type name. It and the six fields after it stay null until
        /// InitializeContentSections runs, so SetData depends on that having happened first.
        /// </summary>
        private DocumentDataTextSection typeSection;
        private DocumentDataTextSection citySection;
        private DocumentDataTextSection addressSection;
        private DocumentDataTextSection phoneSection;
        private DocumentDataTextSection emailSection;
        private DocumentDataTextSection socialGroupSection;
        private DocumentDataTextSection privilegedGroupSection;

        /// <summary>
        /// Starts true and becomes false only after SetData receives a non-null author.
        /// </summary>
        private bool isEmpty = true;

        public DocumentDataOgAuthorSection(Context context) : base(context)
        {
        }

        public DocumentDataOgAuthorSection(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DocumentDataOgAuthorSection(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public DocumentDataOgAuthorSection(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected DocumentDataOgAuthorSection(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override bool IsEmpty => isEmpty;

        protected override void InitializeContentSections()
        {
            // The headline of this section is bold and uses the headline size in pixels, unlike
            // the regular rows.
            TextView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            TextView.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.text_size_headline));

            typeSection = CreateTextSection(Resource.String.type);
            citySection = CreateTextSection(Resource.String.city);
            addressSection = CreateTextSection(Resource.String.address);
            phoneSection = CreateTextSection(Resource.String.phone);
            emailSection = CreateTextSection(Resource.String.e_mail);
            socialGroupSection = CreateTextSection(Resource.String.social_group);
            privilegedGroupSection = CreateTextSection(Resource.String.privileged_group);
        }

        /// <summary>
        /// Yields the same seven rows created in InitializeContentSections, in the same order.
        /// </summary>
        protected override IEnumerable<DocumentDataBaseSection> GetContentSections()
        {
            yield return typeSection;
            yield return citySection;
            yield return addressSection;
            yield return phoneSection;
            yield return emailSection;
            yield return socialGroupSection;
            yield return privilegedGroupSection;
        }

        public void SetData(OgAuthor author)
        {
            isEmpty = author == null;

            string title = string.Empty;

            // A null author falls through to the ?? default of true, so an empty section still
            // reads "Автор обращения:". A non-null author that is neither author nor subject
            // leaves the title empty, giving just " обращения:".
            if (author?.IsAuthor ?? true)
            {
                title = "Автор";
            }
            else if (author.IsSubject)
            {
                title = "Субъект";
            }

            TitleView.Text = title + " обращения:";

            SetText(author?.Name);
            // Nested names such as Type?.Name are null when either the author or the reference is
            // missing. DocumentDataTextSection.SetText turns that null into the placeholder and
            // marks the row empty.
            typeSection.SetText(author?.Type?.Name);
            citySection.SetText(author?.City);
            addressSection.SetText(author?.Address);
            phoneSection.SetText(author?.Phone);
            emailSection.SetText(author?.Email);
            socialGroupSection.SetText(author?.SocialGroup?.Name);
            privilegedGroupSection.SetText(author?.PrivilegedGroup?.Name);
        }
    }
}
