/*
 * A selectable UI widget that holds one decimal digit and shows it in numberLabel. Init must run
 * first, because every input handler uses the stored inputService. While the widget has
 * EventSystem focus, it subscribes to the ten number keys and a clear command. A number key stores
 * that digit and moves focus to rightButton. Clear sets the digit to 0 and moves focus to
 * leftButton. Up and down moves step the value with wraparound, and submit tells the parent
 * HCOM_CPFDigits component to move to its accept button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TellaDor.Services;
using TellaDor.HUD;
public class HUD_E_CPFDigit : HWidget, ISubmitHandler, IMoveHandler, ISelectHandler, IDeselectHandler
{    
    private IInputService inputService;

    public Text numberLabel;
    public GameObject arrowGroup;

    /// <summary>
    /// Assigned from code, not from the Inspector. When it is null, entering a digit leaves focus
    /// on this widget.
    /// </summary>
    [HideInInspector]
    public GameObject rightButton;

    [HideInInspector]
    public GameObject leftButton;

    int m_number = 0;

    public int number
    {
        get
        {
            return m_number;
        }
        set
        {
            // The setter keeps the value in the range 0 to 9 and refreshes the label, so the label
            // always matches the stored value. For example, 13 becomes 3. C# remainder keeps the
            // sign, so OnMove adds 10 before stepping down.
            m_number = value % 10;
            numberLabel.text = m_number.ToString();
        }
    }

    public void Init(IInputService input)
    {
        inputService = input;

        // Init works whether or not the service is ready yet. If it isn't ready, Subscribe waits
        // on OnServiceReady; otherwise Subscribe is called at once with null.
        if (!inputService.IsServiceReady)
        {
            inputService.OnServiceReady += Subscribe;
        }
        else
        {
            Subscribe(null);
        }

    }

    private void Subscribe(IService service)
    {
        // Subscribe removes itself from the event only when the event raised it with a non-null
        // service. The direct call with null changes nothing.
        if (ObjectUtil.IsNotNull(service))
        {
            inputService.OnServiceReady -= Subscribe;
        }
    }

    //Eventos inputService
    void SetDigit0(InputEventData inputEventData) { SetDigit(0); }
    /// <summary>
    /// One wrapper for each key adapts the InputEventData signature to SetDigit. Using separate
    /// methods lets each key be subscribed and unsubscribed with the same delegate.
    /// </summary>
    void SetDigit1(InputEventData inputEventData) { SetDigit(1);  }
    void SetDigit2(InputEventData inputEventData) { SetDigit(2); }
    void SetDigit3(InputEventData inputEventData) { SetDigit(3); }
    void SetDigit4(InputEventData inputEventData) { SetDigit(4); }
    void SetDigit5(InputEventData inputEventData) { SetDigit(5); }
    void SetDigit6(InputEventData inputEventData) { SetDigit(6); }
    void SetDigit7(InputEventData inputEventData) { SetDigit(7); }
    void SetDigit8(InputEventData inputEventData) { SetDigit(8); }
    void SetDigit9(InputEventData inputEventData) { SetDigit(9); }    

    void EraseDigit(InputEventData inputEventData) { EraseDigit();}

    //Implementacion HWidget
    public override void ApplyData(object data)
    {

    }

    /// <summary>
    /// Both HWidget data hooks are empty: the digit's value comes only from keys and moves, never
    /// from data passed in.
    /// </summary>
    public override void RefreshData(object data)
    {

    }

    //Eventos de interficie EventSystem
    public void OnSubmit(BaseEventData eventData)
    {
        ((HCOM_CPFDigits)ParentComponent).GoToAcceptButton();
    }

    /// <summary>
    /// Moves are ignored unless the component is enabled and HUDTools reports the GameObject as
    /// active.
    /// </summary>
    public void OnMove(AxisEventData eventData)
    {
        if(enabled && HUDTools.GetActive(gameObject))
        {
            switch(eventData.moveDir)
            {
                case MoveDirection.Down:
                    // Adding 10 before subtracting keeps the operand positive so the setter wraps
                    // cleanly: 0 becomes 9 and 5 becomes 4.
                    number = number + 10 - 1;
                    numberLabel.text = number.ToString();
                    break;

                case MoveDirection.Up:
                    // Stepping up from 9 gives 10, which the setter turns into 0.
                    number++;
                    numberLabel.text = number.ToString();
                    break;
            }
        }        
    }


    /// <summary>
    /// Keys are subscribed only while this widget has focus, so only the focused digit reacts to
    /// number keys. The arrow graphics appear at the same time.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        inputService.SubscribeButtonPressed(SetDigit0, InputCommands.BTN_ALPHA_KEY0);
        inputService.SubscribeButtonPressed(SetDigit1, InputCommands.BTN_ALPHA_KEY1);
        inputService.SubscribeButtonPressed(SetDigit2, InputCommands.BTN_ALPHA_KEY2);
        inputService.SubscribeButtonPressed(SetDigit3, InputCommands.BTN_ALPHA_KEY3);
        inputService.SubscribeButtonPressed(SetDigit4, InputCommands.BTN_ALPHA_KEY4);
        inputService.SubscribeButtonPressed(SetDigit5, InputCommands.BTN_ALPHA_KEY5);
        inputService.SubscribeButtonPressed(SetDigit6, InputCommands.BTN_ALPHA_KEY6);
        inputService.SubscribeButtonPressed(SetDigit7, InputCommands.BTN_ALPHA_KEY7);
        inputService.SubscribeButtonPressed(SetDigit8, InputCommands.BTN_ALPHA_KEY8);
        inputService.SubscribeButtonPressed(SetDigit9, InputCommands.BTN_ALPHA_KEY9);

        inputService.SubscribeButtonPressed(EraseDigit, InputCommands.BTN_F8_Clear);

        arrowGroup.SetActive(true);
    }

    /// <summary>
    /// Mirrors OnSelect exactly. Each subscription made on select is removed here, and the arrows
    /// are hidden.
    /// </summary>
    public void OnDeselect(BaseEventData eventData)
    {
        inputService.UnsubscribeButtonPressed(SetDigit0, InputCommands.BTN_ALPHA_KEY0);
        inputService.UnsubscribeButtonPressed(SetDigit1, InputCommands.BTN_ALPHA_KEY1);
        inputService.UnsubscribeButtonPressed(SetDigit2, InputCommands.BTN_ALPHA_KEY2);
        inputService.UnsubscribeButtonPressed(SetDigit3, InputCommands.BTN_ALPHA_KEY3);
        inputService.UnsubscribeButtonPressed(SetDigit4, InputCommands.BTN_ALPHA_KEY4);
        inputService.UnsubscribeButtonPressed(SetDigit5, InputCommands.BTN_ALPHA_KEY5);
        inputService.UnsubscribeButtonPressed(SetDigit6, InputCommands.BTN_ALPHA_KEY6);
        inputService.UnsubscribeButtonPressed(SetDigit7, InputCommands.BTN_ALPHA_KEY7);
        inputService.UnsubscribeButtonPressed(SetDigit8, InputCommands.BTN_ALPHA_KEY8);
        inputService.UnsubscribeButtonPressed(SetDigit9, InputCommands.BTN_ALPHA_KEY9);

        inputService.UnsubscribeButtonPressed(EraseDigit, InputCommands.BTN_F8_Clear);
        arrowGroup.SetActive(false);
    }

    /// <summary>
    /// Removes the key subscriptions in case the widget is disabled while it has focus. It leaves
    /// arrowGroup as it is, and it needs inputService set by Init.
    /// </summary>
    private void OnDisable()
    {
        inputService.UnsubscribeButtonPressed(SetDigit0, InputCommands.BTN_ALPHA_KEY0);
        inputService.UnsubscribeButtonPressed(SetDigit1, InputCommands.BTN_ALPHA_KEY1);
        inputService.UnsubscribeButtonPressed(SetDigit2, InputCommands.BTN_ALPHA_KEY2);
        inputService.UnsubscribeButtonPressed(SetDigit3, InputCommands.BTN_ALPHA_KEY3);
        inputService.UnsubscribeButtonPressed(SetDigit4, InputCommands.BTN_ALPHA_KEY4);
        inputService.UnsubscribeButtonPressed(SetDigit5, InputCommands.BTN_ALPHA_KEY5);
        inputService.UnsubscribeButtonPressed(SetDigit6, InputCommands.BTN_ALPHA_KEY6);
        inputService.UnsubscribeButtonPressed(SetDigit7, InputCommands.BTN_ALPHA_KEY7);
        inputService.UnsubscribeButtonPressed(SetDigit8, InputCommands.BTN_ALPHA_KEY8);
        inputService.UnsubscribeButtonPressed(SetDigit9, InputCommands.BTN_ALPHA_KEY9);

        inputService.UnsubscribeButtonPressed(EraseDigit, InputCommands.BTN_F8_Clear);
    }

    //Funcionalidad propia del Digit
    void EraseDigit()
    {
        // The setter also updates the label. Moving focus to leftButton makes the EventSystem
        // deselect this widget, which drops its key subscriptions.
        number = 0;
        if (ObjectUtil.IsNotNull(leftButton))
        {
            EventSystem.current.SetSelectedGameObject(leftButton);
        }
    }

    void SetDigit(int digit)
    {
        // Moving focus to rightButton after a digit makes the EventSystem send OnDeselect here.
        // That removes this widget's key subscriptions before the next key press.
        number = digit;
        if (ObjectUtil.IsNotNull(rightButton))
        {
            EventSystem.current.SetSelectedGameObject(rightButton);
        }
    }

}
