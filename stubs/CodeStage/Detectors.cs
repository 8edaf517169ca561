// Stand-in for CodeStage Anti-Cheat Toolkit's detectors: src only names the namespace in `using` lines and uses none of its types.
namespace CodeStage.AntiCheat.Detectors
{
}
