/*
 * Pauses and resumes play by setting Time.timeScale to 0 or 1 and the pause panel's "pause"
 * animator bool; restart and exit clear both before loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseManager : MonoBehaviour
{
    public GameObject pausePanel;
    private Animator pausePanelAnim;

	// Use this for initialization
	void Start ()
    {	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The Animator is fetched only here, so a handler needs one Update to have run first.
        pausePanelAnim = pausePanel.GetComponent<Animator>();		
	}

    public void OnRestartGame()
    {
        pausePanelAnim.SetBool("pause", false);
        // Time.timeScale stays as set across scene loads, so it is reset first.
        Time.timeScale = 1;
        Application.LoadLevel("main");
    }

    public void OnPauseGame()
    {
        Time.timeScale = 0;
        pausePanelAnim.SetBool("pause", true);
    }

    public void OnResumeGame()
    {
        Time.timeScale = 1;
        pausePanelAnim.SetBool("pause", false);
    }

    public void ExitToMainMenu()
    {
        pausePanelAnim.SetBool("pause", false);
        Time.timeScale = 1;
        Application.LoadLevel("menu");        
    }
}
