using UnityEngine;

/// <summary>
/// Its methods run as animation events on the goal text.
/// </summary>
public class GoalTextEvent : MonoBehaviour {
    
    public Animator darkPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void NextRound()
    {
        darkPanel.SetTrigger("NewRound");
    }

    public void EndRound()
    {
        // This needs the GameManager to be on the main camera.
        Camera.main.GetComponent<GameManager>().GameEnds();
    }
}
