// Stand-in for the Boo runtime that Unity ships (Boo.Lang.Runtime); NuGet does not serve Boo.Lang.
// Only the two operators the game's scripts call.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) => lhs + rhs;

        public static bool op_Equality(object lhs, object rhs) => Equals(lhs, rhs);
    }
}
