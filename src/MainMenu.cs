/*
 * Main menu: applies the saved music setting, shows the stored high scores and loads one of three
 * game scenes behind a fade. The Duelo and Bamboo buttons first check the stored Vida and Manzanas
 * counts. When the count is zero or less they show a localized message instead of loading. Tiro
 * always loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject Fade;
    public AudioSource miAudio;
    public Text txtMensaje, txtDuelo, txtBamboo, txtTiro;

    public Sprite SpriteMusicaON, SpriteMusicaOFF;
    public GameObject bMusica;
    bool Musica = true;

    // Start is called before the first frame update
    void Start()
    {
        Fade.SetActive(true);

        // A missing key counts as music on, which matches the default the game scene uses.
        if (PlayerPrefs.GetInt("Musica", 1) == 0) // Musica = off
        {
            miAudio.Stop();
            Musica = false;

            bMusica.GetComponent<Image>().sprite = SpriteMusicaOFF;
            bMusica.GetComponent<Image>().color = Color.red;
        }

        // Español
        string txtRecord = "High Score: ";


        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            txtRecord = "Máx Score: ";

            Fade.GetComponentInChildren<Text>().text = "Cargando...";
        }

        // HighScore
        int ScoreDuelo  = PlayerPrefs.GetInt("Duelo", 0);
        // "Nivel" defaults to -1, so with nothing stored the score shows 0, and a stored level 3
        // shows 4.
        int ScoreBamboo = PlayerPrefs.GetInt("Nivel", -1) + 1;
        int ScoreTiro   = PlayerPrefs.GetInt("Tiro", 0);

        txtDuelo.text  = txtRecord + ScoreDuelo.ToString();
        txtBamboo.text = txtRecord + ScoreBamboo.ToString();
        txtTiro.text   = txtRecord + ScoreTiro.ToString();
 
    }

    public void BotonDuelo()
    {
        // With no value stored, five lives are assumed, so the first duel is always allowed.
        int Vida = PlayerPrefs.GetInt("Vida", 5);

        if (Vida > 0)
        {
            StartCoroutine(CargarNivel("Duelo"));
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.Spanish)
                txtMensaje.text = "Necesitas ganar Vida para entrar al Duelo...";
            else
                txtMensaje.text = "You need to earn Life to enter the Duel...";
        }


    }
    public void BotonBamboo()
    {
        
        // The default of 10 matches the starting value ControlTiro reads, so a new player can
        // enter.
        int Manzanas = PlayerPrefs.GetInt("Manzanas", 10);
        if (Manzanas > 0)
        {
            StartCoroutine(CargarNivel("Bamboo"));
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.Spanish)
                txtMensaje.text = "Te quedaste sin Energía para cortar Bamboo...";
            else
                txtMensaje.text = "You ran out of Enery to cut Bamboo...";
        }


    }

    public void BotonTiro()
    {
        StartCoroutine(CargarNivel("Tiro"));


    }
    /// <summary>
    /// Five steps of 0.1 lower the volume by 0.5 over about half a second while the fade plays,
    /// then the scene loads.
    /// </summary>
    IEnumerator CargarNivel(string Escena)
    {
        Fade.GetComponent<Animator>().SetTrigger("FadeOut");
        for (int i = 0; i < 5; i++)
        {
            miAudio.volume -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }

        SceneManager.LoadScene(Escena);

    }

    /// <summary>
    /// Flips the flag, updates the button look and saves the choice so the game scenes honour it.
    /// </summary>
    public void BotonMusica()
    {
        Musica = !Musica;
        if (Musica == true)
        {
            bMusica.GetComponent<Image>().sprite = SpriteMusicaON;
            bMusica.GetComponent<Image>().color = Color.green;
            miAudio.Play();
            PlayerPrefs.SetInt("Musica", 1);
        }
        else
        {
            bMusica.GetComponent<Image>().sprite = SpriteMusicaOFF;
            bMusica.GetComponent<Image>().color = Color.red;
            miAudio.Stop();
            PlayerPrefs.SetInt("Musica", 0);
        }
        PlayerPrefs.Save();

    }
}
