/*
 * Handles trigger contacts according to the other object's tag. Objects tagged "levelplayer" are
 * left alone. "boss" contacts are counted toward a five-hit limit. "level1player" objects are
 * destroyed with a flare effect. Any other object is destroyed outright. Every contact also
 * schedules this object's own destruction one second later.
 */
using UnityEngine;

public class collisionscript : MonoBehaviour {
    /// <summary>
    /// Counts boss contacts for this instance only; it is changed only in OnTriggerEnter.
    /// </summary>
    private int hitAmount_Cur;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider col)
    {
        
        if (col.gameObject.tag.Equals("levelplayer"))
        {
           
        }
        else if(col.gameObject.tag.Equals("boss"))
        {
            hitAmount_Cur+=1;
            Debug.Log("check"+ hitAmount_Cur);
            checkboss();

        }
        else if (col.gameObject.tag.Equals("level1player"))
        {
            var go = Instantiate(Resources.Load("FlareMobile", typeof(GameObject))) as GameObject;
            go.transform.position = transform.position;
            Destroy(col.gameObject);
            Destroy(go, 1f);
            
          
        }
        else
        {
            Destroy(col.gameObject);
           
        }
        Debug.Log(GameObject.FindGameObjectsWithTag("Player").Length);
        if (GameObject.FindGameObjectsWithTag("level1player").Length == 1)
        {
            Debug.Log("Check" + GameObject.FindGameObjectsWithTag("Player").Length);
         }


        // Reached after every branch, including the empty "levelplayer" one.
        Destroy(gameObject, 1f);
        
        


    }
    void checkboss()
    {
        // The check is for exactly 5. On the fifth boss contact it spawns a fireworks effect at
        // this position, removes the effect after one second, and destroys this object at once.
        if (hitAmount_Cur == 5)
        {
            var go = Instantiate(Resources.Load("Fireworks", typeof(GameObject))) as GameObject;
            go.transform.position = transform.position;
            Destroy(go, 1f);

            Debug.Log("Shit, I'm dead");
            Destroy(gameObject);
        }
    }
}
