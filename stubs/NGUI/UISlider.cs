// Stand-in for NGUI's UISlider: a progress bar the player can drag; its value is the bar's.
public class UISlider : UIProgressBar
{
}
