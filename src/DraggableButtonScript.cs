/*
 * Makes a button follow the mouse while it is pressed and ease back to where the press began once
 * released; hMouseDown sets up the drag state that Update reads each frame.
 */
using UnityEngine;

public class DraggableButtonScript : DroppableButtonScript
{
	protected bool _dragging = false;
	protected Vector3 _originalPosition = Vector3.zero;
	protected Vector3 _screenPoint = Vector3.zero;
	protected Vector3 _dragOffset = Vector3.zero;

	public override void Start()
	{
		base.Start();
		_originalPosition = transform.position;
	}

	public override void Update()
	{
		if(!_enabledUpdate)
			return;

		base.Update();

		// The grab point's original screen depth is kept, so the button stays at the same distance
		// from the camera while it follows the cursor.
		if(_dragging)
		{
			var curScreenPoint = new Vector3(Input.mousePosition.x,Input.mousePosition.y,_screenPoint.z);
			var curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint)+ _dragOffset;

			transform.position = curPosition;
		}
		else
		{
			// A Lerp factor of 10*deltaTime covers about a sixth of the remaining distance per
			// frame at 60 fps.
			transform.position = Vector3.Lerp(transform.position, _originalPosition, 10*Time.deltaTime);
		}
	}

	public override void hMouseDown()
	{
		_originalPosition = transform.position;
		_screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		// Vector3.back*3 also shifts the button 3 units toward negative z while it is dragged.
		_dragOffset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z))+Vector3.back*3;
		_dragging = true;
		base.hMouseDown(); // moved behind drag setting thing so super can test for dragging correctly
	}

    public override void hMouseUpOut()
    {
        _dragging = false;
        base.hMouseUpOut(); // moved behind drag setting thing so super can test for dragging correctly
    }

	public override void hMouseUp()
	{
		_dragging = false;
		base.hMouseUpOut();
	}
}
