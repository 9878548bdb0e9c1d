using System.Collections.Generic;
using System.IO;

// The game's texts file (AG_Data/texts.txt, read by Texts.Start), INI style: a "[Section]" line, then
// "Key=Value" lines of that section. GetValue gives the value, or an empty string when the section or key is missing.
public class CustomLocalization
{
	private Dictionary<string, Dictionary<string, string>> m_Sections = new Dictionary<string, Dictionary<string, string>>();

	public CustomLocalization(string path)
	{
		Dictionary<string, string> section = null;
		foreach (string fileLine in File.ReadAllLines(path))
		{
			string line = fileLine.Trim();
			if (line.Length == 0)
				continue;

			if (line[0] == '[' && line[line.Length - 1] == ']')
			{
				string name = line.Substring(1, line.Length - 2).Trim();
				if (!m_Sections.TryGetValue(name, out section))
				{
					section = new Dictionary<string, string>();
					m_Sections[name] = section;
				}
				continue;
			}

			int equals = line.IndexOf('=');
			if (section == null || equals <= 0)
				continue;
			section[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
		}
	}

	public string GetValue(string section, string key)
	{
		Dictionary<string, string> keys;
		string value;
		if (m_Sections.TryGetValue(section, out keys) && keys.TryGetValue(key, out value))
			return value;
		return string.Empty;
	}
}
