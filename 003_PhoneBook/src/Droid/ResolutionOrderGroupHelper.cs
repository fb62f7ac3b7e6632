using System.Collections.Generic;
using System.Linq;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
	public static class ResolutionOrderGroupHelper
	{
		/// <summary>
		/// The points of a resolution from its orders, in the order they come: orders of the same
		/// group (by the group's id) make one point with the group's fields; the orders without a
		/// group make one point without them (a resolution other than an SP project has that point
		/// only, whose orders the form sends).
		/// </summary>
		public static List<ResolutionOrderGroup> GetGroups(IEnumerable<ResolutionOrder> orders)
		{
			var groups = new List<ResolutionOrderGroup>();
			foreach (var order in orders)
			{
				var serverId = order.Group?.ServerId;
				var group = groups.FirstOrDefault(g => g.ServerId == serverId);
				if (group == null)
				{
					group = new ResolutionOrderGroup
					{
						ServerId = serverId,
						Number = order.Group?.Number,
						IsGroupFieldsVisible = serverId != null
					};
					groups.Add(group);
				}
				group.Orders.Add(order);
			}
			return groups;
		}
	}
}
