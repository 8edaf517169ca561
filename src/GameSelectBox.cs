/*
 * Wraps a BoxObject highlight for one board slot and finds the character standing on it. pos
 * becomes x/y through SYCharacterPlace, and user picks a player lookup or a monster lookup.
 * showRed also calls setColor(false) on that character when one is found; the blue and hide paths
 * only touch the box.
 */
using UnityEngine;

public class GameSelectBox : MonoBehaviour
{
    public int pos;
    public bool user;						// user ? player : monster

	public BoxObject SelectBox;
	public SYCharacterScript Character;

	public virtual void init( BoxObject selectBox ) {
		SelectBox = selectBox;
	}

	public void showBlue() {
		SelectBox.showBlue();
	}

	public void showRed() {
		SelectBox.showRed();
        SYCharacterScript character = getCharacter();
        if (character != null)
        {
            character.setColor(false);
        }
	}

	public void hide() {
		SelectBox.hide();
	}

    public SYCharacterScript getCharacter()
    {
        if (this.user)
        {
            SYCharacterPlace position = new SYCharacterPlace(pos);
            return SYGameLogicProcess.Instance.findPlayer(position.x, position.y);
        }
        else
        {
            SYCharacterPlace position = new SYCharacterPlace(pos);
            return SYGameLogicProcess.Instance.findMonsterSize(position.x, position.y);
        }
    }
}
