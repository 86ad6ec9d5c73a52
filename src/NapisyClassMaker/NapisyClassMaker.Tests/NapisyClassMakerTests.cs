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
        private static readonly String s_exampleDir = Path.Combine(AppContext.BaseDirectory, "example");
        private readonly String m_targetDir = Path.Combine(Path.GetTempPath(), "NapisyClassMakerTests_" + Guid.NewGuid().ToString("N"));

        public NapisyClassMakerTests()
        {
            Directory.CreateDirectory(m_targetDir);
        }

        public void Dispose()
        {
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
                typeof(NapisyClassMaker).Assembly.EntryPoint.Invoke(null, new Object[] { args });
            }
            finally
            {
                Console.SetOut(originalOut);
            }
            return writer.ToString().Replace("\r\n", "\n");
        }

        private String[] ExampleArgs(params String[] options)
        {
            String[] args = { "-p", Path.Combine(s_exampleDir, "napisy.txt"), "-h", Path.Combine(s_exampleDir, "Napisy.h.tpl"), "-s", Path.Combine(s_exampleDir, "Napisy.c.tpl"), "-t", m_targetDir };
            return args.Concat(options).ToArray();
        }

        private String ReadTarget(String sName)
        {
            return File.ReadAllText(Path.Combine(m_targetDir, sName)).Replace("\r\n", "\n");
        }

        [Fact]
        public void GeneratesHeaderAndSourceFromExample()
        {
            String sOutput = Run(ExampleArgs());

            Assert.EndsWith("OK\n", sOutput);
            String sHeader = ReadTarget("Napisy.h");
            Assert.Contains("{\n    PL = 0,\n    EN = 1,\n} Jezyki;", sHeader);
            Assert.Contains("{\n    // napisy tylko w pierwszym jezyku\n    TYTUL = 0,\n    // napisy we wszystkich jezykach\n"
                + "    TAK = 8,\n    NIE = 16,\n    ZAPISZ = 24,\n    BLAD = 37,\n    NOWY = 56,\n} Napisy;", sHeader);
            Assert.Contains("{\n    'N','a','p','i','s','y','\\0','\\0','T','a','k','\\0','Y','e','s','\\0','N','i','e','\\0',\n"
                + "    'N','i','e','\\0','Z','a','p','i','s','z',0xA5,'\\0','S','a','v','e','\\0','B',0xFF,'a',\n"
                + "    'd',' ','\\'','x','\\'','\\0','E','r','r','o','r',' ','\\'','x','\\'','\\0','T','R','A','N',\n"
                + "    'S','L','A','T','E','\\0','T','R','A','N','S','L','A','T','E','\\0',\n};", ReadTarget("Napisy.c"));
            Assert.False(File.Exists(Path.Combine(m_targetDir, "stats.txt")));
        }
    }
}
