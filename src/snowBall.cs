using UnityEngine;

/// <summary>
/// SB holds the most recently awakened instance, so when several exist, only the last one is
/// reachable through it.
/// </summary>
public class snowBall : MonoBehaviour
{
    public static snowBall SB;
    public float index;

    private void Awake()
    {
        SB = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The ball starts disabled, with both movement and collider off, until other code enables
        // it.
        gameObject.GetComponent<snowBall>().enabled = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // index is a velocity along x in units per second, and its sign sets the direction.
        transform.position += new Vector3(index, 0, 0) * Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Any trigger not tagged Ground destroys the ball.
        if (other.gameObject.tag != "Ground")
        {
            Destroy(gameObject);
        }
    }
}
