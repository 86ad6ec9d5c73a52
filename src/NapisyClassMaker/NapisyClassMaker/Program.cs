/*
 * Entry point that scans the command-line arguments for options. It runs NapisyClassMaker.MakeAll
 * when the inscriptions file, header template and source template paths are all given, and prints
 * the usage text otherwise. Options that are not given stay null or false.
 */
using System;

namespace NapisyClassMaker
{
    class Program
    {
        static void Main(string[] args)
        {
            String sPathToInscriptions = null;
            String sPathToCHeaderTemplate = null;
            String sPathToCSourceTemplate = null;
            String sPathToTargetDir = null;
            String sEnumPrefix = null;
            String sEnumPrefixLangs = null;
            Boolean bMapujEnumy = false;
            Boolean bStatystyki = false;
            IConsoleHelper consoleHelper = new ConsoleHelper();

            // The loop does not skip the value after an option, so that value is examined again as
            // an argument on the next pass; it has no effect unless it equals one of the option
            // strings.
            for (Int32 i = 0; i < args.Length; i++)
            {
                if (args[i].Equals("-p"))
                {
                    // A value is taken only when another argument follows and does not begin with
                    // '-', so a path starting with '-' is ignored and the option stays null. A
                    // repeated option keeps its last value.
                    if (i < args.Length - 1 && !args[i + 1].StartsWith("-"))
                    {
                        sPathToInscriptions = args[i + 1].Trim();
                    }
                }
                else if (args[i].Equals("-h"))
                {
                    if (i < args.Length - 1 && !args[i + 1].StartsWith("-"))
                    {
                        sPathToCHeaderTemplate = args[i + 1].Trim();
                    }
                }
                else if (args[i].Equals("-s"))
                {
                    if (i < args.Length - 1 && !args[i + 1].StartsWith("-"))
                    {
                        sPathToCSourceTemplate = args[i + 1].Trim();
                    }
                }
                else if (args[i].Equals("-t"))
                {
                    if (i < args.Length - 1 && !args[i + 1].StartsWith("-"))
                    {
                        sPathToTargetDir = args[i + 1].Trim();
                    }
                }
                else if (args[i].Equals("-x"))
                {
                    if (i < args.Length - 1 && !args[i + 1].StartsWith("-"))
                    {
                        // Stays null when -x is absent; the generated enum lines then carry no
                        // prefix, because string concatenation treats null as empty.
                        sEnumPrefix = args[i + 1].Trim();
                    }
                }
                else if (args[i].Equals("-e"))
                {
                    if (i < args.Length - 1 && !args[i + 1].StartsWith("-"))
                    {
                        sEnumPrefixLangs = args[i + 1].Trim();
                    }
                }
                else if (args[i].Equals("-m"))
                {
                    bMapujEnumy = true;
                }
                else if (args[i].Equals("-l"))
                {
                    bStatystyki = true;
                }
                else if (args[i].Equals("-h") || args[i].Equals("-help"))
                {
                    consoleHelper.PrintUsage();
                    return;
                }
            }

            // IsNullOrEmpty also rejects an empty quoted argument. The target directory is
            // optional, and MakeAll falls back to the current directory.
            if (!String.IsNullOrEmpty(sPathToInscriptions) &&
                !String.IsNullOrEmpty(sPathToCHeaderTemplate) &&
                !String.IsNullOrEmpty(sPathToCSourceTemplate))
            {
                NapisyClassMaker napisyClassMaker = new NapisyClassMaker(consoleHelper, sEnumPrefix, sEnumPrefixLangs, bMapujEnumy, bStatystyki);
                napisyClassMaker.MakeAll(sPathToInscriptions, sPathToCHeaderTemplate, sPathToCSourceTemplate, sPathToTargetDir);
            }
            else
            {
                consoleHelper.PrintUsage();
            }
        }
    }
}
