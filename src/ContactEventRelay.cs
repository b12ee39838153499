/*
 * Forwards a click on this UI object to the ICQ controller as a selection of its contact, and
 * ignores clicks until Initialize has supplied both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ContactEventRelay : MonoBehaviour, IPointerClickHandler
{
    private ContactBundle contact;
    private ICQController controller;

    public void Initialize(ContactBundle contactBundle, ICQController icqController)
    {
        contact = contactBundle;
        controller = icqController;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (contact == null || controller == null)
        {
            return;
        }

        controller.SelectContact(contact);
    }
}
