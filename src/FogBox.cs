/*
 * Builds an axis-aligned box mesh of up to six quads, each face switched on by its own flag, and
 * draws it with an unlit material over a one-pixel texture in _mainColor. Apply does all the work:
 * it frees and recreates the texture and material, finds or adds the mesh components, counts
 * enabled faces to size the arrays, fills one quad per face, then loads everything into a mesh
 * kept across calls. It runs from Start, in edit mode as well, and can be called again after
 * fields change to rebuild in place.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class FogBox : MonoBehaviour
{
	/// <summary>
	/// Cast to int before use, so a value such as 16.5 gives the same box as 16.
	/// </summary>
	public float _size = 16.0f;

	public bool _front = true;
	public bool _back = true;
	public bool _top = true;
	public bool _bottom = true;
	public bool _left = true;
	public bool _right = true;

	/// <summary>
	/// Picks the triangle winding for every face, which decides which side of each quad is drawn.
	/// </summary>
	public bool _convex = false;

	public Color _mainColor = Color.green;

	public Color _frontCol = Color.white;
	public Color _backCol = Color.white;
	public Color _topCol = Color.white;
	public Color _bottomCol = Color.white;
	public Color _leftCol = Color.white;
	public Color _rightCol = Color.white;
	
	protected bool _started;
	protected MeshFilter _meshFilter;
	protected MeshRenderer _meshRenderer;
	protected Mesh _mesh;
	private Texture2D _texture;
	private Material _material;

	/// <summary>
	/// Grid offsets: each step moves the box 16 units on X (_col) or Z (_row).
	/// </summary>
	public int _col;
	public int _row;
	public int _frontTex;
	public int _backTex;
	public int _topTex;
	public int _bottomTex;
	public int _leftTex;
	public int _rightTex;
	
	protected int[] _triangles;
	protected Vector3[] _vertices;
	protected Vector3[] _normals;
	protected Vector2[] _uv;
	protected Color[] _colors;
	
	protected float _vsx; // Vertex Start X
	protected float _vex; // Vertex End X
	protected float _vsy; // Vertex Start Y
	protected float _vey; // Vertex End Y
	protected float _vsz; // Vertex Start Z
	protected float _vez; // Vertex End Z
	
	
	public void Start()
	{
		Apply();

	}
	
	public void Apply()
	{
		GameObject go = gameObject;

		// A rebuild makes a new material and texture, so the previous ones are freed.
		if(_material!=null)
			DestroyImmediate(_material);
		if(_texture!=null)
			DestroyImmediate(_texture);
		// The texture is one pixel of _mainColor, so any UV samples that colour.
		_material = new Material(Shader.Find("Unlit/Texture"));
		_texture = new Texture2D(1,1);
		_texture.SetPixel(0,0,_mainColor);
		
		_texture.Apply();
		
		// Components are looked up or added only once and then kept, so later rebuilds reuse them.
		if(_meshFilter==null)
		{
			_meshFilter = go.GetComponent<MeshFilter>();
			if(_meshFilter==null)
			{
				_meshFilter = go.AddComponent<MeshFilter>();
			}
		}
		
		if(_meshRenderer==null)
		{
			_meshRenderer = go.GetComponent<MeshRenderer>();
			if(_meshRenderer==null)
			{
				_meshRenderer = go.AddComponent<MeshRenderer>();
			}
			// Set only when the renderer is first cached, not on every rebuild.
			_meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}
		
		// One mesh is made once and refilled by each Apply call.
		if(_mesh==null)
		{
			_mesh = new Mesh();
		}
		
		_meshFilter.mesh = _mesh;
		Texture texture = _texture;
		
		if(texture==null)
			return;
		
		Material material = _material;
		
		if(material==null)
			return;
		
		material.mainTexture = texture;
		
		// Every enabled face adds four vertices and six triangle indices, so the arrays below fit
		// exactly; with no faces enabled they are empty and the mesh has no geometry.
		int numFaces = 0;
		if(_front)
		{
			numFaces++;
		}
		if(_back)
		{
			numFaces++;
		}
		if(_top)
		{
			numFaces++;
		}
		if(_bottom)
		{
			numFaces++;
		}
		if(_left)
		{
			numFaces++;
		}
		if(_right)
		{
			numFaces++;
		}
		
		_uv = new Vector2[numFaces*4];
		_colors = new Color[numFaces*4];
		_vertices = new Vector3[numFaces*4];
		_normals = new Vector3[numFaces*4];
		_triangles = new int[numFaces*6];
		
		// Half-extents use an arithmetic shift on the integer size; unary minus binds first. For
		// 16: -16>>1 = -8 and 16>>1 = 8. For 15: -15>>1 = -8 and 15>>1 = 7, still 15 wide.
		int rangeX = (int)_size;
		int rangeY = (int)_size;
		int rangeZ = (int)_size;

		// With _col = 2 and size 16: _vsx = -8 + 32 = 24 and _vex = 8 + 32 = 40. Y gets no offset.
		_vsx = -rangeX>>1;
		_vsx+=(_col*16);
		_vex = rangeX>>1;
		_vex+=(_col*16);
		_vsy = -rangeY>>1;
		_vey = rangeY>>1;
		_vsz = -rangeZ>>1;
		_vsz+=(_row*16);
		_vez = rangeZ>>1;
		_vez+=(_row*16);
		
		
		// Running write positions. Faces are filled in the order back, front, right, left, bottom,
		// top, each at the next free slot, so disabled faces leave no gaps.
		int vCount = 0;
		int tCount = 0;
		
		if(_back)
		{
			int x = 0;
			int y = 0;
			
			// With the one-pixel texture, ustart = 0, uend = 16, vstart = 1 and vend = -15, so
			// each quad spans sixteen repeats of the single pixel; the colour is the same wherever
			// it samples.
			float ustart = (float)x / (float)texture.width;
			float vstart = 1 - ((float)y / (float)texture.height);
			float uend = (float)(x+16) / (float)texture.width;
			float vend =1 - ((float)(y+16) / (float)texture.height);
			
			// Convex order 0,1,2 / 2,3,0 runs clockwise when this quad at z = _vez is seen from
			// +z, outside the box; the other order is its reverse and is seen from inside.
			if(_convex)
			{
				_triangles[tCount] = vCount;
				_triangles[tCount+1] = vCount+1;
				_triangles[tCount+2] = vCount+2;
				_triangles[tCount+3] = vCount+2;
				_triangles[tCount+4] = vCount+3;
				_triangles[tCount+5] = vCount;
			}
			else
			{
				_triangles[tCount] = vCount;
				_triangles[tCount+1] = vCount+3;
				_triangles[tCount+2] = vCount+2;
				_triangles[tCount+3] = vCount+2;
				_triangles[tCount+4] = vCount+1;
				_triangles[tCount+5] = vCount;
			}
			
			// The back quad lies in the plane z = _vez, running top-left, bottom-left,
			// bottom-right, top-right in X and Y.
			_vertices[vCount] = new Vector3(_vsx,_vey,_vez); // 0
			_vertices[vCount+1] = new Vector3(_vsx,_vsy,_vez); // 1
			_vertices[vCount+2] = new Vector3(_vex,_vsy,_vez); // 2
			_vertices[vCount+3] = new Vector3(_vex,_vey,_vez); // 3
			
			_normals[vCount] = new Vector3(0,0,1);
			_normals[vCount+1] = new Vector3(0,0,1);
			_normals[vCount+2] = new Vector3(0,0,1);
			_normals[vCount+3] = new Vector3(0,0,1);
			
			_uv[vCount] = new Vector2(ustart,vstart);
			_uv[vCount+1] = new Vector2(ustart,vend);
			_uv[vCount+2] = new Vector2(uend,vend);
			_uv[vCount+3] = new Vector2(uend,vstart);
			
			// Each face has one flat colour, stored per vertex in the mesh colour channel.
			_colors[vCount] = _backCol;
			_colors[vCount+1] = _backCol;
			_colors[vCount+2] = _backCol;
			_colors[vCount+3] = _backCol;
			
			vCount+=4;
			tCount+=6;
		}
		
		if(_front)
		{
			int x = 0;
			int y = 0;
			
			float ustart = (float)x / (float)texture.width;
			float vstart = 1 - ((float)y / (float)texture.height);
			float uend = (float)(x+16) / (float)texture.width;
			float vend =1 - ((float)(y+16) / (float)texture.height);
			
			if(_convex)
			{
				_triangles[tCount] = vCount;
				_triangles[tCount+1] = vCount+1;
				_triangles[tCount+2] = vCount+2;
				_triangles[tCount+3] = vCount+2;
				_triangles[tCount+4] = vCount+3;
				_triangles[tCount+5] = vCount;
			}
			else
			{
				_triangles[tCount] = vCount;
				_triangles[tCount+1] = vCount+3;
				_triangles[tCount+2] = vCount+2;
				_triangles[tCount+3] = vCount+2;
				_triangles[tCount+4] = vCount+1;
				_triangles[tCount+5] = vCount;
			}
			
			// The front quad lies in the plane z = _vsz; its corners run the other way round from
			// the back quad, so the same index pattern faces the opposite direction.
			_vertices[vCount] = new Vector3(_vsx,_vey,_vsz); // 4
			_vertices[vCount+1] = new Vector3(_vex,_vey,_vsz); // 5
			_vertices[vCount+2] = new Vector3(_vex,_vsy,_vsz); // 6
			_vertices[vCount+3] = new Vector3(_vsx,_vsy,_vsz); // 7
			
			_normals[vCount] = new Vector3(0,0,1);
			_normals[vCount+1] = new Vector3(0,0,1);
			_normals[vCount+2] = new Vector3(0,0,1);
			_normals[vCount+3] = new Vector3(0,0,1);
			
			// The UV corners follow the reversed corner order so the texture is not mirrored
			// against the back quad.
			_uv[vCount] = new Vector2(uend,vstart);
			_uv[vCount+1] = new Vector2(ustart,vstart);
			_uv[vCount+2] = new Vector2(ustart,vend);
			_uv[vCount+3] = new Vector2(uend,vend);
			
			_colors[vCount] = _frontCol;
			_colors[vCount+1] = _frontCol;
			_colors[vCount+2] = _frontCol;
			_colors[vCount+3] = _frontCol;
			
			vCount+=4;
			tCount+=6;
		}

		if(_right)
		{
			int x = 0;
			int y = 0;
			
			float ustart = (float)x / (float)texture.width;
			float vstart = 1 - ((float)y / (float)texture.height);
			float uend = (float)(x+16) / (float)texture.width;
			float vend =1 - ((float)(y+16) / (float)texture.height);

			if(_convex)
			{
				_triangles[tCount] = vCount;
				_triangles[tCount+1] = vCount+1;
				_triangles[tCount+2] = vCount+2;
				_triangles[tCount+3] = vCount+2;
				_triangles[tCount+4] = vCount+3;
				_triangles[tCount+5] = vCount;
			}
			else
			{
				_triangles[tCount] = vCount;
				_triangles[tCount+1] = vCount+3;
				_triangles[tCount+2] = vCount+2;
				_triangles[tCount+3] = vCount+2;
				_triangles[tCount+4] = vCount+1;
				_triangles[tCount+5] = vCount;
			}
			
			// This quad lies in the plane x = _vsx, the low-X side.
			_vertices[vCount] = new Vector3(_vsx,_vsy,_vez);
			_vertices[vCount+1] = new Vector3(_vsx,_vey,_vez);
			_vertices[vCount+2] = new Vector3(_vsx,_vey,_vsz);
			_vertices[vCount+3] = new Vector3(_vsx,_vsy,_vsz);
			
			_normals[vCount] = new Vector3(0,0,1);
			_normals[vCount+1] = new Vector3(0,0,1);
			_normals[vCount+2] = new Vector3(0,0,1);
			_normals[vCount+3] = new Vector3(0,0,1);
			
			_uv[vCount] = new Vector2(uend,vend);
			_uv[vCount+1] = new Vector2(uend,vstart);
			_uv[vCount+2] = new Vector2(ustart,vstart);
			_uv[vCount+3] = new Vector2(ustart,vend);
			
			_colors[vCount] = _rightCol;
			_colors[vCount+1] = _rightCol;
			_colors[vCount+2] = _rightCol;
			_colors[vCount+3] = _rightCol;
			
			vCount+=4;
			tCount+=6;
		}
		
		if(_left)
		{
			int x = 0;
			int y = 0;
			
			float ustart = (float)x / (float)texture.width;
			float vstart = 1 - ((float)y / (float)texture.height);
			float uend = (float)(x+16) / (float)texture.width;
			float vend =1 - ((float)(y+16) / (float)texture.height);
			
			if(_convex)
			{
				_triangles[tCount] = vCount;
				_triangles[tCount+1] = vCount+1;
				_triangles[tCount+2] = vCount+2;
				_triangles[tCount+3] = vCount+2;
				_triangles[tCount+4] = vCount+3;
				_triangles[tCount+5] = vCount;
			}
			else
			{
				_triangles[tCount] = vCount;
				_triangles[tCount+1] = vCount+3;
				_triangles[tCount+2] = vCount+2;
				_triangles[tCount+3] = vCount+2;
				_triangles[tCount+4] = vCount+1;
				_triangles[tCount+5] = vCount;
			}
			
			// This quad lies in the plane x = _vex, the high-X side.
			_vertices[vCount] = new Vector3(_vex,_vsy,_vez);
			_vertices[vCount+1] = new Vector3(_vex,_vsy,_vsz);
			_vertices[vCount+2] = new Vector3(_vex,_vey,_vsz);
			_vertices[vCount+3] = new Vector3(_vex,_vey,_vez);
			
			_normals[vCount] = new Vector3(0,0,1);
			_normals[vCount+1] = new Vector3(0,0,1);
			_normals[vCount+2] = new Vector3(0,0,1);
			_normals[vCount+3] = new Vector3(0,0,1);
			
			_uv[vCount] = new Vector2(ustart,vend);
			_uv[vCount+1] = new Vector2(uend,vend);
			_uv[vCount+2] = new Vector2(uend,vstart);
			_uv[vCount+3] = new Vector2(ustart,vstart);
			
			_colors[vCount] = _leftCol;
			_colors[vCount+1] = _leftCol;
			_colors[vCount+2] = _leftCol;
			_colors[vCount+3] = _leftCol;
			
			vCount+=4;
			tCount+=6;
		}
		
		if(_bottom)
		{
			int x = 0;
			int y = 0;
			
			float ustart = (float)x / (float)texture.width;
			float vstart = 1 - ((float)y / (float)texture.height);
			float uend = (float)(x+16) / (float)texture.width;
			float vend =1 - ((float)(y+16) / (float)texture.height);

			if(_convex)
			{
				_triangles[tCount] = vCount;
				_triangles[tCount+1] = vCount+1;
				_triangles[tCount+2] = vCount+2;
				_triangles[tCount+3] = vCount+2;
				_triangles[tCount+4] = vCount+3;
				_triangles[tCount+5] = vCount;
			}
			else
			{
				_triangles[tCount] = vCount;
				_triangles[tCount+1] = vCount+3;
				_triangles[tCount+2] = vCount+2;
				_triangles[tCount+3] = vCount+2;
				_triangles[tCount+4] = vCount+1;
				_triangles[tCount+5] = vCount;
			}
			
			// The bottom quad lies in the plane y = _vsy.
			_vertices[vCount] = new Vector3(_vsx,_vsy,_vez);
			_vertices[vCount+1] = new Vector3(_vsx,_vsy,_vsz);
			_vertices[vCount+2] = new Vector3(_vex,_vsy,_vsz);
			_vertices[vCount+3] = new Vector3(_vex,_vsy,_vez);
			
			_normals[vCount] = new Vector3(0,0,1);
			_normals[vCount+1] = new Vector3(0,0,1);
			_normals[vCount+2] = new Vector3(0,0,1);
			_normals[vCount+3] = new Vector3(0,0,1);
			
			_uv[vCount] = new Vector2(uend,vend);
			_uv[vCount+1] = new Vector2(uend,vstart);
			_uv[vCount+2] = new Vector2(ustart,vstart);
			_uv[vCount+3] = new Vector2(ustart,vend);
			
			_colors[vCount] = _bottomCol;
			_colors[vCount+1] = _bottomCol;
			_colors[vCount+2] = _bottomCol;
			_colors[vCount+3] = _bottomCol;
			
			vCount+=4;
			tCount+=6;
		}
		
		if(_top)
		{
			int x = 0;
			int y = 0;
			
			float ustart = (float)x / (float)texture.width;
			float vstart = 1 - ((float)y / (float)texture.height);
			float uend = (float)(x+16) / (float)texture.width;
			float vend =1 - ((float)(y+16) / (float)texture.height);
			
			if(_convex)
			{
				_triangles[tCount] = vCount;
				_triangles[tCount+1] = vCount+1;
				_triangles[tCount+2] = vCount+2;
				_triangles[tCount+3] = vCount+2;
				_triangles[tCount+4] = vCount+3;
				_triangles[tCount+5] = vCount;
			}
			else
			{
				_triangles[tCount] = vCount;
				_triangles[tCount+1] = vCount+3;
				_triangles[tCount+2] = vCount+2;
				_triangles[tCount+3] = vCount+2;
				_triangles[tCount+4] = vCount+1;
				_triangles[tCount+5] = vCount;
			}
			
			// The top quad lies in the plane y = _vey.
			_vertices[vCount] = new Vector3(_vsx,_vey,_vez);
			_vertices[vCount+1] = new Vector3(_vex,_vey,_vez);
			_vertices[vCount+2] = new Vector3(_vex,_vey,_vsz);
			_vertices[vCount+3] = new Vector3(_vsx,_vey,_vsz);
			
			_normals[vCount] = new Vector3(0,0,1);
			_normals[vCount+1] = new Vector3(0,0,1);
			_normals[vCount+2] = new Vector3(0,0,1);
			_normals[vCount+3] = new Vector3(0,0,1);
			
			_uv[vCount] = new Vector2(uend,vstart);
			_uv[vCount+1] = new Vector2(ustart,vstart);
			_uv[vCount+2] = new Vector2(ustart,vend);
			_uv[vCount+3] = new Vector2(uend,vend);
			
			_colors[vCount] = _topCol;
			_colors[vCount+1] = _topCol;
			_colors[vCount+2] = _topCol;
			_colors[vCount+3] = _topCol;
			
			vCount+=4;
			tCount+=6;
		}
		
		// The old triangles are cleared first, since fewer faces give fewer vertices than they
		// index. Vertices go before colours, normals and UVs, whose lengths must match them.
		// Triangles go last so their indices are checked against the new vertex count.
		_meshRenderer.sharedMaterial = material;
		_mesh.Clear();
		_mesh.vertices = _vertices;
		_mesh.colors = _colors;
		_mesh.normals = _normals;
		_mesh.uv = _uv;
		_mesh.triangles = _triangles;
		// Bounds are recomputed because the vertices changed; Unity culls the renderer using them.
		_mesh.RecalculateBounds();
		_mesh.Optimize();
	}
}
