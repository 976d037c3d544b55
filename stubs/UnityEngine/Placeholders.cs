// Stands in for Unity engine namespaces that the game only imports: each needs one type to exist for `using`.
namespace UnityEngine.Purchasing
{
    internal class Placeholder { }
}

namespace UnityEngine.Purchasing.Security
{
    internal class Placeholder { }
}
