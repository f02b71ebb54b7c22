// The language table (Assets/Resources/Settings/Multiplex_Language_0.txt) against the keys src/ names
// literally: through Multiplex_Language_Control.GetLanguage_ByKey and as the first argument of NoticeMsg's calls.
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

public class LanguageTests
{
	[Fact]
	public void Every_key_the_code_names_is_in_the_table_once()
	{
		string repo = Repo();
		// a line as Multiplex_Language_Control.InitLanguage reads it: key, tab, a text
		string[] keys = File.ReadAllText(Path.Combine(repo, "Assets", "Resources", "Settings", "Multiplex_Language_0.txt"))
			.Split('\n', '\r').Select(l => l.Split('\t')).Where(c => c.Length > 1 && c[0] != "" && c[1] != "").Select(c => c[0]).ToArray();
		Assert.Empty(keys.GroupBy(k => k).Where(g => g.Count() > 1).Select(g => g.Key));

		Regex named = new Regex("\\b(?:GetLanguage_ByKey|CallNoticeMsg1Prefab|CallNoticeMsg2Prefab|CallNoticeMsg|get_key_info)\\s*\\(\\s*\"(\\w+)\"\\s*[,)]");
		string[] missing = Directory.GetFiles(Path.Combine(repo, "src"), "*.cs", SearchOption.AllDirectories)
			.SelectMany(f => named.Matches(File.ReadAllText(f)).Select(m => m.Groups[1].Value))
			.Where(k => Regex.IsMatch(k, "^[A-Za-z0-9_]+$")).Distinct().Except(keys).OrderBy(k => k).ToArray();
		Assert.Empty(missing);
	}

	static string Repo([CallerFilePath] string file = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
	}
}
