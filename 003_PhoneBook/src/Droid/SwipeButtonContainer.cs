/*
 * Hosts one content view that the user can drag left to reveal a button on its right edge.
 * offsetX, which is never positive, is the shared state: touch handling changes it by each move's
 * delta, clamps it and requests layout. MeasureAndLayout then shifts the content by it and places
 * the button just past the content's right edge. On release the offset snaps to 0, to the button
 * width or to the full width depending on how far the row was dragged, and RightItemActivated
 * fires for a full-width swipe just as it does for a click on the button.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views.Animations;
using Android.Views;
using Android.Widget;
using Java.Lang;

using Math = System.Math;

namespace PhoneBook.Droid
{
	public class SwipeButtonContainer<T> : BaseViewGroup
        where T : View
    {
        #region Поля

        /// <summary>
        /// Width of the revealed button and the resting offset in Visible mode: 100 dp converted to
        /// pixels.
        /// </summary>
        readonly int btnW = ViewUtil.DpToPxInt(100);
		
		Button rightButton;
		
		/// <summary>
		/// Horizontal shift of the content in pixels, kept between 0 and either -Width (expandable
		/// item) or -btnW.
		/// </summary>
		int offsetX = 0;
		
		Item rightItem;
		
		/// <summary>
		/// initialRawX is where the touch went down and is used for the slop test; rawX0 and rawX1
		/// are the previous and latest screen X, and their difference moves the content.
		/// </summary>
		float initialRawX;
		float rawX0;
		float rawX1;
        
        bool swiping = false;
		
		int touchSlop;

        #endregion

        #region Конструкторы

        public SwipeButtonContainer(Context context) : base(context)
        {
        }

        public SwipeButtonContainer(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SwipeButtonContainer(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public SwipeButtonContainer(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected SwipeButtonContainer(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #endregion

        #region Свойства
		
		public T ContentView { get; private set; }

        #endregion

        #region События
		
		public event EventHandler SwipeStarted;
        public event EventHandler SwipeEnded;
		public event EventHandler RightItemActivated;

        #endregion

        #region Переопределенные методы

        protected override void Initialize()
        {
            base.Initialize();
			// The system drag threshold; a move must exceed it before it counts as a swipe.
			touchSlop = ViewConfiguration.Get(Context).ScaledTouchSlop;
			
			rightButton = CreateButton();
			rightButton.SetVisibility(false);
			rightButton.Click += RightButton_Click;
            AddView(rightButton);
        }
		
		/// <summary>
		/// Called with needLayout false to measure and true to position. The layout branch reuses
		/// the heights measured earlier, and the container takes the content's height, or 0 when
		/// there is no content.
		/// </summary>
		protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
		{
			var containerWidth = size.Width;
			
			var contentHeight = 0;
			
			if (ContentView != null)
			{
				if (needLayout)
				{
					ViewUtil.Layout(ContentView, offsetX, 0);
				}
				else
				{
					ViewUtil.Measure(ContentView, containerWidth);
				}
				
				contentHeight = ContentView.MeasuredHeight;
			}
			
			if (rightButton.IsVisible())
			{
				if (needLayout)
				{
					// The button starts at the content's right edge, so it slides in as the
					// content slides out. At offsetX -300 in a 1080 px row it begins at 780.
					ViewUtil.Layout(rightButton, offsetX + containerWidth, 0);
				}
				else
				{
					// The width grows past btnW when the row is dragged further, so the button
					// fills the whole uncovered strip; its height matches the content.
					ViewUtil.SetMeasuredSize(rightButton, Math.Max(btnW, -offsetX), contentHeight);
				}
			}

            return new Android.Util.Size(containerWidth, contentHeight);
		}

        #endregion

        #region Публичные методы

        /// <summary>
        /// Replaces any earlier content view.
        /// </summary>
        public void SetContentView(T contentView)
		{
			if (ContentView != null)
			{
				RemoveView(ContentView);
			}
			
			ContentView = contentView;
			
			AddView(ContentView);
		}
		
		/// <summary>
		/// A null item hides the button, and GetCorrectedOffsetX then clamps any drag to 0.
		/// </summary>
		public void ConfigureRightItem(Item item)
		{
			rightItem = item;
			SetDataToButton(rightButton, rightItem);
		}
		
		/// <summary>
		/// With btnW 300 and Width 1080: an offset of -100 is Hidden, -200 and -400 are Visible,
		/// and -600 is Expanded only for an expandable item, since it must pass both -300 and -540.
		/// </summary>
		public ItemMode GetRightItemMode()
		{
			var result = ItemMode.Hidden;
			
			if (rightItem != null)
			{
				if (offsetX < -btnW / 2) result = ItemMode.Visible;
				
				if (rightItem.Expandable
					&& offsetX < -btnW
					&& offsetX < -Width / 2)
				{
					result = ItemMode.Expanded;
				}
			}
			
			return result;
		}

		/// <summary>
		/// Jumps without animation; with no right item the clamp leaves the offset at 0.
		/// </summary>
		public void ShowRightItem()
		{
			offsetX = GetCorrectedOffsetX(-btnW);
			this.RequestLayout();
		}
		
		public void HideRightItem()
		{
			if (offsetX < 0)
			{
				offsetX = 0;
				this.RequestLayout();
			}
		}
		
		/// <summary>
		/// The handler runs at once when the row is already closed; otherwise it runs when the 100
		/// ms animation ends.
		/// </summary>
		public void HideRightItemAnimated(Action completionHandler)
		{
			if (offsetX < 0)
			{
				AnimateOffsetChange(0, completionHandler);
			}
			else
			{
				completionHandler?.Invoke();
			}
		}
		
		#endregion
		
		#region Вторичные методы
		
		void SetDataToButton(Button button, Item item)
		{
			if (item == null)
			{
				button.SetVisibility(false);
				return;
			}
			
			button.Text = item.Title;
			button.SetTextColor(item.TitleColor);
			button.SetBackgroundColor(item.BgColor);
			
			button.SetVisibility(true);
		}
		
		/// <summary>
		/// Clamps into [minOffsetX, 0]: an expandable item may be dragged the full width, a normal
		/// one only the button width, and with no item the row cannot move.
		/// </summary>
		int GetCorrectedOffsetX(int value)
		{
			var minOffsetX = 0;
			var maxOffsetX = 0;
			
			if (rightItem != null)
			{
				minOffsetX = rightItem.Expandable ? -Width : -btnW;
			}
			
			return Math.Max(minOffsetX, Math.Min(maxOffsetX, value));
		}
		
		int GetRightItemAnchorX(ItemMode mode)
		{
			switch (mode)
			{
				case ItemMode.Visible:
					return -btnW;
				case ItemMode.Expanded:
					return -Width;
                default:
					return 0;
			}
		}
		
		/// <summary>
		/// Animates from the current offsetX, updating it and requesting layout on every frame.
		/// </summary>
		void AnimateOffsetChange(int newValue, Action completionHandler)
		{
			var animation = new CustomAnimation(offsetX, newValue, value =>
			{
				offsetX = value;
				this.RequestLayout();
			})
			{
				Duration = 100,
			};
			
			if (completionHandler != null)
			{
				animation.AnimationEnd += (a, b) => completionHandler();
			}
			
			this.StartAnimation(animation);
		}
		
		Button CreateButton()
		{
			var button = new Button(Context)
			{
				Background = null,
				Elevation = 0,
				StateListAnimator = null,
			};
			button.SetAllCaps(false);
			button.SetTypeface(Font.Regular, TypefaceStyle.Normal);
			button.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 15);
			return button;
		}
		
		void OnRightItemActivivated()
		{
			RightItemActivated?.Invoke(this, EventArgs.Empty);
		}
		
		void RightButton_Click(object sender, EventArgs e)
		{
			OnRightItemActivivated();
		}

        #endregion

        #region Вложенный класс: Item

        public class Item
        {
            public string Title { get; set; }
            public Color TitleColor { get; set; }
            public Color BgColor { get; set; }
            public bool Expandable { get; set; }
        }

        #endregion

        #region Вложенный класс: CustomAnimation

        class CustomAnimation : Animation
		{
            readonly int startValue;
			readonly int endValue;
			readonly Action<int> handler;
			
			public CustomAnimation(int startValue, int endValue, Action<int> handler)
			{
				this.startValue = startValue;
				this.endValue = endValue;
				this.handler = handler;
			}

			protected override void ApplyTransformation(float interpolatedTime, Transformation t)
			{
				// Example: going from -300 to 0 at interpolatedTime 0.25 gives -225; the cast
				// truncates toward zero.
				var newValue = (int)(startValue + (endValue - startValue) * interpolatedTime);
				
				handler?.Invoke(newValue);
			}
		}

        #endregion

        #region Перечисления

        public enum ItemMode
        {
            Hidden,
            Visible,
            Expanded,
        }

        #endregion

        #region Переопределенные методы: Touch
		
		/// <summary>
		/// Watches touches that are headed for the children. Once a move passes the slop it returns
		/// true, which takes the rest of the gesture away from the content.
		/// </summary>
		public override bool OnInterceptTouchEvent(MotionEvent e)
		{
			switch (e.Action)
			{
				case MotionEventActions.Down:
					HandleTouchBegin(e.RawX, e.RawY);
					break;
				case MotionEventActions.Move:
					return HandleTouchMoved(e.RawX, e.RawY);
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
					HandleTouchEnded();
					break;
			}

            return false;
		}
		
		/// <summary>
		/// Returning true on Down keeps the following moves coming here when no child took the
		/// touch.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent e)
		{
			switch (e.Action)
			{
				case MotionEventActions.Down:
					HandleTouchBegin(e.RawX, e.RawY);
					return true;
				case MotionEventActions.Move:
					return HandleTouchMoved(e.RawX, e.RawY);
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
					HandleTouchEnded();
					break;
			}

            return swiping;
		}
		
		void HandleTouchBegin(float rawX, float rawY)
		{
            initialRawX = rawX0 = rawX1 = rawX;
		}
		
		bool HandleTouchMoved(float rawX, float rawY)
		{
			rawX0 = rawX1;
			rawX1 = rawX;
			
			// The slop is measured from the down point, but once swiping starts only the latest
			// move's delta is applied, so the distance covered before the threshold does not move
			// the content.
			if (!swiping)
			{
				swiping = CanStartDrag(rawX);
			}
			
			if (swiping)
			{
				// Keeps the parent from intercepting the gesture while the row is being dragged;
				// HandleTouchEnded releases this.
				Parent.RequestDisallowInterceptTouchEvent(true);
				
				var deltaX = rawX1 - rawX0;
				offsetX = GetCorrectedOffsetX((int)Math.Round(offsetX + deltaX));
				this.RequestLayout();
				
				// Raised on every move while swiping, not only on the first.
				SwipeStarted?.Invoke(this, EventArgs.Empty);
			}

            return swiping;
		}

        void HandleTouchEnded()
        {
            // Taps and short moves that never passed the slop leave the offset alone and raise no
            // events.
            if (!swiping)
            {
                return;
            }

            Parent.RequestDisallowInterceptTouchEvent(false);
            swiping = false;

            var rightItemMode = GetRightItemMode();

            // Snaps to the anchor for the mode reached: 0, -btnW or -Width.
            int targetOffsetX = GetRightItemAnchorX(rightItemMode);

            void Animated()
            {
                SwipeEnded?.Invoke(this, EventArgs.Empty);

                if (rightItemMode == ItemMode.Expanded)
                {
                    OnRightItemActivivated();
                }
            }

            // Already at the anchor: the end callbacks run synchronously instead of after an
            // animation.
            if (offsetX == targetOffsetX)
            {
                Animated();
            }
            else
            {
                AnimateOffsetChange(targetOffsetX, Animated);
            }
        }

        bool CanStartDrag(float rawX)
		{
			return Math.Abs(rawX - initialRawX) > touchSlop;
		}
		
		#endregion
	}
}
