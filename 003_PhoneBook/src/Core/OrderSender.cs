/*
 * Sends an order to the server through one instance, created on first access: the order is added
 * to the DataManager's incoming or outgoing sending list, marked as sending and seen, and held
 * until its recognition task finishes. Any local audio and files are then uploaded, and the order
 * is created remotely. On success the order leaves its list and OrderSent fires. On any exception
 * the error is logged, the status becomes Error and OrderNotSent fires, but the order stays in its
 * sending list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Utility.Logger;

using PhoneBook.Core.Orders;

namespace PhoneBook.Core
{
	public class OrderSender
	{
		private const string LogTag = "OrderSender";

		public event EventHandler<Order> OrderSendingStarted;
		public event EventHandler<Order> OrderSent;
		public event EventHandler<Order> OrderNotSent;

		private static OrderSender instance = null;
		public static OrderSender Instance
			=> instance ?? (instance = new OrderSender());

		private DataManager DataManager
			=> DataManager.Instance;

		public async Task<bool> Send(Order order)
		{
			try
			{
				var isTodoOrder = IsTodoOrder(order);
				if (isTodoOrder)
				{
					// The Contains check keeps a resent order from being listed twice.
					if (!DataManager.sendingIncomingOrders.Contains(order))
						DataManager.sendingIncomingOrders.Add(order);
				}
				else
				{
					if (!DataManager.sendingOutgoingOrders.Contains(order))
						DataManager.sendingOutgoingOrders.Add(order);
				}

				order.Status = OrderStatus.Sending;
				order.IsSeen = true;

				OrderSendingStarted?.Invoke(this, order);
				await order.RecognitionTask;

				string recordLocalPath = DataManager.GetAudioPath(order.AudioName);
				if (File.Exists(recordLocalPath)
					&& !order.IsAudioSent)
				{
					// The server returns the stored name, and the local recording is renamed to
					// it. IsAudioSent stops a retry from uploading it again.
					order.AudioName = await DataManager.OrderSynchronization.AttachAudioToOrder(recordLocalPath, order.AudioName);
					order.IsAudioSent = true;
					File.Move(recordLocalPath, DataManager.GetAudioPath(order.AudioName));
				}

				foreach (var file in order.Files)
				{
					// Files already uploaded are skipped, so a retry after a partial failure sends
					// only the rest.
					if (!file.IsLocal) continue;

					var serverName = await DataManager.OrderSynchronization.AttachFileToOrder(file.LocalPath, file.FriendlyName);
					File.Move(file.LocalPath, DataManager.FilePath(serverName));
					file.ServerName = serverName;
					file.LocalPath = null;
					order.FilePaths.Add(serverName);
				}

				await DataManager.OrderSynchronization.CreateOder(order);

				if (isTodoOrder)
				{
					DataManager.sendingIncomingOrders.Remove(order);
				}
				else
				{
					DataManager.sendingOutgoingOrders.Remove(order);
				}

				OrderSent?.Invoke(this, order);

				return true;
			}
			catch (Exception ex)
			{
				LogManager.LogError(LogTag, ex.ToString());
				order.Status = OrderStatus.Error;
				OrderNotSent?.Invoke(this, order);
				return false;
			}
		}

		/// <summary>
		/// An order with no executor is treated as incoming.
		/// </summary>
		private bool IsTodoOrder(Order order)
			=> order.Executor == null;
	}
}
