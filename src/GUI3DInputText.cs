/*
 * Uses the same textured-quad setup as an image gadget: a centered unit quad with renderer and
 * collider, textured by CreateFromImage from the texture service.
 */
using UnityEngine;

public class GUI3DInputText : GUI3DGadget, IGUIGadget, IGUIImage
{
    protected Mesh mesh;
    protected MeshFilter meshFilter;
    protected PlaneMesh planeMesh;
    public Material Material;
    protected Texture Image;

    public GUI3DInputText()
		: base()
    {
        mesh = new Mesh();
        meshFilter = _gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
        // The center offset places the one-tile quad between -0.5 and 0.5 on both axes.
        planeMesh = new PlaneMesh(1, 1, new Vector2(-1, 1) / 2.0f);
        planeMesh.ApplyToMesh(mesh);
        meshFilter.mesh = mesh;
        _gameObject.AddComponent(typeof(MeshRenderer));
        _gameObject.AddComponent(typeof(BoxCollider));
    }

    public void CreateFromImage(string imageFileName)
    {
		ITextureLoader jTextureManager = ApplicationManager.Services.Get<ITextureLoader>() as ITextureLoader;
        Image = jTextureManager.Load(imageFileName);

        Material = new Material(Shader.Find("Unlit/Alpha 2 Side"));
        Material.SetTexture("_MainTex", Image);

        _gameObject.renderer.material = Material;
        // Only the scale flips V here, and no offset is set, so sampled V runs from 0 at the top
        // row to -1 at the bottom.
        _gameObject.renderer.material.mainTextureScale = new Vector2(1, -1);
    }

    protected void UpdateCorners()
    {
    }

}
