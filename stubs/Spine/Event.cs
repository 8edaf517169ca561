// Stand-in for the Spine runtime's Event: the type an event listener receives; placeholder animations fire none.
namespace Spine
{
	public class Event
	{
	}
}
