/*
 * An executor entry of a resolution order as read from the server: the user, the deadline, control
 * flags, the action, display settings and recurrent control. It can be deep-copied, turned into a
 * ResolutionToInput for sending back, or turned into a MemberModel, and each conversion keeps a
 * different subset of fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class ResolutionTo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("user")]
        public DocumentUser User { get; set; }

        [JsonProperty("execDate")]
        public DateTime? ExecDate { get; set; }

        /// <summary>
        /// The execution date of the first period marked current in the recurrent control; falls
        /// back to ExecDate when there is no recurrent control, no period list or no current
        /// period.
        /// </summary>
        [JsonIgnore]
        public DateTime? CurrentExecDate => RecurrentControl?.Periods?.FirstOrDefault(x => x.IsCurrent)?.ExecDate ?? ExecDate;

        [JsonProperty("execFlag")]
        public int? ExecFlag { get; set; }

        [JsonProperty("isControl")]
        public bool IsControl { get; set; }

        [JsonProperty("isCentralizedControl")]
        public bool IsCentralizedControl { get; set; }

        [JsonProperty("isResp")]
        public bool IsResp { get; set; }

        [JsonProperty("isPlus")]
        public bool IsPlus { get; set; }

        [JsonProperty("unsetControl")]
        public bool UnsetControl { get; set; }

        [JsonProperty("action")]
        public ResolutionAction Action { get; set; }

        [JsonProperty("displaySettings")]
        public List<DisplaySetting> DisplaySettings { get; set; }
        
        [JsonIgnore]
        public DisplaySetting NameHighlightSetting
        {
            // Looks up the setting named highlightNameColor; null when the list is missing or has
            // no such entry, and the first match wins on duplicates.
            get
            {
                var list = DisplaySettings;
                if (list == null)
                {
                    return null;
                }
                return list.FirstOrDefault(x => x.Name == "highlightNameColor");
            }
        }

        [JsonProperty("recurrentControl")]
        public RecurrentControl RecurrentControl { get; set; }

        public ResolutionTo DeepCopy()
        {
            ResolutionTo copy = new ResolutionTo
            {
                Id = Id, 
                User = User?.DeepCopy(),
                ExecDate = ExecDate, 
                ExecFlag = ExecFlag, 
                IsControl = IsControl, 
                IsCentralizedControl = IsCentralizedControl, 
                IsResp = IsResp,
                IsPlus = IsPlus,
                UnsetControl = UnsetControl,
                Action = Action?.DeepCopy(),
                RecurrentControl = RecurrentControl?.DeepCopy()
            };
            // A null list stays null in the copy; each entry must be non-null, since it is
            // dereferenced.
            if (DisplaySettings != null)
            {
                copy.DisplaySettings = new List<DisplaySetting>();
                foreach (DisplaySetting displaySetting in DisplaySettings)
                {
                    copy.DisplaySettings.Add(displaySetting.DeepCopy());
                }
            }
            return copy;
        }
        
        /// <summary>
        /// User must be set, and only its ServerId is sent. IsControl, UnsetControl and
        /// DisplaySettings are not part of the input.
        /// </summary>
        public ResolutionToInput ToInput()
        {
            return new ResolutionToInput
            {
                Id = Id,
                UserId = User.ServerId,
                ExecDate = ExecDate,
                ExecFlag = ExecFlag,
                IsResp = IsResp,
                IsCentralizedControl = IsCentralizedControl,
                IsPlus = IsPlus,
                Action = Action?.ToInput(),
                RecurrentControl = RecurrentControl?.ToInput()
            };
        }

        /// <summary>
        /// Requires a non-null User, which is deep-copied. The member's IsControl is taken from
        /// IsCentralizedControl, and DeadlineDate from ExecDate.
        /// </summary>
        public MemberModel ToMemberModel()
        {
            MemberModel member = new MemberModel
            {
                Id = Id,
                User = User.DeepCopy(),
                DeadlineDate = ExecDate,
                ExecFlag = ExecFlag,
                IsControl = IsCentralizedControl,
                IsResp = IsResp,
                IsPlus = IsPlus
            };
            if (Action != null)
            {
                member.ActionType = Action.Type;
                // ResolutionActionHelper decides from the action which dates apply; for type 2 the
                // stop date is the execution date, and for other types it is the action's own stop
                // date.
                if (ResolutionActionHelper.HasStopDate(Action))
                {
                    if (Action.Type == 2)
                    {
                        member.StopDate = ExecDate;
                    }
                    else
                    {
                        member.StopDate = Action.StopDate;
                    }
                }
                // When the action has a report date, it is the execution date, so for type 2 it
                // equals StopDate.
                if (ResolutionActionHelper.HasReportDate(Action))
                {
                    member.ReportDate = ExecDate;
                }
            }
            // Only period type, offset, iterations and last date are carried into the model; the
            // Periods list is not.
            if (RecurrentControl != null)
            {
                member.RecurrentControl = new RecurrentControlModel
                {
                    PeriodType = RecurrentControl.PeriodType,
                    PeriodOffset = RecurrentControl.PeriodOffset,
                    Iterations = RecurrentControl.Iterations,
                    LastDate = RecurrentControl.LastDate
                };
            }
            return member;
        }
    }
}
