using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class SYNumber : MonoBehaviour {

	public bool m_UseComma	= true;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void setNumber(int number)
	{
		if (m_UseComma)
		{
			// "{0:n0}" adds culture group separators, e.g. 1234567 becomes "1,234,567" in English
			// cultures.
			GetComponent<UILabel>().text	= string.Format("{0:n0}", number);
		}
		else
		{
			GetComponent<UILabel>().text	= number.ToString();
		}
	}

	public int getNumber()
	{
		// The culture group separators that setNumber writes are accepted; other non-digit text
		// makes int.Parse throw.
		return int.Parse(GetComponent<UILabel>().text, System.Globalization.NumberStyles.Integer | System.Globalization.NumberStyles.AllowThousands);
	}

	public int addNumber(int number)
	{
		// Unchecked int addition: past int.MaxValue the sum wraps negative.
		int numVal	= getNumber()+number;
		setNumber(numVal);
		
		return numVal;
	}

}
