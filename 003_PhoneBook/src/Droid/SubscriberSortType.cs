/*
 * Subscriber orderings by rank, subdivision or alphabet.
 */
namespace PhoneBook.Droid;

public enum SubscriberSortType
{
	Rank,
	Subdivisions,
	Alphabet
}
