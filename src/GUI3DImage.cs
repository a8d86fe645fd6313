/*
 * 3D image gadget. The constructor gives the gadget's game object a plane mesh, a mesh renderer
 * and a box collider. CreateFromImage then loads a texture through the application's
 * ITextureLoader service and applies it with an alpha-blended particle shader. CreateFromImage
 * must run after construction, since it uses the renderer added there.
 */
using System;
using UnityEngine;

public class GUI3DImage : GUI3DGadget, IGUIGadget, IGUIImage
{
	protected Mesh mesh;
	protected MeshFilter meshFilter;
	protected PlaneMesh planeMesh;

	public Material Material;
	protected Texture Image;

	public GUI3DImage() : base()
	{
		mesh = new Mesh();

		meshFilter = _gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;

		// A 1×1 plane. The last argument evaluates to (-0.5, 0.5).
		planeMesh = new PlaneMesh(1, 1, new Vector2(-1, 1) / 2);
		planeMesh.ApplyToMesh(mesh);

		meshFilter.mesh = mesh;

		_gameObject.AddComponent(typeof(MeshRenderer));
		_gameObject.AddComponent(typeof(BoxCollider));
	}

	public void CreateFromImage(String imageFileName)
	{
        ITextureLoader imgLoader = ApplicationManager.Services.Get<ITextureLoader>() as ITextureLoader;
        Image = imgLoader.Load(imageFileName);


		// Each call builds a new material and assigns it to the renderer.
		Material = new Material(Shader.Find("Particles/Alpha Blended"));
		Material.SetTexture("_MainTex", Image);
		_gameObject.renderer.material = Material;

		// A scale of -1 with an offset of 1 flips the texture vertically: v=0 samples 1 and v=1
		// samples 0.
		_gameObject.renderer.material.mainTextureScale = new Vector2(1, -1);
		_gameObject.renderer.material.mainTextureOffset = new Vector2(0, 1);
	}

	protected void UpdateCorners()
	{

	}
}
