// Stand-in for Android.Widget.CompoundButton and its kinds (CheckBox, Switch, RadioButton) and
// RadioGroup (which gives a radio button added without an id a generated one): checked state with
// its change event; a click toggles it.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	[Register("android/widget/CompoundButton", DoNotGenerateAcw = true)]
	public abstract class CompoundButton : Button
	{
		bool isChecked;
		IOnCheckedChangeListener listener;

		protected CompoundButton(Context context) : base(context) { }
		protected CompoundButton(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			isChecked = LayoutInflater.ReadBool(attrs, "checked") ?? false;
		}
		protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public virtual bool Checked
		{
			get => isChecked;
			set {
				if (isChecked == value)
					return;
				isChecked = value;
				listener?.OnCheckedChanged(this, value);
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
				OnCheckedChangedInternal(value);
			}
		}

		internal virtual void OnCheckedChangedInternal(bool value)
		{
		}

		public virtual void Toggle() => Checked = !Checked;

		public override bool PerformClick()
		{
			Toggle();
			return base.PerformClick();
		}

		public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) => listener = l;

		/// <summary>
		/// Both overloads ignore the drawable in this stub, unlike Android, which shows it as the
		/// button's check mark.
		/// </summary>
		public void SetButtonDrawable(int resId) { }
		public void SetButtonDrawable(Android.Graphics.Drawables.Drawable drawable) { }
		public Android.Content.Res.ColorStateList ButtonTintList { get; set; }

		public interface IOnCheckedChangeListener : IJavaObject
		{
			void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}
	}

	[Register("android/widget/CheckBox", DoNotGenerateAcw = true)]
	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	[Register("android/widget/Switch", DoNotGenerateAcw = true)]
	public class Switch : CompoundButton
	{
		public Switch(Context context) : base(context) { }
		public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Switch(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected Switch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Android.Content.Res.ColorStateList ThumbTintList { get; set; }
		public Android.Content.Res.ColorStateList TrackTintList { get; set; }
	}

	[Register("android/widget/RadioButton", DoNotGenerateAcw = true)]
	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context) { }
		public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>A radio button is only checked by a click, never unchecked.</summary>
		public override void Toggle()
		{
			if (!Checked)
				Checked = true;
		}

		internal override void OnCheckedChangedInternal(bool value)
		{
			if (value && Parent is RadioGroup group)
				group.OnChildChecked(this);
		}
	}

	[Register("android/widget/RadioGroup", DoNotGenerateAcw = true)]
	public class RadioGroup : LinearLayout
	{
		IOnCheckedChangeListener listener;

		public RadioGroup(Context context) : base(context) { Orientation = Orientation.Vertical; }
		/// <summary>
		/// Without an orientation attribute this group stays horizontal, because LinearLayout's
		/// constructor only switches to vertical when asked. Android's RadioGroup defaults to
		/// vertical.
		/// </summary>
		public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected RadioGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public int CheckedRadioButtonId { get; private set; } = -1;

		/// <summary>
		/// An id that names no child radio button unchecks all of them and leaves
		/// CheckedRadioButtonId at -1 in this stub, unlike Android, which records the given id.
		/// </summary>
		public void Check(int id)
		{
			if (FindViewById(id) is RadioButton button)
				button.Checked = true;
			else
				OnChildChecked(null);
		}

		public void ClearCheck() => Check(-1);

		/// <summary>A radio button added without an id gets a generated one, so that its group can name it checked.</summary>
		public override void OnViewAdded(View child)
		{
			base.OnViewAdded(child);
			if (child is RadioButton && child.Id == NoId)
				child.Id = GenerateViewId();
		}

		internal void OnChildChecked(RadioButton checkedButton)
		{
			for (int i = 0; i < ChildCount; i++)
				if (GetChildAt(i) is RadioButton other && other != checkedButton)
					other.Checked = false;
			CheckedRadioButtonId = checkedButton?.Id ?? -1;
			listener?.OnCheckedChanged(this, CheckedRadioButtonId);
			CheckedChange?.Invoke(this, new CheckedChangeEventArgs(CheckedRadioButtonId));
		}

		public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) => listener = l;

		public interface IOnCheckedChangeListener : IJavaObject
		{
			void OnCheckedChanged(RadioGroup group, int checkedId);
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
			public int CheckedId { get; }
		}
	}
}
