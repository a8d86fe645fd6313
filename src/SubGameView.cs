using UnityEngine;

/// <summary>
/// Logica un sottogioco, da instanziarsi come Stateable nelle Room
/// </summary>
public class SubGameView : Stateable
{
	/// <summary>
	/// Logica del sottogioco da instanziare indipendente dalla view
	/// </summary>
    public SubGameLogic Logic;
	
	
	protected SubGame _parentSubGame;

    #region Initializing
	
	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="parent">Sottogioco di cui <c>Logic</c> è vista</param>
    public SubGameView(SubGame parent){		
		_parentSubGame=parent;
    }

    #endregion

 

    #region Destroy

    public void Destroy() {
    }

    #endregion
}
