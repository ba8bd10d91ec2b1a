/*
 * Keeps a button's icon in step with the mute state held by muteControl: ToogleMute flips that
 * state through SoundMute and applies it, then ChooseIcon reads it back to pick the muted or
 * unmuted sprite.
 */
using UnityEngine;

public class MuteIcon : MonoBehaviour
{
    public SoundMute muteControl;

    public string unMuteSprite = "sound_icon";
    public string muteSprite = "sound_muted_icon";
    
    private UISprite _sprite;
    private UIButton _button;
    // Use this for initialization
	void Start ()
	{
        _sprite = GetComponent<UISprite>();
	    _button = GetComponent<UIButton>();
	    ChooseIcon();
	}

    public void ToogleMute()
    {
        if (muteControl.IsMuted())
        {
            muteControl.Unmute();
        }
        else
        {
            muteControl.Mute();
        }
        muteControl.SetForMute();
        ChooseIcon();
    }

    public void ChooseIcon()
    {
        if (muteControl.IsMuted())
        {
            _sprite.spriteName = muteSprite;
            // Setting normalSprite as well as spriteName keeps the button's idle state showing the
            // same icon.
            _button.normalSprite = muteSprite;

        }
        else
        {
            _sprite.spriteName = unMuteSprite;
            _button.normalSprite = unMuteSprite;
        }
    }
}
