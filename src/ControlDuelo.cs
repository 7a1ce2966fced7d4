/*
 * Runs a reflex duel: the player holds one button while the enemy feints and then attacks, and
 * must release after the real attack starts but before the enemy's lunge lands. Start loads lives
 * and round from PlayerPrefs, and IniciarCombate positions Sakai and enables input. Pressing
 * starts EnemigoAI, and releasing starts AnalizarResultado. Either one can end the duel and then
 * calls Reiniciar, whose ReinicarTodo guard lets only the first call reset. Reiniciar saves the
 * round on a win, then starts the next combat or returns to Main when lives run out or the player
 * is leaving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ControlDuelo : MonoBehaviour
{

    public Text txtNivel;
    public Text txtBack;
    public GameObject txtMensaje;

    public Animator Sakai;
    public Animator Enemigo;
    public GameObject Hold;
    public GameObject Fade;

    private bool Camninado = true;

    private bool Comenzar = false;
    /// <summary>
    /// Set by EnemigoAI one second after the press; releasing before that cancels the round instead
    /// of striking.
    /// </summary>
    private bool Listo = false;
    private bool SakaiVivo = true;
    private bool EnemigoVivo = true;
    /// <summary>
    /// Becomes true when the real attack begins; a release while it is false, including during
    /// feints, loses to a counterattack.
    /// </summary>
    private bool EnemigoAtaca = false;
    public GameObject[] Corazones;

    private int Vida = 5;

    /// <summary>
    /// Round being played; the saved value is already the next round, since Reiniciar increments
    /// and saves it after a win.
    /// </summary>
    private int Duelo = 1;

    /// <summary>
    /// Lets only the first of the Reiniciar calls from EnemigoAI and AnalizarResultado run the
    /// reset; the reset sets it back to true.
    /// </summary>
    private bool ReinicarTodo = true;
    /// <summary>
    /// Set by Atras so that Reiniciar does not start a new combat while the scene is leaving.
    /// </summary>
    private bool Saliendo = false;

    public AudioSource miAudioMusica;
    private AudioSource miAudio1;
    public AudioClip clip_Espada_Espada, clip_Espada_Cuerpo, clip_Grito_Ataque, clip_Grito_Finta, clip_Grito_Muere, clip_DueloOK, clip_DueloMAL;

    public void Awake()
    {
        Fade.SetActive(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        Fade.SetActive(true);
        miAudio1 = GetComponent<AudioSource>();
        if (PlayerPrefs.GetInt("Musica", 1) == 0)
        {
            miAudioMusica.Stop();
        }
        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            txtBack.text = "Atrás";
            Hold.GetComponent<Text>().text = "Mantén";
        }

        Vida = PlayerPrefs.GetInt("Vida", 5);

        // Hides hearts from index Vida to 4, e.g. Vida 2 hides Corazones[2] through [4].
        for(int i = Vida; i < 5; i++)
        {
            Corazones[i].SetActive(false);
        }

        Duelo = PlayerPrefs.GetInt("Duelo", 1);

        StartCoroutine(IniciarCombate());
    }

    private IEnumerator IniciarCombate()
    {
        txtNivel.text = "Round: " + Duelo.ToString();

        if (Camninado == true)
        {
            Camninado = false;

            Sakai.SetBool("Caminando", true);
            while (Sakai.transform.localPosition.x < -4)
            {
                Sakai.transform.localPosition = new Vector3(Sakai.transform.localPosition.x + 0.05f, -0.9f, 0);
                yield return null;
            }
            Sakai.SetBool("Caminando", false);
        }
        else
        {
            Sakai.transform.localPosition = new Vector3(-4f, -0.9f, 0);
        }

        Comenzar = true;
        Hold.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Comenzar == true)
        {
            if (Input.GetKeyDown(KeyCode.JoystickButton3) || Input.GetKeyDown(KeyCode.Keypad8))
            {
                Hold.GetComponent<Animator>().SetTrigger("Salir");
                Sakai.SetBool("Concentrado", true);

                StartCoroutine(EnemigoAI());
            }

            if (Input.GetKeyUp(KeyCode.JoystickButton3) || Input.GetKeyUp(KeyCode.Keypad8))
            {
                // Once Listo is set, releasing strikes, and AnalizarResultado decides the outcome
                // from EnemigoAtaca and SakaiVivo.
                if (Listo == true)
                {
                    if (SakaiVivo == true)
                    {
                        Sakai.SetBool("Concentrado", false);
                    }

                    StartCoroutine(AnalizarResultado());
                }
                else if (Saliendo == false)
                {
                    // This also stops IniciarCombate and any running Reiniciar, but not Atras once
                    // the player is leaving. Comenzar stays true, so the player can press again.
                    StopAllCoroutines();
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.JoystickButton7) || Input.GetKeyDown(KeyCode.R))
        {
            StartCoroutine(Atras());
        }
    }
    
    /// <summary>
    /// Marks the scene as leaving before the fade, then lowers music volume by 0.25 over 0.5 s and
    /// loads Main.
    /// </summary>
    private IEnumerator Atras()
    {
        Saliendo = true;
        Fade.GetComponent<Animator>().SetTrigger("FadeOut");
        for(int i = 0; i < 5; i++)
        {
            miAudioMusica.volume -= 0.05f;
            yield return new WaitForSeconds(0.1f);
        }
        StopAllCoroutines();
        SceneManager.LoadScene("Main");
    }

    private IEnumerator EnemigoAI()
    {
        int MaxFintas = 0;
        float VelocidadAtaque = 0.3f;

        // Difficulty by round: MaxFintas bounds the feints, and VelocidadAtaque is the pause
        // between the attack trigger and the lunge, e.g. round 12 gives 2 and 0.25 s.
        if (Duelo < 5)
        {
            MaxFintas = 0;
            VelocidadAtaque = 0.3f;
        }
        else if (Duelo >= 5 && Duelo < 10)
        {
            MaxFintas = 1;
            VelocidadAtaque = 0.3f;
        }
        else if (Duelo >= 10 && Duelo < 15)
        {
            MaxFintas = 2;
            VelocidadAtaque = 0.25f;
        }
        else if (Duelo >= 15 && Duelo < 20)
        {
            MaxFintas = 3;
            VelocidadAtaque = 0.25f;
        }
        else if (Duelo >= 20 && Duelo < 30)
        {
            MaxFintas = 3;
            VelocidadAtaque = 0.2f;
        }
        else if (Duelo >= 30)
        {
            MaxFintas = 4;
            VelocidadAtaque = 0.15f;
        }

        yield return new WaitForSeconds(1);
        Listo = true;

        // Int Random.Range excludes its upper bound, so Fintas is 0 to MaxFintas-1. Rounds below
        // 10 never feint, and round 30 onward feints 0 to 3 times.
        int Fintas = Random.Range(0, MaxFintas);
        for (int i = 0; i < Fintas; i++)
        {
            // Each feint and the final attack wait a random 1–5 s. If Sakai has already died from
            // a premature strike, the feints stop and no attack follows.
            yield return new WaitForSeconds(Random.Range(1f, 5f));
            if (SakaiVivo == true)
            {
                miAudio1.clip = clip_Grito_Finta;
                miAudio1.Play();
                Enemigo.SetTrigger("Finta");
            }
            else
            {
                break;
            }
        }
        yield return new WaitForSeconds(Random.Range(1f, 5f));
        if (SakaiVivo == true)
        {
            miAudio1.clip = clip_Grito_Ataque;
            miAudio1.Play();
            Enemigo.SetTrigger("Ataca");
            // From here a release wins; the window is VelocidadAtaque plus the lunge, which from x
            // = 4, where Reiniciar places the enemy, takes 12 frames at 0.5 units per frame to
            // reach -2.
            EnemigoAtaca = true;
            yield return new WaitForSeconds(VelocidadAtaque);
            while (Enemigo.transform.localPosition.x > -2)
            {
                Enemigo.transform.localPosition = new Vector3(Enemigo.transform.localPosition.x - 0.5f, -0.9f, 0);
                yield return null;
            }
            // EnemigoVivo still true means no release came in time, so the enemy's hit kills
            // Sakai; otherwise AnalizarResultado already won, and this only plays the enemy's
            // death.
            if (EnemigoVivo == true)
            {
                miAudio1.clip = clip_Espada_Cuerpo;
                miAudio1.Play();
                SakaiVivo = false;
                Sakai.transform.GetChild(0).gameObject.SetActive(true);
                Sakai.SetTrigger("Muere");
                if (Application.systemLanguage == SystemLanguage.Spanish)
                {
                    txtMensaje.GetComponentInChildren<Text>().text = "Fuiste muy lento";
                }
                else
                {
                    txtMensaje.GetComponentInChildren<Text>().text = "You were too slow";
                }
                txtMensaje.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                miAudio1.clip = clip_DueloMAL;
                miAudio1.Play();
                QuitarVida();
            }
            else
            {
                Enemigo.SetBool("Muerto", true);
                yield return new WaitForSeconds(1f);
                Enemigo.transform.GetChild(0).gameObject.SetActive(true);
            }
            StartCoroutine(Reiniciar());
        }
    }

    private IEnumerator AnalizarResultado()
    {
        // Closes input so only one strike is analysed; if Sakai is already dead, this only shows
        // the message and calls Reiniciar.
        Comenzar = false;

        if (SakaiVivo == true)
        {
            if (EnemigoAtaca == true)
            {
                EnemigoVivo = false;
                miAudio1.clip = clip_Espada_Cuerpo;
                miAudio1.Play();
                while (Sakai.transform.localPosition.x < 1)
                {
                    Sakai.transform.localPosition = new Vector3(Sakai.transform.localPosition.x + 0.5f, -0.9f, 0);
                    yield return null;
                }
                miAudio1.clip = clip_Grito_Muere;
                miAudio1.Play();
                yield return new WaitForSeconds(0.5f);

                Sakai.SetTrigger("Gano");
                if (Application.systemLanguage == SystemLanguage.Spanish)
                {
                    txtMensaje.GetComponentInChildren<Text>().text = "Reflejo perfecto !";
                }
                else
                {
                    txtMensaje.GetComponentInChildren<Text>().text = "Perfect timing !";
                }
                miAudio1.clip = clip_DueloOK;
                miAudio1.Play();
            }
            else
            {
                miAudio1.clip = clip_Espada_Espada;
                miAudio1.Play();
                SakaiVivo = false;
                Enemigo.SetTrigger("Contrataque");
                // This is a release before the real attack: both fighters close in at 0.5 units
                // per frame until the enemy reaches x = -1, then Sakai dies and a life is lost.
                // Setting SakaiVivo false also ends EnemigoAI's feints and attack.
                while (Enemigo.transform.localPosition.x > -1)
                {
                    Sakai.transform.localPosition = new Vector3(Sakai.transform.localPosition.x + 0.5f, -0.9f, 0);
                    Enemigo.transform.localPosition = new Vector3(Enemigo.transform.localPosition.x - 0.5f, -0.9f, 0);
                    yield return null;
                }
                yield return new WaitForSeconds(1);
                Sakai.transform.GetChild(0).gameObject.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                Sakai.SetTrigger("Muere");
                if (Application.systemLanguage == SystemLanguage.Spanish)
                {
                    txtMensaje.GetComponentInChildren<Text>().text = "Tu ataque fue apresurado";
                }
                else
                {
                    txtMensaje.GetComponentInChildren<Text>().text = "Your attact was too soon";
                }
                miAudio1.clip = clip_DueloMAL;
                miAudio1.Play();
                QuitarVida();
            }
        }
        txtMensaje.SetActive(true);
        StartCoroutine(Reiniciar());
    }

    /// <summary>
    /// Hearts are indexed from 0, so Vida is decremented before hiding: 3 lives become 2 and
    /// Corazones[2] goes off. The new count is saved at once.
    /// </summary>
    private void QuitarVida()
    {
        Vida--;
        Corazones[Vida].SetActive(false);

        PlayerPrefs.SetInt("Vida", Vida);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Delays depend on the outcome: 5 s after a win, 3 s after a loss with lives left, or 3 s with
    /// a "You lose" message when none remain.
    /// </summary>
    private IEnumerator Reiniciar()
    {
        if (ReinicarTodo == true)
        {
            ReinicarTodo = false;
            if (SakaiVivo == true)
            {
                yield return new WaitForSeconds(5);
            }
            else
            {
                if (Vida > 0)
                {
                    yield return new WaitForSeconds(3);
                }
                else
                {
                    yield return new WaitForSeconds(2);
                    if (Application.systemLanguage == SystemLanguage.Spanish)
                    {
                        txtMensaje.GetComponentInChildren<Text>().text = "Perdiste";
                    }
                    else
                    {
                        txtMensaje.GetComponentInChildren<Text>().text = "You lose";
                    }
                    yield return new WaitForSeconds(1);
                }

            }
            Fade.GetComponent<Animator>().SetTrigger("FadeOut");
            yield return new WaitForSeconds(0.5f);


            if (SakaiVivo == true)
            {
                Duelo++;

                PlayerPrefs.SetInt("Duelo", Duelo);
                PlayerPrefs.Save();
            }

            Hold.SetActive(false);
            txtMensaje.SetActive(false);
            Sakai.transform.GetChild(0).gameObject.SetActive(false);
            Sakai.SetBool("Concentrado", false);
            Sakai.SetTrigger("Reset");
            Enemigo.transform.GetChild(0).gameObject.SetActive(false);
            Enemigo.SetBool("Muerto", false);
            Enemigo.SetTrigger("Reset");
            Sakai.transform.localPosition = new Vector3(-4f, -0.9f, 0);
            Enemigo.transform.localPosition = new Vector3(4f, -0.9f, 0);

            // Returns every round flag, including ReinicarTodo, to its starting value; Camninado
            // stays false, so later rounds skip the walk-in.
            Comenzar = false;
            Listo = false;
            SakaiVivo = true;
            EnemigoVivo = true;
            EnemigoAtaca = false;
            ReinicarTodo = true;
            Sakai.ResetTrigger("Ataca");

            if (Vida > 0 && Saliendo == false)
            {
                // StopAllCoroutines has to come before StartCoroutine, or it would also stop the
                // new IniciarCombate. It ends any EnemigoAI still waiting from a lost round, which
                // could otherwise find SakaiVivo true again and attack.
                StopAllCoroutines();
                StartCoroutine(IniciarCombate());

                // Toggling Fade resets its Animator, so the fade animation starts over.
                Fade.SetActive(false);
                Fade.SetActive(true);
            }
            else
            {
                for (int i = 0; i < 5; i ++)
                {
                    miAudioMusica.volume -= 0.05f;
                    yield return new WaitForSeconds(0.1f);
                }
                StopAllCoroutines();
                SceneManager.LoadScene("Main");
            }
        }
    }
}
