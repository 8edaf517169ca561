// Stand-in for the Spine runtime's Attachment: the name of what a slot shows; nothing is drawn.
namespace Spine
{
	public class Attachment
	{
		internal readonly string Name;

		public Attachment(string name)
		{
			Name = name;
		}
	}
}
