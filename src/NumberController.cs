/*
 * Keeps a float value edited by pairs of minus and plus buttons, each pair with its own step, and
 * by an optional slider, mirroring the value into a Text and the slider. Button and slider
 * handlers write through ValueEvent, which also raises OnValueChange, while setting Value directly
 * updates the views silently. Handlers are built by InitAction and attached in OnEnable, then
 * detached in OnDisable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NumberController : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    private float m_value;

    public float Min = float.MinValue;
    public float Max = float.MaxValue;
    public Text TextValue;
    public Slider SliderValue;
    public UnityEngine.Events.UnityAction OnValueChange;

    public List<NumberControllerStruct> ControllerArr;

    public float Value
    {
        get { return m_value; }
        set
        {
            m_value = value;

            if (TextValue != null)
            {
                TextValue.text = value.ToString();
            }

            if (SliderValue != null)
            {
                // Equal bounds would divide by zero, so the slider is pinned full.
                if (Min == Max)
                {
                    SliderValue.value = 1;
                }
                else
                {
                    // Maps the value onto 0..1; for example Min 0, Max 10 and value 5 gives 0.5.
                    SliderValue.value = (m_value - Min) / (Max - Min);
                }
            }
        }
    }

    public float ValueEvent
    {
        get { return Value; }
        set
        {
            Value = value;
            OnValueChange?.Invoke();
        }
    }

    private void Awake()
    {
    }

    private void OnEnable()
    {
        InitAction();
        Register();
    }

    private void OnDisable()
    {
        UnRegister();
    }

    private void InitAction()
    {
        for (int i = 0; i < ControllerArr.Count; i++)
        {
            // Copies i so each lambda keeps its own index instead of sharing the loop variable.
            int idx = i;
            ControllerArr[idx].ActionSub = () => { OnClickSub(idx); };
            // Each time the long-touch event is raised, its handler applies the same single step
            // as a click, ignoring the pointer data.
            ControllerArr[idx].ActionSubLongTouch = (ped) => { OnClickSub(idx); };
            ControllerArr[idx].ActionAdd = () => { OnClickAdd(idx); };
            ControllerArr[idx].ActionAddLongTouch = (ped) => { OnClickAdd(idx); };
        }
    }

    private void Register()
    {
        // Register adds the exact delegate instances made by InitAction, so InitAction must run
        // first and must not rerun before UnRegister removes them.
        foreach (var item in ControllerArr)
        {
            item.ButtonSub.onClick.AddListener(item.ActionSub);
            // The long-touch component is optional on each button.
            var subLongTouch = item.ButtonSub.GetComponent<OnPointerLongTouch>();
            if (subLongTouch != null)
            {
                subLongTouch.OnLongTouchingInterval += item.ActionSubLongTouch;
            }
            item.ButtonAdd.onClick.AddListener(item.ActionAdd);
            var addLongTouch = item.ButtonAdd.GetComponent<OnPointerLongTouch>();
            if (addLongTouch != null)
            {
                addLongTouch.OnLongTouchingInterval += item.ActionAddLongTouch;
            }
        }
        if (SliderValue != null)
        {
            SliderValue.onValueChanged.AddListener(OnSliderValueChanged);
        }
    }

    private void UnRegister()
    {
        foreach (var item in ControllerArr)
        {
            item.ButtonSub.onClick.RemoveListener(item.ActionSub);
            var subLongTouch = item.ButtonSub.GetComponent<OnPointerLongTouch>();
            if (subLongTouch != null)
            {
                subLongTouch.OnLongTouchingInterval -= item.ActionSubLongTouch;
            }
            item.ButtonAdd.onClick.RemoveListener(item.ActionAdd);
            var addLongTouch = item.ButtonAdd.GetComponent<OnPointerLongTouch>();
            if (addLongTouch != null)
            {
                addLongTouch.OnLongTouchingInterval -= item.ActionAddLongTouch;
            }
        }
        if (SliderValue != null)
        {
            SliderValue.onValueChanged.RemoveListener(OnSliderValueChanged);
        }
    }

    public void SetController(List<NumberControllerStruct> controllerArr)
    {
        // Unregister before swapping lists so the old delegates come off the old buttons. While
        // disabled, OnEnable registers them later.
        UnRegister();
        ControllerArr = controllerArr;
        InitAction();
        if (isActiveAndEnabled)
        {
            Register();
        }
    }

    private void OnClickAdd(int idx)
    {
        // Only the upper bound is applied here: value 8, step 5 and Max 10 gives 10.
        var newValue = m_value + ControllerArr[idx].Step;
        if (newValue > Max)
            newValue = Max;
        ValueEvent = newValue;
    }

    private void OnClickSub(int idx)
    {
        // Only the lower bound is applied here: value 3, step 5 and Min 0 gives 0.
        var newValue = m_value - ControllerArr[idx].Step;
        if (newValue < Min)
            newValue = Min;
        ValueEvent = newValue;
    }

    private void OnSliderValueChanged(float value)
    {
        var span = Max - Min;
        // Maps the slider fraction back into the range and rounds to a whole number. For example,
        // Min 0, Max 10 and slider 0.37 gives 3.7, then 4; Math.Round sends halves to the even
        // neighbour, so 2.5 gives 2.
        var newValue = Min + span * value;
        newValue = (float)Math.Round(newValue);
        ValueEvent = newValue;
    }
}
