/*
 * Holds two market index quotes side by side, a left one and a right one, as flat string
 * properties for display. SetLeftData and SetRightData each copy all twelve fields of one
 * IndexModel into their own side, leaving the other side untouched. Values are taken at the time
 * of the call, so later reassignments on the model are not reflected. All members are plain
 * auto-properties, so setting them raises no change notification.
 */
using DraveRix.Models.RespModel;
using DraveRix.Utils;

namespace DraveRix
{
    public class MarqueeViewModel
    {
        public string LeftID { get; set; }
        public string LeftSymbol { get; set; }
        public string LeftDesp { get; set; }
        public string LeftLast { get; set; }
        public string LeftOpen { get; set; }
        public string LeftClose { get; set; }
        public string LeftPrevClose { get; set; }
        public string LeftHigh { get; set; }
        public string LeftLow { get; set; }
        public string LeftTurnover { get; set; }
        public string LeftChange { get; set; }
        public string LeftPctChange { get; set; }
        public string RightID { get; set; }
        public string RightSymbol { get; set; }
        public string RightDesp { get; set; }
        public string RightLast { get; set; }
        public string RightOpen { get; set; }
        public string RightClose { get; set; }
        public string RightPrevClose { get; set; }
        public string RightHigh { get; set; }
        public string RightLow { get; set; }
        public string RightTurnover { get; set; }
        public string RightChange { get; set; }
        public string RightPctChange { get; set; }

        /// <summary>
        /// A null model throws NullReferenceException before any field is set.
        /// </summary>
        public void SetLeftData(IndexModel model)
        {
            LeftID = model.ID;
            LeftSymbol = model.Symbol;
            LeftDesp = model.Desp;
            LeftLast = model.Last;
            LeftOpen = model.Open;
            LeftClose = model.Close;
            LeftPrevClose = model.PrevClose;
            LeftHigh = model.High;
            LeftLow = model.Low;
            LeftTurnover = model.Turnover;
            LeftChange = model.Change;
            LeftPctChange = model.PctChange;
        }

        /// <summary>
        /// Same copy for the right side; the two setters are independent and can be called in
        /// either order.
        /// </summary>
        public void SetRightData(IndexModel model)
        {
            RightID = model.ID;
            RightSymbol = model.Symbol;
            RightDesp = model.Desp;
            RightLast = model.Last;
            RightOpen = model.Open;
            RightClose = model.Close;
            RightPrevClose = model.PrevClose;
            RightHigh = model.High;
            RightLow = model.Low;
            RightTurnover = model.Turnover;
            RightChange = model.Change;
            RightPctChange = model.PctChange;
        }
    }
}
