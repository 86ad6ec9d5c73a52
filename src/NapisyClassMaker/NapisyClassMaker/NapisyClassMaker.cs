/*
 * Turns a sectioned inscriptions text file into C header and source files by filling two
 * templates. MakeAll first reads the file; {LANGS|...} must come before any {START} or
 * {SINGLE_START} block, and {REPLACE|...} must come before the blocks it should affect, because
 * WczytajTlumaczenia applies replacements and counts statistics while it reads each block. It then
 * lays all texts out in one character buffer with NUL terminators and builds enum lines whose
 * values are offsets into that buffer. TworzPlikZSzablonu substitutes {{NAME}} placeholders from
 * those lists, and MakeAll writes the results and an optional stats.txt. The fields are never
 * cleared, so a second MakeAll call on one instance appends to the first run's data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace NapisyClassMaker
{
    /// <summary>
    /// Główna klasa, która tworzy pliki na podstawie podanych wejść.
    /// </summary>
    public class NapisyClassMaker
    {

        /// <summary>
        /// Entries from START blocks; each non-comment entry holds a text for every language code,
        /// blocked ones included.
        /// </summary>
        private List<Inscriptions2> m_inscriptionsList = new List<Inscriptions2>();
        /// <summary>
        /// Entries from SINGLE_START blocks; only the first language's text is read for these.
        /// </summary>
        private List<Inscriptions2> m_singleInscriptionsList = new List<Inscriptions2>();
        /// <summary>
        /// Language codes in LANGS order. A leading '~' marks a blocked language: its column is
        /// still read, but it is left out of the enum and the character buffer. Data column n maps
        /// to index n-1.
        /// </summary>
        private List<String> m_langCodes = new List<String>();
        /// <summary>
        /// Flat buffer of every emitted text; each inscription enum value is the index of its first
        /// character here. The capacity is only an initial size.
        /// </summary>
        private List<Char> m_listaZnakowZakodowanych = new List<Char>(1000);
        private List<String> m_listaJezykowEnum = new List<String>(5);
        /// <summary>
        /// Generated enum lines carrying buffer offsets. Comment and blank entries are inserted
        /// verbatim, so they reappear in the output enum.
        /// </summary>
        private List<String> m_listaNapisowEnum = new List<string>(100);
        /// <summary>
        /// The same entries numbered 0, 1, 2 and so on instead of by offset, used when -m is set;
        /// m_listaEnumMap holds the matching offsets in the same order.
        /// </summary>
        private List<String> m_listaNapisowEnumMap = new List<String>(100);
        private List<int> m_listaEnumMap = new List<int>(100);
        private String m_prefixEnumNapisy = String.Empty;
        private String m_prefixEnumJezyki = String.Empty;
        /// <summary>
        /// REPLACE pairs. Keys may be longer than one character because they are applied with
        /// String.Replace.
        /// </summary>
        private Dictionary<String, String> m_dictZamiennikiLiter = new Dictionary<string, string>();
        /// <summary>
        /// Per-character counts for stats.txt, filled only when statistics are enabled.
        /// </summary>
        private Dictionary<Char, CharacterDescription> m_statistics = new Dictionary<char, CharacterDescription>();
        private Boolean m_mapujEnumy = false;
        private Boolean m_tworzStatystyki = false;

        private IConsoleHelper m_consoleHelper = null;


        /// <summary>
        /// The prefixes may be null. Concatenating null adds nothing, so the enum names then carry
        /// no prefix.
        /// </summary>
        public NapisyClassMaker(IConsoleHelper consoleHelper, String prefixEnumNapisy, String prefixEnumJezyki, Boolean mapujEnumy, Boolean tworzStatystyki)
        {
            this.m_consoleHelper = consoleHelper;
            this.m_prefixEnumNapisy = prefixEnumNapisy;
            this.m_prefixEnumJezyki = prefixEnumJezyki;
            this.m_mapujEnumy = mapujEnumy;
            this.m_tworzStatystyki = tworzStatystyki;
        }

        public IConsoleHelper ConsoleHelper
        {
            get { return m_consoleHelper; }
            set { m_consoleHelper = value; }
        }

        public String PrefixEnumNapisy
        {
            get { return m_prefixEnumNapisy; }
            set { m_prefixEnumNapisy = value; }
        }

        public String PrefixEnumJezyki
        {
            get { return m_prefixEnumJezyki; }
            set { m_prefixEnumJezyki = value; }
        }

        public Boolean MapujEnumy
        {
            get { return m_mapujEnumy; }
            set { m_mapujEnumy = value; }
        }

        public Boolean TworzStatystyki
        {
            get { return m_tworzStatystyki; }
            set { m_tworzStatystyki = value; }
        }

        /// <summary>
        /// Recurses up to the first existing ancestor and creates each missing directory on the way
        /// back down. Refresh updates the cached Exists value, so the later check and the caller
        /// see the new directory.
        /// </summary>
        public static void CreateDirectory(DirectoryInfo dirInfo)
        {
            if(dirInfo.Parent != null && !dirInfo.Exists)
            {
                CreateDirectory(dirInfo.Parent);
            }
            if (!dirInfo.Exists)
            {
                dirInfo.Create();
                dirInfo.Refresh();
            }
        }

        /// <summary>
        /// Checks the three input paths in order and, for the first one that is missing, prints a
        /// message and the usage text. Otherwise it parses the file, builds the data and writes the
        /// outputs. A LANGS error stops the run before any file is written.
        /// </summary>
        public void MakeAll(String sInscriptionsPath, String sHeaderTemplate, String sSourceTemplate, String sTargetPath)
        {

            FileInfo inscriptionsFile = new FileInfo(sInscriptionsPath);
            FileInfo headerTemplate = new FileInfo(sHeaderTemplate);
            FileInfo sourceTemplate = new FileInfo(sSourceTemplate);

            if (inscriptionsFile.Exists) {
                if (headerTemplate.Exists) {
                    if (sourceTemplate.Exists) 
                    {

                        // UTF-8 without a byte order mark, used both to read the inscriptions file
                        // and to write every output.
                        Encoding charsetEncoding = new UTF8Encoding(false);

                        // An empty or null target means the current directory; it is created, with
                        // its parents, if it is missing.
                        sTargetPath = String.IsNullOrEmpty(sTargetPath) ? Environment.CurrentDirectory : sTargetPath;
                        DirectoryInfo targetDirInfo = new DirectoryInfo(sTargetPath);
                        CreateDirectory(targetDirInfo);

                        WriteConsoleLine("Odczytywanie pliku: ");
                        WriteConsoleLine("\t" + inscriptionsFile.FullName);

                        StreamReader inscriptionFileReader = new StreamReader(inscriptionsFile.FullName, charsetEncoding);

                        String buff = String.Empty;
                        while (inscriptionFileReader.Peek() >= 0)
                        {
                            buff = inscriptionFileReader.ReadLine();
                            // At this level only lines beginning with '{' matter; other lines
                            // outside a block are skipped.
                            if(buff.Trim().StartsWith("{"))
                            {
                                // rozpoczęta sekcja { .. }
                                String section = buff.Trim(' ', '{');
                                // A section header may span several lines: following lines are
                                // appended, trimmed, until one contains '}' or the file ends.
                                while(!buff.Contains('}') && inscriptionFileReader.Peek()>=0)
                                {
                                    buff = inscriptionFileReader.ReadLine();
                                    section += buff.Trim();
                                }
                                // Example: '{LANGS | PL,' followed by ' EN}' becomes 'LANGS |
                                // PL,EN' once the final brace is trimmed.
                                section = section.Trim('}');

                                if (section.StartsWith("LANGS"))
                                {
                                    // Exactly one '|' is expected; any other count adds no codes,
                                    // and the empty-list check below then ends the run. Codes are
                                    // trimmed, so 'PL, EN, ~DE' gives PL, EN and ~DE.
                                    String[] splitByPipe = section.Split('|'); 
                                    if (splitByPipe.Length == 2)
                                    {
                                        String[] buffLangCodes = splitByPipe[1].Split(',');
                                        foreach (String code in buffLangCodes)
                                        {
                                            m_langCodes.Add(code.Trim());
                                        }
                                    }
                                    if (m_langCodes.Count == 0)
                                    {
                                        WriteConsoleLine("Musi byc zdefiniowany przynajmniej jeden jezyk w sekcji LANG");
                                        return;
                                    }
                                    // The first language cannot be blocked because SINGLE_START
                                    // entries take their text from it.
                                    if (m_langCodes[0].StartsWith("~")) 
                                    {
                                        WriteConsoleLine("Pierwszy język nie może być zablokowany");
                                        return;
                                    }
                                }
                                else if (section.StartsWith("REPLACE"))
                                {
                                    String[] splitByPipe = section.Split('|'); 
                                    if (splitByPipe.Length == 2)
                                    {
                                        // Entries are 'key=value' pairs separated by commas, so
                                        // neither a comma nor '=' can be part of a key or a value.
                                        // An entry starting with '//~' is skipped, an entry
                                        // without both parts is ignored, and for a repeated key
                                        // the first value is kept.
                                        String[] buffReplacements = splitByPipe[1].Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (String replacement in buffReplacements)
                                        {
                                            if (!replacement.StartsWith("//~"))
                                            {
                                                String[] elementsSplitted = replacement.Split(new Char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                                                if (elementsSplitted.Length == 2)
                                                {
                                                    String sChar = elementsSplitted[0].Trim();
                                                    if (!m_dictZamiennikiLiter.ContainsKey(sChar))
                                                    {
                                                        m_dictZamiennikiLiter.Add(sChar, elementsSplitted[1].Trim());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (section.StartsWith("SINGLE_START") && m_langCodes.Count > 0)
                                {
                                    // The reader sits just after the header, so WczytajTlumaczenia
                                    // consumes lines up to {END}; passing 1 reads only the first
                                    // language column.
                                    WczytajTlumaczenia(m_singleInscriptionsList, inscriptionFileReader, 1);
                                }
                                else if(section.StartsWith("SINGLE_START") && m_langCodes.Count <= 0)
                                {
                                    WriteConsoleLine("Musi byc zdefiniowany przynajmniej jeden jezyk w sekcji LANG");
                                    return;
                                }
                                else if (section.StartsWith("START") &&m_langCodes.Count > 0)
                                {
                                    // Reads one column per declared language, blocked ones
                                    // included.
                                    WczytajTlumaczenia(m_inscriptionsList, inscriptionFileReader, m_langCodes.Count);
                                }
                                else if(section.StartsWith("START") &&m_langCodes.Count <= 0)
                                {
                                    WriteConsoleLine("Musi byc zdefiniowany przynajmniej jeden jezyk w sekcji LANG");
                                    return;
                                }
                            }
                        }

                        inscriptionFileReader.Close();

                        WriteConsoleLine("Tworzenie danych do zapisu");
                        Int32 iBuff = 0;

                        // Blocked languages are skipped and the rest are numbered consecutively,
                        // so PL, ~DE, EN gives PL = 0 and EN = 1.
                        for (Int32 x = 0; x < m_langCodes.Count; x++)
                        {
                            if(!m_langCodes[x].StartsWith("~"))
                            {
                                m_listaJezykowEnum.Add(m_prefixEnumJezyki + m_langCodes[x] + " = " + iBuff + ",");
                                iBuff++;
                            }
                        }

                        // iStart is the buffer offset of the next entry and iStartMap its
                        // sequential index when mapping is on. Single entries are laid out first,
                        // so they get the lowest offsets.
                        Int32 iStart = 0;
                        Int32 iStartMap = 0;
                        foreach (Inscriptions2 singleInscriptions in m_singleInscriptionsList)
                        {
                            if (!singleInscriptions.IsComment)
                            {
                                // Each single entry is its first-language text followed by two NUL
                                // characters. Example: 'Hi' at offset 0 fills indexes 0 to 3, so
                                // the next entry starts at 4.
                                m_listaZnakowZakodowanych.AddRange(ParseStringToCharList(singleInscriptions.GetTranslation(m_langCodes[0])));
                                m_listaZnakowZakodowanych.Add('\0');
                                m_listaZnakowZakodowanych.Add('\0');
                                m_listaNapisowEnum.Add(m_prefixEnumNapisy + singleInscriptions.InscriptionId + " = " + iStart + ",");
                                if (m_mapujEnumy)
                                {
                                    m_listaNapisowEnumMap.Add(m_prefixEnumNapisy + singleInscriptions.InscriptionId + " = " + iStartMap + ",");
                                    m_listaEnumMap.Add(iStart);
                                    iStartMap++;
                                }
                                iStart = m_listaZnakowZakodowanych.Count;
                            }
                            else
                            {
                                // Comment and blank entries add no characters; their raw line goes
                                // into the enum lists unchanged.
                                m_listaNapisowEnum.Add(singleInscriptions.InscriptionId);
                                if (m_mapujEnumy)
                                {
                                    m_listaNapisowEnumMap.Add(singleInscriptions.InscriptionId);
                                }
                            }
                        }

                        foreach (Inscriptions2 inscriptions in m_inscriptionsList)
                        {
                            if (!inscriptions.IsComment)
                            {
                                // A multi-language entry stores each unblocked language's text
                                // followed by one NUL, in LANGS order, and its enum value points
                                // at the first of them. Example: PL 'Tak' and EN 'Yes' starting at
                                // 4 occupy indexes 4 to 11, and the next entry starts at 12.
                                for (Int32 x = 0; x < m_langCodes.Count; x++)
                                {
                                    if (!m_langCodes[x].StartsWith("~"))
                                    {
                                        m_listaZnakowZakodowanych.AddRange(ParseStringToCharList(inscriptions.GetTranslation(m_langCodes[x])));
                                        m_listaZnakowZakodowanych.Add('\0');
                                    }
                                }
                                m_listaNapisowEnum.Add(m_prefixEnumNapisy + inscriptions.InscriptionId + " = " + iStart + ",");
                                if (m_mapujEnumy)
                                {
                                    // With mapping on, the enum value is the entry's position
                                    // among non-comment entries, and m_listaEnumMap keeps the real
                                    // offset at that position; offsets 0, 4 and 12 become values
                                    // 0, 1 and 2.
                                    m_listaNapisowEnumMap.Add(m_prefixEnumNapisy + inscriptions.InscriptionId + " = " + iStartMap + ",");
                                    m_listaEnumMap.Add(iStart);
                                    iStartMap++;
                                }
                                iStart = m_listaZnakowZakodowanych.Count;
                            }
                            else
                            {
                                m_listaNapisowEnum.Add(inscriptions.InscriptionId);
                                if (m_mapujEnumy)
                                {
                                    m_listaNapisowEnumMap.Add(inscriptions.InscriptionId);
                                }
                            }
                        }

                        WriteConsoleLine("Tworzenie struktury pliku naglowkowego na podstawie szablonu: ");
                        WriteConsoleLine("\t" + headerTemplate.FullName);

                        StreamReader streamReader = headerTemplate.OpenText();
                        StringBuilder buildStringHeader = new StringBuilder();

                        TworzPlikZSzablonu(streamReader, buildStringHeader);

                        streamReader.Close();

                        try
                        {
                            StreamWriter headerFileWriter = null;
                            // The output name is the template name without its last extension, so
                            // 'napisy.h.tpl' gives 'napisy.h'.
                            String sFilepath = headerTemplate.FullName.Substring(0, headerTemplate.FullName.Length - headerTemplate.Extension.Length);
                            // The target directory was created above, so this branch normally
                            // places the file there, adding a separator unless the path already
                            // ends in '\' or '/'.
                            if (!String.IsNullOrEmpty(sTargetPath) && Directory.Exists(sTargetPath))
                            {
                                sFilepath = sTargetPath + (sTargetPath.EndsWith("\\") || sTargetPath.EndsWith("/") ? String.Empty : Path.DirectorySeparatorChar.ToString()) + headerTemplate.Name.Substring(0, headerTemplate.Name.Length - headerTemplate.Extension.Length);
                            }
                            // An existing output file is overwritten. A write error is reported
                            // and the run goes on to the next file.
                            headerFileWriter = new StreamWriter(sFilepath, false, charsetEncoding);
                            headerFileWriter.Write(buildStringHeader.ToString());
                            headerFileWriter.Flush();
                            headerFileWriter.Close();
                            WriteConsoleLine("Zapisanie pliku naglowkowego: ");
                            WriteConsoleLine("\t" + sFilepath);
                        }
                        catch (Exception ex)
                        {
                            WriteConsoleLine("Error: " + ex.Message);
                        }

                        WriteConsoleLine("Tworzenie struktury pliku zrodlowego na podstawie szablonu: ");
                        WriteConsoleLine("\t" + sourceTemplate.FullName);

                        streamReader = sourceTemplate.OpenText();
                        buildStringHeader = new StringBuilder();

                        TworzPlikZSzablonu(streamReader, buildStringHeader);

                        streamReader.Close();

                        try
                        {
                            StreamWriter sourceFileWriter = null;
                            String sFilepath = sourceTemplate.FullName.Substring(0, sourceTemplate.FullName.Length - sourceTemplate.Extension.Length);
                            if (!String.IsNullOrEmpty(sTargetPath) && Directory.Exists(sTargetPath))
                            {
                                sFilepath = sTargetPath + (sTargetPath.EndsWith("\\") || sTargetPath.EndsWith("/") ? String.Empty : Path.DirectorySeparatorChar.ToString()) + sourceTemplate.Name.Substring(0, sourceTemplate.Name.Length - sourceTemplate.Extension.Length);
                            }
                            sourceFileWriter = new StreamWriter(sFilepath, false, charsetEncoding);
                            sourceFileWriter.Write(buildStringHeader.ToString());
                            sourceFileWriter.Flush();
                            sourceFileWriter.Close();
                            WriteConsoleLine("Zapisanie pliku zrodlowego: ");
                            WriteConsoleLine("\t" + sFilepath);
                        }
                        catch (Exception ex)
                        {
                            WriteConsoleLine("Error: " + ex.Message);
                        }


                        // The counts come from the texts as read, before replacement, and cover
                        // every language, blocked ones included.
                        if (this.m_tworzStatystyki)
                        {
                            WriteConsoleLine("Tworzenie pliku statystyk");
                            // sortujemy po numerach ascii
                            Dictionary<Char, CharacterDescription> dictSortedStats = m_statistics.OrderBy(entry => entry.Value.Character).ToDictionary(pair => pair.Key, pair => pair.Value);
                            try
                            {
                                StreamWriter statStreamWriter = null;
                                // Without a usable target directory, the file goes to the working
                                // directory.
                                String sFilepath = "stats.txt";
                                if (!String.IsNullOrEmpty(sTargetPath) && Directory.Exists(sTargetPath))
                                {
                                    sFilepath = sTargetPath + (sTargetPath.EndsWith("\\") || sTargetPath.EndsWith("/") ? String.Empty : Path.DirectorySeparatorChar.ToString()) + sFilepath;
                                }
                                statStreamWriter = new StreamWriter(sFilepath, false, charsetEncoding);
                                foreach (var item in dictSortedStats)
                                {
                                    // Each line holds the character, its hex code with at least
                                    // two digits, the count and the replacement, with the two
                                    // middle columns padded to six characters. For example, 'a'
                                    // seen 5 times with no replacement gives 'a, 0x61,   5,    '.
                                    statStreamWriter.WriteLine(item.Key + ", 0x" + (((Int32)item.Key).ToString("X").PadLeft(2, '0') + ", ").PadRight(6) + (item.Value.Frequency + ", ").PadRight(6) + item.Value.Replacement);
                                }
                                statStreamWriter.Flush();
                                statStreamWriter.Close();
                                WriteConsoleLine("Zapisanie statystyk: ");
                                WriteConsoleLine("\t" + sFilepath);
                            }
                            catch (Exception ex)
                            {
                                WriteConsoleLine("Error: " + ex.Message);
                            }                     
                        }

                        WriteConsoleLine("OK");

                    }
                    else
                    {
                        WriteConsoleLine("Niepoprawna sciezka szablonu pliku zrodlowego");
                        PrintUsage();
                    }
                }
                else 
                {
                    WriteConsoleLine("Niepoprawna sciezka szablonu pliku naglowkowego");
                    PrintUsage();
                }
            }
            else 
            {
                WriteConsoleLine("Niepoprawna sciezka pliku z napisami");
                PrintUsage();
            }

        }

        /// <summary>
        /// Funkcja tworząca plik na podstawie szablonu pliku. Plik szablonu posiada już wszystkie linie pliku wyjściowego.
        /// Jedyne fragmenty, które zastępowane są kodem wstawiane są w formacie {{ X }}. 
        /// Możliwe do zastąpienia elementy X przyjmują wartości takie jak ENUM_JEZYKI, ENUM_NAPISY itp.
        /// </summary>
        /// <param name="fileReader"></param>
        /// <param name="sBuilder"></param>
        public void TworzPlikZSzablonu(StreamReader fileReader, StringBuilder sBuilder)
        {
            String szBuff = String.Empty;

            try
            {
                while (fileReader.Peek() >= 0)
                {
                    szBuff = fileReader.ReadLine();
                    // Only the first '{{' on a line is handled. Text after its '}}' is copied as
                    // is, so a second placeholder on the same line stays literal.
                    Int32 iPos = szBuff.IndexOf("{{");
                    if (iPos >= 0)
                    {
                        // After this step, iPos - 2 is the placeholder's column; it is reused as
                        // the indent of every continuation line so multi-line output lines up
                        // under the placeholder.
                        iPos += 2;
                        Int32 iPosEnd = szBuff.IndexOf("}}", iPos);
                        if (iPosEnd < 0)
                        {
                            // The throw ends the whole template pass through the catch below.
                            // Lines already built stay in sBuilder, and the caller still writes
                            // them.
                            throw new Exception("Brakujace nawiasy koncowe \"}}\". Sprawdz szablon.");
                        }
                        // The name is not trimmed, so it must sit right against the braces, as in
                        // '{{ENUM_JEZYKI}}'; a name that matches no branch is simply removed from
                        // the line.
                        String stringToReplace = szBuff.Substring(iPos, iPosEnd - iPos);
                        sBuilder.Append(szBuff.Substring(0, iPos-2));
                        if (stringToReplace.Equals("ENUM_JEZYKI", StringComparison.InvariantCultureIgnoreCase))
                        {
                            String szBlank = String.Empty;
                            // The first item follows the text before the placeholder directly;
                            // each later item starts on a new line with the indent.
                            for (Int32 x = 0; x < m_listaJezykowEnum.Count; x++)
                            {
                                if (x > 0) {
                                    sBuilder.Append(Environment.NewLine);
                                }
                                sBuilder.Append(szBlank + m_listaJezykowEnum[x]);
                                szBlank = "".PadLeft(iPos - 2, ' ');
                            }
                        }
                        else if (stringToReplace.Equals("ENUM_NAPISY", StringComparison.InvariantCultureIgnoreCase))
                        {
                            String szBlank = String.Empty;
                            // The sequential, mapped numbering is used only with -m and at most
                            // 255 entries, and that count includes comment and blank entries.
                            List<String> listOfEnums = m_listaNapisowEnum;
                            // typ byte może mieć maksymalnie 256 wartości
                            if (m_listaNapisowEnum.Count <= 255 && m_mapujEnumy)
                            {
                                listOfEnums = m_listaNapisowEnumMap;
                            }
                            for (Int32 x = 0; x < listOfEnums.Count; x++)
                            {
                                if(x > 0) {
                                    sBuilder.Append(Environment.NewLine);
                                }                                
                                sBuilder.Append(szBlank + listOfEnums[x]);
                                szBlank = "".PadLeft(iPos - 2, ' ');
                            }
                        }
                        else if (stringToReplace.Equals("KODY_ZNAKOW", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Twenty values per line. NUL becomes '\0', the quote, apostrophe and
                            // backslash (codes 34, 39, 92) are escaped, other printable ASCII from
                            // 32 to 126 is written as a character literal, and anything else as a
                            // hex byte such as 0xE9.
                            for (Int32 x = 0; x < m_listaZnakowZakodowanych.Count; x++)
                            {
                                if (x > 0 && x % 20 == 0)
                                {
                                    sBuilder.AppendLine();
                                    sBuilder.Append("".PadLeft(iPos - 2, ' '));
                                }
                                Int32 c =m_listaZnakowZakodowanych[x];
                                if (c > 255)
                                {
                                    sBuilder.Append("'ÿ'" + ",");
                                }
                                else
                                {
                                    switch (c)
                                    {
                                        case 0:
                                            sBuilder.Append("'\\0'" + ",");
                                            break;
                                        case 34:
                                        case 39:
                                        case 92:
                                            sBuilder.Append("'\\" + m_listaZnakowZakodowanych[x] + "',");
                                            break;
                                        default:
                                            if(c>=32 && c<=126) {
                                                sBuilder.Append("'" + m_listaZnakowZakodowanych[x] + "',");
                                            } else {
                                                sBuilder.Append("0x" + c.ToString("X").PadLeft(2, '0') + ",");
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        else if (stringToReplace.Equals("MAP_ENUM_DEF", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // typ byte może mieć maksymalnie 256 wartości
                            if (m_listaNapisowEnum.Count <= 255 && m_mapujEnumy) 
                            {
                                // With mapping on, the output gets the define. Otherwise an
                                // #ifdef/#error guard is emitted, so compilation fails if
                                // ENUM_MAP_NAPISY is defined elsewhere while the enum holds
                                // offsets.
                                sBuilder.Append("#define ENUM_MAP_NAPISY");
                            } else {
								sBuilder.AppendLine("#ifdef ENUM_MAP_NAPISY");
                                sBuilder.AppendLine("".PadLeft(iPos - 2, ' ') + "    #error konflikt definicji ENUM_MAP_NAPISY");
                                sBuilder.Append("".PadLeft(iPos - 2, ' ') + "#endif");
                            }
                        }
                        else if (stringToReplace.Equals("ENUM_MAP", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // typ byte może mieć maksymalnie 256 wartości
                            if (m_listaNapisowEnum.Count <= 255 && m_mapujEnumy)
                            {
                                // Offsets of the non-comment entries in enum order, twenty per
                                // line; nothing is emitted when mapping is off or the count
                                // exceeds 255.
                                for (Int32 x = 0; x < m_listaEnumMap.Count; x++)
                                {
                                    if (x > 0 && x % 20 == 0)
                                    {
                                        sBuilder.AppendLine();
                                        sBuilder.Append("".PadLeft(iPos - 2, ' '));
                                    }
                                    sBuilder.Append(m_listaEnumMap[x] + ",");
                                }
                            }
                        }

                        // pozostala czesc linii
                        sBuilder.AppendLine(szBuff.Substring(iPosEnd + 2));                        
                    }
                    else
                    {
                        sBuilder.AppendLine(szBuff);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is only reported, and the caller still writes whatever was built.
                WriteConsoleLine("Error: "+ex.Message);
            }

        }

        /// <summary>
        /// Funkcja wczytująca z pliku wejściowego informację o identyfikatorach napisów oraz ich tłumaczeniach
        /// </summary>
        /// <param name="inscriptionsList"></param>
        /// <param name="openedStreamReader"></param>
        /// <param name="iloscJezykow"></param>
        public void WczytajTlumaczenia(List<Inscriptions2> inscriptionsList, StreamReader openedStreamReader, Int32 iloscJezykow)
        {
            String sBuff = String.Empty;
            while (openedStreamReader.Peek() >= 0)
            {
                // Each line is trimmed before any test, so indentation is ignored. Reading stops
                // at a line starting with '{END}' or at the end of the file.
                sBuff = openedStreamReader.ReadLine().Trim();
                if (sBuff.StartsWith("{END}"))
                {
                    break;
                }
                else
                {
                    Boolean bDodaj = true;
                    Inscriptions2 inscr = new Inscriptions2(String.Empty);
                    // Blank lines and '//' lines become comment entries that keep the line as
                    // their identifier; '//~' lines are dropped entirely.
                    if (String.IsNullOrEmpty(sBuff) || sBuff.StartsWith("//"))
                    {
                        if (!sBuff.StartsWith("//~"))
                        {
                            inscr.InscriptionId = sBuff;
                            inscr.IsComment = true;
                        }
                        else
                        {
                            bDodaj = false;
                        }
                    }
                    else
                    {
                        // Column 0 is the identifier and column n the text for language n-1, so
                        // texts cannot contain '|'. An empty text becomes a single space, a
                        // missing column copies column 1, and a line with no '|' gets 'TRANSLATE'
                        // for every language. Example with PL, EN, DE: 'YES | Tak | Yes' gives
                        // Tak, Yes, Tak.
                        String[] splitTable = sBuff.Split('|');
                        inscr.InscriptionId = splitTable[0].Trim();
                        for (Int32 x = 1; x <= iloscJezykow; x++)
                        {
                            if (x < splitTable.Length)
                            {
                                String szInscr = splitTable[x].Trim();
                                if (String.IsNullOrEmpty(szInscr))
                                {
                                    szInscr = " ";
                                }
                                inscr.SetTranslation(m_langCodes[x - 1], szInscr);
                            }
                            else
                            {
                                if (splitTable.Length >= 2)
                                {
                                    String szInscr = splitTable[1].Trim();
                                    if (String.IsNullOrEmpty(szInscr))
                                    {
                                        szInscr = " ";
                                    }
                                    inscr.SetTranslation(m_langCodes[x - 1], szInscr);
                                }
                                else
                                {
                                    inscr.SetTranslation(m_langCodes[x - 1], "TRANSLATE");
                                }
                            }
                        }
                    }
                    if (bDodaj)
                    {
                        inscriptionsList.Add(inscr);
                    }
                }
            }
            // w pliku zastepujemy wystąpienia wybranych znakow ich ich odpowiednikami
            // na przykład ze względu na niedostępność danego języka w interfejsie
            // oraz trudności z przekazaniem pliku w odpowiednim formacie 
            // zapisujemy statystykę występowania wszystkich liter do dalszych 
            // analiz wszczególności optymalizacji znaków potrzebnych do zapisania 
            for (Int32 x = 0; x < inscriptionsList.Count; x++)
            {
                if (!inscriptionsList[x].IsComment)
                {
                    foreach (String szLangCode in m_langCodes)
                    {
                        if (inscriptionsList[x].LanguageInscriptions.ContainsKey(szLangCode))
                        {
                            String szInscriptionOriginal = inscriptionsList[x].LanguageInscriptions[szLangCode];
                            // Characters are counted before replacement, and a character's
                            // replacement is recorded only when a single-character key matches it.
                            if (this.m_tworzStatystyki)
                            {
                                for (Int32 y = 0; y < szInscriptionOriginal.Length; y++)
                                {
                                    CharacterDescription curDesc = null;
                                    Char charFromInscr = szInscriptionOriginal[y];
                                    if (!m_statistics.ContainsKey(charFromInscr))
                                    {
                                        String replacementDesc = String.Empty;
                                        if (m_dictZamiennikiLiter.ContainsKey(charFromInscr.ToString()))
                                        {
                                            replacementDesc = m_dictZamiennikiLiter[charFromInscr.ToString()];
                                        }
                                        curDesc = new CharacterDescription(charFromInscr, replacementDesc);
                                        m_statistics.Add(charFromInscr, curDesc);
                                    }
                                    else
                                    {
                                        curDesc = m_statistics[charFromInscr];
                                    }
                                    curDesc.Frequency += 1;
                                }
                            }
                            // Pairs are applied in dictionary order, each to the result of the
                            // previous one, so text produced by one pair can be replaced again by
                            // a later key. Example: 'ą=a' turns 'są' into 'sa'.
                            foreach (KeyValuePair<String, String> pair in m_dictZamiennikiLiter)
                            {
                                inscriptionsList[x].LanguageInscriptions[szLangCode] = inscriptionsList[x].LanguageInscriptions[szLangCode].Replace(pair.Key, pair.Value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Funkcja na podstawie odczytanego ciągu znaków szuka identyfikatora dla odpowiedniego napisu. Funkcjonalność mogłaby wyewoluować w kierunku
        /// używania zmiennych w formacie sNazwaPlikuZNapisami.{IDNAPISU}
        /// </summary>
        /// <param name="sText"></param>
        /// <returns></returns>
        public String MakeNameOfVariable(String sText)
        {
            // Drops spaces and underscores, upper-cases the character after each run of them and
            // lower-cases the rest; 'HELLO_WORLD' becomes 'helloWorld', and '_a' becomes 'A'.
            // Upper-casing is culture-invariant, but lower-casing uses the current culture.
            String sTextToReturn = String.Empty;
            Boolean bUpperLetter = false;
            for (Int32 i = 0; i < sText.Length; i++)
            {
                if (sText[i] == ' ' || sText[i] == '_')
                {
                    bUpperLetter = true;
                }
                else if (bUpperLetter == true)
                {
                    sTextToReturn += Char.ToUpperInvariant(sText[i]);
                    bUpperLetter = false;
                }
                else
                {
                    sTextToReturn += Char.ToLower(sText[i]);
                }
            }
            return sTextToReturn;
        }

        /// <summary>
        /// Funkcja odczytująca napisy i zamieniające je na tablice wartości znakowych. Przykładowo literę ś można zapisać na dya sposoby zarówno bezpośrednio
        /// (w zależności od kodowania pliku) jak '\xA5' lub '\xA5' :) Uwzględnić trzeba także znaki ucieczki (w C) np. '\'' które aby były odbierane przez kompilator
        /// w ten sposób muszą być zapisane jak '\\''
        /// </summary>
        /// <param name="sNapis"></param>
        /// <returns></returns>
        public List<Char> ParseStringToCharList(String sNapis)
        {
            String sBuff = String.Empty;
            List<Char> chList = new List<char>(20);

            // Any character above 255 is turned into 'ÿ' (0xFF) before escape handling, and a hex
            // escape holds at most two digits, so every output value fits in one byte.
            for (Int32 n = 0; n < sNapis.Length; n++)
            {
                // narazie nie uwzględniamy kodowania utf-8 ;-)
                Char c = (sNapis[n] <= 255 ? sNapis[n] : 'ÿ');

                // sBuff holds a pending escape: empty means none, a lone '\' waits for the next
                // character, and '\x' collects two hex digits.
                if (sBuff.Length == 0)
                {
                    if (c.Equals('\\'))
                    {
                        sBuff += c;
                    }
                    else
                    {
                        chList.Add(c);
                    }
                }
                else if (sBuff.Length == 1)
                {
                    // Any escape other than \x is kept as two separate characters, the backslash
                    // and the one after it, and the KODY_ZNAKOW output then escapes each of them
                    // on its own.
                    sBuff += c;
                    if (c != 'x')
                    {
                        chList.Add(sBuff[0]);
                        chList.Add(sBuff[1]);
                        sBuff = String.Empty;
                    }
                }
                else if (sBuff[1] == 'x')
                {
                    sBuff += c;
                    if (sBuff.Length == 4)
                    {
                        // Example: '\xB9' yields the single character 0xB9. The 'x' must be lower
                        // case, and a non-hex pair such as '\xZZ' is reported and dropped.
                        String sBuffHex = sBuff.Substring(2, 2);
                        try
                        {
                            Char cCharFromHex = (Char)(Int32.Parse(sBuffHex, System.Globalization.NumberStyles.AllowHexSpecifier));
                            chList.Add(cCharFromHex);
                        }
                        catch (Exception)
                        {
                            WriteConsoleLine("Nie rozpoznano kodu znaku");
                        }
                        sBuff = String.Empty;
                    }
                }
                else
                {
                    sBuff = String.Empty;
                }
            }
            // A trailing '\' or an incomplete '\x' escape at the end of the text is dropped.
            return chList;
        }

        /// <summary>
        /// Output goes nowhere when ConsoleHelper is null.
        /// </summary>
        private void WriteConsoleLine(String text)
        {
            if (m_consoleHelper != null)
            {
                m_consoleHelper.WriteLine(text);
            }
        }

        private void PrintUsage()
        {
            if (m_consoleHelper != null)
            {
                m_consoleHelper.PrintUsage();
            }
        }

    }
}
