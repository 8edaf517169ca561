// Stand-in for NGUI's UISlider: a progress bar the player can set; value and callbacks come from UIProgressBar.
public class UISlider : UIProgressBar
{
}
