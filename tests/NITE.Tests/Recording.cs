using System.Globalization;
using NITE;
using OpenNI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace NITE.Tests;

/// <summary>Writes a small recording for a test and plays it through a SessionManager.</summary>
public sealed class Recording
{
    /// <summary>
    /// One line per entry, "ms kind ...", written to the file unchanged.
    /// </summary>
    private readonly List<string> lines = new();

    public Recording Hand(int ms, int id, double x, double y, double z) => Add($"{ms} hand {id} {F(x)} {F(y)} {F(z)}");

    public Recording Gesture(int ms, string name, double x, double y, double z) => Add($"{ms} gesture {name} {F(x)} {F(y)} {F(z)}");

    public Recording Progress(int ms, string name, double x, double y, double z, double p) =>
        Add($"{ms} progress {name} {F(x)} {F(y)} {F(z)} {F(p)}");

    /// <summary>A frame in which the sensor sees nothing.</summary>
    public Recording Empty(int ms) => Add(ms.ToString(CultureInfo.InvariantCulture));

    /// <summary>A focus gesture at 0 ms, then one hand along path(t) every 33 ms for the given time.</summary>
    public static Recording Session(int ms, Func<int, (double X, double Y, double Z)> path)
    {
        var r = new Recording();
        var start = path(0);
        r.Gesture(0, "Click", start.X, start.Y, start.Z);
        // Steps of 33 up to and including ms. Session(200) gives frames at 0, 33, 66, 99, 132,
        // 165, 198.
        for (int t = 0; t <= ms; t += 33)
        {
            var p = path(t);
            r.Hand(t, 1, p.X, p.Y, p.Z);
        }
        return r;
    }

    public Context Open()
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, lines);
        return new Context(file);
    }

    /// <summary>Opens the recording with a "Click" session manager, lets join add listeners, plays every frame.</summary>
    public SessionManager Play(Action<SessionManager> join)
    {
        var context = Open();
        // "RaiseHand" is the gesture the quick-refocus tests send.
        var sessionManager = new SessionManager(context, "Click", "RaiseHand");
        // Runs before the first frame, so handlers added here see the session start.
        join(sessionManager);
        while (context.WaitAndUpdateAll())
        {
            sessionManager.Update(context);
        }
        return sessionManager;
    }

    private Recording Add(string line)
    {
        lines.Add(line);
        return this;
    }

    /// <summary>
    /// Invariant culture keeps '.' as the decimal separator on any machine locale.
    /// </summary>
    private static string F(double v) => v.ToString(CultureInfo.InvariantCulture);
}
