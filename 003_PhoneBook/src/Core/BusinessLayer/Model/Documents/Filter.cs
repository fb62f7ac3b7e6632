/*
 * Document filters with Russian Description labels and no EnumMember strings or JSON converter
 * attribute.
 */
using System.ComponentModel;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

public enum Filter
{
	[Description("Календарь")] Calendar,
	[Description("Все")] All,
	[Description("После рассмотрения")] AfterReview,
	[Description("После согласования")] AfterCsdr,
	[Description("После утверждения")] AfterSigning,
}
