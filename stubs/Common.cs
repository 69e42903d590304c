// Stand-in for the maker's common libraries (quantities, metadata, maths types): only the types and
// members that the patterning code calls. Values are plain SI numbers.
using System;
using System.Globalization;

namespace Rendario
{
    public class EventArgs<T> : EventArgs
    {
        private readonly T value;

        public EventArgs(T value)
        {
            this.value = value;
        }

        public T Value
        {
            get { return this.value; }
        }
    }
}

namespace Rendario.Common.Metadata
{
    public enum BeamType
    {
        SEM,
        FIB,
        PatternStream
    }
}

namespace Rendario.Common.Quantities
{
    public abstract class Quantity
    {
        private readonly double value;

        protected Quantity(double value)
        {
            this.value = value;
        }

        public static explicit operator double(Quantity quantity)
        {
            return quantity.value;
        }

        public override string ToString()
        {
            return this.value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class Length : Quantity
    {
        public Length(double meters) : base(meters) { }

        public static Length operator +(Length left, Length right)
        {
            return new Length((double)left + (double)right);
        }

        public static Length operator /(Length length, double divisor)
        {
            return new Length((double)length / divisor);
        }
    }

    public class Angle : Quantity
    {
        public Angle(double radians) : base(radians) { }
    }

    public class Time : Quantity
    {
        public Time(double seconds) : base(seconds) { }
    }

    public class Area : Quantity
    {
        public Area(double squareMeters) : base(squareMeters) { }
    }

    public class Percent : Quantity
    {
        public Percent(double percent) : base(percent) { }
    }

    public class ElectricFluxDensity : Quantity
    {
        public ElectricFluxDensity(double value) : base(value) { }
    }

    public class VolumeChargeDensity : Quantity
    {
        public VolumeChargeDensity(double value) : base(value) { }
    }

    public class SurfaceCurrentDensity : Quantity
    {
        public SurfaceCurrentDensity(double value) : base(value) { }
    }

    public class VolumeFlowRate : Quantity
    {
        public VolumeFlowRate(double value) : base(value) { }
    }

    public struct Point<T>
    {
        public T X;
        public T Y;

        public Point(T x, T y)
        {
            this.X = x;
            this.Y = y;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", this.X, this.Y);
        }
    }

    public struct Size<T>
    {
        public T Width;
        public T Height;

        public Size(T width, T height)
        {
            this.Width = width;
            this.Height = height;
        }
    }
}

namespace Rendario.Types
{
    public enum AngleUnit
    {
        Degrees,
        Radians
    }

    public struct Angle
    {
        private readonly double radians;

        public Angle(double value, AngleUnit unit)
        {
            this.radians = unit == AngleUnit.Degrees ? value * Math.PI / 180.0 : value;
        }

        public static Angle operator -(Angle left, Angle right)
        {
            return new Angle(left.radians - right.radians, AngleUnit.Radians);
        }

        public double GetValue(AngleUnit unit)
        {
            return unit == AngleUnit.Degrees ? this.radians * 180.0 / Math.PI : this.radians;
        }
    }

    public struct PointD
    {
        public double X;
        public double Y;

        public PointD(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }
    }
}

namespace Rendario.AppliedMath
{
    using Rendario.Types;

    /// <summary>
    /// Counter-clockwise rotation by an angle in degrees.
    /// </summary>
    public struct MatrixRotD
    {
        private readonly double cos;
        private readonly double sin;

        public MatrixRotD(double degrees)
        {
            double radians = degrees * Math.PI / 180.0;
            this.cos = Math.Cos(radians);
            this.sin = Math.Sin(radians);
        }

        public static PointD operator *(MatrixRotD matrix, PointD point)
        {
            return new PointD(matrix.cos * point.X - matrix.sin * point.Y, matrix.sin * point.X + matrix.cos * point.Y);
        }
    }
}
