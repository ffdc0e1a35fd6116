// Stand-in for the two runtime libraries that compiled UnityScript calls (Boo.Lang and
// UnityScript.Lang), not those libraries: only the members that src/ uses.
using System.Collections;

namespace Boo.Lang.Runtime
{
  public static class RuntimeServices
  {
    public static string op_Addition(string lhs, string rhs) => lhs + rhs;
  }
}

namespace UnityScript.Lang
{
  // UnityScript's untyped, growable array.
  public class Array : ArrayList {}

  public static class UnityRuntimeServices
  {
    public static IEnumerator GetEnumerator(object obj) => ((IEnumerable) obj).GetEnumerator();

    // Writes a loop variable back into the collection it came from; the screens never change
    // theirs, and the entries are references, so there is nothing to write.
    public static void Update(IEnumerator e, object newValue) {}
  }
}
