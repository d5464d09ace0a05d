using UnityEngine;

/// <summary>
/// The static players count carries the mode choice across scene loads.
/// </summary>
public class LevelModel : MonoBehaviour
{
    public static int players = 1;

	// Use this for initialization
	void Start ()
    {	
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}

    public void SetPlayers(int i)
    {
        players = i;
    }

    public void StartGame()
    {
        Application.LoadLevel("main");
    }
}
