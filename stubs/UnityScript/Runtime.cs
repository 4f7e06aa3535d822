// Stand-in for Unity's old script runtime (UnityScript.Lang and Boo.Lang.Runtime): the helpers
// that scripts converted from UnityScript still call.
using System;
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		// Leading number of a string, as JavaScript's parseInt/parseFloat read it.
		public static int parseInt(string s) { return (int)Leading(s, false); }
		public static int parseInt(float f) { return (int)f; }
		public static int parseInt(int i) { return i; }
		public static float parseFloat(string s) { return (float)Leading(s, true); }
		public static float parseFloat(int i) { return i; }
		public static float parseFloat(float f) { return f; }

		static double Leading(string s, bool fraction)
		{
			s = (s ?? "").Trim();
			int n = 0;
			if (n < s.Length && (s[n] == '-' || s[n] == '+')) n++;
			while (n < s.Length && (char.IsDigit(s[n]) || fraction && s[n] == '.' && s.IndexOf('.') == n)) n++;
			double v;
			return double.TryParse(s.Substring(0, n), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0;
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// UnityScript's "+": string concatenation when either side is a string, else number addition.
		public static object op_Addition(object a, object b)
		{
			if (a is string || b is string) return Str(a) + Str(b);
			if (a is int x && b is int y) return x + y;
			return Convert.ToDouble(a) + Convert.ToDouble(b);
		}
		public static string op_Addition(string a, object b) { return a + Str(b); }
		public static string op_Addition(object a, string b) { return Str(a) + b; }
		public static string op_Addition(string a, string b) { return a + b; }

		static string Str(object o) { return o is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : o?.ToString() ?? ""; }

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
		}

		public static Array AddArrays(Type elementType, Array lhs, Array rhs)
		{
			var result = Array.CreateInstance(elementType, lhs.Length + rhs.Length);
			Array.Copy(lhs, 0, result, 0, lhs.Length);
			Array.Copy(rhs, 0, result, lhs.Length, rhs.Length);
			return result;
		}
	}
}
