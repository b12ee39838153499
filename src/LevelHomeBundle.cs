/*
 * Describes one level of the home view: its transform, a level prefab and the RoomHomeBundle
 * entries for its rooms, all read-only.
 */
using UnityEngine;

public class LevelHomeBundle : MonoBehaviour
{
    [SerializeField] private Transform levelTransform;
    [SerializeField] private GameObject levelPrefab;
    [SerializeField] private RoomHomeBundle[] arrayRoomHomeBundle;

    public Transform LevelTransform => levelTransform;
    public GameObject LevelPrefab => levelPrefab;
    public RoomHomeBundle[] ArrayRoomHomeBundle => arrayRoomHomeBundle;
}
