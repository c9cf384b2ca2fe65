extern alias store;
using System.Globalization;
using UnityEngine;

// Starts the ADOK and store server stand-ins in-process once, on free loopback ports; each test builds a fresh scene.
public static class StoreFixture
{
    static string domain;

    // A new scene on a cleared engine and an empty data folder (a fresh device); runs its first frame.
    public static MenuManagerAr NewScene()
    {
        // Lock and null check start the servers only once per process, whichever test comes first.
        lock (typeof(StoreFixture))
            if (domain == null)
            {
                // An ADOK_SERVER already set in the environment is kept.
                if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ADOK_SERVER")))
                    Environment.SetEnvironmentVariable("ADOK_SERVER", AdokServer.Server.Start("http://127.0.0.1:0").Urls.First());
                // Port 0 lets the OS pick a free port; the first URL carries the one actually
                // bound.
                domain = store::StoreServer.Server.Start("http://127.0.0.1:0", "store").Urls.First();
            }
        EngineHost.Reset();
        EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("store-test").FullName;
        var menu = StoreScene.Build(domain, "store");
        EngineHost.Frame();
        return menu;
    }

    // Runs run on a device that writes decimals with a comma (de-DE); the store server sends them with dots.
    public static void OnCommaDecimalDevice(Action run)
    {
        // Kept so the device culture comes back even when run throws.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { run(); }
        finally { CultureInfo.CurrentCulture = culture; }
    }
}
