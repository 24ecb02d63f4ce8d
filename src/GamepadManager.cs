/*
 * Keeps a static list of connected gamepads in Gamepad.all order, so other code can read a pad's
 * stick, D-pad and south button by player index. The list is rebuilt whenever the Input System
 * reports a device change and, if still empty, in Start. The static readers catch failures and
 * return zero values instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;

using InputSystem = UnityEngine.InputSystem.InputSystem;
using InputDevice = UnityEngine.InputSystem.InputDevice;
using Gamepad = UnityEngine.InputSystem.Gamepad;
using InputDeviceChange = UnityEngine.InputSystem.InputDeviceChange;
using Pointer = UnityEngine.InputSystem.Pointer;
using InputControlPath = UnityEngine.InputSystem.InputControlPath;

public class GamepadManager : MonoBehaviour
{

    /// <summary>
    /// Static, so it is shared by every instance and survives scene changes; entry i is the i-th
    /// pad of Gamepad.all at the last rebuild.
    /// </summary>
    public static List<Gamepad> Gamepads = new List<Gamepad>();
    GamePadControls controls;
    System.Action<InputDevice, InputDeviceChange> onDeviceChange;
    void Awake()
    {

        controls = new GamePadControls();
        // The handler is kept in a field so OnDestroy can unsubscribe that same delegate; it
        // rebuilds the list for every change type.
        InputSystem.onDeviceChange += onDeviceChange = (device, change) =>
        {

           UpdateGamepadOrder();
            switch (change)
            {
                case InputDeviceChange.Added:

                    break;
                case InputDeviceChange.Removed:

                    break;
                case InputDeviceChange.Disconnected:

                    break;
                case InputDeviceChange.Reconnected:

                    break;
            }

          
        };

    }

    private void OnEnable()
    {
        if(controls != null)
        controls.Action.Enable();
    }

    private void OnDisable()
    {
        if (controls != null)
            controls.Action.Disable();
    }

    private void OnDestroy()
    {
        InputSystem.onDeviceChange -= onDeviceChange;
    }


    /// <summary>
    /// Skips the rebuild when a device change or an earlier instance has already filled the shared
    /// list.
    /// </summary>
    void Start()
    {
        if (Gamepads.Count == 0)
            UpdateGamepadOrder();
    }

    void Update()
    {
        foreach (InputDevice device in InputSystem.disconnectedDevices)
        {
            Debug.Log(device.name);
        }

    }


    public static void UpdateGamepadOrder()
    {
            Debug.Log("____________________________________UPDATEDGP" + Gamepad.all.Count);
        if (Gamepads.Count > 0)
            Gamepads.Clear();

        int count = Gamepad.all.Count;
        for (int i = 0; i < count; i++)
        {
            Debug.Log("added " + i);
            Gamepads.Add(Gamepad.all[i]);
        }
        Debug.Log("____________________________________LIST" + Gamepads.Count); 

    }
    static public Gamepad GetGamepad(int index)
    {
       
        return Gamepads[index];

    }
    /// <summary>
    /// Checks Gamepad.all rather than the cached list: with two pads, index 1 gives true and index
    /// 2 gives false.
    /// </summary>
    static public bool GamepadExist(int index)
    {
        bool exists = false;
        if (Gamepad.all.Count - 1 >= index)
        {
            exists = true;
        }

        return exists;
    }

    static public bool DeviceDisconnected()
    {
        bool disconnected = false;

        foreach (InputDevice device in InputSystem.disconnectedDevices)
        {
            if (Gamepads.Contains(device as Gamepad))
            {
                disconnected = true;
            }
        }

        return disconnected;
    }
   
    /// <summary>
    /// An index with no cached pad makes GetGamepad throw, which is caught here, so the caller gets
    /// Vector2.zero.
    /// </summary>
    static public Vector2 LeftStickValue(int index)
    {
        Vector2 value = new Vector2();
        try{
        value = GetGamepad(index).leftStick.ReadValue();
        }
        catch{
          Debug.Log("REEEEEEEEEE");
        }
         return value;
    }

    static public Vector2 DPadValue(int index)
    {
        Vector2 value = new Vector2();
        try
        {
            value = GetGamepad(index).dpad.ReadValue();
        }
        catch
        {
            Debug.Log("Could not read DPad from controller: "+ index);
        }
        return value;
    }


    /// <summary>
    /// Same pattern as the readers above: returns 0 when the pad cannot be read, otherwise the
    /// button's value from 0 to 1.
    /// </summary>
    static public float SouthButtonValue(int index)
    {
        float value = 0f;
        try
        {
            value = GetGamepad(index).buttonSouth.ReadValue();
        }
        catch
        {

        }
        return value;
    }
}
