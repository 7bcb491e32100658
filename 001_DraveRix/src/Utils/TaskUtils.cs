/*
 * Wraps a value in an already completed task for callers that expect something awaitable.
 */
using System.Threading.Tasks;

namespace DraveRix.Utils
{
    public static class TaskUtils
    {
        public static Task<T> TaskFromResult<T>(T result)
        {
            var tcs = new TaskCompletionSource<T>();
            tcs.SetResult(result);
            return tcs.Task;
        }
    }
}
