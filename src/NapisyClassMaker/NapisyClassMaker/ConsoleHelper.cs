/*
 * Implements IConsoleHelper by writing straight to the process console. WriteLine passes text
 * through unchanged, and PrintUsage prints the command-line help with each option name padded to a
 * fixed width so the descriptions line up.
 */
using System;

namespace NapisyClassMaker
{
    public class ConsoleHelper : IConsoleHelper
    {
        public ConsoleHelper() { }

        public void WriteLine(String text)
        {
            Console.WriteLine(text);
        }

        public void PrintUsage()
        {
            Console.WriteLine();
            Console.WriteLine("Uzywanie: NapisyClassMaker [opcje]");
            Console.WriteLine("Opcje:");
            // PadRight(20) starts every description at column 21; an option text longer than 20
            // characters pushes its description further right instead of being cut.
            Console.WriteLine("  -p <file path>".PadRight(20) + "Sciezka pliku z napisami (Wymagane)");
            Console.WriteLine("  -h <file path>".PadRight(20) + "Sciezka szablonu pliku naglowkowego (Wymagane)");
            Console.WriteLine("  -s <file path>".PadRight(20) + "Sciezka szablonu pliku zrodlowego (Wymagane)");
            Console.WriteLine("  -m".PadRight(20) + "Mapuj enum. W przypadku duzego wykorzystania enumow");
            Console.WriteLine("  -t <dir path>".PadRight(20) + "Sciezka do katalogu docelowego plikow wynikowych");
            Console.WriteLine("  -e <prefix>".PadRight(20) + "Przedrostek nazw dla enuma jezykow");
            Console.WriteLine("  -x <prefix>".PadRight(20) + "Przedrostek nazw dla enuma napisow");
            Console.WriteLine("  -l".PadRight(20) + "Tworzy plik stats.txt ze statystykami");
            Console.WriteLine("  -h".PadRight(20) + "Uruchamia ponizsza pomoc");
            Console.WriteLine();
            Console.WriteLine("version: 1.1.0");
        }

    }
}
