// Stand-in for the M4 order server and HTTP back end: one console program serving both on 127.0.0.1.
// Usage: mono BackEnd.exe [httpPort] [orderPort]   (defaults 8700 8701)
using System;
using System.IO;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        int httpPort = args.Length > 0 ? int.Parse(args[0]) : 8700;
        int orderPort = args.Length > 1 ? int.Parse(args[1]) : 8701;
        string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        Store.Load(Path.Combine(data, "accounts.txt"));
        Market.Load(Path.Combine(data, "symbols.txt"));
        OrderServer.Start(orderPort);
        HttpServer.Start(httpPort);
        Console.WriteLine("BackEnd: HTTP on 127.0.0.1:{0}, order server on 127.0.0.1:{1}", httpPort, orderPort);
        while (true)
        {
            Thread.Sleep(1000);
            lock (Store.Sync)
            {
                Market.Tick();
                Store.Match();
            }
        }
    }
}
