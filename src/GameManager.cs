/*
 * Runs the scoring and round flow of a two-car ball match. Start reads the player count from
 * LevelModel's static field, hides the blue buttons for single play and zeroes both scores.
 * AddPoint takes a side string, pushes both cars away from the ball, credits the side and updates
 * the score and goal texts, stops both cars and fires a goal or end-of-game animator trigger.
 * NewRound puts the ball and cars back at their start points and restarts the light timer, and
 * GameEnds loads the "menu" scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    public GameObject RScoreText;
    public GameObject LScoreText;
    public int rScore;
    public int lScore;
    public Transform centerPos;
    public Transform rightPos;
    public Transform leftPos;
    public Transform Ball;
    public Transform RedCar;
    public Transform BlueCar;

    public Animator darkPanel;
    public GameObject goalText;

    public int players; 

    // Use this for initialization
    void Start()
    {
        players = LevelModel.players;
        if (players == 1)
        {
            GameObject.Find("RButtonBlue").SetActive(false);
            GameObject.Find("LButtonBlue").SetActive(false);
        }
        rScore = 0;
        lScore = 0;
        RScoreText.GetComponent<TextMesh>().text = "0";
        LScoreText.GetComponent<TextMesh>().text = "0";
    }

    public void AddPoint(string s)
    {
        bool isLastRound = false;
        // Nothing happens, not even the push, unless the red car's CarController reports plaing.
        if (RedCar.GetComponent<CarController>().plaing)
        {
            // Impulse of 10 along the ball-to-car direction; a car at (3,0) with the ball at (0,0)
            // gets (10,0).
            RedCar.GetComponent<Rigidbody2D>().AddForce((RedCar.transform.position - Ball.transform.position).normalized * 10, ForceMode2D.Impulse);
            BlueCar.GetComponent<Rigidbody2D>().AddForce((BlueCar.transform.position - Ball.transform.position).normalized * 10, ForceMode2D.Impulse);
            RedCar.GetComponent<Rigidbody2D>().AddTorque(5);
            BlueCar.GetComponent<Rigidbody2D>().AddTorque(5);
            // A goal on "l" credits red (rScore), and "r" credits blue (lScore); any other string
            // changes no score but still stops the cars and fires "goal".
            if (s == "l")
            {
                rScore++;
                // Only the exact fifth point marks the last round, e.g. 4 becoming 5.
                if (rScore == 5)
                {
                    isLastRound = true;
                }
                RScoreText.GetComponent<TextMesh>().text = rScore.ToString();
                goalText.GetComponent<Text>().color = Color.red;
                if (isLastRound)
                {
                    goalText.GetComponent<Text>().text = "RED WIN!";
                }
                else
                {
                    goalText.GetComponent<Text>().text = "RED IS AWESOME";
                }
                
            }
            if (s == "r")
            {
                lScore++;
                if (lScore == 5)
                {
                    isLastRound = true;
                }
                LScoreText.GetComponent<TextMesh>().text = lScore.ToString();
                goalText.GetComponent<Text>().color = Color.blue;
                if (isLastRound)
                {
                    goalText.GetComponent<Text>().text = "BLUE WIN";
                }
                else
                {
                    goalText.GetComponent<Text>().text = "BLUE IS AWESOME";
                }
            }

            RedCar.GetComponent<CarController>().StopPlay();
            // In single play the blue car is stopped through its AICarController instead of a
            // CarController.
            if (players == 1)
            {
                BlueCar.GetComponent<AICarController>().StopPlay();
            }
            else
            {
                BlueCar.GetComponent<CarController>().StopPlay();
            }
            if (isLastRound)
            {
                goalText.GetComponent<Animator>().SetTrigger("endGoal");
            }
            else
            {
                goalText.GetComponent<Animator>().SetTrigger("goal");
            }         
        }
    }

    public void NewRound()
    {
        Reposition();
        GameObject.Find("LightTimer").GetComponent<Animator>().SetTrigger("RestartTimer");
        // Alpha zero hides both score texts on the timer.
        GameObject.Find("LightTimer/BlueScore").GetComponent<TextMesh>().color = new Color(0,0,0,0);
        GameObject.Find("LightTimer/RedScore").GetComponent<TextMesh>().color = new Color(0,0,0,0);
    }

    void Reposition()
    {
        Ball.position = centerPos.position;
        RedCar.position = rightPos.position;
        BlueCar.position = leftPos.position;

        RedCar.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        BlueCar.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // The cars face opposite ways: red at 90 degrees and blue at 270.
        RedCar.transform.rotation = Quaternion.Euler(0, 0, 90);
        BlueCar.transform.rotation = Quaternion.Euler(0, 0, 270);
        // Linear and angular velocities of all three bodies are cleared, so no motion carries into
        // the new round.
        Ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Ball.GetComponent<Rigidbody2D>().angularVelocity = 0;
        RedCar.GetComponent<Rigidbody2D>().angularVelocity = 0;
        BlueCar.GetComponent<Rigidbody2D>().angularVelocity = 0;        
    }

    void Update()
    {

    }

    public void GameEnds()
    {
        Application.LoadLevel("menu");
    }
}
