/*
 * Makes a selected scene item the accessibility focus. On confirm, it builds a container under the
 * item with one action icon per entry in Item.GetActions. Each icon gets a SceneItemActionScript
 * that points back here, and ActionSelected destroys the container. Update slides the container
 * toward a target chosen by Side.
 */
using UnityEngine;

public class SceneItemSelectedScript : AcessibleItemScript
{
	
	public SceneItem Item;
	public GameObject ThisItemGameObject;
	/// <summary>
	/// A value of 1 and any other value choose different slide targets; Side is also copied into
	/// each icon's x scale.
	/// </summary>
	public int Side = 1;
	protected GameObject _thisItemActionsContainer;
	protected int _signY = 1;
	
	public SceneItemSelectedScript() : base()
	{
	}

	public void Start()
	{
		base.Start();
		_accessibilityManager.SetFocus(this);
	}
	
	// Update is called once per frame
	new public void Update ()
	{
		base.Update();
		// The container is null until confirm. Lerp at 10×deltaTime eases it toward x=1, plus z=20
		// when Side is not 1.
		if (_thisItemActionsContainer != null)
		{
			if (this.Side == 1)
			{
				_thisItemActionsContainer.transform.localPosition = 
					Vector3.Lerp(_thisItemActionsContainer.transform.localPosition, 
				             		 Vector3.zero 
								- Vector3.left*1.0f,
									10.0f*Time.deltaTime);
			}
			else
			{
				_thisItemActionsContainer.transform.localPosition = 
					Vector3.Lerp(_thisItemActionsContainer.transform.localPosition, 
				             		 Vector3.zero 
								- Vector3.left*1.0f
								+ Vector3.forward*20.0f,
									10.0f*Time.deltaTime);
			}
		}
	}
	
	public override void OnAccessibilityKeyOk()
	{
		base.OnAccessibilityKeyOk();
		
		// Confirm does nothing while a container exists, so the icons are built once per open
		// container.
		if (_thisItemActionsContainer != null)
			return;
		
		if (Item.GetActions().Count == 0)
			return;
		
		int i = 0;
		// After ActionSelected destroys the container, Unity's null comparison treats the
		// reference as null, so a later confirm builds it again.
		_thisItemActionsContainer = new GameObject();
		
		_thisItemActionsContainer.transform.parent = ThisItemGameObject.transform;
		_thisItemActionsContainer.transform.localPosition = new Vector3(5.0f,0.0f,60.0f);
		_thisItemActionsContainer.transform.localScale = Vector3.one;
		_thisItemActionsContainer.transform.localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);

		foreach (string str in Item.GetActions())
		{
			Debug.Log(str);
			GameObject o = GameObject.Instantiate( 
				           	Resources.Load("Templates/ItemAction") ) as GameObject;
			
			o.renderer.material.mainTexture = 
				Resources.Load("Textures/Actions/"+str) as Texture;
			
			o.transform.parent = _thisItemActionsContainer.transform;
			// Icons stack along z, 6 units apart starting at -10; for example, the third sits at
			// -22.
			o.transform.localPosition = new Vector3(0, 
		                                            0, 
		                                            -10 - i*6*_signY);
			o.transform.localScale = new Vector3(Side,1,1);
			o.transform.localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);
			
			SceneItemActionScript SAScript = o.AddComponent<SceneItemActionScript>();
			SAScript.ItemID = Item.Def.ID;
			SAScript.ActionString = str;
			// This back-reference lets each action icon call ActionSelected.
			SAScript.SelectedScript = this;
			
			i++;
		}
	}
	
	public virtual void ActionSelected(string ActionString)
	{
		Debug.Log("DISTRUGGO ACTIONCONTAINER");
		GameObject.Destroy(_thisItemActionsContainer);
	}
	
	public override string ToString ()
	{
		// The selection is identified by its item's definition ID.
		return Item.Def.ID;
	}
	
}
