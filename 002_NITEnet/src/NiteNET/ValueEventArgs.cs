using System;

namespace NITE
{
public class ValueEventArgs : EventArgs
{
    private readonly float value;
    
    public ValueEventArgs(float value)
    {
        this.value = value;
    }

    public float Value
    {
        get { return value; }
    }
}
}
