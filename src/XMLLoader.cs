using UnityEngine;

using System.Xml;// Necessario per importare classi xml
using System.Xml.Serialization;//Necessario per la serializzazione
using System.IO; // Necessario per la gestione file

public class XMLLoader : IService , IDataLoader {
	public XMLLoader() {
		
	}
	
	public T Load<T>(string filePath) {
		
		filePath = filePath.Replace("Assets/Resources/", string.Empty);
		filePath = filePath.Replace(".xml", string.Empty);
    	  	
    	TextAsset textAsset = Resources.Load(filePath) as TextAsset;
    	
		string xmlData = textAsset.text;
		
		TextReader aReader = new StringReader(xmlData);
		
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		object result = serializer.Deserialize(aReader);
		return (T)result;
	}
}
