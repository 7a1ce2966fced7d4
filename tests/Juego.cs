// What every test of the games shares: a file of saved progress of its own, English unless a test
// says otherwise, the scenes of the start, and the lines it reports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Juego
{
    protected readonly List<string> Visto = new List<string>();

    protected Juego()
    {
        foreach (KeyCode tecla in Enum.GetValues<KeyCode>())
        {
            Input.Press(tecla, false);
        }
        Engine.Frame();
        PlayerPrefs.FilePath = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        Engine.Report = Visto.Add;
        Escenas.Registrar();
    }

    protected static void Abrir(string escena, params (string clave, int valor)[] guardado)
    {
        foreach ((string clave, int valor) in guardado)
        {
            PlayerPrefs.SetInt(clave, valor);
        }
        Engine.Load(escena);
    }

    protected static void Ejecutar(params string[] ordenes)
    {
        foreach (string orden in ordenes)
        {
            Jugador.Ejecutar(orden);
        }
    }

    protected static void Pulsar(params string[] teclas)
    {
        foreach (string tecla in teclas)
        {
            Ejecutar("down " + tecla, "up " + tecla);
        }
    }

    protected static GameObject Objeto(string nombre) => Engine.Objects.First(o => o.name == nombre);

    protected static T Ver<T>(string nombre) => Objeto(nombre).GetComponent<T>();

    protected static string Texto(string nombre) => Ver<Text>(nombre).text;

    protected static bool Visible(string nombre) => Engine.Objects.Any(o => o.name == nombre && o.activeInHierarchy);

    /// <summary>Runs frames until the condition holds, for at most a minute of game time.</summary>
    protected static void Hasta(Func<bool> condicion)
    {
        for (int i = 0; !condicion(); i++)
        {
            Assert.True(i < 3600, "waited a minute of game time");
            Engine.Frame();
        }
    }

    protected void HastaVer(string linea) => Hasta(() => Visto.Any(l => l.Contains(linea)));
}
