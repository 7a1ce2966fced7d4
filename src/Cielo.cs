/*
 * Drifts the object left at 0.5 units per second through its Rigidbody2D and moves it back to (20,
 * 4) once x reaches -20.
 */
using UnityEngine;

public class Cielo : MonoBehaviour
{
    private Rigidbody2D rb2d;

    private float Velocidad = -0.5f;

    public void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    public void Update()
    {
        if (transform.position.x <= -20)
        {
            transform.position = new Vector3(20.0f, 4.0f, 0);
        }

        rb2d.velocity = new Vector2(Velocidad, 0.0f);
    }
}
