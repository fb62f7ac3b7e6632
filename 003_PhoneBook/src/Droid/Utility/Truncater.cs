/*
 * Fits text into a given width and number of lines by cutting it and adding a replacement string.
 * Both entry points first measure the full text with StaticLayout and return false with the text
 * unchanged when it already fits. Otherwise they binary search for the longest fit. TruncateText
 * searches over character positions and checks measured height and width. TruncateWords searches
 * over the number of words, checks line count and last line width, and builds the words text with
 * the core Truncater's GetWordsText. The shared layout constants make every measurement the same
 * way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Text;
using PhoneBook.Core.Utility;

namespace PhoneBook.Droid.Utility
{
    public static class Truncater
    {
        static readonly Layout.Alignment alignment = Layout.Alignment.AlignNormal;
        const float spacingMultiplier = 1.0f;
        const float spacingAddition = 0.0f;
        const bool includePadding = false;

        public static bool TruncateText(
            string originalText,
            TextPaint paint,
            int lineHeight,
            string replacement,
            int width,
            int maxLines,
            out string truncatedText)
        {
            Size truncateeSize = MeasureTextHeight(originalText, paint, width);
            // A maxLines of 0 means no limit. Lines are estimated by integer division of height by
            // lineHeight, so a height of 95 with a lineHeight of 30 counts as 3 lines.
            if (maxLines == 0 || string.IsNullOrEmpty(originalText) || truncateeSize.Height / lineHeight <= maxLines)
            {
                truncatedText = originalText;
                return false;
            }

            truncatedText = GetTruncatedText(
                    originalText: originalText,
                    paint: paint,
                    replacement: replacement,
                    maxSize: new Size(width, lineHeight * maxLines),
                    leftIndex: 0,
                    rightIndex: originalText.Length - 1);

            return true;
        }

        /// <summary>
        /// Searches between leftIndex and rightIndex for the last character index whose prefix,
        /// trimmed and followed by the replacement, still fits. prevText holds the best fitting
        /// candidate so far.
        /// </summary>
        private static string GetTruncatedText(
            string originalText,
            TextPaint paint,
            string replacement,
            Size maxSize,
            int leftIndex,
            int rightIndex,
            string prevText = null)
        {
            if (rightIndex - leftIndex <= 1)
            {
                // When the range is exhausted the best fit is returned, or the replacement alone
                // if nothing fit.
                return prevText ?? replacement;
            }

            // Example: a 10-character text starts with left 0 and right 9, tries index 5, and so
            // measures the first 6 characters plus the replacement.
            int itemCount = (int)Math.Ceiling((leftIndex + rightIndex) / 2f);
            var truncatedText = originalText.Substring(0, itemCount + 1).TrimEnd() + replacement;
            var size = MeasureTextHeight(truncatedText, paint, maxSize.Width);
            // A candidate that is too tall moves the upper bound down. One with room to spare, or
            // of equal height within the width, moves the lower bound up and is remembered. Any
            // remaining case returns this candidate.
            if (size.Height > maxSize.Height)
            {
                return GetTruncatedText(
                    originalText: originalText,
                    paint: paint,
                    replacement: replacement,
                    maxSize: maxSize,
                    leftIndex: leftIndex,
                    rightIndex: itemCount,
                    prevText: prevText);
            }
            else if (size.Height < maxSize.Height || (size.Height == maxSize.Height && size.Width <= maxSize.Width))
            {
                return GetTruncatedText(
                    originalText: originalText,
                    paint: paint,
                    replacement: replacement,
                    maxSize: maxSize,
                    leftIndex: itemCount,
                    rightIndex: rightIndex,
                    prevText: truncatedText);
            }

            return truncatedText;
        }

        public static bool TruncateWords(
            List<string> words,
            TextPaint paint,
            int lineHeight,
            string replacement,
            int width,
            int maxLines,
            out string truncatedText,
            string separator = ", ")
        {
            // Built with every word so the check below can decide whether any cutting is needed.
            var fullText = PhoneBook.Core.Utility.Truncater.GetWordsText(words, words.Count, replacement, true, separator);

            Size textSize = MeasureTextHeight(fullText, paint, width);

            if (maxLines == 0 || !words.Any() || textSize.Height / lineHeight <= maxLines)
            {
                truncatedText = fullText;
                return false;
            }

            int itemCount = GetWordCount(
                    words: words,
                    paint: paint,
                    lineHeight: lineHeight,
                    replacement: replacement,
                    width: width,
                    maxLines: maxLines,
                    separator: separator,
                    left: 0,
                    right: words.Count - 1,
                    prevItemCount: 0);

            truncatedText = PhoneBook.Core.Utility.Truncater.GetWordsText(words, itemCount, replacement, true, separator);

            return true;
        }

        /// <summary>
        /// The same binary search as for characters, but over how many words are kept.
        /// prevItemCount starts at 0, so the result is 0 when no tried count fits.
        /// </summary>
        private static int GetWordCount(
            List<string> words,
            TextPaint paint,
            int lineHeight,
            string replacement,
            int width,
            int maxLines,
            string separator,
            int left,
            int right,
            int prevItemCount = 0)
        {
            if (right - left <= 1)
            {
                return prevItemCount;
            }

            int itemCount = (int)Math.Ceiling((left + right) / 2f);
            var text = PhoneBook.Core.Utility.Truncater.GetWordsText(words, itemCount, replacement, true, separator);
            var layout = new StaticLayout(text, paint, width, alignment, spacingMultiplier, spacingAddition, includePadding);

            // A layout with fewer lines, or with the same line count and a last line shorter than
            // the width, counts as a fit and raises the lower bound. Exactly full lines with a
            // full last line end the search at this count.
            if (layout.LineCount > maxLines)
            {
                return GetWordCount(words, paint, lineHeight, replacement, width, maxLines, separator, left, itemCount, prevItemCount);
            }
            else if (layout.LineCount < maxLines || (layout.LineCount == maxLines && layout.GetLineWidth(layout.LineCount - 1) < width))
            {
                return GetWordCount(words, paint, lineHeight, replacement, width, maxLines, separator, itemCount, right, itemCount);
            }

            return itemCount;
        }

        /// <summary>
        /// Returns the widest line and the total height of the text laid out at the given width.
        /// Empty or null text measures 0 by 0.
        /// </summary>
        static Size MeasureTextHeight(string text, TextPaint paint, int width)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new Size(0, 0);
            }

            var layout = new StaticLayout(text, paint, width, alignment, spacingMultiplier, spacingAddition, includePadding);

            int textWidth = 0;
            int textHeight = layout.Height;

            for (int i = 0; i < layout.LineCount; i++)
            {
                int lineWidth = (int)layout.GetLineWidth(i);

                if (textWidth < lineWidth)
                {
                    textWidth = lineWidth;
                }
            }

            return new Size(textWidth, textHeight);
        }

        struct Size
        {
            public int Width { get; set; }
            public int Height { get; set; }

            public Size(int width, int height)
            {
                Width = width;
                Height = height;
            }
        }
    }
}
