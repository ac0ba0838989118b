/*
 * Builds the CPF digit row at runtime instead of using fixed children. On each ShowComponent a
 * coroutine destroys the grid's children, waits for the end of the frame, reads the digit count
 * "Product_CPFDigits" from configuration, and instantiates that many "CPFDigit" prefabs from
 * Resources. Each digit is linked to its neighbours through leftButton and rightButton, and added
 * to hudElements so the inherited GetCPF reads the digits in creation order. The read event name
 * is taken from the descriptor when the last digit is created. A second coroutine shows the help
 * group after five seconds.
 */
using System.Collections;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    ///<summary>
    ///HCOM_DinamicCpfDigits : Generates the CPF number.
    ///</summary>
    ///
    ///@ingroup g_hudComponent
    ///<para>
    ///ID: HCOM_DinamicCpfDigits
    ///Ingroup: Publics, HandlingComponents
    ///Inherit: HCOM_CPFDigits
    ///<para>
    ///<b>Secuence Diagram</b> @n @n
    ///\image html HCOM_DinamicCpfDigits.jpg "HCOM_DinamicCpfDigits.cs" width=100% @n @n
    ///</para>
    ///</para>
    ///
    public class HCOM_DinamicCpfDigits : HCOM_CPFDigits
    {
        /// <summary>
        /// Supplies the number of digits to create.
        /// </summary>
        [Inject]
        private IConfiguration _configuration;

        /// <summary>
        /// Passed to each digit's Init.
        /// </summary>
        [Inject]
        IInputService input;

        /// <summary>
        /// Stored so ShowComponent can pass the same screen and descriptor to PopulateScreen.
        /// </summary>
        IHComponentDescriptor _descriptor;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            _screen = screen;
            _descriptor = descriptor;
            _descriptorCpfDigits.infoHelpGroup.GetComponent<CanvasGroup>().alpha = 0;
        }

        private IEnumerator PopulateScreen(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptorCpfDigits = descriptor as HDES_CPFDigits;
            Transform holder = _descriptorCpfDigits.grid.transform;

            if (holder.childCount > 0)
            {
                // Runs from the last child index down to 0, so removing a child never shifts an
                // index that has not been visited yet.
                for (int i = holder.childCount - 1; i >= 0; i--)
                {
                    HUDTools.Destroy(holder.GetChild(i).gameObject);
                }
            }

            // Digits are created only after this end-of-frame wait, so the children removed above
            // are handled before new ones are added.
            yield return new WaitForEndOfFrame();

            // If this yields 0 or less, no digits are created and no selection is made.
            _configuration.TryGetValue("Product_CPFDigits", out int numberOfDigits);

            Button firstButton = null;
            HUD_E_CPFDigit lastCreatedButton = null;
            GameObject leftButton = null;

            for (int i = 1; i <= numberOfDigits; i++)
            {
                // The prefab is loaded on every pass. If it is null, that index is skipped but the
                // loop goes on.
                GameObject digit = Resources.Load<GameObject>("CPFDigit");

                if (digit != null && _descriptorCpfDigits != null)
                {
                    GameObject newDigit = HUDTools.AddChild(_descriptorCpfDigits.grid.gameObject, digit);
                    newDigit.name = "Digit_" + i;
                    // The prefab must have a child named "Button"; otherwise Find returns null and
                    // .gameObject throws.
                    GameObject button = newDigit.transform.Find("Button").gameObject;

                    HUD_E_CPFDigit cpfDigit = button.GetComponent<HUD_E_CPFDigit>();
                    cpfDigit.Init(input);
                    HWidget comp = button.GetComponent<HWidget>();
                    Button buttonComp = button.GetComponent<Button>();

                    if (i == 1)
                    {
                        firstButton = buttonComp;
                    }

                    comp.ParentComponent = this;
                    hudElements.Add(comp);

                    if (i == numberOfDigits)
                    {
                        // This runs after the yield above, so it comes after base.ShowComponent
                        // has set the event from screen data. The descriptor's confirm event name
                        // therefore replaces it.
                        _fsmCpfReadEvent = _descriptorCpfDigits.CPFConfirmReadEventName;
                    }

                    if (ObjectUtil.IsNotNull(lastCreatedButton))
                    {
                        // Links neighbours. Example with three digits: D1 left null and right D2,
                        // D2 left D1 and right D3, D3 left D2 with no right.
                        lastCreatedButton.rightButton = button;
                    }

                    cpfDigit.leftButton = leftButton;
                    leftButton = button;
                    lastCreatedButton = cpfDigit;
                }

                // Waits one frame per digit, so n digits take n frames. Layout and selection of
                // the first digit are redone after each one.
                yield return new WaitForEndOfFrame();

                if (firstButton != null)
                {
                    screen.firstSelectableObject = firstButton.gameObject;
                    _descriptorCpfDigits.grid.SetLayoutHorizontal();
                    _descriptorCpfDigits.grid.SetLayoutVertical();
                    EventSystem.current.SetSelectedGameObject(firstButton.gameObject);
                }
            }
        }

        public override void ShowComponent(object screenData)
        {
            // PopulateScreen runs up to its first yield right away, destroying the old digits
            // before base.ShowComponent reads the screen data.
            StartCoroutine(PopulateScreen(_screen, _descriptor));

            StartCoroutine(ShowInfoIcon());
            base.ShowComponent(screenData);
        }

        private IEnumerator ShowInfoIcon()
        {
            // WaitForSeconds uses scaled time, so a time scale of 0 holds the help group hidden.
            yield return new WaitForSeconds(5f);
            _descriptorCpfDigits.infoHelpGroup.GetComponent<CanvasGroup>().alpha = 1;
        }
    }
}
