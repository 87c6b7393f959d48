/*
 * Splits a URL-like string into a scheme, a path and query arguments by cutting on "://", then
 * "?", then "&" and "=".
 */
using System.Collections.Generic;
using UnityEngine;

public struct UniWebViewMessage {
	
	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;
		string[] part1 = rawMessage.Split(new[] { "://" }, System.StringSplitOptions.None);

		if (part1.Length >= 2) {
			scheme = part1[0];
			string appendedPart = string.Empty;
			for (int i = 1; i < part1.Length; i++) {
				appendedPart += part1[i];
			}
			// Only the text between the first and second "?" is read as arguments, so for
			// "p?x=1?y=2" only x is kept.
			string[] part2 = appendedPart.Split("?"[0]);
			path = part2[0];

			args = new Dictionary<string, string>();
			if (part2.Length > 1) {
				string[] part3 = part2[1].Split("&"[0]);
				foreach (var part in part3) {
					string[] arg = part.Split("="[0]);
					// Pieces without "=" are skipped, and a repeated key keeps its last value.
					if (arg.Length > 1) {
						args[arg[0]] = WWW.UnEscapeURL(arg[1]);
					}
				}
			}
		} else {
			// On this path scheme, path and args stay null.
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}
	
	public string rawMessage { get; private set; }

	public string scheme { get; private set; }
	
	public string path { get; private set; }

	public Dictionary<string, string> args { get; private set; }
}
