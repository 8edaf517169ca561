// Stand-in for the Spine runtime's Slot: keeps its alpha and the attachment it shows.
namespace Spine
{
	public class Slot
	{
		internal readonly string Name;
		public float A = 1f;
		public Attachment Attachment;

		public Slot(string name)
		{
			Name = name;
		}
	}
}
