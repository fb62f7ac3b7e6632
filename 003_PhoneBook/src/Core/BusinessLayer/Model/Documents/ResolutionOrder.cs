/*
 * An order inside a resolution as read from the server. DeepCopy clones it together with its
 * nested objects. ToInput flattens it into a ResolutionOrderInput that refers to the question, the
 * curator and the referenced order by server id only.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class ResolutionOrder
    {
        [JsonProperty("id")]
        public string ServerId { get; set; }

        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("isPrivate")]
        public bool IsPrivate { get; set; }

        [JsonProperty("executors")]
        public List<ResolutionTo> Executors { get; set; }

        [JsonProperty("ogQuestion")]
        public OgQuestion OgQuestion { get; set; }

        [JsonProperty("curatorUser")]
        public DocumentUser CuratorUser { get; set; }

        [JsonProperty("addition")]
        public bool Addition { get; set; }

        [JsonProperty("reference")]
        public ResolutionOrderReference Reference { get; set; }

        [JsonProperty("isHidden")]
        public bool IsHidden { get; set; }

        /// <summary>
        /// Copying goes through ResolutionOrderGroup.DeepCopy, which hands back the group copy
        /// already being built when this order is copied from inside that group's own DeepCopy.
        /// </summary>
        [JsonProperty("group")]
        public ResolutionOrderGroup Group { get; set; }
        
        public ResolutionOrder DeepCopy()
        {
            ResolutionOrder copy = new ResolutionOrder
            {
                ServerId = ServerId,
                Number = Number,
                Text = Text,
                IsPrivate = IsPrivate,
                OgQuestion = OgQuestion?.DeepCopy(),
                CuratorUser = CuratorUser?.DeepCopy(),
                Addition = Addition,
                Reference = Reference?.DeepCopy(),
                IsHidden = IsHidden,
                Group = Group?.DeepCopy()
            };
            // A null executor list stays null in the copy, and null entries stay null.
            if (Executors != null)
            {
                copy.Executors = new List<ResolutionTo>();
                foreach (ResolutionTo executor in Executors)
                {
                    copy.Executors.Add(executor?.DeepCopy());
                }
            }
            return copy;
        }

        /// <summary>
        /// Executors must be non-null, and ResolutionTo.ToInput reads each executor's User.
        /// IsHidden and Group are not carried over; ReferenceId is the server id of the order
        /// inside Reference.
        /// </summary>
        public ResolutionOrderInput ToInput()
        {
            return new ResolutionOrderInput
            {
                Id = ServerId,
                Number = Number,
                Text = Text,
                IsPrivate = IsPrivate,
                Executors = Executors.Select(ex => ex.ToInput()).ToList(),
                OgQuestionServerId = OgQuestion?.ServerId,
                CuratorId = CuratorUser?.ServerId,
                ReferenceId = Reference?.Order.ServerId,
                Addition = Addition
            };
        }
    }
}
