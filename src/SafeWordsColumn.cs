using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One sliding column of letter tiles. The tiles are children of the column, laid out one
/// spacing apart; sliding moves the column object itself up and down, so the tile that sits at
/// the column's resting height is the one on the centre row (where the manager's check ray runs).
/// The column receives the mouse (it needs its own collider, not tagged "Tile"): press, drag
/// vertically, release to settle on the nearest tile and check the centre word.
/// </summary>
public class SafeWordsColumn : MonoBehaviour
{
    const float DoubleTapTime = 0.4f;
    const float TapSlop = 0.1f;

    public List<SafeWordsTile> tiles = new List<SafeWordsTile>();
    public bool moving;
    public bool checkWord;
    public GameObject tilePrefab;
    public float spacing = 1.1f;
    public TypeShiftPuzzleManager manager;
    /// <summary>The tutorial's arrows: 0 = up (slide the column up), 1 = down.</summary>
    public GameObject upTriangle, downTriangle;

    int colNumber;
    List<char> letters = new List<char>();
    bool restKnown;
    float restY;
    float[] arrowRestY = new float[2];
    bool[] arrowShown = new bool[2];
    bool[] arrowLooped = new bool[2];
    float pressPointerY, pressOffset;
    bool pressed, dragged;
    float lastTapTime = -10f;

    public void init(int x)
    {
        rememberRest();
        colNumber = x;
        LeanTween.cancel(gameObject);
        moving = false;
        checkWord = false;
        pressed = false;
        for (int i = 0; i < 2; i++)
        {
            arrowShown[i] = false;
            arrowLooped[i] = false;
        }
        fadeTriangles();
    }

    public void clearColumn()
    {
        foreach (SafeWordsTile t in tiles)
        {
            // Hidden at once so this frame's raycasts no longer see it; removed at the frame's end.
            t.gameObject.SetActive(false);
            Destroy(t.gameObject);
        }
        tiles.Clear();
        letters.Clear();
    }

    public void addTile(char letter, int usefulness)
    {
        GameObject g = Instantiate(tilePrefab, transform);
        SafeWordsTile t = g.GetComponent<SafeWordsTile>();
        t.colNumber = colNumber;
        t.myIndex = tiles.Count;
        t.usefulness = usefulness;
        t.startingUsefulness = usefulness;
        t.init(manager, this);
        t.setLetter(letter);
        tiles.Add(t);
        letters.Add(letter);
    }

    /// <summary>Tile i at (i - mid) spacings from the centre row, mid = count / 2 on it.</summary>
    public void justDistribute()
    {
        distribute(1f);
    }

    /// <summary>Tile i at (mid - i) spacings from the centre row, mid = count / 2 on it.</summary>
    public void justDistributeReversed()
    {
        distribute(-1f);
    }

    void distribute(float sign)
    {
        rememberRest();
        LeanTween.cancel(gameObject);
        int mid = tiles.Count / 2;
        for (int i = 0; i < tiles.Count; i++)
        {
            tiles[i].transform.localPosition = new Vector3(0f, sign * (i - mid) * spacing, 0f);
        }
        setOffset(0f);
    }

    public bool setToLetter(char letter, bool instant = false)
    {
        int index = letters.IndexOf(letter);
        if (index < 0 || letters[centreTile()] == letter)
        {
            return false;
        }
        if (instant)
        {
            setOffset(-tileY(index));
        }
        else
        {
            manager.unhilightCenter();
            settle(index, false);
        }
        return true;
    }

    public void setAllSolved()
    {
        foreach (SafeWordsTile t in tiles)
        {
            t.solve(0, 0f, true);
        }
    }

    public void solveAnimation()
    {
        foreach (SafeWordsTile t in tiles)
        {
            t.jump();
        }
    }

    /// <summary>The rock tiles beside a solved tile stop being rocks.</summary>
    public void breakRocks(int index)
    {
        for (int i = index - 1; i <= index + 1; i += 2)
        {
            if (i >= 0 && i < tiles.Count && tiles[i].isRock)
            {
                tiles[i].setRock(false);
            }
        }
    }

    public void updateColors()
    {
        foreach (SafeWordsTile t in tiles)
        {
            t.updateColors();
        }
    }

    /// <summary>Shows or hides one tutorial arrow (0 = up, 1 = down); a looped arrow bobs.</summary>
    public void animateTriangle(int which, bool show, bool loop = false)
    {
        rememberRest();
        arrowShown[which] = show;
        arrowLooped[which] = show && loop;
        GameObject arrow = triangle(which);
        if (arrow != null)
        {
            arrow.transform.localPosition = arrow.transform.localPosition.MoveYTo(arrowRestY[which]);
        }
        fadeTriangles();
    }

    /// <summary>Arrows are hidden while a tile of the column is highlighted.</summary>
    public void fadeTriangles()
    {
        bool lit = tiles.Exists(t => t != null && t.hilighted);
        for (int i = 0; i < 2; i++)
        {
            if (triangle(i) != null)
            {
                triangle(i).SetActive(arrowShown[i] && !lit);
            }
        }
    }

    void Update()
    {
        for (int i = 0; i < 2; i++)
        {
            GameObject arrow = triangle(i);
            if (arrowLooped[i] && arrow != null && arrow.activeSelf)
            {
                float bob = 0.15f * Mathf.Sin(Time.time * 2f * Mathf.PI);
                arrow.transform.localPosition = arrow.transform.localPosition.MoveYTo(arrowRestY[i] + bob);
            }
        }
    }

    void OnMouseDown()
    {
        if (tiles.Count == 0)
        {
            return;
        }
        LeanTween.cancel(gameObject);
        manager.unhilightCenter();
        pressed = true;
        dragged = false;
        moving = true;
        checkWord = false;
        pressPointerY = Input.mousePosition.y;
        pressOffset = offset();
    }

    void OnMouseDrag()
    {
        if (!pressed)
        {
            return;
        }
        float dy = Input.mousePosition.y - pressPointerY;
        if (Mathf.Abs(dy) > TapSlop)
        {
            dragged = true;
        }
        // The column stays within the range that keeps one of its tiles on the centre row.
        float lowest = -tileY(highestTile());
        float highest = -tileY(lowestTile());
        setOffset(Mathf.Clamp(pressOffset + dy, lowest, highest));
    }

    void OnMouseUp()
    {
        if (!pressed)
        {
            return;
        }
        pressed = false;
        bool tap = !dragged && Mathf.Abs(Input.mousePosition.y - pressPointerY) <= TapSlop;
        bool doubleTap = tap && Time.time - lastTapTime <= DoubleTapTime;
        lastTapTime = tap && !doubleTap ? Time.time : -10f;
        settle(centreTile(), doubleTap);
    }

    /// <summary>
    /// Slides the column until the tile is on the centre row, then checks the centre word (and,
    /// after a double tap on a found word, opens its definition bar).
    /// </summary>
    void settle(int index, bool define)
    {
        LeanTween.cancel(gameObject);
        moving = true;
        checkWord = true;
        float target = -tileY(index);
        float distance = Mathf.Abs(target - offset());
        if (distance < 0.0001f)
        {
            setOffset(target);
            settled(define);
            return;
        }
        float time = Mathf.Min(0.3f, 0.08f + distance * 0.12f);
        LeanTween.moveLocalY(gameObject, restY + target, time).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => settled(define));
    }

    void settled(bool define)
    {
        moving = false;
        checkWord = false;
        manager.checkWord();
        if (define && manager.onWordNow)
        {
            manager.showDefinitionUI();
        }
    }

    /// <summary>Index of the tile nearest the centre row.</summary>
    int centreTile()
    {
        int best = 0;
        for (int i = 1; i < tiles.Count; i++)
        {
            if (Mathf.Abs(offset() + tileY(i)) < Mathf.Abs(offset() + tileY(best)))
            {
                best = i;
            }
        }
        return best;
    }

    int lowestTile()
    {
        int best = 0;
        for (int i = 1; i < tiles.Count; i++)
        {
            if (tileY(i) < tileY(best))
            {
                best = i;
            }
        }
        return best;
    }

    int highestTile()
    {
        int best = 0;
        for (int i = 1; i < tiles.Count; i++)
        {
            if (tileY(i) > tileY(best))
            {
                best = i;
            }
        }
        return best;
    }

    float tileY(int i)
    {
        return tiles[i].transform.localPosition.y;
    }

    /// <summary>How far the column has slid from its resting height.</summary>
    float offset()
    {
        return transform.localPosition.y - restY;
    }

    void setOffset(float o)
    {
        transform.localPosition = transform.localPosition.MoveYTo(restY + o);
    }

    GameObject triangle(int which)
    {
        return which == 0 ? upTriangle : downTriangle;
    }

    /// <summary>Notes the resting heights of the column and its arrows the first time it is used.</summary>
    void rememberRest()
    {
        if (restKnown)
        {
            return;
        }
        restKnown = true;
        restY = transform.localPosition.y;
        for (int i = 0; i < 2; i++)
        {
            if (triangle(i) != null)
            {
                arrowRestY[i] = triangle(i).transform.localPosition.y;
            }
        }
    }
}
