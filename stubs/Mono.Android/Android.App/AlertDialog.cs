// Stand-in for Android.App.AlertDialog and its Builder: a dialog laid out as Android's is, with a
// title, a message (android:id/message), a custom view or a list of items (android:id/list), and
// its buttons: positive android:id/button1, negative button2, neutral button3.
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	[Register("android/app/AlertDialog", DoNotGenerateAcw = true)]
	public class AlertDialog : Dialog
	{
		readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> buttons = new();
		string message;
		View view, customTitle;
		string[] items;
		EventHandler<DialogClickEventArgs> itemsHandler;
		int checkedItem = -1;
		bool singleChoice;

		protected AlertDialog(Context context) : base(context)
		{
		}

		protected AlertDialog(Context context, int themeResId) : base(context, themeResId)
		{
		}

		public void SetMessage(string message) => this.message = message;

		public void SetView(View view) => this.view = view;

		/// <summary>The spacing around the view is not drawn here.</summary>
		public void SetView(View view, int viewSpacingLeft, int viewSpacingTop, int viewSpacingRight, int viewSpacingBottom) => this.view = view;

		public void SetCustomTitle(View customTitleView) => customTitle = customTitleView;

		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons[whichButton] = (text, handler);

		public Button GetButton(int whichButton) => FindViewById<Button>(whichButton switch {
			DialogButtonType.Positive => Android.Resource.Id.Button1,
			DialogButtonType.Negative => Android.Resource.Id.Button2,
			_ => Android.Resource.Id.Button3,
		});

		public ListView ListView => FindViewById<ListView>(Android.Resource.Id.List);

		protected override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };
			if (customTitle != null)
				root.AddView(customTitle);
			else if (Title != null)
				root.AddView(new TextView(Context) { Id = Android.Resource.Id.Title, Text = Title });
			if (message != null)
				root.AddView(new TextView(Context) { Id = Android.Resource.Id.Message, Text = message });
			if (items != null) {
				// The items sit in a plain LinearLayout that carries the list id, where Android
				// builds a ListView fed by an adapter, so code that works with the list view's
				// adapter or choice mode meets a different kind of view here.
				var list = new LinearLayout(Context) { Id = Android.Resource.Id.List, Orientation = Orientation.Vertical };
				for (int i = 0; i < items.Length; i++) {
					int which = i;
					TextView item = singleChoice ? new RadioButton(Context) { Checked = i == checkedItem } : new TextView(Context);
					item.Id = Android.Resource.Id.Text1;
					item.Text = items[i];
					item.Click += (s, e) => {
						itemsHandler?.Invoke(this, new DialogClickEventArgs(which));
						if (!singleChoice)
							Dismiss();
					};
					list.AddView(item);
				}
				root.AddView(list);
			}
			if (view != null) {
				var custom = new FrameLayout(Context) { Id = Android.Resource.Id.Custom };
				custom.AddView(view);
				root.AddView(custom);
			}
			foreach (var (which, id) in new[] { (DialogButtonType.Positive, Android.Resource.Id.Button1), (DialogButtonType.Negative, Android.Resource.Id.Button2), (DialogButtonType.Neutral, Android.Resource.Id.Button3) }) {
				// A button whose text is an empty string still gets a button here, while Android
				// hides any button whose text is null or empty.
				if (!buttons.TryGetValue(which, out var button) || button.text == null)
					continue;
				var b = new Button(Context) { Id = id, Text = button.text };
				b.Click += (s, e) => {
					button.handler?.Invoke(this, new DialogClickEventArgs(which));
					Dismiss();
				};
				root.AddView(b);
			}
			SetContentView(root);
		}

		[Register("android/app/AlertDialog$Builder", DoNotGenerateAcw = true)]
		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;
			bool cancelable = true;
			IDialogInterfaceOnDismissListener dismissListener;
			IDialogInterfaceOnCancelListener cancelListener;

			public Builder(Context context) : this(context, 0)
			{
			}

			public Builder(Context context, int themeResId)
			{
				Context = context;
				dialog = new AlertDialog(context, themeResId);
			}

			public Context Context { get; }

			public Builder SetTitle(string title) { dialog.Title = title; return this; }
			public Builder SetTitle(int titleId) => SetTitle(Context.GetText(titleId));
			public Builder SetTitle(Java.Lang.ICharSequence title) => SetTitle(title?.ToString());
			public Builder SetMessage(string message) { dialog.message = message; return this; }
			public Builder SetMessage(int messageId) => SetMessage(Context.GetText(messageId));
			public Builder SetMessage(Java.Lang.ICharSequence message) => SetMessage(message?.ToString());
			/// <summary>
			/// The icon is ignored here, while Android shows it beside the title.
			/// </summary>
			public Builder SetIcon(int iconId) => this;
			public Builder SetIcon(Android.Graphics.Drawables.Drawable icon) => this;
			public Builder SetView(View view) { dialog.view = view; return this; }
			public Builder SetView(int layoutResId) => SetView(LayoutInflater.From(Context).Inflate(layoutResId, null));
			public Builder SetCustomTitle(View customTitleView) { dialog.customTitle = customTitleView; return this; }
			public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons[DialogButtonType.Positive] = (text, handler); return this; }
			public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Context.GetText(textId), handler);
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons[DialogButtonType.Negative] = (text, handler); return this; }
			public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Context.GetText(textId), handler);
			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons[DialogButtonType.Neutral] = (text, handler); return this; }
			public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(Context.GetText(textId), handler);
			public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { dialog.items = items; dialog.itemsHandler = handler; return this; }
			public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.items = items;
				dialog.itemsHandler = handler;
				dialog.checkedItem = checkedItem;
				dialog.singleChoice = true;
				return this;
			}
			public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { dismissListener = listener; return this; }
			public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { cancelListener = listener; return this; }

			/// <summary>
			/// Create hands back the one dialog the constructor made, with the same object on every
			/// call, where Android's builder makes a new dialog each time it is called.
			/// </summary>
			public AlertDialog Create()
			{
				dialog.SetCancelable(cancelable);
				if (dismissListener != null)
					dialog.SetOnDismissListener(dismissListener);
				if (cancelListener != null)
					dialog.SetOnCancelListener(cancelListener);
				return dialog;
			}

			public AlertDialog Show()
			{
				var d = Create();
				d.Show();
				return d;
			}
		}
	}
}
