/*
 * Draws a nine-slice panel on a 3x3 plane mesh. CreateFromImage loads the texture and records its
 * full and inner rectangles. UpdateCorners then moves the inner vertex lines and their UVs, so the
 * border strips show the image's border pixels at a size that does not depend on the object's
 * scale. UpdateScale reruns this on every scale change, and it needs the image size that
 * CreateFromImage sets.
 */
using UnityEngine;

public class GUI3DScale9 : GUI3DGadget, IGUIGadget, IGUIScale9
{
    protected int border;

    protected Mesh mesh;
    protected MeshFilter meshFilter;
    protected PlaneMesh planeMesh;
    public Material Material;
    public Rect ImageInnerRectangle;
    public Rect ImageOuterRectangle;

    protected Texture Image;
    /// <summary>
    /// Both factors scale the border width linearly; with the defaults a border is 30 times its
    /// pixel width divided by the image width, in world units.
    /// </summary>
    protected float _borderfactor = 10;
    protected float _sizefactor = 3;

    /**
     * Constructor
     */
    public GUI3DScale9()
		: base()
    {
        mesh = new Mesh();
        meshFilter = _gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;

        // Four rows of four vertices, with id = column + row*4, spanning x 0..3 and y 0..-3 before
        // UpdateCorners moves the inner lines.
        planeMesh = new PlaneMesh(3, 3);

        planeMesh.ApplyToMesh(mesh);
        meshFilter.mesh = mesh;
        _gameObject.AddComponent(typeof(MeshRenderer));
        _gameObject.AddComponent(typeof(BoxCollider));
    }

    public float BorderFactor {
    	get { return _borderfactor; }
    	set { _borderfactor = value; }
    }
    public float SizeFactor {
    	get { return _sizefactor; }
    	set { _sizefactor = value; }
    }

    public void CreateFromImage(string imageFileName, Rect imageInnerRectangle)
    {
		ITextureLoader jTextureManager = ApplicationManager.Services.Get<ITextureLoader>() as ITextureLoader;
        Image = jTextureManager.Load(imageFileName);
        // When the loader returns null, nothing is set and the rectangles and material keep their
        // earlier values.
        if(Image != null){
			ImageOuterRectangle = new Rect(0,0,Image.width,Image.height);
        	ImageInnerRectangle = imageInnerRectangle;

        	// This shader tints through _TintColor, which is why UpdateColor copies the material
        	// color there.
        	Material = new Material(Shader.Find("Particles/Alpha Blended"));
        	Material.SetTexture("_MainTex", Image);

        	_gameObject.renderer.material = Material;
			_gameObject.renderer.material.mainTextureScale = new Vector2(1, -1);
			_gameObject.renderer.material.mainTextureOffset = new Vector2(0, 1);
		}
    }

    /**
     * Recompute the borders when the scale changes, so that they keep their
     * size independently of the scale of the game object
     */
    protected override void UpdateScale()
    {
        Update();
    }

    /**
     * Copy the color of the material into the tint color used by the shader.
     */
    protected override void UpdateColor()
    {
        _gameObject.renderer.material.SetColor("_TintColor", _gameObject.renderer.material.color);
    }

    public void Update()
    {
        UpdateCorners();
    }

    protected void UpdateCorners(){
        /**
         * 4-6   7-9  10-12  13-15
         * |      |     |      |
         * 3-------------------2
         * |      |     |      |
         * 2-------------------2
         * |      |     |      |
         * 0-1    1-2   2-3    3-4
         */

        Vector3[] jVertexPosition = mesh.vertices;
        Vector2[] jVertexUVcoords = mesh.uv;

        float jLeftBorderToImage = ImageInnerRectangle.x;
        float jScreenSizeFactor = SizeFactor;
        // Dividing by the lossy scale cancels the object's scale. For example, inner x 16, image
        // width 64, SizeFactor 3, BorderFactor 10 and scale 30 give 1.6, then 0.25 mesh units,
        // which the scale turns back into 7.5 world units.
        float jScreenLeftBorder  = jLeftBorderToImage * (jScreenSizeFactor / _gameObject.transform.lossyScale.x);

        // set border positions
        float jNewXVertexLeftBorder = jScreenLeftBorder / ImageOuterRectangle.width * BorderFactor; // pixel dependant
        // The left-border UV is the border's share of the image width: 16/64 = 0.25 in that
        // example.
        float jNewXUVLeftBorder = ImageInnerRectangle.x / ImageOuterRectangle.width;     // texture dependant

        jVertexPosition[1].x = jNewXVertexLeftBorder;
        jVertexPosition[5].x = jNewXVertexLeftBorder;
        jVertexPosition[9].x = jNewXVertexLeftBorder;
        jVertexPosition[13].x = jNewXVertexLeftBorder;
        jVertexUVcoords[1].x = jNewXUVLeftBorder;
        jVertexUVcoords[5].x = jNewXUVLeftBorder;
        jVertexUVcoords[9].x = jNewXUVLeftBorder;
        jVertexUVcoords[13].x = jNewXUVLeftBorder;

        // The right border mirrors the left from the far edge at x 3, giving 2.75 in the example;
        // the inner rectangle's width is not used.
        jVertexPosition[2].x = jVertexPosition[6].x = jVertexPosition[10].x = jVertexPosition[14].x = jVertexPosition[15].x - jNewXVertexLeftBorder;
        jVertexUVcoords[2].x = jVertexUVcoords[6].x = jVertexUVcoords[10].x = jVertexUVcoords[14].x = (1 - jNewXUVLeftBorder); // textcoordinates

        // set vertical position
        float jTopScreenPosition  = -(ImageInnerRectangle.y * (SizeFactor / (_gameObject.transform.lossyScale.y)));
        float jNewYVertexTopBorder = jTopScreenPosition / ImageOuterRectangle.height * BorderFactor;
        float jNewYUVTopBorder = ImageInnerRectangle.y / ImageOuterRectangle.height;

        jVertexPosition[4].y = jVertexPosition[5].y = jVertexPosition[6].y = jVertexPosition[7].y = jNewYVertexTopBorder;
        jVertexUVcoords[4].y = jVertexUVcoords[5].y = jVertexUVcoords[6].y = jVertexUVcoords[7].y = jNewYUVTopBorder;

        jVertexPosition[8].y  = jVertexPosition[9].y  = jVertexPosition[10].y  = jVertexPosition[11].y  = jVertexPosition[15].y - jNewYVertexTopBorder;
        jVertexUVcoords[8].y  = jVertexUVcoords[9].y  = jVertexUVcoords[10].y  = jVertexUVcoords[11].y  = (1 - jNewYUVTopBorder);

        // Unity's mesh getters return copies, so the edited arrays take effect only once they are
        // assigned back.
        mesh.vertices = jVertexPosition;
        mesh.uv = jVertexUVcoords;
    }
}
