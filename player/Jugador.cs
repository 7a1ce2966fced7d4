// The start: does Unity's part for this game. It opens the intro, then reads one command a line,
// turns it into the player's keys and clicks and the frames that pass, and prints what is seen
// and heard.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Jugador
{
    const string Ayuda = "Commands: wait SECONDS, down KEY, up KEY, click NAME, look";

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Report = Console.WriteLine;
        Escenas.Registrar();
        Engine.Load("Intro");
        Engine.Frame();
        Console.WriteLine(Ayuda);
        for (Console.Write("> "); Console.ReadLine() is string linea; Console.Write("> "))
        {
            Ejecutar(linea);
        }
    }

    public static void Ejecutar(string linea)
    {
        string[] partes = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string orden = partes.FirstOrDefault(), nombre = partes.Length == 2 ? partes[1] : null;
        if (orden == "wait" && float.TryParse(nombre, NumberStyles.Float, CultureInfo.InvariantCulture, out float segundos))
        {
            Engine.Run(segundos);
        }
        else if (orden == "down" || orden == "up")
        {
            if (Enum.GetNames<KeyCode>().Contains(nombre))
            {
                Input.Press(Enum.Parse<KeyCode>(nombre), orden == "down");
                Engine.Frame();
            }
            else
            {
                Console.WriteLine("Unknown key; keys: " + string.Join(", ", Enum.GetNames<KeyCode>()));
            }
        }
        else if (orden == "click" && nombre != null)
        {
            // The button calls its handler on the script of the open scene that has it.
            MonoBehaviour script = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .FirstOrDefault(b => b.GetType().GetMethod(nombre, Type.EmptyTypes) != null);
            if (script == null)
            {
                Console.WriteLine($"No button {nombre} in the scene {Engine.Scene}");
                return;
            }
            Engine.Frame(() => Engine.Call(script, nombre));
        }
        else if (orden == "look" && nombre == null)
        {
            Mirar();
        }
        else if (orden != null)
        {
            Console.WriteLine(Ayuda);
        }
    }

    // Each active object with its position, and its text, its sprite or its animator's flags.
    static void Mirar()
    {
        foreach (GameObject objeto in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string visto = objeto.name + " " + objeto.transform.position;
            if (objeto.GetComponent<Text>() is Text texto)
            {
                visto += " \"" + texto.text?.Replace("\n", "\\n") + "\"";
            }
            if (objeto.GetComponent<Image>() is Image imagen)
            {
                visto += " " + imagen.sprite + " " + imagen.color;
            }
            if (objeto.GetComponent<Animator>() is Animator animador)
            {
                visto += " " + string.Join(" ", animador.flags.Where(p => p.Value).Select(p => p.Key));
            }
            Console.WriteLine(visto.TrimEnd());
        }
    }
}
