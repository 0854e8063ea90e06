/*
 * Turns a booking's stored send state and option bits into a BookingStatus value, returned as an
 * int, using the codes and masks declared here.
 */
using System.Web;

namespace WebAppELS.Models
{
    internal static class M5Bookning
    {
        /// <summary>
        /// GetBookingStatus tests only 0 and 1, so 2 and any other state fall through to the
        /// deleted-not-sent result.
        /// </summary>
        public const int RA_ZBOOKAREA_STATE_NOT_SENT = 0;
        public const int RA_ZBOOKAREA_STATE_SENT = 1;
        public const int RA_ZBOOKAREA_STATE_DELETED_NOT_SENT = 2;

        // Bookns Options-bits
        public const int BOOKAREA_PASS_STARTED = 0x80;
        public const int BOOKAREA_PASS_USED = 0x40;
        public const int BOOKAREA_PASS_FINISHED = 0x20;
        public const int BOOKAREA_PASS_DIRECT = 0x10;
        public const int BOOKAREA_PASS_NOAUTOOFF = 0x08;
        public const int BOOKAREA_PASS_MULTI = 0x04;

        /// <summary>
        /// Every input yields a value and never null. Example: state 1 with bits 0xA0 gives
        /// PassUsedAndFinished, while bits 0xC0 gives PassStarted because the 0x40 bit is not read.
        /// </summary>
        public static int? GetBookingStatus(int state, int bits)
        {
            if (state == RA_ZBOOKAREA_STATE_NOT_SENT)
                return (int)BookingStatus.ZBookAreaStateNotSentYet;
            if (state == RA_ZBOOKAREA_STATE_SENT)
            {
                // This check comes first so that having both bits set outranks either single bit
                // below.
                if ((bits & (BOOKAREA_PASS_STARTED | BOOKAREA_PASS_FINISHED)) == (BOOKAREA_PASS_STARTED | BOOKAREA_PASS_FINISHED))
                {
                    return (int)BookingStatus.ZBookAreaStatePassUsedAndFinished;
                }
                if ((bits & BOOKAREA_PASS_STARTED) == BOOKAREA_PASS_STARTED)
                {
                    return (int)BookingStatus.ZBookAreaStatePassStarted;
                }
                if ((bits & BOOKAREA_PASS_FINISHED) == BOOKAREA_PASS_FINISHED)
                {
                    return (int)BookingStatus.ZBookAreaStatePassFinished;
                }
                return (int)BookingStatus.ZBookAreaStateSent;
            }
            return (int)BookingStatus.ZBookAreaStateDeletedNotSent;
        }
    }
}
