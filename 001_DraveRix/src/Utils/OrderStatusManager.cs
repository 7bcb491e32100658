/*
 * Groups raw OrderStatus codes into three end-user states, Pending, FullyFiled and Cancelled, and
 * answers whether a given code belongs to a given state. Each state has its own static array of
 * codes. IsEndUserStatusByOrderStatus picks the array for the requested state and scans it. The
 * three arrays share no code, so a code matches at most one state, and a code listed in none of
 * them matches no state.
 */
using DraveRix.Enums.String;

namespace DraveRix.Utils
{
    public class OrderStatusManager
    {
        public OrderStatusManager()
        {

        }

        static EndUserStatus[] allEndUserStatus =
        {
            EndUserStatus.Pending,
            EndUserStatus.FullyFiled,
            EndUserStatus.Cancelled
        };

        /// <summary>
        /// 22 codes that count as pending. A code added here must not also appear in another array,
        /// or it would match two states.
        /// </summary>
        static OrderStatus[] pendingStatus = {
            OrderStatus.BIX,
            OrderStatus.BMS,
            OrderStatus.BPM,
            OrderStatus.IAV,
            OrderStatus.MPA,
            OrderStatus.MPS,
            OrderStatus.MSD,
            OrderStatus.PAI,
            OrderStatus.PAP,
            OrderStatus.PSB,
            OrderStatus.SOI,
            OrderStatus.SOR,
            OrderStatus.STB,
            OrderStatus.PEX,
            OrderStatus.CON,
            OrderStatus.COI,
            OrderStatus.OCO,
            OrderStatus.OCI,
            OrderStatus.PRJ,
            OrderStatus.CDP,
            OrderStatus.SPO,
            OrderStatus.SPP};

        /// <summary>
        /// 7 codes grouped as filled.
        /// </summary>
        static OrderStatus[] fullyFiledStatus = {
            OrderStatus.CPD,
            OrderStatus.FLL,
            OrderStatus.PXP,
            OrderStatus.PAL,
            OrderStatus.ALT,
            OrderStatus.CDF,
            OrderStatus.SPF};

        /// <summary>
        /// 9 codes grouped as cancelled.
        /// </summary>
        static OrderStatus[] cancelledStatus = {
            OrderStatus.CAN,
            OrderStatus.EXP,
            OrderStatus.KLL,
            OrderStatus.REJ,
            OrderStatus.DEA,
            OrderStatus.CDC,
            OrderStatus.CDE,
            OrderStatus.SPC,
            OrderStatus.SPE};

        public static bool IsEndUserStatusByOrderStatus(EndUserStatus pEndUserStatus, OrderStatus pOrderStatus)
        {
            bool isEndUserStatus = false;
            // Linear scan of at most 22 entries that stops at the first match. For example,
            // (Cancelled, REJ) finds REJ in cancelledStatus and returns true, while (Pending, REJ)
            // scans all of pendingStatus and returns false.
            switch (pEndUserStatus)
            {
                case EndUserStatus.Pending:
                    {
                        foreach (OrderStatus status in pendingStatus)
                        {
                            if (status == pOrderStatus)
                            {
                                isEndUserStatus = true;
                                break;
                            }
                        }
                    }
                    break;
                case EndUserStatus.FullyFiled:
                    {
                        foreach (OrderStatus status in fullyFiledStatus)
                        {
                            if (status == pOrderStatus)
                            {
                                isEndUserStatus = true;
                                break;
                            }
                        }
                    }
                    break;
                case EndUserStatus.Cancelled:
                    {
                        foreach (OrderStatus status in cancelledStatus)
                        {
                            if (status == pOrderStatus)
                            {
                                isEndUserStatus = true;
                                break;
                            }
                        }
                    }
                    break;
                // Any other EndUserStatus value, including a cast number with no named member,
                // leaves the result false.
                default:
                    break;
            }

            return isEndUserStatus;
        }
    }
}
