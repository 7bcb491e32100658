// Stands in for Com.Baidu.Android.Pushservice.PushMessageReceiver (Baidu Cloud Push): the
// receiver an app derives to hear bind results, messages and tag results.
using System.Collections.Generic;
using Android.Content;

namespace Com.Baidu.Android.Pushservice
{
    /// <summary>
    /// Unlike Baidu's receiver, this class has no OnReceive that turns push broadcasts into these
    /// callbacks.
    /// </summary>
    public abstract class PushMessageReceiver : BroadcastReceiver
    {
        public abstract void OnBind(Context pContext, int pErrorCode, string pAppid, string pUserId, string pChannelId, string pRequestId);

        public abstract void OnMessage(Context pContext, string pMessage, string pCustomContentString);

        public abstract void OnNotificationArrived(Context pContext, string pTitle, string pDescription, string pCustomContentString);

        public abstract void OnNotificationClicked(Context pContext, string pTitle, string pDescription, string pCustomContentString);

        public abstract void OnSetTags(Context pContext, int pErrorCode, IList<string> pSuccessTags, IList<string> pFailTags, string pRequestId);

        public abstract void OnDelTags(Context pContext, int pErrorCode, IList<string> pSuccessTags, IList<string> pFailTags, string pRequestId);

        public abstract void OnListTags(Context pContext, int pErrorCode, IList<string> pTags, string pRequestId);

        public abstract void OnUnbind(Context pContext, int pErrorCode, string pRequestId);
    }
}
