/*
 * Renders one employee search result: the full name in the title, the department in the subtitle,
 * and the search query highlighted in one or both of them. On a press change it fades the subtitle
 * colour. UpdateUI first lets the base class repaint and then cancels any running subtitle
 * animation. It then rebuilds both texts from the abstract Fio and DepartmentName that subclasses
 * supply. When the name contains a space, the title is split over two lines, and the part after
 * the first space gets the regular font.
 */
using Android.Text;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Базовый вью-холдер поиска, который умеет отображать аватар, информацию о пользователе(подразделение и должность) и информацию о выделении.
    /// </summary>
    /// <typeparam name="T">Тип элемента данных адаптера.</typeparam>
    public abstract class BaseSearchProfileViewHolder<T> : BaseSearchViewHolder<T>
    {
        /// <summary>
        /// Subtitle colour while the row is not pressed; the press animation runs between this
        /// colour and selectedSubtitleTextColorId.
        /// </summary>
        protected const int defaultSubtitleTextColorId = Resource.Color.search_subtitle_text;
        protected const int selectedSubtitleTextColorId = Resource.Color.white_semi_transparent;

        /// <inheritdoc/>
        protected BaseSearchProfileViewHolder(View itemView, System.Action<BaseSearchViewHolder<T>> viewClick)
            : base(itemView, viewClick)
        {
            TopSeparator = itemView.FindViewById<View>(Resource.Id.topSeparator);
            MultiSelectImV = itemView.FindViewById<ImageView>(Resource.Id.searchMulti);
            TitleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
            SubtitleTv = itemView.FindViewById<TextView>(Resource.Id.subtitleTv);
            BottomSeparator = itemView.FindViewById<View>(Resource.Id.bottomSeparator);
        }

        /// <summary>
        /// When false, the department is shown as plain text even when the row is not pressed; the
        /// highlighting of the title is not affected.
        /// </summary>
        public bool HighlightSearchQueryInDepartment { get; set; } = true;

        protected TextView SubtitleTv { get; private set; }
        protected Android.Animation.ObjectAnimator SubtitleTextColorAnim { get; private set; }

        /// <summary>
        /// ФИО сотрудника.
        /// </summary>
        protected abstract string Fio { get; }

        /// <summary>
        /// Подразделение сотрудника.
        /// </summary>
        protected abstract string DepartmentName { get; }

        private string DepartmentLabelEmptyString => Context.GetString(Resource.String.search_item_empty_department_string);

        protected override string LabelEmptyString => Context.GetString(Resource.String.search_item_empty_fio_string);

        protected override void UpdateUI(bool animate, bool pressed = false)
        {
            base.UpdateUI(animate, pressed);
            // Stops the previous colour animation so that it cannot keep writing its colour over
            // the one set at the end of this method.
            SubtitleTextColorAnim?.Cancel();

            var fio = Fio;
            var subtitle = DepartmentName;

            if (string.IsNullOrEmpty(fio))
            {
                TitleTv.Text = LabelEmptyString;
            }
            else
            {
                // Only the first space becomes a line break, so "Aa Bb Cc" turns into "Aa\nBb Cc":
                // the first word goes on line one and the rest goes on line two, with the break at
                // index 2.
                var fioSplitIndex = fio.IndexOf(' ');
                if (fioSplitIndex != -1)
                {
                    // Разбиваем ФИО на два поля.
                    fio = ReplaceAt(fio, fioSplitIndex, '\n');
                }

                // While the row is pressed, no query highlighting is applied to the name.
                var name = pressed ? new SpannableString(fio) : GetHighlightedText(fio, Highlighter);

                // The span runs from the inserted line break to the end of the text, so for
                // "Aa\nBb Cc" it covers indices 2 to 8, and everything after the first word is
                // drawn in Font.Regular.
                if (fioSplitIndex != -1)
                {
                    // Применяем шрифт к последнему полю ФИО.
                    name.SetSpan(new CustomTypefaceSpan(Font.Regular), fioSplitIndex, fio.Length, SpanTypes.ExclusiveExclusive);
                }

                TitleTv.TextFormatted = name;
            }

            // A null or empty department shows the placeholder string instead, and it is never
            // highlighted.
            if (string.IsNullOrEmpty(subtitle))
            {
                SubtitleTv.Text = DepartmentLabelEmptyString;
            }
            else if (HighlightSearchQueryInDepartment && !pressed)
            {
                SubtitleTv.TextFormatted = GetHighlightedText(subtitle, Highlighter);
            }
            else
            {
                SubtitleTv.Text = subtitle;
            }

            var newTextColorId = pressed ? selectedSubtitleTextColorId : defaultSubtitleTextColorId;
            if (animate)
            {
                // The animation starts from the other state's colour: a press fades from the
                // default colour to the selected one, and a release fades back.
                var oldTextColorId = !pressed ? selectedSubtitleTextColorId : defaultSubtitleTextColorId;
                StartAnimation(SubtitleTv, "textColor", oldTextColorId, newTextColorId, out var anim);
                SubtitleTextColorAnim = anim;
            }
            else
            {
                SubtitleTv.SetTextColor(GetColor(newTextColorId));
            }
        }

        /// <summary>
        /// Replaces one character through a copied char array, so the string keeps its length; an
        /// index outside the string throws IndexOutOfRangeException, and the caller only passes an
        /// index that is not -1.
        /// </summary>
        private static string ReplaceAt(string input, int index, char newChar)
        {
            if (input == null)
            {
                throw new System.ArgumentNullException("input");
            }

            char[] chars = input.ToCharArray();
            chars[index] = newChar;
            return new string(chars);
        }
    }
}
