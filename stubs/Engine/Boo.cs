// Stand-in for Boo.Lang's runtime: the few helpers that the Boo-compiled Clock and FluidParticles
// call. Numbers are turned into text without a culture's separators.
using System;
using System.Globalization;

namespace Boo.Lang
{
    [AttributeUsage(AttributeTargets.All)]
    public class DuckTypedAttribute : Attribute {}
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) => lhs + rhs;

        public static string op_Addition(string lhs, object rhs) => lhs + Convert.ToString(rhs, CultureInfo.InvariantCulture);

        public static float UnboxSingle(object value) => Convert.ToSingle(value, CultureInfo.InvariantCulture);

        public static bool EqualityOperator(object lhs, object rhs) => Equals(lhs, rhs);
    }
}
