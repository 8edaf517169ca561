// Stand-in for the Spine runtime's Skeleton: a blank placeholder whose slots are made when first named; keeps its tint and bones.
using System.Collections.Generic;

namespace Spine
{
	public class Skeleton
	{
		public List<Bone> bones = new List<Bone>();
		public float R = 1f, G = 1f, B = 1f, A = 1f;

		private readonly List<Slot> m_slots = new List<Slot>();

		public List<Slot> Slots
		{
			get { return m_slots; }
		}

		// There is no skeleton data, so any slot name is answered: an unknown name adds a slot.
		public Slot FindSlot(string slotName)
		{
			foreach (Slot slot in m_slots)
			{
				if (slot.Name == slotName)
					return slot;
			}
			Slot added = new Slot(slotName);
			m_slots.Add(added);
			return added;
		}

		// Any attachment name is found; null empties the slot.
		public void SetAttachment(string slotName, string attachmentName)
		{
			FindSlot(slotName).Attachment = attachmentName == null ? null : new Attachment(attachmentName);
		}

		// Bones go back to their setup rotation; slots to full alpha and no attachment (placeholder
		// slots have none in their setup). The skeleton's own tint is kept.
		public void SetToSetupPose()
		{
			foreach (Bone bone in bones)
				bone.rotation = bone.data.rotation;
			foreach (Slot slot in m_slots)
			{
				slot.A = 1f;
				slot.Attachment = null;
			}
		}
	}
}
