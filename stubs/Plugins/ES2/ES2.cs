// Stand-in for the Easy Save 2 package's ES2 (the save store): the asset-store package is not available
// here. A key/value store kept in one human-readable text file, ES2.txt in Application.persistentDataPath,
// read afresh on every call (so it survives a restart and follows a change of the folder).
//
// File format (UTF-8, one entry per line, lines starting with '#' and blank lines are ignored):
//   key<TAB>type<TAB>value
// type is one of: bool, int, string, List<int>, List<string>
//   bool: true or false          int: decimal, e.g. -12
//   string: the text, escaped    List<int>: comma-separated, e.g. 1,2,3 (empty value = empty list)
//   List<string>: the escaped elements joined by commas (empty value = empty list)
// Escapes in keys and strings: \\ backslash, \t tab, \n newline, \r carriage return, \, comma.
// Keys may contain "/" (e.g. "alice/levelCurrent"). Example:
//   currentAccountName	string	alice
//   alice/levelCurrent	int	5
//   alice/abilityData	List<int>	1,0,2,0,0,0
//   accountNameList	List<string>	alice,bob
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class ES2
{
	private const string Header = "# ES2 save store (stand-in). One entry per line: key<TAB>type<TAB>value;\n"
		+ "# types bool, int, string, List<int>, List<string>; lists comma-separated; escapes \\\\ \\t \\n \\r \\,\n";

	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "ES2.txt"); }
	}

	/// <summary>Saves a bool, int, string, List&lt;int&gt; or List&lt;string&gt; under key.</summary>
	public static void Save<T>(T value, string key)
	{
		string type, text;
		object v = value;
		if (v is bool) { type = "bool"; text = (bool)v ? "true" : "false"; }
		else if (v is int) { type = "int"; text = ((int)v).ToString(CultureInfo.InvariantCulture); }
		else if (typeof(T) == typeof(string)) { type = "string"; text = Escape((string)v ?? ""); }
		else if (typeof(T) == typeof(List<int>)) {
			type = "List<int>";
			text = string.Join(",", ((List<int>)v ?? new List<int>()).ConvertAll(i => i.ToString(CultureInfo.InvariantCulture)));
		} else {
			type = "List<string>";
			text = string.Join(",", ((List<string>)v ?? new List<string>()).ConvertAll(e => Escape(e ?? "")));
		}
		List<string[]> entries = Read();
		string[] entry = Find(entries, key);
		if (entry == null) entries.Add(new[] { key, type, text });
		else { entry[1] = type; entry[2] = text; }
		Write(entries);
	}

	/// <summary>The value under key, read as T (bool, int or string).</summary>
	public static T Load<T>(string key)
	{
		string text = Get(key)[2];
		if (typeof(T) == typeof(bool)) return (T)(object)bool.Parse(text);
		if (typeof(T) == typeof(int)) return (T)(object)int.Parse(text, CultureInfo.InvariantCulture);
		return (T)(object)Unescape(text);
	}

	/// <summary>The list under key, read as a list of T (int or string).</summary>
	public static List<T> LoadList<T>(string key)
	{
		List<T> list = new List<T>();
		foreach (string part in SplitList(Get(key)[2])) {
			if (typeof(T) == typeof(int)) list.Add((T)(object)int.Parse(part, CultureInfo.InvariantCulture));
			else list.Add((T)(object)Unescape(part));
		}
		return list;
	}

	public static bool Exists(string key)
	{
		return Find(Read(), key) != null;
	}

	public static void Delete(string key)
	{
		List<string[]> entries = Read();
		string[] entry = Find(entries, key);
		if (entry == null) return;
		entries.Remove(entry);
		Write(entries);
	}

	private static string[] Get(string key)
	{
		string[] entry = Find(Read(), key);
		if (entry == null) throw new KeyNotFoundException("ES2: no saved data under \"" + key + "\" in " + FilePath);
		return entry;
	}

	private static string[] Find(List<string[]> entries, string key)
	{
		foreach (string[] entry in entries) if (entry[0] == key) return entry;
		return null;
	}

	// entries as { key (unescaped), type, value (as written) }
	private static List<string[]> Read()
	{
		List<string[]> entries = new List<string[]>();
		if (!File.Exists(FilePath)) return entries;
		foreach (string raw in File.ReadAllLines(FilePath)) {
			string line = raw.TrimEnd('\r');
			if (line.Length == 0 || line[0] == '#') continue;
			string[] fields = line.Split('\t');
			if (fields.Length < 3) throw new FormatException("ES2: bad line in " + FilePath + ": " + line);
			entries.Add(new[] { Unescape(fields[0]), fields[1].Trim(), fields[2] });
		}
		return entries;
	}

	private static void Write(List<string[]> entries)
	{
		StringBuilder text = new StringBuilder(Header);
		foreach (string[] entry in entries) text.Append(Escape(entry[0])).Append('\t').Append(entry[1]).Append('\t').Append(entry[2]).Append('\n');
		Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
		File.WriteAllText(FilePath, text.ToString(), new UTF8Encoding(false));
	}

	private static string Escape(string s)
	{
		return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r")
			.Replace(",", "\\,");
	}

	private static string Unescape(string s)
	{
		StringBuilder b = new StringBuilder();
		for (int i = 0; i < s.Length; i++) {
			char c = s[i];
			if (c == '\\' && i + 1 < s.Length) {
				c = s[++i];
				if (c == 't') c = '\t';
				else if (c == 'n') c = '\n';
				else if (c == 'r') c = '\r';
			}
			b.Append(c);
		}
		return b.ToString();
	}

	// splits at commas that are not escaped; the parts stay escaped
	private static List<string> SplitList(string s)
	{
		List<string> parts = new List<string>();
		if (s.Length == 0) return parts;
		int start = 0;
		for (int i = 0; i < s.Length; i++) {
			if (s[i] == '\\') i++;
			else if (s[i] == ',') { parts.Add(s.Substring(start, i - start)); start = i + 1; }
		}
		parts.Add(s.Substring(start));
		return parts;
	}
}
