// Stand-in for the game's own web servers, reached through WWW: answers by the address's path.
// ".../time.php" gives the Unix time in seconds (shifted by TIMESERVER_SHIFT_DAYS whole days);
// ".../bonus/get?...&code=X" answers from bonuscodes.json beside this assembly, as a quoted JSON
// string; a code works once (then -3), an unknown one gives -2. Anything else fails (no network),
// and so does every request while the setting GAMESERVERS_DOWN is "1".
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

public static class GameServers {
	static readonly HashSet<string> usedCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

	public static bool TryAnswer(string url, out string text) {
		text = null;
		if (string.IsNullOrEmpty(url) || Environment.GetEnvironmentVariable("GAMESERVERS_DOWN") == "1") return false;
		string path = url, query = "";
		int q = url.IndexOf('?');
		if (q >= 0) { path = url.Substring(0, q); query = url.Substring(q + 1); }
		if (path.EndsWith("/time.php")) {
			text = ServerTime().ToString();
			return true;
		}
		if (path.EndsWith("/bonus/get")) {
			text = Quote(Bonus(Param(query, "code")));
			return true;
		}
		return false;
	}

	// For tests: forgets the used codes.
	public static void Reset() {
		usedCodes.Clear();
	}

	static long ServerTime() {
		int shiftDays;
		int.TryParse(Environment.GetEnvironmentVariable("TIMESERVER_SHIFT_DAYS"), out shiftDays);
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + shiftDays * 86400L;
	}

	static string Bonus(string code) {
		code = code.Trim();
		JsonElement bonus;
		if (code == "" || !Codes().TryGetValue(code, out bonus)) return "{\"error\":\"-2\"}";
		if (!usedCodes.Add(code)) return "{\"error\":\"-3\"}";
		StringBuilder sb = new StringBuilder("{\"Bonus\":{");
		bool first = true;
		foreach (JsonProperty field in bonus.EnumerateObject()) {
			string value = field.Value.ToString();
			if (field.Name == "other" && value == "license_ok") continue;	// no code grants the licence
			if (!first) sb.Append(',');
			sb.Append('"').Append(field.Name).Append("\":\"").Append(value).Append('"');
			first = false;
		}
		return sb.Append("}}").ToString();
	}

	static Dictionary<string, JsonElement> Codes() {
		string file = Path.Combine(AppContext.BaseDirectory, "GameServers", "bonuscodes.json");
		if (!File.Exists(file))
			file = Path.Combine(Path.GetDirectoryName(typeof(GameServers).Assembly.Location), "GameServers", "bonuscodes.json");
		Dictionary<string, JsonElement> codes = new Dictionary<string, JsonElement>(StringComparer.OrdinalIgnoreCase);
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file))) {
			foreach (JsonProperty code in doc.RootElement.EnumerateObject()) codes[code.Name] = code.Value.Clone();
		}
		return codes;
	}

	static string Param(string query, string name) {
		foreach (string pair in query.Split('&')) {
			int eq = pair.IndexOf('=');
			if (eq > 0 && pair.Substring(0, eq) == name) return Uri.UnescapeDataString(pair.Substring(eq + 1));
		}
		return "";
	}

	// The server answers a JSON-encoded string holding the JSON object.
	static string Quote(string json) {
		return "\"" + json.Replace("\"", "\\\"") + "\"";
	}
}
