// Stand-in for the community JSONParse script (JSONParse.JSONParse(text)), handing on to
// Newtonsoft.Json. src/Dreamland.csproj aliases this class as JSONParse.
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class JSONParseStandIn
{
	// Objects become Hashtables, arrays UnityScript.Lang.Arrays, integers ints (longs when too
	// big), other numbers doubles; single-quoted strings are read too. Bad JSON gives null.
	public static object JSONParse(string text)
	{
		try
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(text));
			reader.DateParseHandling = DateParseHandling.None;
			JToken token = JToken.ReadFrom(reader);
			if (reader.Read()) throw new JsonReaderException("Additional text after the JSON value.");
			return ToValue(token);
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.Log("JSONParse: " + e.Message);
			return null;
		}
	}

	static object ToValue(JToken token)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				Hashtable table = new Hashtable();
				foreach (JProperty property in ((JObject) token).Properties()) table[property.Name] = ToValue(property.Value);
				return table;
			case JTokenType.Array:
				UnityScript.Lang.Array array = new UnityScript.Lang.Array();
				foreach (JToken item in (JArray) token) array.Push(ToValue(item));
				return array;
			case JTokenType.Integer:
				object number = ((JValue) token).Value;
				if (number is long && (long) number >= int.MinValue && (long) number <= int.MaxValue) return (int) (long) number;
				return number;
			default:
				return ((JValue) token).Value;
		}
	}
}
