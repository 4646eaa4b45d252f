/*
 * Runs one puzzle stage of sliding tiles on a square grid. It loads a serialized Map for the
 * chosen level and stage, spawns a tile object for each occupied cell plus a hint overlay, and
 * keeps the grid array matrix in step with where the tiles sit on screen. Each frame Update reads
 * the pointer and drags the picked tile along one axis into an empty neighbouring cell. On release
 * it either animates the tile back or commits the move. Every committed move, including one
 * replayed by Undo, ends in RequestMatrix, which traces connector paths from every bulb to a
 * battery, lights bulbs, and chooses win, fail or plain feedback. The static drag fields and the
 * undo flag are shared by Update, Undo and RequestMatrix, so one move has to land before the next
 * starts, and Finish stores the star rating in PlayerPrefs before the win popup opens.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;

/// <summary>
/// class realize all logic's code 
/// </summary>
public class GameController : MonoBehaviour
{
    //Singleton
    public static GameController main;

    /// <summary>
    /// the rtbObject prefab for instantiate in matrix map  
    /// </summary>
    public GameObject rtbObjectPrefab;

    /// <summary>
    /// the hint prefab for instantiate in matrix map  
    /// </summary>
    public GameObject hintPrefab;

    /// <summary>
    /// prefab popup win 
    /// </summary>
    public GameObject popupWinPrefab;

    /// <summary>
    /// prefab popup fail 
    /// </summary>
    public GameObject popupFailPrefab;

    /// <summary>
    /// prefab popup invite shop
    /// </summary>
    public GameObject popupInviteShop;

    /// <summary>
    /// instance popup win
    /// </summary>
    public GameObject popupWin;

    /// <summary>
    /// instance popup fail
    /// </summary>
    public GameObject popupFail;

    /// <summary>
    /// hint's material background line
    /// </summary>
    public Material hintMaterial;

    /// <summary>
    /// lettter rtb's material
    /// </summary>
    public Material finishLineMaterial;

    /// <summary>
    /// array contain all prefab's rtb 
    /// </summary>
    public Sprite[] sprites;

    /// <summary>
    /// array contain all text's hint background
    /// </summary>
    public Sprite[] spriteHint;

    /// <summary>
    /// array contain all text's hint letter
    /// </summary>
    public Sprite[] spriteFinishLine;

    /// <summary>
    /// variable contain map data loaded
    /// </summary>
    Map map;

    /// <summary>
    /// quantity hint
    /// </summary>
    int hint;

    /// <summary>
    /// text instance contain quantity hint
    /// </summary>
    public Text numberHint;

    /// <summary>
    /// text instance contain quantity move
    /// </summary>
    public Text textMove;

    /// <summary>
    /// text instance contain move medium for start  
    /// </summary>
    public Text textBest;

    /// <summary>
    /// text instance contain level current
    /// </summary>
    public Text textNumberLevel;

    /// <summary>
    /// text instance contain name level current
    /// </summary>
    public Text textLevelName;

    /// <summary>
    /// text instance contain percent process current
    /// </summary>
    public Text textProcessComplete;

    /// <summary>
    /// if false if on interstitial and viceversal
    /// </summary>
    public static bool showInter;

    /// <summary>
    /// matrix maintain and instantiate presentation for rtb
    /// </summary>
    RTBObject[,] matrix;

    /// <summary>
    /// length of matrix(Y' axit and X' axit)
    /// </summary>
    byte length;

    /// <summary>
    /// scale of space in matrix
    /// </summary>
    public static float scale;

    /// <summary>
    /// size of distance space
    /// </summary>
    float distance;

    /// <summary>
    /// if true it'll be can be move
    /// if false it'll not be can be move
    /// </summary>
    bool ableMove = true;

    /// <summary>
    /// the position of mouse or finger touch when beginning
    /// </summary> 
    public static Vector2 mouseBeginPosition;

    /// <summary>
    /// the position of element RTB select
    /// it use to addition with delta position per second 
    /// for set position of the RTB object select
    /// </summary>
    public static Vector2 rtbObjectBeginPosition;

    /// <summary>
    /// current position of Input
    /// </summary>
    public static Vector2 picker;

    /// <summary>
    /// distance from middle to margins of screen
    /// </summary>
    public static Vector3 screenHalfSize;

    /// <summary>
    /// scale of picker position and RTB position
    /// </summary>
    public static float scalePicker;

    /// <summary>
    /// distance from mouse position to RTB position
    /// it is used to set position object when moving
    /// </summary>
    public static float deltaPicker;

    /// <summary>
    /// distance from margin RTB elements to in a space
    /// when this distances is maximum they will move to next space
    /// </summary>
    float distanceBegin;

    /// <summary>
    /// distance when finger touch release  
    /// it represent that turn begin move on axit Y
    /// </summary>
    float distanceOut;

    /// <summary>
    /// variable contain element Vector3 to use for set position
    /// when RTB object is moving
    /// </summary>
    Vector3 spacePosition;

    /// <summary>
    /// if true that mean it is moving on X'axit
    /// </summary>
    public static bool horizontal;

    /// <summary>
    /// if true that mean it is moving on Y'axit
    /// </summary>
    public static bool vertical;
    /// <summary>
    /// when the hint button clicked it will be true
    /// </summary>
    public bool hintIsOn;

    /// <summary>
    /// array RTBObejct has light bulb
    /// </summary>
    RTBObject[] bulbs;

    /// <summary>
    /// array booleans 
    /// if beauty that mean its RTB object has light bulbs active 
    /// alse
    /// if falsy hahaha
    /// </summary>
    bool[] bulbsIsOn;

    /// <summary>
    /// quantity move
    /// </summary>
    byte move;

    /// <summary>
    /// process move  for undo move
    /// </summary>
    Move processMove;

    /// <summary>
    /// if true that mean it is on process for undo move
    /// </summary>
    bool undo;

    /// <summary>
    /// if true game start else falsy
    /// </summary>
    public bool gameStarted;

    /// <summary>
    /// text reference for effect text start
    /// </summary>
    public Image startText;

    /// <summary>
    /// called 1st when the class is instantiate
    /// </summary>
    void Start()
    {
        // The rate popup is offered only at Stage.value 9, and only while PlayerPrefs holds no
        // "Rate" key.
        if (!PlayerPrefs.HasKey("Rate"))
            if (Stage.value == 9)
                Controller.main.OpenPopupRate();

        // main is static and so outlives a scene reload. Once the old controller is destroyed
        // along with its scene, UnityEngine.Object's bool conversion reports it as false. The
        // controller of a freshly loaded GamePlay scene, as Reset loads it, therefore takes the
        // slot instead of destroying itself.
        if (main)
        {
            Destroy(gameObject);
        }
        else {
            main = this;
        }
        // LoadMap must run before Create, because Create sizes the grid from length and reads
        // every cell flag from map.
        LoadMap(Level.value, Stage.value);

        screenHalfSize = new Vector3(Screen.width / 2f, Screen.height / 2f);
        // Converts pixels to world units for an orthographic camera, whose visible height is twice
        // orthographicSize. With orthographicSize 5 on a 1000-pixel-high screen, one pixel is 0.01
        // units, so a pointer 200 pixels right of centre gives picker.x = 2. Update builds every
        // picker value from these two values.
        scalePicker = Camera.main.orthographicSize * 2 / Screen.height;

        Create();
        UpdateHint();
    }

    /// <summary>
    /// called 2nd every frame
    /// </summary>
    void Update()
    {
        // Escape plays the button sound and then lets Escape close the topmost popup or leave for
        // the stage scene.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Controller.main.SoundButton();
            Escape();
        }
        //check if RTB object is selected
        if (RTBObject.picking)
        {
            //if mouse button or first finger is touched
            if (Input.GetMouseButton(0))
            {
                //updated tựa vị trí phím chạm
                picker = (Input.mousePosition - screenHalfSize) * scalePicker;
                //kiểm tra xem có phải là lượt move mới hay không
                if (ableMove)
                {
                    //xác định vùng nhấn 4 vùng(top,left,right,bottom)
                    if (picker.x > mouseBeginPosition.x)
                    {
                        //vùng trên
                        if (picker.y > mouseBeginPosition.y)
                        {
                            // The drag offset from mouseBeginPosition is sorted into one of four
                            // directions by its larger component. Here x and y both grew and x
                            // grew more, so this is a move toward x+1. A tie falls to the upward
                            // branch. For example, a drag of (0.3, 0.1) lands here, while (0.1,
                            // 0.3) goes upward. The vertical check just below keeps the tile on
                            // the axis it first locked to, and returning leaves it where the last
                            // frame put it.
                            if ((picker.x - mouseBeginPosition.x) > (picker.y - mouseBeginPosition.y))
                            {
                                //nếu nó đang di chuyển hướng khác thì nhảy dòng lệnh
                                if (vertical)
                                    return;
                                // deltaPicker is the signed drag along x. A horizontal move starts
                                // only once it exceeds distanceBegin, which is 0.1 on a 5-wide
                                // grid. Once the horizontal lock is set, any offset is followed,
                                // so the tile tracks the pointer back toward its start without
                                // stopping.
                                deltaPicker = picker.x - mouseBeginPosition.x;
                                //check hoặc nếu nó đang di chuyển theo hướng thì
                                if ((deltaPicker > distanceBegin && !horizontal) || horizontal)
                                {
                                    //kiểm tra xem có thể di chuyển lên trên hay không
                                    //và ô tiếp theo có hay không để di chuyển
                                    if (RTBObject.picking.x + 1 < length
                                        && !matrix[RTBObject.picking.x + 1, RTBObject.picking.y])
                                    {
                                        //cho biết nó đang di chuyển theo phương ngang
                                        horizontal = true;
                                        //tính giá trị vị trí khi di chuyển
                                        spacePosition.x = rtbObjectBeginPosition.x + deltaPicker;
                                        //kiểm tra xem khi set vị trí mới có bị vuột quá giá trị cho phép di chuyển hay không
                                        //nếu vậy thì sửa lại giá trị cho đúng với giá trị cho phép di chuyển
                                        if (spacePosition.x > rtbObjectBeginPosition.x + distance)
                                        {
                                            // Clamp to one cell. distance is the spacing between
                                            // cell centres, so the tile can be dragged at most
                                            // into the neighbouring cell, however far the pointer
                                            // goes.
                                            spacePosition.x = rtbObjectBeginPosition.x + distance;
                                        }
                                        spacePosition.y = rtbObjectBeginPosition.y;
                                        // z is kept equal to the tile's row index y, the same
                                        // value every other branch writes, so depth stays tied to
                                        // the row while the tile moves.
                                        spacePosition.z = RTBObject.picking.y;
                                        RTBObject.picking.transform.localPosition = spacePosition;
                                        // Returning here skips the snap-back below. The drag stays
                                        // live until the button is released.
                                        return;
                                    }
                                }
                                //set giá lại tianj trị đã thay đổi 
                                deltaPicker = 0;
                                //set lại vị trí đầu cho object lại
                                spacePosition = rtbObjectBeginPosition;
                                // This is reached when the drag is still under distanceBegin, or
                                // when the x+1 cell is off the grid or occupied. deltaPicker is
                                // zeroed so a release counts as no move, and the tile is put back
                                // at its start.
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                            }
                            else {
                                // This mirrors the branch above for an upward drag. The horizontal
                                // lock blocks it, the move starts past distanceBegin along y, and
                                // it needs cell y+1 to be on the grid and empty.
                                if (horizontal)
                                    return;
                                deltaPicker = picker.y - mouseBeginPosition.y;
                                if ((deltaPicker > distanceBegin && !vertical) || vertical)
                                {
                                    if (RTBObject.picking.y + 1 < length
                                        && !matrix[RTBObject.picking.x, RTBObject.picking.y + 1])
                                    {
                                        vertical = true;
                                        spacePosition.y = rtbObjectBeginPosition.y + deltaPicker;
                                        if (spacePosition.y > rtbObjectBeginPosition.y + distance)
                                        {
                                            spacePosition.y = rtbObjectBeginPosition.y + distance;
                                        }
                                        spacePosition.x = rtbObjectBeginPosition.x;
                                        spacePosition.z = RTBObject.picking.y;
                                        RTBObject.picking.transform.localPosition = spacePosition;
                                        return;
                                    }
                                }
                                deltaPicker = 0;
                                spacePosition = rtbObjectBeginPosition;
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                            }
                        }
                        //left
                        else if ((picker.x - mouseBeginPosition.x) > (mouseBeginPosition.y - picker.y))
                        {
                            // Here x grew and y shrank, with the x gain larger than the y loss.
                            // This is again a move toward x+1, and it repeats that branch's rules.
                            if (vertical)
                                return;
                            deltaPicker = picker.x - mouseBeginPosition.x;
                            if ((deltaPicker > distanceBegin && !horizontal) || horizontal)
                            {
                                if (RTBObject.picking.x + 1 < length
                                    && !matrix[RTBObject.picking.x + 1, RTBObject.picking.y])
                                {
                                    horizontal = true;
                                    spacePosition.x = rtbObjectBeginPosition.x + deltaPicker;
                                    if (spacePosition.x > rtbObjectBeginPosition.x + distance)
                                    {
                                        spacePosition.x = rtbObjectBeginPosition.x + distance;
                                    }
                                    spacePosition.y = rtbObjectBeginPosition.y;
                                    spacePosition.z = RTBObject.picking.y;
                                    RTBObject.picking.transform.localPosition = spacePosition;
                                    return;
                                }
                            }
                            deltaPicker = 0;
                            spacePosition = rtbObjectBeginPosition;
                            spacePosition.z = RTBObject.picking.y;
                            RTBObject.picking.transform.localPosition = spacePosition;
                        }
                        //bottom
                        else
                        {
                            // This is the remaining case when x grew: y fell by at least as much,
                            // so this is a downward move toward y-1. deltaPicker is negative here,
                            // so the threshold test negates it.
                            if (horizontal)
                                return;
                            deltaPicker = picker.y - mouseBeginPosition.y;
                            if ((-deltaPicker > distanceBegin && !vertical) || vertical)
                            {
                                // picking.y > 0 keeps the neighbour index at 0 or above, and cell
                                // y-1 must also be empty. The clamp below limits the offset to one
                                // cell downward.
                                if (RTBObject.picking.y > 0
                                    && !matrix[RTBObject.picking.x, RTBObject.picking.y - 1])
                                {
                                    vertical = true;
                                    spacePosition.y = rtbObjectBeginPosition.y + deltaPicker;
                                    if (spacePosition.y < rtbObjectBeginPosition.y - distance)
                                    {
                                        spacePosition.y = rtbObjectBeginPosition.y - distance;
                                    }
                                    spacePosition.x = rtbObjectBeginPosition.x;
                                    spacePosition.z = RTBObject.picking.y;
                                    RTBObject.picking.transform.localPosition = spacePosition;
                                    return;
                                }
                            }
                            deltaPicker = 0;
                            spacePosition = rtbObjectBeginPosition;
                            spacePosition.z = RTBObject.picking.y;
                            RTBObject.picking.transform.localPosition = spacePosition;
                        }
                    }
                    else {
                        // The pointer did not move right of the start, and equal x is included.
                        // The same four-way split runs with x reversed, choosing between a move
                        // toward x-1 and a move toward y+1 or y-1.
                        if (picker.y > mouseBeginPosition.y)
                        {
                            // The leftward gain is larger than the upward gain, so this is a move
                            // toward x-1. It starts once -deltaPicker passes distanceBegin and is
                            // clamped at one cell to the left.
                            if ((mouseBeginPosition.x - picker.x) > (picker.y - mouseBeginPosition.y))
                            {
                                if (vertical)
                                    return;
                                deltaPicker = picker.x - mouseBeginPosition.x;
                                if ((-deltaPicker > distanceBegin && !horizontal) || horizontal)
                                {
                                    // Guards the x-1 neighbour: picking.x > 0 keeps the index on
                                    // the grid, and the cell must hold no tile.
                                    if (RTBObject.picking.x > 0
                                        && !matrix[RTBObject.picking.x - 1, RTBObject.picking.y])
                                    {
                                        horizontal = true;
                                        spacePosition.x = rtbObjectBeginPosition.x + deltaPicker;
                                        if (spacePosition.x < rtbObjectBeginPosition.x - distance)
                                        {
                                            spacePosition.x = rtbObjectBeginPosition.x - distance;
                                        }
                                        spacePosition.y = rtbObjectBeginPosition.y;
                                        spacePosition.z = RTBObject.picking.y;
                                        RTBObject.picking.transform.localPosition = spacePosition;
                                        return;
                                    }
                                }
                                deltaPicker = 0;
                                spacePosition = rtbObjectBeginPosition;
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                            }
                            else {
                                // This is an upward move toward y+1 when x did not grow, with the
                                // same threshold, guard and clamp as the earlier upward branch.
                                if (horizontal)
                                    return;
                                deltaPicker = picker.y - mouseBeginPosition.y;
                                if ((deltaPicker > distanceBegin && !vertical) || vertical)
                                {
                                    if (RTBObject.picking.y + 1 < length
                                        && !matrix[RTBObject.picking.x, RTBObject.picking.y + 1])
                                    {
                                        vertical = true;
                                        spacePosition.y = rtbObjectBeginPosition.y + deltaPicker;
                                        if (spacePosition.y > rtbObjectBeginPosition.y + distance)
                                        {
                                            spacePosition.y = rtbObjectBeginPosition.y + distance;
                                        }
                                        spacePosition.x = rtbObjectBeginPosition.x;
                                        spacePosition.z = RTBObject.picking.y;
                                        RTBObject.picking.transform.localPosition = spacePosition;
                                        return;
                                    }
                                }
                                deltaPicker = 0;
                                spacePosition = rtbObjectBeginPosition;
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                            }
                        }
                        else if ((mouseBeginPosition.x - picker.x) > (mouseBeginPosition.y - picker.y))
                        {
                            // x and y both fell, with the x loss larger, so this is again a move
                            // toward x-1. Because && binds before ||, this test means the same as
                            // the bracketed form used in the other branches.
                            if (vertical)
                                return;
                            deltaPicker = picker.x - mouseBeginPosition.x;
                            if (-deltaPicker > distanceBegin && !horizontal || horizontal)
                            {
                                if (RTBObject.picking.x > 0
                                    && !matrix[RTBObject.picking.x - 1, RTBObject.picking.y])
                                {
                                    horizontal = true;
                                    spacePosition.x = rtbObjectBeginPosition.x + deltaPicker;
                                    if (spacePosition.x < rtbObjectBeginPosition.x - distance)
                                    {
                                        spacePosition.x = rtbObjectBeginPosition.x - distance;
                                    }
                                    spacePosition.y = rtbObjectBeginPosition.y;
                                    spacePosition.z = RTBObject.picking.y;
                                    RTBObject.picking.transform.localPosition = spacePosition;
                                    return;
                                }
                            }
                            deltaPicker = 0;
                            spacePosition = rtbObjectBeginPosition;
                            spacePosition.z = RTBObject.picking.y;
                            RTBObject.picking.transform.localPosition = spacePosition;
                        }
                        else {
                            // Both fell, and y fell at least as much, so this is a move toward y-1
                            // with the same guard and clamp as the earlier downward branch.
                            if (horizontal)
                                return;
                            deltaPicker = picker.y - mouseBeginPosition.y;
                            if ((-deltaPicker > distanceBegin && !vertical) || vertical)
                            {
                                if (RTBObject.picking.y > 0
                                    && !matrix[RTBObject.picking.x, RTBObject.picking.y - 1])
                                {
                                    vertical = true;
                                    spacePosition.y = rtbObjectBeginPosition.y + deltaPicker;
                                    if (spacePosition.y < rtbObjectBeginPosition.y - distance)
                                    {
                                        spacePosition.y = rtbObjectBeginPosition.y - distance;
                                    }
                                    spacePosition.x = rtbObjectBeginPosition.x;
                                    spacePosition.z = RTBObject.picking.y;
                                    RTBObject.picking.transform.localPosition = spacePosition;
                                    return;
                                }
                            }
                            deltaPicker = 0;
                            spacePosition = rtbObjectBeginPosition;
                            spacePosition.z = RTBObject.picking.y;
                            RTBObject.picking.transform.localPosition = spacePosition;
                        }
                    }
                }
            }
            else {
                // The button has been released. ableMove goes false so no new drag is read while
                // the tile finishes its animation over the next frames. Every exit path below that
                // brings the tile to rest sets it back to true.
                ableMove = false;
                // deltaPicker is still 0 when the drag never passed distanceBegin or was refused
                // because the neighbour was blocked. The tile is already at its start, so it is
                // simply let go and no move is counted.
                if (deltaPicker == 0)
                {
                    RTBObject.picking = null;
                    ableMove = true;
                }
                else if (horizontal)
                {
                    if (deltaPicker > 0)
                    {
                        // The move commits when the release came past distanceOut, or when Undo
                        // staged it; otherwise the tile slides back. distanceOut is 1.5 times
                        // scale, which on a 5-wide grid is 0.3 units, or 30% of a cell. On that
                        // grid a release at deltaPicker 0.4 commits and one at 0.2 returns.
                        if (undo || deltaPicker > distanceOut)
                        {
                            // Eases toward the next cell. Each frame covers 40% of the remaining
                            // gap plus a small time-based term, so a gap of 0.6 shrinks to about
                            // 0.36, then 0.22, and so on. The added term lets the position
                            // actually cross the target, where it is clamped.
                            spacePosition.x += (rtbObjectBeginPosition.x + distance - spacePosition.x) * 0.4f + 0.1f * Time.deltaTime;
                            spacePosition.y = rtbObjectBeginPosition.y;
                            if (spacePosition.x > rtbObjectBeginPosition.x + distance)
                            {
                                spacePosition.x = rtbObjectBeginPosition.x + distance;
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                                // Once the tile reaches the new cell, the grid array is updated to
                                // match. The reference moves to x+1, the old cell is cleared, and
                                // the tile's own x index is incremented, so matrix and tile
                                // coordinates agree before RequestMatrix reads them.
                                matrix[RTBObject.picking.x + 1, RTBObject.picking.y] = matrix[RTBObject.picking.x, RTBObject.picking.y];
                                matrix[RTBObject.picking.x, RTBObject.picking.y] = null;
                                RTBObject.picking.x++;
                                // A move replayed by Undo is not recorded again. Otherwise
                                // processMove holds the latest move: the first one creates a Move,
                                // and later ones go through Moving, whose return value is kept.
                                // The flags passed are the axis (true for x) and whether the index
                                // grew, which Undo reads back as isX and isUpper.
                                if (!undo)
                                {
                                    if (processMove)
                                    {
                                        processMove = processMove.Moving(RTBObject.picking, true, true);
                                    }
                                    else {
                                        processMove = new Move(RTBObject.picking, true, true);
                                    }
                                }
                                RTBObject.picking = null;
                                ableMove = true;
                                // Picking is cleared and input is re-enabled before RequestMatrix
                                // runs. RequestMatrix may open the fail popup or start Finish, and
                                // it also counts the move or clears the undo flag.
                                RequestMatrix();
                            }
                            else {
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                            }
                        }
                        else {
                            // The release came short of distanceOut. The tile eases back toward
                            // its start by 40% of its current offset per frame and is let go once
                            // it passes it, with no grid change and no move counted.
                            spacePosition.x -= (spacePosition.x - rtbObjectBeginPosition.x) * 0.4f + 0.1f * Time.deltaTime;
                            spacePosition.y = rtbObjectBeginPosition.y;
                            if (spacePosition.x < rtbObjectBeginPosition.x)
                            {
                                spacePosition.x = rtbObjectBeginPosition.x;
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                                RTBObject.picking = null;
                                ableMove = true;
                            }
                            else {
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                            }
                        }
                    }
                    else {
                        // Release of a drag toward x-1: -deltaPicker is compared with distanceOut,
                        // and the tile eases left until it passes one cell left of its start.
                        if (undo || -deltaPicker > distanceOut)
                        {
                            // spacePosition.x - rtbObjectBeginPosition.x + distance is the
                            // remaining gap to the cell at x-1. With the tile at offset -0.4 and
                            // distance 1, the gap is 0.6, and 40% of it, 0.24, is taken off this
                            // frame.
                            spacePosition.x -= (spacePosition.x - rtbObjectBeginPosition.x + distance) * 0.4f + 0.1f * Time.deltaTime;
                            spacePosition.y = rtbObjectBeginPosition.y;
                            if (spacePosition.x < rtbObjectBeginPosition.x - distance)
                            {
                                spacePosition.x = rtbObjectBeginPosition.x - distance;
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                                // Grid update for the x-1 move, in the same order as for x+1: copy
                                // the reference left, clear the old cell, then decrement the
                                // tile's x.
                                matrix[RTBObject.picking.x - 1, RTBObject.picking.y] = matrix[RTBObject.picking.x, RTBObject.picking.y];
                                matrix[RTBObject.picking.x, RTBObject.picking.y] = null;
                                RTBObject.picking.x--;
                                if (!undo)
                                {
                                    if (processMove)
                                    {
                                        processMove = processMove.Moving(RTBObject.picking, true, false);
                                    }
                                    else {
                                        processMove = new Move(RTBObject.picking, true, false);
                                    }
                                }
                                RTBObject.picking = null;
                                ableMove = true;
                                RequestMatrix();
                            }
                            else {
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                            }
                        }
                        else {
                            // Short release toward x-1: the tile steps right each frame by 40% of
                            // the offset plus distance, plus the time term, until it passes its
                            // start, where it is clamped and let go.
                            spacePosition.x += (spacePosition.x - rtbObjectBeginPosition.x + distance) * 0.4f + 0.1f * Time.deltaTime;
                            spacePosition.y = rtbObjectBeginPosition.y;
                            if (spacePosition.x > rtbObjectBeginPosition.x)
                            {
                                spacePosition.x = rtbObjectBeginPosition.x;
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                                RTBObject.picking = null;
                                ableMove = true;
                            }
                            else {
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                            }
                        }
                    }
                }
                else if (vertical)
                {
                    if (deltaPicker > 0)
                    {
                        // Vertical releases follow the same rules as the horizontal ones with y in
                        // place of x. Only a committed vertical move changes the row.
                        if (undo || deltaPicker > distanceOut)
                        {
                            spacePosition.y += (rtbObjectBeginPosition.y + distance - spacePosition.y) * 0.4f + 0.1f * Time.deltaTime;
                            spacePosition.x = rtbObjectBeginPosition.x;
                            if (spacePosition.y > rtbObjectBeginPosition.y + distance)
                            {
                                spacePosition.y = rtbObjectBeginPosition.y + distance;
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                                // The row changes here. After the reference moves to y+1 and y is
                                // incremented, Translate shifts the tile by 1 along z. The
                                // position just written used the old row as z, so this brings
                                // depth level with the new row index.
                                matrix[RTBObject.picking.x, RTBObject.picking.y + 1] = matrix[RTBObject.picking.x, RTBObject.picking.y];
                                matrix[RTBObject.picking.x, RTBObject.picking.y] = null;
                                RTBObject.picking.y++;
                                RTBObject.picking.transform.Translate(0, 0, 1);
                                if (!undo)
                                {
                                    if (processMove)
                                    {
                                        processMove = processMove.Moving(RTBObject.picking, false, true);
                                    }
                                    else {
                                        processMove = new Move(RTBObject.picking, false, true);
                                    }
                                }

                                RTBObject.picking = null;
                                ableMove = true;
                                RequestMatrix();
                            }
                            else {
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                            }
                        }
                        else {
                            // Short upward release: the tile eases back down by 40% of its offset
                            // per frame and is released at its start.
                            spacePosition.y -= (spacePosition.y - rtbObjectBeginPosition.y) * 0.4f + 0.1f * Time.deltaTime;
                            spacePosition.x = rtbObjectBeginPosition.x;
                            if (spacePosition.y < rtbObjectBeginPosition.y)
                            {
                                spacePosition.y = rtbObjectBeginPosition.y;
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                                RTBObject.picking = null;
                                ableMove = true;
                            }
                            else {
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                            }
                        }
                    }
                    else {
                        if (undo || -deltaPicker > distanceOut)
                        {
                            // Committed downward move: the tile eases toward one cell below, the
                            // gap being offset plus distance, as in the x-1 case.
                            spacePosition.y -= (spacePosition.y - rtbObjectBeginPosition.y + distance) * 0.4f + 0.1f * Time.deltaTime;
                            spacePosition.x = rtbObjectBeginPosition.x;
                            if (spacePosition.y < rtbObjectBeginPosition.y - distance)
                            {
                                spacePosition.y = rtbObjectBeginPosition.y - distance;
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                                matrix[RTBObject.picking.x, RTBObject.picking.y - 1] = matrix[RTBObject.picking.x, RTBObject.picking.y];
                                matrix[RTBObject.picking.x, RTBObject.picking.y] = null;
                                RTBObject.picking.y--;
                                // Matching depth change for a row decrement: z drops by 1 along
                                // with y.
                                RTBObject.picking.transform.Translate(0, 0, -1);
                                if (!undo)
                                {
                                    if (processMove)
                                    {
                                        processMove = processMove.Moving(RTBObject.picking, false, false);
                                    }
                                    else {
                                        processMove = new Move(RTBObject.picking, false, false);
                                    }
                                }
                                RTBObject.picking = null;
                                ableMove = true;
                                RequestMatrix();
                            }
                            else {
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                            }
                        }
                        else {
                            // Short downward release: the tile steps up until it passes its start,
                            // then is clamped there and released without a grid change.
                            spacePosition.y += (spacePosition.y - rtbObjectBeginPosition.y + distance) * 0.4f + 0.1f * Time.deltaTime;
                            spacePosition.x = rtbObjectBeginPosition.x;
                            if (spacePosition.y > rtbObjectBeginPosition.y)
                            {
                                spacePosition.y = rtbObjectBeginPosition.y;
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                                RTBObject.picking = null;
                                ableMove = true;
                            }
                            else {
                                spacePosition.z = RTBObject.picking.y;
                                RTBObject.picking.transform.localPosition = spacePosition;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// called when intantiate class
    /// load a map to be used
    /// </summary>
    void LoadMap(int level, int stage)
    {
        // Stage.value counts from 0 while map assets are numbered from 1, so stage 0 of level 2
        // loads the resource "Maps/Level 2/map1".
        stage++;
        TextAsset textAsset = Resources.Load("Maps/Level" + " " + level + "/" + "map" + stage) as TextAsset;
        Stream stream = new MemoryStream(textAsset.bytes);
        BinaryFormatter bf = new BinaryFormatter();
        // The asset bytes hold a BinaryFormatter-serialized Map. If the path has no TextAsset,
        // textAsset is null and reading its bytes throws, so no grid is built.
        map = bf.Deserialize(stream) as Map;
        // The grid is treated as square: only the first dimension of batterryS is read, and Create
        // allocates matrix as length by length.
        length = (byte)map.batterryS.GetLength(0);
    }

    /// <summary>
    /// called when intantiate class
    /// create a map
    /// </summary>
    void Create()
    {
        // startTime is only set when it is zero, so replaying a stage keeps the earlier start
        // time. Finish sets it back to zero after a three-star result.
        if (Controller.startTime == 0) {
            Controller.startTime = Time.time;
        }
        move = 0;
        textMove.text = move.ToString();
        // treeStar is the move count that Finish compares with the final move count to award
        // stars.
        textBest.text = "Best: " + map.treeStar;
        textNumberLevel.text = "Level " + (Stage.value + 1);
        textLevelName.text = Level.name;
        // The hint material starts fully transparent. ShowHint later fades its alpha up to 0.45
        // and back down.
        Vector4 color = hintMaterial.color;
        color.w = 0;
        hintMaterial.color = color;

        matrix = new RTBObject[length, length];
        // Grid geometry: the board spans 5 world units whatever its size. On a 5-wide grid, scale
        // is 0.2, a drag starts past distanceBegin 0.1, a release commits past distanceOut 0.3,
        // and cell centres are distance 1.0 apart. On a 10-wide grid each of these halves.
        scale = 1 / (float)length;
        distanceBegin = 0.5f * scale;
        distanceOut = 1.5f * scale;
        distance = scale * 5;

        GameObject obj;

        byte lightBulbQuantity = 0;
        // Working buffer for bulb tiles, filled in scan order and trimmed below. A map can hold at
        // most ten bulbs for it.
        bulbs = new RTBObject[10];
        // Centres the board on the origin, since cell i sits at i * distance - cornerOffset. On a
        // 5-wide grid, distance is 1 and cornerOffset is 2, giving centres -2, -1, 0, 1 and 2.
        float cornerOffset = 2.5f - distance / 2f;

        int total = 0;
        for (byte i = 0; i < length; i++)
        {
            for (byte j = 0; j < length; j++)
            {

                // Cells marked in spaceS get no tile, so matrix holds null there, and these nulls
                // are the free cells that drags move into. total counts the tiles for the appear
                // animation.
                if (!map.spaceS[i, j])
                {
                    total++;
                    obj = Instantiate(rtbObjectPrefab);
                    matrix[i, j] = obj.GetComponent<RTBObject>();
                    // Each tile receives its cell flags from map and its own grid indices. Update
                    // and RequestMatrix later read those indices and change them as the tile
                    // moves.
                    matrix[i, j].OnStart(
                        map.batterryS[i, j],
                        map.bulbS[i, j],
                        map.isStaticS[i, j],
                        map.topS[i, j],
                        map.leftS[i, j],
                        map.rightS[i, j],
                        map.bottomS[i, j],
                        map.topLeftS[i, j],
                        i, j);
                    // Bulb tiles are collected in the order this loop visits cells, with x outer
                    // and y inner, and that order is the order RequestMatrix checks them in.
                    if (map.bulbS[i, j])
                        bulbs[lightBulbQuantity++] = matrix[i, j];
                }
            }
        }

        int count = 0;
        // This second pass runs from the highest x and y down to zero and starts each tile's
        // appear effect toward its cell centre. C# evaluates arguments left to right, so the z
        // value and the delay both use count before count++ raises it. The first tile gets z 0 and
        // delay 0, the next gets z 1 and delay 0.1 s.
        for (int x = length - 1; x > -1; x--)
        {
            for (int y = length - 1; y > -1; y--)
            {
                print(x);
                if (matrix[x, y])
                {
                    // Only the tile that appears last, when count has reached total - 1, passes
                    // true to EffectAppear.
                    if (count == total - 1)
                    {
                        matrix[x, y].StartCoroutine(matrix[x, y].EffectAppear(new Vector3(x * distance - cornerOffset, y * distance - cornerOffset, count), scale, 0.1f * count++, true));
                    }
                    else {
                        matrix[x, y].StartCoroutine(matrix[x, y].EffectAppear(new Vector3(x * distance - cornerOffset, y * distance - cornerOffset, count), scale, 0.1f * count++, false));
                    }
                }
            }
        }
        // Copies the found bulbs into an array of exact size, so bulbs.Length and bulbsIsOn.Length
        // both equal the number of bulbs that RequestMatrix walks.
        RTBObject[] tempRTBObject = new RTBObject[lightBulbQuantity];
        bulbsIsOn = new bool[lightBulbQuantity];
        for (byte i = 0; i < lightBulbQuantity; i++)
        {
            tempRTBObject[i] = bulbs[i];
        }
        bulbs = tempRTBObject;
        scale = 1 / (float)length;
        distanceBegin = 0.5f * scale;
        distanceOut = 1.5f * scale;
        distance = scale * 5;

        for (byte i = 0; i < length; i++)
        {
            for (byte j = 0; j < length; j++)
            {

                if (!map.spaceR[i, j])
                {
                    // Hint overlay: every cell not marked in spaceR gets a hint sprite at the same
                    // centre as its tile, scaled like the tiles.
                    obj = Instantiate(hintPrefab, new Vector2(i * distance - cornerOffset, j * distance - cornerOffset), Quaternion.Euler(Vector3.zero));
                    obj.transform.localScale = new Vector2(scale, scale);
                    SpriteRenderer render = obj.GetComponent<SpriteRenderer>();
                    // The sprite is chosen from which sides of the solution cell are set.
                    // Two-sided shapes use entries 4 to 9, four-sided ones use 10 or 11 depending
                    // on topLeftR, and one-sided ones use 0 to 3. A cell with three sides, or
                    // none, matches no case and keeps the prefab's sprite.
                    if (map.topR[i, j] && map.leftR[i, j] && !map.rightR[i, j] && !map.bottomR[i, j])
                    {
                        render.sprite = main.spriteHint[4];
                    }
                    else if (map.topR[i, j] && !map.leftR[i, j] && map.rightR[i, j] && !map.bottomR[i, j])
                    {
                        render.sprite = main.spriteHint[5];
                    }
                    else if (map.topR[i, j] && !map.leftR[i, j] && !map.rightR[i, j] && map.bottomR[i, j])
                    {
                        render.sprite = main.spriteHint[6];
                    }
                    else if (!map.topR[i, j] && map.leftR[i, j] && map.rightR[i, j] && !map.bottomR[i, j])
                    {
                        render.sprite = main.spriteHint[7];
                    }
                    else if (!map.topR[i, j] && map.leftR[i, j] && !map.rightR[i, j] && map.bottomR[i, j])
                    {
                        render.sprite = main.spriteHint[8];
                    }
                    else if (!map.topR[i, j] && !map.leftR[i, j] && map.rightR[i, j] && map.bottomR[i, j])
                    {
                        render.sprite = main.spriteHint[9];
                    }
                    else if (map.topR[i, j] && map.leftR[i, j] && map.rightR[i, j] && map.bottomR[i, j] && map.topLeftR[i, j])
                    {
                        // For a four-sided cell, topLeftR picks between the two entries. In
                        // RequestMatrix the tile's topLeft flag likewise decides which sides of a
                        // four-sided tile are paired.
                        render.sprite = main.spriteHint[10];
                    }
                    else if (map.topR[i, j] && map.leftR[i, j] && map.rightR[i, j] && map.bottomR[i, j] && !map.topLeftR[i, j])
                    {
                        render.sprite = main.spriteHint[11];
                    }
                    else if (map.topR[i, j] && !map.leftR[i, j] && !map.rightR[i, j] && !map.bottomR[i, j])
                    {
                        render.sprite = main.spriteHint[0];
                    }
                    else if (!map.topR[i, j] && map.leftR[i, j] && !map.rightR[i, j] && !map.bottomR[i, j])
                    {
                        render.sprite = main.spriteHint[1];
                    }
                    else if (!map.topR[i, j] && !map.leftR[i, j] && map.rightR[i, j] && !map.bottomR[i, j])
                    {
                        render.sprite = main.spriteHint[2];
                    }
                    else if (!map.topR[i, j] && !map.leftR[i, j] && !map.rightR[i, j] && map.bottomR[i, j])
                    {
                        render.sprite = main.spriteHint[3];
                    }
                }
            }
        }
    }

    /// <summary>
    /// called every time we move a rtb
    /// check all rtb in matrix 
    /// to see they will be turn on light bulb
    /// </summary>
    void RequestMatrix()
    {
        //check try've undo or not
        if (undo)
            undo = false;
        else
            move++;
        // A normal move has just been counted. A move replayed by Undo was already subtracted
        // there, so it only clears the undo flag.
        textMove.text = move.ToString();

        RTBObject pathTile;

        //if it'll be up
        bool topOpen = false;
        //if it'll be left
        bool leftOpen = false;
        //if it'll be right
        bool rightOpen = false;
        //if it'll be bottom
        bool bottomOpen = false;
        //if the way reaches a battery
        bool connected;
        //if a way has already been found
        bool passed;

        //executing all of these book
        for (byte i = 0; i < bulbs.Length; i++)
        {
            //they are light bulbs and not are falsy 
            passed = connected = false;

            //checking lightBulbs and check all of these book
            for (byte j = 0; j < 4; j++)
            {
                // Each of the four starting sides restarts the walk at the bulb. Finish lines are
                // switched on along every tile visited. They stay visible only if every bulb
                // lights, because otherwise they are all switched off at the end.
                pathTile = bulbs[i];
                pathTile.renderFinishLine.enabled = true;
                bool joined = false;
                switch (j)
                {
                    case 0:
                        //is this side joined to the next tile
                        if (pathTile.top)
                        {
                            // Side 0 leaves through top into cell y+1, which must exist and have
                            // bottom set. On entry the walk marks bottom as the side it came in
                            // by, and the current tile may not be left through that side.
                            if (pathTile.y + 1 < length && matrix[pathTile.x, pathTile.y + 1] && matrix[pathTile.x, pathTile.y + 1].bottom)
                            {
                                bottomOpen = true;
                                leftOpen = rightOpen = topOpen = false;
                                joined = true;
                                pathTile = matrix[pathTile.x, pathTile.y + 1];
                            }
                            else {
                                joined = false;
                            }
                        }
                        break;
                    case 1:
                        //is this side joined to the next tile
                        if (pathTile.left)
                        {
                            // In this code a tile's left side meets the right side of its x+1
                            // neighbour, and its right side meets the left side of its x-1
                            // neighbour.
                            if (pathTile.x + 1 < length && matrix[pathTile.x + 1, pathTile.y] && matrix[pathTile.x + 1, pathTile.y].right)
                            {
                                rightOpen = true;
                                topOpen = bottomOpen = leftOpen = false;
                                joined = true;
                                pathTile = matrix[pathTile.x + 1, pathTile.y];
                            }
                            else {
                                joined = false;
                            }
                        }
                        break;
                    case 2:
                        //is this side joined to the next tile
                        if (pathTile.right)
                        {
                            // Side 2 leaves through right into x-1. The bounds test keeps the
                            // index at 0 or above.
                            if (pathTile.x - 1 >= 0 && matrix[pathTile.x - 1, pathTile.y] && matrix[pathTile.x - 1, pathTile.y].left)
                            {
                                leftOpen = true;
                                topOpen = bottomOpen = rightOpen = false;
                                joined = true;
                                pathTile = matrix[pathTile.x - 1, pathTile.y];
                            }
                            else {
                                joined = false;
                            }
                        }
                        break;
                    case 3:
                        //is this side joined to the next tile
                        if (pathTile.bottom)
                        {
                            // Side 3 leaves through bottom into y-1 and marks top as the entry
                            // side.
                            if (pathTile.y - 1 >= 0 && matrix[pathTile.x, pathTile.y - 1] && matrix[pathTile.x, pathTile.y - 1].top)
                            {
                                topOpen = true;
                                bottomOpen = leftOpen = rightOpen = false;
                                joined = true;
                                pathTile = matrix[pathTile.x, pathTile.y - 1];
                            }
                            else {
                                joined = false;
                            }
                        }
                        break;
                }
                // The walk runs only if the first step joined. Every exit below either moves on
                // with continue or ends with break, so each pass leaves the current tile by one
                // side.
                while (joined)
                {

                    // Reaching a battery tile ends the walk as connected.
                    if (pathTile.batterry)
                    {
                        connected = true;
                        pathTile.renderFinishLine.enabled = true;
                        break;
                    }

                    //check has top which had not pass
                    if (pathTile.top && !topOpen)
                    {
                        // A tile with both left and right may leave through top only by the
                        // pairing its topLeft flag sets. With topLeft true, top pairs with left
                        // and right pairs with bottom; with it false, top pairs with right and
                        // left pairs with bottom. A tile missing left or right may leave through
                        // top from any entry side other than top.
                        if (!pathTile.left || !pathTile.right || (leftOpen && pathTile.topLeft) || (rightOpen && !pathTile.topLeft))
                        {
                            pathTile.renderFinishLine.enabled = true;
                            // The exit must meet a tile whose facing side is set. A battery there
                            // ends the walk as connected. Meeting the starting bulb again ends it
                            // unconnected, which stops a loop. Otherwise the walk steps in and
                            // marks bottom as its entry side.
                            if (pathTile.y + 1 < length && matrix[pathTile.x, pathTile.y + 1] && matrix[pathTile.x, pathTile.y + 1].bottom)
                            {
                                if (matrix[pathTile.x, pathTile.y + 1].batterry)
                                {
                                    connected = true;
                                    matrix[pathTile.x, pathTile.y + 1].renderFinishLine.enabled = true;
                                    break;
                                }
                                else if (matrix[pathTile.x, pathTile.y + 1] == bulbs[i])
                                {
                                    connected = false;
                                    break;
                                }
                                else {
                                    topOpen = false;
                                    bottomOpen = true;
                                    rightOpen = leftOpen = false;
                                    pathTile = matrix[pathTile.x, pathTile.y + 1];

                                    continue;
                                }
                            }
                            else {
                                // The exit leads off the grid, into an empty cell, or into a tile
                                // without the facing side, so this route fails.
                                connected = false;
                                break;
                            }
                        }
                    }

                    if (pathTile.left && !leftOpen)
                    {
                        // The same rule applies to a left exit. It is allowed from top when
                        // topLeft is set, from bottom when it is not, or from any side when the
                        // tile lacks top or bottom.
                        if (!pathTile.top || !pathTile.bottom || (topOpen && pathTile.topLeft) || (bottomOpen && !pathTile.topLeft))
                        {
                            pathTile.renderFinishLine.enabled = true;
                            if (pathTile.x + 1 < length && matrix[pathTile.x + 1, pathTile.y] && matrix[pathTile.x + 1, pathTile.y].right)
                            {
                                if (matrix[pathTile.x + 1, pathTile.y].batterry)
                                {
                                    connected = true;
                                    matrix[pathTile.x + 1, pathTile.y].renderFinishLine.enabled = true;
                                    break;
                                }
                                else if (matrix[pathTile.x + 1, pathTile.y] == bulbs[i])
                                {
                                    connected = false;
                                    break;
                                }
                                else {
                                    leftOpen = false;

                                    rightOpen = true;
                                    bottomOpen = false;
                                    topOpen = false;

                                    pathTile = matrix[pathTile.x + 1, pathTile.y];

                                    continue;
                                }
                            }
                            else {
                                connected = false;
                                break;
                            }
                        }
                    }

                    if (pathTile.right && !rightOpen)
                    {
                        // Right exit: paired with bottom when topLeft is set and with top when it
                        // is not.
                        if (!pathTile.top || !pathTile.bottom || (bottomOpen && pathTile.topLeft) || (topOpen && !pathTile.topLeft))
                        {
                            pathTile.renderFinishLine.enabled = true;
                            if (pathTile.x - 1 >= 0 && matrix[pathTile.x - 1, pathTile.y] && matrix[pathTile.x - 1, pathTile.y].left)
                            {
                                if (matrix[pathTile.x - 1, pathTile.y].batterry)
                                {
                                    connected = true;
                                    matrix[pathTile.x - 1, pathTile.y].renderFinishLine.enabled = true;
                                    break;
                                }
                                else if (matrix[pathTile.x - 1, pathTile.y] == bulbs[i])
                                {
                                    connected = false;
                                    break;
                                }
                                else {
                                    leftOpen = true;
                                    rightOpen = false;
                                    bottomOpen = false;
                                    topOpen = false;

                                    pathTile = matrix[pathTile.x - 1, pathTile.y];

                                    continue;
                                }
                            }
                            else {
                                connected = false;
                                break;
                            }
                        }
                    }

                    if (pathTile.bottom && !bottomOpen)
                    {
                        // Bottom exit: paired with right when topLeft is set and with left when it
                        // is not.
                        if (!pathTile.left || !pathTile.right || (rightOpen && pathTile.topLeft) || (leftOpen && !pathTile.topLeft))
                        {
                            pathTile.renderFinishLine.enabled = true;
                            if (pathTile.y - 1 >= 0 && matrix[pathTile.x, pathTile.y - 1] && matrix[pathTile.x, pathTile.y - 1].top)
                            {
                                if (matrix[pathTile.x, pathTile.y - 1].batterry)
                                {
                                    connected = true;
                                    matrix[pathTile.x, pathTile.y - 1].renderFinishLine.enabled = true;
                                    break;
                                }
                                else if (matrix[pathTile.x, pathTile.y - 1] == bulbs[i])
                                {
                                    connected = false;
                                    break;
                                }

                                else {
                                    // All four flags are cleared and then top is set, leaving top
                                    // as the entry side of the tile below.
                                    topOpen = false;
                                    bottomOpen = false;
                                    rightOpen = leftOpen = false;

                                    topOpen = true;

                                    pathTile = matrix[pathTile.x, pathTile.y - 1];

                                    continue;
                                }
                            }
                            else {
                                connected = false;
                                break;
                            }
                        }
                    }

                    // No exit was open from this tile, so the walk ends, connected only if the
                    // tile is a battery.
                    if (pathTile.batterry)
                    {
                        connected = true;
                        pathTile.renderFinishLine.enabled = true;
                        break;
                    }
                    else {
                        connected = false;
                        break;
                    }
                }

                // The first side whose walk reaches a battery sets passed and clears connected
                // again. After that, connected reflects the latest side that joined. A bulb
                // therefore lights only when a later joined side also reaches a battery and no
                // joined side after it fails. For example, a bulb whose top and bottom both lead
                // to a battery lights, while one with only a top path does not.
                if (joined && connected && !passed)
                {
                    //passed is a variable check if it's have already pass and number pass just one too
                    //because one object light bull just only have one start
                    passed = true;
                    connected = false;
                }

            }

            //check if light book has a path way
            if (connected && passed)
            {
                // Both the flag and the bulb tile's child sprite are updated, using two fixed
                // entries of sprites for lit and unlit.
                bulbsIsOn[i] = true;
                bulbs[i].renderChildren.sprite = sprites[28];//withe on sprite
            }
            else {
                bulbsIsOn[i] = false;
                bulbs[i].renderChildren.sprite = sprites[0];//dark off sprite
            }
        }
        //check have any light bookd truly up
        bool allAreOn = true;
        // With no bulbs the loop never runs and allAreOn stays true, so the stage counts as won at
        // once.
        bool anyIsOn = false;
        foreach (bool b in bulbsIsOn)
        {
            if (b)
                anyIsOn = true;
            else
                allAreOn = false;
        }

        // If every bulb is lit, the stage is won: the finish lines stay on, and Finish saves the
        // result.
        if (allAreOn)
        {
            Controller.main.SoundFinish();
            StartCoroutine(Finish());
        }
        else {
            // If some bulbs but not all are lit, the fail popup opens; if none are lit, only the
            // blocked-move sound plays. In both cases the finish lines drawn by the walks are
            // switched off.
            if (anyIsOn)
            {
                Controller.main.SoundLose();
                popupFail.SetActive(true);

            }
            else {
                Controller.main.SoundBlockMove();
            }

            // Enumerating matrix visits every cell, and empty cells are null, hence the check.
            foreach (RTBObject rtb in matrix)
            {
                if (rtb)
                    rtb.renderFinishLine.enabled = false;
            }
        }
    }

    /// <summary>
    /// update text hint on top right
    /// </summary>
    public void UpdateHint()
    {
        // GetInt returns 0 when no "Hint" key exists, so a first run shows zero hints.
        hint = PlayerPrefs.GetInt("Hint");
        numberHint.text = hint.ToString();
    }

    /// <summary>
    /// performect action when click hint
    /// </summary>
    public void Hint()
    {
        int hintPre = PlayerPrefs.GetInt("Hint");
        // While a hint is showing, or after ShowFinishLine has run, hintIsOn is true and the
        // button does nothing. Otherwise one stored hint is spent before ShowHint fades in the
        // overlay, and with none left the shop invite popup opens instead.
        if (!hintIsOn)
        {
            if (hintPre > 0)
            {
                PlayerPrefs.SetInt("Hint", hintPre - 1);
                UpdateHint();

                StartCoroutine(ShowHint());

            }
            else {
                popupInviteShop.SetActive(true);
            }
        }
    }

    /// <summary>
    /// performect action when click Undo
    /// </summary>
    public void Undo()
    {
        // Undo needs a recorded move and no undo already running. It replays the move in reverse
        // through the release path of Update. The last moved tile becomes the picked tile, its
        // current position becomes the start, and its axis becomes the locked one.
        if (processMove && !undo)
        {
            undo = true;
            // Clearing hintIsOn lets a running ShowHint fade the overlay out.
            main.hintIsOn = false;
            horizontal = vertical = false;
            mouseBeginPosition = picker;
            rtbObjectBeginPosition = processMove.moveObject.transform.localPosition;
            spacePosition = rtbObjectBeginPosition;
            RTBObject.picking = processMove.moveObject;
            horizontal = processMove.isX;
            vertical = !horizontal;
            // isUpper marks a move toward the larger index, so the reverse needs a negative
            // deltaPicker and -0.01 is used. Any non-zero value works here, because the undo flag
            // makes the release branch commit without checking distanceOut.
            if (processMove.isUpper)
            {
                deltaPicker = -0.01f;
            }
            else {
                deltaPicker = 0.01f;
            }
            // processMove is replaced by what MoveBack returns, so the next Undo acts on that. The
            // move counter drops by one at once, and RequestMatrix, run when the tile lands, then
            // clears the undo flag instead of counting.
            processMove = processMove.MoveBack();
            move--;
            textMove.text = move.ToString();
        }
    }

    /// <summary>
    /// performect action when click Reset
    /// </summary>
    public void Reset()
    {
        // Reloading the scene rebuilds the stage from its map, and the new controller takes over
        // the static main as Start shows.
        SceneManager.LoadScene("GamePlay");
    }
    public void Begin()
    {
        // Marks the game as started and plays the START text slide.
        gameStarted = true;
        StartCoroutine(EffectStartText());
    }

    /// <summary>
    /// performect action when click Escape
    /// </summary>
    public void Escape()
    {
        // The first match wins. The invite popup, then the fail popup, are flagged to close
        // through their isDisable field. With neither open, and with neither the shop canvas nor
        // the rate popup set, the stage scene loads.
        if (popupInviteShop.activeInHierarchy)
        {
            popupInviteShop.GetComponent<PopupInvite>().isDisable = true;
        }
        else if (popupFail.activeInHierarchy)
        {
            popupFail.GetComponent<PopupFail>().isDisable = true;
        }
        else if (!Controller.main.canvasShop && !Controller.main.popupRate)
        {
            Controller.LoadStageScene();
        }
    }

    /// <summary>
    /// performect action when click Ok of popup win
    /// </summary>
    public void NextStage()
    {
        // An interstitial is shown only when one is ready and the player is past the first five
        // stages of level 1, meaning Stage.value is 5 or more or the level is any other. The
        // action stored in Ads then decides what opens once the ad closes.
        if (Ads.main.IsInterstitialIsReady())
        {
            if (Stage.value >= 5 || Level.value != 1)
            {
                Ads.main.ShowInterstitial();
                Ads.actionAfterCloseIntertitial = Ads.ActionAfterCloseInterstitial.OpenStage;
            }
            else {
                // The next stage loads while one remains. With Stage.total 20, value 18 goes to 19
                // and GamePlay reloads, while value 19 returns to the level scene.
                if (Stage.value + 1 < Stage.total)
                {
                    Stage.value++;
                    Controller.LoadGamePlayScene();
                }
                else {
                    Controller.LoadLevelScene();
                }
            }
        }
        else {
            // This is the same advance as above, used when no interstitial is ready.
            if (Stage.value + 1 < Stage.total)
            {
                Stage.value++;
                Controller.LoadGamePlayScene();
            }
            else {
                Controller.LoadLevelScene();
            }
        }
    }

    /// <summary>
    /// return level scene
    /// </summary>
    public void GotoLevel()
    {
        Controller.LoadLevelScene();
    }

    /// <summary>
    /// present effect the latter START appear on center screen
    /// </summary>
    IEnumerator EffectStartText()
    {
        // The START image begins 1000 units left of centre at height 80.
        Vector2 position = new Vector2(-1000, 80);
        startText.transform.localPosition = position;
        startText.gameObject.SetActive(true);
        while (position.x < -1f)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            // Each step keeps 60% of the distance to centre, minus a tiny time term, so the
            // position goes -1000, -600, -360 and passes -1 after about fourteen steps. Waiting
            // Time.deltaTime seconds paces each step at roughly one frame.
            position.x -= position.x * 0.4f + Time.deltaTime;
            startText.transform.localPosition = position;
        }
        // From just right of centre, the image then accelerates away. Multiplying by 2.1 each step
        // gives 1, 2.1, 4.41 and so on, passing 1000 after ten steps, when the image is hidden.
        position.x = 1;
        startText.transform.localPosition = position;
        while (position.x < 1000f)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            position.x += position.x * 1.1f;
            startText.transform.localPosition = position;
        }
        startText.gameObject.SetActive(false);
    }

    /// <summary>
    /// effect imfinite latter FINISH
    /// </summary>
    IEnumerator Finish()
    {
        // The finish-line fade runs alongside the save and the one-second pause.
        StartCoroutine(ShowFinishLine());
        //rateStage is index for check updating save game
        char rateStage = 'l';
        //check the best star for stage
        if (move <= map.treeStar)
        {
            // Stars are awarded by move count against treeStar. With treeStar 10, up to 10 moves
            // give three stars, 11 to 20 give two, and 21 or more give one. Only a three-star
            // result resets Controller.startTime.
            Controller.startTime = 0;
            PopupWin.starRate = 3;
            rateStage = '3';
        }
        else if (move <= map.treeStar * 2)
        {
            PopupWin.starRate = 2;
            rateStage = '2';
        }
        else {
            PopupWin.starRate = 1;
            rateStage = '1';
        }

        //make saving game
        StringBuilder sb = new StringBuilder(PlayerPrefs.GetString("lvdmk" + Level.value));
        //if this stage have been rated higher than replace '3' to '1' though character
        sb[Stage.value] = rateStage;
        //if this stage is the last one than create character '0' in file save
        if (Stage.value == sb.Length - 1)
        {
            // The level's save string has one character per reached stage, and Stage.value must
            // index inside it. The played stage's character is set to this play's rating, and when
            // it was the last character a '0' is appended for the next stage. For example, "320"
            // after stage 2 scores two stars becomes "322" and then "3220", and with Stage.total
            // 10 the label shows (4 - 1) / 10 = 30%. Clearing the last stage also creates the next
            // level's string "0" if it has none.
            sb.Append('0', 1);
        }
        //check if level complete 100% than unlock next level
        if (Stage.value == Stage.total - 1)
        {
            //if level in PlayerPrefs not have yet then save
            if (!PlayerPrefs.HasKey("lvdmk" + (Level.value + 1)))
                PlayerPrefs.SetString("lvdmk" + (Level.value + 1), "0");
        }
        //save game file
        PlayerPrefs.SetString("lvdmk" + Level.value, sb.ToString());

        //turn on interface win
        textProcessComplete.text = (int)(((float)(sb.Length - 1) / Stage.total) * 100) + "%";
        // The one-second wait lets the finish lines fade in before the win sound and popup play. A
        // three-star result selects the other win sound.
        yield return new WaitForSeconds(1f);
        if (rateStage == '3')
            Controller.main.SoundWin(true);
        else
            Controller.main.SoundWin(false);

        popupWin.SetActive(true);
    }

    /// <summary>
    /// effect appear picture background solution
    /// </summary>
    IEnumerator ShowHint()
    {
        // Fades the hint overlay in from its current alpha. Each step adds 10% of the gap to 0.45
        // plus a time term that lets the alpha cross 0.45.
        Vector4 color = hintMaterial.color;
        hintIsOn = true;
        while (color.w < 0.45f)
        {
            color.w += (0.45f - color.w) * 0.1f + Time.deltaTime * 0.1f;
            hintMaterial.color = color;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // The overlay then stays visible until hintIsOn turns false, as Undo sets it, checked
        // every 0.1 s.
        while (hintIsOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // The fade-out removes 10% of the alpha plus a time term each step. The final clamp to 0
        // removes any overshoot below zero.
        while (color.w > 0f)
        {
            color.w -= (color.w) * 0.1f + Time.deltaTime + Time.deltaTime * 0.1f;
            hintMaterial.color = color;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        color.w = 0;
        hintMaterial.color = color;
    }
    IEnumerator ShowFinishLine()
    {
        // Fades the finish-line material from 0 to full alpha. Setting hintIsOn here keeps the
        // hint button inert after a win.
        Vector4 color = finishLineMaterial.color;
        color.w = 0;
        hintIsOn = true;
        while (color.w < 1f)
        {
            color.w += (1f - color.w) * 0.1f + Time.deltaTime * 0.1f;
            finishLineMaterial.color = color;
            yield return new WaitForSeconds(Time.deltaTime);
        }

    }
}
