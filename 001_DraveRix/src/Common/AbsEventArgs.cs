using System;

namespace DraveRix.Common
{
    /// <summary>
    /// Event arguments that carry one value of the sender's choosing.
    /// </summary>
    public class AbsEventArgs<T> : EventArgs
    {
        public AbsEventArgs(T pValue)
        {
            Value = pValue;
        }

        public T Value { get; private set; }
    }
}
