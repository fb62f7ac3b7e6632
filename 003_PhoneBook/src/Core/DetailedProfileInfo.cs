/*
 * Display model for one line of a profile: title, data, kind, whether it can be called, an
 * optional highlight fragment and extra payload, plus list position flags and a display state.
 */
using System;
using static System.String;

namespace PhoneBook.Core
{
    public class DetailedProfileInfo
    {
        public string Title { get; set; }
        public string Data { get; set; }
        public DetailedProfileInfoType Type { get; set; }
        public bool IsAvailableForCall { get; set; }
        /// <summary>
        /// Part of the text to highlight e.g. highlight query in email(data)
        /// </summary>
        public string HiglightText { get; set; }
        /// <summary>
        /// The defaults describe an item that opens a list and is not its last one.
        /// </summary>
        public bool IsFirst { get; set; } = true;
        public bool IsLast { get; set; } = false;
        public object AdditionalInfo { get; set; }
        /// <summary>
        /// Starts as Full and changes only through SetDisplayState, because the setter is private.
        /// </summary>
        public DetailedProfileInfoDisplayState DisplayState { get; private set; } = DetailedProfileInfoDisplayState.Full;

        /// <summary>
        /// The type-only form gives an empty title and data, with no call option.
        /// </summary>
        public DetailedProfileInfo(DetailedProfileInfoType type) : this(Empty, Empty, type, false)
        {
        }

        public DetailedProfileInfo(string title, string data, DetailedProfileInfoType type, bool isAvailableForCall = false)
        {
            Title = title;
            Data = data;
            Type = type;
            IsAvailableForCall = isAvailableForCall;
        }

        public void SetDisplayState(DetailedProfileInfoDisplayState displayState)
        {
            DisplayState = displayState;
        }
    }
}
