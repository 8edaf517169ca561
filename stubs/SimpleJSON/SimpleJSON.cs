// Stand-in for the SimpleJSON library: src only names its namespace in `using` lines and uses none of its types.
namespace SimpleJSON
{
}
