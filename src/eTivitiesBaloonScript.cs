/*
 * A short-lived speech balloon. It shows Text in black on its child Text mesh, then for two
 * seconds wobbles its scale, moves away from the screen edges and keeps its world z at 10, and
 * then destroys itself.
 */
using UnityEngine;

public class eTivitiesBaloonScript : MonoBehaviour
{
    public string Text;
    protected Vector3 _originalScale;
    protected float _time;

    private void Start()
    {
        _originalScale = gameObject.transform.localScale;
        TextMesh tMesh = gameObject.transform.FindChild("Text").gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
        tMesh.text = Text;
        gameObject.transform.FindChild("Text").gameObject.renderer.material.color = Color.black;
    }

    private void Update()
    {
        try
        {
            Vector2 coordsonScreen = Camera.main.WorldToScreenPoint(gameObject.transform.position);
  
            // Within 200 pixels of either screen edge it moves 15 units per second back toward the
            // centre.
            if (coordsonScreen.x < 200)             
                gameObject.transform.Translate(15 * Time.deltaTime, 0, 0);

            if (coordsonScreen.x > Screen.width - 200)              
                gameObject.transform.Translate(-15 * Time.deltaTime, 0, 0);
    
            _time += Time.deltaTime;
    
            if (_time < 1)
                gameObject.transform.localScale += _originalScale * (Mathf.Sin(_time * 20) * (1-_time) / 50);
    
            if (_time > 2)
                Destroy(gameObject);

            transform.position = new Vector3(transform.position.x, transform.position.y, 10);
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning("ERROR:" + ex);
        }
    }
}
