using System;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// A member being edited on screen: an executor of an order or a member of an approval list, with
/// its deadline (a date, or a number of days from today), flags, action and trustees.
/// </summary>
public class MemberModel
{
    public string Id { get; set; }

    public IUser User { get; set; }

    public DateTime? DeadlineDate { get; set; }

    public int? DeadlineDay { get; set; }

    public int? ExecFlag { get; set; }

    public bool IsControl { get; set; }

    public bool UnsetControl { get; set; }

    public bool IsResp { get; set; }

    public bool IsPlus { get; set; }

    public bool IsAssign { get; set; }

    public bool IsAssignEds { get; set; }

    public int? ActionType { get; set; }

    public DateTime? StopDate { get; set; }

    public DateTime? ReportDate { get; set; }

    public RecurrentControlModel RecurrentControl { get; set; }

    public bool CanDrag { get; set; }

    public bool SwipeToDelete { get; set; }

    /// <summary>
    /// The check error shown under the member; null when there is none.
    /// </summary>
    public string Error { get; set; }

    public bool IsTrustee { get; set; }

    /// <summary>
    /// The member a trustee acts for.
    /// </summary>
    public MemberModel Principal { get; set; }

    public bool HasPrincipal => Principal != null;

    public List<MemberModel> Trustees { get; } = new List<MemberModel>();

    /// <summary>
    /// Action type 2 takes the member off control.
    /// </summary>
    public bool IsRemoveFromControlAction => ActionType == 2;

    /// <summary>
    /// The date, or else the day count counted from today.
    /// </summary>
    public DateTime? GetDeadlineDate()
    {
        if (DeadlineDate != null)
            return DeadlineDate;
        if (DeadlineDay != null)
            return DateTime.Today.AddDays(DeadlineDay.Value);
        return null;
    }

    /// <summary>
    /// An approval list member with a day count reads "3 дн."; otherwise the date, e.g.
    /// "05.03.2024", or an empty string.
    /// </summary>
    public string GetDeadlineText(bool isCsdr = false)
    {
        if (isCsdr && DeadlineDay != null)
            return $"{DeadlineDay} дн.";
        return GetDeadlineDate()?.ToString("dd.MM.yyyy") ?? string.Empty;
    }

    /// <summary>
    /// The executor of an order from the member, as ResolutionTo.ToMemberModel reads one back: the
    /// deadline (a day count counted from today), control from IsControl, and the action with its
    /// date only when the action may be set.
    /// </summary>
    public ResolutionTo ToExecutor(bool canSetAction)
    {
        var executor = new ResolutionTo
        {
            Id = Id,
            User = User?.ToDocumentUser(),
            ExecDate = GetDeadlineDate(),
            ExecFlag = ExecFlag,
            IsCentralizedControl = IsControl,
            IsResp = IsResp,
            IsPlus = IsPlus,
            UnsetControl = UnsetControl
        };
        if (canSetAction && ActionType != null)
        {
            var action = new ResolutionAction { Type = ActionType.Value };
            if (ResolutionActionHelper.HasStopDate(action))
            {
                if (action.Type == 2)
                    executor.ExecDate = StopDate;
                else
                    action.StopDate = StopDate;
            }
            if (ResolutionActionHelper.HasReportDate(action))
                executor.ExecDate = ReportDate;
            executor.Action = action;
        }
        if (RecurrentControl != null)
        {
            executor.RecurrentControl = new RecurrentControl
            {
                PeriodType = RecurrentControl.PeriodType,
                PeriodOffset = RecurrentControl.PeriodOffset,
                Iterations = RecurrentControl.Iterations,
                LastDate = RecurrentControl.LastDate
            };
        }
        return executor;
    }

    /// <summary>
    /// The deadline is formatted as "yyyy-MM-dd HH:mm:ss", as in Member.ToCsdrMember.
    /// </summary>
    public NewCsdrMember ToCsdrMember() => new NewCsdrMember
    {
        Id = User?.Identifier,
        Type = CsdrMemberTypeEnum.User,
        DeadlineDay = DeadlineDay,
        DeadlineDate = DeadlineDate?.ToString("yyyy-MM-dd HH:mm:ss"),
        MemberName = User?.Name
    };
}
