/*
 * Builds a tournament bracket from scene objects: line segments for the paths, and sprite icons
 * for the players and a trophy. All of these are children of this object on the Tournament layer.
 * InitBracket lays the round-1 matches in two rows, the first half at the bottom and the rest at
 * the top. CreateMatchNodes then joins pairs of midpoints round by round toward y = 0, and the
 * final's two stubs end on either side of the trophy. CreateMatchUp groups each match's two path
 * lines under one object holding a BracketPath. PlayerIconEntry is a serializable pair of a sprite
 * and a skin ID, exposed through getters.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct PlayerIconEntry
{
    [SerializeField]
    private Sprite _playerIcon;

    [SerializeField]
    private string _skinID;

    public Sprite PlayerIcon
    {
        get
        {
            return _playerIcon;
        }
    }

    public string SkinID
    {
        get
        {
            return _skinID;
        }
    }
}

public class TournamentBracket : MonoBehaviour
{
    /// <summary>
    /// Effect objects set through SetPlayerEffects. CreatePlayerIcon clones them for each human
    /// player and then stores the clone here, so after a build these fields hold the most recently
    /// created instances.
    /// </summary>
    private GameObject particleEffect1;
    private GameObject particleEffect2;

    /// <summary>
    /// SetPlayerEffects must be called first when any match has a human player, because
    /// CreatePlayerIcon instantiates those fields. The camera is moved in x by each call, so
    /// calling this twice shifts it twice.
    /// </summary>
    public void InitBracket(TournamentMatch[] matches, Material defaultMaterial, Sprite activeMatchIcon, Sprite inactiveMatchIcon, Camera tournamentCamera, Sprite trophyGraphic)
    {
        var round1 = new List<TournamentMatch>();
        var midPoints = new List<Vector3>();

        // Layout sizes in world units: 400 is the width shared by one row's matches, 25 the gap
        // between a match's two players, and 20 the height of each bracket step. The rows sit at y
        // = -110 and y = 110.
        float verticalLength = 400;
        float spacer = 25;
        float horizontalOffset = spacer / 2;
        float matchUpHeight = 20;

        var bottomStartVector = -110;
        var topStartVector = 110;

        var tournamentController = this.GetComponentInParent<TournamentController>();

        for (int i = 0; i < matches.Length; i++)
        {
            if (matches[i].Round == 1)
            {
                round1.Add(matches[i]);
            }
        }

        // Spacing between neighbouring matches in a row. With 8 round-1 matches (4 per row) it is
        // 400 / 4 = 100, and the camera then moves right by 200 - 50 = 150, the centre of the
        // row's x range from 0 to 300.
        float horizontalLength = verticalLength / ((float)round1.Count / 2);

        // Offset Camera
        tournamentCamera.transform.position += new Vector3(verticalLength / 2 - horizontalLength / 2, 0, 0);

        for (int i = 0; i < round1.Count; i++)
        {
            int homePlayerID = round1[i].HomePlayer;
            int awayPlayerID = round1[i].AwayPlayer;

            Vector3 pointLeft;
            Vector3 pointRight;
            Vector3 pointLeftUp;
            Vector3 pointRightUp;
            Vector3 middle;
            float iconYOffset = 0;

            // Bottom Part of the bracket
            if (i < round1.Count / 2f)
            {
                // Bottom row: match i is centred at x = i times the spacing, with its players 12.5
                // to either side and its step points 20 higher, toward the centre. Example with
                // spacing 100: match 1 has players at x 87.5 and 112.5 and its midpoint at (100,
                // -90).
                pointLeft = new Vector3(i * horizontalLength - horizontalOffset, bottomStartVector, 0);
                pointRight = new Vector3(i * horizontalLength + horizontalOffset, bottomStartVector, 0);
                pointLeftUp = pointLeft + new Vector3(0, matchUpHeight, 0);
                pointRightUp = pointRight + new Vector3(0, matchUpHeight, 0);

                // Icons hang below the bottom row, less far at tablet resolution. The home icon
                // goes on the left and is flipped.
                iconYOffset = SingletonBase<GameManager>.Instance.IsTabletResolution() ? 5 : 10 ;

                CreatePlayerIcon(tournamentController.GetTournamentPlayer(homePlayerID), pointLeft - new Vector3(0, iconYOffset, 0), true, tournamentCamera);
                CreatePlayerIcon(tournamentController.GetTournamentPlayer(awayPlayerID), pointRight - new Vector3(0, iconYOffset, 0), false, tournamentCamera);
            }
            else
            {
                // Top-row matches restart from x = 0, so match count/2 sits above match 0. Their
                // step points go down, again toward the centre, and their icons sit above the row.
                var trinaryIndex = i - round1.Count / 2;
                pointLeft = new Vector3(trinaryIndex * horizontalLength - horizontalOffset, topStartVector, 0);
                pointRight = new Vector3(trinaryIndex * horizontalLength + horizontalOffset, topStartVector, 0);
                pointLeftUp = pointLeft + new Vector3(0, -matchUpHeight, 0);
                pointRightUp = pointRight + new Vector3(0, -matchUpHeight, 0);

                iconYOffset = SingletonBase<GameManager>.Instance.IsTabletResolution() ? 15 : 25;

                CreatePlayerIcon(tournamentController.GetTournamentPlayer(homePlayerID), pointLeft + new Vector3(0, iconYOffset, 0), true, tournamentCamera);
                CreatePlayerIcon(tournamentController.GetTournamentPlayer(awayPlayerID), pointRight + new Vector3(0, iconYOffset, 0), false, tournamentCamera);
            }
            
            // The midpoint of the two step points is where the match's lines meet. midPoints keeps
            // these in match order, bottom row first, as input for round 2.
            middle = (pointLeftUp + pointRightUp) / 2;
            midPoints.Add(middle);

            // Each branch runs from the player's point along the step and then across to the
            // middle.
            GameObject leftBranch = CreateBracketPath(new Vector3[] { pointLeft, pointLeftUp, middle }, defaultMaterial);
            GameObject rightBranch = CreateBracketPath(new Vector3[] { pointRight, pointRightUp, middle }, defaultMaterial);

            CreateMatchUp(round1[i], leftBranch, rightBranch, activeMatchIcon, inactiveMatchIcon);
        }

        // Rounds from 2 on are built from the collected midpoints, starting at round 2.
        CreateMatchNodes(matches, 2, midPoints.ToArray(), matchUpHeight, defaultMaterial, activeMatchIcon, inactiveMatchIcon);

        // Puts the trophy at the camera's shifted x, halfway between the rows at y = 0.
        CreateTrophyIcon(new Vector3(tournamentCamera.transform.position.x, (topStartVector + bottomStartVector) / 2f, 0), trophyGraphic, tournamentCamera.transform);
    }

    /// <summary>
    /// Draws one round and then recurses into the next. This round's matches are taken in array
    /// order and paired with consecutive midpoints, so that order must follow the midpoint order,
    /// and the round needs one match per pair. Recursion ends when a round has no matches, or after
    /// the final.
    /// </summary>
    private void CreateMatchNodes(TournamentMatch[] matches, int round, Vector3[] midPoints, float matchUpHeight, Material defaultColor, Sprite activeMatchIcon, Sprite inactiveMatchIcon)
    {
        var roundMatch = new List<TournamentMatch>();

        for (int i = 0; i < matches.Length; i++)
        {
            if (matches[i].Round == round)
            {
                roundMatch.Add(matches[i]);
            }
        }

        // A round with no matches draws nothing and stops the recursion.
        if(roundMatch.Count > 0)
        {
            int roundMatchIndex = 0;
            var nextMidPoints = new List<Vector3>();
            // More than two midpoints means an inner round, where midpoints i and i+1 are joined.
            // Example with 8 round-1 matches: round 2 joins 4 pairs at y = -70 and 70, round 3
            // joins 2 pairs at y = -50 and 50, and 2 midpoints are left for the final.
            if (midPoints.Length > 2)
            {
                for (var i = 0; i < midPoints.Length; i += 2)
                {
                    var pointLeft = midPoints[i];
                    var pointRight = midPoints[i + 1];
                    Vector3 pointLeftUp;
                    Vector3 pointRightUp;

                    // Pairs from the first half of the list come from the bottom row and step up;
                    // the rest step down, each toward y = 0.
                    if (i < midPoints.Length / 2)
                    {
                        pointLeftUp = pointLeft + new Vector3(0, matchUpHeight, 0);
                        pointRightUp = pointRight + new Vector3(0, matchUpHeight, 0);
                    }
                    else
                    {
                        pointLeftUp = pointLeft + new Vector3(0, -matchUpHeight, 0);
                        pointRightUp = pointRight + new Vector3(0, -matchUpHeight, 0);
                    }

                    var middle = (pointLeftUp + pointRightUp) / 2;
                    nextMidPoints.Add(middle);

                    GameObject leftBranch = CreateBracketPath(new Vector3[] { pointLeft, pointLeftUp, middle }, defaultColor);
                    GameObject rightBranch = CreateBracketPath(new Vector3[] { pointRight, pointRightUp, middle }, defaultColor);

                    CreateMatchUp(roundMatch[roundMatchIndex], leftBranch, rightBranch, activeMatchIcon, inactiveMatchIcon);

                    roundMatchIndex++;
                }

                CreateMatchNodes(matches, round + 1, nextMidPoints.ToArray(), matchUpHeight, defaultColor, activeMatchIcon, inactiveMatchIcon);
            }
            else
            {
                // With two midpoints left, the final is drawn as two short stubs: 25 up from the
                // bottom midpoint and 25 down from the top one. It uses this round's first match,
                // and no further round is built.
                GameObject leftBranch = CreateBracketPath(new Vector3[] { midPoints[0], midPoints[0] + new Vector3(0, 25, 0)}, defaultColor);
                GameObject rightBranch = CreateBracketPath(new Vector3[] { midPoints[1], midPoints[1] + new Vector3(0, -25, 0) }, defaultColor);

                CreateMatchUp(roundMatch[roundMatchIndex], leftBranch, rightBranch, activeMatchIcon, inactiveMatchIcon);
            }
        }
    }

    /// <summary>
    /// Groups the two branch lines under a new child named from the match ID. It attaches a
    /// BracketPath that holds the match, both LineRenderers and the active and inactive sprites.
    /// </summary>
    private void CreateMatchUp(TournamentMatch match, GameObject leftBranch, GameObject rightBranch, Sprite activeMatchIcon, Sprite inactiveMatchIcon)
    {
        var gameObject = new GameObject("MatchUp-" + match.MatchID.ToString());
        gameObject.transform.parent = this.transform;
        leftBranch.transform.parent = gameObject.transform;
        rightBranch.transform.parent = gameObject.transform;

        var bracketPath = gameObject.AddComponent<BracketPath>();
        bracketPath.Match = match;
        bracketPath.MatchID = match.MatchID;
        bracketPath.LeftPath = leftBranch.GetComponent<LineRenderer>();
        bracketPath.RightPath = rightBranch.GetComponent<LineRenderer>();
        bracketPath.ActiveIcon = activeMatchIcon;
        bracketPath.InactiveIcon = inactiveMatchIcon;
    }

    /// <summary>
    /// Creates one line object under this transform: a 7-unit-wide path through the given vertices,
    /// without shadows, drawn on the UIEffects sorting layer. CreateMatchUp later reparents it.
    /// </summary>
    private GameObject CreateBracketPath(Vector3[] pathVertices, Material defaultColor)
    {
        var bracket = new GameObject("BracketPath");
        bracket.transform.parent = this.transform;
        bracket.layer = LayerMask.NameToLayer("Tournament");

        var lineRenderer = bracket.AddComponent<LineRenderer>();
        lineRenderer.positionCount = pathVertices.Length;
        lineRenderer.SetPositions(pathVertices);
        lineRenderer.widthMultiplier = 1f;
        lineRenderer.endWidth = 7;
        lineRenderer.startWidth = 7;
        lineRenderer.receiveShadows = false;
        lineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        lineRenderer.material = defaultColor;
        lineRenderer.sortingLayerName = "UIEffects";

        return bracket;
    }

    /// <summary>
    /// Builds a billboarded player icon from three sprites, so the border draws on top: the
    /// background on the icon itself (order 2), the player icon on a "helmet" child (order 5), and
    /// the border on a "border" child (order 6). flipX mirrors the sprites for the home side.
    /// </summary>
    private void CreatePlayerIcon(TournamentPlayer player, Vector3 position, bool flipX, Camera renderingCamera)
    {
        var icon = new GameObject("player icon");
        var tournamentPlayerIcon = icon.AddComponent<TournamentPlayerIcon>();
        tournamentPlayerIcon.TournamentPlayerID = player.TournamentPlayerID;
        tournamentPlayerIcon.PlayerName = player.PlayerName;
        icon.transform.parent = this.transform;
        icon.transform.localPosition = position;
        icon.layer = LayerMask.NameToLayer("Tournament");

        var billboard = icon.AddComponent<Billboard>();
        billboard.CameraTransform = renderingCamera.transform;

        var border = new GameObject("border");
        border.layer = LayerMask.NameToLayer("Tournament");
        var borderRenderer = border.AddComponent<SpriteRenderer>();
        borderRenderer.sprite = player.Border;
        borderRenderer.sortingLayerName = "UIEffects";
        borderRenderer.sortingOrder = 6;
        borderRenderer.flipX = flipX;
        border.transform.SetParent(icon.transform);
        border.transform.localPosition = Vector3.zero;

        // The border variable is reused for the helmet child, so every later use of border refers
        // to the helmet object.
        border = new GameObject("helmet");
        border.layer = LayerMask.NameToLayer("Tournament");
        borderRenderer = border.AddComponent<SpriteRenderer>();
        borderRenderer.sprite = player.PlayerIcon;
        borderRenderer.sortingLayerName = "UIEffects";
        borderRenderer.sortingOrder = 5;
        borderRenderer.flipX = flipX;
        border.transform.SetParent(icon.transform);
        border.transform.localPosition = Vector3.zero;

        var iconRenderer = icon.AddComponent<SpriteRenderer>();
        iconRenderer.sprite = player.BackgroundIcon;
        iconRenderer.sortingLayerName = "UIEffects";
        iconRenderer.sortingOrder = 2;
        // Human players get a blue background tint, and every other player type a red-orange one.
        iconRenderer.color = player.PlayerType == TournamentPlayerType.Human ? new Color(34f/255f, 172f/255f, 1, 1f) : new Color(1, 73f / 255f, 45f / 255f , 1);

        // Outside tablet resolution the icon is stretched 1.3 times vertically.
        if (!SingletonBase<GameManager>.Instance.IsTabletResolution())
        {
            icon.transform.localScale = new Vector3(1, 1.3f, 1);
        }

        // For a human player both effects are cloned under the helmet child. Each clone then
        // replaces the stored effect, so the next human's effects are cloned from this clone.
        if (player.PlayerType == TournamentPlayerType.Human)
        {
            var effect = Instantiate(particleEffect1);
            effect.transform.SetParent(border.transform);
            effect.transform.localPosition = Vector3.zero;
            effect.layer = LayerMask.NameToLayer("Tournament");
            particleEffect1 = effect;

            effect = Instantiate(particleEffect2);
            effect.transform.SetParent(border.transform);
            effect.transform.localPosition = Vector3.zero;
            effect.layer = LayerMask.NameToLayer("Tournament");
            particleEffect2 = effect;
        }
    }

    /// <summary>
    /// Places the trophy by world position rather than localPosition and turns it to the camera
    /// with Billboard. Its sorting order 4 puts it above the icon backgrounds and below the helmet
    /// and border sprites.
    /// </summary>
    private void CreateTrophyIcon(Vector3 position, Sprite trophyGraphic, Transform renderingCamera)
    {
        var trophy = new GameObject("Trophy");
        trophy.transform.parent = this.transform;
        trophy.transform.position = position;
        trophy.layer = LayerMask.NameToLayer("Tournament");
        if (!SingletonBase<GameManager>.Instance.IsTabletResolution())
        {
            trophy.transform.localScale = new Vector3(1, 1.3f, 1);
        }
        var billboard = trophy.AddComponent<Billboard>();
        billboard.CameraTransform = renderingCamera;

        SpriteRenderer iconRenderer = trophy.AddComponent<SpriteRenderer>();
        iconRenderer.sprite = trophyGraphic;
        iconRenderer.sortingLayerName = "UIEffects";
        iconRenderer.sortingOrder = 4;
    }

    /// <summary>
    /// Stores the effect objects that CreatePlayerIcon clones; call this before InitBracket.
    /// </summary>
    public void SetPlayerEffects(GameObject particleEffect1, GameObject particleEffect2)
    {
        this.particleEffect1 = particleEffect1;
        this.particleEffect2 = particleEffect2;
    }

    /// <summary>
    /// After a build with human players, this returns the last clone made rather than the object
    /// passed to SetPlayerEffects; GetEffect2 behaves the same way.
    /// </summary>
    public GameObject GetEffect1()
    {
        return particleEffect1;
    }

    public GameObject GetEffect2()
    {
        return particleEffect2;
    }
}
