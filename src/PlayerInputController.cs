using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityStandardAssets.Utility;

/// <summary>
/// Holds the input state of a player. The local player reads it from the InputManager, remote players get it set over the network.
/// </summary>
public class PlayerInputController : MonoBehaviour
{

    // On our own characterControll we have our own List which helps us sort inputs without reading the manager.
    private List<InputManager.Axis> listOfAxis;

    private bool isParachute;
    private bool isGlide;
    private bool isDive;
    private bool isPunch;
    private bool isBlock;
    private bool isJump;
    private bool isFiring;
    private bool isDance;

    // Determines if input is remote or not. This variable is to avoid potentital conflict in case it may create excess calls.
    public bool isLocal;
    private int danceMoveNumber = 1;

    //After a short delay, decide whether the input of this player is read locally.
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        PhotonView p_view = this.gameObject.GetComponent<PhotonView>();
        isLocal = p_view.isMine;
        // SetAxis may already have created the list from network data, so it is kept rather than
        // replaced.
        if (listOfAxis == null)
        {
            listOfAxis = new List<InputManager.Axis>();
        }
    }


    //Check if character contains defined Axis
    private bool isListOfAxisContainsName(string name)
    {
        // This throws if listOfAxis is null. It is called only from SetAxis after the list exists.
        foreach (InputManager.Axis a in listOfAxis)
        {
            if (a.name.Equals(name))
            {
                return true;
            }
        }
        return false;
    }

    //Get the count of current Axis in list.
    public int getAxisCount()
    {
        if (listOfAxis != null)
        {
            return listOfAxis.Count;
        }
        return 0;
    }

    //Get all the input recorded in our input list
    public List<InputManager.Axis> getAllAxis()
    {
        // This can return null before Start or before any SetAxis call. broadCastAxis sends a
        // count of 0 in that case.
        return listOfAxis;
    }

    //Set the value of any input by its name. Please refer to InputManager to avoid miscommunication
    public void SetAxis(string name, float value)
    {
        if (listOfAxis == null)
        {
            listOfAxis = new List<InputManager.Axis>();
        }
        // A new axis is added only when its name is absent, so names stay unique in the list.
        if (!isListOfAxisContainsName(name))
        {
            InputManager.Axis ax = new InputManager.Axis();
            ax.name = name;
            ax.value = 0;
            listOfAxis.Add(ax);
        }
        foreach (InputManager.Axis a in listOfAxis)
        {
            if (a.name.Equals(name))
            {
                a.value = value;
            }
        }
    }

    //Get the value of any inout by its name. Please refer to InputManager to avoid miscommunication
    public float GetAxis(string name)
    {
        // An unknown name, or no list at all, returns 0.
        float ax = 0;
        if (listOfAxis == null)
        {
            return ax;
        }
        foreach (InputManager.Axis a in listOfAxis)
        {
            if (a.name.Equals(name))
            {
                ax = a.value;
            }
        }
        return ax;
    }
    public bool IsDive
    {
        get { return isDive; }
        set { isDive = value; }
    }
    public bool IsDance
    {
        get { return isDance; }
        set { isDance = value; }
    }

    public bool IsParachute
    {
        get { return isParachute; }
        set { isParachute = value; }
    }
    public bool IsGlide
    {
        get { return isGlide; }
        set { isGlide = value; }
    }
    public bool IsPunch
    {
        get { return isPunch; }
        set { isPunch = value; }
    }
    public bool IsBlock
    {
        get { return isBlock; }
        set { isBlock = value; }
    }
    public bool IsJump
    {
        get { return isJump; }
        set { isJump = value; }
    }
    public bool IsFiring
    {
        get { return isFiring; }
        set { isFiring = value; }
    }
    public int DanceNumber
    {
        get { return danceMoveNumber; }
        set { danceMoveNumber = value; }
    }
    void Update()
    {
        // On the owner, the flags are overwritten from InputManager every frame, so values set
        // through the setters last only until the next Update. DanceNumber is not copied here.
        if (isLocal)
        {
            listOfAxis = InputManager.getAllAxis();
            isPunch = InputManager.IsPunch;
            isBlock = InputManager.IsBlock;
            isJump = InputManager.IsJump;
            isFiring = InputManager.IsFiring;                        
            isDive = InputManager.IsDive;
            isGlide = InputManager.IsGlide;
            isParachute = InputManager.IsParachute;
            isDance = InputManager.IsDance;
        }
    }
}
