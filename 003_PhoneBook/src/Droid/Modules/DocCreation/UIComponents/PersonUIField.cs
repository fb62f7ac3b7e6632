using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
	/// <summary>
	/// A person field of the card: the chosen user, or the name found in the files while no user
	/// is chosen for it.
	/// </summary>
	public class PersonUIField : BaseUIField
	{
		private DocumentUser user;
		private string suggestedName;

		public PersonUIField(Context context) : base(context)
		{
		}

		public PersonUIField(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected PersonUIField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public DocumentUser User
		{
			get => user;
			set
			{
				user = value;
				Update();
			}
		}

		public void SetSuggestedName(string name)
		{
			suggestedName = name;
			Update();
		}

		private void Update() => ShowValue(user?.ShortName ?? suggestedName);
	}
}
