/*
 * Moves the boss forward at a fixed speed and fires a bullet from the spawn object o every
 * fireRate seconds. It destroys itself once its trigger has been entered hitsNeeded times.
 */
using UnityEngine;

public class bossscript : MonoBehaviour
{  public GameObject Bullet;
    public GameObject o;
    public bool attackloopstarted;
    public float fireRate = 5f;
    /// <summary>
    /// The first shot fires when Time.time reaches 2; after that, shots are fireRate apart, for
    /// example at 2, 7 and 12 seconds.
    /// </summary>
    private float nextFire = 2;
    private int hitsTaken;
    private int hitsNeeded= 7;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnTriggerEnter(Collider col)
    {
        // Any collider entering the trigger counts as a hit, whatever its type.
        hitsTaken++;
        Debug.Log("a collision occured, hitsTaken:"+ hitsTaken);
        if (hitsTaken>= hitsNeeded)
        {
            Destroy(this.gameObject);
        }
        
    }
    // Update is called once per frame
    void Update()
    {
        
        transform.Translate(Vector3.forward * 1.5f * Time.deltaTime);
        if (Time.time >= nextFire)
        {
            nextFire = Time.time + fireRate;

            GameObject newbullet = Instantiate(Bullet, o.transform.position, o.transform.rotation);
            Rigidbody body = newbullet.GetComponent<Rigidbody>();
            body.AddForce(transform.forward * 200f);

            // Bullets that are never destroyed elsewhere are removed 10 seconds after spawning.
            Destroy(newbullet, 10f);
         
        }
       
        
        
        
    }
}
