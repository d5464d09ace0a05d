using UnityEngine;

public class ToGame : MonoBehaviour
{
    
    // Use this for initialization
	void Start ()
    {	
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}

    /// <summary>
    /// Sets the static player count before loading, so GameManager reads it in Start.
    /// </summary>
    public void ToGame1P()
    {
        LevelModel.players = 1;
        Application.LoadLevel("main");
    }

    public void ToGame2P()
    {
        LevelModel.players = 2;
        Application.LoadLevel("main");       
    }
}
