using UnityEngine;

/// <summary>
/// The three methods play the light timer's green, yellow and red sounds as its animation events.
/// </summary>
public class TimerAudioPlay : MonoBehaviour {

    public AudioClip green, yellow, red;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// PlayOneShot lets these clips overlap rather than cut each other off.
    /// </summary>
    public void PlayGreen()
    {
        GetComponent<AudioSource>().PlayOneShot(green);
    }

    public void PlayYellow()
    {
        GetComponent<AudioSource>().PlayOneShot(yellow);
    }

    public void PlayRed()
    {
        GetComponent<AudioSource>().PlayOneShot(red);
    }    
}
