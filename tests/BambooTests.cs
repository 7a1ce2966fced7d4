/*
 * Tests of the Bamboo game, driven by saved PlayerPrefs values, scripted presses and the lines the
 * engine reports. Each test seeds prefs, opens the scene and waits 3 s for a post to be shown.
 * Pedidas then reads the asked keys from the sprite names of whichever Boton0 to Boton6 objects
 * are active. Tests press those keys back, or wrong or too few ones, and check the message, the
 * saved Vida, Nivel and Manzanas, the hearts and the bamboo objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BambooTests : Juego
{
    // The keys of the buttons that the post asks for, as their sprites name them.
    static string[] Pedidas() => Enumerable.Range(0, 7).Where(i => Visible("Boton" + i)).Select(i => Ver<Image>("Boton" + i).sprite.name).ToArray();

    [Theory]
    [InlineData(3, 4)]
    [InlineData(5, 5)]
    public void Repetir_los_botones_corta_el_bamboo_y_devuelve_un_corazon(int vida, int vidaDespues)
    {
        // With no Nivel saved this is the first post, whose three buttons all ask for Keypad2.
        Abrir("Bamboo", ("Vida", vida));
        Ejecutar("wait 3");
        string[] pedidas = Pedidas();
        Assert.Equal(new[] { "Keypad2", "Keypad2", "Keypad2" }, pedidas);
        Pulsar(pedidas);
        Ejecutar("wait 2");
        Assert.Equal("Well done\nYou cut through 3 bamboo", Texto("txtMensaje"));

        Ejecutar("wait 1.5");
        // One Piso sound is reported per bamboo cut, so three cuts give three lines.
        Assert.Equal(3, Visto.Count(l => l.Contains("Piso plays")));
        Assert.True(Objeto("BambooB0(Clone)").transform.position.y < -2.5f);
        // A clean post gives a heart: Vida 3 becomes 4, while 5 stays 5.
        Assert.Equal(vidaDespues, PlayerPrefs.GetInt("Vida", 0));
        Assert.True(Visible("Corazon" + vidaDespues));
        Ejecutar("wait 3");
        // The label shows the saved Nivel plus one: Nivel 1 reads "Post: 2".
        Assert.Equal(1, PlayerPrefs.GetInt("Nivel", 0));
        Assert.Equal("Post: 2", Texto("txtNivel"));
        // Since the default here is 10, this shows that no apple was spent.
        Assert.Equal(10, PlayerPrefs.GetInt("Manzanas", 10));
    }

    [Theory]
    [InlineData(new[] { 0, -1, 2 }, "You hit a wrong button\nYou cut through 1 bamboo")]
    [InlineData(new[] { 0, 1 }, "You were too slow\nYou cut through 2 bamboo")]
    public void Un_boton_mal_o_de_menos_cuesta_una_manzana_y_repite(int[] botones, string mensaje)
    {
        // Each index picks one of the asked keys, and -1 stands for Keypad9, which is never asked.
        // For {0, -1, 2}, one right key comes before the wrong one, so 1 bamboo is cut. For {0,
        // 1}, the third key never comes, so 2 are cut.
        Abrir("Bamboo", ("Nivel", 1));
        Ejecutar("wait 3");
        string[] pedidas = Pedidas();
        Pulsar(botones.Select(i => i < 0 ? "Keypad9" : pedidas[i]).ToArray());
        Ejecutar("wait 2");
        Assert.Equal(mensaje, Texto("txtMensaje"));
        Ejecutar("wait 1.5");
        Assert.Equal(9, PlayerPrefs.GetInt("Manzanas", 10));
        Assert.Equal("     = 9", Texto("txtManzanas"));

        Ejecutar("wait 4");
        Assert.Equal("Post: 2", Texto("txtNivel"));
        // After a failure the same post, with the same keys, is asked again.
        Assert.Equal(pedidas, Pedidas());
        Pulsar(pedidas);
        Ejecutar("wait 2");
        Assert.StartsWith("Well done", Texto("txtMensaje"));
    }

    [Fact]
    public void Sin_manzanas_vuelve_al_menu()
    {
        Abrir("Bamboo", ("Manzanas", 1));
        // Keypad9 is a wrong key, and it spends the only apple.
        Ejecutar("wait 3", "down Keypad9", "up Keypad9", "wait 5");
        Assert.Equal(0, PlayerPrefs.GetInt("Manzanas", 10));
        Ejecutar("wait 2");
        Assert.Equal("Main", Engine.Scene);
    }

    [Fact]
    public void Desde_el_puesto_5_piden_cuatro_botones_distintos_y_hay_cuatro_bamboo()
    {
        string[] vistas = new string[0];
        // The keys are drawn at random, so the scene is reopened up to 50 times until four
        // distinct keys have been seen.
        for (int i = 0; i < 50 && vistas.Length < 4; i++)
        {
            Abrir("Bamboo", ("Nivel", 4));
            Ejecutar("wait 3");
            Assert.Equal(4, Pedidas().Length);
            Assert.Equal(4, Engine.Objects.Count(o => o.name.StartsWith("BambooB") && o.activeInHierarchy));
            vistas = vistas.Union(Pedidas()).ToArray();
        }
        // Only these four keys are ever asked at this post, and all four turn up.
        Assert.Equal(new[] { "Keypad2", "Keypad4", "Keypad6", "Keypad8" }, vistas.OrderBy(v => v));
    }
}
