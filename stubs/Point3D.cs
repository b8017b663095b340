// A stand-in for the controller's client library (its root namespace): only the members that
// the program calls.
using System;

namespace RAYLASE.SPICE3
{
    /// <summary>
    /// A point or offset in space; a struct, so assignment copies it.
    /// </summary>
    public struct Point3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public static Point3D Zero => new Point3D();

        /// <summary>
        /// The Euclidean length.
        /// </summary>
        public double Magnitude => Math.Sqrt(X * X + Y * Y + Z * Z);

        public static Point3D operator +(Point3D a, Point3D b)
        {
            return new Point3D { X = a.X + b.X, Y = a.Y + b.Y, Z = a.Z + b.Z };
        }

        public static Point3D operator -(Point3D a, Point3D b)
        {
            return new Point3D { X = a.X - b.X, Y = a.Y - b.Y, Z = a.Z - b.Z };
        }
    }
}
