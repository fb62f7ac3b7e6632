/*
 * Turns Csdr sheet data into Russian display text and shapes flat member lists into trees.
 * CsdrDeadlineToString picks, by member status, either a dated deadline (the DateTime overload of
 * GetDeadlineString) or a day count (the int overload). GetStatusTitle and CsdrTypeToString map a
 * status or group type to a label. BuildCsdrList replaces each group's Members with the root list
 * that BuildMemberTree returns.
 */
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility;

namespace PhoneBook.Core.Utility
{
    public static class CsdrHelper
	{
        /// <summary>
        /// Statuses split three ways. OnSigning uses only DeadlineDate, checked against today. None
        /// and AwaitingAcceptanceForWork use only DeadlineDay. Every other status prefers
        /// DeadlineDate, checked against DecisionDate or today if there is none, and then falls
        /// back to DeadlineDay. For example, Agreed with a deadline two days before the decision
        /// gives "Просрочено" and expired true whatever today is. Null means there is nothing to
        /// show, and expired becomes true only on the date path.
        /// </summary>
        public static string CsdrDeadlineToString(this Member csdrMember, out bool expired)
        {
            expired = false;
            DateTime? deadlineDate = csdrMember.DeadlineDate;
            int? deadlineDay = csdrMember.DeadlineDay;
            DateTime? decisionDate = csdrMember.DecisionDate;
            bool hasDeadlineDate = deadlineDate != null;
            bool hasDeadlineDay = deadlineDay != null;
            CsdrMemberStatus status = csdrMember.Status;
            switch (status)
            {
                case CsdrMemberStatus.None:
                    break;
                case CsdrMemberStatus.OnSigning:
                    if (hasDeadlineDate)
                    {
                        return GetDeadlineString(((DateTime)deadlineDate).Date, DateTime.Today, out expired);
                    }
                    return null;
                default:
                    if (status != CsdrMemberStatus.AwaitingAcceptanceForWork)
                    {
                        if (hasDeadlineDate)
                        {
                            return GetDeadlineString(deadlineDate.Value.Date, decisionDate?.Date ?? DateTime.Today, out expired);
                        }
                        if (hasDeadlineDay)
                        {
                            return GetDeadlineString(deadlineDay.Value);
                        }
                        return null;
                    }
                    break;
            }
            if (hasDeadlineDay)
            {
                return GetDeadlineString((int)deadlineDay);
            }
            return null;
        }

        /// <summary>
        /// Group.Type is compared case-sensitively. Any value other than SERIAL or PARALLEL gives
        /// null, which also drops the interdepartmental suffix.
        /// </summary>
        public static string CsdrTypeToString(Group group)
        {
            string interdepartmentalPostfix = group.IsInterdepartmental ? " (межведомственное)" : string.Empty; ;
            string newType = string.Empty;
            if (group.Type == "SERIAL")
            {
                newType = "Последовательное";
            }
            else if (group.Type == "PARALLEL")
            {
                newType = "Параллельное";
            }

            if (!string.IsNullOrEmpty(newType))
            {
                return newType + interdepartmentalPostfix;
            }
            return null;
        }

        public static string GetStatusTitle(Member member)
        {
            // The digital-signature suffix wins when both signature flags are set. This suffix is
            // applied only for Agreed and Disagreed.
            string postfixWithSignature(Member roleMember, string statusTitle)
            {
                if (roleMember.HasDigitalSign)
                {
                    return statusTitle + " с ЭП";
                }

                if (roleMember.HasOwnSignature)
                {
                    return statusTitle + " собственноручно";
                }

                return statusTitle;
            }
            // A status outside the listed cases leaves the empty string, not null.
            string title = string.Empty;
            switch (member.Status)
            {
                case CsdrMemberStatus.None:
                    title = "В ожидании";
                    break;
                case CsdrMemberStatus.OnSigning:
                    title = "На согласовании";
                    break;
                case CsdrMemberStatus.Agreed:
                    title = postfixWithSignature(member, "Согласовано");
                    break;
                case CsdrMemberStatus.Disagreed:
                    title = postfixWithSignature(member, "Не согласовано");
                    break;
                case CsdrMemberStatus.Redirected:
                    title = "Перенаправлено";
                    break;
                case CsdrMemberStatus.Interrupted:
                    title = "Прервано";
                    break;
                case CsdrMemberStatus.AwaitingAcceptanceForWork:
                    title = "Ожидает принятия в работу";
                    break;
                case CsdrMemberStatus.Excluded:
                    title = "Исключен";
                    break;
            }

            return title;
        }

		public static bool IsProject(this Member member)
		{
			// Null Actions gives false instead of throwing.
			return member.Actions != null && (member.Actions.Contains(DocumentAction.Approve) || member.Actions.Contains(DocumentAction.ApproveWithRevision));
		}

		public static void BuildCsdrList(CsdrList csdrList)
		{
			foreach (Group group in csdrList.Groups)
			{
				group.Members = BuildMemberTree(group.Members);
			}
		}

		/// <summary>
		/// Parents are looked up only among members already visited, so a child listed before its
		/// parent, or one with an unknown ParentId, stays at the top level. Children lists are
		/// appended to, not cleared, so each must start empty and non-null. Example: [A, B→A, C→B]
		/// returns [A], with A.Children [B] and B.Children [C].
		/// </summary>
		public static List<Member> BuildMemberTree(List<Member> linearMembers)
		{
			var treeMembers = new List<Member>();
			foreach (Member member in linearMembers)
			{
				treeMembers.Add(member);
				if (member.ParentId != null)
				{
					member.Parent = treeMembers.FirstOrDefault((x) => x.Id == member.ParentId);
					if (member.Parent != null)
					{
						member.Parent.Children.Add(member);
					}
				}
			}

			treeMembers.RemoveAll(x => x.Parent != null);
			return treeMembers;
		}


        /// <summary>
        /// A date earlier than relativeDate counts as overdue, but "Сегодня" is checked against the
        /// real today, not relativeDate. The dots in the format are literal, so the text keeps the
        /// form до dd.MM.yyyy in every culture.
        /// </summary>
        private static string GetDeadlineString(DateTime date, DateTime relativeDate, out bool expired)
        {
            if (date < relativeDate)
            {
                expired = true;
                return "Просрочено";
            }

            expired = false;
            if (date == DateTime.Today)
            {
                return "Сегодня";
            }
            return $"до {date.ToString("dd.MM.yyyy")}";
        }

        /// <summary>
        /// Returns the day count followed by whichever of the three noun forms GetWordForm picks
        /// for that number.
        /// </summary>
        private static string GetDeadlineString(int day)
        {
            var dayString = $"{day} {StringUtils.GetWordForm(day, new string[] { "день", "дня", "дней" })}";
            return dayString;
        }
    }
}
