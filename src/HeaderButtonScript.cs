/*
 * A header button that fades its tint in once created. After Destroy() is called, it fades out
 * while sliding left and then removes its game object; side mirrors the texture and picks its
 * horizontal offset.
 */
using UnityEngine;

public class HeaderButtonScript : StandardButtonScript
{
    public int side = 1;
    protected bool _toDestroy = false;

    protected Color _color = new Color(0,0,0,0);

    public override void Start()
    {
        base.Start();
        gameObject.renderer.material.SetColor("_TintColor", _color);
        gameObject.renderer.material.SetTextureScale("_MainTex", new Vector2(side, -1));
    }
    public override void Update()
    {
        base.Update();
        if(!_toDestroy){
            // Alpha rises 0.5 per second, so the fade-in stops near 0.5 after about one second,
            // with RGB kept equal to alpha.
            if(_color.a<.5f){
                _color.a+=.5f*Time.deltaTime;
                _color = new Color(_color.a*1, _color.a*1, _color.a*1, _color.a);
                gameObject.renderer.material.SetColor("_TintColor", _color);
            }
        }
        else{
            if(_color.a>0){
                // Fading out runs four times faster, so starting from 0.5 it lasts about a quarter
                // second.
                _color.a-=2f*Time.deltaTime;
                _color = new Color(_color.a*1, _color.a*1, _color.a*1, _color.a);
                gameObject.renderer.material.SetColor("_TintColor", _color);
                gameObject.transform.Translate(-200*Time.deltaTime,0,0);
            }
            else{
                Destroy(gameObject);
            }
        }
    }

    public override void OnRollOver()
    {
        // This is integer math: side 1 gives offset 0 and side -1 gives |-2|/2 = 1, matching the
        // mirrored scale.
        float jRight = (Mathf.Abs(side - 1)/2);
        gameObject.renderer.material.SetTextureOffset("_MainTex", new Vector2(jRight,1.5f));
    }

    public override void OnRollOut()
    {
        float jRight = (Mathf.Abs(side - 1)/2);
        gameObject.renderer.material.SetTextureOffset("_MainTex", new Vector2(jRight,1));
    }

    public void Destroy()
    {
        _toDestroy = true;
    }
}
