// Stand-in for the OpenNI .NET wrapper and the depth sensor: only what the NITE library, its
// example and its tests call. Context plays back a recording in place of the sensor.
//
// Recording: text, one record a line, '#' starts a comment; records with the same time form one
// frame, frames come in time order; positions in mm, times in ms. A line with a time alone is a
// frame in which the sensor sees nothing.
//     <ms> hand <id> <x> <y> <z>
//     <ms> gesture <name> <x> <y> <z>
//     <ms> progress <name> <x> <y> <z> <0..1>
//
// Context.ToNative() points at the current frame in this layout (stubs/XnVCNITE/XnVCNITE.c reads it):
//     int time;                                    offset 0, ms
//     int handCount;                               offset 4
//     struct { int id; float x, y, z; } hand[16];  offset 8
//     int gestureCount;                            offset 264
//     struct { char name[32]; float x, y, z, progress; int isProgress; } gesture[16];  offset 268
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace OpenNI
{
    public struct Point3D
    {
        public float X;
        public float Y;
        public float Z;

        public Point3D(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public struct BoundingBox3D
    {
        public Point3D Min;
        public Point3D Max;

        public BoundingBox3D(Point3D min, Point3D max)
        {
            Min = min;
            Max = max;
        }
    }

    public static class WrapperUtils
    {
        public static void ThrowOnError(int status)
        {
            if (status != 0)
            {
                throw new InvalidOperationException("NITE call failed with status " + status);
            }
        }
    }

    public class Context
    {
        private const int MaxRecords = 16;
        private const int HandsOffset = 8;
        private const int GestureCountOffset = 264;
        private const int GesturesOffset = 268;
        private const int GestureSize = 52;

        private readonly List<string[]> records = new List<string[]>();
        private readonly IntPtr frame = Marshal.AllocHGlobal(GesturesOffset + MaxRecords * GestureSize);
        private int next;

        public Context(string recordingFile)
        {
            foreach (string line in File.ReadAllLines(recordingFile))
            {
                string[] fields = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length > 0)
                {
                    records.Add(fields);
                }
            }
            Marshal.WriteInt32(frame, 0, 0);
            Marshal.WriteInt32(frame, 4, 0);
            Marshal.WriteInt32(frame, GestureCountOffset, 0);
        }

        ~Context()
        {
            Marshal.FreeHGlobal(frame);
        }

        /// <summary>Steps to the next frame of the recording; false once the recording has ended.</summary>
        public bool WaitAndUpdateAll()
        {
            if (next >= records.Count)
            {
                return false;
            }
            string time = records[next][0];
            int hands = 0, gestures = 0;
            Marshal.WriteInt32(frame, 0, int.Parse(time, CultureInfo.InvariantCulture));
            for (; next < records.Count && records[next][0] == time; next++)
            {
                string[] r = records[next];
                if (r.Length < 2)
                {
                    continue;
                }
                if (r[1] == "hand" && hands < MaxRecords)
                {
                    IntPtr hand = frame + HandsOffset + hands++ * 16;
                    Marshal.WriteInt32(hand, int.Parse(r[2], CultureInfo.InvariantCulture));
                    WriteFloats(hand + 4, r, 3, 3);
                }
                else if ((r[1] == "gesture" || r[1] == "progress") && gestures < MaxRecords)
                {
                    IntPtr gesture = frame + GesturesOffset + gestures++ * GestureSize;
                    byte[] name = new byte[32];
                    System.Text.Encoding.ASCII.GetBytes(r[2], 0, Math.Min(r[2].Length, 31), name, 0);
                    Marshal.Copy(name, 0, gesture, 32);
                    WriteFloats(gesture + 32, r, 3, r[1] == "progress" ? 4 : 3);
                    Marshal.WriteInt32(gesture, 48, r[1] == "progress" ? 1 : 0);
                }
                else
                {
                    throw new InvalidDataException("Unknown record: " + string.Join(" ", r));
                }
            }
            Marshal.WriteInt32(frame, 4, hands);
            Marshal.WriteInt32(frame, GestureCountOffset, gestures);
            return true;
        }

        public IntPtr ToNative()
        {
            return frame;
        }

        private static void WriteFloats(IntPtr target, string[] record, int first, int count)
        {
            for (int i = 0; i < count; i++)
            {
                float value = float.Parse(record[first + i], CultureInfo.InvariantCulture);
                Marshal.WriteInt32(target, i * 4, BitConverter.SingleToInt32Bits(value));
            }
        }
    }

    public class GestureGenerator
    {
        private readonly Context context;

        public GestureGenerator(Context context)
        {
            this.context = context;
        }

        /// <summary>The gesture records are those of the context's current frame.</summary>
        public IntPtr ToNative()
        {
            return context.ToNative();
        }
    }
}
