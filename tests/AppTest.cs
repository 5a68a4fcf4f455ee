/*
 * Gives every test a private copy of the sample device folder, points the app's environment
 * variables at it and captures console output, then removes all of it in Dispose. Tests call Start
 * to build the scene and run one frame, drive it with Run lines, and read objects back with Get
 * and Active. Mp4 writes small video headers, and Online and Offline switch a loopback HTTP
 * responder in and out. Parallel runs are disabled because environment variables and Console.Out
 * are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own copy of the sample device folder and prefs file, and the example's scene
/// after its first frame, with standard output captured.
/// </summary>
public abstract class AppTest : IDisposable
{
    /// <summary>
    /// Saved once when the type loads, so Dispose can put the real console back after each test's
    /// capture.
    /// </summary>
    static readonly TextWriter stdout = Console.Out;
    protected readonly StringWriter output = new StringWriter();
    /// <summary>
    /// A fresh GUID-named temp folder per test, so File.Copy below never meets an existing file and
    /// tests never see each other's files.
    /// </summary>
    protected readonly string device = Path.Combine(Path.GetTempPath(), "mobilevr-test-" + Guid.NewGuid().ToString("N"));
    TcpListener listener;

    protected AppTest()
    {
        // Walks up from the build folder until an ancestor holds stubs/device; if none does,
        // GetDirectoryName eventually returns null and Path.Combine throws.
        string sample = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(sample, "stubs", "device"))) sample = Path.GetDirectoryName(sample);
        foreach (string file in Directory.GetFiles(Path.Combine(sample, "stubs", "device"), "*", SearchOption.AllDirectories))
        {
            // Keeps the path below stubs/device, e.g. .../stubs/device/DCIM/a.jpg becomes
            // <device>/DCIM/a.jpg.
            string copy = device + file.Substring(Path.Combine(sample, "stubs", "device").Length);
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        Environment.SetEnvironmentVariable("MOBILEVR_DEVICE", device);
        Environment.SetEnvironmentVariable("MOBILEVR_PREFS", Path.Combine(device, "prefs.json"));
        // The default is offline: requests go to a fixed loopback port rather than to the listener
        // that Online starts.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        Console.SetOut(output);
    }

    protected void Start()
    {
        Scene.Build();
        Engine.Frame();
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    protected static T Get<T>(string path) { return Commands.Find(path).GetComponent<T>(); }

    protected static bool Active(string path) { return Commands.Find(path).activeInHierarchy; }

    /// <summary>Writes an MP4 header of that length and frame size, as the player reads it.</summary>
    protected string Mp4(string name, int seconds, int width, int height)
    {
        string path = Path.Combine(device, "DCIM", name);
        // Each box is its big-endian total length (8 header bytes plus body), four ASCII type
        // letters, then the body.
        byte[] Box(string type, byte[] body) { return Be(8 + body.Length).Concat(System.Text.Encoding.ASCII.GetBytes(type)).Concat(body).ToArray(); }
        // Timescale 1000 followed by duration seconds*1000, so a 2-second file carries 2000, which
        // the playback test reads back as 2000 ms.
        byte[] mvhd = Box("mvhd", new byte[12].Concat(Be(1000)).Concat(Be(seconds * 1000)).Concat(new byte[80]).ToArray());
        // Width and height are written as 16.16 fixed point: 640 becomes 640 << 16.
        byte[] tkhd = Box("tkhd", new byte[76].Concat(Be(width << 16)).Concat(Be(height << 16)).ToArray());
        File.WriteAllBytes(path, Box("moov", mvhd.Concat(Box("trak", tkhd)).ToArray()));
        return path;
    }

    static byte[] Be(int n) { return new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }; }

    /// <summary>An HTTP listener on 127.0.0.1 that answers every request with 200, set as http_proxy.</summary>
    protected void Online()
    {
        listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        new Thread(() =>
        {
            try
            {
                // Runs until Offline stops the listener; AcceptTcpClient then throws, and the
                // catch ends the thread quietly.
                while (true)
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        stream.Read(new byte[4096], 0, 4096);
                        byte[] answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                        stream.Write(answer, 0, answer.Length);
                    }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
    }

    protected void Offline()
    {
        // Null-conditional because Dispose also calls Offline for tests that never called Online.
        listener?.Stop();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
    }

    public void Dispose()
    {
        Offline();
        Console.SetOut(stdout);
        Directory.Delete(device, true);
    }
}
