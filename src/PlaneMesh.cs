using UnityEngine;

/**
		Implmentation of a simple plane mesh that allows for variable tessellation and applies it to a given mesh.
*/
public class PlaneMesh {
    public bool Normalized;
		public float SizeMultiplier;

		protected int _nVertexX;
		protected int _nVertexY;
		protected int _nVertex;

		protected Vector3[] _vertexPosition; // from [0..nVertex-1]
		protected Vector3[] _vertexNormal;
		protected Vector2[] _vertexUVcoords;

		protected int _nIndices;
		protected int[] _indices;

		public int nTileX = 3;
		public int nTileY = 3;
		public Vector2 Center = Vector2.zero;

        public PlaneMesh(int nTilex, int nTiley) {
			nTileX = nTilex;
			nTileY = nTiley;
			Initialize();
		}
        public PlaneMesh(int nTilex, int nTiley, Vector2 center) {
			nTileX = nTilex;
			nTileY = nTiley;
            Center = center;
			Initialize();
		}
        public PlaneMesh(int nTilex, int nTiley, Vector2 center, bool normalized) {
			nTileX = nTilex;
			nTileY = nTiley;
            Center = center;
            Normalized = normalized;
			Initialize();
		}
        protected void Initialize() {
			InitializeVertices();
			InitializeIndices();
        }

        /**
				 Initialize vertex based member variables
				 */
        protected virtual void InitializeVertices() {
			// Compute the number of vertices based on number of tiles in each dimension
			_nVertexX = nTileX+1;
			_nVertexY = nTileY+1;
			_nVertex = _nVertexX*_nVertexY;

			// Initialize at the right sizes
			_vertexPosition = new Vector3[_nVertex];
			_vertexUVcoords = new Vector2[_nVertex];
			_vertexNormal = new Vector3[_nVertex];

			// vertex uvs size
			Vector2 vertexSize = new Vector2(1.0f / nTileX, 1.0f / nTileY);

			float size = 1.0f;
            if(Normalized){
				size = 1.0f / nTileX;
			}
            if(SizeMultiplier!=0){
				size = SizeMultiplier;
			}

			// Configure the vertices
			for( int x = 0; x < _nVertexX; x++ ) {
				for( int y = 0; y < _nVertexY; y++ ) {
					int id = x+y*_nVertexX;
					// Pos is relative to the origin
					_vertexPosition[id] = new Vector3(x*size+Center.x, -y*size+Center.y, GetHeight(x,y)*size);
					// UV maps the entire texture
					_vertexUVcoords[id] = new Vector2( x * vertexSize.x, y * vertexSize.y );
					// Normal points out of the x-y plane, towards a camera looking along +z
					_vertexNormal[id] = Vector3.back;
				}
			}
		}
        protected virtual float GetHeight(int x, int y) {
			return 0;
		}

		/**
				 Initialize indices
				 */
        protected void InitializeIndices() {
			// one quad is represented by two triangles, each have three vertices -> 1 quad = 6 indices.
			_nIndices = nTileX * nTileY * 6;
			_indices = new int[_nIndices];

			// Configure the indices for each quad
			int arrayIndex = 0;
			for( int tileY = 0; tileY < nTileY; tileY++ ) {
				for( int tileX = 0; tileX < nTileX; tileX++ ) {
					int a,b,c,d;
					// Distribute in the 2d field
					a = tileX + tileY * _nVertexX;
					b = (tileX+1) + tileY * _nVertexX;
					c = tileX + (tileY+1) * _nVertexX;
					d = (tileX+1) + (tileY+1) * _nVertexX;

					// First Triangle - counter-clockwise
					_indices[arrayIndex++] = c;
					_indices[arrayIndex++] = b;
					_indices[arrayIndex++] = a;

					// Second Triangle - counter-clockwise
					_indices[arrayIndex++] = c;
					_indices[arrayIndex++] = d;
					_indices[arrayIndex++] = b;
				}
			}
		}
		public void ApplyToMesh(Mesh mesh) {
			mesh.vertices = _vertexPosition;
			mesh.uv = _vertexUVcoords;
			mesh.normals = _vertexNormal;
			mesh.triangles = _indices;
		}
}
