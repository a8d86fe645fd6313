/*
 * Moves the object away from its start position by how far the input pointer is from the screen
 * centre, scaled by mul. For example, with the pointer at the left edge of a 1000-pixel-wide
 * screen, x moves by (500-0)/1000*mul.x = 0.5*mul.x; the y offset is also divided by 3.
 */
using UnityEngine;

public class ParallaxScript : MonoBehaviour
{
    protected Vector3 _originalPosition;
    protected IInputManager _inputManager;
    public Vector2 mul = Vector2.one;

    private void Start ()
    {    
        _originalPosition = gameObject.transform.position;
        _inputManager = ApplicationManager.Services.Get<IInputManager>() as IInputManager;
    }

    private void Update ()
    {
        Vector3 d = new Vector3((Screen.width/2 - _inputManager.Position.x) / Screen.width * mul.x, (Screen.height/2 - _inputManager.Position.y) / Screen.height * mul.y/3, 0f);
        gameObject.transform.position = _originalPosition + d;
    }
}
