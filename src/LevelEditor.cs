/*
 * Paints prefab instances onto a cell grid from IMGUI events. Each OnGUI pass reads key toggles,
 * draws the grid and current layer with GL, rebuilds the brush cell positions from the mouse ray,
 * and applies the click action at each of them. Placed objects live in LevelEditorChunk children.
 * UpdateBounds writes the chunk-sized cube around a point into the shared bounds property;
 * GetChunk matches chunks by its center and CreateChunk builds new chunks from it, so it must run
 * before either.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelEditor : LevelEditorScene
{
    private Ray brushRay = new Ray();
    private Plane brushPlane = new Plane();
    private Vector3 mouse;
    /// <summary>
    /// Mean of all brush positions, accumulated in BrushPosition.
    /// </summary>
    private Vector3 brushCenter;
    private Camera cameraComponent;
    private Vector3 brushPosition;
    /// <summary>
    /// One world position per brush cell, rebuilt by UpdateBrushPositions on each GUI event and
    /// consumed by the click loop in OnGUI.
    /// </summary>
    private List<Vector3> brushPositions = new List<Vector3>();

    /// <summary>
    /// Picks the painting plane: Vertical paints on a plane of constant z, Horizontal on a plane of
    /// constant y.
    /// </summary>
    [SerializeField]
    private Direction _direction;
    [Header("Grid")]
    [SerializeField]
    private bool _drawGrid = true;
    [SerializeField]
    private bool _drawLayer = true;
    [SerializeField]
    private int _chunkSize = 10;
    /// <summary>
    /// Layers the Raycast edit mode can hit.
    /// </summary>
    [SerializeField]
    private LayerMask _blockMask;
	
    /// <summary>
    /// Grid extent in cells per axis; it sizes only the drawn grid and layer quad, not where
    /// painting is allowed.
    /// </summary>
    [SerializeField]
    private Vector3 _cells = new Vector3(10f, 10f, 10f);
    [SerializeField]
    private Vector3 _cellSize = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// Index of the layer plane being painted; multiplied by the cell size on the plane's axis to
    /// place it.
    /// </summary>
    [SerializeField]
    private int _layer= 0;

    GUIStyle labelStyle;
    [SerializeField]
    private Spawnable[] spawnables;
    List<Spawnable> activeSpawnables = new List<Spawnable>();
    /// <summary>
    /// Current GUI event, cached by OnGUI for the input helpers, which return false while it is
    /// null.
    /// </summary>
    Event e;
	
    /// <summary>
    /// Every tenth grid line uses _mainColor, the others _color.
    /// </summary>
    [SerializeField]
    private Color _mainColor = new Color(0.1f, 0.1f, 0.1f, 0.5f);
    [SerializeField]
    private Color _color = new Color(0.4f, 0.4f, 0.4f, 0.5f);
    /// <summary>
    /// Material DrawSceneGrid needs; without it nothing is drawn.
    /// </summary>
    [SerializeField]
    private Material _line;
    [SerializeField]
    private Color _layerColor = new Color(1f, 1f, 1f, 0.01f);
	
    [SerializeField]
    private ClickAction _clickAction;
    [SerializeField]
    private PaintMode _paintMode;
    [SerializeField]
    private EditMode _editMode;
	
    /// <summary>
    /// Toggled with Escape; while false, OnGUI handles only that toggle.
    /// </summary>
    [SerializeField]
    private bool _active = true;
    [SerializeField]
    private Vector3 _brushSize = new Vector3(1, 1, 1);
    /// <summary>
    /// Euler angles given to each new object and applied again on each Rotate click.
    /// </summary>
    [SerializeField]
    private Vector3 _objectRotation = new Vector3(0f, 0f, 0f);
    [SerializeField]
    private int _objectColumns = 8;
    [SerializeField]
    private int _objectSize = 96;
	
    [SerializeField]
    private Tab _tab;
    public int objectSize
    {
        get { return _objectSize; }
    }
	
    public int objectColumns
    {
        get { return _objectColumns; }
    }
	
    public int chunkSize
    {
        get { return _chunkSize; }
    }
	
    public Tab tab
    {
        get { return _tab; }
        set { _tab = value; }
    }
	
    [HideInInspector]
    public string searchText;
	
    /// <summary>
    /// Chunk bounds last written by UpdateBounds; read by GetChunk and CreateChunk.
    /// </summary>
    public Bounds bounds { get; protected set; }

    private void OnValidate()
    {
        // Brush sizes are truncated to whole counts of at least 1, so the BrushPositionXYZ loops
        // run at least once per axis; 2.7 becomes 2.
        _layer = Mathf.Max(0, _layer);
        _brushSize.x = Mathf.Max(1, (int)_brushSize.x);
        _brushSize.y = Mathf.Max(1, (int)_brushSize.y);
        _brushSize.z = Mathf.Max(1, (int)_brushSize.z);
        _objectColumns = Mathf.Max(1, _objectColumns);
        _objectSize = Mathf.Max(8, _objectSize);
    }

    public void Active()
    {
    }

    /// <summary>
    /// Takes each GUI event: Escape turns the tool on and off; while it is on, the keys change the
    /// modes and the layer, the grid is drawn and a click acts at every brush position.
    /// </summary>
    private void OnGUI()
    {
        e = Event.current;
        cameraComponent = Camera.main;
        // Runs before the active check so Escape can turn the tool back on.
        ActiveInput();
        if (!_active)
        {
            return;
        }

        ClickActionInput();
        PaintModeInput();
        EditModeInput();
        ChangeSelectedLayer();
        DrawSceneGrid(cameraComponent);
        // DrawHandle rebuilds brushPositions, so it has to stay ahead of the click loop below.
        DrawHandle();
        // Every brush cell gets the same event, so one click or drag step creates, rotates or
        // deletes across the whole brush.
        for (int i = 0; i < brushPositions.Count; i++)
        {
            LeftClick(brushPositions[i]);
        }
    }

    public void Info()
    {
        LevelEditorChunk[] chunks = GetComponentsInChildren<LevelEditorChunk>();
        int i = 0;
        int count = 0;
        int total = 0;
        string value = string.Empty;

        // Counts null slots among each chunk's first cellCount cells, then logs one line per chunk
        // and the total under this object's name in bold.
        for (i = 0; i < chunks.Length; i++)
        {
            count = 0;
            value += string.Format("{0} Chunk - ", i);
			
            for (int j = 0; j < chunks[i].cellCount; j++)
            {
                if (chunks[i].Cells[j] == null)
                {
                    count++;
                    total++;
                }
            }
            value += string.Format("{0} Empty Cells\n", count);		
        }
        Debug.LogFormat("<b>{0}</b>\nTotal Empty Cells {1}\n{2}", name, total, value);
    }

    private void UpdateBrushPositions()
    {
        // Both are reset before the loops because BrushPosition adds to them.
        brushCenter = Vector3.zero;
        brushPositions.Clear();

        BrushPositionXYZ();
    }

    private void BrushPositionXYZ()
    {
        // Visits brushSize.x × y × z cells; a 2×1×3 brush yields six positions.
        for (int x = 0; x < _brushSize.x; x++)
        {
            for (int y = 0; y < _brushSize.y; y++)
            {
                for (int z = 0; z < _brushSize.z; z++)
                {
                    BrushPosition(x, y, z);
                }
            }
        }
    }
	
    private void BrushPosition(int x, int y, int z)
    {
        mouse = e.mousePosition;
        // IMGUI mouse y grows downward while ScreenPointToRay counts from the bottom, so y is
        // flipped against the camera's pixel height.
        mouse.y = cameraComponent.pixelHeight - mouse.y;
        brushRay = cameraComponent.ScreenPointToRay(mouse);

        switch (_direction)
        {
        case Direction.Vertical:
            // Vertical uses a plane facing +z at layer * cellSize.z; layer 3 with 1-unit cells
            // puts it at z = 3.
            brushPlane = new Plane(Vector3.forward, new Vector3(0f, 0f, _layer * _cellSize.z));
            break;
        case Direction.Horizontal:
            brushPlane = new Plane(Vector3.up, new Vector3(0f, _layer * _cellSize.y, 0f));
            break;
        }
		
        float distance;
        // distance is the ray length to that plane; grid mode takes the point there, and raycast
        // mode uses it as the maximum hit range.
        brushPlane.Raycast(brushRay, out distance);

        switch (_editMode)
        {
        case EditMode.Grid:
            brushPosition = HandleGridMode(brushRay, distance);
            break;
        case EditMode.Raycast:
            brushPosition = HandleRaycastMode(brushRay, distance);
            break;
        }

        // Offsets by whole cells from the brush origin, so the brush grows along +x, +y and +z
        // from the pointed cell.
        brushPosition.x += _cellSize.x * x;
        brushPosition.y += _cellSize.y * y;
        brushPosition.z += _cellSize.z * z;
		
        // Each position adds 1/cellCount of itself, so after all cells brushCenter is their mean;
        // with a 2×1×1 brush each adds half.
        brushCenter += brushPosition / (_brushSize.x * _brushSize.y * _brushSize.z);
        brushPositions.Add(brushPosition);
    }
	
    private void UpdateBounds(Vector3 point)
    {
        // With chunk size 10 and 1-unit cells, point (2.5, 0.5, −0.5) gets z = 0 and snaps to
        // center (5, 5, −5), giving a 10-unit cube over x 0..10, y 0..10, z −10..0.
        point.z += _cellSize.z / 2;
        point = Snap(point, _chunkSize);
        bounds = new Bounds(point, new Vector3(_chunkSize, _chunkSize, _chunkSize));
    }

    private void AddCell(Vector3 position, GameObject go)
    {
        // Sets bounds first, because CreateChunk builds the new chunk from it when
        // ChunkContainsPoint finds none.
        UpdateBounds(position);
        LevelEditorChunk chunk = ChunkContainsPoint(position); 
		
        if (null == chunk)
        {
            chunk = CreateChunk();
            AddChunk(chunk);
        }

        AddCellAll(chunk, position, go);
    }

    private LevelEditorChunk CreateChunk()
    {
        GameObject go = new GameObject("NewChunk");
        LevelEditorChunk chunk = go.AddComponent<LevelEditorChunk>();
        // Parented under the editor, so GetComponentsInChildren in Info finds it.
        chunk.transform.SetParent(transform);
        chunk.Set(this, bounds);
        
        return chunk;
    }

    private void AddCellAll(LevelEditorChunk chunk, Vector3 position, GameObject go)
    {
        chunk.Add(position, go);
    }

    private GameObject GetGameObject(Vector3 point)
    {
        LevelEditorChunk c = GetChunk(point);

        if (null == c)
        {
            return null;
        }

        return c.GetGameObject(point);
    }
	
    private LevelEditorChunk GetChunk(Vector3 point)
    {
        UpdateBounds(point);
        // Scans every loaded LevelEditorChunk, not only this editor's children, and matches by
        // center against the bounds just computed; Unity's Vector3 equality tolerates tiny float
        // differences.
        LevelEditorChunk[] chunks = GameObject.FindObjectsOfType<LevelEditorChunk>();

        for (int i = 0; i < chunks.Length; i++)
        {
            if (chunks[i].center == bounds.center)
            {
                return chunks[i];
            }
        }

        return null;
    }

    private bool LeftClick(Vector3 point)
    {
        // Clicks made with Alt held are ignored.
        if (e.alt)
        {
            return false;
        }

        // Simple acts only on a press; Brush also acts on every drag event, painting continuously.
        switch (_paintMode)
        {
        case PaintMode.Simple:
            if (!LeftButtonDown())
            {
                return false;
            }
            LeftClickAction(point);
            break;
		
        case PaintMode.Brush:
            if (!LeftButtonDrag())
            {
                return false;
            }
            LeftClickAction(point);
            break;
        }

        return true;
    }

    private void LeftClickAction(Vector3 point)
    {
        switch (_clickAction)
        {
        case ClickAction.Create:
            Create(point);
            break;
		
        case ClickAction.Delete:
            Delete(point);
            break;
			
        case ClickAction.Rotation:
            Rotate(point);
            break;
        }
    }
	
    private bool LeftButtonDrag()
    {
        if (null == e)
        {
            return false;
        }
		
        if (!e.isMouse)
        {
            return false;
        }
		
        if (e.button != 0)
        {
            return false;
        }
		
        // A press also counts, so a brush stroke paints its first cell too.
        if (e.type == EventType.MouseDown)
        {
            return true;
        }
		
        if (e.type != EventType.MouseDrag)
        {
            return false;
        }

        return true;
    }

    private bool LeftButtonDown()
    {
        if (null == e)
        {
            return false;
        }
		
        if (!e.isMouse)
        {
            return false;
        }
		
        if (e.button != 0)
        {
            return false;
        }
		
        if (e.type != EventType.MouseDown)
        {
            return false;
        }

        return true;
    }

    public void Rotate(Vector3 point)
    {
        UpdateBounds(point);
        LevelEditorChunk chunk = GetChunk(point);

        if (null == chunk)
        {
            return;
        }

        GameObject go = chunk.GetGameObject(point);

        if (null == go)
        {
            return;
        }
		
        go.transform.Rotate(_objectRotation, Space.Self);
    }
	
    private void Create(Vector3 point)
    {
        // Picks uniformly among spawnables marked active; nothing happens when none are.
        Spawnable s = GetRandSelectedSpawnable();

        if (s == null || (null == s.gameObject))
        {
            return;
        }

        // An occupied cell is left as is, so repeated drag events over it add nothing.
        if (null != GetGameObject(point))
        {
            return;
        }

        GameObject go = CreateSpawnableGameObject(point, s);
        // Registered at the instance's position, which equals point since it was just set.
        AddCell(go.transform.position, go);
    }

    private GameObject CreateSpawnableGameObject(Vector3 point, Spawnable s)
    {
        GameObject go = Instantiate(s.gameObject);
        go.transform.position = point;
        go.transform.eulerAngles = _objectRotation;
		
        return go;
    }
	
    /// <summary>
    /// The chunk is removed, with its object, once its last cell is gone.
    /// </summary>
    private void Delete(Vector3 point)
    {
        UpdateBounds(point);
        LevelEditorChunk chunk = GetChunk(point);

        if (null == chunk)
        {
            return;
        }
		
        chunk.Remove(point);
		
        // Unity's null check also catches a chunk object that has already been destroyed.
        if (null == chunk.gameObject)
        {
            return;
        }
		
        if (0 < chunk.cellCount)
        {
            return;
        }

        RemoveChunk(chunk);
        // DestroyImmediate removes it within this call, so a later lookup in the same event no
        // longer finds it.
        DestroyImmediate(chunk.gameObject);
    }

    private bool DrawSceneGrid(Camera camera)
    {
        if (null == _line)
        {
            return false;
        }
		
        if (!_drawGrid && !_drawLayer)
        {
            return false;
        }
		
        // GL is set up from the given camera so vertices are in world space; PushMatrix and
        // PopMatrix restore the previous matrices for other IMGUI drawing.
        GL.PushMatrix();
        {
            _line.SetPass(0);
            GL.LoadProjectionMatrix(camera.projectionMatrix);
            GL.modelview = camera.worldToCameraMatrix;
            GL.Viewport(camera.pixelRect);
			
            if (_drawGrid)
            {
                // The DrawPlane methods emit lines as vertex pairs.
                GL.Begin(GL.LINES);
                {
                    switch (_direction)
                    {
                    case Direction.Vertical:
                        DrawPlaneXY();
                        break;
                    case Direction.Horizontal:
                        DrawPlaneXZ();
                        break;
                    }
                }
                GL.End();
            }
			
            if (_drawLayer)
            {
                // One translucent quad marks the current layer.
                GL.Begin(GL.QUADS);
                {
                    switch (_direction)
                    {
                    case Direction.Vertical:
                        DrawLayerXY();
                        break;
                    case Direction.Horizontal:
                        DrawLayerXZ();
                        break;
                    }
                }
                GL.End();
            }
        }
        GL.PopMatrix();

        return true;
    }
	
    private void DrawLayerXY()
    {
        // The quad spans the drawn grid at the layer depth; 10×10 cells of size 1 on layer 3 give
        // corners (0,0,3) and (10,10,3).
        float x = (_cells.x * _cellSize.x);
        float y = (_cells.y * _cellSize.y);
        float z = _layer * _cellSize.z;
		
        GL.Color(_layerColor);
        GL.Vertex3(0f, 0f, z);
        GL.Vertex3(0f, y, z);
        GL.Vertex3(x, y, z);
        GL.Vertex3(x, 0f, z);

    }
	
    private void DrawLayerXZ()
    {
        float x = (_cells.x * _cellSize.x);
        float y = _layer * _cellSize.y;
        float z = (_cells.z * _cellSize.z);
		
        GL.Color(_layerColor);
        GL.Vertex3(0f, y, 0f);
        GL.Vertex3(0f, y, z);
        GL.Vertex3(x, y, z);
        GL.Vertex3(x, y, 0f);
    }
	
    private void DrawPlaneXY()
    {
        Vector3 cellSize = Vector3.zero;

        // Inclusive bounds draw cells + 1 lines per axis, so 10 cells give 11 lines and the outer
        // edge is closed.
        for (int x = 0; x <= _cells.x; x++)
        {
            SetLineColor(x);
			
            cellSize.x = x * _cellSize.x;
            cellSize.y = (_cells.y * _cellSize.y);
			
            GL.Vertex3(cellSize.x, 0f, _layer * _cellSize.z);
            GL.Vertex3(cellSize.x, cellSize.y, _layer * _cellSize.z);
        }
		
        for (int y = 0; y <= _cells.y; y++)
        {
            SetLineColor(y);
			
            cellSize.x = (_cells.x * _cellSize.x);
            cellSize.y = y * _cellSize.y;
			
            GL.Vertex3(0f, cellSize.y, _layer * _cellSize.z);
            GL.Vertex3(cellSize.x, cellSize.y, _layer * _cellSize.z);
        }
    }

    private void DrawPlaneXZ()
    {
        Vector3 cellSize;
		
        for (int x = 0; x <= _cells.x; x++)
        {
            SetLineColor(x);
			
            cellSize.x = x * _cellSize.x;
            cellSize.y = _layer * _cellSize.y;
            cellSize.z = (_cells.z * _cellSize.z);
			
            GL.Vertex3(cellSize.x, cellSize.y, 0f);
            GL.Vertex3(cellSize.x, cellSize.y, cellSize.z);
        }
		
        for (int z = 0; z <= _cells.z; z++)
        {
            SetLineColor(z);
			
            cellSize.x = (_cells.x * _cellSize.x);
            cellSize.y = _layer * _cellSize.y;
            cellSize.z = z * _cellSize.z;
			
            GL.Vertex3(0f, cellSize.y, cellSize.z);
            GL.Vertex3(cellSize.x, cellSize.y, cellSize.z);
        }
    }

    private void SetLineColor(int i)
    {
        // Indices 0, 10, 20 and so on use the main color, marking every tenth line.
        if (i % 10 == 0)
        {
            GL.Color(_mainColor);
        }
        else
        {
            GL.Color(_color);
        }
    }
	
    private void DrawHandle()
    {
        SetHandleColor();
		
        UpdateBrushPositions();

        Vector3 size = _cellSize;
        size.x *= _brushSize.x;
        size.y *= _brushSize.y;
        size.z *= _brushSize.z;
    }

    private Vector3 HandleGridMode(Ray ray, float distance)
    {
        // Snap moves the point to its cell center, then the plane's own axis is replaced by the
        // layer's cell center: with 1-unit cells on layer 2, Vertical gives z = 1.5 and Horizontal
        // gives y = 2.5.
        Vector3 point = ray.GetPoint(distance);
        point = Snap(point);

        switch (_direction)
        {
        case Direction.Vertical:
            point.z = _layer * _cellSize.z - _cellSize.z / 2;
            break;
        case Direction.Horizontal:
            point.y = _layer * _cellSize.y + _cellSize.y / 2;
            break;
        }

        return point;
    }

    private Vector3 HandleRaycastMode(Ray ray, float distance)
    {
        RaycastHit hit;

        // Only non-trigger colliders on _blockMask, closer than the layer plane, can be hit; with
        // no hit the grid position is used.
        if (Physics.Raycast(ray, out hit, distance, _blockMask, QueryTriggerInteraction.Ignore))
        {
            Vector3 point = hit.collider.transform.position;
			
            // With Control held the hit object's own position is returned, targeting it for rotate
            // or delete; otherwise the unit-length hit normal moves the point one world unit off
            // the struck face.
            if (e.control)
            {
                return point;
            }
			
            point += hit.normal;
            return point;
        }

        return HandleGridMode(ray, distance);
    }
	
    private void DebugHandle(Vector3 point)
    {
        GameObject go = GetGameObject(point);
    }
	
    private void SetHandleColor()
    {
    }
	
    private void DrawHandleText(Vector3 point)
    {
    }
	
    private void ClickActionInput()
    {
        if (!CharDown('c'))
        {
            return;
        }

        // C cycles Create to Rotation to Delete and back to Create.
        switch (_clickAction)
        {
        case ClickAction.Create:
            _clickAction = ClickAction.Rotation;
            break;

        case ClickAction.Rotation:
            _clickAction = ClickAction.Delete;
            break;
			
        case ClickAction.Delete:
            _clickAction = ClickAction.Create;
            break;
        }
    }

    private void PaintModeInput()
    {
        if (!CharDown('b'))
        {
            return;
        }

        // B toggles between single-click and drag painting.
        switch (_paintMode)
        {
        case PaintMode.Simple:
            _paintMode = PaintMode.Brush;
            break;

        case PaintMode.Brush:
            _paintMode = PaintMode.Simple;
            break;
        }
    }
	
    private void EditModeInput()
    {
        if (!CharDown('m'))
        {
            return;
        }
		
        // M toggles between grid snapping and raycast placement.
        switch (_editMode)
        {
        case EditMode.Grid:
            _editMode = EditMode.Raycast;
            break;

        case EditMode.Raycast:
            _editMode = EditMode.Grid;
            break;
        }
    }
	
    private void ActiveInput()
    {
        if (!KeyDown(KeyCode.Escape))
        {
            return;
        }
		
        _active = !_active;
        Active();
    }

    private void ChangeSelectedLayer()
    {
        if (CharDown('-'))
        {
            // '-' lowers the layer but not below 0; '=' raises it with no upper limit.
            _layer = Mathf.Max(0, _layer - 1);
        }
		
        if (CharDown('='))
        {
            _layer++;
        }
    }
	
    /// <summary>
    /// Compares the typed character, while KeyDown compares the keyCode; both need a key event of
    /// type KeyDown.
    /// </summary>
    private bool CharDown(char c)
    {
        if (null == e)
        {
            return false;
        }
		
        if (!e.isKey)
        {
            return false;
        }
		
        if (e.type != EventType.KeyDown)
        {
            return false;
        }
		
        if (e.character != c)
        {
            return false;
        }
		
        return true;
    }
	
    private bool KeyDown(KeyCode key)
    {
        if (null == e)
        {
            return false;
        }
		
        if (!e.isKey)
        {
            return false;
        }
		
        if (e.type != EventType.KeyDown)
        {
            return false;
        }
		
        if (e.keyCode != key)
        {
            return false;
        }
		
        return true;
    }
	
    public Vector3 Snap(Vector3 point)
    {
        point.x = Snap(point.x, _cellSize.x);
        point.y = Snap(point.y, _cellSize.y);
        point.z = Snap(point.z, _cellSize.z);
		
        return point;
    }

    public Vector3 SnapRound(Vector3 point)
    {
        point.x = SnapRound(point.x, _cellSize.x);
        point.y = SnapRound(point.y, _cellSize.y);
        point.z = SnapRound(point.z, _cellSize.z);
		
        return point;
    }
	
    /// <summary>
    /// One step for all axes; UpdateBounds uses it with the chunk size to find chunk centers.
    /// </summary>
    public Vector3 Snap(Vector3 point, float value)
    {
        point.x = Snap(point.x, value);
        point.y = Snap(point.y, value);
        point.z = Snap(point.z, value);
		
        return point;
    }
	
    public Vector3 SnapRound(Vector3 point, float value)
    {
        point.x = SnapRound(point.x, value);
        point.y = SnapRound(point.y, value);
        point.z = SnapRound(point.z, value);
		
        return point;
    }
	
    /// <summary>
    /// Snaps to the center of the cell holding value: ceil to the next multiple, then back half a
    /// step. With snap 1, 2.3 and 3.0 both give 2.5, and −0.2 gives −0.5.
    /// </summary>
    private float Snap(float value, float snap)
    {
        value = Mathf.Ceil(value / snap) * snap;
        value -= snap / 2;
        
        return value;
    }
	
    private float SnapRound(float value, float snap)
    {
        // Rounds to the nearest multiple instead of a cell center; with snap 1, 2.6 gives 3 and
        // 2.4 gives 2.
        value = Mathf.Round(value / snap) * snap;
        return value;
    }

    private Spawnable GetRandSelectedSpawnable()
    {
        // Rebuilt on each call, so a change to a spawnable's active flag takes effect on the next
        // click.
        activeSpawnables.Clear();

        for (int i = 0; i < spawnables.Length; i++)
        {
            if (!spawnables[i].active)
            {
                continue;
            }
			
            activeSpawnables.Add(spawnables[i]);
        }
		
        if (activeSpawnables.Count == 0)
        {
            return null;
        }
		
        // The integer Random.Range excludes its upper bound, so every listed index can be picked.
        int randNum = Random.Range(0, activeSpawnables.Count);
        return activeSpawnables[randNum];
    }
}
