// Stand-in for the M4 order server and HTTP back end: the order server. One line per message (MOMS.Comm.Common.WireMessage):
// AUTH, ORDER, PWD, ACTIVE from the client; AUTHOK/AUTHFAIL, ANSWER, FILL, PWDANSWER, ERROR back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MOMS.Comm.Common;

class Session
{
    public StreamWriter Writer;
    public string Trader;

    public void Send(WireMessage m)
    {
        lock (this)
            Writer.WriteLine(m.ToString());
    }
}

static class OrderServer
{
    static readonly List<Session> sessions = new List<Session>();

    public static void Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Store.Filled += Push;
        new Thread(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    static void Push(string trader, OrderInfo fill)
    {
        lock (sessions)
            foreach (Session s in sessions)
                if (s.Trader == trader)
                    try { s.Send(fill.ToMessage("FILL")); } catch (Exception) { }
    }

    static WireMessage Error(string code, string text)
    {
        WireMessage m = new WireMessage("ERROR");
        m["code"] = code;
        m["text"] = text;
        return m;
    }

    static void Serve(TcpClient client)
    {
        Session session = new Session { Writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true } };
        lock (sessions)
            sessions.Add(session);
        try
        {
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                lock (Store.Sync)
                {
                    WireMessage reply = Handle(session, WireMessage.Parse(line));
                    if (reply != null)
                        session.Send(reply);
                }
            }
        }
        catch (Exception)
        {
        }
        lock (sessions)
            sessions.Remove(session);
        client.Close();
        Console.WriteLine("{0:HH:mm:ss} trader {1} disconnected", DateTime.Now, session.Trader);
    }

    static WireMessage Handle(Session session, WireMessage m)
    {
        Account account;
        switch (m.Kind)
        {
            case "AUTH":
                if (!Store.Accounts.TryGetValue(m["trader"], out account) || account.Password != m["password"])
                    return new WireMessage("AUTHFAIL") { ["code"] = "101", ["text"] = "Invalid trader id or password" };
                session.Trader = account.Id;
                Console.WriteLine("{0:HH:mm:ss} trader {1} logged in", DateTime.Now, account.Id);
                return new WireMessage("AUTHOK") { ["trader"] = account.Id };
            case "ACTIVE":
                return null; // heartbeat: keeps the connection, needs no answer
        }
        if (session.Trader == null)
            return Error("102", "Not logged in");
        if (m.Kind == "PWD")
        {
            bool ok = m["trader"] == session.Trader && Store.ChangePassword(session.Trader, m["password"]);
            return new WireMessage("PWDANSWER") { ["ok"] = ok.ToString() };
        }
        if (m.Kind != "ORDER")
            return Error("103", "Unknown request " + m.Kind);
        string error;
        PlaceOrderAnswer answer = Store.Place(session.Trader, OrderInfo.FromMessage(m), out error);
        Console.WriteLine("{0:HH:mm:ss} trader {1}: {2}", DateTime.Now, session.Trader, answer != null ? answer.Message : error);
        return answer != null ? answer.ToMessage() : Error("103", error);
    }
}
