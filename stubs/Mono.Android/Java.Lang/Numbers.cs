// Stand-in for java.lang's boxed values (Number, Long, Float, Double, Boolean; Integer's managed side)
// and Math.
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register("java/lang/Number", DoNotGenerateAcw = true)]
	public abstract class Number : Object
	{
		internal abstract object Value { get; }

		/// <summary>The number a boxed Java number holds (an Integer too).</summary>
		internal static double ValueOf(Object o) => o is Number n ? Convert.ToDouble(n.Value) : o is Integer i ? i.IntValue() : 0;
		/// <summary>
		/// Convert rounds to nearest, ties to even, and throws when out of range, where Java
		/// truncates: a Double of 2.7 gives 3 here and 2 in Java.
		/// </summary>
		public int IntValue() => Convert.ToInt32(Value);
		public long LongValue() => Convert.ToInt64(Value);
		public float FloatValue() => Convert.ToSingle(Value);
		public double DoubleValue() => Convert.ToDouble(Value);
		public override string ToString() => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals(object obj) => obj is Number other && other.GetType() == GetType() && Equals(other.Value, Value);
		public override int GetHashCode() => Value.GetHashCode();
	}

	public sealed partial class Integer
	{
		public Integer(int value) : base(JniHandles.Of(value), JniHandleOwnership.DoNotTransfer) { }
		public static Integer ValueOf(int value) => new Integer(value);
		/// <summary>
		/// int.TryParse also accepts leading and trailing whitespace, so " 5 " gives 5 here while
		/// Java throws NumberFormatException.
		/// </summary>
		public static int ParseInt(string s) => int.TryParse(s, out int v) ? v : throw new NumberFormatException($"For input string: \"{s}\"");
		public static implicit operator int(Integer value) => value.IntValue();
		public const int MaxValue = int.MaxValue;
		public const int MinValue = int.MinValue;
	}

	[Register("java/lang/Long", DoNotGenerateAcw = true)]
	public sealed class Long : Number
	{
		readonly long value;
		public Long(long value) { this.value = value; }
		internal override object Value => value;
		public static Long ValueOf(long value) => new Long(value);
	}

	[Register("java/lang/Float", DoNotGenerateAcw = true)]
	public sealed class Float : Number
	{
		readonly float value;
		public Float(float value) { this.value = value; }
		internal override object Value => value;
	}

	[Register("java/lang/Double", DoNotGenerateAcw = true)]
	public sealed class Double : Number
	{
		readonly double value;
		public Double(double value) { this.value = value; }
		internal override object Value => value;
	}

	[Register("java/lang/Boolean", DoNotGenerateAcw = true)]
	public sealed class Boolean : Object
	{
		readonly bool value;
		public Boolean(bool value) { this.value = value; }
		public bool BooleanValue() => value;
		public static readonly Boolean True = new Boolean(true);
		public static readonly Boolean False = new Boolean(false);
		public static Boolean ValueOf(bool value) => value ? True : False;
		public override string ToString() => value ? "true" : "false";
		public override bool Equals(object obj) => obj is Boolean other && other.value == value;
		public override int GetHashCode() => value.GetHashCode();
	}

	[Register("java/lang/NumberFormatException", DoNotGenerateAcw = true)]
	public class NumberFormatException : IllegalArgumentException
	{
		public NumberFormatException() { }
		public NumberFormatException(string message) : base(message) { }
	}

	[Register("java/lang/Math", DoNotGenerateAcw = true)]
	public static class Math
	{
		public static double Pow(double a, double b) => System.Math.Pow(a, b);
		public static double Sqrt(double a) => System.Math.Sqrt(a);
		public static int Max(int a, int b) => System.Math.Max(a, b);
		public static float Max(float a, float b) => System.Math.Max(a, b);
		public static double Max(double a, double b) => System.Math.Max(a, b);
		public static int Min(int a, int b) => System.Math.Min(a, b);
		public static float Min(float a, float b) => System.Math.Min(a, b);
		public static double Min(double a, double b) => System.Math.Min(a, b);
		/// <summary>
		/// int.MinValue throws OverflowException here; Java's Math.abs returns it unchanged.
		/// </summary>
		public static int Abs(int a) => System.Math.Abs(a);
		public static float Abs(float a) => System.Math.Abs(a);
		public static int Round(float a) => (int)System.Math.Floor(a + 0.5f);
		public static long Round(double a) => (long)System.Math.Floor(a + 0.5d);
	}
}
