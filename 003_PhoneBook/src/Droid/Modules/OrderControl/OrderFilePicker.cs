using System;
using System.IO;
using Android.App;
using Android.Content;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.Fragment.App;
using PhoneBook.Core.Orders;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid.Modules.OrderControl
{
	/// <summary>
	/// The device's file picker for an order or a comment: registered as its screen is created, it
	/// hands back the picked file copied into the app's folder, to be uploaded from there.
	/// </summary>
	public class OrderFilePicker
	{
		private readonly Fragment fragment;
		private readonly ActivityResultLauncher launcher;

		public OrderFilePicker(Fragment fragment)
		{
			this.fragment = fragment;
			launcher = fragment.RegisterForActivityResult(new ActivityResultContracts.StartActivityForResult(), new ActivityResultCallback<ActivityResult>(result =>
			{
				if (result.ResultCode == (int)Result.Ok && result.Data?.Data != null)
					Picked?.Invoke(this, Copy(result.Data.Data));
			}));
		}

		public event EventHandler<OrderFile> Picked;

		public void Pick()
		{
			launcher.Launch(new Intent(Intent.ActionGetContent).SetType("*/*").PutExtra(Intent.ExtraLocalOnly, true));
		}

		private OrderFile Copy(Android.Net.Uri uri)
		{
			var (localPath, name) = FileHelper.CopyPickedFile(fragment.Context, uri);
			return new OrderFile { FriendlyName = name, LocalPath = localPath, Size = new FileInfo(localPath).Length };
		}
	}
}
