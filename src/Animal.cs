/*
 * Plays the first of the object's animation clips on start. On the first contact with a
 * Player-tagged object, by collision or trigger, it switches to the second clip and disables its
 * box collider. It then waits 21 seconds, sinks, and is destroyed 30 seconds after contact.
 */
using UnityEngine;

public class Animal : MonoBehaviour {

    private Animation anim;
    /// <summary>
    /// Holds the first two states in the order the Animation component enumerates them. Index 0 is
    /// the start clip and index 1 the clip played on contact.
    /// </summary>
    AnimationState[] anim_list = new AnimationState[2];
    private bool end;
    private float timer;

    void Start() 
    {    
        anim = GetComponent<Animation>();
        int nn = 0;
        foreach (AnimationState state in anim) 
        {
            anim_list[nn] = state;
            nn++;
        }

        anim.Play("" + anim_list[0].name);
    }

    void OnCollisionEnter(Collision coll) 
    {
        if(coll.gameObject.tag == "Player" && !end) 
        {
            anim.Play("" + anim_list[1].name);
            // The end flag and the disabled collider keep a second contact from restarting the
            // clip or scheduling another Destroy.
            end = true;
            GetComponent<BoxCollider>().enabled = false;
            Destroy(gameObject, 30f);
        }
    }

    void OnTriggerEnter(Collider coll) 
    {
        if(coll.tag == "Player" && !end) 
        {
            anim.Play("" + anim_list[1].name);
            end = true;
            GetComponent<BoxCollider>().enabled = false;
            Destroy(gameObject, 30f);
        }
    }

    void Update ()
    {
        if(end) 
        {
            timer += Time.deltaTime;
            // Sinking starts at 21 seconds and runs at 2 units per second until the destroy at 30
            // seconds, so the object drops about 18 units.
            if(timer >= 21f) 
            {
                transform.Translate(Vector3.down * Time.deltaTime * 2f);
            }
        }
    }

}
