/*
 * Lets a player grab the other player in front of them and throw them, using one key. On a press
 * while empty-handed, a ray of length distance is cast toward the side given by the sign of
 * localScale.x, and a Player hit is stored and moved to holdPoint. A later press throws only if
 * holdPoint does not overlap the notgrabbed layers.
 */
using UnityEngine;


public class GrabThrowScript : MonoBehaviour
{
    private bool grabbed;
    [SerializeField] private Transform holdPoint;
    [SerializeField] private float distance = 0.5f;
    [SerializeField] private float throwForce = 1f;
    [SerializeField] private LayerMask notgrabbed;
    [SerializeField] private KeyCode grabThrowButton;

    private RaycastHit2D hit;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(grabThrowButton))
        {
            // if not grabbed, grab player
            if (!grabbed)
            {
                // This global Physics2D setting stays false for every later 2D query. It keeps the
                // ray from hitting this object's own collider.
                Physics2D.queriesStartInColliders = false;
                hit = Physics2D.Raycast(transform.position, Vector2.right * transform.localScale.x * 2, distance);
                if (hit.collider != null && hit.collider.tag == "Player")
                {
                    grabbed = true;
                }
            }
            // if grabbed, throw player
            else if (!(Physics2D.OverlapPoint(holdPoint.position, notgrabbed)))
            {
                grabbed = false;
                if(hit.collider.gameObject.GetComponent<Rigidbody2D>()!= null)
                    hit.collider.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.localScale.x, 1) * throwForce;
            }
        }

        // The grabbed player is kept at holdPoint every frame until thrown.
        if(grabbed)
        {
            hit.collider.gameObject.transform.position = holdPoint.position;
        }
    }
}
