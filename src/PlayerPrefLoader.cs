/*
 * Stores objects as XML strings in PlayerPrefs under a key. Load deserializes the stored string,
 * or returns default(T) when the key is absent.
 */
using UnityEngine;

using System.IO; // Necessario per la gestione file
using System.Xml;
using System.Xml.Serialization;//Necessario per la serializzazione

public class PlayerPrefLoader : IService, IUserDataLoader {
	
	public PlayerPrefLoader () {
		
	}
	
	public T Load<T>(string varName) {
		
		if (PlayerPrefs.HasKey(varName)) {
			
			string playerPref = PlayerPrefs.GetString(varName);
			
      		XmlTextReader textReader = new XmlTextReader( new StringReader(playerPref) );
      		// With no resolver, external resources that the XML refers to are not fetched.
      		textReader.XmlResolver = null;
      		XmlSerializer deserializer = new XmlSerializer( typeof(T) );
      		
      		return (T)deserializer.Deserialize( textReader );
      	}
      	else {
			return default(T);
		}
	}
	
	public void Save<T>(string varName, T obj) {
		StringWriter textWriter = new StringWriter();
		XmlTextWriter xmlWriter = new XmlTextWriter( textWriter );
		
		XmlSerializer serializer = new XmlSerializer( typeof(T) );
      	serializer.Serialize( xmlWriter, obj );
      	
      	// Logs the full serialized XML on every save.
      	Debug.Log ( textWriter.ToString() );
      	
      	PlayerPrefs.SetString(varName, textWriter.ToString());
	}
}
