// Stand-in for the NGUI plug-in: UISlider, a progress bar the user drags (value, onChange). Not NGUI's code.
public class UISlider : UIProgressBar
{
}
