/*
 * Serves as an abstract xUnit base class and as the view of a MainPresenter, which connects to the
 * loopback BackEnd and logs in as trader 1001. The constructor blocks until HandleAuthenticated
 * signals or five seconds pass. Order answers arrive through LogInfoOrder, which stores the latest
 * one and signals `answered` for the derived test to wait on.
 */
using System.Net;
using System.Reflection;
using System.Threading;
using MOMS.Comm.Common;
using MOMS.SampleClient.Presenters;
using MOMS.SampleClient.Views;
using Xunit;

namespace M4.Tests
{
    // Trader 1001's order-server client (IMainView) against the private BackEnd: a test deriving from it places orders
    // and receives the answers to what the panels send over the same connection.
    public abstract class TraderClient : IMainView
    {
        /// <summary>
        /// Covers instance members only, so Field and Call cannot reach static members.
        /// </summary>
        protected const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Auto-reset: a Set made before anyone waits stays pending, and each WaitOne consumes it.
        /// </summary>
        protected readonly AutoResetEvent answered = new AutoResetEvent(false);
        protected readonly MainPresenter presenter;
        protected PlaceOrderAnswer answer;
        private readonly BackEndFixture backEnd;
        private readonly AutoResetEvent authenticated = new AutoResetEvent(false);

        protected TraderClient(BackEndFixture backEnd)
        {
            this.backEnd = backEnd;
            // The static trader id is set before the presenter is created.
            MainForm.CurrentTraderId = "1001";
            this.presenter = new MainPresenter(this);
            this.presenter.ConnectAndAuthenticate(true);
            // WaitOne returns false on timeout, so a login that does not finish within 5000 ms
            // fails the test at construction.
            Assert.True(this.authenticated.WaitOne(5000), "trader 1001 could not log in");
        }

        protected static T Field<T>(object o, string name)
        {
            // A missing field makes GetField return null, so GetValue throws
            // NullReferenceException.
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        protected static void Call(object o, string name, params object[] args)
        {
            // With no arguments, null is passed, which Invoke accepts for a parameterless method.
            o.GetType().GetMethod(name, Any).Invoke(o, args.Length == 0 ? null : args);
        }

        public IPAddress ServerAddress { get { return IPAddress.Loopback; } }
        public int ServerPort { get { return this.backEnd.OrderPort; } }
        public string TraderId { get { return "1001"; } }
        public string TraderPassword { get { return "pass1001"; } }
        public void SetTraderPassword(string password) { }
        public void LogInfo(string fmt, params object[] args) { }
        public void LogError(string fmt, params object[] args) { }
        /// <summary>
        /// The answer is stored before Set, so a waiter woken by `answered` reads the new value.
        /// </summary>
        public void LogInfoOrder(PlaceOrderAnswer a, params object[] args) { this.answer = a; this.answered.Set(); }
        public void HandleConnectionLost() { }
        public void HandleAuthenticated() { this.authenticated.Set(); }
        public void HandleAuthenticationFailed() { }
        public void HandleOrderFilledNotification(OrderInfo info) { }
        public void HandleChangePwd(ChangePWDAnswer ans) { }
    }
}
