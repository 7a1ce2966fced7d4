// The scenes that Unity would load, built in code from the objects and fields that the scripts
// use, as plainly as they can be. Sprites and sounds are blank placeholders with names.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Escenas
{
    /// <summary>
    /// Engine.Load looks up each builder under these keys, ignoring case, so Registrar has to run
    /// before the first Load. The menu scene is registered as "Main", not "Menu".
    /// </summary>
    public static void Registrar()
    {
        Engine.Scenes["Intro"] = Intro;
        Engine.Scenes["Main"] = Menu;
        Engine.Scenes["Duelo"] = Duelo;
        Engine.Scenes["Bamboo"] = Bamboo;
        Engine.Scenes["Tiro"] = Tiro;
    }

    static void Intro()
    {
        GameObject presenta = Objeto("Presenta");
        presenta.AddComponent<Text>();
        // Presenta is created before the fade object. The Awake pass in Engine.Load walks
        // Engine.Objects in order, so IntroValvaFen wakes before anything on the fade.
        presenta.AddComponent<IntroValvaFen>().Fade = NuevoFade();
    }

    static void Menu()
    {
        NuevoCielo();
        MainMenu menu = Objeto("MainMenu").AddComponent<MainMenu>();
        menu.Fade = NuevoFade();
        menu.miAudio = Musica();
        menu.txtMensaje = Texto("txtMensaje", "");
        menu.txtDuelo = Texto("txtDuelo", "");
        menu.txtBamboo = Texto("txtBamboo", "");
        menu.txtTiro = Texto("txtTiro", "");
        menu.SpriteMusicaON = new Sprite { name = "SpriteMusicaON" };
        menu.SpriteMusicaOFF = new Sprite { name = "SpriteMusicaOFF" };
        menu.bMusica = Objeto("bMusica");
        Image boton = menu.bMusica.AddComponent<Image>();
        boton.sprite = menu.SpriteMusicaON;
        // The music button starts with the ON sprite, so its first state matches the music that
        // Engine.Load starts when the scene opens.
        boton.color = Color.green;
    }

    static void Duelo()
    {
        NuevoCielo();
        ControlDuelo control = Control<ControlDuelo>();
        control.txtNivel = Texto("txtNivel", "Round: 1");
        control.txtBack = Texto("txtBack", "Back");
        control.txtMensaje = Texto("txtMensaje", "", false).gameObject;
        // Both fighters stand at y = -0.9, Sakai at x = -6 and the enemy at x = 4. Each field
        // receives the character's Animator, not its GameObject.
        control.Sakai = Personaje("Sakai", -6);
        control.Enemigo = Personaje("Enemigo", 4);
        // Hold is built the same way as NuevoFade: a hidden text with an Animator. The field keeps
        // its GameObject.
        Text hold = Texto("Hold", "Hold", false);
        hold.gameObject.AddComponent<Animator>();
        control.Hold = hold.gameObject;
        control.Fade = NuevoFade();
        control.Corazones = Corazones();
        control.miAudioMusica = Musica();
    }

    static void Bamboo()
    {
        NuevoCielo();
        ControlBamboo control = Control<ControlBamboo>();
        control.txtNivel = Texto("txtNivel", "Post: 1");
        control.txtBack = Texto("txtBack", "Back");
        control.txtManzanas = Texto("txtManzanas", "");
        control.txtMensaje = Texto("txtMensaje", "", false).gameObject;
        // PS4UI[i] shows the key that ControlBamboo.Update reads as button i.
        control.PS4UI = new[] { "Keypad2", "Keypad6", "Keypad4", "Keypad8", "Keypad7", "Keypad9" }.Select(n => new Sprite { name = n }).ToArray();
        // Seven lower halves, then seven upper halves that fall once their body is simulated.
        control.BambooPrefabricado = Prefab("Bamboo", bamboo =>
        {
            for (int i = 0; i < 14; i++)
            {
                // The piece name and position come from i. For example, i = 9 gives "BambooB2" at
                // local (9 % 7 * 0.8, 9 / 7) = (1.6, 1), because the division is integer. Lower
                // halves sit on y = 0 and upper halves on y = 1, at x = 0 to 4.8. Every piece
                // starts inactive.
                GameObject pieza = Objeto(i < 7 ? "BambooA" + i : "BambooB" + (i - 7), i % 7 * 0.8f, i / 7, bamboo.transform, false);
                pieza.tag = "Bamboo";
                // By Engine's box test, neighbours never touch each other. Sideways they are 0.8
                // apart, and 1.6 is not below 0.4 + 0.4; stacked they are 1 apart, and 2 is not
                // below 1 + 1.
                pieza.AddComponent<Collider2D>().size = new Vector2(0.4f, 1);
                if (i >= 7)
                {
                    // A body that is not simulated is neither moved nor counted in contacts. The
                    // lower halves have no body at all. An upper half therefore reaches the floor
                    // only after its simulated is set to true, and then gravityScale 1 pulls it
                    // down.
                    pieza.AddComponent<Rigidbody2D>().simulated = false;
                }
            }
        });
        control.PanelBotones = Objeto("PanelBotones", activo: false);
        // Each button is a hidden child of the hidden panel, so it shows only when both are
        // active. Button i sits at local (i, 3); for example, Boton4 is at (4, 3).
        control.Botones = Enumerable.Range(0, 7).Select(i => Objeto("Boton" + i, i, 3, control.PanelBotones.transform, false)).ToArray();
        foreach (GameObject boton in control.Botones)
        {
            boton.AddComponent<Image>();
        }
        control.Sakai = Personaje("Sakai", -4);
        control.Fade = NuevoFade();
        control.Corazones = Corazones();
        control.miAudioMusica = Musica();
        GameObject piso = Objeto("Piso", 0, -3);
        // The floor box is 40 wide and 1 tall around (0, -3). It spans x from -20 to 20 and y from
        // -3.5 to -2.5, and it has no body, so only simulated pieces can touch it.
        piso.AddComponent<Collider2D>().size = new Vector2(40, 1);
        AudioSource golpe = piso.AddComponent<AudioSource>();
        golpe.clip = new AudioClip { name = "clip_Golpe" };
        // Engine.Load plays every source whose playOnAwake is true and that has a clip. Turning
        // playOnAwake off keeps the hit sound silent until something calls it.
        golpe.playOnAwake = false;
        piso.AddComponent<PisoBamboo>();
    }

    static void Tiro()
    {
        NuevoCielo();
        ControlTiro control = Control<ControlTiro>();
        control.txtNivel = Texto("txtNivel", "Test: 1");
        control.txtBack = Texto("txtBack", "Back");
        control.txtManzanas = Texto("txtManzanas", "");
        control.txtDisparaCon = Texto("txtDisparaCon", "Shoot with any button");
        control.txtFlechas = Texto("txtFlechas", "  = 10");
        control.txtMensaje = Texto("txtMensaje", "", false).gameObject;
        control.Sakai = Personaje("Sakai", -8);
        control.FlechaPreb = Prefab("Flecha", flecha =>
        {
            flecha.AddComponent<Rigidbody2D>().gravityScale = 0;
            flecha.AddComponent<CapsuleCollider2D>().size = new Vector2(1, 0.2f);
            flecha.AddComponent<Flecha>();
        });
        // The arrow's line, y = -1.07, is blocked where the mechanism or its stick crosses x = 4.
        control.Mecanismo = Objeto("Mecanismo", 4, 4);
        control.Mecanismo.AddComponent<Collider2D>().size = new Vector2(0.5f, 1);
        // The parent is set before the local offset, so Palo lands at world (4, 4 + 4.9) = (4,
        // 8.9). It moves along with Mecanismo.
        control.Palo = Objeto("Palo", 0, 4.9f, control.Mecanismo.transform).transform;
        control.Palo.gameObject.AddComponent<Collider2D>().size = new Vector2(0.5f, 1);
        control.Manzana = Prefab("Manzana", manzana =>
        {
            Collider2D gatillo = manzana.AddComponent<Collider2D>();
            // The trigger makes a contact call OnTriggerEnter2D rather than OnCollisionEnter2D.
            // Since the apple has no body, only a simulated body, such as the arrow's, can touch
            // it.
            gatillo.isTrigger = true;
            gatillo.size = new Vector2(0.5f, 0.5f);
            Manzana script = manzana.AddComponent<Manzana>();
            // Each nested Prefab removes its own objects before the outer one does. The halves are
            // not children of the apple, so cloning an apple copies only the references to them.
            script.Mitad1 = Prefab("Mitad1", mitad => mitad.AddComponent<Rigidbody2D>());
            script.Mitad2 = Prefab("Mitad2", mitad => mitad.AddComponent<Rigidbody2D>());
        });
        control.Fade = NuevoFade();
        control.miAudioMusica = Musica();
    }

    static GameObject Objeto(string nombre, float x = 0, float y = 0, Transform padre = null, bool activo = true)
    {
        GameObject objeto = new GameObject(nombre);
        // The parent is set first, so x and y are taken relative to padre, or to the world when
        // padre is null.
        objeto.transform.parent = padre;
        objeto.transform.localPosition = new Vector3(x, y, 0);
        objeto.SetActive(activo);
        return objeto;
    }

    // A prefab is kept out of the open scene: it never runs, only its clones do.
    static GameObject Prefab(string nombre, Action<GameObject> armar)
    {
        // Every new GameObject appends itself to Engine.Objects. Everything from index antes on
        // was therefore made by armar, including the prefab, its children and any nested prefabs,
        // and all of it is removed.
        int antes = Engine.Objects.Count;
        GameObject prefab = new GameObject(nombre);
        armar(prefab);
        Engine.Objects.RemoveRange(antes, Engine.Objects.Count - antes);
        return prefab;
    }

    static Text Texto(string nombre, string texto, bool activo = true)
    {
        Text t = Objeto(nombre, activo: activo).AddComponent<Text>();
        t.text = texto;
        return t;
    }

    // The game's script on an object with its own AudioSource; each AudioClip field gets a clip
    // named as the field.
    static T Control<T>() where T : MonoBehaviour, new()
    {
        // The AudioSource is added before T, so it comes first in the object's components. It has
        // no clip, so Engine.Load does not play it.
        GameObject objeto = Objeto(typeof(T).Name);
        objeto.AddComponent<AudioSource>();
        T control = objeto.AddComponent<T>();
        foreach (FieldInfo campo in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            // Only public AudioClip fields are filled. Each clip's name is the field's name, which
            // is how its sound shows up in the report.
            campo.SetValue(control, new AudioClip { name = campo.Name });
        }
        return control;
    }

    static GameObject NuevoFade()
    {
        // The fade starts hidden as the text "Loading...". Each scene builds its own.
        GameObject fade = Texto("Fade", "Loading...", false).gameObject;
        fade.AddComponent<Animator>();
        return fade;
    }

    static void NuevoCielo()
    {
        GameObject cielo = Objeto("Cielo", 20, 4);
        // With gravityScale 0, physics moves the sky only by its velocity. It has no collider.
        cielo.AddComponent<Rigidbody2D>().gravityScale = 0;
        cielo.AddComponent<Cielo>();
    }

    static AudioSource Musica()
    {
        AudioSource musica = Objeto("Musica").AddComponent<AudioSource>();
        // A named clip and the default playOnAwake make Engine.Load start the music as soon as the
        // scene is built.
        musica.clip = new AudioClip { name = "Musica" };
        return musica;
    }

    /// <summary>
    /// Hearts 1 to 5 stand at x = i - 9, that is -8 to -4, at y = 4.5.
    /// </summary>
    static GameObject[] Corazones() => Enumerable.Range(1, 5).Select(i => Objeto("Corazon" + i, i - 9, 4.5f)).ToArray();

    // Sakai or the enemy, with a hidden first child: the wound shown when hit.
    static Animator Personaje(string nombre, float x)
    {
        GameObject personaje = Objeto(nombre, x, -0.9f);
        // The wound is created right after the character, so it is the character's first child,
        // index 0.
        Objeto(nombre + "Herida", 0, 0, personaje.transform, false);
        return personaje.AddComponent<Animator>();
    }
}
