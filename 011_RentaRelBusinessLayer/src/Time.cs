/*
 * Returns the local system clock, and GetUserTime ignores its actor and also returns local
 * DateTime.Now.
 */
using System;

namespace RentaRel.BusinessLayer
{
    public static class Time
    {
        public static DateTime Now
        {
            get
            {
                return DateTime.Now;
            }
        }

        public static DateTime GetUserTime(IActor user)
        {
            return DateTime.Now;
        }

    }
}
