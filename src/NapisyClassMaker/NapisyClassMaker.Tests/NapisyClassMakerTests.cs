/*
 * Runs the program through its assembly entry point, capturing console output, and checks the
 * header and source files it generates from the example inscriptions and templates. xUnit creates
 * a new instance for each test, so every test gets its own empty temporary target folder, and
 * Dispose deletes that folder afterwards. Helpers build the argument list, swap in custom
 * inscription or template files by index, and read results with newlines normalized. The tests
 * cover enum offsets, prefixes, the map option, statistics, usage output and error messages.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// Console.SetOut jest globalne: testy nie moga biec rownolegle
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NapisyClassMaker.Tests
{
    public class NapisyClassMakerTests : IDisposable
    {
        /// <summary>
        /// The example inscriptions and templates are looked up next to the test assembly, so they
        /// must be copied to the build output.
        /// </summary>
        private static readonly String s_exampleDir = Path.Combine(AppContext.BaseDirectory, "example");
        /// <summary>
        /// The GUID makes the folder unique for each test instance, so leftovers from one test
        /// never satisfy another test's assertions.
        /// </summary>
        private readonly String m_targetDir = Path.Combine(Path.GetTempPath(), "NapisyClassMakerTests_" + Guid.NewGuid().ToString("N"));

        public NapisyClassMakerTests()
        {
            Directory.CreateDirectory(m_targetDir);
        }

        public void Dispose()
        {
            // Recursive delete also removes nested target folders such as a/b.
            Directory.Delete(m_targetDir, true);
        }

        /// <summary>
        /// Uruchamia program przez jego punkt wejscia, tak jak uzytkownik, i zwraca wypisany tekst.
        /// </summary>
        private static String Run(params String[] args)
        {
            TextWriter originalOut = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                // The args array is wrapped in an object array because the entry point takes a
                // single string array parameter.
                typeof(NapisyClassMaker).Assembly.EntryPoint.Invoke(null, new Object[] { args });
            }
            finally
            {
                // Restoring in finally keeps later tests from writing into this writer when the
                // program throws.
                Console.SetOut(originalOut);
            }
            // Normalizing newlines lets the assertions use "\n" on every platform.
            return writer.ToString().Replace("\r\n", "\n");
        }

        private String[] ExampleArgs(params String[] options)
        {
            // Tests overwrite entries by index: 1 is the inscriptions file, 3 the header template,
            // 5 the source template and 7 the target folder.
            String[] args = { "-p", Path.Combine(s_exampleDir, "napisy.txt"), "-h", Path.Combine(s_exampleDir, "Napisy.h.tpl"), "-s", Path.Combine(s_exampleDir, "Napisy.c.tpl"), "-t", m_targetDir };
            return args.Concat(options).ToArray();
        }

        private String ReadTarget(String sName)
        {
            return File.ReadAllText(Path.Combine(m_targetDir, sName)).Replace("\r\n", "\n");
        }

        /// <summary>
        /// Zapisuje podany plik z napisami i uruchamia program na nim z szablonami z przykladu.
        /// </summary>
        private String RunOnInscriptions(String sInscriptions, params String[] options)
        {
            String[] args = ExampleArgs(options);
            // The inscriptions file is written into the target folder, so Dispose removes it with
            // the outputs.
            args[1] = Path.Combine(m_targetDir, "napisy.txt");
            File.WriteAllText(args[1], sInscriptions);
            return Run(args);
        }

        [Fact]
        public void GeneratesHeaderAndSourceFromExample()
        {
            String sOutput = Run(ExampleArgs());

            Assert.EndsWith("OK\n", sOutput);
            String sHeader = ReadTarget("Napisy.h");
            Assert.Contains("{\n    PL = 0,\n    EN = 1,\n} Jezyki;", sHeader);
            // Each enum value is the offset of its entry in the character table, and every
            // language's text ends in '\0'. For example, TAK is 8 after 'Napisy' and two
            // terminators, and BLAD is 37 = 24 + 8 ('Zapisz', one hex byte, '\0') + 5 ('Save\0').
            Assert.Contains("{\n    // napisy tylko w pierwszym jezyku\n    TYTUL = 0,\n    // napisy we wszystkich jezykach\n"
                + "    TAK = 8,\n    NIE = 16,\n    ZAPISZ = 24,\n    BLAD = 37,\n    NOWY = 56,\n} Napisy;", sHeader);
            Assert.Contains("{\n    'N','a','p','i','s','y','\\0','\\0','T','a','k','\\0','Y','e','s','\\0','N','i','e','\\0',\n"
                + "    'N','i','e','\\0','Z','a','p','i','s','z',0xA5,'\\0','S','a','v','e','\\0','B',0xFF,'a',\n"
                + "    'd',' ','\\'','x','\\'','\\0','E','r','r','o','r',' ','\\'','x','\\'','\\0','T','R','A','N',\n"
                + "    'S','L','A','T','E','\\0','T','R','A','N','S','L','A','T','E','\\0',\n};", ReadTarget("Napisy.c"));
            // Without -l no statistics file is written.
            Assert.False(File.Exists(Path.Combine(m_targetDir, "stats.txt")));
        }

        [Fact]
        public void ReplaceSectionSpanningLinesReplacesLetters()
        {
            // The REPLACE list continues onto the next line, and both replacements still apply.
            RunOnInscriptions("{LANGS | PL}\n{REPLACE | ą=a,\nś=s}\n{START}\nA | ąś\n{END}\n");

            Assert.Contains("{\n    'a','s','\\0',\n};", ReadTarget("Napisy.c"));
        }

        [Fact]
        public void PrefixesGoBeforeEveryEnumEntry()
        {
            // -x prefixes the inscription enum and -e prefixes the language enum.
            Run(ExampleArgs("-x", "NAP_", "-e", "LANG_"));

            String sHeader = ReadTarget("Napisy.h");
            Assert.Contains("{\n    LANG_PL = 0,\n    LANG_EN = 1,\n} Jezyki;", sHeader);
            Assert.Contains("    // napisy tylko w pierwszym jezyku\n    NAP_TYTUL = 0,\n", sHeader);
            Assert.Contains("    NAP_NOWY = 56,\n} Napisy;", sHeader);
        }

        [Fact]
        public void MapOptionNumbersEnumAndListsOffsets()
        {
            // With -m the enum holds sequential indices, and EnumMap holds the same offsets the
            // unmapped enum would have.
            Run(ExampleArgs("-m"));

            String sHeader = ReadTarget("Napisy.h");
            Assert.Contains("\n#define ENUM_MAP_NAPISY\n", sHeader);
            Assert.DoesNotContain("#error", sHeader);
            Assert.Contains("{\n    // napisy tylko w pierwszym jezyku\n    TYTUL = 0,\n    // napisy we wszystkich jezykach\n"
                + "    TAK = 1,\n    NIE = 2,\n    ZAPISZ = 3,\n    BLAD = 4,\n    NOWY = 5,\n} Napisy;", sHeader);
            Assert.Contains("EnumMap[] =\n{\n    0,8,16,24,37,56,\n};", ReadTarget("Napisy.c"));
        }

        [Theory]
        [InlineData(2, false)]
        [InlineData(256, true)]
        public void UnmappedEnumKeepsOffsets(Int32 iCount, Boolean bMapuj)
        {
            // Each entry is "a", which is two table characters, so entry i sits at offset 2*i.
            // With 256 entries and -m, the test still expects offsets in the enum and an empty
            // EnumMap.
            String sEntries = String.Concat(Enumerable.Range(0, iCount).Select(i => "N" + i + " | a\n"));
            RunOnInscriptions("{LANGS | PL}\n{START}\n" + sEntries + "{END}\n", bMapuj ? new[] { "-m" } : new String[0]);

            String sHeader = ReadTarget("Napisy.h");
            Assert.Contains("\n#ifdef ENUM_MAP_NAPISY\n    #error konflikt definicji ENUM_MAP_NAPISY\n#endif\n", sHeader);
            Assert.DoesNotContain("#define ENUM_MAP_NAPISY", sHeader);
            Assert.Contains("    N" + (iCount - 1) + " = " + (2 * (iCount - 1)) + ",\n} Napisy;", sHeader);
            Assert.Contains("EnumMap[] =\n{\n    \n};", ReadTarget("Napisy.c"));
        }

        [Fact]
        public void StatisticsListCharactersByCodeWithFrequencyAndReplacement()
        {
            RunOnInscriptions("{LANGS | PL, EN}\n{REPLACE | ą=a}\n{START}\nA | ąb | b\n{END}\n", "-l");

            // Lines are sorted by character code (0x62 before 0x105). 'b' counts 2 because it
            // appears in both languages, and ą counts once and shows its replacement 'a'.
            Assert.Equal("b, 0x62,   2,    \ną, 0x105,  1,    a\n", ReadTarget("stats.txt"));
        }

        [Fact]
        public void TargetFolderIsCreatedAndReceivesFiles()
        {
            String[] args = ExampleArgs();
            // The nested folder does not exist yet, so the program has to create it.
            args[7] = Path.Combine(m_targetDir, "a", "b");

            Assert.EndsWith("OK\n", Run(args));
            Assert.True(File.Exists(Path.Combine(args[7], "Napisy.h")));
            Assert.True(File.Exists(Path.Combine(args[7], "Napisy.c")));
        }

        /// <summary>
        /// No arguments, "-h" with no value, and "-help" together with other options all print only
        /// the usage text.
        /// </summary>
        [Theory]
        [InlineData]
        [InlineData("-h")]
        [InlineData("-help", "-p", "brak.txt", "-h", "brak.h.tpl", "-s", "brak.c.tpl")]
        public void PrintsOnlyUsage(params String[] args)
        {
            Assert.StartsWith("\nUzywanie: NapisyClassMaker [opcje]\n", Run(args));
        }

        [Theory]
        [InlineData(1, "Niepoprawna sciezka pliku z napisami")]
        [InlineData(3, "Niepoprawna sciezka szablonu pliku naglowkowego")]
        [InlineData(5, "Niepoprawna sciezka szablonu pliku zrodlowego")]
        public void MissingFilePrintsMessageAndUsage(Int32 iArg, String sMessage)
        {
            String[] args = ExampleArgs();
            // A missing input file prints its message, a blank line, and then the usage text.
            args[iArg] = Path.Combine(m_targetDir, "brak.txt");

            Assert.Contains(sMessage + "\n\nUzywanie: NapisyClassMaker [opcje]", Run(args));
        }

        [Theory]
        [InlineData("{START}\nA | a\n{END}\n", "Musi byc zdefiniowany przynajmniej jeden jezyk w sekcji LANG")]
        [InlineData("{SINGLE_START}\nA | a\n{END}\n", "Musi byc zdefiniowany przynajmniej jeden jezyk w sekcji LANG")]
        [InlineData("{LANGS}\n", "Musi byc zdefiniowany przynajmniej jeden jezyk w sekcji LANG")]
        [InlineData("{LANGS | ~PL, EN}\n", "Pierwszy język nie może być zablokowany")]
        public void InvalidLanguagesStopWithMessage(String sInscriptions, String sMessage)
        {
            // The error message is the last output, and no header file is generated.
            Assert.EndsWith(sMessage + "\n", RunOnInscriptions(sInscriptions));
            Assert.False(File.Exists(Path.Combine(m_targetDir, "Napisy.h")));
        }

        [Fact]
        public void TemplateWithoutClosingBracesPrintsError()
        {
            String[] args = ExampleArgs();
            args[3] = Path.Combine(m_targetDir, "Zly.h.tpl");
            // The template opens "{{" with no matching "}}".
            File.WriteAllText(args[3], "{{ENUM_JEZYKI\n");

            Assert.Contains("Error: Brakujace nawiasy koncowe \"}}\". Sprawdz szablon.\n", Run(args));
        }

        [Fact]
        public void MakeNameOfVariableGivesCamelCase()
        {
            // Underscores and spaces split the words. The first word is lowercased and each later
            // word is capitalized. The constructor arguments are unused by this call.
            Assert.Equal("idNapisuGlowny", new NapisyClassMaker(null, null, null, false, false).MakeNameOfVariable("ID_NAPISU glowny"));
        }
    }
}
