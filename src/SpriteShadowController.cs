/*
 * Keeps a shadow sprite pushed outward from the world origin, at fixed depth 0.5.
 */
using UnityEngine;

public class SpriteShadowController : MonoBehaviour
{
    public GameObject shadowSprite;

	void Start ()
    {
        shadowSprite.transform.localPosition = Vector2.zero;	
	}
	
	// Update is called once per frame
	void Update ()
    {
        float dist = Vector2.Distance(transform.position, Vector2.zero);
        // Offset is a fiftieth of the distance; an object at (10,0) puts its shadow at (10.2,0).
        shadowSprite.transform.position = (Vector2)transform.position + ((Vector2)transform.position - Vector2.zero).normalized * dist/50;
        shadowSprite.transform.position = new Vector3(shadowSprite.transform.position.x, shadowSprite.transform.position.y, 0.5f);
        Debug.DrawLine(Vector2.zero, transform.position);
	}
}
