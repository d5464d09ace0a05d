/*
 * Moves a 2D physics car on each physics step. GoPlay and StopPlay switch control on and off, and
 * UI button handlers set the left and right flags that GetHorizon turns into a steering value.
 * While playing, FixedUpdate pushes the car forward; otherwise it brakes against its velocity. It
 * then turns the body in proportion to speed and pushes against sideways slip.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarController : MonoBehaviour
{
    public float acceleration;
    public float steering;

    private Rigidbody2D rb;
    public float hor = 0;
    private bool left;
    private bool right;
    public bool plaing = false;


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public void GoPlay()
    {
        plaing = true;
    }
    
    public void StopPlay()
    {
        plaing = false;
    }

    public void LeftPressed()
    {
        left = true;
        right = false;
    }
    public void LeftReleased()
    {
        left = false;
        right = false;
    }
    public void RightPressed()
    {
        right = true;
        left = false;
    }
    public void RightReleased()
    {
        right = false;
        left = false;
    }
    public float GetHorizon()
    {
        // Left gives 1, right gives -1, and neither gives 0.
        float float_hor = 0;
        if (left) float_hor = 1;
        if (right) float_hor = -1;
        if (left && right) float_hor = 0;

        return float_hor;
    }

    void FixedUpdate()
    {
        float tempHors =0;
        float tempAccel = 0f;
        if (plaing)
        {
            tempHors = -Input.GetAxis("Horizontal");
            tempHors = GetHorizon();
               
            tempAccel = 1f;
        }
        Vector2 forceInDirection = transform.up * tempAccel * acceleration;
        // When not playing, tempAccel stays 0, so the force opposes velocity and slows the car.
        if (Mathf.Abs(tempAccel) <= 0.1f)
        {
            forceInDirection = (-rb.velocity * acceleration);
        }
        rb.AddForce(forceInDirection);
     
        

        float velocityDot = Vector2.Dot(rb.velocity, rb.GetRelativeVector(Vector2.up));
        // A negative dot means the car is moving backward, so steering is mirrored.
        if (velocityDot >= 0)
        {
            // For example, with steering 2, speed 5 and left held, rotation grows by 2 degrees per
            // step.
            rb.rotation += tempHors * steering * (rb.velocity.magnitude / 5.0f);
        }
        else
        {
            rb.rotation -= tempHors * steering * (rb.velocity.magnitude / 5.0f);
        }
            
        


        //### Sideways Friction ###
        Vector2 relativeForce = new Vector2(0f, 0.5f);
        float rot;
        // The sign of the turn picks which perpendicular side of the forward vector is measured.
        if (rb.angularVelocity > 0f) rot = -90f;
        else rot = 90;


        Vector2 rightAngleFromForce = Quaternion.AngleAxis(rot, Vector3.forward) * relativeForce;
        Debug.DrawLine(rb.position, rb.GetRelativePoint(rightAngleFromForce), Color.green);

        float sideWaysVelocity = Vector2.Dot(rb.velocity, rb.GetRelativeVector(rightAngleFromForce.normalized));

        // Pushes against the sideways velocity component at ten times its size, damping drift.
        Vector2 relativeForceA = rightAngleFromForce.normalized * -1f * (sideWaysVelocity * 10);
        Debug.DrawLine(rb.position, rb.GetRelativePoint(relativeForceA), Color.red);
        rb.AddForce(rb.GetRelativeVector(relativeForceA));

    }
}
