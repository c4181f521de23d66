/*
 * Rewrites text by replacing each Cyrillic letter found in a static table with a Latin spelling
 * and copying every other character unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class Transliter {
    /// <summary>
    /// Keys are single-character strings. Upper-case letters have separate entries, and in them
    /// only the first Latin letter is capitalised, so "Ш" becomes "Sh". The letters "й", "ъ" and
    /// "ь" all map to "j".
    /// </summary>
    private static Dictionary<string, string> transliter = new Dictionary<string, string>() {
 { "а", "a"  },
 { "б", "b"  },
 { "в", "v"  },
 { "г", "g"  },
 { "д", "d"  },
 { "е", "e"  },
 { "ё", "yo" },
 { "ж", "zh" },
 { "з", "z"  },
 { "и", "i"  },
 { "й", "j"  },
 { "к", "k"  },
 { "л", "l"  },
 { "м", "m"  },
 { "н", "n"  },
 { "о", "o"  },
 { "п", "p"  },
 { "р", "r"  },
 { "с", "s"  },
 { "т", "t"  },
 { "у", "u"  },
 { "ф", "f"  },
 { "х", "h"  },
 { "ц", "c"  },
 { "ч", "ch" },
 { "ш", "sh" },
 { "щ", "sch" },
 { "ъ", "j"  },
 { "ы", "i"  },
 { "ь", "j"  },
 { "э", "e"  },
 { "ю", "yu" },
 { "я", "ya" },
 { "А", "A"  },
 { "Б", "B"  },
 { "В", "V"  },
 { "Г", "G"  },
 { "Д", "D"  },
 { "Е", "E"  },
 { "Ё", "Yo" },
 { "Ж", "Zh" },
 { "З", "Z"  },
 { "И", "I"  },
 { "Й", "J"  },
 { "К", "K"  },
 { "Л", "L"  },
 { "М", "M"  },
 { "Н", "N"  },
 { "О", "O"  },
 { "П", "P"  },
 { "Р", "R"  },
 { "С", "S"  },
 { "Т", "T"  },
 { "У", "U"  },
 { "Ф", "F"  },
 { "Х", "H"  },
 { "Ц", "C"  },
 { "Ч", "Ch" },
 { "Ш", "Sh" },
 { "Щ", "Sch" },
 { "Ъ", "J"  },
 { "Ы", "I"  },
 { "Ь", "J"  },
 { "Э", "E"  },
 { "Ю", "Yu" },
 { "Я", "Ya" },

};
    /// <summary>
    /// Output can be longer than the input; for example, "Жук" becomes "Zhuk". An empty string
    /// returns an empty string, and null throws at the Length read.
    /// </summary>
    public static string GetTranslit(string sourceText)
    {
        StringBuilder b = new StringBuilder();
        for (int i = 0; i < sourceText.Length; i++)
        {
            // Each character is looked up as a one-character string to match the table's keys.
            if (transliter.ContainsKey(sourceText[i].ToString()))
            {
                b.Append(transliter[sourceText[i].ToString()]);
            }
            else
            {
                b.Append(sourceText[i].ToString());
            }
        }
        return b.ToString();
    }
}
