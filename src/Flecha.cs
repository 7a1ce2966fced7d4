/*
 * Fires the object right at VelocidadBala, destroys it 1.5 seconds later, and on collision sends
 * it back and up, spinning under tripled gravity, then reports to ControlTiro.
 */
using UnityEngine;
using System.Collections;
public class Flecha : MonoBehaviour
{
    private Rigidbody2D rb;
    public float VelocidadBala = 25f;
    public void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    private void Start()
    {
        // The timer runs whether or not anything is hit, so a deflected projectile still
        // disappears on schedule.
        StartCoroutine(Destruir());
        rb.velocity = new Vector2(1, 0) * VelocidadBala;
    }
    private IEnumerator Destruir()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        rb.GetComponent<CapsuleCollider2D>().enabled = false;
        rb.velocity = Vector2.zero;

        rb.AddForce(new Vector2(-1, 1) * 100f, ForceMode2D.Force);
        rb.AddTorque(50f, ForceMode2D.Force);
        rb.gravityScale = 3;
        ControlTiro.instancia.AgregarPuntuacion(false);
    }
}
