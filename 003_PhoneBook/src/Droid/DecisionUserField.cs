/*
 * Shows the selected user in a decision-field row, or a grey placeholder when no user is set. For
 * a JoinAgreementGroup it adds a list of member names below the name. In the measure pass that
 * list is cut to two lines ending in a clickable "more" label, and tapping the label expands it to
 * all names and requests a new layout. SetData stores the user, resets the expansion and switches
 * which views are visible. MeasureAndLayout then measures and places only the visible ones, in the
 * same two-pass scheme as the other decision fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Utility;
using Truncater = PhoneBook.Droid.Utility.Truncater;
using Font = PhoneBook.Droid.Font;
using PhoneBook.Droid;

namespace PhoneBook.Droid
{
    public class DecisionUserField : BaseDecisionField
    {
        public event EventHandler EditClicked;
        
        private TextView userNameView;
        private TextView groupUsersView;
        private TextView placeholderView;
        /// <summary>
        /// Null means no selection; UpdateContentVisibility then shows only the placeholder.
        /// </summary>
        private IUser user;
        /// <summary>
        /// Reset to false by SetData, so each newly shown user starts collapsed, and set to true by
        /// the "more" link.
        /// </summary>
        private bool isGroupUserNamesExpanded;
        /// <summary>
        /// Loaded in Initialize and used both as the truncation suffix and to find where the
        /// clickable span starts.
        /// </summary>
        private string moreText;

        public DecisionUserField(Context context) : base(context)
        {
        }

        public DecisionUserField(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DecisionUserField(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public DecisionUserField(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected DecisionUserField(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// This is set-only and writes straight into the placeholder view. It needs Initialize to
        /// have run so that view exists.
        /// </summary>
        public string Placeholder { set => placeholderView.Text = value; }

        protected override void Initialize()
        {
            base.Initialize();
            
            userNameView = new TextView(Context)
            {
                Clickable = true,
                Ellipsize = TextUtils.TruncateAt.End
            };
            userNameView.SetSingleLine(true);
            userNameView.SetTextSize(Android.Util.ComplexUnitType.Sp, 17);
            userNameView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            userNameView.SetTextColor(GetColor(Resource.Color.black_color));
            // Name and placeholder taps raise EditClicked only while Editable. The edit button
            // raises it unconditionally.
            userNameView.Click += (a, b) => { if (Editable) FireEditEvent(); };
            AddView(userNameView);

            groupUsersView = new TextView(Context)
            {
                MovementMethod = LinkMovementMethod.Instance
            };
            groupUsersView.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
            groupUsersView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            groupUsersView.SetTextColor(GetColor(Resource.Color.black_color));
            AddView(groupUsersView);
            
            placeholderView = new TextView(Context)
            {
                Ellipsize = TextUtils.TruncateAt.End
            };
            placeholderView.SetSingleLine(true);
            placeholderView.SetTextSize(Android.Util.ComplexUnitType.Sp, 17);
            placeholderView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            placeholderView.SetTextColor(GetColor(Resource.Color.decision_field_hint_color));
            placeholderView.Click += (a, b) => { if (Editable) FireEditEvent(); };
            AddView(placeholderView);

            moreText = Context.GetText(Resource.String.more);
            // Runs with user still null, so a new field shows only the placeholder.
            UpdateContentVisibility();
        }

        protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
        {
            var width = size.Width;
            var w = width - (InnerOffsetHorizontal * 2);

            var y = VerticalOffset;
            var editButtonVisible = EditButton.IsVisible();
            if (editButtonVisible && !needLayout)
            {
                EditButton.Measure();
            }
            
            var textW = w;
            if (editButtonVisible)
            {
                textW -= EditButtonMarginLeft + EditButton.MeasuredWidth - EditButton.PaddingRight;
            }

            int lineY = y;
            if (TitleView.IsVisible())
            {
                if (needLayout)
                {
                    TitleView.Layout(InnerOffsetHorizontal, y);
                }
                else
                {
                    TitleView.Measure(textW);
                }
                // A fixed 2dp gap separates the title from the name in this field only.
                y += TitleView.MeasuredHeight + ViewUtil.DpToPxInt(2f);
            }

            if (userNameView.IsVisible())
            {
                if (needLayout)
                {
                    userNameView.Layout(InnerOffsetHorizontal, y);
                }
                else
                {
                    userNameView.Measure(textW);
                }
                y += userNameView.MeasuredHeight;
            }
            
            if (groupUsersView.IsVisible())
            {
                y += GetDimensionInt(Resource.Dimension.size_5);
                // The group view is visible only when the user is non-null and has member names.
                // In that case the name view is visible too and was measured just above in this
                // pass.
                var groupUserNames = GetGroupUserNames(user);
                if (needLayout)
                {
                    groupUsersView.Layout(InnerOffsetHorizontal, y);
                }
                else
                {
                    // The member list is limited to the name view's measured width from a few
                    // lines earlier, not to textW.
                    var maxLineWidth = userNameView.MeasuredWidth;
                    bool truncated;
                    string fittedContent;
                    if (isGroupUserNamesExpanded)
                    {
                        truncated = false;
                        fittedContent = PhoneBook.Core.Utility.Truncater.GetWordsText(groupUserNames, groupUserNames.Count, string.Empty, false, ", ");
                    }
                    else
                    {
                        var textPaint = new TextPaint
                        {
                            AntiAlias = true,
                            TextSize = groupUsersView.TextSize
                        };
                        textPaint.SetTypeface(groupUsersView.Typeface);
                        // This fits the names into at most 2 lines of the text view's line height,
                        // using a paint that copies the view's size and typeface. It returns true
                        // when names had to be dropped in favour of moreText.
                        truncated = Truncater.TruncateWords(groupUserNames, textPaint, (int)groupUsersView.LineHeight, moreText, maxLineWidth, 2, out fittedContent, ", ");
                    }
                    if (truncated)
                    {
                        var styles = new List<Java.Lang.Object>
                        {
                            new ForegroundColorSpan(GetColor(Resource.Color.link_color)),
                            new CustomClickableSpan(() => {
                                // Expanding is one-way until the next SetData. RequestLayout
                                // triggers a new measure pass, which takes the expanded branch and
                                // shows every name.
                                isGroupUserNamesExpanded = true;
                                RequestLayout();
                            })
                        };
                        var spannableString = new SpannableString(fittedContent);
                        foreach (var style in styles)
                        {
                            // The last moreText.Length characters are treated as the "more" label,
                            // so only they get the link colour and the click handler.
                            spannableString.SetSpan(style, fittedContent.Length - moreText.Length, fittedContent.Length, SpanTypes.ExclusiveExclusive);
                        }
                        groupUsersView.TextFormatted = spannableString;
                    }
                    else
                    {
                        groupUsersView.Text = fittedContent;
                    }
                    // The text is rebuilt on every measure pass before measuring, so the measured
                    // height always matches the current expanded or collapsed state.
                    groupUsersView.Measure(maxLineWidth);
                }
                y += groupUsersView.MeasuredHeight;
            }
            
            if (placeholderView.IsVisible())
            {
                if (needLayout)
                {
                    placeholderView.Layout(InnerOffsetHorizontal, y);
                }
                else
                {
                    placeholderView.Measure(textW);
                }
                y += placeholderView.MeasuredHeight;
            }
            
            if (editButtonVisible && needLayout)
            {
                // This centres the button over the block from lineY to y. Example: lineY 16, y 100
                // and a button 48 high give 16 + (84 - 48) / 2 = 34.
                EditButton.Layout(width - EditButton.MeasuredWidth + EditButton.PaddingRight - InnerOffsetHorizontal, lineY + (y - lineY - EditButton.MeasuredHeight) / 2);
            }

            y += VerticalOffset;
            if (needLayout)
            {
                Separator.Layout(InnerOffsetHorizontal, y - Separator.MeasuredHeight);
            }
            else
            {
                Separator.Measure(w);
            }
            return new Android.Util.Size(width, y);
        }

        protected override void OnEditButtonClick()
        {
            FireEditEvent();
        }

        public void SetData(IUser user)
        {
            this.user = user;
            // Prefers ShortName, then Name, and uses an empty string when the user is null or both
            // names are null.
            userNameView.Text = user?.ShortName ?? user?.Name ?? "";
            isGroupUserNamesExpanded = false;
            UpdateContentVisibility();
        }

        public void SetEnabled(bool enabled)
        {
            Enabled = enabled;
            // Besides disabling the view, this dims it to 40% opacity so the state is visible.
            Alpha = enabled ? 1f : 0.4f;
        }
        
        private List<string> GetGroupUserNames(IUser user)
        {
            var list = new List<string>();
            if (user is JoinAgreementGroup group)
            {
                // Each member contributes ShortName, or FullName when ShortName is null. Any other
                // IUser yields an empty list.
                list.AddRange(group.Users.Select(x => x.ShortName ?? x.FullName));
            }
            return list;
        }

        private void UpdateContentVisibility()
        {
            if (user == null)
            {
                ViewUtil.MakeGone(userNameView);
                ViewUtil.MakeGone(groupUsersView);
                ViewUtil.MakeVisible(placeholderView);
            }
            else
            {
                ViewUtil.MakeVisible(userNameView);
                // For a non-group user this list is empty, so the group view is hidden and only
                // the name shows.
                groupUsersView.SetVisibility(GetGroupUserNames(user).Any());
                ViewUtil.MakeGone(placeholderView);
            }
        }

        private void FireEditEvent()
        {
            EditClicked?.Invoke(this, EventArgs.Empty);
        }
    }

}
