// Stands in for Revit's API: the points and boxes that the add-in's code computes with.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A point or vector in model space.
    /// </summary>
    public class XYZ
    {
        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
        public static XYZ Zero
        {
            get { return new XYZ(0, 0, 0); }
        }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public XYZ Add(XYZ source)
        {
            return new XYZ(X + source.X, Y + source.Y, Z + source.Z);
        }
        public XYZ Subtract(XYZ source)
        {
            return new XYZ(X - source.X, Y - source.Y, Z - source.Z);
        }
        public XYZ Multiply(double value)
        {
            return new XYZ(X * value, Y * value, Z * value);
        }
    }
    /// <summary>
    /// An axis-aligned box between two points.
    /// </summary>
    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }
        public XYZ MinimumPoint { get; private set; }
        public XYZ MaximumPoint { get; private set; }
        /// <summary>
        /// Grows the box so that it holds the point.
        /// </summary>
        public void AddPoint(XYZ point)
        {
            MinimumPoint = new XYZ(Math.Min(MinimumPoint.X, point.X), Math.Min(MinimumPoint.Y, point.Y), Math.Min(MinimumPoint.Z, point.Z));
            MaximumPoint = new XYZ(Math.Max(MaximumPoint.X, point.X), Math.Max(MaximumPoint.Y, point.Y), Math.Max(MaximumPoint.Z, point.Z));
        }
    }
}
