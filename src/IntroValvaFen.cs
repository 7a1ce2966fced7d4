/*
 * Shows a localized intro caption and preloads the menu scene, which opens only once Comezar is
 * called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroValvaFen : MonoBehaviour
{
    public GameObject Fade;
    string NombreEscenaInicial = "main";
    AsyncOperation ao;

    public void Awake()
    {
        Fade.SetActive(true);
    }

    void Start()
    {

        // Español
        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            GetComponent<Text>().text = "Presenta";

        }
        else
        {
            GetComponent<Text>().text = "Present";

        }

        // Preloads the menu but holds activation; Comezar lets it open.
        ao = SceneManager.LoadSceneAsync(NombreEscenaInicial);
        ao.allowSceneActivation = false;
    }

    /// <summary>
    /// Needs Start to have run first, because ao is assigned there; setting the flag then lets the
    /// preloaded scene activate.
    /// </summary>
    public void Comezar()
    {
        ao.allowSceneActivation = true;
    }

}
