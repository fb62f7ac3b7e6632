/*
 * Single shared hub that turns received FCM notifications into .NET events. Each raise method
 * wraps its data in event args and invokes the matching event, or does nothing when no handler is
 * subscribed. The private constructor means publishers and subscribers must meet through Instance.
 */
using System;

namespace PhoneBook.Droid
{
	/// <summary>
	///     Класс для обработки получения уведомления FCM
	/// </summary>
	public class PushNotificationHandler
	{
		#region Static properties

		private static PushNotificationHandler instance;

		/// <summary>
		///     Статический экземпляр
		/// </summary>
		public static PushNotificationHandler Instance => instance ??= new PushNotificationHandler();

		#endregion

		#region Constructors

		private PushNotificationHandler() { }

		#endregion
		
		#region Methods

		/// <summary>
		/// The folderIds array is stored in the args as given, not copied, so a null array reaches
		/// handlers as null.
		/// </summary>
		public void RaiseDocumentNotificationReceived(object sender, string[] folderIds) {
			DocumentNotificationReceived?.Invoke(sender, new DocumentEventArgs(folderIds));
		}

		/// <summary>
		/// Subscribers receive only the order's server id and must look up the order details
		/// themselves.
		/// </summary>
		public void RaiseOrderNotificationReceived(object sender, string orderServerId) {
			OrderNotificationReceived?.Invoke(sender, new OrderEventArgs(orderServerId));
		}

		#endregion

		public event EventHandler<DocumentEventArgs> DocumentNotificationReceived;
		public event EventHandler<OrderEventArgs> OrderNotificationReceived;

		#region Nested classes

		public class DocumentEventArgs : EventArgs {
			public string[] FolderIds { get; private set; }

			public DocumentEventArgs(string[] folderIds) {
				FolderIds = folderIds;
			}
		}

		public class OrderEventArgs : EventArgs {
			public string OrderServerId { get; private set; }

			public OrderEventArgs(string orderServerId) {
				OrderServerId = orderServerId;
			}
		}

		#endregion
	}
}
