/*
 * Runs the archery round: the character walks in, then a target mechanism moves up and down for
 * the rest of the scene. While PuedeDispara is set, any key except Escape fires an arrow. Each
 * result arrives through AgregarPuntuacion, which sets Procesando for half a second. A hit
 * schedules Reinicia for the next round; a miss either re-enables shooting or, with no arrows
 * left, ends the game. The static instancia lets Manzana report hits, and the apple count and best
 * round reached persist in PlayerPrefs, which the main menu also reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlTiro : MonoBehaviour
{
    // Control
    public static ControlTiro instancia;

    public Text txtNivel, txtBack, txtManzanas, txtDisparaCon;
    public GameObject txtMensaje;
    public float Velocidad = 0.1f;
    public Animator Sakai;
    public GameObject FlechaPreb;
    public GameObject Mecanismo;
    public GameObject Manzana;
    public Transform Palo;
    public Text txtFlechas;
    public GameObject Fade;
    bool PuedeDispara = false;

    /// <summary>
    /// Manzanas is overwritten from PlayerPrefs in Start; Flechas counts the arrows left and Tiro
    /// the current round number.
    /// </summary>
    int Manzanas = 10;
    int Flechas = 10;
    int Tiro = 1;

    bool Camninado = true;
    bool Abajo = true;
    public bool Procesando = false;
    GameObject MiManzana;

    public AudioSource miAudioMusica;
    AudioSource miAudio1;
    public AudioClip clip_Disparo, clip_Disparo_Mal;
    public AudioClip clip_Manzana, clip_BambooOK, clip_BambooMAL;

    /// <summary>
    /// Keeps the first instance in instancia and destroys any later duplicate, so Manzana reports
    /// to one controller.
    /// </summary>
    public void Awake()
    {
        // Control
        if (instancia == null)
            instancia = this;
        else if (instancia != this)
            Destroy(gameObject);

        Fade.SetActive(true);
        miAudio1 = GetComponent<AudioSource>();
        // A stored Musica of 0, written by the main menu's toggle, keeps the music silent in this
        // scene too.
        if (PlayerPrefs.GetInt("Musica", 1) == 0)
        {
            miAudioMusica.Stop();
        }
    }

    void Start()
    {

        Manzanas = PlayerPrefs.GetInt("Manzanas", 10);

        txtManzanas.text = "     = " + Manzanas.ToString();

        // Español
        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            txtNivel.text = "Prueba: 1";
            txtBack.text  = "Atrás";
            txtDisparaCon.text = "Dispara con cualquier botón";

        }

        // The mechanism coroutine runs for the life of the scene; the apple spawns at the same
        // fixed point where Manzana places its halves.
        StartCoroutine(MoverMecanismo());
        MiManzana = Instantiate(Manzana, new Vector3(7.5f, -1, 0), Quaternion.identity);
    }

    // Update is called once per frame
    void Update()
    {

        // Disparo
        if (PuedeDispara == true && Input.anyKey == true)
        {
            // Escape is excluded so the back key does not also fire. Clearing PuedeDispara first
            // means a held key fires once, until a coroutine sets the flag again.
            if (!Input.GetKey(KeyCode.Escape))
            {
                PuedeDispara = false;
                StartCoroutine(Disparar());
            }
        }

        // Atras
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.R))
            StartCoroutine(Atras());
    }

    IEnumerator Atras()
    {
        Fade.GetComponent<Animator>().SetTrigger("FadeOut");
        // Five steps of 0.05 lower the music volume by 0.25 over about half a second while the
        // fade plays.
        for (int i = 0; i < 5; i++)
        {
            miAudioMusica.volume -= 0.05f;
            yield return new WaitForSeconds(0.1f);
        }

        // Stops the mechanism loop and any pending round coroutines on this object before the
        // scene switch.
        StopAllCoroutines();
        SceneManager.LoadScene("Main");
    }

    IEnumerator MoverMecanismo()
    {

        if (Camninado)
        {
            Camninado = false;
            Sakai.SetBool("Caminando", true);

            // Moves 0.05 units per frame until x reaches -6.13, so the length of the walk depends
            // on the character's starting position.
            while (Sakai.transform.localPosition.x < -6.13f)
            {
                Sakai.transform.localPosition = new Vector3(Sakai.transform.localPosition.x + 0.05f, -0.9f, 0);
                yield return null;
            }
            Sakai.SetBool("Caminando", false);

        }

        yield return new WaitForSeconds(1);
        PuedeDispara = true;

        // Shuttles Mecanismo at x=4 between y=-4 and y=4, stepping by Velocidad on each wait.
        // Reinicia changes Velocidad between rounds, so later sweeps use the new speed.
        while (true)
        {
            if (Abajo == true)
            {
                while (Mecanismo.transform.localPosition.y > -4)
                {
                    Mecanismo.transform.localPosition = new Vector3(4, Mecanismo.transform.localPosition.y - Velocidad, 0);
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                Abajo = false;
            }
            else
            {
                while (Mecanismo.transform.localPosition.y < 4)
                {
                    Mecanismo.transform.localPosition = new Vector3(4, Mecanismo.transform.localPosition.y + Velocidad, 0);
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                Abajo = true;            
            }
        }
    }

    IEnumerator Disparar()
    {
        // Sonido Disparar
        miAudio1.clip = clip_Disparo;
        miAudio1.Play();

        Sakai.SetTrigger("Dispara");

        // The delay lets the shot animation play before the arrow appears at the bow position.
        yield return new WaitForSeconds(0.3f);

        Instantiate(FlechaPreb, new Vector3(-5.64f, -1.07f, 0), Quaternion.identity);

        // Arrows are counted after the spawn, so the tenth shot without a hit leaves Flechas at 0.
        ControlFlechas();

    }

    void ControlFlechas ()
    {
        Flechas--;
        txtFlechas.text = "  = " + Flechas.ToString();
    }

    /// <summary>
    /// Procesando stops Manzana from scoring again until YaProcesando clears it 0.5 s later.
    /// </summary>
    public void AgregarPuntuacion(bool Positiva)
    {
        Procesando = true;

        if (Positiva == true)
        {
            // Sonido Bien
            miAudio1.clip = clip_Manzana;
            miAudio1.Play();
            StartCoroutine(Reinicia());

        }
        else
        {
            // Sonido Mal
            miAudio1.clip = clip_Disparo_Mal;
            miAudio1.Play();
            // Flechas already counts the shot just fired, so 0 here means no arrows remain and the
            // round is lost.
            if (Flechas > 0)
            {
                Sakai.SetTrigger("Fallo");
                StartCoroutine(YaPuedeDisparar());
            }
            else
            {
                // Se acabaron las Flechas

                Sakai.SetBool("Triste", true);

                miAudio1.clip = clip_BambooMAL;
                miAudio1.Play();

                // Español
                if (Application.systemLanguage == SystemLanguage.Spanish)
                {
                    txtMensaje.GetComponentInChildren<Text>().text = "Perdiste";

                }
                else
                {
                    txtMensaje.GetComponentInChildren<Text>().text = "You lose";

                }


                txtMensaje.SetActive(true);
                // Returns to the menu after 4 s; PuedeDispara stays false, so no further shot is
                // possible.
                StartCoroutine(Salir());
            }
            


        }

        StartCoroutine(YaProcesando());

    }

    IEnumerator Salir()
    {
        yield return new WaitForSeconds(4);
        StartCoroutine(Atras());
    }
    IEnumerator YaPuedeDisparar()
    {
        yield return new WaitForSeconds(0.5f);
        PuedeDispara = true;
    }
    IEnumerator YaProcesando()
    {
        yield return new WaitForSeconds(0.5f);
        Procesando = false;
    }

    IEnumerator Reinicia()
    {
        yield return new WaitForSeconds(0.5f);

        miAudio1.clip = clip_BambooOK;
        miAudio1.Play();
        // Español
        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            txtMensaje.GetComponentInChildren<Text>().text = "Buen disparo !";

        }
        else
        {
            txtMensaje.GetComponentInChildren<Text>().text = "Good Shoot !";

        }
        txtMensaje.SetActive(true);

        Sakai.SetBool("Feliz", true);
        // Shows the old count plus "+ 1" before the increment; the end of Reinicia shows the total.
        txtFlechas.text = "  = " + Flechas.ToString() + " + 1";
        // Each hit gives back one arrow.
        Flechas++;

        // Apples are capped at 10 and saved at once, so the menu sees the new count.
        if (Manzanas < 10)
        {
            Manzanas++;
            txtManzanas.text = "     = " + Manzanas.ToString();
            PlayerPrefs.SetInt("Manzanas", Manzanas);
            PlayerPrefs.Save();

        }

        yield return new WaitForSeconds(2.5f);
        Fade.GetComponent<Animator>().SetTrigger("FadeOut");
        yield return new WaitForSeconds(0.5f);
        // The hit apple destroyed itself, and a destroyed Unity object compares equal to null, so
        // a fresh apple is spawned.
        if (MiManzana == null)
        {
            MiManzana = Instantiate(Manzana, new Vector3(7.5f, -1, 0), Quaternion.identity);

        }

        Tiro++;

        // The "Tiro" key holds the best round reached, which the main menu shows as this mode's
        // score.
        int Record = PlayerPrefs.GetInt("Tiro", 0);
        if (Tiro > Record)
        {
            PlayerPrefs.SetInt("Tiro", Tiro);
            PlayerPrefs.Save();
        }

        // Español
        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            txtNivel.text = "Prueba: " + Tiro.ToString();
        }
        else
        {
            txtNivel.text = "Test: " + Tiro.ToString();
        }

        // The pole drops by 0.1 per round: round 2 puts it at 4.8 and round 34 at 1.6. After that
        // the check fails and the pole stays put.
        if (Palo.localPosition.y > 1.6f)
        {
            Palo.localPosition = new Vector3(0, 5f - Tiro / 10f, 0);
        }


        // Picks a new mechanism step between 0.1 and 0.2 for the next round.
        Velocidad = Random.Range(0.1f, 0.2f);

        txtFlechas.text = "  = " + Flechas.ToString();
        Sakai.SetBool("Feliz", false);
        txtMensaje.SetActive(false);

        // Disabling and re-enabling Fade restarts it for the new round before shooting is allowed
        // again.
        Fade.SetActive(false);
        Fade.SetActive(true);
        PuedeDispara = true;

    }

}
