using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// The editable schedule of a recurrent control on an executor being edited.
/// </summary>
public class RecurrentControlModel
{
    public RecurrentControlPeriodType PeriodType { get; set; }

    public int PeriodOffset { get; set; }

    public int? Iterations { get; set; }

    public DateTime? LastDate { get; set; }

    /// <summary>
    /// A count of repeats wins over a last date; with neither the control has no end.
    /// </summary>
    public RecurrentControlEndingType GetEndingType()
    {
        if (Iterations != null)
            return RecurrentControlEndingType.Iterations;
        if (LastDate != null)
            return RecurrentControlEndingType.Date;
        return RecurrentControlEndingType.NoDate;
    }
}
