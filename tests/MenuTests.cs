/*
 * Tests of the Intro and Main scenes and of what every game scene shares. They check that the LANG
 * variable picks English or Spanish text, and that the menu shows the saved records. They also
 * check that the music button switches the Musica source, saves the choice and is restored from
 * it. Menu buttons open their games unless Vida or Manzanas is 0, each game returns to Main on its
 * key, and the sky scrolls and wraps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Juego
{
    [Theory]
    [InlineData("en_US.UTF-8", "Present")]
    [InlineData("es_ES.UTF-8", "Presenta")]
    public void La_intro_presenta_y_Comezar_abre_el_menu(string idioma, string presenta)
    {
        // Set before the scene opens, so the scene reads the Spanish setting when it loads.
        System.Environment.SetEnvironmentVariable("LANG", idioma);
        Abrir("Intro");
        Ejecutar("wait 1");
        Assert.Equal(presenta, Texto("Presenta"));
        Assert.Equal("Intro", Engine.Scene);

        Ejecutar("click Comezar");
        // The scene is reported as named in the request, so Comezar's lowercase "main" shows here.
        Assert.Equal("main", Engine.Scene);
        Assert.True(Ver<AudioSource>("Musica").isPlaying);
    }

    [Fact]
    public void El_menu_muestra_cada_record_guardado()
    {
        Abrir("Main");
        Ejecutar("wait 0.1");
        Assert.Equal(new[] { "High Score: 0", "High Score: 0", "High Score: 0" }, new[] { Texto("txtDuelo"), Texto("txtBamboo"), Texto("txtTiro") });

        System.Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
        Abrir("Main", ("Duelo", 3), ("Nivel", 4), ("Tiro", 7));
        Ejecutar("wait 0.1");
        // Bamboo's record is shown as Nivel plus one (4 gives 5), while Duelo and Tiro are shown
        // as saved.
        Assert.Equal(new[] { "Máx Score: 3", "Máx Score: 5", "Máx Score: 7" }, new[] { Texto("txtDuelo"), Texto("txtBamboo"), Texto("txtTiro") });
        Assert.Equal("Cargando...", Texto("Fade"));
    }

    [Fact]
    public void BotonMusica_apaga_y_enciende_la_musica_y_lo_guarda()
    {
        Abrir("Main");
        Ejecutar("wait 0.1", "click BotonMusica");
        Image boton = Ver<Image>("bMusica");
        Assert.Equal(("SpriteMusicaOFF", Color.red), (boton.sprite.name, boton.color));
        Assert.False(Ver<AudioSource>("Musica").isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("Musica", 1));

        // Reopening shows that the saved Musica 0 is read back at start.
        Abrir("Main");
        Ejecutar("wait 0.1");
        Assert.False(Ver<AudioSource>("Musica").isPlaying);
        Assert.Equal("SpriteMusicaOFF", Ver<Image>("bMusica").sprite.name);

        Ejecutar("click BotonMusica");
        boton = Ver<Image>("bMusica");
        Assert.Equal(("SpriteMusicaON", Color.green), (boton.sprite.name, boton.color));
        Assert.True(Ver<AudioSource>("Musica").isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("Musica", 0));
    }

    [Theory]
    [InlineData("Duelo")]
    [InlineData("Bamboo")]
    [InlineData("Tiro")]
    public void Cada_juego_deja_la_musica_apagada(string escena)
    {
        Abrir(escena, ("Musica", 0));
        Ejecutar("wait 0.1");
        Assert.False(Ver<AudioSource>("Musica").isPlaying);
    }

    [Theory]
    [InlineData("BotonDuelo", "Duelo")]
    [InlineData("BotonBamboo", "Bamboo")]
    [InlineData("BotonTiro", "Tiro")]
    public void Cada_boton_abre_su_juego(string boton, string escena)
    {
        Abrir("Main");
        Ejecutar("wait 0.1", "click " + boton, "wait 1");
        Assert.Equal(escena, Engine.Scene);
    }

    [Theory]
    [InlineData("BotonDuelo", "Vida", "You need to earn Life to enter the Duel...")]
    [InlineData("BotonBamboo", "Manzanas", "You ran out of Enery to cut Bamboo...")]
    public void Sin_vida_o_sin_manzanas_el_juego_no_abre(string boton, string clave, string mensaje)
    {
        // Here a 0 is saved for the resource that the game needs.
        Abrir("Main", (clave, 0));
        Ejecutar("wait 0.1", "click " + boton, "wait 1");
        Assert.Equal(mensaje, Texto("txtMensaje"));
        Assert.Equal("Main", Engine.Scene);
    }

    [Theory]
    [InlineData("Duelo", "R")]
    [InlineData("Bamboo", "JoystickButton7")]
    [InlineData("Tiro", "Escape")]
    public void Cada_juego_vuelve_al_menu(string escena, string tecla)
    {
        // Each game is tested with its own key for going back: R, JoystickButton7 or Escape.
        Abrir(escena);
        Ejecutar("wait 3");
        Pulsar(tecla);
        Ejecutar("wait 1");
        Assert.Equal("Main", Engine.Scene);
    }

    [Fact]
    public void El_cielo_va_a_la_izquierda_y_vuelve_a_empezar()
    {
        Abrir("Main");
        Ejecutar("wait 1");
        Transform cielo = Objeto("Cielo").transform;
        // The ranges fit a start near x = 20 moving left at about 0.5 a second, so x is about 19.5
        // after 1 s.
        Assert.InRange(cielo.position.x, 19.4f, 19.6f);

        Ejecutar("wait 79");
        // After 80 s in all, 40 units have passed, which is near x = -20.
        Assert.InRange(cielo.position.x, -20f, -19.4f);
        Hasta(() => cielo.position.x > 0);
        // Once x turns positive the sky has jumped back to the right end, near x = 20, and y stays
        // at 4.
        Assert.InRange(cielo.position.x, 19.9f, 20f);
        Assert.Equal(4f, cielo.position.y);
    }
}
