// Stand-in for Android.Provider.ContactsContract: the names of the contacts provider's MIME types,
// columns and intent extras that an app puts into an "insert or edit contact" intent.
namespace Android.Provider
{
	public static class ContactsContract
	{
		public static class Contacts
		{
			public const string ContentItemType = "vnd.android.cursor.item/contact";
		}

		public static class Data
		{
			public static class InterfaceConsts
			{
				public const string Mimetype = "mimetype";
			}
		}

		public static class Intents
		{
			public static class Insert
			{
				public const string Name = "name";
				public const string Notes = "notes";
				public const string Data = "data";
			}
		}

		public static class CommonDataKinds
		{
			public static class Organization
			{
				public const string ContentItemType = "vnd.android.cursor.item/organization";
				public const string Company = "data1";
				public const string Title = "data4";
			}

			public static class StructuredPostal
			{
				public const string ContentItemType = "vnd.android.cursor.item/postal-address_v2";
				public const string FormattedAddress = "data1";

				public static class InterfaceConsts
				{
					public const string Type = "data2";
				}
			}

			public static class Phone
			{
				public const string ContentItemType = "vnd.android.cursor.item/phone_v2";
				public const string Number = "data1";

				public static class InterfaceConsts
				{
					public const string Type = "data2";
				}
			}

			public static class Email
			{
				public const string ContentItemType = "vnd.android.cursor.item/email_v2";
				public const string Address = "data1";

				public static class InterfaceConsts
				{
					public const string Type = "data2";
				}
			}

			public static class Photo
			{
				public const string ContentItemType = "vnd.android.cursor.item/photo";
			}

			public enum PostalAddressType
			{
				Home = 1,
				Work = 2,
				Other = 3,
			}

			/// <summary>
			/// Only some of Android's phone types are named here; the ones given keep Android's
			/// numbers.
			/// </summary>
			public enum PhoneDataKind
			{
				Home = 1,
				Mobile = 2,
				Work = 3,
				FaxWork = 4,
			}

			public enum EmailDataKind
			{
				Home = 1,
				Work = 2,
				Other = 3,
			}
		}
	}
}
