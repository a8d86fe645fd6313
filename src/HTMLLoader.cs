using UnityEngine;

using System.Xml;// Necessario per importare classi xml
using System.Xml.Serialization;//Necessario per la serializzazione
using System.IO; // Necessario per la gestione file

public class HTMLLoader : IService, IDataLoader {
	
	public HTMLLoader() {
		
	}
	
	public T Load<T>(string filePath) {
		using(FileStream stream = new FileStream( filePath, FileMode.Open)) {
    	XmlSerializer serializer = new XmlSerializer(typeof(T));
    	
    	object result = serializer.Deserialize(stream);
    	
    	stream.Close();
    	
    	return (T)result;
		}
	}
}
