/*
 * Hands out GUID trace IDs and counts them against a limit of ten. Callers check
 * checkAddTracePossible before calling getUniqueId, because getUniqueId itself never refuses and
 * always adds one to the count.
 */
using System;

namespace Dime
{
    class TraceIdMan
    {
        private static readonly int MAXCOUNT = 10;

        public static int CurrentCount { get; set; }

        static TraceIdMan()
        {
            CurrentCount = 0;
        }
        
        /// <summary>
        /// checkt ob max overschreden wordt 
        /// </summary>
        public static bool checkAddTracePossible()
        {
            return CurrentCount < MAXCOUNT;
        }

        public static string getUniqueId()
        {
            CurrentCount++;
            return System.Guid.NewGuid().ToString();
        }
    }
}
