/// <summary>
/// 名前に使えない言葉。日本語は完全一致の部分文字列、英語は大文字小文字を区別せずに調べる（TextInput.IsNGWord）。
/// </summary>
public static class NGWord
{
	/// <summary>
	/// Japanese entries are matched exactly as written, so each spelling of a word needs its own
	/// entry.
	/// </summary>
	public static string[] Japanese = {
		"死ね",
		"殺す",
		"うんこ",
		"ちんこ",
		"まんこ",
	};

	public static string[] English = {
		"fuck",
		"shit",
		"bitch",
		"cunt",
		"porn",
	};
}
