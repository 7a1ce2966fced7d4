/*
 * Handles a hit on the apple: it splits into two halves that are flung apart, destroys itself and
 * reports a hit to the ControlTiro instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class Manzana : MonoBehaviour
{
    public GameObject Mitad1;
    public GameObject Mitad2;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Ignored while the controller is still handling a previous result, so a second trigger in
        // that window cannot score twice.
        if (ControlTiro.instancia.Procesando == false)
        {

            GameObject m1;
            GameObject m2;
            m1 = Instantiate(Mitad1, new Vector3(7.5f, -1, 0), Quaternion.identity);
            m2 = Instantiate(Mitad2, new Vector3(7.5f, -1, 0), Quaternion.identity);

            m1.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 2), ForceMode2D.Impulse);
            m1.GetComponent<Rigidbody2D>().AddTorque(50);
            m2.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 1), ForceMode2D.Impulse);
            m2.GetComponent<Rigidbody2D>().AddTorque(-50);

            // The halves are removed after one second.
            Destroy(m1, 1);
            Destroy(m2, 1);
            Destroy(gameObject);

            ControlTiro.instancia.AgregarPuntuacion(true);

        }
        
    }

}
