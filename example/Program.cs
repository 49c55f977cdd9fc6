// The host's part: opens a recording (in place of the sensor), joins a SessionManager and a
// PointControl, steps the recording and prints each session and point event.
using NITE;
using OpenNI;

string recording = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "session.rec");
var context = new Context(recording);
using var sessionManager = new SessionManager(context, "Click", "RaiseHand");
using var control = new PointControl();

static string At(Point3D p) => $"({p.X:0}, {p.Y:0}, {p.Z:0})";

sessionManager.SessionFocusProgress += (s, e) => Console.WriteLine($"focus {e.GestureName} {e.Progress:0%} at {At(e.Position)}");
sessionManager.SessionStart += (s, e) => Console.WriteLine($"session start at {At(e.Position)}");
sessionManager.SessionEnd += (s, e) => Console.WriteLine("session end");
control.PointCreate += (s, e) => Console.WriteLine($"point {e.Hand.ID} create at {At(e.Hand.Position)}");
control.PointUpdate += (s, e) => Console.WriteLine($"point {e.Hand.ID} update at {At(e.Hand.Position)}");
control.PointDestroy += (s, e) => Console.WriteLine($"point {e.ID} destroy");
control.PrimaryPointCreate += (s, e) => Console.WriteLine($"primary {e.Hand.ID} create, focus {At(e.Focus)}");
control.PrimaryPointDestroy += (s, e) => Console.WriteLine($"primary {e.ID} destroy");
control.NoPoints += (s, e) => Console.WriteLine("no points");
sessionManager.AddListener(control);

while (context.WaitAndUpdateAll())
{
    sessionManager.Update(context);
}
