/*
 * Holds the ICQ window's transform and an array of ContactBundle entries.
 */
using UnityEngine;

public class ICQBundle : MonoBehaviour
{
   [SerializeField] private Transform icqTransform;
   [SerializeField] private ContactBundle[] contacts;

   public Transform ICQTransform => icqTransform;
   public ContactBundle[] Contacts => contacts;
}
