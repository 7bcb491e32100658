using System;
using Xamarin.Forms;

namespace DraveRix.Common
{
    /// <summary>
    /// Runs an action on the main thread every interval between Start and Stop.
    /// </summary>
    public class RecurringTask
    {
        private readonly Action mvAction;
        private readonly TimeSpan mvInterval;
        private int mvGeneration;

        public RecurringTask(Action pAction, TimeSpan pInterval)
        {
            mvAction = pAction;
            mvInterval = pInterval;
        }

        public bool IsRuning { get; private set; }

        public void Start()
        {
            if (IsRuning)
            {
                return;
            }
            IsRuning = true;
            int lvGeneration = ++mvGeneration;
            Device.StartTimer(mvInterval, () =>
            {
                if (!IsRuning || lvGeneration != mvGeneration)
                {
                    return false;
                }
                mvAction();
                return true;
            });
        }

        public void Stop()
        {
            IsRuning = false;
        }
    }
}
