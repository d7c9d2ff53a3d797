/*
 * Moves a spike object vertically between a parked point 50 units above the top of the view and
 * the bottom centre of the view. Awake creates the object once from a prefab and parents it here.
 * FixedUpdate advances it each physics step according to a state that the other methods set.
 * Invoke starts the descent, Retract sends it up slowly or fast, Stop freezes it, and Reset snaps
 * it home. The object is hidden while parked at the top.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;
using System;

public partial class SuddenDeathSpikes : MonoBehaviour, ISuddenDeath
{
    protected Vector3 _downStep, _upStep, _fastRetractStep, _highestPosition, _lowestPosition;
    private SuddenDeathState _state;

    private Transform _spikes;
    private GameObject _spikesGO;
    /// <summary>
    /// Speeds are world units per second, scaled by the fixed time step each step; for example, 10
    /// × 0.02 moves 0.2 units per step while descending.
    /// </summary>
    private float _descentSpeed     = -10f;
    private float _ascentSpeed      = 2f;
    private float _fastRetractSpeed = 25f;

    private void Awake()
    {
        _downStep               = new Vector3(0.0f, _descentSpeed, 0.0f);
        _upStep                 = new Vector3(0.0f, _ascentSpeed, 0.0f);
        _fastRetractStep        = new Vector3(0.0f, _fastRetractSpeed, 0.0f);

        _state                  = SuddenDeathState.Inactive;

        _highestPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1.0f, Camera.main.nearClipPlane)) + new Vector3(0.0f, 50.0f, 0.0f);
        _lowestPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.0f, Camera.main.nearClipPlane));

   
        _spikesGO = (GameObject)Instantiate(Resources.Load("Sudden Death Prefabs/Spikes"), _highestPosition, Quaternion.identity);

        _spikes = _spikesGO.transform;
        _spikes.transform.parent = gameObject.transform;
        _spikesGO.SetActive(false);
    }

    private void FixedUpdate()
    {
        switch (_state)
        {
            case SuddenDeathState.Inactive:
                break;
            case SuddenDeathState.Descending:
                _spikes.position += _downStep * Time.fixedDeltaTime;

                // A step can overshoot, so the position is clamped to the end point before the
                // state changes.
                if (_spikes.position.y <= _lowestPosition.y)
                {
                    _spikes.position = _lowestPosition;
                    _state = SuddenDeathState.Stationary;
                }
                break;
            case SuddenDeathState.Ascending:
                _spikes.position += _upStep * Time.fixedDeltaTime;

                if (_spikes.position.y >= _highestPosition.y)
                {
                    _spikes.position = _highestPosition;
                    _state = SuddenDeathState.Inactive;
                    _spikesGO.SetActive(false);
                }
                break;
            case SuddenDeathState.FastRetracting:
                _spikes.position += _fastRetractStep * Time.fixedDeltaTime;

                if (_spikes.position.y >= _highestPosition.y)
                {
                    _spikes.position = _highestPosition;
                    _state = SuddenDeathState.Inactive;
                    _spikesGO.SetActive(false);
                }
                break;
            case SuddenDeathState.Stationary:
                break;
        }
    }

    public void Retract(bool fastRetract)
    {
        // Retracting while Inactive is ignored, so the object stays parked and hidden.
        if (_state != SuddenDeathState.Inactive)
        {
            if (fastRetract) _state = SuddenDeathState.FastRetracting;
            else _state = SuddenDeathState.Ascending;
        }
    }

    public void Invoke()
    {
        // This uses exact equality, so it matches only after clamping at the bottom. Any higher
        // position starts a descent, and a lower one keeps the current state. The object is made
        // visible in every case.
        if (Vector3.Equals(_spikes.position, _lowestPosition))
        {
            _state = SuddenDeathState.Stationary;
        }
        else if (_spikes.position.y > _lowestPosition.y)
        {
            _state = SuddenDeathState.Descending;
        }
        _spikesGO.SetActive(true);
    }

    public void Stop()
    {
        _state = SuddenDeathState.Stationary;
    }

    public void Reset()
    {
        _spikes.position = _highestPosition;
        _state = SuddenDeathState.Inactive;
        _spikesGO.SetActive(false);
    }

    public List<Vector3> GetFreeSpawnPositions(List<Vector3> positions)
    {
        List<Vector3> freePositions = new List<Vector3>();
        const int TYRE_LAYER = 1 << 8;

        foreach (Vector3 position in positions)
        {
            // A position is kept only if no collider on layer 8 lies within 50 units of it. The
            // input list is not changed.
            if (Physics2D.OverlapCircleAll(position, 50.0f, TYRE_LAYER).Length == 0) freePositions.Add(position);
        }
        return freePositions;
    }

    public SuddenDeathType GetSuddenDeathType()
    {
        return SuddenDeathType.Spikes;
    }
}
