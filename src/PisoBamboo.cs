/*
 * Plays a sound at a random pitch from 1 to 1.5 when a Bamboo-tagged object hits this floor.
 */
using UnityEngine;

public class PisoBamboo : MonoBehaviour
{
    AudioSource miAudio;
    
    public void Awake()
    {
        miAudio = GetComponent<AudioSource>();
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Bamboo")
        {
            // Retagging means each piece makes a sound only on its first contact.
            collision.gameObject.tag = "Untagged";

            miAudio.pitch = Random.Range(1f, 1.5f);

            miAudio.Play();


        }


    }

}
