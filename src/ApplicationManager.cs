/**
 * 
 *	ApplicationManager
 *    	
 *  Classe principale per la gestione della logica di sviluppo
 *  Implementa inizializzazione e avvio di servizi e processi
 */

using UnityEngine;
using System;
using System.Collections.Generic;

public class ApplicationManager {

	#region properties

	/** lista dei servizi - contenitore dei servivi avviati */
	public static IServiceLocator Services;

	/** lista dei processi - contenitore dei processi avviati */
	public static List<IProcess> Processes = new List<IProcess>();

	/** stato di inizializzazione */
	public static bool Initialized = false;

	/** versione */
	public static string Version = "0.0";

	/** servizio di gestione dell' accessibilità */
	protected static IAccessibilityManager _accessibilityManager;

	/** servizio di gestione dei game object */
	protected static IGameObjectFactory _goFactory;
    public static IGameObjectFactory gameObjectFactory
    {
        get { return _goFactory; }
    }

    /** servizio di gestione dell' input */
    protected static IInputManager _inputManager;
	#endregion
	#region Public

	/**
	 * Inizializza l'applicazione
	 *	
	 * @version 1.0
	 */
	public static void Initialize () 
	{
		// se già inizializzata esce
		if(Initialized) return;
			
		// locator dei servizi	
		Services = new ServiceLocator();

		// inizializza servizi
		InitializeServices();

		// settaggio flag	
		Initialized = true;
	}

	/**
	 * Resetta l'applicazione senza riavviara i servizi
	 * (da aggiornare per simili procedure)
	 *	
	 * @version 1.0
	 */
	public static void Clear ()
	{
		// resetta lo stato di inizializzazione
		Initialized = false;

		// clear dell'accessibility manager
		AccessibilityManager.ClearSingleton();

		// stop processi
		foreach(IProcess process in Processes)
			process.Destroy();

		// svuota la lista
		Processes = new List<IProcess>();

		// svuota locator dei servizi	
		Services.Clear();
	}
	
	/**
	 * Avvia un processo
	 *	
	 * @version 1.0
	 */
	public static void Run (IProcess process)
	{
		Processes.Add(process);
	}

	/**
	 * Ferma un processo
	 *	
	 * @version 1.0
	 */
	public static void Stop (IProcess process)
	{
		Processes.Remove(process);
		process.Destroy();
	}
	
	/**
	 * Riavvia l'applicazione
	 *	
	 * @version 1.0
	 */
	public static void Restart ()
	{
		Services.Clear();		
		Processes = new List<IProcess>();
	}
	
	/**
	 * Aggiorna i processi e i servizi
	 *	
	 * @version 1.0
	 */
	public static void Update() 
	{
        try
        {
            foreach(IProcess process in Processes)
                process.Update();
        }
        catch (InvalidOperationException)
        {
        }
			
		UpdateServices();
	}
	
	/**
	 * Espone un errore
	 *	
	 * @version 1.0
	 */
	public static void Error(string message) {}
	
	#endregion
	#region Protected

	/**
	 * Inizializza i servizi
	 *	
	 * @version 1.0
	 */
	public static void InitializeServices () 
	{
		// File XML loader
		Services.Add<IDataLoader>(new XMLLoader());

		// texture loader
		Services.Add<ITextureLoader>(new TextureLoader());
		
		// script manager
		Services.Add<MVCScript.IScriptManager>(new MVCScript.ScriptManager());
				
		// Event Manager - singleton	
		Services.Add<IEventManager>(EventManager.SERVICE_NAME, new EventManager());

		// GameObject Factory - single instance
		_goFactory = Services.Add<IGameObjectFactory> (new GameObjectFactory()) as IGameObjectFactory;
		
		// gui3dFactory - manage gui
		Services.Add<IGUIFactory>(new GUI3DFactory());
		
		// AudioManager - sound manager
		Services.Add<IAudioManager> (new AudioManager());
				
		// InputManager - mouse/keboard manager
		_inputManager = Services.Add<IInputManager> (new InputManagerMouse()) as IInputManager;

		// AccessibilityManager
		_accessibilityManager = Services.Add<IAccessibilityManager> (new AccessibilityManager()) as IAccessibilityManager;

        // MathManager
        Services.Add("Math", new MathOperatorManager());
    }
	
	/**
	 * Aggiorna i servizi che prevedono l'implementazione del metodo Update
	 *	
	 * @version 1.0
	 */
	public static void UpdateServices () 
	{
		_inputManager.Update();		
		_accessibilityManager.Update();
	}
	
	#endregion
}
