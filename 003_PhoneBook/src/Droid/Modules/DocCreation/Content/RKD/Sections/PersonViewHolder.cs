/*
 * Row holder that wraps a PersonUIField in a swipe container. The container's right-hand delete
 * button is offered only while the field is enabled and the row is marked deletable. Swipe starts
 * and delete activations are re-raised with the holder as sender, so a listener can tell which row
 * acted.
 */
using Android.Content;
using Android.Graphics;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using System;
using Utility;
using Utility.Events;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD.Sections
{
	public class PersonViewHolder : BaseViewHolder
	{
		public PersonUIField PersonField => fieldContainer.ContentView;

		public int? InnerIndex { get; set; }

		private readonly SwipeButtonContainer<PersonUIField> fieldContainer;

		public event EventHandler SwipeStarted;

		public event EventHandler Remove;

		private bool deletable = false;

		public PersonViewHolder(Context context) : base(context)
		{
			PersonUIField personField = new PersonUIField(Context);

			fieldContainer = new SwipeButtonContainer<PersonUIField>(Context);
			fieldContainer.SetContentView(personField);
			fieldContainer.SwipeStarted += FieldContainer_SwipeStarted;
			fieldContainer.RightItemActivated += FieldContainer_RightItemActivated;

			ContentLayout.AddView(fieldContainer);
		}

		/// <summary>
		/// Called again whenever either flag changes. Passing null removes the button, so a row
		/// that becomes read-only or non-deletable loses it.
		/// </summary>
		private void UpdateRightButton()
		{
			var field = PersonField;
			var titleColor = Android.Graphics.Color.White;
			var bgColor = Android.Graphics.Color.Red;

			SwipeButtonContainer<PersonUIField>.Item rightItem = null;

			if (field.Enabled && deletable)
			{
				rightItem = new SwipeButtonContainer<PersonUIField>.Item()
				{
					Title = "Удалить",
					TitleColor = titleColor,
					BgColor = bgColor,
					Expandable = true
				};
			}

			fieldContainer.ConfigureRightItem(rightItem);
		}

		/// <summary>
		/// Takes the container's bounds relative to its parent, multiplies them by the current
		/// scale and rounds up. Left 10 at scale 1.5 gives 15, and Bottom 33 at scale 0.5 gives
		/// 16.5, which rounds to 17.
		/// </summary>
		public Rect GetFieldRect()
		{
			return new Rect()
			{
				Left = (int)Math.Ceiling(fieldContainer.Left * ActualScale),
				Top = (int)Math.Ceiling(fieldContainer.Top * ActualScale),
				Right = (int)Math.Ceiling(fieldContainer.Right * ActualScale),
				Bottom = (int)Math.Ceiling(fieldContainer.Bottom * ActualScale)
			};
		}

		public void SetDeletable(bool deletable)
		{
			this.deletable = deletable;
			UpdateRightButton();
		}

		public void SetEditable(bool editable)
		{
			PersonField.Enabled = editable;
			UpdateRightButton();
		}

		public void HideDeleteButton()
		{
			fieldContainer.HideRightItem();
		}

		private void FieldContainer_SwipeStarted(object sender, EventArgs e)
		{
			SwipeStarted?.Invoke(this, EventArgs.Empty);
		}

		private void FieldContainer_RightItemActivated(object sender, EventArgs e)
		{
			Remove?.Invoke(this, EventArgs.Empty);
		}
	}
}
