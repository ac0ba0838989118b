/*
 * HUD widget that raises the OnClickButton C# event on a pointer click instead of calling an
 * abstract hook, and logs every click whether or not anything is subscribed. ApplyData and
 * RefreshData are empty.
 */
using TellaDor.HUD.Services;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TellaDor.HUD
{
    public class HEventButton : HWidget, IPointerClickHandler
    {
        public event Action OnClickButton;

        public override void ApplyData(object data)
        {

        }
        public override void RefreshData(object data)
        {

        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (OnClickButton != null)
            {
                OnClickButton();
            }
            Debug.Log("Click HEventButton");
        }
    }
}
