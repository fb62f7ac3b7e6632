/*
 * Renders one linked document as a tappable row: the document number on the left, its registration
 * date beside it, a status icon on the right and an optional bottom separator. Initialize builds
 * the child views once, SetData fills them from a LinkedDocument and keeps that document for the
 * click event, and the HasAccess and OpenedEarlier setters restyle the views they own.
 * MeasureAndLayout is run in two modes: first to measure the children and the row height, then to
 * place the children using those measured sizes.
 */
using System;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
    public class LinkedDocumentView : BaseViewGroup
    {
        #region Поля

        /// <summary>
        /// Поле доступа к Документу
        /// </summary>
        private bool hasAccess = true;

        /// <summary>
        /// Поле отображения номера карточки
        /// </summary>
        private Android.Widget.TextView docNumberTextView;

        /// <summary>
        /// Поле отображения Даты регистрации документа
        /// </summary>
        private Android.Widget.TextView regDateTextView;

        /// <summary>
        /// Поле отображения иконки статуса
        /// </summary>
        private Android.Widget.ImageView iconImageView;

        /// <summary>
        /// Поле разделения строки снизу
        /// </summary>
        private Android.Views.View bottomSeparator;

        /// <summary>
        /// Поле класса связанных документов
        /// </summary>
        private LinkedDocument linkedDocument;

        /// <summary>
        /// Поле открыто ранее
        /// </summary>
        private bool openedEarlier;

        #endregion

        #region Свойства

        /// <summary>
        /// Gets or sets Свойство доступа
        /// </summary>
        public bool HasAccess
        {
            // Starts as true, so a new row is drawn as accessible until told otherwise.
            get => hasAccess;
            set
            {
                hasAccess = value;
                // Dims the texts and swaps the icon right away; the setter touches the child
                // views, so it can only run after Initialize has created them.
                UpdateItems();
            }
        }

        /// <summary>
        /// Gets or sets Свойство открыто ранее
        /// </summary>
        public bool OpenedEarlier
        {
            get => openedEarlier;
            set
            {
                openedEarlier = value;
                // Switches the number colour between blue for a document opened before and the
                // normal label colour.
                UpdateDocNumberTextColor();
            }
        }

        /// <summary>
        /// Gets or sets Свойство видимости изменения разделения строки снизу
        /// </summary>
        public bool BottomSeparatorVisible
        {
            // Reads and writes the separator view directly, so it needs Initialize to have run;
            // its visibility also decides whether MeasureAndLayout adds the separator height.
            get => bottomSeparator.IsVisible();
            set => bottomSeparator.SetVisibility(value);
        }

        /// <summary>
        /// Gets or sets Свойство названия вида связанного документа
        /// </summary>
        public string LinkedDocumentTypeName { get; set; }

        #endregion
        #region Конструкторы

        /// <inheritdoc />
        public LinkedDocumentView(Android.Content.Context context)
            : base(context)
        {
        }

        /// <inheritdoc />
        public LinkedDocumentView(Android.Content.Context context, Android.Util.IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <inheritdoc />
        public LinkedDocumentView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        /// <inheritdoc />
        public LinkedDocumentView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <inheritdoc />
        protected LinkedDocumentView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        #endregion

        #region Методы

        /// <inheritdoc />
        protected override void Initialize()
        {
            base.Initialize();
            SetBackgroundResource(Resource.Drawable.ButtonStandardRippleDrawable);

            // This horizontal inset is both the left edge of the number text and the left edge of
            // the separator.
            InnerOffsetHorizontal = GetDimensionInt(Resource.Dimension.inner_offset_horizontal_secondary);

            docNumberTextView = new Android.Widget.TextView(Context);
            docNumberTextView.SetTextSize(Android.Util.ComplexUnitType.Sp, 16f);
            docNumberTextView.SetSingleLine();
            // One line with an end ellipsis lets MeasureAndLayout narrow an over-long number
            // without wrapping it.
            docNumberTextView.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
            // Applies the starting colour from openedEarlier, which is false unless set earlier.
            UpdateDocNumberTextColor();
            AddView(docNumberTextView);

            regDateTextView = new Android.Widget.TextView(Context);
            regDateTextView.SetTextSize(Android.Util.ComplexUnitType.Sp, 16f);
            regDateTextView.SetTextColor(GetColor(Resource.Color.label_gray));
            AddView(regDateTextView);

            iconImageView = new Android.Widget.ImageView(Context);
            AddView(iconImageView);
            // Runs only after all three views it styles exist, and before the separator is
            // created, which it does not use.
            UpdateItems();

            bottomSeparator = new Android.Views.View(Context);
            bottomSeparator.SetBackgroundResource(Resource.Drawable.bottom_separator);
            AddView(bottomSeparator);

            Click += LinkedDocumentView_Click;
        }

        /// <inheritdoc />
        protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
        {
            // In this sample, topOffset 16, number height 50, innerOffsetVerticalSecondary 12 and
            // a visible 1-pixel separator give a row height of 16+50+12+1 = 79.
            var topOffset = GetDimensionInt(Resource.Dimension.top_offset);
            var innerOffsetVerticalSecondary = GetDimensionInt(Resource.Dimension.inner_offset_vertical_secondary);
            var rightOffset = GetDimensionInt(Resource.Dimension.right_offset);
            var paddingMediumInformation = GetDimensionInt(Resource.Dimension.padding_medium_information);
            var paddingSmallInformation = GetDimensionInt(Resource.Dimension.padding_small_information);
            var iconSize = GetDimensionInt(Resource.Dimension.standard_icon_size);
            var bottomSeparatorHeight = GetDimensionInt(Resource.Dimension.bottom_separator_line_height);

            var width = size.Width;
            var currentY = topOffset;

            // In the layout pass the children are only positioned, using the MeasuredWidth and
            // MeasuredHeight kept from the measure pass.
            if (needLayout)
            {
                var currentX = InnerOffsetHorizontal;
                docNumberTextView.Layout(currentX, currentY);
                currentX += docNumberTextView.MeasuredWidth + paddingMediumInformation;

                regDateTextView.Layout(currentX, currentY);
                // Right-aligns the icon against the rightOffset margin, no matter how wide the
                // texts are.
                iconImageView.Layout(width - rightOffset - iconImageView.MeasuredWidth, currentY);
            }
            else
            {
                // The date and the icon are measured first because the room left for the number
                // depends on their widths.
                regDateTextView.Measure();
                docNumberTextView.Measure();
                iconImageView.Measure(iconSize, iconSize);
                // Example: width 1000, inset 40, rightOffset 40, icon 48, small padding 8 and date
                // 200 leave 1000-40-40-48-8-200 = 664 pixels for the number.
                var maxWidthTextView = width - InnerOffsetHorizontal - rightOffset - iconImageView.MeasuredWidth - paddingSmallInformation - regDateTextView.MeasuredWidth;

                if (docNumberTextView.MeasuredWidth > maxWidthTextView)
                {
                    // The number is measured again only when it is too wide, so a short number
                    // keeps its natural width and a long one is cut with an ellipsis.
                    docNumberTextView.Measure(maxWidthTextView);
                }
            }

            // The row height comes from the number text alone; the date and icon share its top and
            // add no height.
            currentY += docNumberTextView.MeasuredHeight + innerOffsetVerticalSecondary;

            if (bottomSeparator.IsVisible())
            {
                if (needLayout)
                {
                    bottomSeparator.Layout(InnerOffsetHorizontal, currentY);
                }
                else
                {
                    // Spans from the left inset to the right edge of the row.
                    bottomSeparator.Measure(width - InnerOffsetHorizontal, bottomSeparatorHeight);
                }

                currentY += bottomSeparatorHeight;
            }

            // The width is passed through unchanged; only the height is computed.
            return new Android.Util.Size(width, currentY);
        }

        /// <summary>
        /// Установка данных Документа
        /// </summary>
        /// <param name="linkedDocument">Передаваемый Документ</param>
        public void SetData(LinkedDocument linkedDocument)
        {
            // Kept so that a click can return the same document.
            this.linkedDocument = linkedDocument;
            docNumberTextView.Text = linkedDocument.Number;
            // With no registration date the date text is cleared, so a reused row does not show a
            // stale date.
            regDateTextView.Text = linkedDocument.RegDate.HasValue ? $"от {linkedDocument.RegDate:dd.MM.yyyy}" : string.Empty;
        }

        /// <summary>
        /// Обновление элементов
        /// </summary>
        private void UpdateItems()
        {
            // Without access both texts fade to 40% opacity; the icon keeps full opacity.
            docNumberTextView.Alpha = regDateTextView.Alpha = HasAccess ? 1f : 0.4f;
            // A folder icon means access and a lock means none; both are tinted with the same
            // colour.
            var iconId = HasAccess ? Resource.Drawable.ic_folder : Resource.Drawable.ic_lock;
            iconImageView.SetImageDrawable(ViewUtil.GetColoredDrawable(iconId, GetColor(Resource.Color.icon_lock_blue)));
        }

        /// <summary>
        /// Обновление цвета номера документа
        /// </summary>
        private void UpdateDocNumberTextColor()
        {
            var colorResId = OpenedEarlier ? Resource.Color.label_blue : Resource.Color.label;
            docNumberTextView.SetTextColor(GetColor(colorResId));
        }

        /// <summary>
        /// На событие нажатия Представления
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        private void LinkedDocumentView_Click(object sender, EventArgs e)
        {
            // Sends the document last given to SetData; if SetData was never called, subscribers
            // get null.
            Clicked?.Invoke(this, linkedDocument);
        }

        #endregion
        #region События

        /// <summary>
        /// Событие, срабатываемое при клике на Представление, с передачей Документа
        /// </summary>
        public event EventHandler<LinkedDocument> Clicked;

        #endregion
    }
}
