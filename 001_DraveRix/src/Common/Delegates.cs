using DraveRix.Models.RespModel;

namespace DraveRix.Common
{
    /// <summary>
    /// Called by a service with the parsed reply of its request.
    /// </summary>
    public delegate void OnRespCallback(AbsRespModel model);

    public delegate void OK_ClickHandler(object sender, System.EventArgs e);

    public delegate void CallBackDelegate(object pMessage);

    public delegate void CallToolDelegate(object pMessage);
}
