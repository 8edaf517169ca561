/*
 * Shows a speech box with an optional title and a description that is typed out one character at a
 * time, with the newest character shown enlarged in a separate label. Every setText variant stores
 * the strings, sizes the base sprite to the full text through resizeBaseSprite and starts output.
 * The positioned and centred variants then move the box using the sizes just measured. Output
 * waits until Start has run, and a touch skips the typing. After done() has shown the full text
 * and the next arrow, a touch raises FinishEvent. The box hangs downward from its local origin.
 */
using System.Collections;
using UnityEngine;

public class SYTextBox : MonoBehaviour
{
    /// <summary>
    /// Raised from Update on every touch that arrives after output has finished, so listeners can
    /// receive it more than once.
    /// </summary>
    public delegate void FinishDelegate(SYTextBox textBox);
    public event FinishDelegate FinishEvent;

    /// <summary>
    /// All shows the whole text at once; Word types it out through C_ActionWord.
    /// </summary>
    public enum eOutputMode
    {
        All,
        Word
    }
    public eOutputMode m_OutputMode = eOutputMode.Word;

    /// <summary>
    /// Step counter of the typing coroutine: the description holds the first m_wordIndex - 1
    /// characters, and the big label shows the character at m_wordIndex - 1.
    /// </summary>
    private int m_wordIndex = 0;
    /// <summary>
    /// Seconds between characters, while m_wordLastDuration is the pause after a skip before done()
    /// runs.
    /// </summary>
    public float m_wordDuration = 0.05f;
    public float m_wordLastDuration = 0.2f;

    public bool m_IsPossibleSkip = true;

    public UISprite m_baseSprite = null;
    public UILabel m_labelTitle = null;
    public UILabel m_labelDescription = null;
    /// <summary>
    /// Hidden measuring label used by getLastTextPosition, emptied after every measurement.
    /// </summary>
    public UILabel m_labelTempDesc = null;
    public UILabel m_labelBigWord = null;
    public UISpriteAnimation m_animationEmoticon = null;

    public UISprite m_nextSprite = null;

    /// <summary>
    /// Shift applied by the positioned setText overloads; x is subtracted instead of added when the
    /// box is flipped.
    /// </summary>
    public Vector2 m_OffsetPosition = Vector2.zero;
    public int m_offsetLeft = 0;
    public int m_offsetRight = 0;
    public int m_offsetTop = 0;
    public int m_offsetBottom = 0;

    private string m_textTitle;
    private string m_textDesc;

    private bool m_IsSkip = false;
    private bool m_IsDone = false;

    /// <summary>
    /// Box size from the last resizeBaseSprite call, read by setTextCenter.
    /// </summary>
    private int m_width = 0;
    private int m_height = 0;

    private bool m_IsFlipX = false;

    /// <summary>
    /// Start clears the big and measuring labels and hides the next arrow, so output waits for it;
    /// otherwise that clearing could undo a box that All mode has already finished.
    /// </summary>
    private bool m_IsStart = false;
    private bool m_IsWaitCoroutine = false;

    private void Start()
    {
        if (m_labelTempDesc != null)
            m_labelTempDesc.text = string.Empty;

        if (m_labelBigWord != null)
            m_labelBigWord.text = string.Empty;

        if (m_nextSprite != null)
            m_nextSprite.gameObject.SetActive(false);

        m_IsStart = true;
    }

    private void Update()
    {
        // Any touch requests a skip, which the coroutine honours only from its third step; finish
        // is raised only if output had already completed before this touch.
        if (TouchDefine.GetTouchDown(0))
        {
            m_IsSkip = true;
            if (m_IsDone == true && FinishEvent != null)
            {
                FinishEvent(this);
            }
        }

        // Runs the output that startTextOutput postponed because Start had not yet run.
        if (m_IsStart && m_IsWaitCoroutine)
        {
            m_IsWaitCoroutine = false;
            startTextOutput();
        }
    }

    private void resizeBaseSprite()
    {
        // 가장 큰 렌더타겟 크기를 구해보자
        string tempText = m_labelDescription.text;
        // Sets the full text for a moment so the label's width and height reflect it, then
        // restores whatever the typing had shown.
        m_labelDescription.text = m_textDesc;


        // Example: a label 200 wide, offsets 10 and 10, minWidth 150, a title 100 wide and an
        // arrow 20 wide give max(150, 220, 124) = 220, plus 20 = 240.
        m_width = m_labelDescription.width + m_offsetLeft + m_offsetRight;
        m_height = m_labelDescription.height + m_offsetTop + m_offsetBottom;

        if (m_baseSprite != null)
        {
            m_width = Mathf.Max(m_baseSprite.minWidth, m_width);
            if (m_labelTitle != null)
            {
                m_width = Mathf.Max(m_labelTitle.width + m_offsetLeft + m_offsetRight + 4, m_width);
            }

            m_height = Mathf.Max(m_baseSprite.minHeight, m_height);

            if (m_nextSprite != null)
            {
                m_width += m_nextSprite.width;
            }

            m_baseSprite.SetDimensions(m_width, m_height);
            // Mirroring by scale makes the sprite extend left of the origin, so the labels move to
            // offsetLeft - width; for width 240 and offsetLeft 10 they sit at x = -230.
            if (m_IsFlipX)
            {
                m_baseSprite.transform.localScale = new Vector3(-1, 1, 1);

                if (m_labelTitle != null)
                {
                    m_labelTitle.transform.localPosition = new Vector3(m_offsetLeft - m_width, m_labelTitle.transform.localPosition.y);
                }
                if (m_labelDescription != null)
                {
                    m_labelDescription.transform.localPosition = new Vector3(m_offsetLeft - m_width, m_labelDescription.transform.localPosition.y);
                }
                if (m_labelTempDesc != null)
                {
                    m_labelTempDesc.transform.localPosition = new Vector3(m_offsetLeft - m_width, m_labelTempDesc.transform.localPosition.y);
                }

                // In both layouts the arrow ends 5 units short of the box's right edge and sits
                // its own height plus the bottom offset above the bottom edge at -m_height.
                if (m_nextSprite != null)
                {
                    m_nextSprite.transform.localPosition = new Vector3(-m_nextSprite.width - 5, -m_height + m_nextSprite.height + m_offsetBottom);
                }
            }
            else
            {
                m_baseSprite.transform.localScale = new Vector3(1, 1, 1);

                if (m_labelTitle != null)
                {
                    m_labelTitle.transform.localPosition = new Vector3(m_offsetLeft, m_labelTitle.transform.localPosition.y);
                }
                if (m_labelDescription != null)
                {
                    m_labelDescription.transform.localPosition = new Vector3(m_offsetLeft, m_labelDescription.transform.localPosition.y);
                }
                if (m_labelTempDesc != null)
                {
                    m_labelTempDesc.transform.localPosition = new Vector3(m_offsetLeft, m_labelTempDesc.transform.localPosition.y);
                }

                if (m_nextSprite != null)
                {
                    m_nextSprite.transform.localPosition = new Vector3(m_width - m_nextSprite.width - 5, -m_height + m_nextSprite.height + m_offsetBottom);
                }
            }
        }

        m_labelDescription.text = tempText;
    }

    private void done()
    {
        // Marks completion first, so the next touch in Update raises FinishEvent.
        m_IsDone = true;
        if (m_labelTitle != null)
        {
            m_labelTitle.text = m_textTitle;
        }
        m_labelDescription.text = m_textDesc;

        if (m_labelBigWord != null)
        {
            m_labelBigWord.text = string.Empty;
        }

        if (m_labelTempDesc != null)
        {
            m_labelTempDesc.text = string.Empty;
        }

        if (m_nextSprite != null)
        {
            m_nextSprite.gameObject.SetActive(true);
        }
    }

    private void startTextOutput()
    {
        // Measuring happens even when output is postponed, so m_width and m_height are ready for
        // setTextCenter as soon as setText returns.
        resizeBaseSprite();

        if (m_IsStart == false)
        {
            m_IsWaitCoroutine = true;
            return;
        }

        if (m_nextSprite != null)
        {
            m_nextSprite.gameObject.SetActive(false);
        }
        m_labelDescription.text = string.Empty;

        if (m_labelBigWord != null)
        {
            m_labelBigWord.text = string.Empty;
        }
        if (m_labelTempDesc != null)
        {
            m_labelTempDesc.text = string.Empty;
        }

        if (m_labelTitle != null)
        {
            m_labelTitle.text = m_textTitle;
        }

        if (m_OutputMode == eOutputMode.All)
        {
            done();
        }
        else
        {
            // Stops any typing still running from an earlier setText, so only the new text's
            // coroutine reaches done().
            StopAllCoroutines();
            m_IsDone = false;
            m_IsSkip = false;
            m_wordIndex = 0;
            StartCoroutine(C_ActionWord());
        }
    }

    public bool setText(string title, string desc)
    {
        // An empty title or description hides the whole box and returns false; a null string
        // throws here.
        if (title.Length == 0 || desc.Length == 0)
        {
            this.gameObject.SetActive(false);
            return false;
        }
        this.gameObject.SetActive(true);

        desc = SYDefine.convertStringNewLine(desc);

        m_textTitle = title;
        m_textDesc = desc;

        if (m_labelTitle != null)
        {
            m_labelTitle.text = m_textTitle;
        }
        m_labelDescription.text = m_textDesc;

        startTextOutput();

        return true;
    }

    /// <summary>
    /// The title label and m_textTitle keep what an earlier call set, and startTextOutput writes
    /// that stored title back to the label.
    /// </summary>
    public bool setText(string desc)
    {
        if (desc.Length == 0)
        {
            this.gameObject.SetActive(false);
            return false;
        }
        this.gameObject.SetActive(true);


        desc = SYDefine.convertStringNewLine(desc);
        m_textDesc = desc;
        m_labelDescription.text = m_textDesc;

        startTextOutput();

        return true;
    }

    /// <summary>
    /// 타이틀과 텍스트를 넣어 대화박스를 띄운다. 캐릭터의 포지션에 따른다.
    /// </summary>
    /// <param name="title">타이틀</param>
    /// <param name="desc">설명</param>
    /// <param name="position">위치</param>
    /// <param name="isFlipX">뒤짚힘여부</param>
    /// <returns>성공여부</returns>
    public bool setText(string title, string desc, Vector3 position, bool isFlipX = false)
    {
        // Set before setText because resizeBaseSprite, which runs inside it, reads the flip flag
        // to mirror the box; the flag is updated even when setText returns false.
        m_IsFlipX = isFlipX;

        if (setText(title, desc) == false)
            return false;

        string tempText = m_labelDescription.text;
        m_labelDescription.text = m_textDesc;
        // Recomputes the clamped box height the same way resizeBaseSprite does, leaving out the
        // width.
        int height = m_labelDescription.height + m_offsetTop + m_offsetBottom;

        if (m_baseSprite != null)
        {
            height = Mathf.Max(m_baseSprite.minHeight, height);
        }
        m_labelDescription.text = tempText;

        // Raising by the height puts the box's bottom edge at position.y + m_OffsetPosition.y,
        // since the box extends downward from its origin.
        if (m_IsFlipX)
        {
            this.transform.localPosition = new Vector3(position.x - m_OffsetPosition.x, position.y + m_OffsetPosition.y + height);
        }
        else
        {
            this.transform.localPosition = new Vector3(position.x + m_OffsetPosition.x, position.y + m_OffsetPosition.y + height);
        }

        return true;
    }

    /// <summary>
    /// 텍스트를 넣어 대화박스를 띄운다. 캐릭터의 포지션에 따른다.
    /// </summary>
    /// <param name="desc">설명</param>
    /// <param name="position">위치</param>
    /// <param name="isFlipX">뒤짚힘여부</param>
    /// <returns>성공여부</returns>
    public bool setText(string desc, Vector3 position, bool isFlipX = false)
    {
        // Same flow as the titled overload, with the title left unchanged.
        m_IsFlipX = isFlipX;

        if (setText(desc) == false)
            return false;

        string tempText = m_labelDescription.text;
        m_labelDescription.text = m_textDesc;
        int height = m_labelDescription.height + m_offsetTop + m_offsetBottom;

        if (m_baseSprite != null)
        {
            height = Mathf.Max(m_baseSprite.minHeight, height);
        }
        m_labelDescription.text = tempText;


        if (m_IsFlipX)
        {
            this.transform.localPosition = new Vector3(position.x - m_OffsetPosition.x, position.y + m_OffsetPosition.y + height);
        }
        else
        {
            this.transform.localPosition = new Vector3(position.x + m_OffsetPosition.x, position.y + m_OffsetPosition.y + height);
        }

        return true;
    }

    /// <summary>
    /// 타이틀과 텍스트를 넣어 가운데 정렬 대화박스를 띄운다.
    /// </summary>
    /// <param name="title">타이틀</param>
    /// <param name="desc">설명</param>
    /// <param name="isHeight">중앙정렬기준</param>
    /// <returns>성공여부</returns>
    public bool setTextCenter(string title, string desc, bool isHeight = false)
    {
        if (setText(title, desc) == false)
            return false;

        // Uses integer halves of the measured size, so a box 241 wide moves to x = -120. With
        // isHeight the downward-extending box is also centred vertically; otherwise y is kept.
        if (isHeight)
        {
            this.transform.localPosition = new Vector3(-m_width / 2, m_height / 2);
        }
        else
        {
            this.transform.localPosition = new Vector3(-m_width / 2, this.transform.localPosition.y);
        }

        return true;
    }

    /// <summary>
    /// 텍스트를 넣어 가운데 정렬 대화박스를 띄운다.
    /// </summary>
    /// <param name="desc">설명</param>
    /// <param name="isHeight">중앙정렬기준</param>
    /// <returns>성공여부</returns>
    public bool setTextCenter(string desc, bool isHeight = false)
    {
        if (setText(desc) == false)
            return false;

        if (isHeight)
        {
            this.transform.localPosition = new Vector3(-m_width / 2, m_height / 2);
        }
        else
        {
            this.transform.localPosition = new Vector3(-m_width / 2, this.transform.localPosition.y);
        }

        return true;
    }

    public void setEmoticon(int emoticon)
    {
        if (m_animationEmoticon == null)
            return;


        // Only emoticons 1 to 10 are shown, and other numbers hide the animation. m_baseSprite
        // must be set, since its height places the emoticon at the bottom of the box.
        if (emoticon < 1 || emoticon > 10)
        {
            m_animationEmoticon.gameObject.SetActive(false);
            return;
        }

        // Uses the flip flag from the last positioned setText, so call this after it; the emoticon
        // is mirrored whenever the box is not.
        if (m_IsFlipX)
        {
            UISprite sprite = m_animationEmoticon.GetComponent<UISprite>();
            m_animationEmoticon.transform.localPosition = new Vector3(-sprite.width, -m_baseSprite.height);
            m_animationEmoticon.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            UISprite sprite = m_animationEmoticon.GetComponent<UISprite>();
            m_animationEmoticon.transform.localPosition = new Vector3(sprite.width, -m_baseSprite.height);
            m_animationEmoticon.transform.localScale = new Vector3(-1, 1, 1);
        }

        // With emoticon 7, the animation plays frames whose names start with EMOTICON07_.
        m_animationEmoticon.namePrefix = "EMOTICON" + emoticon.ToString("00") + "_";
        m_animationEmoticon.gameObject.SetActive(true);
    }

    private Vector2 getLastTextPosition(int index)
    {
        // Keeps every line break of the prefix but blanks all lines before the last, so the
        // measuring label's height still counts every line while its width covers only the last
        // line.
        string tempText = m_textDesc.Substring(0, index);
        string[] tempTexts = tempText.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.None);

        for (int i = 0; i < tempTexts.Length - 1; i++)
        {
            tempTexts[i] = string.Empty;
        }

        string result = string.Empty;
        for (int i = 0; i < tempTexts.Length; i++)
        {
            result += tempTexts[i];

            if (i < tempTexts.Length - 1)
            {
                result += System.Environment.NewLine;
            }
        }

        m_labelTempDesc.text = result;

        // x is the right edge of the last line minus one font size. y is the bottom of the text
        // plus one font size, plus half the font size difference so the larger letter is centred.
        // Example: label at (10, -10), width 12, height 40, font 20 and big font 30 give (2, -25).
        int posX = (int)m_labelTempDesc.transform.localPosition.x;
        posX += m_labelTempDesc.width;
        posX -= m_labelTempDesc.fontSize;

        int posY = (int)m_labelTempDesc.transform.localPosition.y;
        posY -= m_labelTempDesc.height;
        posY += m_labelTempDesc.fontSize;
        posY += (m_labelBigWord.fontSize - m_labelTempDesc.fontSize) / 2;

        m_labelTempDesc.text = string.Empty;

        return new Vector2(posX, posY);
    }

    private IEnumerator C_ActionWord()
    {
        while (true)
        {
            // A skip shows the whole description at once, waits m_wordLastDuration and leaves the
            // loop for done().
            if (m_wordIndex > 1 && m_IsSkip)
            {
                if (m_labelBigWord != null)
                {
                    m_labelBigWord.text = string.Empty;
                }
                m_labelDescription.text = m_textDesc;
                yield return new WaitForSeconds(m_wordLastDuration);
                break;
            }

            m_wordIndex++;

            if (m_labelBigWord != null)
            {
                // Trace for "abc": step 1 shows a big; step 2 shows b big with a in the
                // description; step 3 clears the big label and shows ab; step 4 shows abc and
                // ends.
                if (m_wordIndex >= m_textDesc.Length)
                {
                    m_labelBigWord.text = string.Empty;
                }
                else
                {
                    Vector2 position = getLastTextPosition(m_wordIndex);
                    m_labelBigWord.transform.localPosition = new Vector3(position.x, position.y);
                    m_labelBigWord.text = m_textDesc.Substring(m_wordIndex - 1, 1);
                }
            }

            // At step 1 the description stays as startTextOutput cleared it.
            if (m_wordIndex > 1)
            {
                m_labelDescription.text = m_textDesc.Substring(0, m_wordIndex - 1);
            }

            SoundManager.Instance.PlayEffectSound(49);
            yield return new WaitForSeconds(m_wordDuration);

            // The loop runs one step past the last character, so the full text is written before
            // done().
            if (m_wordIndex > m_textDesc.Length)
                break;
        }

        done();
    }
}
