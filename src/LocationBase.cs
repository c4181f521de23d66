/*
 * Builds an endless track for one location out of cached prefabs. Init loads the location's
 * terrain, obstacle and object prefabs plus shared items into a name-keyed cache, then lays two
 * terrain pieces. Each terrain piece passed to RecalculateObject raises the speed and is replaced
 * two TerrainDistance steps further along the heading. Once NeedTerrainParts pieces are placed, a
 * turn piece is placed instead and generation pauses. EnterInTurn then picks the new heading, lays
 * two pieces past the turn and restarts obstacle generation along it.
 */
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class LocationBase : MonoBehaviourSingleton<LocationBase> 
{
    /// <summary>
    /// LoadObjects fills these with every cached name containing "Terrain" or "Turn";
    /// GenerateTerrain picks from them at random.
    /// </summary>
    public List<string> TerrainPrefabName;
    public List<string> TurnPrefabName;
    /// <summary>
    /// Кеширование GameObject-объектов из ресурсов игрв
    /// </summary>
    private Dictionary<string, Object> PulledObjects;

	/// <summary>
	/// Used as bounds for the integer Random.Range, so MaxTerrainParts itself is never drawn: 3 and
	/// 6 give 3, 4 or 5 pieces.
	/// </summary>
	public int MinTerrianParts;
	public int MaxTerrainParts;
	/// <summary>
	/// Сколько террейновых объектов нужно сгенерировать
	/// </summary>
	public int NeedTerrainParts;
	/// <summary>
	/// Сколько террейновых объектов уже сгенерировано
	/// </summary>
	public int CurrentTerrainParts;
	
	/// <summary>
	/// Straight values and turning values such as UP_TO_RIGHT map to the same heading in GetDelta,
	/// GetAngle and GetDirection.
	/// </summary>
	public EGenerateDirection GenerateDirection;
	/// <summary>
	/// While true, a terrain piece passed to GenerateTerrain is destroyed with no replacement,
	/// until EnterInTurn clears it.
	/// </summary>
	public bool IsGenerateTurn;
	/// <summary>
	/// The latest turn piece; EnterInTurn starts the next straight from its position.
	/// </summary>
	public Transform ActiveTurn;
    public float TerrainDistance;

    public void Awake()
    {
		GenerateDirection = EGenerateDirection.UP;
    }

    /// <summary>
    /// Rebuilds the cache and both name lists from scratch, and needs
    /// LocationConstructor.CurrentLocationName set first, since every location path is built from
    /// it.
    /// </summary>
    private void CreatePulls()
    {
        PulledObjects = new Dictionary<string, Object>();

        TerrainPrefabName = new List<string> ();
		TurnPrefabName = new List<string> ();

        LoadObjects(Resources.LoadAll("Locations/" + LocationConstructor.Instance.CurrentLocationName + "/Terrain/", typeof(GameObject)));
		LoadObjects(Resources.LoadAll("Locations/" + LocationConstructor.Instance.CurrentLocationName + "/Obtacles/", typeof(GameObject)));
		LoadObjects(Resources.LoadAll("Locations/" + LocationConstructor.Instance.CurrentLocationName + "/Objects/", typeof(GameObject)));
		LoadObjects(Resources.LoadAll("Items/", typeof(GameObject)));
		LoadObjects(Resources.LoadAll("Objects/", typeof(GameObject)));
    }

    /// <summary>
    /// Кэширует GameObject-объекты в словарь
    /// </summary>
    /// <param name="_objects">Массив подгруженных объектов</param>
    private void LoadObjects(Object[] _objects)
    {
        // Unnamed objects are skipped. When two folders hold the same name only the first loaded
        // is kept, so the load order in CreatePulls decides which prefab is used. A name
        // containing both words lands in both lists.
        for (int i = 0; i < _objects.Length; i++)
        {
            if (!string.IsNullOrEmpty(_objects[i].name))
            {
                if (!PulledObjects.ContainsKey(_objects[i].name))
                {
					if (_objects[i].name.Contains("Terrain"))
						TerrainPrefabName.Add(_objects[i].name);
					if (_objects[i].name.Contains("Turn"))
						TurnPrefabName.Add(_objects[i].name);

                    PulledObjects.Add(_objects[i].name, _objects[i]);
                }
                else
                    Debug.LogWarning(_objects[i].name + " уже существует в кеше");
            }
        }
    }

    /// <summary>
    /// Возвращает кэшированный объект
    /// </summary>
    /// <param name="name">Имя GameObject-а</param>
    /// <returns>GameObject</returns>
    public Object GetPulledObject(string name)
    {
        if (PulledObjects.ContainsKey(name))
            return PulledObjects[name];
        return null;
    }

	public void Init()
	{
		GenerateDirection = EGenerateDirection.UP;
		IsGenerateTurn = false;
		CreatePulls();
		NeedTerrainParts = Random.Range(MinTerrianParts, MaxTerrainParts);
		// The first piece stays at the origin. Translate moves the second TerrainDistance along
		// its own forward axis, which is world +z because the heading is UP at this point.
		GenerateTerrain(null);
		GenerateTerrain(null).transform.Translate(0, 0, TerrainDistance);
	}

	/// <summary>
	/// Terrain pieces raise the player speed and are replaced further ahead; turn pieces are
	/// destroyed; other types are left untouched.
	/// </summary>
	public void RecalculateObject(ObjectBase _object)
	{
		switch (_object.ObjectType)
		{
			case EObjectType.TERRAIN:
				PlayerSpeedController.Instance.IncreaseSpeed();
				GenerateTerrain((TerrainBase)_object);
				break;
			case EObjectType.TERRAIN_TURN:
				Destroy(_object.gameObject);
				break;
		}
	}

	/// <summary>
	/// Содать новый объект земли
	/// </summary>
	/// <param name="_object">Откуда вычислять позицию</param>
	/// <returns>self</returns>
	private GameObject GenerateTerrain(TerrainBase _object)
    {
		GameObject go = null;
        if (IsGenerateTurn)
        {
			Destroy(_object.gameObject);
			return go;
        }

		// Example with a target of 4 and 2 pieces from Init: the first two recycled pieces bring
		// the count to 3 and then 4. The third call places a turn, resets the count to zero and
		// draws a new target.
		if (CurrentTerrainParts < NeedTerrainParts)
		{
			if (_object == null)
			{
				go = (GameObject) Instantiate(PulledObjects[TerrainPrefabName[Random.Range(0, TerrainPrefabName.Count)]]);
				go.transform.parent = CachedTransform;
				go.transform.localEulerAngles = new Vector3(0, GetAngle(), 0);
				// With no reference piece the new one starts at the world origin; a caller may
				// move it afterwards.
				go.transform.position = new Vector3(0, 0, 0);
			}
			else
			{
				go = (GameObject) Instantiate(PulledObjects[TerrainPrefabName[Random.Range(0, TerrainPrefabName.Count)]]);
				go.transform.parent = CachedTransform;
				go.transform.localEulerAngles = new Vector3(0, GetAngle(), 0);
				// The step is doubled: with TerrainDistance 50 heading UP, a piece at z 100 is
				// replaced at z 200.
				go.transform.position = _object.transform.position + new Vector3(TerrainDistance * GetDelta().x * 2, 0, TerrainDistance * GetDelta().z * 2);
				Destroy(_object.gameObject);
			}

			CurrentTerrainParts++;
		}
		else
		{
			go = (GameObject)Instantiate(PulledObjects[TurnPrefabName[Random.Range(0, TurnPrefabName.Count)]]);
			go.transform.parent = CachedTransform;
			go.transform.localEulerAngles = new Vector3(0, GetAngle(), 0);
			go.transform.position = _object.transform.position + new Vector3(TerrainDistance * GetDelta().x * 2, 0, TerrainDistance * GetDelta().z * 2);
			Destroy(_object.gameObject);
			CurrentTerrainParts = 0;
			NeedTerrainParts = Random.Range(MinTerrianParts, MaxTerrainParts);
			IsGenerateTurn = true;
			ActiveTurn = go.transform;
		}

	    return go;
    }

	/// <summary>
	/// A _switch above zero turns clockwise (UP to RIGHT, RIGHT to DOWN) and zero or below turns
	/// the other way; only the four straight values have a case, and any other value is kept.
	/// </summary>
	public void EnterInTurn(int _switch)
	{
		switch (GenerateDirection)
		{
			case EGenerateDirection.UP:
				GenerateDirection = _switch > 0 ? EGenerateDirection.UP_TO_RIGHT : EGenerateDirection.UP_TO_LEFT;
				break;
			case EGenerateDirection.RIGHT:
				GenerateDirection = _switch > 0 ? EGenerateDirection.RIGHT_TO_DOWN : EGenerateDirection.RIGHT_TO_UP;
				break;
			case EGenerateDirection.DOWN:
				GenerateDirection = _switch > 0 ? EGenerateDirection.DOWN_TO_LEFT : EGenerateDirection.DOWN_TO_RIGHT;
				break;
			case EGenerateDirection.LEFT:
				GenerateDirection = _switch > 0 ? EGenerateDirection.LEFT_TO_UP : EGenerateDirection.LEFT_TO_DOWN;
				break;
		}
		
		// Cleared first so the two calls below create terrain pieces, each counted in
		// CurrentTerrainParts.
		IsGenerateTurn = false;

		var start = GenerateTerrain(null).transform;
		start.position = ActiveTurn.position;
		// Translate shifts the start piece off the turn by a fixed offset for the chosen side; the
		// second piece sits one TerrainDistance further and copies the start piece's rotation.
		Translate(ref start);
		var next = GenerateTerrain(null).transform;
		next.position = start.position + new Vector3(TerrainDistance * GetDelta().x, 0, TerrainDistance * GetDelta().z);
		next.rotation = start.rotation;
		MainPlayer.Instance.IsPauseControl = true;
		// NextLineStart takes the coordinate across the new heading: x when the track runs along
		// z, and z when it runs along x.
		switch (GenerateDirection)
		{
			case EGenerateDirection.UP:
			case EGenerateDirection.RIGHT_TO_UP:
			case EGenerateDirection.LEFT_TO_UP:
				MainPlayer.Instance.NextLineStart = start.position.x;
				break;
			case EGenerateDirection.RIGHT:
			case EGenerateDirection.UP_TO_RIGHT:
			case EGenerateDirection.DOWN_TO_RIGHT:
				MainPlayer.Instance.NextLineStart = start.position.z;
				break;
			case EGenerateDirection.DOWN:
			case EGenerateDirection.RIGHT_TO_DOWN:
			case EGenerateDirection.LEFT_TO_DOWN:
				MainPlayer.Instance.NextLineStart = start.position.x;
				break;
			case EGenerateDirection.LEFT:
			case EGenerateDirection.UP_TO_LEFT:
			case EGenerateDirection.DOWN_TO_LEFT:
				MainPlayer.Instance.NextLineStart = start.position.z;
				break;
			default:
				break;
		}
		// Obstacles cover NeedTerrainParts × TerrainDistance along GetDelta, starting from the
		// start piece.
		ObtacleManager.Instance.StartGenerate(NeedTerrainParts * TerrainDistance, GetDelta(), start.position, 0);
	}

	private Vector3 GetDelta()
	{
		switch (GenerateDirection)
		{
			case EGenerateDirection.UP:
			case EGenerateDirection.RIGHT_TO_UP:
			case EGenerateDirection.LEFT_TO_UP:
				return Vector3.forward;
			case EGenerateDirection.RIGHT:
			case EGenerateDirection.UP_TO_RIGHT:
			case EGenerateDirection.DOWN_TO_RIGHT:
				return Vector3.right;
			case EGenerateDirection.DOWN:
			case EGenerateDirection.RIGHT_TO_DOWN:
			case EGenerateDirection.LEFT_TO_DOWN:
				return -Vector3.forward;
			case EGenerateDirection.LEFT:
			case EGenerateDirection.UP_TO_LEFT:
			case EGenerateDirection.DOWN_TO_LEFT:
				return -Vector3.right;
			default:
				return Vector3.zero;
		}
	}

	/// <summary>
	/// Moves the piece 30 units along the old heading and 70 along the new one; for example,
	/// UP_TO_RIGHT adds (70, 0, 30).
	/// </summary>
	private void Translate(ref Transform _start)
	{
		Vector3 position = _start.position;
		Vector3 eulerAngles = _start.eulerAngles;
		switch (GenerateDirection)
		{
			case EGenerateDirection.UP_TO_RIGHT:
				position += new Vector3(70, 0, 30);
				break;
			case EGenerateDirection.UP_TO_LEFT:
				position += new Vector3(-70, 0, 30);
				break;
			case EGenerateDirection.RIGHT_TO_DOWN:
				position += new Vector3(30, 0, -70);
				break;
			case EGenerateDirection.RIGHT_TO_UP:
				position += new Vector3(30, 0, 70);
				break;
			case EGenerateDirection.DOWN_TO_LEFT:
				position += new Vector3(-70, 0, -30);
				break;
			case EGenerateDirection.DOWN_TO_RIGHT:
				position += new Vector3(70, 0, -30);
				break;
			case EGenerateDirection.LEFT_TO_UP:
				position += new Vector3(-30, 0, 70);
				break;
			case EGenerateDirection.LEFT_TO_DOWN:
				position += new Vector3(-30, 0, -70);
				break;
			default:
				break;
		}
		_start.position = position;
		_start.eulerAngles = eulerAngles;
	}

	/// <summary>
	/// Yaw in degrees applied to each new piece: 0 faces +z, 90 faces +x, 180 faces -z and -90
	/// faces -x.
	/// </summary>
	public float GetAngle()
	{
		switch (GenerateDirection)
		{
			case EGenerateDirection.UP:
			case EGenerateDirection.RIGHT_TO_UP:
			case EGenerateDirection.LEFT_TO_UP:
				return 0;
			case EGenerateDirection.RIGHT:
			case EGenerateDirection.UP_TO_RIGHT:
			case EGenerateDirection.DOWN_TO_RIGHT:
				return 90;
			case EGenerateDirection.LEFT:
			case EGenerateDirection.DOWN_TO_LEFT:
			case EGenerateDirection.UP_TO_LEFT:
				return -90;
			case EGenerateDirection.DOWN:
			case EGenerateDirection.RIGHT_TO_DOWN:
			case EGenerateDirection.LEFT_TO_DOWN:
				return 180;
			default:
				return 0;
		}
	}

	private Vector2 GetDirection()
	{
		switch (GenerateDirection)
		{
			case EGenerateDirection.UP:
			case EGenerateDirection.RIGHT_TO_UP:
			case EGenerateDirection.LEFT_TO_UP:
				return Vector2.up;
			case EGenerateDirection.RIGHT:
			case EGenerateDirection.UP_TO_RIGHT:
			case EGenerateDirection.DOWN_TO_RIGHT:
				return Vector2.right;
			case EGenerateDirection.DOWN:
			case EGenerateDirection.RIGHT_TO_DOWN:
			case EGenerateDirection.LEFT_TO_DOWN:
				return -Vector2.up;
			case EGenerateDirection.LEFT:
			case EGenerateDirection.UP_TO_LEFT:
			case EGenerateDirection.DOWN_TO_LEFT:
				return -Vector2.right;
			default:
				return Vector3.zero;
		}
	}
}
