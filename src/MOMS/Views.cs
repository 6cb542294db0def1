// What the presenters need from the main window and from the three orders views.
using System.Net;
using MOMS.Comm.Common;

namespace MOMS.SampleClient.Views
{
    /// <summary>
    /// The main window as the presenter sees it. It gives the connection address and the
    /// credentials to read, and takes logging plus the callbacks for connection loss, the login
    /// result, order fills and password-change answers.
    /// </summary>
    public interface IMainView
    {
        IPAddress ServerAddress { get; }
        int ServerPort { get; }
        string TraderId { get; }
        string TraderPassword { get; }
        void SetTraderPassword(string password);
        void LogInfo(string fmt, params object[] args);
        void LogError(string fmt, params object[] args);
        void LogInfoOrder(PlaceOrderAnswer answer, params object[] args);
        void HandleConnectionLost();
        void HandleAuthenticated();
        void HandleAuthenticationFailed();
        void HandleOrderFilledNotification(OrderInfo info);
        void HandleChangePwd(ChangePWDAnswer ans);
    }

    /// <summary>
    /// An orders view needs only info and error logging.
    /// </summary>
    public interface IOrdersView
    {
        void LogInfo(string format, params object[] args);
        void LogError(string format, params object[] args);
    }
}
