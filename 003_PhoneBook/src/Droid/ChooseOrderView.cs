using System;
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Content;
using Android.Util;

using Java.Lang;

using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Utility;

using Math = System.Math;

namespace PhoneBook.Droid
{
	public class ChooseOrderView : ChooseItemView
	{
		private ResolutionOrderReference orderReference;

		public ChooseOrderView(Context context)
			: base(context)
		{ }

		public ChooseOrderView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{ }

		public ChooseOrderView(Context context, IAttributeSet attrs, int defStyleAttr)
			: base(context, attrs, defStyleAttr)
		{ }

		public ChooseOrderView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
			: base(context, attrs, defStyleAttr, defStyleRes)
		{ }

		protected ChooseOrderView(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{ }

		public void SetData(ResolutionOrderReference orderReference)
		{
			this.orderReference = orderReference;
		}

		protected override void Initialize()
		{
			base.Initialize();

			TitleView.SetSingleLine();
		}

		protected override void MeasureAndLayoutTitle(int labelW, ref int y, bool needLayout)
		{
			if (!needLayout)
			{
				UpdateTitle(labelW);
			}

			base.MeasureAndLayoutTitle(labelW, ref y, needLayout);
		}

		protected override void MeasureAndLayoutText(int labelW, ref int y, bool needLayout)
		{
			if (!needLayout)
			{
				UpdateText(labelW);
			}

			base.MeasureAndLayoutText(labelW, ref y, needLayout);
		}

		private void UpdateTitle(int titleW)
		{
			if (orderReference == null)
			{
				SetTitle(string.Empty);
				return;
			}

			string orderNumber = orderReference.Order.Number;
			bool hasOrderNumber = !string.IsNullOrEmpty(orderNumber);
			string resolutionNumber = orderReference.ResolutionNumber;
			DateTime? resolutionDate = orderReference.ResolutionDate;
			bool hasResolutionDate = resolutionDate.HasValue;

			TextPaint textPaint = new Android.Text.TextPaint()
			{
				AntiAlias = true,
				TextSize = TitleView.TextSize,
			};
			textPaint.SetTypeface(TitleView.Typeface);

			int dateWidth = 0;
			string resolutionDateText = null;
			if (hasResolutionDate)
			{
				resolutionDateText = $" от {resolutionDate.Value:dd.MM.yyyy}";
				dateWidth = GetTitleWidth(resolutionDateText, textPaint);
			}

			SpannableStringBuilder titleBuilder = new SpannableStringBuilder();
			int numbersW = titleW - dateWidth;

			if (hasOrderNumber)
			{
				int orderNumberW = GetTitleWidth(orderNumber, textPaint);
				string delimeter = " ";
				int delimeterW = GetTitleWidth(delimeter, textPaint);
				int resolutionNumberW = GetTitleWidth(resolutionNumber, textPaint);

				if (orderNumberW + resolutionNumberW > numbersW)
				{
					int maxOrderNumberW;
					int maxResolutionNumberW;
					maxOrderNumberW = maxResolutionNumberW = (numbersW - delimeterW) / 2;
					if (orderNumberW < maxOrderNumberW)
					{
						maxOrderNumberW = orderNumberW;
						maxResolutionNumberW = Math.Min(resolutionNumberW, numbersW - maxOrderNumberW - delimeterW);
					}
					if (resolutionNumberW < maxResolutionNumberW)
					{
						maxResolutionNumberW = resolutionNumberW;
						maxOrderNumberW = Math.Min(orderNumberW, numbersW - delimeterW - maxResolutionNumberW);
					}

					string truncatedText;
					if (Truncater.TruncateText(orderNumber, textPaint, TitleView.LineHeight, "...", maxOrderNumberW, 1, out truncatedText))
					{
						orderNumber = truncatedText;
					}
					if (Truncater.TruncateText(resolutionNumber, textPaint, TitleView.LineHeight, "...", maxResolutionNumberW, 1, out truncatedText))
					{
						resolutionNumber = truncatedText;
					}
				}

				AppendText(titleBuilder, orderNumber, ViewUtil.GetColor(Resource.Color.choose_order_number_text));
				AppendText(titleBuilder, delimeter, Android.Graphics.Color.Transparent);
				AppendText(titleBuilder, resolutionNumber, ViewUtil.GetColor(Resource.Color.order_text_audio_highlight));
			}

			else
			{
				string truncatedText;
				if (Truncater.TruncateText(resolutionNumber, textPaint, TitleView.LineHeight, "...", numbersW, 1, out truncatedText))
				{
					resolutionNumber = truncatedText;
				}
				AppendText(titleBuilder, resolutionNumber, ViewUtil.GetColor(Resource.Color.order_text_audio_highlight));
			}

			if (hasResolutionDate)
			{
				AppendText(titleBuilder, resolutionDateText, ViewUtil.GetColor(Resource.Color.choose_order_number_text));
			}

			TitleView.TextFormatted = titleBuilder;
		}

		private void UpdateText(int textW)
		{
			// формируем текст

			if (orderReference == null)
			{
				SetText(string.Empty);
				return;
			}

			SpannableStringBuilder textBuilder = new SpannableStringBuilder();

			// исполнители

			string text = string.Empty;
			bool comma = false;
			foreach (ResolutionTo executor in orderReference.Order.Executors)
			{
				if (comma)
				{
					text += ", ";
				}
				comma = true;
				text += executor.User.ShortName;

				if (executor.IsResp)
				{
					text += "(отв.)";
				}
			}
			if (!string.IsNullOrEmpty(orderReference.Order.Text))
			{
				text += " — ";
				text += orderReference.Order.Text;
			}

			// обрезка

			TextPaint textPaint = new Android.Text.TextPaint()
			{
				AntiAlias = true,
				TextSize = TextView.TextSize,
			};
			textPaint.SetTypeface(TextView.Typeface);

			bool specialPost;
			string truncatedText;
			if (Truncater.TruncateText(text, textPaint, TextView.LineHeight, " ...", textW, 3, out truncatedText))
			{
				textBuilder.Append(truncatedText);
				specialPost = true;
			}
			else
			{
				textBuilder.Append(text);
				specialPost = false;
			}

			// статус по контролю исполнения

			List<ResolutionTo> centralizedControlExecutors = new List<ResolutionTo>();
			List<ResolutionTo> normalControlExperformers = new List<ResolutionTo>();
			foreach (ResolutionTo executor in orderReference.Order.Executors)
			{
				if (executor.IsControl)
				{
					if (executor.IsCentralizedControl)
					{
						centralizedControlExecutors.Add(executor);
					}
					else if (executor.ExecDate != null)
					{
						normalControlExperformers.Add(executor);
					}
				}
			}
			bool placeOnCentralizedControl = centralizedControlExecutors.Any();
			bool placeOnNormalControl = normalControlExperformers.Any();
			if (placeOnCentralizedControl || placeOnNormalControl)
			{
				textBuilder.Append(specialPost ? "\n" : " ");
			}

			if (placeOnCentralizedControl)
			{
				textBuilder.Append("На контроле: ", new ForegroundColorSpan(GetColor(Resource.Color.order_text_audio_warning)), SpanTypes.ExclusiveExclusive);
				comma = false;
				foreach (ResolutionTo executor in centralizedControlExecutors)
				{
					if (comma)
					{
						AppendComma(textBuilder);
					}
					comma = true;

					AppendExecutor(textBuilder, executor);
				}
			}

			if (placeOnNormalControl)
			{
				textBuilder.Append("Срок исполнения: ", new ForegroundColorSpan(new Color(20, 92, 10)), SpanTypes.ExclusiveExclusive);
				if (placeOnCentralizedControl)
				{
					AppendComma(textBuilder);
				}
				comma = false;
				foreach (ResolutionTo executor in normalControlExperformers)
				{
					if (comma)
					{
						AppendWhiteSpace(textBuilder);
					}
					comma = true;

					AppendExecutor(textBuilder, executor);
				}
			}

			SetText(textBuilder);
		}

		private void AppendComma(SpannableStringBuilder text)
		{
			text.Append(", ");
		}

		private void AppendWhiteSpace(SpannableStringBuilder text)
		{
			text.Append(" ");
		}

		private void AppendExecutor(SpannableStringBuilder text, ResolutionTo executor)
		{
			text.Append(executor.User.ShortName);
			if (executor.ExecDate != null)
			{
				text.Append($" - срок: {executor.ExecDate.Value:dd.MM.yyyy} - ");

				if (executor.Action?.StopDate != null)
				{
					text.Append($"снят с контроля: {executor.Action.StopDate.Value:dd.MM.yyyy}");
				}
				else
				{
					if (DateTime.Today > executor.ExecDate.Value)
					{
						int over = (int)(DateTime.Today - executor.ExecDate.Value).TotalDays;
						text.Append($"просрочено {over} {(global::Utility.StringUtils.GetWordForm(over, new[] { "день", "дня", "дней" }))}", new ForegroundColorSpan(GetColor(Resource.Color.order_text_audio_warning)), SpanTypes.ExclusiveExclusive);
					}
					else
					{
						int rest = (int)(executor.ExecDate.Value - DateTime.Today).TotalDays;
						text.Append($"осталось {rest} {(global::Utility.StringUtils.GetWordForm(rest, new[] { "день", "дня", "дней" }))}", new ForegroundColorSpan(GetColor(Resource.Color.choose_order_rest_text)), SpanTypes.ExclusiveExclusive);
					}
				}
			}
		}

		private int GetTitleWidth(string text, TextPaint paint)
		{
			Android.Text.Layout textLayout = new StaticLayout(text, paint, int.MaxValue, Android.Text.Layout.Alignment.AlignNormal, TitleView.LineSpacingMultiplier, TitleView.LineSpacingExtra, TitleView.IncludeFontPadding);
			int width = (int)Math.Round(textLayout.GetLineWidth(0));

			return width;
		}

		private void AppendText(SpannableStringBuilder builder, string text, Android.Graphics.Color color)
		{
			builder.Append(text, new ForegroundColorSpan(color), SpanTypes.ExclusiveExclusive);
		}
	}
}
