/*
 * Internal contract for models holding a settable list of DigitalSignInput items.
 */
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

internal interface IDigitalSignList
{
	List<DigitalSignInput> DigitalSignList { get; set; }
}
