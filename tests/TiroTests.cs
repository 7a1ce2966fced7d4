/*
 * Tests of the Tiro scene, where Keypad2 fires an arrow at the moving Mechanism. Disparar waits
 * for a mechanism height that makes the shot hit or miss, then fires and waits. A hit gives an
 * apple, a new record and a fresh set of 10 arrows. A miss costs an arrow, and missing all 10 ends
 * the game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TiroTests : Juego
{
    // The arrow reaches x = 4 about 40 frames after the key: the mechanism, at 0.1 a frame, then
    // stands 4 lower. Shot from the top it passes clear; shot at y = 2.9 on its way down it crosses
    // the arrow's line.
    static void Disparar(bool acertar)
    {
        Transform mecanismo = Objeto("Mecanismo").transform;
        float antes = mecanismo.position.y;
        Hasta(() =>
        {
            // Baja compares each frame with the one before it, so a height seen on the way up is
            // not taken.
            bool baja = mecanismo.position.y < antes;
            antes = mecanismo.position.y;
            return acertar ? antes > 3.95f : baja && antes > 2.85f && antes < 2.95f;
        });
        Pulsar("Keypad2");
        Ejecutar("wait 1.5");
    }

    [Theory]
    [InlineData(9, 0, 10, 2)]
    [InlineData(10, 5, 10, 5)]
    public void Acertar_devuelve_la_flecha_da_una_manzana_y_el_record(int manzanas, int record, int manzanasDespues, int recordDespues)
    {
        // Manzanas 9 becomes 10, and 10 stays 10. A record of 0 becomes 2, and 5 stays 5.
        Abrir("Tiro", ("Manzanas", manzanas), ("Tiro", record));
        Ejecutar("wait 2");
        Disparar(true);
        Assert.Equal("Good Shoot !", Texto("txtMensaje"));
        Assert.Equal(manzanasDespues, PlayerPrefs.GetInt("Manzanas", 0));
        Assert.Equal("     = " + manzanasDespues, Texto("txtManzanas"));

        Ejecutar("wait 3");
        Assert.Equal(recordDespues, PlayerPrefs.GetInt("Tiro", 0));
        Assert.Equal("Test: 2", Texto("txtNivel"));
        Assert.Equal("  = 10", Texto("txtFlechas"));
        // A new apple object appears for the next test.
        Assert.True(Visible("Manzana(Clone)"));
    }

    [Fact]
    public void Fallar_pierde_la_flecha_y_se_vuelve_a_disparar()
    {
        Abrir("Tiro");
        Ejecutar("wait 2");
        Disparar(false);
        Assert.Contains(Visto, l => l.Contains("plays clip_Disparo_Mal"));
        Assert.Equal("  = 9", Texto("txtFlechas"));
        // A miss keeps the same test, shown as "Test: 1".
        Assert.Equal("Test: 1", Texto("txtNivel"));

        Disparar(false);
        Assert.Equal("  = 8", Texto("txtFlechas"));
        Assert.Equal(2, Visto.Count(l => l.Contains("plays clip_Disparo_Mal")));
    }

    [Fact]
    public void Fallar_la_ultima_flecha_dice_You_lose_y_vuelve_al_menu()
    {
        Abrir("Tiro");
        Ejecutar("wait 2");
        for (int i = 0; i < 10; i++)
        {
            // Ten misses use all ten arrows.
            Disparar(false);
        }
        Assert.Equal("You lose", Texto("txtMensaje"));
        Ejecutar("wait 5");
        Assert.Equal("Main", Engine.Scene);
    }

    [Fact]
    public void Abierto_otra_vez_sigue_contando_los_aciertos()
    {
        Abrir("Tiro");
        // R also leaves Tiro, returning to Main.
        Ejecutar("wait 2", "down R", "up R", "wait 1");
        Assert.Equal("Main", Engine.Scene);

        Ejecutar("click BotonTiro", "wait 3");
        Assert.Equal("Tiro", Engine.Scene);
        Disparar(true);
        Assert.Equal("Good Shoot !", Texto("txtMensaje"));
    }
}
