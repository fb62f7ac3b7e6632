/*
 * Order list filters Active, Finished and All, zero to two.
 */
namespace PhoneBook.Core.Orders;

public enum QuickFilter
{
	Active,
	Finished,
	All
}
