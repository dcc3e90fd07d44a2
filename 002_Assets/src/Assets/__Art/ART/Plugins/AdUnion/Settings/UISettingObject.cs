/*
 * A settings panel that shows and toggles four stored switches: music, sound and two notification
 * channels. Enter activates the panel, sets up the scene camera and top menu, registers OnDoAction
 * for clicks and paints the switches from PlayerDataManager. Each click handler flips one stored
 * value and repaints everything with UpdateState. Exit deactivates the panel and unregisters the
 * handler.
 */
using Dorvotra.UI;
using UnityEngine;

public class UISettingObject : UIObject
{
    public UISprite MusicSprite = null;
    public UILabel MusicLabel = null;

    public UISprite SoundSprite = null;
    public UILabel SoundLabel = null;

    public UISprite NotificationSprite = null;
    public UILabel NotificationLabel = null;

    public UISprite NotificationSprite2 = null;
    public UILabel NotificationLabel2 = null;

    public override void Enter(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        Adunion4Unity.Instance.HideObj(gameObject);
        SingletonUnity<ShowCameraControl>.Instance.StartLookScence(false);
        SingletonUnity<ShowCameraControl>.Instance.BlurLookScene(true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
        UpdateState();
        SingletonUnity<BlackAnimFadeInOutControl>.Instance.PlayAnim(true);
    }

    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(new UIEventHandler.OnDoAction(OnDoAction));
    }

    public override void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        if (uiEvent == null)
        {
            return;
        }
        string name = uiEvent.gameObject.name;
        // Clicks are routed by the clicked object's name, and any name not listed is ignored;
        // "pass_button" and "upgrade_button" drive notification channels 0 and 1.
        switch (name)
        {
            case "settting_close":
                BackState();
                break;
            case "music_button":
                this.ClickMusic();
                break;
            case "sound_button":
                this.ClickSound();
                break;
            case "pass_button":
                this.ClickNotify();
                break;
            case "upgrade_button":
                this.ClickNotify2();
                break;
        }
    }

    /// <summary>
    /// Each switch is painted from its stored value alone: on uses the BT_ON sprite, the text ON
    /// and a blue label; off uses BT_OFF, OFF and white. Repainting all four keeps the panel in
    /// step with storage whatever changed.
    /// </summary>
    private void UpdateState()
    {
        if (PlayerDataManager.ReadMusic())
        {
            MusicSprite.spriteName = "BT_ON";
            MusicLabel.text = "ON";
            MusicLabel.color = new Color(0, 0.33f, 1f);
        }
        else
        {
            MusicSprite.spriteName = "BT_OFF";
            MusicLabel.text = "OFF";
            MusicLabel.color = Color.white;
        }
        if (PlayerDataManager.ReadSound())
        {
            SoundSprite.spriteName = "BT_ON";
            SoundLabel.text = "ON";
            SoundLabel.color = new Color(0, 0.33f, 1f);
        }
        else
        {
            SoundSprite.spriteName = "BT_OFF";
            SoundLabel.text = "OFF";
            SoundLabel.color = Color.white;
        }

        if (PlayerDataManager.ReadNotification(0))
        {
            NotificationSprite.spriteName = "BT_ON";
            NotificationLabel.text = "ON";
            NotificationLabel.color = new Color(0, 0.33f, 1f);
        }
        else
        {
            NotificationSprite.spriteName = "BT_OFF";
            NotificationLabel.text = "OFF";
            NotificationLabel.color = Color.white;
        }

        if (PlayerDataManager.ReadNotification(1))
        {
            NotificationSprite2.spriteName = "BT_ON";
            NotificationLabel2.text = "ON";
            NotificationLabel2.color = new Color(0, 0.33f, 1f);
        }
        else
        {
            NotificationSprite2.spriteName = "BT_OFF";
            NotificationLabel2.text = "OFF";
            NotificationLabel2.color = Color.white;
        }
    }

    public void ClickMusic()
    {
        // The value is flipped and then read back, so playback follows what was saved: off stops
        // the menu music and on starts it through PlayMusic.
        PlayerDataManager.SaveMusic(!PlayerDataManager.ReadMusic());
        UpdateState();
        if (PlayerDataManager.ReadMusic() == false)
        {
            SingletonDontDestoryUnity<AudioManager>.Instance.Stop(AudioManager.MenuMusic);
        }
        else
        {
            SingletonDontDestoryUnity<AudioManager>.Instance.PlayMusic(AudioManager.MenuMusic, true, 1f);
        }
    }

    public void ClickSound()
    {
        // Sound only changes the stored flag; nothing here starts or stops audio.
        PlayerDataManager.SaveSound(!PlayerDataManager.ReadSound());

        UpdateState();
    }

    public void ClickNotify()
    {
        // Flips notification channel 0; ClickNotify2 does the same for channel 1.
        PlayerDataManager.SaveNotification(0, !PlayerDataManager.ReadNotification(0));
        UpdateState();
    }


    public void ClickNotify2()
    {
        PlayerDataManager.SaveNotification(1, !PlayerDataManager.ReadNotification(1));
        UpdateState();
    }
}
