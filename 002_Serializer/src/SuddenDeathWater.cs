/*
 * Raises a liquid surface from a low rest height to a peak and lowers it again; rising is the
 * attack and sinking is the retreat. Awake reads the liquid kind and both heights from the scene's
 * Arena and loads the matching sprites for every kind except lava. It then instantiates the lava
 * or the water prefab at the low point under this object. FixedUpdate moves the surface by state
 * unless isStatic is set. A coroutine tied to OnEnable and OnDisable cycles three animation
 * frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public partial class SuddenDeathWater : MonoBehaviour, ISuddenDeath
{
    protected Vector3 _downStep, _upStep, _fastRetractStep, _highestPosition, _lowestPosition;
    public enum WaterType { Water, Acid, PumpkinJuice, Lava }
    public WaterType waterType = WaterType.Water;
    public bool isStatic = false;

    protected SuddenDeathState state;

    protected Transform _water, _waterBack1;
    protected SpriteRenderer _waterFrontLeftRenderer, _waterFrontRightRenderer, _waterBackLeftRenderer, _waterBackRightRenderer;
    protected Sprite _frontBottomSprite, _frontSprite1, _frontSprite2, _frontSprite3;

    protected Sprite _backSprite1, _backSprite2, _backSprite3;
    protected int _currentFrame = 1;

    protected float _descentSpeed   = -2f;
    protected float _ascentSpeed    = 7f;
    private float _fastRetractSpeed = -25f;

    protected virtual void Awake()
    {
        string textureName = "water";

        Arena arena = FindObjectOfType<Arena>();
        // The inspector value of waterType is overwritten here, so the scene needs an Arena and
        // its setting wins.
        waterType = arena.suddenDeathWaterType;

        switch (waterType)
        {
            case WaterType.Water:
                textureName = "water";
                break;
            case WaterType.Acid:
                textureName = "acid";
                break;
            case WaterType.PumpkinJuice:
                textureName = "pumpkinjuice";
                break;
            case WaterType.Lava:
                textureName = "lava";
                break;
        }

        // Lava uses its own prefab without the animated renderers, so no sprites are loaded and
        // SwitchFrames exits at once.
        if (waterType != WaterType.Lava)
        {
            _frontBottomSprite  = SingletonBase<AssetManager>.Instance.GetSprite(textureName + "_front_bottom");
            _frontSprite1       = SingletonBase<AssetManager>.Instance.GetSprite(textureName + "1_front_top");
            _frontSprite2       = SingletonBase<AssetManager>.Instance.GetSprite(textureName + "2_front_top");
            _frontSprite3       = SingletonBase<AssetManager>.Instance.GetSprite(textureName + "3_front_top");
            _backSprite2        = SingletonBase<AssetManager>.Instance.GetSprite(textureName + "_back2");
            _backSprite1        = SingletonBase<AssetManager>.Instance.GetSprite(textureName + "_back1");
            _backSprite3        = SingletonBase<AssetManager>.Instance.GetSprite(textureName + "_back3");
        }

        _downStep               = new Vector3(0.0f, _descentSpeed, 0.0f);
        _upStep                 = new Vector3(0.0f, _ascentSpeed, 0.0f);
        _fastRetractStep        = new Vector3(0.0f, _fastRetractSpeed, 0.0f);

        state                   = SuddenDeathState.Inactive;

        // Both heights offset the surface by half the bottom sprite's height below the level's
        // lower edge, then add the arena height. For example, with level height 307, a 20-unit
        // sprite and maxWaterHeight 100: -153.5 - 10 + 100 = -63.5. Lava passes -80, so it adds 40
        // instead.
        var waterHeight = waterType == WaterType.Lava ? -80.0f : _frontBottomSprite.bounds.size.y;
        _highestPosition        = new Vector3(0.0f, -GlobalConstants.LevelHeightInPixels / 2 - waterHeight / 2 + arena.maxWaterHeight, 0.0f);
        _lowestPosition         = new Vector3(0.0f, -GlobalConstants.LevelHeightInPixels / 2 - waterHeight / 2 + arena.minWaterHeight, 0.0f);

        if(waterType == WaterType.Lava)
        {
            GameObject lavaGO       = (GameObject)Instantiate(Resources.Load("Sudden Death Prefabs/Lava"), _lowestPosition, Quaternion.identity);
            _water                  = lavaGO.transform;
            _water.transform.parent = gameObject.transform;
        }
        else
        {
            GameObject waterGO      = (GameObject)Instantiate(Resources.Load("Sudden Death Prefabs/Water"), _lowestPosition, Quaternion.identity);
            _water                  = waterGO.transform;
            _water.transform.parent = gameObject.transform;

            // SwitchFrames writes to all four renderers on every frame, so these children must
            // exist in the water prefab.
            _waterFrontLeftRenderer  = _water.Find("frontLeft").gameObject.GetComponent<SpriteRenderer>();
            _waterBackLeftRenderer   = _water.Find("backLeft").gameObject.GetComponent<SpriteRenderer>();
            _waterFrontRightRenderer = _water.Find("frontRight").gameObject.GetComponent<SpriteRenderer>();
            _waterBackRightRenderer  = _water.Find("backRight").gameObject.GetComponent<SpriteRenderer>();
            SpriteRenderer waterFrontBottomRenderer = _water.Find("frontBottom").gameObject.GetComponent<SpriteRenderer>();
            waterFrontBottomRenderer.sprite = _frontBottomSprite;
        }
    }

    protected virtual void OnEnable()
    {
        // The coroutine is started by name because StopCoroutine with a string only stops
        // coroutines started that way. Unity runs Awake before OnEnable, so the renderers are
        // found before the loop first runs.
        StartCoroutine("SwitchFrames");
    }

    protected virtual void OnDisable()
    {
        StopCoroutine("SwitchFrames");
    }

    protected virtual void FixedUpdate()
    {      
        // Static liquid never moves here and stays where Awake or Reset put it.
        if(!isStatic)
        {
            switch (state)
            {
                case SuddenDeathState.Inactive:
                    break;
                // Descending is the slow retreat at 2 units per second; reaching the low point
                // makes the liquid Inactive.
                case SuddenDeathState.Descending:
                    _water.position += _downStep * Time.fixedDeltaTime;

                    if (_water.position.y <= _lowestPosition.y)
                    {
                        _water.position = _lowestPosition;
                        state = SuddenDeathState.Inactive;
                    }
                    break;
                // The liquid rises at 7 units per second, then holds as Stationary at the peak
                // until retracted.
                case SuddenDeathState.Ascending:
                    _water.position += _upStep * Time.fixedDeltaTime;

                    if (_water.position.y >= _highestPosition.y)
                    {
                        _water.position = _highestPosition;
                        state = SuddenDeathState.Stationary;
                    }
                    break;
                case SuddenDeathState.FastRetracting:
                    // _fastRetractSpeed is already negative, so this step also moves down, at 25
                    // units per second.
                    _water.position += _fastRetractStep * Time.fixedDeltaTime;

                    if (_water.position.y <= _lowestPosition.y)
                    {
                        _water.position = _lowestPosition;
                        state = SuddenDeathState.Inactive;
                    }
                    break;
                case SuddenDeathState.Stationary:
                    break;
            }
        }
    }

    private IEnumerator SwitchFrames()
    {
        if (waterType == WaterType.Lava) yield break;

        while (true)
        {
            // _currentFrame survives a disable, so the animation resumes from the frame it
            // reached. Left and right halves always show the same frame.
            switch (_currentFrame)
            {
                case 1:
                    _waterFrontLeftRenderer.sprite = _frontSprite1;
                    _waterBackLeftRenderer.sprite = _backSprite1;

                    _waterFrontRightRenderer.sprite = _frontSprite1;
                    _waterBackRightRenderer.sprite = _backSprite1;
                    break;
                case 2:
                    _waterFrontLeftRenderer.sprite = _frontSprite2;
                    _waterBackLeftRenderer.sprite = _backSprite2;

                    _waterFrontRightRenderer.sprite = _frontSprite2;
                    _waterBackRightRenderer.sprite = _backSprite2;
                    break;
                case 3:
                    _waterFrontLeftRenderer.sprite = _frontSprite3;
                    _waterBackLeftRenderer.sprite = _backSprite3;

                    _waterFrontRightRenderer.sprite = _frontSprite3;
                    _waterBackRightRenderer.sprite = _backSprite3;
                    break;
            }

            _currentFrame++;
            if (_currentFrame > 3)
            {
                _currentFrame = 1;
            }

            // Each frame is held for 0.13 seconds, so a full 1-2-3 cycle takes 0.39 seconds.
            yield return new WaitForSeconds(0.13f);
        }
    }


    public void Retract(bool fastRetract)
    {
        Debug.Log("Water Retract");

        // Retract is ignored while Inactive, which is also the state after the liquid returns to
        // its low point.
        if (state != SuddenDeathState.Inactive)
        {
            if (fastRetract) state = SuddenDeathState.FastRetracting;
            else state = SuddenDeathState.Descending;
        }
    }

    public void Invoke()
    {
        Debug.Log("Water Invoke");

        // Exact equality matches only after clamping at the peak. Below the peak the liquid starts
        // rising; above it the state is left unchanged.
        if (_water.position.Equals(_highestPosition))
        {
            state = SuddenDeathState.Stationary;
        }
        else if (_water.position.y < _highestPosition.y)
        {
            state = SuddenDeathState.Ascending;
        }
    }

    public void Stop()
    {
        state = SuddenDeathState.Stationary;
    }

    public void Reset()
    {
        _water.position = _lowestPosition;
        state = SuddenDeathState.Inactive;
    }

    public List<Vector3> GetFreeSpawnPositions(List<Vector3> positions)
    {
        List<Vector3> freePositions = new List<Vector3>();
        const int PLATFORM_SENSOR_LAYER = 1 << 4;

        foreach (Vector3 position in positions)
        {
            // A zero radius makes this a point test: a position is dropped if it lies inside any
            // collider on layer 4.
            if (Physics2D.OverlapCircleAll(position, 0.0f, PLATFORM_SENSOR_LAYER).Length == 0) freePositions.Add(position);
        }
        return freePositions;
    }

    public SuddenDeathType GetSuddenDeathType()
    {
        // isStatic alone decides which of the two kinds is reported.
        if (isStatic) return SuddenDeathType.StaticWater;
        else return SuddenDeathType.Water;
    }

}
