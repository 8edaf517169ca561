/*
 * Sizes a background sprite to fit the text on its label, then places the label, an optional
 * trailing sprite and an optional box collider from that size. All of this happens in setText, and
 * Start and Update are empty, so nothing moves until setText is called.
 */
using UnityEngine;

//--------------------------------------------------
// 文字入る四角の大きさを文字列に合わせて切り替える。
//--------------------------------------------------
public class SYAutoResizeLabelSprite : MonoBehaviour {
    
    public enum eTextAlignment{
        none,
        center
    };

    //--------------------------------------------------
    // Public Members
    //--------------------------------------------------
    public UISprite         m_baseSprite;
    public UILabel          m_label;
    public UISprite m_nextSprite;

    public eTextAlignment   m_Alignment     = eTextAlignment.none;
    public int  m_offsetLeft;
    public int  m_offsetRight;
    public int  m_offsetTop;
    public int  m_offsetBottom;    
     
    //--------------------------------------------------
    // Use this for initialization
    //--------------------------------------------------
    void Start()
    {

    }
      
    //--------------------------------------------------
    // Update is called once per frame
    //--------------------------------------------------
    void Update()
    {

    }
       
    //--------------------------------------------------
    //--------------------------------------------------
    public void setText( string text )
    {
        // Empty text hides the object and leaves sizes and positions as they were; text must not
        // be null, since Length is read first.
        if(text.Length == 0){
            this.gameObject.SetActive(false);
            return;
        }
        this.gameObject.SetActive(true);  
        
        // 文字列の大きさを取得。
        m_label.text = text;
        // Padding goes around the label's size, read right after the text is assigned: a label 100
        // wide with offsets 10 and 10 gives 120.
        int width = m_label.width + m_offsetLeft + m_offsetRight;
        int height = m_label.height + m_offsetTop + m_offsetBottom;

        // 大きさを調整
        width = Mathf.Max( m_baseSprite.minWidth , width );
        // Minimums apply before the next sprite is added, so with minWidth 150 the 120 above
        // becomes 150, and a 30-wide next sprite makes 180.
        height = Mathf.Max( m_baseSprite.minHeight , height );
        if(m_nextSprite != null){
            width += m_nextSprite.width;
        }

        m_baseSprite.SetDimensions( width , height );


        // 文字列の位置調整
        if( m_label != null )
        {
            m_label.transform.localPosition = new Vector3((float)m_offsetLeft
                                                          , (float)(-m_offsetTop));
        }
        
        if( m_nextSprite != null )
        {
            // Insets the next sprite 5 units from the base's right and bottom edges; with width
            // 180 and next width 30, x is 145.
            m_nextSprite.transform.localPosition = new Vector3( (float)(m_baseSprite.width - m_nextSprite.width - 5)
                                                               , (float)(-m_baseSprite.height + m_nextSprite.height + 5));
            
        }
        
        
        
        if( m_Alignment == eTextAlignment.center ){
            this.transform.localPosition = new Vector3( -m_baseSprite.width / 2.0f
                                                       , this.transform.localPosition.y );
        }

        BoxCollider collider = this.GetComponent<BoxCollider>();
        if( collider != null )
        {
            // Center at half the width and minus half the height makes the box span from this
            // object's origin to (width, -height).
            collider.center = new Vector3( m_baseSprite.width / 2.0f, -m_baseSprite.height / 2.0f );
            collider.size   = new Vector3( m_baseSprite.width, m_baseSprite.height );
        }
    }
}
