// Stand-in for Boo.Lang, which is not served on NuGet: the scripts only write `using Boo.Lang;` and call
// nothing of it. A namespace from another assembly is visible to `using` only when it holds a type, so this
// file declares one internal, empty class and nothing else.
namespace Boo.Lang
{
    internal class Placeholder { }
}
