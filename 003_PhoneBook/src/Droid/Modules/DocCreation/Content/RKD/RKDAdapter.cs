/*
 * Turns a weakly held document-creation view model into one flat RecyclerView list. The list holds
 * a fixed step title, the category picker, one row per card field and then the document's page
 * previews; a person list expands to one row per person plus an optional add row. Three walks over
 * the sections must agree on that layout: GetFieldItems yields the row types, GetAbsolutePosition
 * maps a field index and inner index to an adapter position, and TryGetFieldPosition maps back.
 * Binding, margins and section backgrounds are all derived from those positions. The current zoom
 * scale is pushed into scalable holders at bind time and multiplied into every margin, and user
 * actions on rows are forwarded as adapter events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Modules.DocCreation.Content.RKD.Sections;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using Utility;
using Utility.Logger;
using Utility.Scalable;
using ScalableContainerLayout = Utility.Scalable.ScalableContainerLayout;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD
{
    using BaseViewHolder = Sections.BaseViewHolder;

    /// <summary>
    /// Adapter positions are laid out as: 0 step title, 1 category, then field rows in section
    /// order, then pages. Per-row margins are supplied through GetMarginsForItem, and zoom arrives
    /// through SetScale.
    /// </summary>
    public class RKDAdapter : RecyclerView.Adapter, IItemMarginAdapter, IScalableAdapter
    {
        /// <summary>
        /// Held weakly so the adapter does not keep the view model alive; every read goes through
        /// TryGetViewModel, and members that need it return empty or false results once it is gone,
        /// except GetAbsolutePosition, which throws.
        /// </summary>
        private WeakReference<ViewModel> dataSourceWeakRef;

        private string LogTag { get { return "RKDAdapter"; } }

        /// <summary>
        /// Lazily cached count of header rows before the first field; the header list is fixed, so
        /// it is computed once (2) and reused.
        /// </summary>
        private int? itemsBeforeFieldsCount;

        /// <summary>
        /// Current zoom factor, 1 by default; it multiplies margins and is pushed into scalable
        /// holders on bind.
        /// </summary>
        private float generalScale = 1;

        public RKDAdapter()
        {
        }
        
        /// <summary>
        /// Both parts are recomputed on every call. Example: 2 headers, a text field and an
        /// editable two-person list (1 + 2 + 1 add row = 4 field rows) plus 3 pages gives 2 + 4 + 3
        /// = 9.
        /// </summary>
        public override int ItemCount => GetItemsBeforePages().Count() + GetDocumentPagesCount();

        public override int GetItemViewType(int position)
        {
            // Materialises the full header-and-field sequence on each call, so the cost grows with
            // the number of field rows; every position past that sequence is a page.
            var itemsBeforcePages = GetItemsBeforePages().ToArray();
            if (position < itemsBeforcePages.Length)
            {
                var itemViewType = itemsBeforcePages[position];
                return (int)itemViewType;
            }
            else
            {
                return (int)ItemViewType.Page;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = parent.Context;
            // The int view type is the ItemViewType value returned by GetItemViewType, so the cast
            // round-trips.
            var parsedViewType = (ItemViewType)viewType;
            switch (parsedViewType)
            {
                case ItemViewType.StepTitle:
                    // The step title is static text fixed at creation; OnBindViewHolder binds
                    // nothing to it.
                    var stepTitleView = new ScalableStepView(context);
                    stepTitleView.SetText("Шаг 3.\nВыберите категорию и заполните регистрационную карточку документа (РКД):");
                    return new ScalableViewHolder<ScalableStepView>(stepTitleView);

                case ItemViewType.Category:
                    return CreateCategoryViewHolder(context);
                case ItemViewType.Text:
                    return CreateTextViewHolder(context);
                case ItemViewType.Person:
                    return CreatePersonViewHolder(context);
                case ItemViewType.PersonFromList:
                    return CreatePersonFromListViewHolder(context);
                case ItemViewType.AddPerson:
                    return CreateAddPersonViewHolder(context);
                case ItemViewType.Date:
                    return CreateDateViewHolder(context);
                case ItemViewType.Select:
                    return CreateSelectViewHolder(context);
                case ItemViewType.CheckBox:
                    return CreateCheckBoxViewHolder(context);
                case ItemViewType.ListOfDocument:
                    return CreateListOfDocumentViewHolder(context);
                case ItemViewType.ListOfDocumentTag:
                    return CreateListOfDocumentTagViewHolder(context);
                case ItemViewType.Page:
                    return CreatePageViewHolder(context);
                default:
                    // Reached only for a value outside the enum, which GetItemViewType never
                    // returns.
                    throw new NotSupportedException();
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The row type is recomputed from the model for this position.
            var viewType = (ItemViewType)GetItemViewType(position);
            switch (viewType)
            {
                case ItemViewType.StepTitle:
                    // Nothing to bind here, and this return also comes before the scale step at
                    // the end of the method.
                    return;

                default:
                    // continue
                    break;
            }

            // Without a live view model the holder is left exactly as it was, including its scale.
            if (!TryGetViewModel(out var viewModel))
            {
                return;
            }

            if (viewType == ItemViewType.Page)
            {
                // The page index is the offset past all header and field rows; e.g. with 6 such
                // rows, position 8 is page 2.
                var pageIndex = position - GetItemsBeforePages().Count();
                SetDataToPageViewHolder(holder, pageIndex, viewModel);
            }
            else if (viewType == ItemViewType.Category)
            {
                SetDataToCategoryViewHolder(holder, viewModel);
            }
            else if (TryGetFieldPosition(viewModel, position, out var fieldPosition, out var innerIndex))
            {
                // Field holders remember their field index so the edit and preview handlers wired
                // in the Create methods can report which field was touched.
                if (holder is BaseViewHolder baseVH)
                {
                    baseVH.FieldPosition = fieldPosition;
                }

                switch (viewType)
                {
                    case ItemViewType.Text:
                        SetDataToTextViewHolder(holder, fieldPosition, viewModel);
                        break;

                    case ItemViewType.Person:
                        SetDataToPersonViewHolder(holder, fieldPosition, viewModel);
                        break;

                    case ItemViewType.PersonFromList:
                        // innerIndex is non-null here because TryGetFieldPosition sets it for
                        // every row inside a person list that has values, which is exactly what a
                        // PersonFromList row is.
                        SetDataToPersonFromListViewHolder(holder, fieldPosition, innerIndex.Value, viewModel);
                        break;

                    case ItemViewType.AddPerson:
                        SetDataToAddPersonViewHolder(holder, fieldPosition, viewModel);
                        break;

                    case ItemViewType.Date:
                        SetDataToDateViewHolder(holder, fieldPosition, viewModel);
                        break;

                    case ItemViewType.Select:
                        SetDataToSelectViewHolder(holder, fieldPosition, viewModel);
                        break;

                    case ItemViewType.CheckBox:
                        SetDataToCheckBoxViewHolder(holder, fieldPosition, viewModel);
                        break;

                    case ItemViewType.ListOfDocument:
                        SetDataToListOfDocumentViewHolder(holder, fieldPosition, viewModel);
                        break;

                    case ItemViewType.ListOfDocumentTag:
                        SetDataToListOfDocumentTagViewHolder(holder, fieldPosition, viewModel);
                        break;
                }
            }

            // Applied after the data so each bound scalable row picks up the current zoom;
            // SetScale on the adapter rebinds all rows to reach this point.
            if (holder is IScalableViewHolder scalableViewHolder)
            {
                scalableViewHolder.SetScale(generalScale);
                scalableViewHolder.SetViewScaleRequired(true);
            }
        }

        /// <summary>
        /// Only a weak reference is stored, so the caller must keep the view model alive for the
        /// adapter to keep showing data. No change notification is raised here.
        /// </summary>
        public void SetViewModel(ViewModel viewModel)
        {
            if (viewModel == null)
            {
                dataSourceWeakRef = null;
            }

            dataSourceWeakRef = new WeakReference<ViewModel>(viewModel);
        }

        /// <summary>
        /// Refreshes one row. innerIndex selects a person within a person list; null targets the
        /// field's first row, as GetAbsolutePosition adds nothing for it.
        /// </summary>
        public void NotifyFieldChanged(int fieldPosition, int? innerIndex = null)
        {
            var absPosition = GetAbsolutePosition(fieldPosition, innerIndex);
            NotifyItemChanged(absPosition);
        }
        
        /// <summary>
        /// Найти позицию первого элемента в адаптере, у которого не прошла валидация
        /// </summary>
        /// <param name="position"> Позиция элеиента в адаптере</param>
        public bool TryGetFirstPositionWithError(out int position)
        {
            if (!TryGetViewModel(out var viewModel))
            {
                // Нет viewModel - нет позиции
                position = -1;
                return false;
            }

            // Сначала проверяем категорию
            if (viewModel.TryGetCategoryError(out _))
            {
                // Index of Category within the fixed header list, which is also its adapter
                // position (1).
                position = GetItemsBeforeFields().ToList().IndexOf(ItemViewType.Category);
                return true;
            }
            
            // Потом по секциям
            var fields = viewModel
                .Sections
                .SelectMany(x => x.Fields)
                .ToList();

            // i is the field index in the same flat section order that GetAbsolutePosition
            // expects, so the first failing field in display order wins.
            for (var i = 0; i < fields.Count; i++)
            {
                var field = fields[i];
                if (!viewModel.TryGetFieldError(field, out var errorText, out var innerInexValues))
                {
                    continue;
                }

                // Targets the first key in the field's per-row error map, so a person list scrolls
                // to an erroring person; when the map has no keys FirstOrDefault returns the key
                // type's default.
                position = GetAbsolutePosition(i, innerInexValues.Keys.FirstOrDefault());
                return true;
            }

            position = -1;
            return false;
        }

        public bool TryGetFieldRect(RecyclerView recyclerView, int fieldPosition, int? innerIndex, out Rect rect)
        {
            // Converts a field rect given relative to its item view into recycler coordinates by
            // offsetting it with the item view's bounds. Example: item at (0, 300) and field at
            // (16, 40) sized 200x48 gives (16, 340, 216, 388).
            Rect getRect(Rect parentRect, Rect fieldRect)
            {
                var left = parentRect.Left + fieldRect.Left;
                var top = parentRect.Top + fieldRect.Top;
                return new Rect()
                {
                    Left = left,
                    Top = top,
                    Right = left + fieldRect.Width(),
                    Bottom = top + fieldRect.Height(),
                };
            }
            
            // Field and inner index become an adapter position first, so GetAbsolutePosition's
            // rule for a null inner index applies here too.
            var absPosition = GetAbsolutePosition(fieldPosition, innerIndex);
            // FindViewHolderForAdapterPosition returns null for a row that is not currently laid
            // out, so off-screen fields fall through to the false result.
            var viewHolder = recyclerView.FindViewHolderForAdapterPosition(absPosition) ;
            
            // Ищем для TextViewHolder
            if (viewHolder is TextViewHolder textViewHolder)
            {
                var fieldRect = textViewHolder.GetFieldRect();
                var parentRect = ViewUtil.GetRelativeBounds(textViewHolder.ItemView, recyclerView);
                rect = getRect(parentRect, fieldRect);
                return true;
            }

            // Или для PersonViewHolder
            if (viewHolder is PersonViewHolder personViewHolder)
            {
                var fieldRect = personViewHolder.GetFieldRect();
                var parentRect = ViewUtil.GetRelativeBounds(personViewHolder.ItemView, recyclerView);
                rect = getRect(parentRect, fieldRect);
                return true;
            }

            // Any other row type, or a row that is not on screen, gives no rect.
            rect = null;
            return false;
        }

        /// <summary>
        /// Inverse of TryGetFieldPosition: counts the rows taken by all fields before
        /// fieldPosition, then adds innerIndex. Example: fields Text, an editable list with two
        /// persons and Date occupy rows 2, 3-4 plus add row 5, and 6; so (2, null) is 2 + 1 + 3 = 6
        /// and (1, 1) is 2 + 1 + 1 = 4. Throws when the view model is gone.
        /// </summary>
        public int GetAbsolutePosition(int fieldPosition, int? innerIndex)
        {
            var itemsBeforeCardCount = GetItemsBeforeFieldsCount();
            if (TryGetViewModel(out var viewModel))
            {
                var innerItemsCount = 0;
                for (var i = 0; i < fieldPosition; i++)
                {
                    // Each preceding field is looked up by its flat index; GetSectionByPosition
                    // throws if fieldPosition exceeds the total field count.
                    var section = GetSectionByPosition(viewModel, i);
                    var field = section.Item2;
                    if (field is ListOfPersonField listOfPersonField)
                    {
                        if (listOfPersonField.HasValue)
                        {
                            innerItemsCount += listOfPersonField.Value.Count;
                            if (listOfPersonField.Editable)
                            {
                                // Место под кнопку добавления сотрудника
                                innerItemsCount += 1;
                            }
                        }
                        else
                        {
                            // Для поля с флагом "может быть пустым" все равно резервирутеся одна позиция в списке
                            innerItemsCount += 1;
                        }
                    }
                    else
                    {
                        // Every other field counts as a single row.
                        innerItemsCount += 1;
                    }
                }

                if (innerIndex != null)
                {
                    // The inner index is added as is, so for an editable list an index equal to
                    // Count reaches its add row.
                    innerItemsCount += (int)innerIndex;
                }

                return itemsBeforeCardCount + innerItemsCount;
            }

            throw new Exception("Не удалось вычислить absolutePosition");
        }

        /// <summary>
        /// Fixed header rows ahead of the fields; their order defines adapter positions 0 and 1,
        /// and Category's position is looked up from this list.
        /// </summary>
        private IEnumerable<ItemViewType> GetItemsBeforeFields()
        {
            yield return ItemViewType.StepTitle;
            yield return ItemViewType.Category;
        }

        private int GetItemsBeforeFieldsCount()
        {
            if (!itemsBeforeFieldsCount.HasValue)
            {
                itemsBeforeFieldsCount = GetItemsBeforeFields().Count();
            }

            return itemsBeforeFieldsCount.Value;
        }

        /// <summary>
        /// Produces row types per field in section order. This must stay in step with the counting
        /// in GetAbsolutePosition and TryGetFieldPosition, since all three define the same layout.
        /// Yields nothing without a live view model.
        /// </summary>
        private IEnumerable<ItemViewType> GetFieldItems()
        {
            if (TryGetViewModel(out var viewModel))
            {
                foreach (var section in viewModel.Sections)
                {
                    foreach (var field in section.Fields)
                    {
                        if (field is TextField)
                        {
                            yield return ItemViewType.Text;
                        }

                        if (field is PersonField)
                        {
                            yield return ItemViewType.Person;
                        }

                        if (field is ListOfPersonField listField)
                        {
                            // A list with values shows one row per person, then an add row only
                            // when editable; a list without values always gets a single add row,
                            // which also shows its placeholder.
                            if (listField.HasValue)
                            {
                                for (var i = 0; i < listField.Value.Count; i++)
                                {
                                    yield return ItemViewType.PersonFromList;
                                }

                                if (listField.Editable)
                                {
                                    yield return ItemViewType.AddPerson;
                                }
                            }
                            else
                            {
                                yield return ItemViewType.AddPerson;
                            }
                        }

                        if (field is DateField)
                        {
                            yield return ItemViewType.Date;
                        }

                        if (field is SelectField)
                        {
                            yield return ItemViewType.Select;
                        }

                        if (field is CheckBoxField)
                        {
                            yield return ItemViewType.CheckBox;
                        }

                        if (field is ListOfDocumentField)
                        {
                            yield return ItemViewType.ListOfDocument;
                        }

                        if (field is ListOfDocumentTagField)
                        {
                            yield return ItemViewType.ListOfDocumentTag;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deferred sequence: each enumeration walks all sections again.
        /// </summary>
        private IEnumerable<ItemViewType> GetItemsBeforePages()
        {
            return
                GetItemsBeforeFields()
                    .Concat(GetFieldItems());
        }

        /// <summary>
        /// False both when no model was ever set and when the weak target has been collected.
        /// </summary>
        private bool TryGetViewModel(out ViewModel dataSource)
        {
            if (dataSourceWeakRef == null)
            {
                dataSource = null;
                return false;
            }

            return dataSourceWeakRef.TryGetTarget(out dataSource);
        }

        /// <summary>
        /// Maps an adapter position to a field index by walking fields with a running row counter
        /// that starts after the headers. Person rows also set innerIndex; add rows and ordinary
        /// fields leave it null. Example with Text then an editable two-person list: position 4
        /// skips Text (counter 3), then 3 + 2 &gt; 4 gives field 1, inner 1; position 5 hits the
        /// add row, field 1, inner null. Expects a position at or after the first field row; pages
        /// return false.
        /// </summary>
        private bool TryGetFieldPosition(ViewModel viewModel, int adapterPosition, out int fieldPosition, out int? innerIndex)
        {
            innerIndex = null;
            var itemsCountBeforeCard = GetItemsBeforeFieldsCount();
            fieldPosition = 0;
            foreach (var section in viewModel.Sections)
            {
                foreach (var field in section.Fields)
                {
                    if (field is ListOfPersonField listField)
                    {
                        if (listField.HasValue)
                        {
                            // Если в поле кол-во индексов больше, чем позиция адаптера - возвращаем индекс от начала итератора
                            if (itemsCountBeforeCard + listField.Value.Count > adapterPosition)
                            {
                                // Вычисляем innerIndex относительно начала итератора
                                innerIndex = adapterPosition - itemsCountBeforeCard;
                                return true;
                            }
                            
                            // Skip this list's person rows before testing for its add row.
                            itemsCountBeforeCard += listField.Value.Count;

                            if (listField.Editable)
                            {
                                // Место под кнопку добавления
                                if (itemsCountBeforeCard == adapterPosition)
                                {
                                    return true;
                                }

                                itemsCountBeforeCard += 1;
                            }
                        }
                        else
                        {
                            // Для поля с флагом "может быть пустым" все равно резервируется одна позиция в списке
                            if (itemsCountBeforeCard == adapterPosition)
                            {
                                return true;
                            }

                            itemsCountBeforeCard += 1;
                        }
                    }
                    else
                    {
                        if (itemsCountBeforeCard == adapterPosition)
                        {
                            return true;
                        }

                        itemsCountBeforeCard += 1;
                    }

                    // Advanced only after a field's rows are passed, so it always names the field
                    // being tested.
                    fieldPosition++;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Margins around each row, in unscaled pixels. Headers use fixed values. Field rows get
        /// horizontal insets, a top gap only on the first row of a section's first field, and a
        /// bottom gap only on the final row of the last section, so rows of one section touch and
        /// read as one card. Page rows match no case and keep zero margins.
        /// </summary>
        public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
        {
            var context = global::Android.App.Application.Context;
            var position = viewHolder.AbsoluteAdapterPosition;
            var itemViewType = (ItemViewType)GetItemViewType(position);
            var margins = new Rect();
            
            switch (itemViewType)
            {
                case ItemViewType.StepTitle:
                    margins.Left = margins.Right = context.Resources.GetDimensionInt(Resource.Dimension.forum_toolbar_padding);
                    margins.Top = margins.Bottom = ViewUtil.DpToPxInt(8f);
                    break;
                
                case ItemViewType.Category:
                    margins.Left = margins.Right = UIDimensions.Section.MarginHorizontal;
                    margins.Top = UIDimensions.Section.Gap;
                    // The gap below the category is dropped only when it is the last row, i.e.
                    // there are no fields and no pages.
                    if (position < ItemCount - 1)
                    {
                        margins.Bottom = UIDimensions.Section.Gap;
                    }

                    break;

                case ItemViewType.Text:
                case ItemViewType.Person:
                case ItemViewType.PersonFromList:
                case ItemViewType.AddPerson:
                case ItemViewType.Date:
                case ItemViewType.Select:
                case ItemViewType.CheckBox:
                case ItemViewType.ListOfDocument:
                case ItemViewType.ListOfDocumentTag:
                    if (TryGetViewModel(out var viewModel)
                        && TryGetFieldPosition(viewModel, position, out var fieldPosition, out var innerIndex))
                    {
                        var sections = viewModel.Sections;
                        var (section, field) = GetSectionByPosition(sections, fieldPosition);

                        margins.Left = margins.Right = UIDimensions.Section.MarginHorizontal;
                        if (IsFirstField(section, field))
                        {
                            // Top gap only on the first row of the section's first field: inner
                            // index 0 for a list's first person, or a single-row field; a valued
                            // list's add row (inner null) has persons above it.
                            if (innerIndex == 0 || (innerIndex == null && !(field is ListOfPersonField firstListField && firstListField.HasValue)))
                            {
                                margins.Top = UIDimensions.Section.Gap;
                            }
                        }

                        // Bottom gap only for the last field of the last section; other sections
                        // are separated by the top gap of the next section's first field.
                        if (section == sections.Last()
                            && IsLastField(section, field))
                        {
                            var needAddBottomMargin = true;
                            if (innerIndex != null)
                            {
                                // An editable person list is closed by its trailing add row. One
                                // that is not editable has none, so only its last person row
                                // closes the section.
                                if (field is ListOfPersonField listField
                                    && listField.HasValue)
                                {
                                    // Если это поле person list, фолс, то тут несколько элементов в билдере. Нижний отступ добавляем только последнему
                                    if (listField.Editable || innerIndex < listField.Value.Count - 1)
                                    {
                                        needAddBottomMargin = false;
                                    }
                                }
                            }

                            if (needAddBottomMargin)
                            {
                                margins.Bottom = UIDimensions.Section.Gap;
                            }
                        }
                    }

                    break;
            }

            // Scale is applied once, after all cases, rounding up; e.g. a 16 px gap at scale 0.9
            // becomes ceil(14.4) = 15.
            margins.Left = (int)Math.Ceiling(margins.Left * generalScale);
            margins.Top = (int)Math.Ceiling(margins.Top * generalScale);
            margins.Right = (int)Math.Ceiling(margins.Right * generalScale);
            margins.Bottom = (int)Math.Ceiling(margins.Bottom * generalScale);

            return margins;
        }

        #region IScalableAdapter

        /// <summary>
        /// Reports true unconditionally; SupportsScaling below does the same for every position.
        /// </summary>
        public bool HandleScale { get { return true; } }

        /// <summary>
        /// Stores the factor and rebinds every row, because holder scale and margins read
        /// generalScale only when they are recomputed.
        /// </summary>
        public void SetScale(float scale)
        {
            generalScale = scale;
            NotifyDataSetChanged();
        }

        public bool SupportsScaling(int position)
        {
            return true;
        }
        
        /// <summary>
        /// Has no work to do; SetScale has already rebound the rows.
        /// </summary>
        public void ScaleEnded()
        {
        }
        
        #endregion
        
        #region Helpers
        
        /// <summary>
        /// Radius arrays for UIFactory.CreateRoundedBg: the radius in the first two entries and
        /// zero in the last two; GetBottomCorners is the reverse and GetAllCorners fills all four.
        /// </summary>
        private static float[] GetTopCorners()
        {
            return new float[] { UIDimensions.Section.CornerRadius, UIDimensions.Section.CornerRadius, 0, 0 };
        }

        private static float[] GetBottomCorners()
        {
            return new float[] { 0, 0, UIDimensions.Section.CornerRadius, UIDimensions.Section.CornerRadius };
        }

        private static float[] GetAllCorners()
        {
            return new float[] { UIDimensions.Section.CornerRadius, UIDimensions.Section.CornerRadius, UIDimensions.Section.CornerRadius, UIDimensions.Section.CornerRadius };
        }

        /// <summary>
        /// IndexOf searches the section's own list, so field must come from that section; a field
        /// not in it gives -1 and is not first.
        /// </summary>
        private static bool IsFirstField(CardSection section, Field field)
        {
            return section.Fields.IndexOf(field) == 0;
        }

        private static bool IsLastField(CardSection section, Field field)
        {
            return section.Fields.IndexOf(field) == section.Fields.Count - 1;
        }

        /// <summary>
        /// Converts a flat field index across all sections into its section and field by walking
        /// cumulative ranges. Example: sections of 3 and 2 fields cover 0-2 and 3-4, so 4 is the
        /// second section's field 1. An empty section has an empty range and is skipped; an index
        /// past the end throws.
        /// </summary>
        private static (CardSection section, Field field) GetSectionByPosition(List<CardSection> sections, int position)
        {
            var index = 0;
            foreach (var section in sections)
            {
                var rightBound = index + section.Fields.Count - 1;
                if (position >= index && position <= rightBound)
                {
                    var innerIndex = position - index;
                    return (section, section.Fields[innerIndex]);
                }
                
                index = rightBound + 1;
            }

            throw new Exception("Not found");
        }

        /// <summary>
        /// Where a row sits in its section's card: Single rounds all corners and pads both ends,
        /// First and Last one end each, Default neither.
        /// </summary>
        private enum ItemPositionInSection
        {
            Default,
            Single,
            First,
            Last
        }

        /// <summary>
        /// Row kinds; the int value is the RecyclerView view type, so holders are only reused
        /// between rows of the same kind.
        /// </summary>
        private enum ItemViewType
        {
            StepTitle,
            Category,
            Text,
            Person,
            PersonFromList,
            AddPerson,
            Date,
            Select,
            CheckBox,
            ListOfDocument,
            ListOfDocumentTag,
            Page
        }
        
        #endregion

        #region Set data
        
        /// <summary>
        /// The category row belongs to no section, so its fully rounded background and full
        /// vertical padding are set once here, not on bind.
        /// </summary>
        private SelectViewHolder CreateCategoryViewHolder(Context context)
        {
            var viewHolder = new SelectViewHolder(context);
            viewHolder.ItemView.Background = UIFactory.CreateRoundedBg(new Color(236, 240, 243), GetAllCorners());
            viewHolder.SetContentPaddingVertical(UIDimensions.Section.PaddingVertical, UIDimensions.Section.PaddingVertical);
            // There is a single category row, so its edit event carries no holder.
            viewHolder.SelectionField.Edit += (_, _) => EditCategory?.Invoke(this, EventArgs.Empty);
            return viewHolder;
        }

        private TextViewHolder CreateTextViewHolder(Context context)
        {
            var vh = new TextViewHolder(context);
            // Handlers capture the holder, not a position: FieldPosition is read when the event
            // fires, so it reflects the holder's latest bind even after reuse.
            vh.TextField.Edit += (_, _) =>
            {
                EditTextField?.Invoke(this, vh);
            };
            vh.TextField.ShowPreview += (_, _) =>
            {
                // A plain field has no inner row, so the preview index is null.
                ShowPreview?.Invoke(this, (vh.FieldPosition, null));
            };
            return vh;
        }

        private PersonViewHolder CreatePersonViewHolder(Context context)
        {
            var vh = new PersonViewHolder(context);
            vh.PersonField.Edit += (_, _) =>
            {
                EditPersonField?.Invoke(this, vh);
            };
            vh.PersonField.ShowPreview += (_, _) =>
            {
                ShowPreview?.Invoke(this, (vh.FieldPosition, null));
            };
            return vh;
        }
        
        private PersonViewHolder CreatePersonFromListViewHolder(Context context)
        {
            var vh = new PersonViewHolder(context);
            vh.PersonField.Edit += (_, _) =>
            {
                EditPersonFromList(this, vh);
            };
            vh.PersonField.ShowPreview += (_, _) =>
            {
                // Preview for a list person carries its inner index, set on the holder by
                // SetDataToPersonFromListViewHolder.
                ShowPreview?.Invoke(this, (vh.FieldPosition, vh.InnerIndex));
            };
            // The holder is passed so subscribers can read FieldPosition and InnerIndex of the
            // person to remove.
            vh.Remove += (_, _) =>
            {
                RemovePersonFromList?.Invoke(this, vh);
            };
            return vh;
        }

        private AddPersonViewHolder CreateAddPersonViewHolder(Context context)
        {
            var vh = new AddPersonViewHolder(context);
            vh.AddPersonView.AddPerson += (_, _) =>
            {                
                // The add row reports its holder; its FieldPosition names the person list.
                AddPersonToList?.Invoke(this, vh);
            };
            return vh;
        }

        private DateViewHolder CreateDateViewHolder(Context context)
        {
            var vh = new DateViewHolder(context);
            vh.DateField.Edit += (_, _) =>
            {
                EditDateField?.Invoke(this, vh);
            };
            return vh;
        }

        private SelectViewHolder CreateSelectViewHolder(Context context)
        {
            var vh = new SelectViewHolder(context);
            vh.SelectionField.Edit += (_, _) =>
            {
                EditSelectField?.Invoke(this, vh);
            };
            return vh;
        }

        private CheckBoxViewHolder CreateCheckBoxViewHolder(Context context)
        {
            var vh = new CheckBoxViewHolder(context);
            vh.CheckBoxField.CheckedChange += (_, _) =>
            {
                CheckedChange?.Invoke(this, vh);
            };
            return vh;
        }

        private ListOfDocumentViewHolder CreateListOfDocumentViewHolder(Context context)
        {
            var vh = new ListOfDocumentViewHolder(context);
            vh.LinkedDocsField.Edit += (_, _) =>
            {
                // Unlike the other events, the document and tag events pass the holder as sender
                // rather than the adapter.
                EditListOfDocumentField?.Invoke(vh, EventArgs.Empty);
            };
            return vh;
        }

        private ListOfDocumentTagViewHolder CreateListOfDocumentTagViewHolder(Context context)
        {
            var vh = new ListOfDocumentTagViewHolder(context);
            vh.TagsField.Add += (_, _) =>
            {
                AddTagsField?.Invoke(vh, EventArgs.Empty);
            };
            // The removed tag's index is forwarded as the event argument.
            vh.TagsField.Removed += (_, index) =>
            {
                RemovedTagsField?.Invoke(vh, index);
            };
            vh.TagsField.Cleared += (_, _) =>
            {
                ClearedTagsField?.Invoke(vh, EventArgs.Empty);
            };
            return vh;
        }

        /// <summary>
        /// Paints the row with the section colour, with transparent as the fallback value, and
        /// rounds only the corners that face the card's outer edge, so stacked rows of one section
        /// read as one rounded card.
        /// </summary>
        private static void SetColorToViewHolder(BaseViewHolder vh, CardSection section, Field field, int? innerIndex = null)
        {
            var color = section.Color.GetColorFromHtml(Color.Transparent);
            var itemView = vh.ItemView;
            GradientDrawable gradientBg;

            var itemPositionInSection = GetItemPositionInSection(section, field, innerIndex);
            switch (itemPositionInSection)
            {
                case ItemPositionInSection.Single:
                    gradientBg = UIFactory.CreateRoundedBg(color, UIDimensions.Section.CornerRadius);
                    break;

                case ItemPositionInSection.First:
                    gradientBg = UIFactory.CreateRoundedBg(color, GetTopCorners());
                    break;

                case ItemPositionInSection.Last:
                    gradientBg = UIFactory.CreateRoundedBg(color, GetBottomCorners());
                    break;

                default:
                    gradientBg = UIFactory.CreateRoundedBg(color, 0);
                    break;
            }

            itemView.Background = gradientBg;
        }

        /// <summary>
        /// Vertical padding only on the card's outer edges, matching the rounded corners, so inner
        /// rows sit flush against each other.
        /// </summary>
        private static void SetContentPaddingToViewHolder(BaseViewHolder vh, CardSection section, Field field, int? innerIndex = null)
        {
            var itemPositionInSection = GetItemPositionInSection(section, field, innerIndex);
            switch (itemPositionInSection)
            {
                case ItemPositionInSection.Single:
                    vh.SetContentPaddingVertical(UIDimensions.Section.PaddingVertical, UIDimensions.Section.PaddingVertical);
                    break;

                case ItemPositionInSection.First:
                    vh.SetContentPaddingVertical(UIDimensions.Section.PaddingVertical, 0);
                    break;

                case ItemPositionInSection.Last:
                    vh.SetContentPaddingVertical(0, UIDimensions.Section.PaddingVertical);
                    break;

                default:
                    vh.SetContentPaddingVertical(0, 0);
                    break;
            }
        }

        /// <summary>
        /// Single takes precedence, so a one-field section is never First or Last before the list
        /// adjustment; a middle field is Default with no further check.
        /// </summary>
        private static ItemPositionInSection GetItemPositionInSection(CardSection section, Field field, int? innerIndex)
        {
            if (section.IsSingleField)
            {
                return FixItemPositionInSectionForField(field, innerIndex, ItemPositionInSection.Single);
            }

            if (IsFirstField(section, field))
            {
                return FixItemPositionInSectionForField(field, innerIndex, ItemPositionInSection.First);
            }

            if (IsLastField(section, field))
            {
                return FixItemPositionInSectionForField(field, innerIndex, ItemPositionInSection.Last);
            }

            return ItemPositionInSection.Default;
        }

        /// <summary>
        /// Only a person list with values spans several rows, so only it is adjusted. Traces for a
        /// non-editable three-person list: preferred First gives First for row 0 and Default for 1
        /// and 2; preferred Last gives Default for 0 and 1 and Last for 2. For an editable
        /// two-person list with preferred Single, row 0 is First, row 1 Default and the add row
        /// Last.
        /// </summary>
        private static ItemPositionInSection FixItemPositionInSectionForField(Field field, int? innerIndex, ItemPositionInSection preferredPositionInSection)
        {
            if (preferredPositionInSection != ItemPositionInSection.Default)
            {
                if (field is ListOfPersonField listField
                    && listField.HasValue)
                {
                    if (innerIndex != null)
                    {
                        if (listField.Editable || listField.Value.Count > 1)
                        {
                            if (innerIndex == 0)
                            {
                                if (preferredPositionInSection == ItemPositionInSection.Single || preferredPositionInSection == ItemPositionInSection.First)
                                {
                                    return ItemPositionInSection.First;
                                }

                                return ItemPositionInSection.Default;
                            }

                            if (!listField.Editable && innerIndex == listField.Value.Count - 1)
                            {
                                return preferredPositionInSection == ItemPositionInSection.First
                                    ? ItemPositionInSection.Default
                                    : ItemPositionInSection.Last;
                            }

                            return ItemPositionInSection.Default;
                        }
                    }

                    // Reached for the add row (inner index null) or a lone person row in a
                    // non-editable list; under First, the add row sits below its persons, so it is
                    // Default.
                    if (preferredPositionInSection == ItemPositionInSection.First)
                    {
                        return innerIndex == null ? ItemPositionInSection.Default : ItemPositionInSection.First;
                    }

                    return ItemPositionInSection.Last;
                }
            }

            return preferredPositionInSection;
        }

        /// <summary>
        /// Uses the whole-field error overload; a clean result clears any message left from the
        /// holder's previous row.
        /// </summary>
        private static void ShowErrorIfNeeded(ViewModel viewModel, Field field, IValidatableUIField uiField)
        {
            if (viewModel.TryGetFieldError(field, out var errorMsg))
            {
                uiField.ShowError(errorMsg);
            }
            else
            {
                uiField.ClearError();
            }
        }

        private static void SetDataToCategoryViewHolder(RecyclerView.ViewHolder holder, ViewModel viewModel)
        {
            if (holder is SelectViewHolder vh)
            {
                vh.SelectionField.Title = UITexts.CategoryFieldTitle;
                if (viewModel.Category.HasValue)
                {
                    // The model's category name wins; otherwise the enum's description attribute
                    // is shown.
                    vh.SelectionField.SetSelected(viewModel.CategoryName ?? viewModel.Category.DescriptionAttr());
                }
                else
                {
                    vh.SelectionField.ClearSelected();
                }

                if (viewModel.TryGetCategoryError(out var errorMsg))
                {
                    vh.SelectionField.ShowError(errorMsg);
                }
                else
                {
                    vh.SelectionField.ClearError();
                }

                // The picker is locked once the document has been created.
                vh.SelectionField.Enabled = !viewModel.DocCreated;
            }
        }

        private static void SetDataToTextViewHolder(RecyclerView.ViewHolder holder, int position, ViewModel viewModel)
        {
            if (holder is TextViewHolder vh)
            {
                // position is the flat field index from TryGetFieldPosition; the cast holds
                // because GetFieldItems yields a Text row only for a TextField.
                var (section, field) = GetSectionByPosition(viewModel.Sections, position);
                var textField = (TextField)field;

                SetColorToViewHolder(vh, section, field);
                SetContentPaddingToViewHolder(vh, section, field);

                vh.TextField.Title = textField.Title;
                vh.TextField.Text = textField.Value;
                vh.TextField.Auto = textField.IsAuto;
                vh.TextField.Enabled = textField.Editable;

                // Ставим ошибку в последнюю очередь. Чтобы вслучае бинда объекта на повторно, ошибка сверху не вызывалась инпутом
                ShowErrorIfNeeded(viewModel, field, vh.TextField);
            }
        }

        private static void SetDataToPersonViewHolder(RecyclerView.ViewHolder holder, int position, ViewModel viewModel)
        {
            if (holder is PersonViewHolder vh)
            {
                var (section, field) = GetSectionByPosition(viewModel.Sections, position);

                SetColorToViewHolder(vh, section, field);
                SetContentPaddingToViewHolder(vh, section, field);

                var personField = (PersonField)field;
                vh.PersonField.Title = personField.Title;
                // A missing value leaves the user and suggested name null.
                vh.PersonField.User = personField.Value?.User;
                vh.PersonField.SetSuggestedName(personField.Value?.SuggestedName);
                vh.PersonField.Auto = personField.IsAuto;
                vh.SetEditable(personField.Editable);

                // Ставим ошибку в последнюю очередь. Чтобы вслучае бинда объекта на повторно, ошибка сверху не вызывалась инпутом
                ShowErrorIfNeeded(viewModel, field, vh.PersonField);
            }
        }

        private static void SetDataToPersonFromListViewHolder(RecyclerView.ViewHolder holder, int fieldPosition, int innerIndex, ViewModel viewModel)
        {
            if (holder is PersonViewHolder vh)
            {
                var (section, field) = GetSectionByPosition(viewModel.Sections, fieldPosition);

                // innerIndex is passed so all rows of the list share one card shape; see
                // FixItemPositionInSectionForField.
                SetColorToViewHolder(vh, section, field, innerIndex);
                SetContentPaddingToViewHolder(vh, section, field, innerIndex);

                var listField = (ListOfPersonField)field;
                // innerIndex came from TryGetFieldPosition against the same model, so it lies
                // within Value's count.
                var personValue = listField.Value[innerIndex];
                vh.InnerIndex = innerIndex;
                vh.PersonField.Title = listField.Title;
                vh.PersonField.User = personValue.User;
                vh.PersonField.SetSuggestedName(personValue.SuggestedName);
                vh.PersonField.Auto = listField.IsAuto(innerIndex);
                vh.SetDeletable(listField.Editable);
                // Deletion is allowed only for editable lists, but the delete button starts hidden
                // on every bind, whatever the reused holder showed before.
                vh.HideDeleteButton();
                vh.SetEditable(listField.Editable);

                // Ставим ошибку в последнюю очередь. Чтобы вслучае бинда объекта на повторно, ошибка сверху не вызывалась инпутом
                if (viewModel.TryGetFieldError(field, out var _, out var innerIndexValues)
                    && innerIndexValues.ContainsKey(innerIndex))
                {
                    // Per-row errors are keyed by inner index, so only the persons that failed
                    // show a message; the whole-field text is not used here.
                    vh.PersonField.ShowError(innerIndexValues[innerIndex]);
                }
                else
                {
                    vh.PersonField.ClearError();
                }
            }
        }

        private static void SetDataToAddPersonViewHolder(RecyclerView.ViewHolder holder, int position, ViewModel viewModel)
        {
            if (holder is AddPersonViewHolder vh)
            {
                var (section, field) = GetSectionByPosition(viewModel.Sections, position);

                SetColorToViewHolder(vh, section, field);
                SetContentPaddingToViewHolder(vh, section, field);

                var listField = (ListOfPersonField)field;
                vh.AddPersonView.SetTitle(listField.Title);
                vh.AddPersonView.SetAddTitle(listField.AddTitle);
                // The placeholder shows only while the list has no value, when this add row stands
                // in for the empty list.
                vh.AddPersonView.SetCanShowPlaceholder(!listField.HasValue);
                vh.AddPersonView.Enabled = listField.Editable;

                // Ставим ошибку в последнюю очередь. Чтобы вслучае бинда объекта на повторно, ошибка сверху не вызывалась инпутом
                if (viewModel.TryGetFieldError(field, out var errorMsg, out _))
                {
                    // The add row shows the field-level message, not the per-person ones.
                    vh.AddPersonView.ShowError(errorMsg);
                }
                else
                {
                    vh.AddPersonView.ClearError();
                }
            }
        }

        private static void SetDataToDateViewHolder(RecyclerView.ViewHolder holder, int position, ViewModel viewModel)
        {
            if (holder is DateViewHolder vh)
            {
                var (section, field) = GetSectionByPosition(viewModel.Sections, position);

                SetColorToViewHolder(vh, section, field);
                SetContentPaddingToViewHolder(vh, section, field);

                var dateField = (DateField)field;
                vh.DateField.Title = dateField.Title;
                vh.DateField.Date = dateField.Value;
                vh.DateField.Enabled = dateField.Editable;

                // Ставим ошибку в последнюю очередь. Чтобы вслучае бинда объекта на повторно, ошибка сверху не вызывалась инпутом
                ShowErrorIfNeeded(viewModel, field, vh.DateField);
            }
        }

        private static void SetDataToSelectViewHolder(RecyclerView.ViewHolder holder, int position, ViewModel viewModel)
        {
            if (holder is SelectViewHolder vh)
            {
                var (section, field) = GetSectionByPosition(viewModel.Sections, position);
                var selectField = (SelectField)field;

                SetColorToViewHolder(vh, section, field);
                SetContentPaddingToViewHolder(vh, section, field);

                vh.SelectionField.Title = field.Title;
                if (selectField.HasValue)
                {
                    // First throws when no reference entry has the stored ServerId, so Value must
                    // be one of Reference's ids.
                    var reference = selectField.Reference.First(x => x.ServerId == selectField.Value);
                    vh.SelectionField.SetSelected(selectedName: reference.Name);
                }
                else
                {
                    vh.SelectionField.ClearSelected();
                }

                vh.SelectionField.Enabled = field.Editable;

                // Ставим ошибку в последнюю очередь. Чтобы вслучае бинда объекта на повторно, ошибка сверху не вызывалась инпутом
                ShowErrorIfNeeded(viewModel, field, vh.SelectionField);
            }
        }

        private static void SetDataToCheckBoxViewHolder(RecyclerView.ViewHolder holder, int position, ViewModel viewModel)
        {
            if (holder is CheckBoxViewHolder vh)
            {
                var (section, field) = GetSectionByPosition(viewModel.Sections, position);
                var selectField = (CheckBoxField)field;

                SetColorToViewHolder(vh, section, field);
                SetContentPaddingToViewHolder(vh, section, field);

                vh.CheckBoxField.Title = field.Title;
                // A null value shows as unchecked.
                vh.CheckBoxField.Checked = selectField.Value ?? default;
                vh.CheckBoxField.Enabled = field.Editable;

                // Ставим ошибку в последнюю очередь. Чтобы вслучае бинда объекта на повторно, ошибка сверху не вызывалась инпутом
                ShowErrorIfNeeded(viewModel, field, vh.CheckBoxField);
            }
        }

        private static void SetDataToListOfDocumentViewHolder(RecyclerView.ViewHolder holder, int position, ViewModel viewModel)
        {
            if (holder is ListOfDocumentViewHolder vh)
            {
                var (section, field) = GetSectionByPosition(viewModel.Sections, position);
                var listField = (ListOfDocumentField)field;

                SetColorToViewHolder(vh, section, field);
                SetContentPaddingToViewHolder(vh, section, field);

                vh.LinkedDocsField.Title = listField.Title;
                vh.LinkedDocsField.SetData(listField.Value);
                vh.LinkedDocsField.Enabled = listField.Editable;

                // Ставим ошибку в последнюю очередь. Чтобы вслучае бинда объекта на повторно, ошибка сверху не вызывалась инпутом
                ShowErrorIfNeeded(viewModel, field, vh.LinkedDocsField);
            }
        }

        private static void SetDataToListOfDocumentTagViewHolder(RecyclerView.ViewHolder holder, int position, ViewModel viewModel)
        {
            if (holder is ListOfDocumentTagViewHolder vh)
            {
                var (section, field) = GetSectionByPosition(viewModel.Sections, position);
                var tagField = (ListOfDocumentTagField)field;

                SetColorToViewHolder(vh, section, field);
                SetContentPaddingToViewHolder(vh, section, field);

                vh.TagsField.Title = tagField.Title;
                vh.TagsField.SetTags(tagField.Value);
                vh.TagsField.Enabled = tagField.Editable;

                // Ставим ошибку в последнюю очередь. Чтобы вслучае бинда объекта на повторно, ошибка сверху не вызывалась инпутом
                ShowErrorIfNeeded(viewModel, field, vh.TagsField);
            }
        }

        #endregion
        
        #region Interfaces

        /// <summary>
        /// Получить область и поле в ней по позиции в плоской структуре
        /// </summary>
        /// <param name="position">Позиция в плоской структуре, при которой область, поле и что-то ещё имеют одинаковый ранг с точки зрения <see cref="RecyclerView.Adapter.GetItemViewType(int)"/></param>
        public (CardSection section, Field field) GetSectionByPosition(ViewModel viewModel, int position)
        {
            // Same walk as the private overload, for callers holding only the view model; position
            // is a field index, not an adapter position.
            return GetSectionByPosition(viewModel.Sections, position);
        }

        public event EventHandler EditCategory;
        public event EventHandler<DateViewHolder> EditDateField;
        public event EventHandler<SelectViewHolder> EditSelectField;
        public event EventHandler<TextViewHolder> EditTextField;
        public event EventHandler<PersonViewHolder> EditPersonField;
        public event EventHandler<PersonViewHolder> EditPersonFromList;
        public event EventHandler<PersonViewHolder> RemovePersonFromList;
        public event EventHandler<AddPersonViewHolder> AddPersonToList;
        /// <summary>
        /// Carries the field index and, for a list person, its inner index; plain fields send null.
        /// </summary>
        public event EventHandler<(int pos, int? index)> ShowPreview;
        public event EventHandler EditListOfDocumentField;
        public event EventHandler AddTagsField;
        public event EventHandler<int> RemovedTagsField;
        public event EventHandler ClearedTagsField;
        public event EventHandler<CheckBoxViewHolder> CheckedChange;

        #endregion

        #region DocumentPage

        /// <summary>
        /// Page indexes are shifted past all header and field rows; e.g. with 6 such rows page 0 is
        /// position 6.
        /// </summary>
        public void OnPageUpdated(int pageIndex)
        {
            NotifyItemChanged(GetItemsBeforePages().Count() + pageIndex);
        }

        public void OnPageRangeUpdated(int pageIndex, int length)
        {
            // Refreshes length consecutive pages starting at pageIndex in one range notification,
            // with the same shift.
            NotifyItemRangeChanged(GetItemsBeforePages().Count() + pageIndex, length);
        }

        private int GetDocumentPagesCount()
        {
            if (TryGetViewModel(out var viewModel))
            {
                // Pages exist only once a category is chosen; before that the list ends at the
                // field rows.
                if (viewModel.Category != null)
                {
                    return viewModel.GetPagesCount();
                }
            }

            return 0;
        }

        private RecyclerView.ViewHolder CreatePageViewHolder(Context context)
        {
            var itemView = LayoutInflater.From(context).Inflate(Resource.Layout.item_doc_page, null);
            return new DocumentPageViewHolder(itemView);
        }
        
        private void SetDataToPageViewHolder(RecyclerView.ViewHolder holder, int pageIndex, ViewModel viewModel)
        {
            if (holder is DocumentPageViewHolder vh)
            {
                var page = viewModel.GetPage(pageIndex);
                
                // Separators are reset first because holders are reused; only a page with content
                // turns them back on.
                vh.SetTopSeparatorVisibility(false);
                vh.SetBottomSeparatorVisibility(false);
                
                if (page == null)
                {
                    var pageState = viewModel.GetPageLoadState(pageIndex);
                    if (pageState == DocumentPageLoadState.NotLoaded)
                    {
                        // A page that was never requested starts loading from this index; the row
                        // shows the loading state until it is rebound.
                        viewModel.LoadNextPages(pageIndex);
                        vh.SetLoadingMode(pageIndex, false);
                    }
                    else if (pageState == DocumentPageLoadState.Failed)
                    {
                        // Failed loads pass true as the second SetLoadingMode argument; a page
                        // reported as loaded but missing is shown the same way after being logged.
                        vh.SetLoadingMode(pageIndex, true);
                    }
                    else if (pageState == DocumentPageLoadState.Loading)
                    {
                        vh.SetLoadingMode(pageIndex, false);
                    }
                    else if (pageState == DocumentPageLoadState.Loaded)
                    {
                        LogManager.LogError(LogTag, "This shouldn't be happened, but it happened");
                        vh.SetLoadingMode(pageIndex, true);
                    }

                    return;
                }
                
                if (page.IsFailed)
                {
                    vh.SetLoadingMode(pageIndex, true);
                    return;
                }
                
                var image = viewModel.GetPageImage(pageIndex);
                // The page record can exist before its image; the row keeps the loading state
                // until a rebind finds the image.
                if (image == null)
                {
                    vh.SetLoadingMode(pageIndex, false);
                    return;
                }
                
                vh.SetContentMode(page, image, false);
                vh.SetTopSeparatorVisibility(true);
                // The bottom separator appears only under the last page, while every page with
                // content gets the top one.
                var isLastElement = pageIndex == GetDocumentPagesCount() - 1;
                vh.SetBottomSeparatorVisibility(isLastElement);
            }
        }
        
        #endregion
    }
}
