/*
 * Holds one room in the home view: its MobHomeBundle, and a transform and image for each of the
 * open and closed room states.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomHomeBundle : MonoBehaviour
{
    [SerializeField] private MobHomeBundle homeBundle;
    [SerializeField] private Transform openRoomTransform;
    [SerializeField] private Image openRoomImage;

    /// <summary>
    /// Open and closed states each have their own transform and image rather than sharing one pair.
    /// </summary>
    [SerializeField] private Transform closeRoomTransform;
    [SerializeField] private Image closeRoomImg;

    public MobHomeBundle HomeBundle => homeBundle;
    public Transform OpenRoomTransform => openRoomTransform;
    public Image OpenRoomImage => openRoomImage;
    public Transform CloseRoomTransform => closeRoomTransform;
    public Image CloseRoomImg => closeRoomImg;
}
