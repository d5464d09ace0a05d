using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {

    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
    public Image soundButton;
    public static bool isSoundOn = true;

    public GameObject audio;
    static SoundManager instance;

	// Use this for initialization
	void Start ()
    {
        // Only one music object is made; the "Audio" tag check stops copies when the menu is
        // loaded again.
        if (GameObject.FindGameObjectsWithTag("Audio").Length < 1)
        {
            GameObject audioInstance = (GameObject)Instantiate(audio);
            audioInstance.name = "Audio";
            DontDestroyOnLoad(audioInstance);
        }
        // The manager lives across scenes, so soundButton may point to an old scene's image; the
        // one kept from an earlier menu visit goes, so that only this scene's manager stays.
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
        DontDestroyOnLoad(this);

        if (isSoundOn)
        {
            soundButton.sprite = soundOnSprite;
        }
        else
        {
            soundButton.sprite = soundOffSprite;
        }
	}

	public void ButtonSoundOnOff()
    {
        // The button is looked up again in the loaded scene.
        soundButton = GameObject.Find("SoundState").GetComponent<Image>();
        isSoundOn = !isSoundOn;
        if (isSoundOn)
        {
            soundButton.sprite = soundOnSprite;
        }
        else
        {
            soundButton.sprite = soundOffSprite;
        }
        SetSound(isSoundOn);
    }

    /// <summary>
    /// AudioListener.volume is global, so muting covers every scene and the carried-over music.
    /// </summary>
    public void SetSound(bool b)
    {
        isSoundOn = b;

        if (b)
        {
            AudioListener.volume = 1;
        }
        if(!b)
        {
            AudioListener.volume = 0;
        }
           
    }
}
