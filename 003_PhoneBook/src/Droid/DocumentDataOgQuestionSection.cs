/*
 * Shows one appeal question as an expandable section: the title carries the question number, the
 * headline is the theme name, and seven rows hold the classification fields. Rows are created in
 * InitializeContentSections and returned in the same order by GetContentSections. SetData fills
 * them from an OgQuestion and turns the replication enum into localized text. It then uses the
 * supplied field permissions to hide the discontent-cause row when that field is not viewable.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;
using System.Collections.Generic;

namespace PhoneBook.Droid
{
    public class DocumentDataOgQuestionSection : DocumentDataBaseExpandableSection
    {
        private DocumentDataTextSection kindSection;
        private DocumentDataTextSection categorySection;
        private DocumentDataTextSection causeOfDiscontentSection;
        private DocumentDataTextSection typeOfKindSection;
        private DocumentDataTextSection ogObjectRefSection;
        private DocumentDataTextSection annotationSection;
        private DocumentDataTextSection typeReplicationSection;

        /// <summary>
        /// Mirrors whether the last SetData call got a null question; starts true.
        /// </summary>
        private bool isEmpty = true;

        public DocumentDataOgQuestionSection(Context context) : base(context)
        {
        }

        public DocumentDataOgQuestionSection(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DocumentDataOgQuestionSection(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public DocumentDataOgQuestionSection(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected DocumentDataOgQuestionSection(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override bool IsEmpty => isEmpty;

        protected override void InitializeContentSections()
        {
            kindSection = CreateTextSection(Resource.String.type_of_kind_second);
            categorySection = CreateTextSection(Resource.String.category);
            causeOfDiscontentSection = CreateTextSection(Resource.String.cause_of_discontent);
            // Field and resource names differ here: typeOfKindSection is labelled with the social
            // significance string, and ogObjectRefSection with the scope of competence string.
            typeOfKindSection = CreateTextSection(Resource.String.social_significance);
            ogObjectRefSection = CreateTextSection(Resource.String.scope_of_competence);
            annotationSection = CreateTextSection(Resource.String.annotation);
            typeReplicationSection = CreateTextSection(Resource.String.type_replication);
        }

        protected override IEnumerable<DocumentDataBaseSection> GetContentSections()
        {
            yield return kindSection;
            yield return categorySection;
            yield return causeOfDiscontentSection;
            yield return typeOfKindSection;
            yield return ogObjectRefSection;
            yield return annotationSection;
            yield return typeReplicationSection;
        }

        public void SetData(OgQuestion question, IEnumerable<FieldPermission> fieldPermissions)
        {
            isEmpty = question == null;

            // Example: a question with Number 4 gives "Вопрос 4:", while a null question gives
            // "Вопрос:" with no number.
            TitleView.Text = isEmpty ? "Вопрос:" : "Вопрос " + question.Number + ":";
            SetText(question?.Theme?.Name);

            kindSection.SetText(question?.Kind?.Name);
            categorySection.SetText(question?.Category);
            causeOfDiscontentSection.SetText(question?.CauseOfDiscontent?.Name);
            typeOfKindSection.SetText(question?.TypeOfKind?.Name);
            ogObjectRefSection.SetText(question?.OgObjectRef?.Name);
            annotationSection.SetText(question?.Annotation);

            // A null question or null replication type yields null text, which the row shows as
            // its placeholder.
            typeReplicationSection.SetText(getTypeReplicationText(question?.TypeReplication));

            // Looks up permissions for the cause-of-discontent field by this fixed key, even when
            // the question is null. Only the viewable result is used, and it shows or hides that
            // whole row whatever text it holds.
            FieldPermissionsHelper.GetPermissionValues(fieldPermissions, "citizenAppeal.ogQuestionsList.causeOfDiscontent", out var canView, out var viewable);
            ViewUtil.SetVisibility(causeOfDiscontentSection, viewable);
        }

        /// <summary>
        /// Maps each of the three known replication kinds to its string resource through the
        /// application context. Null or any other value gives null.
        /// </summary>
        private string getTypeReplicationText(TypeReplicationEnum? type)
        {
            return type switch
            {
                TypeReplicationEnum.Primary => Android.App.Application.Context.GetText(Resource.String.type_replication_primary),
                TypeReplicationEnum.Repeated => Android.App.Application.Context.GetText(Resource.String.type_replication_repeated),
                TypeReplicationEnum.Multiple => Android.App.Application.Context.GetText(Resource.String.type_replication_multiple),
                _ => null,
            };
        }
    }
}
