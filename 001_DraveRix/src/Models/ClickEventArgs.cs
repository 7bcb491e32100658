/*
 * Event arguments that tell handlers whether a click was a long click; the flag is fixed at
 * construction and is read-only.
 */
using System;

namespace DraveRix.Models
{
    public class ClickEventArgs : EventArgs
    {
        private bool isLongClick;

        public ClickEventArgs(bool pIsLongClick)
        {
            isLongClick = pIsLongClick;
        }

        public bool IsLongClick
        {
            get
            {
                return isLongClick;
            }
        }
    }
}
