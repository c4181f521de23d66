/*
 * Places obstacle set prefabs one after another along a straight path, inside a distance budget.
 * Random picks avoid the last three indices used. A fixed index list from SetPregenerate is
 * instead followed in a cycle. The running offset EndPoint, the live UsingSets and the pregenerate
 * cursor are shared by every generation path. StartGenerate has to run first, because it sets the
 * start point, direction and delay that the others reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObtacleManager : MonoBehaviourSingleton<ObtacleManager>
{

    public float DelayPoint;
    public float EndPoint;
    public float DistanceBetweenObtacles;
    public int ObtacleCount;
    /// <summary>
    /// Prefabs are picked by their index in this list; WaitingObtacles and PregenerateSets hold
    /// such indices.
    /// </summary>
    public List<Object> Sets;
    public List<ObtacleSet> UsingSets;
    public List<int> PregenerateSets;
    /// <summary>
    /// Holds the indices most recently placed at random, oldest first, and is capped at three
    /// entries.
    /// </summary>
    public List<int> WaitingObtacles;
    public float EndDistanceToGenerate;
    public float MinimumToGenerate;
    public Vector3 DirectionToGenerate;
    public Vector3 StartPointToGenerate;

    /// <summary>
    /// Cursor into PregenerateSets, shared by GenerateMultiplayer and Regenerate(ObtacleSet), so
    /// refills continue the sequence where the first pass stopped.
    /// </summary>
    public int CurrentPregeneragteObtacle;

	
	public void Awake()
    {
        PregenerateSets = new List<int>();
        // Appends every GameObject in the "ObtacleSet" Resources folder to the entries already in
        // Sets.
        Sets.AddRange(Resources.LoadAll("ObtacleSet", typeof(GameObject)));
    }

    /// <summary>
    /// Resets the offset to 0 and begins a random pass; _delay counts against the budget in every
    /// later fit check.
    /// </summary>
    public void StartGenerate(float _endDistance, Vector3 _direction, Vector3 _start, float _delay = 0)
    {
        StartPointToGenerate = _start;
        DirectionToGenerate = _direction;
        EndDistanceToGenerate = _endDistance;
        EndPoint = 0;
        DelayPoint = _delay;
        StartCoroutine("GenerateLoop");
    }

    public IEnumerator GenerateLoop()
    {
        UsingSets = new List<ObtacleSet>();
        // Yields one frame after each slot, so at most ObtacleCount sets are spawned across
        // several frames.
        for (int i = 0; i < ObtacleCount;i++)
        {
            GameObject _set = null;
            ObtacleSet _obtacle = null;
            int _setIndex = -1;
            while(true)
            {
                int _attempts = 0;
                do {
                    _attempts++;
                    _setIndex = Random.Range(0, Sets.Count);
                    if (_attempts > 10)
                    {
                        Debug.LogError("Can`t generate name");
                        break;
                    }
                } while (WaitingObtacles.Contains(_setIndex));
                _set = Instantiate(Sets[_setIndex]) as GameObject;
                _set.transform.parent = transform;
                _set.transform.eulerAngles = new Vector3(0, LocationBase.Instance.GetAngle(), 0);
                // Only the X and Z of the direction are used, so every set stays at the start
                // point's height.
                _set.transform.position = StartPointToGenerate + new Vector3(EndPoint * DirectionToGenerate.x, 0, EndPoint * DirectionToGenerate.z);
                _obtacle = _set.GetComponent<ObtacleSet>();
                // Advances past this set's own length plus the fixed gap. Example: with EndPoint
                // 30, a set length of 20 and a gap of 5, the next set starts at 55.
                EndPoint += _obtacle.EndPoint + DistanceBetweenObtacles;
                // Example: budget 100, delay 10, EndPoint 95 after adding the set, and 105 exceeds
                // 100. The set is destroyed, EndPoint rolls back to 70, and with MinimumToGenerate
                // 15 the check gives 95, so another random set is tried. With 25 it gives 105, and
                // the slot is given up.
                if ((EndPoint + DelayPoint) > EndDistanceToGenerate) {
                    Debug.Log("ВЫшло за предел");
                    Destroy(_set);
                    EndPoint -= (_obtacle.EndPoint + DistanceBetweenObtacles);
                    if ((EndPoint + DelayPoint + MinimumToGenerate) > EndDistanceToGenerate) {
                        Debug.Log("Догенерация не возможэна");
                        break;
                    }
                } else {
                    Debug.Log("Сгенерировано");
                    UsingSets.Add(_obtacle);
                    WaitingObtacles.Add(_setIndex);
                    if (WaitingObtacles.Count > 3)
                    {
                        // Drops the oldest index, so a set becomes eligible again after three
                        // other placements.
                        WaitingObtacles.RemoveAt(0);
                    }
                    break;
                }
            }
            yield return null;
        }
    }

    public void Restart()
    {
        // Null-checked because sets that have already left the path destroy themselves, and a
        // destroyed Unity object compares equal to null.
        foreach (var item in UsingSets)
        {
            if (item != null)
            {
                Destroy(item.gameObject);
            }
        }
        UsingSets = new List<ObtacleSet>();
    }

    public void Regenerate()
    {
        EndPoint = 0;
        Restart();
        StartCoroutine("GenerateLoop");
    }

    /// <summary>
    /// Called by a set that has left the path. It adds one replacement at the current end, from the
    /// index list if one is loaded and otherwise at random through Generate.
    /// </summary>
    public void Regenerate(ObtacleSet _leavingSet)
    {
        if (PregenerateSets.Count != 0)
        {
            var _set = Instantiate(Sets[PregenerateSets[CurrentPregeneragteObtacle]]) as GameObject;
            Debug.Log("Start regenerate: " + _set.name);
            _set.transform.parent = transform;
            _set.transform.eulerAngles = new Vector3(0, LocationBase.Instance.GetAngle(), 0);
            _set.transform.position = StartPointToGenerate + new Vector3(EndPoint * DirectionToGenerate.x, 0, EndPoint * DirectionToGenerate.z);
            var _obtacle = _set.GetComponent<ObtacleSet>();
            EndPoint += _obtacle.EndPoint + DistanceBetweenObtacles;
            Debug.Log("End point: " + EndPoint.ToString());
            if ((EndPoint + DelayPoint) > EndDistanceToGenerate)
            {
                Debug.Log("ВЫшло за предел");
                Destroy(_set);
                EndPoint -= (_obtacle.EndPoint + DistanceBetweenObtacles);
                if ((EndPoint + DelayPoint + MinimumToGenerate) > EndDistanceToGenerate)
                {
                    Debug.Log("Догенерация не возможэна");
                    return;
                }
            }
            else
            {
                Debug.Log("Сгенерировано");
                UsingSets.Add(_obtacle);
                // Advances only when the set fits. A set that does not fit is tried again at the
                // next refill.
                CurrentPregeneragteObtacle++;
                if (CurrentPregeneragteObtacle >= PregenerateSets.Count)
                {
                    CurrentPregeneragteObtacle = 0;
                }
            }
        }
        else
        {
            UsingSets.Remove(_leavingSet);
            StartCoroutine("Generate");
        }


    }

    /// <summary>
    /// Places one random set at the current end, or gives up when nothing more fits. It runs to
    /// completion before its only yield.
    /// </summary>
    public IEnumerator Generate()
    {
        GameObject _set = null;
        ObtacleSet _obtacle = null;
        int _setIndex = -1;
        while (true)
        {
            // As in GenerateLoop, ten tries avoid the recently used sets; the eleventh pick is kept.
            int _attempts = 0;
            do
            {
                _setIndex = Random.Range(0, Sets.Count);
            } while (WaitingObtacles.Contains(_setIndex) && ++_attempts <= 10);
            _set = Instantiate(Sets[_setIndex]) as GameObject;
            _set.transform.parent = transform;
            _set.transform.eulerAngles = new Vector3(0, LocationBase.Instance.GetAngle(), 0);
            _set.transform.position = StartPointToGenerate + new Vector3(EndPoint * DirectionToGenerate.x, 0, EndPoint * DirectionToGenerate.z);
            _obtacle = _set.GetComponent<ObtacleSet>();
            EndPoint += _obtacle.EndPoint + DistanceBetweenObtacles;
            if ((EndPoint + DelayPoint) > EndDistanceToGenerate)
            {
                Debug.Log("ВЫшло за предел");
                Destroy(_set);
                EndPoint -= (_obtacle.EndPoint + DistanceBetweenObtacles);
                if ((EndPoint + DelayPoint + MinimumToGenerate) > EndDistanceToGenerate)
                {
                    Debug.Log("Догенерация не возможэна");
                    break;
                }
            }
            else
            {
                Debug.Log("Сгенерировано");
                UsingSets.Add(_obtacle);
                WaitingObtacles.Add(_setIndex);
                if (WaitingObtacles.Count > 3)
                {
                    WaitingObtacles.RemoveAt(0);
                }
                break;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Replaces whatever is on the path with sets taken in the given index order. The budget is
    /// recomputed from LocationBase's terrain length, while the start point, direction and delay
    /// stay as the last StartGenerate left them.
    /// </summary>
    public void SetPregenerate(List<int> _list)
    {
        CurrentPregeneragteObtacle = 0;
        EndPoint = 0;
        EndDistanceToGenerate = LocationBase.Instance.NeedTerrainParts * LocationBase.Instance.TerrainDistance;
        PregenerateSets = _list;
        Restart();
        StartCoroutine("GenerateMultiplayer");
    }
    private IEnumerator GenerateMultiplayer()
    {
        GameObject _set = null;
        ObtacleSet _obtacle = null;
        for (int i = 0; i < ObtacleCount; i++)
        {

            // The indices in _list must be valid positions in Sets, and the list itself must not
            // be empty.
            _set = Instantiate(Sets[PregenerateSets[CurrentPregeneragteObtacle]]) as GameObject;
            Debug.Log("Start generate: " + _set.name);
            _set.transform.parent = transform;
            _set.transform.eulerAngles = new Vector3(0, LocationBase.Instance.GetAngle(), 0);
            _set.transform.position = StartPointToGenerate + new Vector3(EndPoint * DirectionToGenerate.x, 0, EndPoint * DirectionToGenerate.z);
            _obtacle = _set.GetComponent<ObtacleSet>();
            EndPoint += _obtacle.EndPoint + DistanceBetweenObtacles;
            Debug.Log("End point: " + EndPoint.ToString());
            if ((EndPoint + DelayPoint) > EndDistanceToGenerate)
            {
                Debug.Log("ВЫшло за предел");
                Destroy(_set);
                // When the set does not fit, the cursor stays put, so the same index is retried in
                // the next slot.
                EndPoint -= (_obtacle.EndPoint + DistanceBetweenObtacles);
                if ((EndPoint + DelayPoint + MinimumToGenerate) > EndDistanceToGenerate)
                {
                    Debug.Log("Догенерация не возможэна");
                    break;
                }
            }
            else
            {
                Debug.Log("Сгенерировано");
                UsingSets.Add(_obtacle);
                CurrentPregeneragteObtacle++;
                if (CurrentPregeneragteObtacle >= PregenerateSets.Count)
                {
                    CurrentPregeneragteObtacle = 0;
                }
            }
            yield return null;
        }
    }
}
