// Stands in for Android.Support.V4.Util.LruCache (support library): a cache of at most maxSize
// entries (each counting 1) that drops the least recently used.
using System.Collections.Generic;

namespace Android.Support.V4.Util
{
    public class LruCache : Java.Lang.Object
    {
        private readonly int mvMaxSize;
        private readonly LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> mvOrder = new LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>();
        private readonly Dictionary<Java.Lang.Object, LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>> mvMap = new Dictionary<Java.Lang.Object, LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>>();

        public LruCache(int pMaxSize)
        {
            if (pMaxSize <= 0)
            {
                throw new System.ArgumentException("maxSize <= 0");
            }
            mvMaxSize = pMaxSize;
        }

        public Java.Lang.Object Get(Java.Lang.Object pKey)
        {
            lock (mvMap)
            {
                if (!mvMap.TryGetValue(pKey, out var lvNode))
                {
                    return null;
                }
                mvOrder.Remove(lvNode);
                mvOrder.AddLast(lvNode);
                return lvNode.Value.Value;
            }
        }

        /// <summary>
        /// A null value is stored here, where Android throws NullPointerException, and there is no
        /// SizeOf or EntryRemoved hook, so each entry counts as 1.
        /// </summary>
        public Java.Lang.Object Put(Java.Lang.Object pKey, Java.Lang.Object pValue)
        {
            lock (mvMap)
            {
                Java.Lang.Object lvPrevious = null;
                if (mvMap.TryGetValue(pKey, out var lvOld))
                {
                    lvPrevious = lvOld.Value.Value;
                    mvOrder.Remove(lvOld);
                }
                mvMap[pKey] = mvOrder.AddLast(new KeyValuePair<Java.Lang.Object, Java.Lang.Object>(pKey, pValue));
                while (mvOrder.Count > mvMaxSize)
                {
                    mvMap.Remove(mvOrder.First.Value.Key);
                    mvOrder.RemoveFirst();
                }
                return lvPrevious;
            }
        }

        public void EvictAll()
        {
            lock (mvMap)
            {
                mvMap.Clear();
                mvOrder.Clear();
            }
        }
    }
}
