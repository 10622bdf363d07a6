/*
 * Launches a fired projectile forward with a single impulse when it starts, removes it after five
 * seconds, and on trigger contact awards score or sets off scene reactions depending on the tag of
 * what it hit.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    Rigidbody rb;
    [SerializeField]
    int speed;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.AddForce(transform.forward * speed, ForceMode.Impulse);
        Destroy(gameObject, 5);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter(Collider col)
    {
        
        if(col.GetComponent<State>()!=null)
        {
            // Removing the collider stops further trigger hits while the object lingers until its
            // delayed destruction.
            Destroy(GetComponent<Collider>());
            Destroy(gameObject, 5);
        }

        if(col.tag == "Scoring"){
            GameObject.Find("Player").GetComponent<Player>().AddScore(100);
            col.gameObject.SetActive(false);
        }
        if(col.tag == "church"){
            GameObject.Find("ChurchTrigger").GetComponent<Church>().OpenDoors();
        }
        if(col.tag == "Feurouge")
        {
            GameObject.Find("Player").GetComponent<Player>().AddScore(75);
            col.gameObject.GetComponent<Scoring>().hitted = true;
            // Starts the target's reActivate coroutine by name with its timer value.
            col.gameObject.GetComponent<Scoring>().StartCoroutine("reActivate",col.gameObject.GetComponent<Scoring>().timer);
            Destroy(gameObject);
        }
        
    }
}
