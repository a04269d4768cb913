// Replacement for the Gajatko INI library, which no package registry serves. It holds only the
// members the settings reader and writer call, and hands the INI text on to ini-parser.
using IniParser;
using IniParser.Model;

namespace Gajatko.IniFiles
{
    /// <summary>
    /// An INI file held in memory. Reading a section that is not there creates it empty, and a
    /// missing key reads as null.
    /// </summary>
    public class IniFile
    {
        private readonly IniData Data;

        public IniFile() : this(new IniData())
        {
        }

        private IniFile(IniData data)
        {
            Data = data;
        }

        public static IniFile FromFile(string path)
        {
            return new IniFile(new FileIniDataParser().ReadFile(path));
        }

        public KeyDataCollection this[string section]
        {
            get { return Data[section]; }
        }

        public void Save(string path)
        {
            new FileIniDataParser().WriteFile(path, Data);
        }
    }
}
