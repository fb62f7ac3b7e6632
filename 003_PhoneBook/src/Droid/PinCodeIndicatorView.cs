/*
 * Shows PIN progress as a centered row of hollow and filled bullet characters, one TextView per
 * digit. The bullets sit in a horizontal LinearLayout and a parallel list. The count starts at the
 * shared PIN length and can be changed later; each change adds or removes bullets at the end.
 * SetEnteredNumber fills the first bullets to show how many digits are entered.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;

namespace PhoneBook.Droid
{
	public class PinCodeIndicatorView : RelativeLayout
	{
		#region Конструкторы

		public PinCodeIndicatorView(Context context)
			: base(context)
		{
			Create();
		}

		public PinCodeIndicatorView(Context context, IAttributeSet attrs)
			:base(context, attrs)
		{
			Create();
		}

		public PinCodeIndicatorView(Context context, IAttributeSet attrs, int defStyleAttr)
			: base(context, attrs, defStyleAttr)
		{
			Create();
		}

		public PinCodeIndicatorView(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
			Create();
		}

		public PinCodeIndicatorView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
			: base(context, attrs, defStyleAttr, defStyleRes)
		{
			Create();
		}

		#endregion

		#region Публичные методы

		public void SetEnteredNumber(int number)
		{
			// Counts above the number of bullets are clamped: with 4 bullets, a count of 6 fills
			// all 4. Zero or a negative count leaves every bullet hollow.
			if (number > indicators.Count)
			{
				number = indicators.Count;
			}

			// Every bullet is reset to hollow first, so a lower count also empties the bullets
			// past it.
			Clear();

			for (int i = 0; i < number; i++)
			{
				indicators[i].Text = fullBullet;
			}
		}

		public bool SetIndicatorsNumber(int number)
		{
			// Zero or negative counts are rejected with false, and nothing changes.
			if (number <= 0)
			{
				return false;
			}

			IndicatorsNumber = number;
			UpdateIndicators();

			return true;
		}

		public void Clear()
		{
			foreach (var indicator in indicators)
			{
				indicator.Text = emptyBullet;
			}
		}

		#endregion

		#region Инициализация и обновление

		void Create()
		{
			SetGravity(GravityFlags.Center);
			InitLinearLayout();
			UpdateIndicators();
		}

		void InitLinearLayout()
		{
			linearLayout =
				new LinearLayout(Context)
				{
					LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent),
					Orientation = Orientation.Horizontal,
				};

			AddView(linearLayout);
		}

		void UpdateIndicators()
		{
			if (indicators == null)
			{
				indicators = new List<TextView>();
			}

			var currentIndicatorsNumber = indicators.Count;

			// Called from Create and from SetIndicatorsNumber; nothing is rebuilt when the count
			// already matches.
			if (currentIndicatorsNumber == IndicatorsNumber)
			{
				return;
			}

			// Growing appends new hollow bullets. Shrinking removes from the end, so going from 6
			// to 4 removes index 5 and then index 4, and the earlier bullets keep their state.
			if (currentIndicatorsNumber < IndicatorsNumber)
			{
				for (var i = 0; i < IndicatorsNumber - currentIndicatorsNumber; i++)
				{
					TextView indicator =
						new TextView(Context)
						{
							Text = emptyBullet,
						};
					indicator.SetTypeface(Font.Regular, TypefaceStyle.Normal);
					indicator.SetTextSize(ComplexUnitType.Px, GetDimensionInt(Resource.Dimension.PinCodeEntry_Indicator_FontSize));
					indicator.SetTextColor(new Color(ContextCompat.GetColor(Context, Resource.Color.ResultColor)));
					indicators.Add(indicator);

					linearLayout.AddView(indicator);
				}
			}
			else
			{
				for (var i = currentIndicatorsNumber - 1; i >= IndicatorsNumber; i--)
				{
					TextView indicator = indicators[i];
					indicators.Remove(indicator);
					linearLayout.RemoveView(indicator);
				}
			}

			// Margins are reassigned to every bullet after each change, so only the first has no
			// left gap and each later bullet is spaced from its neighbour.
			for (int i = 0; i < indicators.Count; i++)
			{
				TextView indicator = indicators[i];
				indicator.LayoutParameters =
					new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
					{
						LeftMargin = (i == 0) ? 0 : GetDimensionInt(Resource.Dimension.PinCodeEntry_Indicator_LeftMargin),
					};
			}
		}

		int GetDimensionInt(int resId)
		{
			return Context.Resources.GetDimensionInt(resId);
		}

		#endregion

		#region Поля

		const string emptyBullet = "○";
		const string fullBullet = "●";

		LinearLayout linearLayout;
		List<TextView> indicators;

		#endregion

		#region Свойства

		/// <summary>
		/// The property initializer runs before any constructor body, so Create already sees the
		/// shared PIN length.
		/// </summary>
		public int IndicatorsNumber
		{
			get;
			private set;
		} = AdditionalAuthentication.Instance.PinCodeLength;

		#endregion
	}
}
