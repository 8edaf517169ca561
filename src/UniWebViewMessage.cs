/*
 * Splits a raw URL-like message into scheme, path and query arguments when it contains "://"; with
 * no such separator only rawMessage is set, and scheme, path and args stay null.
 */
using UnityEngine;
using System.Collections.Generic;

public struct UniWebViewMessage
{
	public string rawMessage { get; private set; }
	public string scheme { get; private set; }
	public string path { get; private set; }
	public Dictionary<string, string> args { get; private set; }
	
	public UniWebViewMessage(string rawMessage) : this()
	{
		this.rawMessage = rawMessage;
		var components = rawMessage.Split (new string[]{"://"}, System.StringSplitOptions.None);
		if (components.Length >= 2) {
			scheme = components[0];
			var theRest = string.Empty;
			for (int i = 1; i < components.Length; i++) {
				theRest += components[i];
			}
			var pathComponents = theRest.Split('?');
			path = pathComponents[0];
			args = new Dictionary<string, string>();
			if (pathComponents.Length > 1) {
				var argumentComponents = pathComponents[1].Split ('&');
				foreach (var comp in argumentComponents) {
					var pair = comp.Split ('=');
					// A piece with no "=" is dropped, text after a second "=" is lost, a repeated
					// key keeps its last value, and only values are unescaped.
					if (pair.Length > 1) {
						args[pair[0]] = WWW.UnEscapeURL(pair[1]);
					}
				}
			}
		}
	}
}
