using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// Recurrent control of an executor as the server sends it: every PeriodOffset periods of
/// PeriodType, ending after Iterations repeats or on LastDate, with the periods worked out.
/// </summary>
public class RecurrentControl
{
    [JsonProperty("periodType")]
    public RecurrentControlPeriodType PeriodType { get; set; }

    [JsonProperty("periodOffset")]
    public int PeriodOffset { get; set; }

    [JsonProperty("iterations")]
    public int? Iterations { get; set; }

    [JsonProperty("lastDate")]
    public DateTime? LastDate { get; set; }

    [JsonProperty("periods")]
    public List<RecurrentControlPeriod> Periods { get; set; }

    public RecurrentControl DeepCopy()
    {
        return new RecurrentControl
        {
            PeriodType = PeriodType,
            PeriodOffset = PeriodOffset,
            Iterations = Iterations,
            LastDate = LastDate,
            Periods = Periods?.Select(x => x.DeepCopy()).ToList()
        };
    }

    public RecurrentControlInput ToInput()
    {
        return new RecurrentControlInput
        {
            PeriodType = PeriodType,
            PeriodOffset = PeriodOffset,
            Iterations = Iterations,
            LastDate = LastDate
        };
    }
}

/// <summary>
/// One period of a recurrent control: its number N and its deadline.
/// </summary>
public class RecurrentControlPeriod
{
    [JsonProperty("n")]
    public int N { get; set; }

    [JsonProperty("isCurrent")]
    public bool IsCurrent { get; set; }

    [JsonProperty("execDate")]
    public DateTime ExecDate { get; set; }

    public RecurrentControlPeriod DeepCopy()
    {
        return new RecurrentControlPeriod
        {
            N = N,
            IsCurrent = IsCurrent,
            ExecDate = ExecDate
        };
    }
}
