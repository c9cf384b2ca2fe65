extern alias store;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

// Starts the ADOK and store server stand-ins in-process once, on free loopback ports; each test builds a fresh scene.
public static class StoreFixture
{
    static string domain;

    public static string FreeUrl()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port;
    }

    // A new scene on a cleared engine and an empty data folder (a fresh device); runs its first frame.
    public static MenuManagerAr NewScene()
    {
        lock (typeof(StoreFixture))
            if (domain == null)
            {
                if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ADOK_SERVER")))
                {
                    string adok = FreeUrl();
                    AdokServer.Server.Start(adok);
                    Environment.SetEnvironmentVariable("ADOK_SERVER", adok);
                }
                domain = FreeUrl();
                store::StoreServer.Server.Start(domain, "store");
            }
        EngineHost.Reset();
        EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("store-test").FullName;
        var menu = StoreScene.Build(domain, "store");
        EngineHost.Frame();
        return menu;
    }
}
