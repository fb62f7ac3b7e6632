/*
 * Circular easing curves: t is elapsed time, b the start value, c the total change and d the
 * duration. t should stay in 0..d, because outside that range the square-root argument turns
 * negative and the result is NaN.
 */
using System;

namespace PhoneBook.Droid
{
    public static class AnimationFunctions
    {
        #region Publics

        /// <summary>
        /// Eases in. At t = 0 it returns b; at t = d, position is 1, so -c * (0 - 1) + b gives b +
        /// c.
        /// </summary>
        public static float CalculateCircEasyInValue(float t, float b, float c, float d)
        {
            var start = -c;
            float e = 1;

            var position = t / d;
            t = position;
            return start * ((float)Math.Sqrt(e - position * t) - 1) + b;
        }

        /// <summary>
        /// Splits the duration into two halves. At t = d/2, t becomes 1 and the second branch gives
        /// c/2 * (0 + 1) + b = b + c/2; at t = d it returns b + c.
        /// </summary>
        public static float CalculateCircEasyOutValue(float t, float b, float c, float d)
        {
            if ((t /= d / 2) < 1)
            {
                return -c / 2 * ((float)Math.Sqrt(1 - t * t) - 1) + b;
            }

            var start = c / 2;
            float e = 1;

            var position = t - 2;
            t = position;

            return start * ((float)Math.Sqrt(e - position * t) + 1) + b;
        }

        #endregion
    }
}
