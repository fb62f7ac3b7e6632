/*
 * A rounded order-entry card that stacks an optional link to a previous document, a multi-line
 * text field with a clear button, a warning line and a full-width audio panel, top to bottom.
 * MeasureAndLayout runs in two passes over one height calculation: the measure pass sizes the
 * children, and the layout pass places them using the sizes stored earlier. Text edits, audio
 * changes and panel visibility all go through the same update helpers. Those helpers lock the text
 * field while a visible panel holds audio, and show the warning only when audio and text coexist.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid.Modules.OrderControl.Creation {
    public class OrderTextAudioPanel : BaseViewGroup {
        private TextView docTitleView;
        private EditText editText;
        private TextView warningView;
        private ImageButton clearTextButton;

        private AudioPanel audioPanel;
        /// <summary>
        /// While true, changes to the text field still refresh the button and warning but are not
        /// forwarded through TextChanged; only the private SetText overload sets it.
        /// </summary>
        private bool suppressTextChangedEvent;

        public string Text => editText.Text;

        /// <summary>Есть ли в панели аудио</summary>
        private bool HasAudio => audioPanel.IsVisible() && audioPanel.HasAudio;


        public event EventHandler<string> TextChanged;
        public event EventHandler RecordAudio;
        public event EventHandler DeleteAudio;


        public OrderTextAudioPanel(Context context) : base(context) { }

        public OrderTextAudioPanel(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public OrderTextAudioPanel(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public OrderTextAudioPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected OrderTextAudioPanel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void Initialize() {
            base.Initialize();
            Background = ViewUtil.GetRoundedBgDrawable(Resource.Color.order_text_audio_panel_background, DpToPxInt(10));

            // Заголовок для ссылки на предыдущий документ
            docTitleView = new TextView(Context) {
                MovementMethod = LinkMovementMethod.Instance
            };
            docTitleView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            docTitleView.SetTextColor(ViewUtil.GetColor(Resource.Color.order_text_audio_text));
            docTitleView.SetTextSize(ComplexUnitType.Sp, 16f);
            docTitleView.MakeGone();
            AddView(docTitleView);

            editText = new EditText(Context) {
                Hint = "Что нужно сделать?",
                Gravity = GravityFlags.Top,
                Background = null
            };
            editText.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            editText.SetTextColor(GetColor(Resource.Color.order_text_audio_text));
            editText.SetTextSize(ComplexUnitType.Sp, 16f);
            editText.SetHintTextColor(GetColor(Resource.Color.order_text_audio_hint));
            editText.SetPadding(0);
            editText.TextChanged += EditText_TextChanged;
            AddView(editText);

            // Предупреждение
            warningView = new TextView(Context) {
                Text = Context.GetText(Resource.String.order_text_audio_warning)
            };
            warningView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            warningView.SetTextColor(ViewUtil.GetColor(Resource.Color.order_text_audio_warning));
            warningView.SetTextSize(ComplexUnitType.Sp, 15f);
            warningView.MakeGone();
            AddView(warningView);

            clearTextButton = new ImageButton(Context) {
                Background = null
            };
            clearTextButton.SetMinimumWidth(0);
            clearTextButton.SetMinimumHeight(0);
            clearTextButton.SetImageResource(Resource.Drawable.ic_clear_text);
            clearTextButton.SetPadding(DpToPxInt(8));
            clearTextButton.MakeGone();
            clearTextButton.Click += ClearTextButton_Click;
            AddView(clearTextButton);

            audioPanel = new AudioPanel(Context);
            audioPanel.Record += AudioPanel_Record;
            audioPanel.Delete += AudioPanel_Delete;
            AddView(audioPanel);
        }

        /// <summary>
        /// Called with needLayout false to measure and with true to place; the layout pass reads
        /// MeasuredHeight/MeasuredWidth without re-measuring, so a measure pass must come first.
        /// Both passes walk the same y sequence, so the returned height matches the positions.
        /// Example with only the text field visible: minEditTextHeight = 142 - 10 - 10 = 122dp, and
        /// the total is 10 + at least 122 + 10 = at least 142dp.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout) {
            var minHeight = DpToPxInt(142);
            var padding = DpToPxInt(12);
            var padding_top = DpToPxInt(10);
            var padding_audio_below = DpToPxInt(10);
            var padding_warning = DpToPxInt(8);

            int width = size.Width,
                y = padding_top;

            // Width left for content after 12dp side padding; only the audio panel uses the full
            // width.
            int measuredWidth = width - padding * 2;

            if (docTitleView.IsVisible()) {
                if (needLayout) {
                    ViewUtil.Layout(docTitleView, padding, y);
                } else {
                    ViewUtil.Measure(docTitleView, measuredWidth);
                }
                y += docTitleView.MeasuredHeight;
            }

            // Whatever the fixed parts above and below leave of the 142dp minimum goes to the text
            // field, so the card never gets shorter than that.
            int minEditTextHeight = minHeight - y;

            if (audioPanel.IsVisible()) {
                if (!needLayout) {
                    ViewUtil.Measure(audioPanel, width);
                }
                minEditTextHeight -= audioPanel.MeasuredHeight;
            } else {
                // Отступ под текстом, если нет аудио
                minEditTextHeight -= padding_top;
            }

            if (warningView.IsVisible()) {
                if (!needLayout) {
                    ViewUtil.Measure(warningView, measuredWidth);
                }
                minEditTextHeight -= padding_warning + warningView.MeasuredHeight;
            }

            if (needLayout) {
                ViewUtil.Layout(editText, padding, y);

                if (clearTextButton.IsVisible()) {
                    // Выравнивание по первой строке
                    ViewUtil.Layout(clearTextButton, width - padding - clearTextButton.MeasuredWidth + clearTextButton.PaddingRight, y + (editText.LineHeight - clearTextButton.MeasuredHeight) / 2);
                }
            } else {
                int editTextWidth = measuredWidth;

                if (clearTextButton.IsVisible()) {
                    // Сначала измеряем кнопку, потому что сначала по приоритет ширины
                    ViewUtil.Measure(clearTextButton);
                    // Под текстом есть отступ, иначе текст вылезал бы под кнопку
                    editTextWidth -= DpToPxInt(8) + clearTextButton.MeasuredWidth - clearTextButton.PaddingLeft - clearTextButton.PaddingRight;
                }

                ViewUtil.Measure(editText, editTextWidth);
                if (editText.MeasuredHeight < minEditTextHeight) {
                    // Stretched only upward, so a long text keeps its natural height and pushes
                    // the card taller.
                    ViewUtil.SetMeasuredSize(editText, editTextWidth, minEditTextHeight);
                }
            }

            y += editText.MeasuredHeight;

            if (warningView.IsVisible()) {
                y += padding_warning;
                if (needLayout) {
                    ViewUtil.Layout(warningView, padding, y);
                }
                y += warningView.MeasuredHeight;
            }

            if (audioPanel.IsVisible()) {
                // Панель с аудио занимает всю ширину
                if (needLayout) {
                    ViewUtil.Layout(audioPanel, 0, y);
                }
                y += audioPanel.MeasuredHeight;
            } else {
                // With no audio panel the bottom gets the same 10dp spacing that was subtracted
                // from the minimum above.
                y += padding_audio_below;
            }

            return new Size(size.Width, y);
        }


        /// <summary>
        /// Builds text such as "К документу № 15:", with " от " and the date in dd.MM.yyyy inserted
        /// before the colon when docRDate is set. Without a clickHandler the title is shown as
        /// plain text.
        /// </summary>
        public void SetDocumentLink(string docNumber, DateTime? docRDate, Action clickHandler) {
            string titlePrefix = "К документу ",
                   linkText = "№ " + docNumber,
                   title = titlePrefix + linkText;
            if (docRDate.HasValue) {
                title += $" от {docRDate:dd.MM.yyyy}";
            }
            title += ":";

            var spannable = new SpannableString(title);

            // Ссылка
            if (clickHandler != null) {
                var spans = new List<Java.Lang.Object> {
                    new ForegroundColorSpan(GetColor(Resource.Color.order_text_audio_highlight)),
                    new CustomTypefaceSpan(Font.Bold),
                    new CustomClickableSpan(clickHandler)
                };

                foreach (var span in spans) {
                    // Each span covers only "№ " plus the number, from the end of the prefix
                    // onward; for number "15" that is indices 12 to 16. ExclusiveExclusive keeps
                    // text inserted at those edges outside the span.
                    spannable.SetSpan(span, titlePrefix.Length, titlePrefix.Length + linkText.Length, SpanTypes.ExclusiveExclusive);
                }
            }

            docTitleView.TextFormatted = spannable;
            docTitleView.MakeVisible();
        }

        public void ClearDocumentLink() {
            docTitleView.Text = string.Empty;
            docTitleView.MakeGone();
        }

        /// <summary>
        /// Programmatic setter: it refreshes the clear button and warning but does not raise
        /// TextChanged.
        /// </summary>
        public void SetText(string text) => SetText(text, false);

        ///<summary>Установить аудио и текст, расшифрованный из него.</summary>
        public void SetAudio(string audioPath, string recognizedText) {
            audioPanel.SetAudioPath(audioPath);
            audioPanel.SetRecognizedText(recognizedText);

            // The lock state must be updated before the warning, and both must be updated after
            // the panel changes, because both read HasAudio.
            UpdateEditTextState();
            UpdateWarningVisibility();
        }

        public void ClearAudio() {
            // Passing null for both path and text goes through the same refresh steps as SetAudio.
            SetAudio(null, null);
        }

        /// <summary>
        /// Показать или скрыть панель с аудио.
        /// Для редактирования, когда у записи удалили аудио.
        /// Не влияет на аудио, просто прячет и показывает, чтобы передать на сервер корректный null.
        /// </summary>
        public void SetAudioPanelVisibility(bool visible) {
            audioPanel.SetVisibility(visible);

            UpdateEditTextState();
            UpdateWarningVisibility();
        }


        private void SetText(string text, bool raiseEvent) {
            if (!raiseEvent) {
                suppressTextChangedEvent = true;
            }
            // Assigning Text fires EditText_TextChanged synchronously, so the flag is set before
            // it and reset after it.
            editText.Text = text;
            if (!raiseEvent) {
                suppressTextChangedEvent = false;
            }
        }

        private void UpdateClearTextBtnVisibility() => clearTextButton.SetVisibility(!string.IsNullOrEmpty(Text));

        private void UpdateWarningVisibility() => warningView.SetVisibility(HasAudio && !string.IsNullOrEmpty(Text));

        private void UpdateEditTextState() {
            // При активной панели с аудио редактирование невозможно, только перезапись аудио
            editText.Enabled = !HasAudio;
            // A disabled field is dimmed to half opacity so the lock is visible.
            editText.Alpha = editText.Enabled ? 1f : 0.5f;
        }

        private void EditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e) {
            UpdateClearTextBtnVisibility();
            UpdateWarningVisibility();

            if (!suppressTextChangedEvent) {
                TextChanged?.Invoke(this, Text);
            }
        }

        /// <summary>
        /// Unlike SetText(string), this user action raises TextChanged so the owner sees the
        /// cleared text.
        /// </summary>
        private void ClearTextButton_Click(object sender, EventArgs e) => SetText(string.Empty, true);

        /// <summary>
        /// Re-raised with this panel as the sender, so subscribers do not need to know about the
        /// inner audio panel.
        /// </summary>
        private void AudioPanel_Record(object sender, EventArgs e) => RecordAudio?.Invoke(this, EventArgs.Empty);

        private void AudioPanel_Delete(object sender, EventArgs e) => DeleteAudio?.Invoke(this, EventArgs.Empty);
    }
}
