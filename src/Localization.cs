using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in English and Russian; a Russian device reads Russian, any other English.
/// </summary>
public static class Localization
{
    static Dictionary<string, string[]> texts = new Dictionary<string, string[]>()
    {
        {"play", new string[]{"Play", "Играть"}},
        {"classicgame", new string[]{"Classic game", "Классическая игра"}},
        {"endlessgame", new string[]{"Endless game", "Бесконечная игра"}},
        {"goal", new string[]{"Goal!", "Гол!"}},
    };

    public static string getText(string key)
    {
        return texts[key][Application.systemLanguage == SystemLanguage.Russian ? 1 : 0];
    }
}
