/*
 * Tests of the Duelo scene. The player holds Keypad8 (or JoystickButton3), and HastaVer runs
 * frames until a reported line appears. Releasing right after the enemy's Ataca trigger wins the
 * round. Releasing too early, or never, costs a heart, and losing the last heart returns to Main.
 */
using UnityEngine;
using Xunit;

public class DueloTests : Juego
{
    [Fact]
    public void Soltar_al_ataque_gana_y_guarda_el_siguiente_round()
    {
        Abrir("Duelo", ("Duelo", 1));
        Ejecutar("wait 2", "down Keypad8");
        // Waits for the attack trigger itself, so the release lands just after it.
        HastaVer("Enemigo trigger Ataca");
        Ejecutar("up Keypad8", "wait 1");
        Assert.Equal("Perfect timing !", Texto("txtMensaje"));
        Assert.True(Visible("txtMensaje"));

        Ejecutar("wait 6");
        // The won round is saved as Duelo 1 to 2, and a win leaves Vida at its default of 5.
        Assert.Equal(2, PlayerPrefs.GetInt("Duelo", 0));
        Assert.Equal("Round: 2", Texto("txtNivel"));
        Assert.Equal(5, PlayerPrefs.GetInt("Vida", 5));
    }

    [Theory]
    [InlineData(true, "Your attact was too soon")]
    [InlineData(false, "You were too slow")]
    public void Soltar_antes_o_no_soltar_cuesta_un_corazon(bool soltar, string mensaje)
    {
        Abrir("Duelo", ("Vida", 3));
        Ejecutar("wait 2", "down Keypad8", "wait 1.1");
        // A heart is shown for each life, so with Vida 3 Corazon4 is hidden.
        Assert.False(Visible("Corazon4"));
        if (soltar)
        {
            Ejecutar("up Keypad8");
        }
        HastaVer(mensaje);
        Ejecutar("wait 1");
        // Either way Vida goes from 3 to 2, hiding Corazon3.
        Assert.Equal(2, PlayerPrefs.GetInt("Vida", 5));
        Assert.False(Visible("Corazon3"));
        Assert.True(Visible("Corazon2"));
        Assert.DoesNotContain(Visto, l => l.Contains("Perfect"));
    }

    [Fact]
    public void Soltar_en_el_primer_segundo_cancela_y_se_puede_volver_a_pulsar()
    {
        Abrir("Duelo");
        // A release after only 0.5 s brings no attack and no message, even 6 s later.
        Ejecutar("wait 2", "down Keypad8", "wait 0.5", "up Keypad8", "wait 6");
        Assert.DoesNotContain(Visto, l => l.Contains("Ataca"));
        Assert.False(Visible("txtMensaje"));

        Ejecutar("down JoystickButton3");
        HastaVer("Enemigo trigger Ataca");
        Ejecutar("up JoystickButton3", "wait 1");
        Assert.Equal("Perfect timing !", Texto("txtMensaje"));
    }

    [Fact]
    public void Perder_el_ultimo_corazon_dice_You_lose_y_vuelve_al_menu()
    {
        Abrir("Duelo", ("Vida", 1));
        Ejecutar("wait 2", "down Keypad8");
        HastaVer("You were too slow");
        HastaVer("You lose");
        // The scene stays on Duelo for a moment after "You lose" and changes within 2 s.
        Assert.Equal("Duelo", Engine.Scene);
        Ejecutar("wait 2");
        Assert.Equal("Main", Engine.Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("Vida", 5));
    }
}
