using UnityEngine;

/// <summary>
/// Drives the blue car when there is one player: CarController's own driving, with its turn
/// buttons pressed toward the ball. With two players it is a plain CarController under blue's
/// touch buttons.
/// </summary>
public class AICarController : CarController
{
    public Transform ball;

    void Update()
    {
        if (LevelModel.players != 1)
        {
            return;
        }
        // The ball lies to the left of the car's facing when this cross product is positive.
        Vector2 toBall = ball.position - transform.position;
        float side = transform.up.x * toBall.y - transform.up.y * toBall.x;
        if (side > 0)
        {
            LeftPressed();
        }
        else if (side < 0)
        {
            RightPressed();
        }
        else
        {
            LeftReleased();
        }
    }
}
