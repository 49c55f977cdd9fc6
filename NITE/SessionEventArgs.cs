/*
 * Immutable event data for sessions: either a position alone, or a gesture name together with a
 * position and a progress value.
 */
using System;

namespace NITE;

/// <summary>
/// Holds a single point, exposed read-only.
/// </summary>
public class PositionEventArgs : EventArgs
{
    private OpenNI.Point3D position;

    public PositionEventArgs(OpenNI.Point3D position)
    {
        this.position = position;
    }

    public OpenNI.Point3D Position
    {
        get
        {
            return position;
        }
    }
}

/// <summary>
/// Stores progress exactly as the caller passes it, with no range check.
/// </summary>
public class SessionProgressEventArgs : EventArgs
{
    private string gestureName;
    private OpenNI.Point3D position;
    private float progress;

    public SessionProgressEventArgs(string gestureName, OpenNI.Point3D position, float progress)
    {
        this.gestureName = gestureName;
        this.position = position;
        this.progress = progress;
    }

    public string GestureName
    {
        get
        {
            return gestureName;
        }
    }

    public OpenNI.Point3D Position
    {
        get
        {
            return position;
        }
    }

    public float Progress
    {
        get
        {
            return progress;
        }
    }
}
