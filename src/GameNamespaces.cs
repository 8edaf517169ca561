
// Namespaces that only using lines name; the types they held live in the global namespace.
namespace SYGlobal
{
}

namespace SYClasses
{
}

namespace GameCommon
{
}
