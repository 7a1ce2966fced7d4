/*
 * Runs the bamboo minigame, where the player repeats a random row of button icons within a time
 * limit, with hearts, apples and level kept in PlayerPrefs. Start loads those values and launches
 * IniciarBotones, which sets difficulty from Nivel, spawns a bamboo instance, builds the target
 * Secuencia and opens input. Update appends each press to SecuenciaResultado, and the first press
 * starts TiempoEjecucion. TiempoEjecucion scores the attempt, adjusts hearts or apples, then
 * chains into another IniciarBotones or returns to Main when apples run out. R or JoystickButton7
 * leaves through Atras at any time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ControlBamboo : MonoBehaviour
{
    public Text txtNivel;
    public Text txtBack;
    public GameObject txtMensaje;
    public Text txtManzanas;

    public Sprite[] PS4UI;
    private GameObject BamboPrefab;
    public GameObject BambooPrefabricado;

    /// <summary>
    /// Children of the current bamboo instance: BamboA holds children 0–6 and BamboB holds children
    /// 7–13, so the prefab needs at least 14 children.
    /// </summary>
    private GameObject[] BamboA = new GameObject[7];
    private GameObject[] BamboB = new GameObject[7];

    public GameObject PanelBotones;
    public GameObject[] Botones;

    public Animator Sakai;
    public GameObject Fade;

    public int Vida = 5;
    public GameObject[] Corazones;
    /// <summary>
    /// Apples left; each failed attempt costs one, and the scene returns to Main once it reaches 0.
    /// </summary>
    private int Manzanas = 10;


    /// <summary>
    /// The saved value is the last level completed: IniciarBotones increments it before play, so a
    /// stored 4 starts at level 5, and it is saved again only after a success.
    /// </summary>
    private int Nivel = 0;

    /// <summary>
    /// Button indices, each followed by a dot, e.g. buttons 2, 0, 1 give "2.0.1."; one string
    /// comparison checks the whole sequence.
    /// </summary>
    private string Secuencia = string.Empty;
    private string SecuenciaResultado = string.Empty;

    private bool Camninado = true;

    private int CantBamboo = 3;

    /// <summary>
    /// Lets Update read buttons; it is true from the end of IniciarBotones until TiempoEjecucion's
    /// window closes.
    /// </summary>
    private bool Comenzar = false;

    /// <summary>
    /// Set by a round's first press so only one TiempoEjecucion runs per attempt.
    /// </summary>
    private bool Ejecutando = false;

    public AudioSource miAudioMusica;
    private AudioSource miAudio1;
    public AudioClip clip_Espada_Bamboo, clip_BambooOK, clip_BambooMAL;

    public void Awake()
    {
        Fade.SetActive(true);
        miAudio1 = GetComponent<AudioSource>();
        if (PlayerPrefs.GetInt("Musica", 1) == 0)
        {
            miAudioMusica.Stop();
        }
    }

    private void Start()
    {
        Vida = PlayerPrefs.GetInt("Vida", 5);
        Manzanas = PlayerPrefs.GetInt("Manzanas", 10);
        txtManzanas.text = "     = " + Manzanas.ToString();
        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            txtBack.text = "Atrás";
        }

        // Hides hearts from index Vida to 4; Vida 3 turns off Corazones[3] and [4].
        for (int i = Vida; i < 5; i++)
        {
            Corazones[i].SetActive(false);
        }

        Nivel = PlayerPrefs.GetInt("Nivel", 0);

        StartCoroutine(IniciarBotones(string.Empty));
    }

    /// <summary>
    /// An empty argument starts the next level with a new random sequence. A failed sequence
    /// replays at the same Nivel, so CantBamboo and the button icons set before stay as they were.
    /// </summary>
    private IEnumerator IniciarBotones(string SecuenciaFallida)
    {
        if (SecuenciaFallida == string.Empty)
        {
            Secuencia = string.Empty;

            Nivel++;
        }
        else
        {
            Secuencia = SecuenciaFallida;
            SecuenciaFallida = string.Empty;
        }
        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            txtNivel.text = "Puesto: " + Nivel.ToString();
        }
        else
        {
            txtNivel.text = "Post: " + Nivel.ToString();
        }

        // MaxBot is how many kinds of button may appear and CantBamboo how many presses are
        // needed, e.g. level 7 asks for 4 presses from 4 kinds, and level 20 onward asks for 7
        // from 6 kinds. CantBamboo stays at most 7, the size of BamboA and BamboB.
        int MaxBot = 1;

        if (Nivel == 1)
        {
            MaxBot = 1;
            CantBamboo = 3;
        }
        else if (Nivel >= 2 && Nivel < 5)
        {
            MaxBot = 2;
            CantBamboo = 3;
        }
        else if (Nivel >= 5 && Nivel < 10)
        {
            MaxBot = 4;
            CantBamboo = 4;
        }
        else if (Nivel >= 10 && Nivel < 15)
        {
            MaxBot = 4;
            CantBamboo = 5;
        }
        else if (Nivel >= 15 && Nivel < 20)
        {
            MaxBot = 5;
            CantBamboo = 6;
        }
        else
        {
            MaxBot = 6;
            CantBamboo = 7;
        }

        ArmarBambos();

        yield return new WaitForSeconds(1);

        if (Secuencia == string.Empty)
        {
            for (int i = 0; i < CantBamboo; i++)
            {
                // Int Random.Range excludes its upper bound, so Pos runs from 0 to MaxBot-1; it is
                // both the PS4UI sprite index and the value Update appends for that button.
                int Pos = Random.Range(0, MaxBot);
                Botones[i].GetComponent<Image>().sprite = PS4UI[Pos];
                Botones[i].SetActive(true);
                Secuencia += (Pos.ToString() + ".");
            }
        }

        if (Camninado == true)
        {
            Camninado = false;

            Sakai.SetBool("Caminando", true);
            // Moves Sakai right 0.05 units per frame until local x reaches -2.06, so the walk
            // lasts a number of frames, not a fixed time.
            while (Sakai.transform.localPosition.x < -2.06f)
            {
                Sakai.transform.localPosition = new Vector3(Sakai.transform.localPosition.x + 0.05f, -0.9f, 0);
                yield return null;
            }
            Sakai.SetBool("Caminando", false);
        }

        SecuenciaResultado = string.Empty;

        Comenzar = true;

        Ejecutando = false;
        PanelBotones.SetActive(true);
    }

    /// <summary>
    /// Instantiates a new bamboo instance on each call, which TiempoEjecucion destroys before the
    /// next round; only the first CantBamboo pairs of children are activated.
    /// </summary>
    private void ArmarBambos()
    {
        BamboPrefab = Instantiate(BambooPrefabricado, new Vector3(-0.15f, -1.53f, 0), Quaternion.identity);
        for (int i = 0; i < 7; i++)
        {
            BamboA[i] = BamboPrefab.transform.GetChild(i).gameObject;
            BamboB[i] = BamboPrefab.transform.GetChild(i + 7).gameObject;
        }

        for (int i = 0; i < CantBamboo; i++)
        {
            BamboA[i].SetActive(true);
            BamboB[i].SetActive(true);
        }
    }

    void Update()
    {
        if (Comenzar == true)
        {
            // Each button appends its index and a dot, e.g. JoystickButton2 or Keypad4 adds "2.";
            // this mapping has to match the order of PS4UI's sprites.
            if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Keypad2))
            {
                SecuenciaResultado += "0.";
                if (Ejecutando == false)
                {
                    Ejecutando = true;
                    StartCoroutine(TiempoEjecucion());
                }
            }
            if (Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.Keypad6))
            {
                SecuenciaResultado += "1.";
                if (Ejecutando == false)
                {
                    Ejecutando = true;
                    StartCoroutine(TiempoEjecucion());
                }
            }
            if (Input.GetKeyDown(KeyCode.JoystickButton2) || Input.GetKeyDown(KeyCode.Keypad4))
            {
                SecuenciaResultado += "2.";
                if (Ejecutando == false)
                {
                    Ejecutando = true;
                    StartCoroutine(TiempoEjecucion());
                }
            }
            if (Input.GetKeyDown(KeyCode.JoystickButton3) || Input.GetKeyDown(KeyCode.Keypad8))
            {
                SecuenciaResultado += "3.";
                if (Ejecutando == false)
                {
                    Ejecutando = true;
                    StartCoroutine(TiempoEjecucion());
                }
            }
            if (Input.GetKeyDown(KeyCode.JoystickButton4) || Input.GetKeyDown(KeyCode.Keypad7))
            {
                SecuenciaResultado += "4.";
                if (Ejecutando == false)
                {
                    Ejecutando = true;
                    StartCoroutine(TiempoEjecucion());
                }
            }
            if (Input.GetKeyDown(KeyCode.JoystickButton5) || Input.GetKeyDown(KeyCode.Keypad9))
            {
                SecuenciaResultado += "5.";
                if (Ejecutando == false)
                {
                    Ejecutando = true;
                    StartCoroutine(TiempoEjecucion());
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.JoystickButton7) || Input.GetKeyDown(KeyCode.R))
        {
            StartCoroutine(Atras());
        }
    }

    /// <summary>
    /// Lowers music volume by 0.25 in five steps over 0.5 s during the fade, then stops this
    /// component's coroutines and loads Main.
    /// </summary>
    private IEnumerator Atras()
    {
        Fade.GetComponent<Animator>().SetTrigger("FadeOut");
        for (int i = 0; i < 5; i++)
        {
            miAudioMusica.volume -= 0.05f;
            yield return new WaitForSeconds(0.1f);
        }
        StopAllCoroutines();
        SceneManager.LoadScene("Main");
    }
    private IEnumerator TiempoEjecucion()
    {
        // The window runs from the first press at 0.2 s per bamboo, so 0.6 s for 3 and 1.4 s for
        // 7; later presses are ignored once Comenzar is false.
        yield return new WaitForSeconds(0.2f * CantBamboo);
        Comenzar = false;
        bool Ok = false;
        PanelBotones.SetActive(false);
        int BambooOk = 0;
        miAudio1.clip = clip_Espada_Bamboo;
        miAudio1.PlayDelayed(0.4f);

        if (Secuencia == SecuenciaResultado)
        {
            Sakai.SetTrigger("Ataca");
            Ok = true;
            yield return new WaitForSeconds(1);
            if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                txtMensaje.GetComponentInChildren<Text>().text = "Bien hecho";
            }
            else
            {
                txtMensaje.GetComponentInChildren<Text>().text = "Well done";
            }
            BambooOk = CantBamboo;
        }
        else if (SecuenciaResultado.Length > Secuencia.Length && Secuencia == SecuenciaResultado.Substring(0, Secuencia.Length))
        {
            Sakai.SetTrigger("Ataca");
            Ok = true;
            yield return new WaitForSeconds(1);
            if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                txtMensaje.GetComponentInChildren<Text>().text = "Bien hecho";
            }
            else
            {
                txtMensaje.GetComponentInChildren<Text>().text = "Well done";
            }
            BambooOk = CantBamboo;
        }
        else
        {
            Sakai.SetTrigger("AtacaMal");
            yield return new WaitForSeconds(1);

            // Fewer characters than the target means the window closed first, which reports too
            // slow even if an earlier press was wrong. Equal or longer input that is not a correct
            // prefix reports a wrong button.
            if (Secuencia.Length > SecuenciaResultado.Length)
            {
                if (Application.systemLanguage == SystemLanguage.Spanish)
                {
                    txtMensaje.GetComponentInChildren<Text>().text = "Fuiste muy lento";
                }
                else
                {
                    txtMensaje.GetComponentInChildren<Text>().text = "You were too slow";
                }
            }
            else
            {
                if (Application.systemLanguage == SystemLanguage.Spanish)
                {
                    txtMensaje.GetComponentInChildren<Text>().text = "Tocaste el botón incorrecto";
                }
                else
                {
                    txtMensaje.GetComponentInChildren<Text>().text = "You hit a wrong button";
                }
            }

            // Counts correct presses from the start up to the first mismatch or the end of the
            // shorter list, e.g. target 1,0,2 against input 1,2 gives BambooOk 1.
            char[] Sep = { '.' };
            string[] original = Secuencia.Split(Sep, System.StringSplitOptions.RemoveEmptyEntries);
            string[] resultado = SecuenciaResultado.Split(Sep, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < Mathf.Min(original.Length, resultado.Length); i++)
            {
                if (original[i] == resultado[i])
                {
                    BambooOk++;
                }
                else
                {
                    break;
                }
            }
        }
        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            if (BambooOk == 1)
            {
                txtMensaje.GetComponentInChildren<Text>().text += ("\nCortaste " + BambooOk.ToString() + " bambú");
            }
            else
            {
                txtMensaje.GetComponentInChildren<Text>().text += ("\nCortaste " + BambooOk.ToString() + " bambúes");
            }
        }
        else
        {
            txtMensaje.GetComponentInChildren<Text>().text += ("\nYou cut through " + BambooOk.ToString() + " bamboo");
        }
        txtMensaje.SetActive(true);
        // Enables physics on the BamboB child for each cut position: all CantBamboo of them on
        // success, only the correct leading ones on failure.
        for (int i = 0; i < BambooOk; i++)
        {
            BamboB[i].GetComponent<Rigidbody2D>().simulated = true;
        }
        yield return new WaitForSeconds(1.5f);
        if (Ok)
        {
            miAudio1.clip = clip_BambooOK;
            // Success restores one heart, up to 5; Vida rises first, so going from 3 to 4
            // reactivates Corazones[3].
            if (Vida < 5)
            {
                Vida++;
                Corazones[Vida - 1].SetActive(true);

                PlayerPrefs.SetInt("Vida", Vida);
                PlayerPrefs.Save();
            }
        }
        else
        {
            miAudio1.clip = clip_BambooMAL;
            Manzanas--;
            txtManzanas.text = "     = " + Manzanas.ToString();

            PlayerPrefs.SetInt("Manzanas", Manzanas);
            PlayerPrefs.Save();
        }
        miAudio1.Play();

        yield return new WaitForSeconds(2.5f);
        Fade.GetComponent<Animator>().SetTrigger("FadeOut");
        yield return new WaitForSeconds(0.5f);

        // With apples left, this clears the message and destroys this round's bamboo before the
        // next IniciarBotones; otherwise the music fades and the scene returns to Main.
        if (Manzanas > 0)
        {
            txtMensaje.SetActive(false);
            txtMensaje.GetComponentInChildren<Text>().text = string.Empty;
            Sakai.SetTrigger("Reset");
            Destroy(BamboPrefab);
            if (Ok)
            {
                PlayerPrefs.SetInt("Nivel", Nivel);
                PlayerPrefs.Save();

                StartCoroutine(IniciarBotones(string.Empty));
            }
            else
            {
                StartCoroutine(IniciarBotones(Secuencia));
            }
            // Turning Fade off and on resets its Animator to its default state, so its animation
            // starts over.
            Fade.SetActive(false);
            Fade.SetActive(true);
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                miAudioMusica.volume -= 0.05f;
                yield return new WaitForSeconds(0.1f);
            }
            StopAllCoroutines();
            SceneManager.LoadScene("Main");
        }
    }
}
